namespace SysaLix.EVSCore.Project
{
    /// <summary>
    /// 设置接口
    /// </summary>
    public interface ISetting
    {
    }
}
