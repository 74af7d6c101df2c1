/*
 * Listens to a HID barcode scanner chosen in the global settings and passes accepted codes on.
 * Init stops any previous scanner, reads the current settings and may create and start a new one.
 * OnBarCodeReceived then checks each code against the rules, stores it in CurrentBarCode and
 * raises BarCodeEventHandler with a null sender.
 */
using System;
using System.Linq;
using SysaLix.EVSLib;
using SysaLix.EVSLib.Settings;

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
    /// 条码管理：设置了程序启动开启监听时，监听全局设置的扫码配置中选用的扫码枪
    /// </summary>
    public static class BarCodeManager
    {
        private static BarCodeSetting _setting;

        /// <summary>
        /// 读到条码时触发(条码需校验时只对通过校验的条码触发)
        /// </summary>
        public static event EventHandler<BarCodeEventArgs> BarCodeEventHandler;

        /// <summary>
        /// 正在监听的扫码枪，未监听时为null
        /// </summary>
        public static BarCodeScanner.BarCodeScanner Scanner { get; private set; }

        /// <summary>
        /// 最近读到的有效条码
        /// </summary>
        public static string CurrentBarCode { get; private set; }

        /// <summary>
        /// 按全局设置的扫码配置(重新)开始监听扫码枪，程序启动和设置改变后调用
        /// </summary>
        public static void Init()
        {
            Scanner?.Stop();
            Scanner = null;
            _setting = AppSetting.Instance.BarCodeSetting;
            var info = _setting?.Scanner;
            // Listening is skipped when startup listening is off, no scanner is configured, or
            // both IDs are zero; in that case Scanner stays null.
            if (!AppSetting.Instance.ApplicationStarupListening || info == null || (info.VenderId == 0 && info.ProductId == 0))
            {
                return;
            }

            Scanner = new BarCodeScanner.BarCodeScanner(new BarCodeScanner.HidDevice { VendorId = info.VenderId, ProductId = info.ProductId });
            Scanner.BarCodeReceived += OnBarCodeReceived;
            // A failed start only sends a message; Scanner stays assigned with its handler
            // attached.
            if (!Scanner.Start())
            {
                // Each ID is shown as four hexadecimal digits.
                DeviceManager.SendMessage($"打开扫码枪({info.VenderId:X4}:{info.ProductId:X4})失败");
            }
        }

        private static void OnBarCodeReceived(object sender, string barCode)
        {
            // When either verification option is on, the code must pass every rule; with no rules,
            // All is true and any code is accepted. A rejected code leaves CurrentBarCode
            // unchanged and raises no event.
            if ((_setting.NeedToVerifyLotBarCode || _setting.NeedToVerifyWorkpieceBarCode) && !_setting.Rules.All(x => x.Verify(barCode)))
            {
                DeviceManager.SendMessage($"条码{barCode}不符合条码规则");
                return;
            }

            CurrentBarCode = barCode;
            BarCodeEventHandler?.Invoke(null, new BarCodeEventArgs(barCode));
        }
    }
}
