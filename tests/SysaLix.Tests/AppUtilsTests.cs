/*
 * Tests the shared utility library: bit and word conversions, saving app settings, recursive
 * directory copy, the single-instance check and the daily error log. The instance test runs a
 * small host program in separate application domains, so each copy acts like its own program
 * start.
 */
using System;
using System.Configuration;
using System.IO;
using System.Threading.Tasks;
using SysaLix.AppUtils;
using SysaLix.Log;
using Xunit;

namespace SysaLix.Tests
{
    public class AppUtilsTests
    {
        [Fact]
        public void BitConversionsKeepLowBitsFirst()
        {
            // 5 is binary 101, so bits 0 and 2 are set and bit 1 is clear. A ushort gives 16
            // entries.
            var bits = Utils.BitArrayToBoolArray(Utils.UshortToBitArray(5));
            Assert.Equal(16, bits.Length);
            Assert.True(bits[0] && !bits[1] && bits[2]);
            // 0x00020001 splits into the low word 1 first, then the high word 2.
            Assert.Equal(new ushort[] { 1, 2 }, Utils.IntToUshort(0x00020001));
            // Splitting -5 into two words and joining them again gives -5, so the sign survives
            // the round trip.
            Assert.Equal(-5, Utils.DoubleUshortToInt(Utils.IntToUshort(-5)[0], Utils.IntToUshort(-5)[1]));
            // int.MinValue has only its sign bit, bit 31, set.
            Assert.True(Utils.IntToBitArray(int.MinValue)[31]);
        }

        [Fact]
        public void SaveAppConfigReplacesTheValueOfAKey()
        {
            Utils.SaveAppConfig("SysaLix.Tests.Key", "first");
            // The second save of the same key must replace the value, not add a second entry.
            Utils.SaveAppConfig("SysaLix.Tests.Key", "second");
            var settings = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None).AppSettings.Settings;
            Assert.Equal("second", settings["SysaLix.Tests.Key"].Value);
        }

        [Fact]
        public void CopyDirectoryCopiesSubfoldersAndKeepsExistingFilesWhenAsked()
        {
            // A fresh GUID-named folder under temp keeps each run apart.
            var root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            var src = Path.Combine(root, "src");
            var dst = Path.Combine(root, "dst");
            Directory.CreateDirectory(Path.Combine(src, "sub"));
            File.WriteAllText(Path.Combine(src, "a.txt"), "new");
            File.WriteAllText(Path.Combine(src, "sub", "b.txt"), "b");
            Directory.CreateDirectory(dst);
            File.WriteAllText(Path.Combine(dst, "a.txt"), "old");

            // With true, false the existing a.txt keeps "old", while sub/b.txt is still copied.
            // The two-argument call below then overwrites a.txt with "new".
            FileUtility.CopyDirectory(src, dst, true, false);
            Assert.Equal("old", File.ReadAllText(Path.Combine(dst, "a.txt")));
            Assert.Equal("b", File.ReadAllText(Path.Combine(dst, "sub", "b.txt")));

            FileUtility.CopyDirectory(src, dst);
            Assert.Equal("new", File.ReadAllText(Path.Combine(dst, "a.txt")));
            Directory.Delete(root, true);
        }

        [Fact]
        public void ApplicationAlreadyRunningForASecondCopy()
        {
            // Each copy of the program runs in its own domain; the first keeps the mutex on this thread.
            var exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SysaLix.Tests.AppHost.exe");
            // ExecuteAssembly returns the host's exit code, which is 0 here because no copy is
            // running yet.
            Assert.Equal(0, AppDomain.CreateDomain("first copy").ExecuteAssembly(exe));
            // Task.Run puts the second copy on another thread, so it meets the mutex the first
            // copy still holds and exits with 1.
            Assert.Equal(1, Task.Run(() => AppDomain.CreateDomain("second copy").ExecuteAssembly(exe)).Result);
        }

        [Fact]
        public void LoggerHelperAppendsToTheLogOfTheDay()
        {
            // The GUID makes the line unique, so an entry from an earlier run in today's file
            // cannot satisfy the check.
            var text = "日志测试 " + Guid.NewGuid();
            LoggerHelper.Error(text, new InvalidOperationException("原因"));
            // The log file is named by the current date and sits under Log in the base directory.
            var log = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log", $"{DateTime.Now:yyyy-MM-dd}.log"));
            Assert.Contains("ERROR " + text, log);
            Assert.Contains("InvalidOperationException: 原因", log);
        }
    }
}
