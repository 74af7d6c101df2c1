namespace SysaLix.EVSCore.Common
{
    /// <summary>
    /// 是否可重用接口
    /// </summary>
    public interface IReusable<T>
    {
        /// <summary>
        /// 是否可重用
        /// </summary>
        bool Valid { get; }
    }
}
