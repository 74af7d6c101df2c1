#region 文件说明
/*
 * 命名空间:SysaLix.EVSCore.Storage
 * 文 件 名:JsonStorage
 *
 * 功能: 以Json文件方式存储配置
*/
#endregion

using SysaLix.Log;
using SysaLix.PluginCore.Json;
using System;
using System.IO;

namespace SysaLix.EVSCore.Storage
{
    /// <summary>
    /// Json文件存储
    /// </summary>
    public class JsonStorage : IStorage
    {
        /// <summary>
        /// The lock is static, so Save and Delete are serialized across all JsonStorage instances;
        /// Load reads without taking it.
        /// </summary>
        private static readonly object Locker = new object();

        /// <summary>
        /// 存储根目录
        /// </summary>
        public string BaseDir
        {
            get;
            set;
        }

        /// <summary>
        /// Defaults to a "Storage" folder under the application's base directory.
        /// </summary>
        public JsonStorage() : this(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Storage"))
        {
        }

        public JsonStorage(string dir)
        {
            BaseDir = dir;
        }

        /// <summary>
        /// 读取配置
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="key">配置名称</param>
        /// <param name="dir">目录，为空时使用根目录</param>
        /// <returns></returns>
        public T Load<T>(string key, string dir = null)
        {
            // Each key maps to the file "<key>.json" in dir or BaseDir. A missing file and any
            // read or parse error both return default(T), the latter after logging, so callers
            // cannot tell them apart.
            try
            {
                string path = Path.Combine(FactDir(dir), key + ".json");
                if (!File.Exists(path))
                {
                    return default(T);
                }

                return JsonSerializeExtensions.Deserialize<T>(File.ReadAllText(path));
            }
            catch (Exception ex)
            {
                LoggerHelper.Error("读取配置文件(" + key + ")出错,Error:" + ex.Message, null);
                return default(T);
            }
        }

        /// <summary>
        /// 保存配置
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="key">配置名称</param>
        /// <param name="data">配置数据</param>
        /// <param name="dir">目录，为空时使用根目录</param>
        public void Save<T>(string key, T data, string dir = null)
        {
            try
            {
                lock (Locker)
                {
                    string factDir = FactDir(dir);
                    string path = Path.Combine(factDir, key + ".json");
                    // Creates the target directory on first save, so a fresh BaseDir needs no
                    // setup; the whole file is overwritten each time.
                    if (!Directory.Exists(factDir))
                    {
                        Directory.CreateDirectory(factDir);
                    }

                    string json = JsonSerializeExtensions.Serialize(data);
                    File.WriteAllText(path, json);
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed; Save returns nothing, so a failed write shows
                // up only in the log.
                LoggerHelper.Error("保存配置文件(" + key + ")出错,Error:" + ex.Message, null);
            }
        }

        /// <summary>
        /// 删除配置
        /// </summary>
        /// <param name="key">配置名称</param>
        /// <param name="dir">目录，为空时使用根目录</param>
        /// <returns>成功返回true，失败返回false</returns>
        public bool Delete(string key, string dir = null)
        {
            try
            {
                lock (Locker)
                {
                    string path = Path.Combine(FactDir(dir), key + ".json");
                    // A missing file is logged and returns false without throwing; only an
                    // existing file that is deleted gives true.
                    if (!File.Exists(path))
                    {
                        LoggerHelper.Error("删除配置文件(" + key + ")失败,无效的路径:" + path, null);
                        return false;
                    }

                    File.Delete(path);
                }

                return true;
            }
            catch (Exception ex)
            {
                LoggerHelper.Error("删除配置文件(" + key + ")出错,Error:" + ex.Message, null);
                return false;
            }
        }

        /// <summary>
        /// A null, empty or whitespace-only dir falls back to BaseDir; any other value is used as
        /// given, not combined with BaseDir.
        /// </summary>
        private string FactDir(string dir)
        {
            return string.IsNullOrWhiteSpace(dir) ? BaseDir : dir;
        }
    }
}
