// Stand-in for the wiring of the machine's digital inputs to the ZMotion motion card (part of the
// simulated card behind ZMCAux). An input is on when a test sets it with ZMCAux.SetSimulatedInput or
// when the text file ZMotionInputs.txt beside the program says so: one "port=1" or "port=0" per line,
// read again whenever the file changes. Ports the file does not name are off.
using System;
using System.Diagnostics;
using System.IO;

namespace SysaLix.ZMotion
{
    internal static class SimulatedInputs
    {
        public const int InputCount = 64;
        public const string FileName = "ZMotionInputs.txt";

        private static readonly bool[] _inputs = new bool[InputCount];
        private static readonly object _locker = new object();
        private static readonly Stopwatch _clock = Stopwatch.StartNew();
        private static long _lastCheckMs = -1000;
        private static DateTime _fileTime = DateTime.MinValue;

        public static void Set(int port, bool on)
        {
            lock (_locker)
            {
                _inputs[port] = on;
            }
        }

        public static bool Get(int port)
        {
            lock (_locker)
            {
                // The file is looked at no more than five times a second.
                if (_clock.ElapsedMilliseconds - _lastCheckMs >= 200)
                {
                    _lastCheckMs = _clock.ElapsedMilliseconds;
                    ReadFile();
                }
                return _inputs[port];
            }
        }

        private static void ReadFile()
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, FileName);
            if (!File.Exists(path)) return;
            try
            {
                DateTime time = File.GetLastWriteTimeUtc(path);
                if (time == _fileTime) return;
                string[] lines = File.ReadAllLines(path);
                _fileTime = time;
                Array.Clear(_inputs, 0, _inputs.Length);
                foreach (string line in lines)
                {
                    string[] parts = line.Split('=');
                    if (parts.Length == 2 && int.TryParse(parts[0].Trim(), out int port) && port >= 0 && port < InputCount)
                    {
                        _inputs[port] = parts[1].Trim() == "1";
                    }
                }
            }
            catch (IOException)
            {
                // The file is being written; it is read on a later check.
            }
        }
    }
}
