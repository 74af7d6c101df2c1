/*
 * Holds helpers shared by the settings forms. They convert hex end-character text into characters,
 * send data over a serial port once and wait for a reply, hash passwords to SHA-256 hex, and add
 * four built-in entries to a variable list when they are missing. SendAndReceive compares the
 * reply characters directly against setting.EndChars, so EndChars must hold the characters
 * themselves, which is the form ParseEndChars returns. None of the members keep any state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System.Security.Cryptography;
using System.IO.Ports;
using System.Text;
using SysaLix.EVSCore.AlgorithmTools;
using SysaLix.EVSCore.Peripheral;

namespace SysaLix.EasyVisionSystem.AppCode
{
    /// <summary>
    /// 项目设置与全局设置窗体共用的串口、密码和检测参数处理
    /// </summary>
    internal static class SettingFormUtil
    {
        /// <summary>
        /// 把界面上的十六进制结束符(如"0D0A")转换为字符("\r\n")
        /// </summary>
        public static string ParseEndChars(string hex)
        {
            // Null becomes empty, so the result is an empty string. Input such as "0x0D 0x0A" is
            // reduced to "0D0A" and yields two characters, 13 and 10. A pair that is not valid hex
            // makes byte.Parse throw FormatException.
            hex = (hex ?? string.Empty).Replace("0x", "").Replace("0X", "").Replace(" ", "");
            if (hex.Length % 2 != 0)
            {
                throw new FormatException("结束符格式错误，应为两位十六进制数，如0D0A");
            }

            var chars = new StringBuilder();
            for (var i = 0; i < hex.Length; i += 2)
            {
                chars.Append((char)byte.Parse(hex.Substring(i, 2), NumberStyles.HexNumber));
            }
            return chars.ToString();
        }

        /// <summary>
        /// 按设置打开串口，发送数据和结束符，并等待以结束符结尾的应答(1秒)
        /// </summary>
        /// <returns>收到的应答(不含结束符)，超时为null</returns>
        public static string SendAndReceive(PeripheralComSetting setting, string data)
        {
            // The port is opened on every call and closed by the using block. Exceptions from Open
            // or Write propagate to the caller; only read timeouts are caught.
            using (var port = new SerialPort(setting.COMPort, setting.BaudRate, setting.Parity, setting.DataBits, setting.StopBits))
            {
                port.ReadTimeout = 1000;
                port.Open();
                port.Write(data + setting.EndChars);
                var reply = new StringBuilder();
                // The deadline is checked only before each read, and each ReadByte can itself wait
                // up to 1000 ms. A read that starts just before the deadline can therefore stretch
                // the call to nearly two seconds.
                var deadline = DateTime.Now.AddMilliseconds(port.ReadTimeout);
                while (DateTime.Now < deadline)
                {
                    try
                    {
                        // Each received byte is cast straight to a char, so the comparison with
                        // EndChars is byte for byte.
                        reply.Append((char)port.ReadByte());
                    }
                    catch (TimeoutException)
                    {
                        break;
                    }

                    var text = reply.ToString();
                    if (setting.EndChars.Length > 0 && text.EndsWith(setting.EndChars))
                    {
                        return text.Substring(0, text.Length - setting.EndChars.Length);
                    }
                }
                // When end characters are set, a reply that never ends with them returns null,
                // even if some bytes arrived. When none are set, the loop always runs until the
                // timeout and returns whatever arrived, or null if nothing did.
                return reply.Length > 0 && setting.EndChars.Length == 0 ? reply.ToString() : null;
            }
        }

        /// <summary>
        /// 密码的SHA256(十六进制)，空密码为空字符串
        /// </summary>
        public static string HashPassword(string password)
        {
            if (string.IsNullOrEmpty(password))
            {
                return string.Empty;
            }

            using (var sha = SHA256.Create())
            {
                // BitConverter produces text like "AB-CD-…"; removing the dashes leaves 64
                // uppercase hex digits.
                return BitConverter.ToString(sha.ComputeHash(Encoding.UTF8.GetBytes(password))).Replace("-", "");
            }
        }

        /// <summary>
        /// 补上缺少的四个默认检测参数(Lot条码、工件条码及其有效性)，返回同一列表
        /// </summary>
        public static List<AlgorithmVariable> AddDefaultVariables(List<AlgorithmVariable> variables)
        {
            // The four built-in variables are added only when missing. The match is
            // case-sensitive, and an existing entry keeps its own IsDefault flag.
            if (variables.All(x => x.Code != "$LotBarCode"))
            {
                // Missing entries are appended in this order after the existing ones, so a second
                // call on the same list adds nothing.
                variables.Add(new AlgorithmVariable { Code = "$LotBarCode", Name = "Lot条码", Value = "", IsDefault = true });
            }
            if (variables.All(x => x.Code != "$LotBarCodeValid"))
            {
                variables.Add(new AlgorithmVariable { Code = "$LotBarCodeValid", Name = "Lot条码有效性", Value = true, IsDefault = true });
            }
            if (variables.All(x => x.Code != "$WorkPieceBarCode"))
            {
                variables.Add(new AlgorithmVariable { Code = "$WorkPieceBarCode", Name = "工件条码", Value = "", IsDefault = true });
            }
            if (variables.All(x => x.Code != "$WorkPieceBarCodeValid"))
            {
                variables.Add(new AlgorithmVariable { Code = "$WorkPieceBarCodeValid", Name = "工件条码有效性", Value = true, IsDefault = true });
            }

            return variables;
        }
    }
}
