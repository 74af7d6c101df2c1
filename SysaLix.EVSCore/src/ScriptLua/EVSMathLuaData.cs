namespace SysaLix.EVSCore.ScriptLua
{
    /// <summary>
    /// Lua命名空间节点数据
    /// </summary>
    public class EVSMathLuaData
    {
        /// <summary>
        /// 节点Id
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// 节点名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 父节点Id
        /// </summary>
        public string ParentId { get; set; }

        /// <summary>
        /// 节点值
        /// </summary>
        public object Value { get; set; }

        /// <summary>
        /// 排序号
        /// </summary>
        public int Sort { get; set; }

        /// <summary>
        /// 节点级别
        /// </summary>
        public int Level { get; set; }

        /// <summary>
        /// 是否输出属性节点
        /// </summary>
        public bool IsOutputProperty { get; set; }

        /// <summary>
        /// 是否全局检测属性节点
        /// </summary>
        public bool IsGlobalDetectProperty { get; set; }

        /// <summary>
        /// 初始化Lua节点
        /// </summary>
        /// <param name="id">节点Id</param>
        /// <param name="name">节点名称</param>
        /// <param name="pid">父节点Id</param>
        /// <param name="ov">节点值</param>
        /// <param name="isOutputProperty">是否输出属性节点</param>
        public EVSMathLuaData(string id, string name, string pid = null, object ov = null, bool isOutputProperty = false)
        {
            // Sort and Level are not set here; callers set them in an object initializer.
            Id = id;
            Name = name;
            ParentId = pid;
            Value = ov;
            // IsGlobalDetectProperty defaults to false and is set only by the AlgorithmVariable
            // overload of SetProjectLuaVariable.
            IsOutputProperty = isOutputProperty;
        }
    }
}
