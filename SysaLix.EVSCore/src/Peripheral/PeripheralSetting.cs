using SysaLix.EVSCore.Project;

namespace SysaLix.EVSCore.Peripheral
{
    /// <summary>
    /// 设置
    /// </summary>
    public class PeripheralSetting : IPeripheralSetting, ISetting
    {
        /// <summary>
        /// 控制器型号信息
        /// </summary>
        public IPeripheralModel Model { get; set; } = new PeripheralModel();

        /// <summary>
        /// 控制器id. 用于区分同一个类型控制器
        /// </summary>
        public string Id { get; set; } = "";
    }
}
