/*
 * Describes one HID device from the system list. ToString formats both IDs as four hex digits, so
 * vendor 255 shows as VID:00FF.
 */
namespace SysaLix.BarCodeScanner
{
    /// <summary>
    /// HID设备(扫码枪)
    /// </summary>
    public class HidDevice
    {
        public int VendorId { get; set; }

        public int ProductId { get; set; }

        /// <summary>
        /// 设备名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 系统中的设备路径
        /// </summary>
        public string DevicePath { get; set; }

        public override string ToString()
        {
            return $"{Name}(VID:{VendorId:X4} PID:{ProductId:X4})";
        }
    }
}
