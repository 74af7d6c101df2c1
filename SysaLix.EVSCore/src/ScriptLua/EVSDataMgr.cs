/*
 * Holds process-wide Lua namespaces in memory. Each namespace is keyed by a sequence string or by
 * GlobalEvsAlgorithmToolKey, and maps node Ids to EVSMathLuaData nodes that form a tree through
 * ParentId. Writing a tool runs SetAlgorithmToolLuaVariableInternal, then SetCcdLuaVariable, then
 * SetProjectLuaVariable, so the namespace, its Root and the CCD node exist before the tool node
 * "T<id>", its property groups and their Value and limit leaves are added. SetAlgorithmLuaNode
 * changes leaf values, and UpdateAlgorithmToolProperty copies them back into the tool's output
 * properties. The tree queries and RemoveLuaNodes read only the global namespace.
 */
using SysaLix.Log;
using SysaLix.EVSCore.AlgorithmTools;
using SysaLix.EVSCore.Common;
using SysaLix.EVSCore.Common.Property;
using SysaLix.EVSCore.Project;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace SysaLix.EVSCore.ScriptLua
{
    /// <summary>
    /// EVS全局变量公共类
    /// <para>检测工具执行完成会按照 CCD->工具 分类保存Lua命名空间输出属性集合</para>
    /// <para>以保存在 EVSDataMgr.ProcessVariables 集合</para>
    /// </summary>
    public static class EVSDataMgr
    {
        /// <summary>
        /// 最后一次的异常文本
        /// </summary>
        public static string LastError { get; private set; }
        /// <summary>
        /// 过程变量集合
        /// <para>Key ：Sequence</para>
        /// <para>Value： Lua全局命名空间</para>
        /// </summary>
        private static ConcurrentDictionary<string, ConcurrentDictionary<string, EVSMathLuaData>> _processVariables
            = new ConcurrentDictionary<string, ConcurrentDictionary<string, EVSMathLuaData>>();
        /// <summary>
        /// 全局检测工具参数列表集合
        /// </summary>
        private static ConcurrentDictionary<string, EVSMathLuaData> _globalVariables
           = new ConcurrentDictionary<string, EVSMathLuaData>();
        /// <summary>
        /// 全局物料检测双键标识
        /// </summary>
        public const string GlobalEvsAlgorithmToolKey = "EvsGlobal";
        /// <summary>
        /// 根节点级别
        /// </summary>
        public const int RootLevel = 0;
        /// <summary>
        /// 根节点的Id
        /// </summary>
        public const string RootNodeId = "Root";
        /// <summary>
        /// 根节点的名称
        /// </summary>
        public const string RootNodeName = "Detection";
        /// <summary>
        /// CCD动态节点前缀
        /// </summary>
        public const string Prefix4CCD = "CCD";

        /// <summary>
        /// Static lock used only by SetAlgorithmLuaNode; the other writers rely on the
        /// ConcurrentDictionary operations alone.
        /// </summary>
        static readonly object Locker = new object();

        /// <summary>
        /// 初始化算法工具全局参数命名空间
        /// </summary>
        /// <param name="algorithmTools">算法检测工具实例对象集合</param>
        public static void InitAlgorithmToolGlobalLuaVariable(IAlgorithmTool[] algorithmTools)
        {
            // Each tool is written to the global namespace rather than to its own sequence. A tool
            // whose Id repeats replaces the earlier tool's nodes, because nodes are stored with
            // AddOrUpdate by Id.
            foreach (var item in algorithmTools)
            {
                SetAlgorithmToolLuaVariable(item, isGlobal: true);
            }
        }

        /// <summary>
        /// 获取默认Lua节点（全局节点）
        /// </summary>
        /// <returns>返回默认LuaNode列表清单集合</returns>
        public static List<EVSMathLuaData> GetDefaultLuaNodes()
        {
            var result = new List<EVSMathLuaData>();
            // Only the global namespace is read, and a missing namespace gives an empty list
            // rather than null.
            if (_processVariables.TryGetValue(GlobalEvsAlgorithmToolKey, out ConcurrentDictionary<string, EVSMathLuaData> list))
                result.AddRange(list.Values);
            return result;
        }

        /// <summary>
        /// 获取检测输出全局节点
        /// </summary>
        /// <returns>返回默认LuaNode列表清单集合</returns>
        public static List<EVSMathLuaData> GetGlobalDetectLuaNodes()
        {
            var result = new List<EVSMathLuaData>();
            if (_processVariables.TryGetValue(GlobalEvsAlgorithmToolKey, out ConcurrentDictionary<string, EVSMathLuaData> list))
                result.AddRange(list.Values.Where(x => x.IsGlobalDetectProperty));
            return result;
        }

        /// <summary>
        /// 获取物料 CCD 检测工具节点集合
        /// </summary>
        /// <returns>返回节点集合</returns>
        public static List<EVSMathLuaData> GetAllAlgorithmIdLuaNodes()
        {
            var result = new List<EVSMathLuaData>();
            if (_processVariables.TryGetValue(GlobalEvsAlgorithmToolKey, out ConcurrentDictionary<string, EVSMathLuaData> list))
            {
                // The first pass picks the non-output children of Root, which are the CCD nodes.
                // The Root-level Sequence, NG and count nodes and the global variables are all
                // created as output nodes, so they are excluded.
                var topNodes = list.Values.Where(x => x.ParentId == RootNodeId && !x.IsOutputProperty).Select(x => x.Id);
                // The second pass returns the non-output children of those CCD nodes, which are
                // the "T<id>" tool nodes.
                result.AddRange(list.Values.Where(x => !x.IsOutputProperty && topNodes.Contains(x.ParentId)));
            }
            return result;
        }

        /// <summary>
        /// 获取指定节点下的子节点列表集合
        /// </summary>
        /// <param name="parentId">父节点Id，默认为 null</param>
        /// <param name="isPropertyNode">是否属性节点： null为忽略该条件</param>
        /// <param name="isLeaf">输出全部叶子节点</param>
        /// <returns>返回子节点列表集合</returns>
        public static List<EVSMathLuaData> GetSubLuaNodes(string parentId = null, bool? isPropertyNode = null, bool isLeaf = false)
        {
            var result = new List<EVSMathLuaData>();
            if (_processVariables.TryGetValue(GlobalEvsAlgorithmToolKey, out ConcurrentDictionary<string, EVSMathLuaData> list))
            {
                // A null parentId matches nodes without a parent, such as Root. The
                // IsOutputProperty filter is applied only when isPropertyNode has a value.
                var items = list.Values.Where(x => x.ParentId == parentId).WhereIf(isPropertyNode.HasValue, x => x.IsOutputProperty == isPropertyNode);

                if (isLeaf)
                {
                    // The walk is depth-first, so each child is followed by all of its
                    // descendants. The isPropertyNode filter applies at every level, so with true
                    // the non-output group nodes are dropped and the leaves below them are never
                    // reached.
                    foreach (var item in items)
                    {
                        result.Add(item);
                        result.AddRange(GetSubLuaNodes(item.Id, isPropertyNode, isLeaf: true));
                    }
                }
                else
                {
                    result.AddRange(items);
                }
            }
            return result;
        }

        /// <summary>
        /// 获取指定命名空间下的Lua节点
        /// </summary>
        /// <param name="nodeId">节点Id</param>
        /// <param name="sequence">命名空间序列号，为空时取最后一个命名空间</param>
        /// <returns>返回节点，不存在时为 null</returns>
        public static EVSMathLuaData GetLuaNode(string nodeId, string sequence = null)
        {
            // Without a sequence, the lookup uses whichever key the Keys enumeration yields last.
            // When no namespace exists yet, the key comes out null and falls back to the global
            // key, which is then not found, so the method returns null.
            var key = sequence ?? _processVariables.Keys.LastOrDefault();
            key = string.IsNullOrEmpty(key) ? GlobalEvsAlgorithmToolKey : key;
            if (!_processVariables.TryGetValue(key, out ConcurrentDictionary<string, EVSMathLuaData> list))
                return null;
            // Each node is stored under its own Id, so matching on Id finds the same node the
            // dictionary key would.
            return list.Values.FirstOrDefault(x => x.Id == nodeId);
        }

        /// <summary>
        /// 移除过程变量Lua变量缓存
        /// </summary>
        /// <param name="key">键标识</param>
        /// <returns>移除成功返回true, 其他为false</returns>
        public static bool RemoveLuaNode(string key)
        {
            // Removes the whole namespace stored under key, together with all its nodes; returns
            // false when the key is absent.
            return _processVariables.TryRemove(key, out _);
        }

        /// <summary>
        /// 移除指定节点下的所有节点
        /// </summary>
        /// <param name="nodeId">指定的节点Id</param>
        /// <param name="isLeaf">是否递归叶子节点</param>
        public static void RemoveLuaNodes(string nodeId, bool isLeaf = false)
        {
            // Works only in the global namespace. If the node is absent, nothing is removed, not
            // even its children.
            if (_processVariables.TryGetValue(GlobalEvsAlgorithmToolKey, out ConcurrentDictionary<string, EVSMathLuaData> list)
                && list.TryRemove(nodeId, out _))
            {
                if (isLeaf)
                {
                    // Children are found by ParentId after their parent has already been removed,
                    // and each one is removed recursively with its own subtree.
                    var items = list.Values.Where(x => x.ParentId == nodeId).Select(x => x.Id);
                    foreach (var item in items)
                    {
                        RemoveLuaNodes(item, true);
                    }
                }
            }
        }

        /// <summary>
        /// 移除检测工具Lua节点
        /// </summary>
        /// <param name="algorithmTool">算法工具（其Id将作为节点Id查找）</param>
        /// <param name="isLeaf">是否递归叶子节点</param>
        public static void RemoveAlgorithmLuaNode(IAlgorithmTool algorithmTool, bool isLeaf = true)
        {
            if (algorithmTool == null) return;
            // Tool nodes are stored under "T" plus the tool Id. With the default isLeaf this
            // removes the tool node along with its property groups, leaves and status nodes.
            RemoveLuaNodes("T" + algorithmTool.Id, isLeaf);
        }

        /// <summary>
        /// 根据EvsLua命名空间序列号及节点Id更新节点值
        /// </summary>
        /// <param name="nodeId">节点Id</param>
        /// <param name="value">待更新的值</param>
        /// <param name="sequence">物料命名空间序列号</param>
        /// <returns>更新成功返回true , 其他为 false</returns>
        public static bool SetAlgorithmLuaNode(string nodeId, object value, string sequence)
        {
            try
            {
                // The lock serializes value updates made through this method. The namespace must
                // already exist, otherwise the method returns false and sets LastError.
                lock (Locker)
                {
                    if (!_processVariables.TryGetValue(sequence, out ConcurrentDictionary<string, EVSMathLuaData> list))
                    {
                        LastError = sequence + " lua缓存不存在!";
                        return false;
                    }
                    var luaNode = list.Values.FirstOrDefault(x => x.Id == nodeId);
                    if (luaNode == null)
                    {
                        LastError = sequence + "-" + nodeId + " lua节点不存在!";
                        return false;
                    }
                    // Only Value is replaced on the stored node object, so later reads through
                    // GetLuaNode or UpdateAlgorithmToolProperty see the new value.
                    luaNode.Value = value;
                    return true;
                }
            }
            catch (Exception ex)
            {
                LoggerHelper.Error($"更新指定节点的值出错,{sequence} {nodeId} {value}", ex);
                return false;
            }
        }

        /// <summary>
        /// 检测工具Lua变量缓存到默认Lua命名空间
        /// </summary>
        /// <param name="algorithmTool">算法检测工具</param>
        /// <param name="isGlobal">是否缓存到全局命名空间</param>
        public static void SetAlgorithmToolLuaVariable(IAlgorithmTool algorithmTool, bool isGlobal = false)
        {
            if (algorithmTool == null) return;

            // Global writes use GlobalEvsAlgorithmToolKey. Otherwise the tool's Sequence, as text,
            // names the namespace, so Sequence 1024 writes to namespace "1024".
            SetAlgorithmToolLuaVariableInternal(isGlobal ? GlobalEvsAlgorithmToolKey : algorithmTool.Sequence.ToString(), algorithmTool);
        }

        /// <summary>
        /// 获取工程项目Lua命名空间
        /// </summary>
        /// <param name="sequence">项目序列号：在流程检测开始前设置</param>
        /// <returns>返回Dictionary集合</returns>
        public static ConcurrentDictionary<string, EVSMathLuaData> GetProjectLuaVariable(string sequence)
        {
            try
            {
                // The indexer throws for a missing key, and the catch turns that into a logged
                // error and a null result.
                return _processVariables[sequence];
            }
            catch (Exception ex)
            {
                LoggerHelper.Error(sequence + " 获取物料变量字典集合出错", ex);
                return null;
            }
        }

        /// <summary>
        /// 设置工程项目的全局检测变量
        /// </summary>
        /// <param name="key">键标识，若为空则定义为全局检测节点</param>
        /// <param name="values">变量集合</param>
        /// <returns>设置成功后返回Lua命名空间集合CollectionConcurrent对象</returns>
        public static ConcurrentDictionary<string, EVSMathLuaData> SetProjectLuaVariable(string key, AlgorithmVariable[] values)
        {
            try
            {
                var time = Environment.TickCount;
                var libKey = key ?? GlobalEvsAlgorithmToolKey;

                if (_processVariables.TryGetValue(libKey, out var lib))
                {
                    // An existing namespace is returned untouched when there are no values to add.
                    // A new namespace is registered before its nodes are filled.
                    if (values == null || values.Length < 1) return lib;
                }
                else
                {
                    lib = new ConcurrentDictionary<string, EVSMathLuaData>();
                    _processVariables.TryAdd(libKey, lib);
                }

                var luaNodes = new List<EVSMathLuaData>();
                var rootNode = new EVSMathLuaData(RootNodeId, RootNodeName) { Level = RootLevel };
                luaNodes.Add(rootNode);
                var level = rootNode.Level + 1;

                // A null values array with a new key throws here, and the catch returns null while
                // the empty namespace stays registered.
                foreach (var item in values)
                {
                    // Each project variable becomes an output node directly under Root, keyed by
                    // its Code and flagged IsGlobalDetectProperty.
                    luaNodes.Add(new EVSMathLuaData(item.Code, item.Name, rootNode.Id, item.Value, isOutputProperty: true)
                    {
                        Level = level,
                        IsGlobalDetectProperty = true,
                    });
                }
                for (int i = 0; i < luaNodes.Count; i++)
                {
                    var luaNode = luaNodes[i];
                    // Sort starts at 100, after the other overload's Root-level nodes (0 to 6), so
                    // Root gets 100, the first variable 101 and the second 102. Root is rewritten
                    // here too, so its Sort becomes 100.
                    luaNode.Sort = 100 + i;
                    // Both the add and the update delegate return the new node, so an existing
                    // node with the same Id is replaced by the new object.
                    lib.AddOrUpdate(luaNode.Id, key1 => luaNode, (key2, update) => luaNode);
                }

                LoggerHelper.Debug($"缓存Evs Lua 物料全局检测参数完成,Key:{key},耗时:{Environment.TickCount - time}");
                return lib;
            }
            catch (Exception ex)
            {
                LoggerHelper.Error("缓存Evs Lua 物料全局检测参数出错,Key:" + key + ",Error:" + ex.Message, ex);
                return null;
            }
        }

        /// <summary>
        /// 设置工程项目顶级节点下的子节点
        /// </summary>
        /// <param name="key">键标识，若为空则定义为全局</param>
        /// <param name="isNg">NG</param>
        /// <param name="timeElapsed">流程耗时</param>
        /// <param name="statistics">统计对象</param>
        /// <returns>设置成功后返回Lua命名空间集合CollectionConcurrent对象</returns>
        public static ConcurrentDictionary<string, EVSMathLuaData> SetProjectLuaVariable(string key = null,
            bool isNg = false, int timeElapsed = 0, Statistics statistics = null)
        {
            try
            {
                var time = Environment.TickCount;
                var libKey = key ?? GlobalEvsAlgorithmToolKey;

                if (_processVariables.TryGetValue(libKey, out ConcurrentDictionary<string, EVSMathLuaData> lib))
                {
                    // Without statistics an existing namespace is kept as is. SetCcdLuaVariable
                    // relies on this to fetch or create a namespace without resetting its
                    // counters.
                    if (statistics == null) return lib;
                }
                else
                {
                    lib = new ConcurrentDictionary<string, EVSMathLuaData>();
                    _processVariables.TryAdd(libKey, lib);
                }

                var luaNodes = new List<EVSMathLuaData>();
                // 顶级节点
                var rootNode = new EVSMathLuaData(RootNodeId, RootNodeName) { Level = RootLevel };
                luaNodes.Add(rootNode);
                var level = rootNode.Level + 1;
                // These are the Root-level status nodes. With no statistics every count is 0, and
                // the Sequence node holds the namespace key, for example "EvsGlobal" for a null
                // key.
                luaNodes.AddRange(new[] {
                    new EVSMathLuaData("Sequence", "Sequence", rootNode.Id, libKey, true) { Level = level},
                    new EVSMathLuaData("NG", "NG", rootNode.Id, isNg, true){ Level = level},
                    new EVSMathLuaData("TotalCount", "TotalCount", rootNode.Id, statistics?.Total??0, true){ Level = level},
                    new EVSMathLuaData("OKCount", "OKCount", rootNode.Id, statistics?.OkCount??0, true){ Level = level},
                    new EVSMathLuaData("NGCount", "NGCount", rootNode.Id, statistics?.NgCount??0, true){ Level = level},
                     new EVSMathLuaData("TimeElapsed", "TimeElapsed", rootNode.Id, timeElapsed, true){ Level = level},
                });
                for (int i = 0; i < luaNodes.Count; i++)
                {
                    var luaNode = luaNodes[i];
                    // Sort is the list position: Root gets 0, Sequence 1, and so on through
                    // TimeElapsed at 6.
                    luaNode.Sort = i;
                    lib.AddOrUpdate(luaNode.Id, key1 => luaNode, (key2, update) => luaNode);
                }

                LoggerHelper.Debug($"缓存Evs Lua 顶级节点变量完成,Key:{key},耗时:{Environment.TickCount - time}");
                return lib;
            }
            catch (Exception ex)
            {
                LoggerHelper.Error("缓存Evs Lua 顶级节点变量出错,Key:" + key + ",Error:" + ex.Message, ex);
                return null;
            }
        }

        /// <summary>
        /// 设置工程项目CCD节点
        /// </summary>
        /// <param name="key">键标识，若为空则定义为全局</param>
        /// <param name="ccdIndex">指定CCD检测工具的索引编号</param>
        /// <param name="isNg">是否NG</param>
        /// <param name="timeElapsed">检测耗时</param>
        /// <param name="statistics">线别统计实例</param>
        /// <returns>设置成功后返回CCD节点</returns>
        public static EVSMathLuaData SetCcdLuaVariable(string key, int ccdIndex, bool isNg = false, int timeElapsed = 0, Statistics statistics = null)
        {
            try
            {
                var time = Environment.TickCount;
                // Makes sure the namespace and its Root exist. If SetProjectLuaVariable failed and
                // returned null, the next line throws and the catch returns null.
                var lib = SetProjectLuaVariable(key);
                var ccdNodeId = $"{Prefix4CCD}{ccdIndex}";
                // An existing CCD node is reused when no statistics are given. With statistics,
                // the node and its five status leaves are rebuilt with the new values.
                if (lib.TryGetValue(ccdNodeId, out EVSMathLuaData result) && statistics == null)
                {
                    return result;
                }
                var luaNodes = new List<EVSMathLuaData>();
                var rootNode = lib.Values.FirstOrDefault(x => x.Id == RootNodeId);
                // The CCD node is not an output node, which is what lets GetAllAlgorithmIdLuaNodes
                // treat it as a top node.
                result = new EVSMathLuaData(ccdNodeId, $"{Prefix4CCD}{ccdIndex}", rootNode.Id)
                {
                    Level = rootNode.Level + 1
                };
                luaNodes.Add(result);
                var level = result.Level + 1;
                luaNodes.AddRange(new[] {
                    new EVSMathLuaData(result.Id+".NG", "NG", result.Id, isNg, true){ Level = level},
                    new EVSMathLuaData(result.Id+ ".TotalCount", "TotalCount", result.Id, statistics?.Total??0, true){ Level = level},
                    new EVSMathLuaData(result.Id+ ".OKCount", "OKCount", result.Id, statistics?.OkCount??0, true){ Level = level},
                    new EVSMathLuaData(result.Id+ ".NGCount", "NGCount", result.Id, statistics?.NgCount??0, true){ Level = level},
                     new EVSMathLuaData(result.Id+ ".TimeElapsed", "TimeElapsed", result.Id, timeElapsed, true){ Level = level},
                });
                for (int i = 0; i < luaNodes.Count; i++)
                {
                    var luaNode = luaNodes[i];
                    // Sort is ccdIndex*100 followed by a two-digit position. For ccdIndex 1 the
                    // CCD node gets 10000 and its TimeElapsed leaf (position 5) gets 10005; for
                    // ccdIndex 2 they are 20000 and 20005.
                    luaNode.Sort = $"{ccdIndex * 100}{(i.ToString().PadLeft(2, '0'))}".ParseInt();
                    lib.AddOrUpdate(luaNode.Id, key1 => luaNode, (key2, update) => luaNode);
                }

                LoggerHelper.Debug($"缓存Evs Lua 变量完成,Key:{key}, CcdIndex:{ccdIndex},耗时:{Environment.TickCount - time}");
                return result;
            }
            catch (Exception ex)
            {
                LoggerHelper.Error($"缓存Evs Lua 变量出错,Key:{key}, CcdIndex:{ccdIndex},Error:{ex.Message}", ex);
                return null;
            }
        }

        /// <summary>
        /// 缓存工具流程集合中Lua变量
        /// </summary>
        /// <param name="key">键标识，若为空则定义为全局</param>
        /// <param name="algorithmTool">算法工具实例</param>
        private static void SetAlgorithmToolLuaVariableInternal(string key, IAlgorithmTool algorithmTool)
        {
            try
            {
                var t = Environment.TickCount;
                // 添加CCD 节点
                var ccdIndex = algorithmTool.CcdIndex + 1;
                // CcdIndex is shifted by one, so a tool with CcdIndex 0 goes under "CCD1". This
                // call also creates the namespace and Root when they are missing; if it returns
                // null, the next step throws into the catch.
                var ccdNode = SetCcdLuaVariable(key, ccdIndex);
                // 添加算法工具节点
                var luaNodes = new List<EVSMathLuaData>();
                // The tool node Id, "T" plus the tool Id, is the prefix of every node below it.
                // UpdateAlgorithmToolProperty and RemoveAlgorithmLuaNode rebuild this Id to find
                // those nodes.
                var parentNode = new EVSMathLuaData("T" + algorithmTool.Id, "T" + algorithmTool.Id, ccdNode.Id) { Level = ccdNode.Level + 1 };
                luaNodes.Add(parentNode);
                // 添加输出属性节点以及子节点
                var level = parentNode.Level + 1;
                foreach (OutputPropertyValue item in algorithmTool.OutputProperties.Values)
                {
                    // Each output property gets a non-output group node "T<id>.<Code>" that holds
                    // no value; its Value leaf carries the data.
                    var outputLuaNode = new EVSMathLuaData(parentNode.Id + "." + item.Property.Code, item.Property.Code, parentNode.Id)
                    { Level = level };
                    // <parentLuaNode.Id>.<item.Property.Code>        Group
                    luaNodes.Add(outputLuaNode);
                    var childLevel = outputLuaNode.Level + 1;

                    // Value
                    luaNodes.Add(new EVSMathLuaData(outputLuaNode.Id + ".Value", "Value", outputLuaNode.Id, item.Value, true) { Level = childLevel });
                    // Is Judge condition ?
                    if (item.Property.IsJudgeCondition)
                    {
                        // Limit leaves exist only for judge-condition properties, which matches
                        // the same check made when values are read back.
                        luaNodes.AddRange(new[] {
                            new EVSMathLuaData(outputLuaNode.Id+".HighLimit", "HighLimit", outputLuaNode.Id, item.HighLimit, true){ Level = childLevel},
                            new EVSMathLuaData(outputLuaNode.Id+".LowerLimit", "LowerLimit", outputLuaNode.Id, item.LowerLimit, true){ Level = childLevel},
                            new EVSMathLuaData(outputLuaNode.Id+".CompensationValue", "CompensationValue", outputLuaNode.Id, item.CompensationValue, true){ Level = childLevel},
                        });
                    }
                }
                // Tool status nodes sit beside the property groups, one level below the tool node,
                // and the yield counts are cast from long to int.
                luaNodes.AddRange(new[] {
                    new EVSMathLuaData(parentNode.Id+".NG", "NG", parentNode.Id, algorithmTool.IsNg, true){ Level = level},
                    new EVSMathLuaData(parentNode.Id+ ".TotalCount", "TotalCount", parentNode.Id, (int)algorithmTool.YieldStatistics.Total, true){ Level = level},
                    new EVSMathLuaData(parentNode.Id+ ".OKCount", "OKCount", parentNode.Id, (int)algorithmTool.YieldStatistics.OkCount, true){ Level = level},
                    new EVSMathLuaData(parentNode.Id+ ".NGCount", "NGCount", parentNode.Id, (int)algorithmTool.YieldStatistics.NgCount, true){ Level = level},
                     new EVSMathLuaData(parentNode.Id+ ".TimeElapsed", "TimeElapsed", parentNode.Id, algorithmTool.TimeElapsed, true){ Level = level},
                    new EVSMathLuaData(parentNode.Id+ ".IsCancelExecute", "IsCancelExecute", parentNode.Id, algorithmTool.IsCancelExecute, true){ Level = level},
                });
                // The namespace exists at this point because SetCcdLuaVariable created it through
                // SetProjectLuaVariable.
                var lib = GetProjectLuaVariable(key);
                var algorithmNodeId = algorithmTool.Id.ParseInt();
                for (int i = 0; i < luaNodes.Count; i++)
                {
                    var luaNode = luaNodes[i];
                    // Sort is the tool Id followed by a two-digit position. For tool Id 5 the tool
                    // node gets 500, and the node at position 11 gets 511.
                    luaNode.Sort = $"{algorithmNodeId}{(i.ToString().PadLeft(2, '0'))}".ParseInt();
                    lib.AddOrUpdate(luaNode.Id, key1 => luaNode, (key2, update) => luaNode);
                }
                LoggerHelper.Debug($"缓存Evs Lua 变量完成,AlgorithmTool:{algorithmTool.Id},耗时:{Environment.TickCount - t}");
            }
            catch (Exception ex)
            {
                LoggerHelper.Error("缓存Evs Lua 变量出错,AlgorithmTool:" + algorithmTool?.Id + ",Error:" + ex.Message, ex);
            }
        }

        /// <summary>
        /// 更新检测工具的输出属性
        /// </summary>
        /// <param name="algorithmTool">算法工具实例</param>
        /// <param name="isGlobal">是否读取全局命名空间</param>
        /// <returns>返回成功：true; 其他：false</returns>
        public static bool UpdateAlgorithmToolProperty(IAlgorithmTool algorithmTool, bool isGlobal = false)
        {
            if (algorithmTool == null) return false;
            try
            {
                // Values are read from the same namespace the tool was written to: either the
                // global one or the one named by its Sequence.
                var key = isGlobal ? GlobalEvsAlgorithmToolKey : algorithmTool.Sequence + "";

                if (!_processVariables.TryGetValue(key, out ConcurrentDictionary<string, EVSMathLuaData> lib))
                {
                    LastError = "缓存Lua变量出错,AlgorithmTool:T" + algorithmTool?.Id + ",Key:" + key + " 不存在! ";
                    return false;
                }
                foreach (OutputPropertyValue item in algorithmTool.OutputProperties.Values)
                {
                    var fullNodeId = "T" + algorithmTool.Id + "." + item.Property.Code;
                    // A missing leaf leaves that property unchanged, so a partial tree updates
                    // only the values it contains.
                    if (lib.TryGetValue(fullNodeId + ".Value", out EVSMathLuaData luaNode))
                    {
                        item.Value = luaNode.Value;
                    }
                    if (item.Property.IsJudgeCondition)
                    {
                        if (lib.TryGetValue(fullNodeId + ".HighLimit", out luaNode))
                        {
                            item.HighLimit = luaNode.Value;
                        }
                        if (lib.TryGetValue(fullNodeId + ".LowerLimit", out luaNode))
                        {
                            item.LowerLimit = luaNode.Value;
                        }
                        if (lib.TryGetValue(fullNodeId + ".CompensationValue", out luaNode))
                        {
                            item.CompensationValue = luaNode.Value;
                        }
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                LastError = "缓存Evs Lua 变量出错,AlgorithmTool:" + algorithmTool.Id + ",Error:" + ex.Message;
                LoggerHelper.Error(LastError, ex);
                return false;
            }
        }

        /// <summary>
        /// 获取指定节点值
        /// </summary>
        /// <param name="sequence">Sequence</param>
        /// <param name="nodeName">节点名称</param>
        /// <param name="decimalPlaceNumber">小数位数取整</param>
        /// <param name="result">返回值</param>
        /// <returns>存在数据：true，不存在：false</returns>
        public static bool GetNodeValue(long sequence, string nodeName, int decimalPlaceNumber, out string result)
        {
            var str = string.Empty;
            result = str;
            // The sequence number selects the namespace by its text form, which matches how
            // SetAlgorithmToolLuaVariable names per-sequence namespaces.
            var luaNode = GetLuaNode(nodeName, sequence.ToString());
            if (luaNode == null)
            {
                LoggerHelper.Error($"检测结果输出CSV出错，sequence：{sequence}，属性不存在: {nodeName}", null);
                return false;
            }
            // A node whose Value is null still counts as found and yields an empty string.
            if (luaNode.Value != null)
            {
                str = luaNode.Value + "";
                var type = luaNode.Value.GetType();
                if (type == typeof(int) || type == typeof(long))
                {
                    // Integers are formatted with decimals too, so 42 with decimalPlaceNumber 2
                    // becomes "42.00", and a double 3.14159 becomes "3.14".
                    str = Convert.ToInt64(luaNode.Value).ToString($"F{decimalPlaceNumber}");
                }
                if (type == typeof(float) || type == typeof(double))
                {
                    str = Convert.ToDouble(luaNode.Value).ToString($"F{decimalPlaceNumber}");
                }
                // Only the node named exactly "Sequence" gets a leading apostrophe; every other
                // node keeps its plain text.
                if (nodeName.Equals("Sequence"))
                {
                    str = @"'" + str;
                }
            }
            result = str;
            return true;
        }
    }
}
