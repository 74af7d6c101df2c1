using SysaLix.BarCodeScanner;

namespace SysaLix.EVSLib.Settings
{
    /// <summary>
    /// 扫码枪配置
    /// </summary>
    public class BarCodeSetting
    {
        /// <summary>
        /// 是否允许手工输入条码
        /// </summary>
        public bool Enable2KeyInBarCode { get; set; }

        /// <summary>
        /// 是否需要校验Lot条码
        /// </summary>
        public bool NeedToVerifyLotBarCode { get; set; }

        /// <summary>
        /// 是否需要校验工件条码
        /// </summary>
        public bool NeedToVerifyWorkpieceBarCode { get; set; }

        /// <summary>
        /// 条码无效时是否继续检测
        /// </summary>
        public bool ContinueDetectionForInvalidBarCode { get; set; }

        /// <summary>
        /// 选用的扫码枪
        /// </summary>
        public ScannerInfo Scanner { get; set; } = new ScannerInfo();

        /// <summary>
        /// 条码校验规则
        /// </summary>
        public LengthRule[] Rules { get; set; } = new LengthRule[0];

        /// <summary>
        /// 等待条码的超时(毫秒)
        /// </summary>
        public int Timeout4DetectionInMs { get; set; } = 3000;
    }
}
