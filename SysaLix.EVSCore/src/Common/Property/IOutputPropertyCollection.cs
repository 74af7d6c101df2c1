namespace SysaLix.EVSCore.Common.Property
{
    /// <summary>
    /// 输出属性值集合
    /// </summary>
    public interface IOutputPropertyCollection
    {
    }
}
