using System;

namespace SysaLix.AfterDieCuttingInspectionSystem.Tools
{
    /// <summary>
    /// 条码事件参数
    /// </summary>
    public class BarCodeEventArgs : EventArgs
    {
        public BarCodeEventArgs(string barCode)
        {
            BarCode = barCode;
        }

        /// <summary>
        /// 条码内容
        /// </summary>
        public string BarCode { get; }
    }

    /// <summary>
    /// 条码管理
    /// </summary>
    public static class BarCodeManager
    {
        /// <summary>
        /// 读到条码时触发
        /// </summary>
        public static event EventHandler<BarCodeEventArgs> BarCodeEventHandler;
    }
}
