/*
 * One language's key-to-text table for one assembly, filled from a file of key=value lines and
 * queried by key with optional string.Format arguments.
 */
using SysaLix.Log;
using System;
using System.Collections.Generic;
using System.IO;

namespace SysaLix.MultiLanguage
{
    /// <summary>
    /// 对应一种语言文本
    /// </summary>
    public class LanguageResource
    {
        /// <summary>
        /// 该资源使用的语言
        /// </summary>
        public String Code { get; set; }

        public String LocaleName { get; set; }

        /// <summary>
        /// 当前资源所属程序集
        /// </summary>
        public String Assembly { get; set; } = string.Empty;

        /// <summary>
        /// Joins assembly and code, for example "MyApp.en-US".
        /// </summary>
        public String Id => Assembly + "." + Code;

        private Dictionary<String, String> _items = new Dictionary<String, String>();

        public bool ContainsKey(String key)
        {
            return _items.ContainsKey(key);
        }

        public String GetValue(String key, params Object[] @params)
        {
            return GetValueOrDefault(key, String.Empty, @params);
        }

        public String GetValueOrDefault(String key, String defaultValue, params Object[] @params)
        {
            String str;
            // A missing key returns defaultValue, or an empty string when defaultValue is null.
            if (!_items.TryGetValue(key, out str))
            {
                return defaultValue ?? String.Empty;
            }

            try
            {
                // The stored text is a format string: "Saved {0} rows" with argument 3 gives
                // "Saved 3 rows".
                return string.Format(str, @params);
            }
            catch (Exception e)
            {
                LoggerHelper.Warn("格式化多语言字符串（" + str + "）错误：" + e.Message);
                // If formatting fails, the text is returned unformatted instead of throwing.
                return str;
            }
        }

        /// <summary>
        /// 从文件中加载资源。
        /// </summary>
        /// <param name="filename"></param>
        public void LoadFromFile(string filename)
        {
            // The file is read before the table is cleared, so if reading throws the previous
            // entries remain.
            var arr = File.ReadAllLines(filename);
            _items.Clear();
            foreach (String line in arr)
            {
                if (!line.StartsWith("//") && !String.IsNullOrEmpty(line))
                {
                    // Splits at the first '=', so "Form1.lbl = a=b" gives key "Form1.lbl" and
                    // value "a=b". Lines with no '=' or starting with '=' are ignored, and a
                    // repeated key keeps its last value.
                    int index = line.IndexOf("=");
                    if (index > 0)
                    {
                        String key = line.Substring(0, index).Trim();
                        String value = line.Substring(index + 1).Trim();
                        _items[key] = value;
                    }
                }
            }
        }

        public override string ToString()
        {
            return LocaleName + "(" + Code + ")";
        }
    }
}
