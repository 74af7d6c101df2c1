/*
 * Holds the vendor and product IDs of the chosen scanner.
 */
namespace SysaLix.BarCodeScanner
{
    /// <summary>
    /// 选用的扫码枪(按厂商和产品编号识别)
    /// </summary>
    public class ScannerInfo
    {
        public int VenderId { get; set; }

        public int ProductId { get; set; }
    }
}
