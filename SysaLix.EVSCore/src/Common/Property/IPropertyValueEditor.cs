namespace SysaLix.EVSCore.Common.Property
{
    /// <summary>
    /// 输入属性值编辑器
    /// </summary>
    public interface IPropertyValueEditor
    {
    }
}
