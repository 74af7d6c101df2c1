/*
 * Reads a barcode scanner that acts as an HID keyboard. Start opens the device and runs a
 * background read thread. That thread passes each report to OnReport, which turns key codes into
 * characters and raises BarCodeReceived when Enter arrives. Stop clears the running flag and
 * disposes the stream, which ends the thread.
 */
using System;
using System.Linq;
using System.Text;
using System.Threading;
using HidSharp;
using SysaLix.Log;

namespace SysaLix.BarCodeScanner
{
    /// <summary>
    /// HID键盘模式的扫码枪：读取键盘报告，回车结束一个条码
    /// </summary>
    public class BarCodeScanner
    {
        /// <summary>
        /// Identifies the device Start opens: vendor and product, plus the path when set.
        /// </summary>
        private readonly HidDevice _device;
        private HidStream _stream;
        private Thread _thread;
        /// <summary>
        /// Volatile because Stop writes it on another thread while the read loop reads it.
        /// </summary>
        private volatile bool _running;
        /// <summary>
        /// Characters of the barcode being typed; cleared after each completed code.
        /// </summary>
        private readonly StringBuilder _barCode = new StringBuilder();
        /// <summary>
        /// Key code of the previous report, used to drop repeated reports.
        /// </summary>
        private int _lastKey;

        public BarCodeScanner(HidDevice device)
        {
            _device = device;
        }

        /// <summary>
        /// 读到一个完整条码(在读取线程上触发)
        /// </summary>
        public event EventHandler<string> BarCodeReceived;

        public bool IsRunning => _running;

        /// <summary>
        /// 列出系统中的HID设备，没有时为空数组
        /// </summary>
        public static HidDevice[] GetDevices()
        {
            try
            {
                // Any error while listing gives an empty array instead of an exception.
                return DeviceList.Local.GetHidDevices()
                    .Select(x => new HidDevice
                    {
                        VendorId = x.VendorID,
                        ProductId = x.ProductID,
                        Name = GetName(x),
                        DevicePath = x.DevicePath,
                    })
                    .ToArray();
            }
            catch (Exception ex)
            {
                LoggerHelper.Error("获取HID设备列表出错", ex);
                return new HidDevice[0];
            }
        }

        /// <summary>
        /// 打开设备并开始监听
        /// </summary>
        public bool Start()
        {
            // A null DevicePath accepts the first device with matching IDs.
            var device = DeviceList.Local.GetHidDevices(_device.VendorId, _device.ProductId)
                .FirstOrDefault(x => _device.DevicePath == null || x.DevicePath == _device.DevicePath);
            if (device == null || !device.TryOpen(out _stream))
            {
                return false;
            }

            // Read blocks until a report arrives. Stop unblocks it by disposing the stream, and
            // the resulting exception is not logged because _running is already false.
            _stream.ReadTimeout = Timeout.Infinite;
            _running = true;
            _thread = new Thread(ReadLoop) { IsBackground = true, Name = "BarCodeScanner" };
            _thread.Start();
            return true;
        }

        /// <summary>
        /// 停止监听并关闭设备
        /// </summary>
        public void Stop()
        {
            _running = false;
            _stream?.Dispose();
            _stream = null;
        }

        private void ReadLoop()
        {
            // One buffer sized to the largest input report is reused for every read.
            var buffer = new byte[_stream.Device.GetMaxInputReportLength()];
            try
            {
                while (_running)
                {
                    OnReport(buffer, _stream.Read(buffer, 0, buffer.Length));
                }
            }
            catch (Exception ex)
            {
                if (_running)
                {
                    LoggerHelper.Error("读取扫码枪出错", ex);
                }
            }
            // Also cleared after a read error, so IsRunning turns false when the device is lost.
            _running = false;
        }

        /// <summary>
        /// 处理扫码枪发来的一个键盘报告，回车时触发BarCodeReceived
        /// </summary>
        public void OnReport(byte[] report, int count)
        {
            // 键盘报告：[报告ID,] 修饰键, 保留, 键码...
            var offset = count > 8 ? 1 : 0;
            // Reports longer than 8 bytes start with a report ID. For a 9-byte report the
            // modifiers are at [1] and the key code at [3]. At least modifiers, reserved byte and
            // one key are needed.
            if (count < offset + 3)
            {
                return;
            }

            // 0x22 masks the left and right Shift bits of the HID modifier byte.
            var shift = (report[offset] & 0x22) != 0;
            // Only the first key slot is read.
            var key = report[offset + 2];
            // 按住不放时报告重复，键码为0表示松开
            if (key == _lastKey)
            {
                return;
            }

            // Releasing a key sends code 0 and resets this value, so a repeated character such as
            // "AA" is still read twice.
            _lastKey = key;
            // 0x28 is Enter and 0x58 is keypad Enter. An Enter with no characters is ignored.
            if (key == 0x28 || key == 0x58)
            {
                if (_barCode.Length > 0)
                {
                    BarCodeReceived?.Invoke(this, _barCode.ToString());
                    _barCode.Clear();
                }
            }
            else
            {
                var c = ToChar(key, shift);
                if (c != '\0')
                {
                    _barCode.Append(c);
                }
            }
        }

        /// <summary>
        /// Maps HID key codes to US-layout characters: 0x04 gives 'a', or 'A' with Shift, and 0x1E
        /// gives '1'. Unknown codes give '\0' and are dropped.
        /// </summary>
        private static char ToChar(byte key, bool shift)
        {
            const string digits = "1234567890";
            const string shiftDigits = "!@#$%^&*()";
            const string symbols = "-=[]\\#;'`,./";
            const string shiftSymbols = "_+{}|~:\"~<>?";
            if (key >= 0x04 && key <= 0x1D)
            {
                var c = (char)('a' + key - 0x04);
                return shift ? char.ToUpperInvariant(c) : c;
            }
            if (key >= 0x1E && key <= 0x27)
            {
                return shift ? shiftDigits[key - 0x1E] : digits[key - 0x1E];
            }
            if (key == 0x2C)
            {
                return ' ';
            }
            // Codes 0x2D to 0x38 index the symbol tables, so 0x2D gives '-', or '_' with Shift.
            if (key >= 0x2D && key <= 0x38)
            {
                return shift ? shiftSymbols[key - 0x2D] : symbols[key - 0x2D];
            }
            return '\0';
        }

        private static string GetName(HidSharp.HidDevice device)
        {
            try
            {
                // Reading the product name can fail; the device path is used as the name instead.
                return device.GetProductName();
            }
            catch (Exception)
            {
                return device.DevicePath;
            }
        }
    }
}
