/*
 * Appends one timestamped line per call to a per-day file in a Log folder under the application
 * base directory. The four level methods differ only in the tag they pass to Write, which builds
 * the line, adds the exception text when one is given, and does the file work under one lock.
 */
using System;
using System.IO;
using System.Threading;

namespace SysaLix.Log
{
    /// <summary>
    /// 日志帮助：按日期写入程序目录下 Log 文件夹中的日志文件
    /// </summary>
    public static class LoggerHelper
    {
        /// <summary>
        /// Shared by all callers so directory creation and appends from concurrent threads in this
        /// process do not interleave within a file.
        /// </summary>
        private static readonly object _locker = new object();

        private static readonly string LogDirectory = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log");

        public static void Debug(string message)
        {
            Write("DEBUG", message, null);
        }

        public static void Info(string message)
        {
            Write("INFO", message, null);
        }

        public static void Warn(string message)
        {
            Write("WARN", message, null);
        }

        public static void Error(string message, Exception ex = null)
        {
            Write("ERROR", message, ex);
        }

        private static void Write(string level, string message, Exception ex)
        {
            var now = DateTime.Now;
            // The file name comes from the same timestamp as the line, so a line stamped just
            // after midnight goes into the new day's file.
            var line = $"{now:yyyy-MM-dd HH:mm:ss.fff} [{Thread.CurrentThread.ManagedThreadId}] {level} {message}";
            if (ex != null)
            {
                line += System.Environment.NewLine + ex;
            }
            // Only IOException is caught here; any other exception from these calls reaches the
            // caller.
            try
            {
                lock (_locker)
                {
                    // Created on every write, so logging resumes even if the folder is removed
                    // while the program runs.
                    Directory.CreateDirectory(LogDirectory);
                    File.AppendAllText(Path.Combine(LogDirectory, $"{now:yyyy-MM-dd}.log"), line + System.Environment.NewLine);
                }
            }
            catch (IOException)
            {
                // 日志写入失败时不影响程序运行
            }
        }
    }
}
