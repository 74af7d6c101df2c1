/*
 * Reads and writes application configuration and converts between int, ushort and bit
 * representations. GetConnectionSetting prefers the connection named by the DefaultConn app
 * setting; otherwise it takes the last connection string entry. SaveAppConfig rewrites one
 * appSettings key in the executable's config file and refreshes the cached section. In the
 * conversion helpers, lower-order bits and words come first.
 */
using System;
using System.Collections;
using System.Configuration;
using System.Linq;

namespace SysaLix.AppUtils
{
    public static class Utils
    {
        /// <summary>
        /// 获取默认数据库连接
        /// </summary>
        /// <returns>返回连接</returns>
        public static ConnectionStringSettings GetConnectionSetting()
        {
            string connKey = ConfigurationManager.AppSettings["DefaultConn"];
            if (!string.IsNullOrEmpty(connKey))
            {
                // If DefaultConn names an entry that does not exist, the string indexer returns
                // null rather than falling back to the last entry.
                return ConfigurationManager.ConnectionStrings[connKey];
            }

            if (ConfigurationManager.ConnectionStrings.Count == 0)
            {
                // With no connection strings at all, a setting named "Error" is returned, carrying
                // the message as its connection string instead of throwing.
                return new ConnectionStringSettings("Error", "App.Config(Web.config)未配置数据库链接");
            }

            int index = ConfigurationManager.ConnectionStrings.Count - 1;
            index = index < 0 ? 0 : index;
            return ConfigurationManager.ConnectionStrings[index];
        }

        /// <summary>
        /// 给Config添加一个新键值对
        /// </summary>
        /// <param name="key">添加的key</param>
        /// <param name="value">添加的value</param>
        public static void SaveAppConfig(string key, string value)
        {
            //打开config配置文件
            Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            //获得appSettings节段
            AppSettingsSection setting = config.AppSettings;
            // The key is removed first, so the following Add leaves exactly one entry holding the
            // new value.
            if (setting.Settings.AllKeys.Contains(key))
            {
                //如果包含相同key则删除该键值对
                setting.Settings.Remove(key);
            }

            // 添加新数据
            setting.Settings.Add(key, value);
            // Modified mode writes only changed settings to the exe config file. RefreshSection
            // then makes the next AppSettings read reload from disk instead of the cached copy.
            config.Save(ConfigurationSaveMode.Modified);
            //强制重新载入config配置节
            ConfigurationManager.RefreshSection("appSettings");
        }

        /// <summary>
        /// 将int转换为BitArray
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static BitArray IntToBitArray(int value)
        {
            // Yields 32 bits with index 0 as the least significant bit. Example: 5 gives true,
            // false, true, followed by 29 false values.
            return new BitArray(new int[] { value });
        }

        /// <summary>
        /// 将ushort转换为BitArray
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static BitArray UshortToBitArray(ushort value)
        {
            // BitConverter yields two bytes in machine byte order, giving 16 bits. On
            // little-endian hardware, index 0 is the least significant bit.
            return new BitArray(BitConverter.GetBytes(value));
        }

        /// <summary>
        /// 将BitArray转换为bool[],低位元素在前
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static bool[] BitArrayToBoolArray(BitArray value)
        {
            bool[] bits = new bool[value.Length];
            // Elements are copied in index order, so the result keeps the lowest bit at position
            // 0.
            value.CopyTo(bits, 0);
            return bits;
        }

        /// <summary>
        /// int 转为 ushort[2], index 低位 - 高位
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static ushort[] IntToUshort(int value)
        {
            byte[] buf = new byte[sizeof(int)];
            var ba = new BitArray(new int[] { value });
            // CopyTo packs 8 bits per byte with lower bits first. Example: 0x00020001 fills buf
            // with 01 00 02 00.
            ba.CopyTo(buf, 0);

            // Continuing the example, the two reads give {1, 2} on little-endian hardware, with
            // the low word first.
            return new ushort[] { BitConverter.ToUInt16(buf, 0), BitConverter.ToUInt16(buf, 2) };
        }

        /// <summary>
        /// 双位ushort转为int
        /// </summary>
        /// <param name="u1">低16位</param>
        /// <param name="u2">高16位</param>
        /// <returns></returns>
        public static int DoubleUshortToInt(ushort u1, ushort u2)
        {
            // Inverse of IntToUshort. Example: u1 = 1, u2 = 2 give bytes 01 00 02 00, which read
            // as 0x00020001 = 131073 on little-endian hardware.
            byte[] buf = new byte[sizeof(int)];
            BitConverter.GetBytes(u1).CopyTo(buf, 0);
            BitConverter.GetBytes(u2).CopyTo(buf, 2);

            return BitConverter.ToInt32(buf, 0);
        }
    }
}
