/*
 * A named, coded value of any type, with a flag marking it as the default.
 */
namespace SysaLix.EVSCore.AlgorithmTools
{
    /// <summary>
    /// 算法重要参数(全局参数)
    /// </summary>
    public class AlgorithmVariable
    {
        public string Name { get; set; }
        public string Code { get; set; }
        public object Value { get; set; }
        public bool IsDefault { get; set; }
    }
}
