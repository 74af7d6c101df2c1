namespace SysaLix.EVSCore.Peripheral
{
    /// <summary>
    /// 外设外设抽象实现
    /// </summary>
    public class CPeripheral : IPeripheral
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
