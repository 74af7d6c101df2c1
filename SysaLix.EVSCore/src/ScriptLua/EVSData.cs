#region 文件说明
/*
 * 命名空间: SysaLix.EVSCore.ScriptLua
 * 文 件 名: EVSData.cs
 * 创建时间: 2022/1/18 上午 10:55
 * 功能描述: 数据集，用于LowLevel中通过脚本语言实现流程
 *
*/
#endregion

using SysaLix.EVSCore.AlgorithmTools;
using SysaLix.EVSCore.Common;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SysaLix.EVSCore.ScriptLua
{
    /// <summary>
    /// Thread-locked tree of named nodes for script-driven flows: each node maps string keys to
    /// either a child EVSData or any other value. Two static roots exist, ProcessVariable and
    /// GlobalVariable. Instances can only be created inside this class, so every data set descends
    /// from one of them. The static path helpers split dotted paths such as "0.Tool1.NG" and walk
    /// child data sets while holding only the root's lock, and the instance methods lock the node
    /// they act on. A value counts as a data set whenever its full type name ends with "EVSData".
    /// </summary>
    public class EVSData
    {
        /// <summary>
        /// 数据锁
        /// </summary>
        private readonly object m_pcLocker = new object();
        /// <summary>
        /// 节点映射
        /// </summary>
        private Dictionary<string,object> m_mapNode = new Dictionary<string, object>();

        //构造私有化
        private EVSData()
        { }

        /// <summary>
        /// 父节点
        /// </summary>
        public EVSData Parent { get; private set; }

        /// <summary>
        /// 节点ID
        /// </summary>
        public string Id { get; private set; }

        /// <summary>
        /// 创建节点（自动创建数据集）
        /// </summary>
        /// <param name="strKey"></param>
        /// <returns></returns>
        public OperationResult<EVSData> AddNode(string strKey)
        {
            // A new child data set takes the key as its Id and this node as its Parent, which is
            // what GetPath later walks. An existing key is left untouched, whatever it holds, and
            // is reported as a failure.
            lock (this.m_pcLocker)
            {
                if (!this.m_mapNode.ContainsKey(strKey))
                {
                    var data = new EVSData();
                    data.Id = strKey;
                    data.Parent = this;
                    this.m_mapNode.Add(strKey, data);
                    return new OperationResult<EVSData>
                    {
                        Success = true,
                        Data = data
                    };
                }
            }
            return new OperationResult<EVSData>
            {
                Success = false,
                Message = "节点已存在"
            };
        }

        /// <summary>
        /// 创建节点
        /// </summary>
        /// <param name="strKey"></param>
        /// <param name="pcObj"></param>
        /// <returns></returns>
        public OperationResult AddNode(string strKey, object pcObj)
        {
            // Stores any object under a new key. If the object is an EVSData, its Parent is
            // re-pointed at this node but its Id is not changed to the key.
            lock (this.m_pcLocker)
            {
                if (!this.m_mapNode.ContainsKey(strKey))
                {
                    this.m_mapNode.Add(strKey,pcObj);
                    if(pcObj is EVSData)
                    (pcObj as EVSData).Parent= this;
                    return new OperationResult
                    {
                        Success = true
                    };
                }
            }
            return new OperationResult
            {
                Success = false,
                Message = "节点已存在"
            };
        }

        /// <summary>
        /// 设置节点
        /// </summary>
        /// <param name="strKey"></param>
        /// <param name="pcObj"></param>
        /// <returns></returns>
        public OperationResult SetNode(string strKey, object pcObj)
        {
            // Only replaces values under existing keys. A key holding a data set is refused, so
            // that subtree stays in place; a null or plain value is overwritten; a missing key is
            // reported as a failure without being added.
            lock (this.m_pcLocker)
            {
                if (this.m_mapNode.ContainsKey(strKey))
                {
                    if (this.m_mapNode[strKey] != null)
                    {
                        if (this.m_mapNode[strKey].GetType().ToString().EndsWith("EVSData")) {
                            return new OperationResult
                            {
                                Success = false,
                                Message = "节点为数据集，不能修改"
                            };
                        }
                        else
                        {
                            this.m_mapNode[strKey] = pcObj;
                        }
                    }
                    else
                    {
                        this.m_mapNode[strKey]= pcObj;
                    }
                    return new OperationResult
                    {
                        Success = true
                    };
                }
            }
            return new OperationResult
            {
                Success = false,
                Message = "节点已存在"
            };
        }

        /// <summary>
        /// 删除节点
        /// </summary>
        /// <param name="strKey"></param>
        /// <returns></returns>
        public void RemoveNode(string strKey)
        {
            // Removing a missing key does nothing, and there is no result that tells the two cases
            // apart.
            lock (this.m_pcLocker)
            {
                if (this.m_mapNode.ContainsKey(strKey))
                {
                    this.m_mapNode.Remove(strKey);
                }
            }
        }


        /// <summary>
        /// 获取当前数据集的所有节点
        /// </summary>
        /// <returns></returns>
        public string[] GetNodes(bool defaultNodes=true)
        {
            // With defaultNodes true only keys of at most four characters are returned, e.g. "NG"
            // but not "TotalCount"; with false the loop adds nothing and the array is empty.
            lock (this.m_pcLocker)
            {
                List<string> m_lstNode = new List<string>();
                foreach (var key in this.m_mapNode.Keys)
                {
                    if (defaultNodes && key.Length <= 4)
                    {
                        m_lstNode.Add(key);
                    }
                }
                return m_lstNode.ToArray();
            }
        }
        /// <summary>
        /// 获取当前数据集的下级对象
        /// </summary>
        /// <returns></returns>
        public object GetNode(string strKey)
        {
            // Returns null both for a missing key and for a key whose stored value is null.
            lock (this.m_pcLocker)
            {
                if(!this.m_mapNode.ContainsKey(strKey))
                    return null;
                return this.m_mapNode[strKey];
            }
        }

        /// <summary>
        /// 是否为数据集
        /// </summary>
        /// <param name="strKey"></param>
        /// <returns></returns>
        public bool IsDataSet(string strKey)
        {
            lock (this.m_pcLocker)
            {
                // The stored value's type is read without a null check, so a key holding null
                // throws NullReferenceException at GetType, as does a null argument in the
                // overload below.
                if (!this.m_mapNode.ContainsKey(strKey))
                    return false;
                if (this.m_mapNode[strKey].GetType().ToString().EndsWith("EVSData")) {
                    return true;
                }else
                    return false;
            }
        }
        /// <summary>
        /// 判断对象是否为数据集
        /// </summary>
        /// <param name="pcObj"></param>
        /// <returns></returns>
        public bool IsDataSet(object pcObj)
        {
            if (pcObj.GetType().ToString().EndsWith("EVSData"))
            {
                return true;
            }
            else
                return false;
        }
        
        /// <summary>
        /// 通过路径获取节点
        /// </summary>
        /// <param name="strNodePath"></param>
        public static OperationResult<object> GetNodeByPath(EVSData pcRoot,string strNodePath)
        {
            // Each dot-separated segment must resolve inside a data set. A segment applied to a
            // plain value fails, e.g. "Tool1.NG.X" when NG holds a bool, while a missing segment
            // still reports Success with null Data. Only pcRoot's lock is held, not the locks of
            // the nested nodes being read.
            var arrNode = strNodePath.Split('.');
            var pcResultNode = (object)pcRoot;
            int iCount = arrNode.Length;
            lock (pcRoot.m_pcLocker)
            {
                for (int i = 0; i < iCount; i++)
                {
                    if (!pcResultNode.GetType().ToString().EndsWith("EVSData"))
                    {
                        return new OperationResult<object>
                        {
                            Success = false,
                            Message = "路径非结尾节点存在非数据集节点"
                        };
                    }
                    var pcCurrentNode = pcResultNode as EVSData;
                    if (pcCurrentNode != null && pcCurrentNode.m_mapNode.ContainsKey(arrNode[i]))
                    {
                        pcResultNode = pcCurrentNode.m_mapNode[arrNode[i]];
                    }
                    else
                    {
                        pcResultNode = null;
                        break;
                    }
                }
            }
            return new OperationResult<object>
            {
                Success = true,
                Data = pcResultNode
            };
        }

        /// <summary>
        /// 通过路径赋值节点
        /// </summary>
        /// <param name="strNodePath"></param>
        public static OperationResult SetNodeByPath(EVSData pcRoot, string strNodePath,object pcObj,bool create=true)
        {
            var arrNode = strNodePath.Split('.');
            int iCount = arrNode.Length;
            // Rejects paths whose first segment is empty, such as "" or ".Value".
            if (arrNode[0].Length == 0) {
                return new OperationResult
                {
                    Success = false,
                    Message = ("未指定节点路径")
                }; 
            }
            var pcNode = (object)pcRoot;
            lock (pcRoot.m_pcLocker)
            {
                for (int i = 0; i < iCount; i++)
                {
                    if (!pcNode.GetType().ToString().EndsWith("EVSData"))
                    {
                        return new OperationResult
                        {
                            Success = false,
                            Message = "路径非结尾节点存在非数据集节点"
                        };
                    }
                    var pcDataNode = pcNode as EVSData;//当前节点转为数据集
                    {
                        if (pcDataNode.m_mapNode.ContainsKey(arrNode[i]))
                        {
                            // An existing last segment is overwritten unless it holds a data set.
                            // An existing earlier segment becomes the next node, and the type
                            // check at the top of the next pass fails if that node is a plain
                            // value.
                            if (i == iCount - 1)
                            {
                                var pcParentNode = pcDataNode.m_mapNode[arrNode[i]];
                                if (pcParentNode != null && pcParentNode.GetType().ToString().EndsWith("EVSData")) {
                                    return new OperationResult
                                    {
                                        Success = false,
                                        Message = "节点为数据集，不能修改"
                                    };
                                }
                                pcDataNode.m_mapNode[arrNode[i]] = pcObj;
                                break;
                            }
                            else
                            {
                                pcNode = pcDataNode.m_mapNode[arrNode[i]];
                            }
                        }
                        else
                        {
                            // Missing segments are created only when create is true. Intermediate
                            // ones become new child data sets through AddNode; the last one stores
                            // pcObj directly, which does not set Parent even if pcObj is an
                            // EVSData. E.g. on an empty root, "Edge.Value" with 3.2 creates data
                            // set "Edge" and stores 3.2 under "Value".
                            if (create)
                            {
                                if (i == iCount - 1)
                                {
                                    pcDataNode.m_mapNode[arrNode[i]] = pcObj;
                                    return new OperationResult
                                    {
                                        Success = true
                                    };
                                }
                                pcNode = pcDataNode.AddNode(arrNode[i]).Data;
                            }
                            else
                            {
                                return new OperationResult
                                {
                                    Success = false,
                                    Message = ("节点：" + arrNode[i] + "不存在")
                                };
                            }
                        }
                    }
                }
            }
            return new OperationResult
            {
                Success = true
            };
        }

        /// <summary>
        /// 获取当前节点完整路径
        /// </summary>
        /// <returns></returns>
        public string GetPath()
        {
            // Prepends parent Ids until it reaches ProcessVariable, a parent with an empty or null
            // Id, or no parent, then drops the leading dot. E.g. for ProcessVariable → "0" →
            // "Tool1", Tool1 gives "0.Tool1". Nodes under a root keyed by "" get paths that start
            // below that root.
            string path = "." + this.Id;
            var parent = this.Parent;
            while (parent != null && !(parent == ProcessVariable || string.IsNullOrEmpty(parent.Id))) 
            {
                path = "." + parent.Id + path;
                parent = parent.Parent;
            }
            return path.Substring(1);
        }

        /// <summary>
        /// 获取当前节点下所有子节点
        /// </summary>
        /// <returns></returns>
        public string[] GetKeys()
        {
            // Returns a new array of all of this node's own keys, without the length filter
            // applied by GetNodes.
            return this.m_mapNode.Keys.ToArray();
        }

        /// <summary>
        /// Backing root for ProcessVariable; it is static, so its tree is shared by every caller in
        /// the process, and nothing here clears it.
        /// </summary>
        private static EVSData s_pcForArithm = new EVSData();

        /// <summary>
        /// 获取结果集数据类
        /// </summary>
        public static EVSData ProcessVariable
        {
            get => s_pcForArithm;
        }

        /// <summary>
        /// Backing root for GlobalVariable, separate from the process tree; none of the
        /// algorithm-tool helpers below write to it.
        /// </summary>
        private static EVSData s_pcForGlobal = new EVSData();
        /// <summary>
        /// 获取全局数据对象
        /// </summary>
        public static EVSData GlobalVariable
        {
            get => s_pcForGlobal;
        }

        /// <summary>
        /// Finds or creates a top-level data set of ProcessVariable keyed by id. When the existing
        /// value under id is not an EVSData, the as-cast at the end returns null.
        /// </summary>
        public static EVSData GetRootNode(string id)
        {
            var pcResult = GetNodeByPath(ProcessVariable, id);
            // A missing id reports Success with null Data; the node is created then.
            if (!pcResult.Success || pcResult.Data == null)
            {
                return ProcessVariable.AddNode(id).Data;
            }
            else
            {
                return pcResult.Data as EVSData;
            }
        }

        /// <summary>
        /// Writes a tool's outputs into its node. Each output's Value, HighLimit and LowerLimit go
        /// under "&lt;Code&gt;.Value" and so on, e.g. Code "Width" gives ProcessVariable → sequence
        /// → tool Id → Width → Value. NG and the three yield counts, cast to int, follow. Each
        /// SetNodeByPath result is ignored.
        /// </summary>
        public static void SetAlgorithmToolPropertyValues(IAlgorithmTool algorithmTool,bool defaultAlgorithmTool=false)
        {
            var rootNode = GetNode(algorithmTool,defaultAlgorithmTool);

            foreach (var output in algorithmTool.OutputProperties.Values)
            {
                var baseNode = $"{output.Property.Code}.";
                SetNodeByPath(rootNode, baseNode + "Value", output.Value);
                SetNodeByPath(rootNode, baseNode + "HighLimit", output.HighLimit);
                SetNodeByPath(rootNode, baseNode + "LowerLimit", output.LowerLimit);
            }
            SetNodeByPath(rootNode, "NG", algorithmTool.IsNg);
            SetNodeByPath(rootNode, "TotalCount", (int)algorithmTool.YieldStatistics.Total);
            SetNodeByPath(rootNode, "OKCount", (int)algorithmTool.YieldStatistics.OkCount);
            SetNodeByPath(rootNode, "NGCount", (int)algorithmTool.YieldStatistics.NgCount);
        }

        /// <summary>
        /// Reverse of the setter above, for outputs only: NG and the counts are not read back. Any
        /// missing node gives null Data, so the matching output member becomes null.
        /// </summary>
        public static void GetAlgorithmToolPropertyValues(IAlgorithmTool algorithmTool,bool defaultAlgorithmTool = false)
        {
            var rootNode = GetNode(algorithmTool,defaultAlgorithmTool);

            foreach (var output in algorithmTool.OutputProperties.Values)
            {
                var baseNode = $"{output.Property.Code}.";
                output.Value = GetNodeByPath(rootNode, baseNode + "Value").Data;
                output.HighLimit = GetNodeByPath(rootNode, baseNode + "HighLimit").Data;
                output.LowerLimit = GetNodeByPath(rootNode, baseNode + "LowerLimit").Data;
            }
        }

        /// <summary>
        /// Resolves the tool's node. The root key is the tool's Sequence as text, or "" for the
        /// default tool; below it, a child data set keyed by the tool Id is looked up and added
        /// when it is missing or not a data set.
        /// </summary>
        private static EVSData GetNode(IAlgorithmTool algorithmTool,bool defaultAlgorithmTool)
        {
            var rootNode = GetRootNode(defaultAlgorithmTool ? "" : algorithmTool.Sequence.ToString());
            var pcResult = GetNodeByPath(rootNode,algorithmTool.Id);
            if (!pcResult.Success || !(pcResult.Data is EVSData))
            {
                return rootNode.AddNode(algorithmTool.Id).Data;
            }
            else
            {
                return pcResult.Data as EVSData;
            }
        }
    }
}
