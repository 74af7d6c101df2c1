namespace SysaLix.EVSCore.Common.Property
{
    /// <summary>
    /// 输入属性值集合
    /// </summary>
    public interface IPropertyValueCollection
    {
    }
}
