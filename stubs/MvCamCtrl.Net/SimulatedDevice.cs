// Stand-in for the cameras behind the HikVision MVS SDK: a bench of simulated cameras (two GigE, one USB3; one
// mono, two with Bayer colour sensors) with the GenICam nodes the plug-in reads and writes. A node keeps the
// last value set; values outside its limits or off its increment are refused, as are ROI and pixel format
// writes while grabbing and balance ratio writes while auto white balance is on.
//
// Frames: while grabbing, a grab thread delivers frames to the registered callback, continuously at the
// resulting frame rate or, in trigger mode with source Software, one per TriggerSoftware after the trigger
// delay and exposure. The scene is the image files of MvCameraImages/<serial>/ beside the program (in name
// order, one per frame, scaled to the sensor), or else a test chart (colour bars over a gray ramp). A scene
// value v of 0-255 reaches the pixel as (v/255 * exposure/50 ms * 10^(gain/20) * 2^DigitalShift * balance
// ratio/1024)^Gamma (Gamma when GammaEnable), clipped and scaled to the format's bit depth; so at 50 ms and
// 0 dB the frame reproduces the scene. Mono sensors see the scene's luminance; Bayer sensors one colour per
// pixel of their 2x2 cell; RGB, BGR and YUV422 (YUYV) come from the camera's own colour processing.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;

namespace MvCamCtrl.NET
{
    internal sealed class SimulatedDevice
    {
        // Error codes of this stand-in.
        internal const int MV_E_HANDLE = unchecked((int)0x80000000);
        internal const int MV_E_SUPPORT = unchecked((int)0x80000001);
        internal const int MV_E_CALLORDER = unchecked((int)0x80000003);
        internal const int MV_E_PARAMETER = unchecked((int)0x80000004);
        internal const int MV_E_NODATA = unchecked((int)0x80000007);
        internal const int MV_E_ACCESS_DENIED = unchecked((int)0x80000203);

        public const string ImageFolder = "MvCameraImages";

        private const float ReferenceExposureUs = 50000f;

        private const float MaxFrameRate = 60f;

        public static readonly SimulatedDevice[] Bench =
        {
            new SimulatedDevice(MyCamera.MV_GIGE_DEVICE, "DA1280M01", 0xC0A8010A, null, 1280, 1024),
            new SimulatedDevice(MyCamera.MV_GIGE_DEVICE, "DA1280C02", 0xC0A8010B, "RGGB", 1280, 960),
            new SimulatedDevice(MyCamera.MV_USB_DEVICE, "DB1440C03", 0, "GBRG", 1440, 1080),
        };

        public readonly uint TLayerType;

        public readonly string Serial;

        private uint _ip;

        private readonly uint _mask = 0xFFFFFF00;

        private readonly uint _gateway;

        /// <summary>
        /// Colours of the sensor's 2x2 cell row by row, e.g. "RGGB"; null for a mono sensor.
        /// </summary>
        private readonly string _bayer;

        private readonly int _sensorWidth;

        private readonly int _sensorHeight;

        private readonly IntPtr _info;

        private readonly object _lock = new object();

        private uint _width, _height, _offsetX, _offsetY;

        private MyCamera.MvGvspPixelType _pixelFormat;

        private float _exposure = 10000f, _gain, _gamma = 1f, _digitalShift, _triggerDelay, _frameRate = 30f;

        private bool _gammaEnable, _frameRateEnable;

        private uint _triggerMode, _triggerSource = 7, _balanceWhiteAuto, _balanceSelector;

        private readonly uint[] _balanceRatio = { 1024, 1024, 1024 };

        private MyCamera.cbOutputdelegate _callback;

        private IntPtr _user;

        private Thread _grabThread;

        private bool _grabbing;

        private int _pendingTriggers;

        private readonly AutoResetEvent _wake = new AutoResetEvent(false);

        private List<byte[]> _scenes;

        private int _sceneIndex;

        private IntPtr _frame;

        private int _frameLength;

        private SimulatedDevice(uint tLayerType, string serial, uint ip, string bayer, int sensorWidth, int sensorHeight)
        {
            TLayerType = tLayerType;
            Serial = serial;
            _ip = ip;
            _gateway = (ip & _mask) | 1;
            _bayer = bayer;
            _sensorWidth = sensorWidth;
            _sensorHeight = sensorHeight;
            _width = (uint)sensorWidth;
            _height = (uint)sensorHeight;
            _pixelFormat = bayer == null ? MyCamera.MvGvspPixelType.PixelType_Gvsp_Mono8 : BayerFormat(8);
            _info = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(MyCamera.MV_CC_DEVICE_INFO)));
        }

        /// <summary>
        /// The handle that opened the camera, or null.
        /// </summary>
        public MyCamera Owner { get; private set; }

        public IntPtr WriteDeviceInfo()
        {
            var info = new MyCamera.MV_CC_DEVICE_INFO { nTLayerType = TLayerType };
            info.SpecialInfo.stGigEInfo = new byte[64];
            info.SpecialInfo.stUsb3VInfo = new byte[64];
            lock (_lock)
            {
                if (TLayerType == MyCamera.MV_GIGE_DEVICE)
                {
                    Copy(new MyCamera.MV_GIGE_DEVICE_INFO { chSerialNumber = Serial, nCurrentIp = _ip, nCurrentSubNetMask = _mask, nDefultGateWay = _gateway }, info.SpecialInfo.stGigEInfo);
                }
                else
                {
                    Copy(new MyCamera.MV_USB3_DEVICE_INFO { chSerialNumber = Serial }, info.SpecialInfo.stUsb3VInfo);
                }
                Marshal.StructureToPtr(info, _info, false);
            }
            return _info;
        }

        public static SimulatedDevice Find(MyCamera.MV_CC_DEVICE_INFO info)
        {
            bool gige = info.nTLayerType == MyCamera.MV_GIGE_DEVICE;
            byte[] bytes = gige ? info.SpecialInfo.stGigEInfo : info.SpecialInfo.stUsb3VInfo;
            if (bytes == null)
            {
                return null;
            }
            var handle = GCHandle.Alloc(bytes, GCHandleType.Pinned);
            string serial = gige
                ? ((MyCamera.MV_GIGE_DEVICE_INFO)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(MyCamera.MV_GIGE_DEVICE_INFO))).chSerialNumber
                : ((MyCamera.MV_USB3_DEVICE_INFO)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(MyCamera.MV_USB3_DEVICE_INFO))).chSerialNumber;
            handle.Free();
            return Bench.FirstOrDefault(d => d.TLayerType == info.nTLayerType && d.Serial == serial);
        }

        public int Open(MyCamera owner)
        {
            lock (_lock)
            {
                if (Owner != null)
                {
                    return MV_E_ACCESS_DENIED;
                }
                Owner = owner;
                return MyCamera.MV_OK;
            }
        }

        public int Close(MyCamera owner)
        {
            if (Owner != owner)
            {
                return MV_E_CALLORDER;
            }
            if (_grabbing)
            {
                StopGrabbing();
            }
            lock (_lock)
            {
                _callback = null;
                Owner = null;
                return MyCamera.MV_OK;
            }
        }

        public int ForceIp(uint ip)
        {
            lock (_lock)
            {
                if (TLayerType != MyCamera.MV_GIGE_DEVICE)
                {
                    return MV_E_SUPPORT;
                }
                if (Owner != null)
                {
                    return MV_E_ACCESS_DENIED;
                }
                _ip = ip;
                return MyCamera.MV_OK;
            }
        }

        #region 节点

        public int GetInt(string key, ref MyCamera.MVCC_INTVALUE value)
        {
            lock (_lock)
            {
                switch (key)
                {
                    case "Width":
                        value = Int(_width, 8, (uint)_sensorWidth - _offsetX, 2);
                        break;
                    case "Height":
                        value = Int(_height, 8, (uint)_sensorHeight - _offsetY, 2);
                        break;
                    case "OffsetX":
                        value = Int(_offsetX, 0, (uint)_sensorWidth - _width, 2);
                        break;
                    case "OffsetY":
                        value = Int(_offsetY, 0, (uint)_sensorHeight - _height, 2);
                        break;
                    case "BalanceRatio" when _bayer != null:
                        value = Int(_balanceRatio[_balanceSelector], 1, 4095, 1);
                        break;
                    default:
                        return MV_E_SUPPORT;
                }
                return MyCamera.MV_OK;
            }
        }

        public int SetInt(string key, uint v)
        {
            lock (_lock)
            {
                var limits = default(MyCamera.MVCC_INTVALUE);
                int ret = GetInt(key, ref limits);
                if (ret != MyCamera.MV_OK)
                {
                    return ret;
                }
                if (key == "BalanceRatio" ? _balanceWhiteAuto != 0 : _grabbing)
                {
                    return MV_E_ACCESS_DENIED;
                }
                if (v < limits.nMin || v > limits.nMax || (v - limits.nMin) % limits.nInc != 0)
                {
                    return MV_E_PARAMETER;
                }
                switch (key)
                {
                    case "Width":
                        _width = v;
                        break;
                    case "Height":
                        _height = v;
                        break;
                    case "OffsetX":
                        _offsetX = v;
                        break;
                    case "OffsetY":
                        _offsetY = v;
                        break;
                    default:
                        _balanceRatio[_balanceSelector] = v;
                        break;
                }
                return MyCamera.MV_OK;
            }
        }

        public int GetFloat(string key, ref MyCamera.MVCC_FLOATVALUE value)
        {
            lock (_lock)
            {
                switch (key)
                {
                    case "ExposureTime":
                        value = Float(_exposure, 20f, 1000000f);
                        break;
                    case "Gain":
                        value = Float(_gain, 0f, 20f);
                        break;
                    case "Gamma":
                        value = Float(_gamma, 0f, 4f);
                        break;
                    case "DigitalShift":
                        value = Float(_digitalShift, -6f, 6f);
                        break;
                    case "TriggerDelay":
                        value = Float(_triggerDelay, 0f, 1000000f);
                        break;
                    case "AcquisitionFrameRate":
                        value = Float(_frameRate, 0.1f, MaxFrameRate);
                        break;
                    case "ResultingFrameRate":
                        float rate = ResultingFrameRate();
                        value = Float(rate, rate, rate);
                        break;
                    default:
                        return MV_E_SUPPORT;
                }
                return MyCamera.MV_OK;
            }
        }

        public int SetFloat(string key, float v)
        {
            lock (_lock)
            {
                var limits = default(MyCamera.MVCC_FLOATVALUE);
                int ret = GetFloat(key, ref limits);
                if (ret != MyCamera.MV_OK)
                {
                    return ret;
                }
                if (key == "ResultingFrameRate" || (key == "Gamma" && !_gammaEnable))
                {
                    return MV_E_ACCESS_DENIED;
                }
                if (float.IsNaN(v) || v < limits.fMin || v > limits.fMax)
                {
                    return MV_E_PARAMETER;
                }
                switch (key)
                {
                    case "ExposureTime":
                        _exposure = v;
                        break;
                    case "Gain":
                        _gain = v;
                        break;
                    case "Gamma":
                        _gamma = v;
                        break;
                    case "DigitalShift":
                        _digitalShift = v;
                        break;
                    case "TriggerDelay":
                        _triggerDelay = v;
                        break;
                    default:
                        _frameRate = v;
                        break;
                }
                return MyCamera.MV_OK;
            }
        }

        public int GetEnum(string key, ref MyCamera.MVCC_ENUMVALUE value)
        {
            lock (_lock)
            {
                uint current;
                uint[] supported;
                switch (key)
                {
                    case "PixelFormat":
                        current = (uint)_pixelFormat;
                        supported = PixelFormats().Select(f => (uint)f).ToArray();
                        break;
                    case "TriggerMode":
                        current = _triggerMode;
                        supported = new uint[] { 0, 1 };
                        break;
                    case "TriggerSource":
                        current = _triggerSource;
                        supported = new uint[] { 0, 1, 2, 3, 4, 7 };
                        break;
                    // ExposureAuto and GainAuto report Off (0) as their only value, so a write of
                    // any other value fails with MV_E_PARAMETER and no automatic adjustment ever
                    // runs. The GenICam standard features of these names also define Once and
                    // Continuous.
                    case "ExposureAuto":
                    case "GainAuto":
                        current = 0;
                        supported = new uint[] { 0 };
                        break;
                    // AcquisitionMode is fixed at 2 and accepts no other value. The GenICam
                    // standard feature of this name also defines single-frame and multi-frame
                    // modes.
                    case "AcquisitionMode":
                        current = 2;
                        supported = new uint[] { 2 };
                        break;
                    case "BalanceWhiteAuto" when _bayer != null:
                        current = _balanceWhiteAuto;
                        supported = new uint[] { 0, 1, 2 };
                        break;
                    case "BalanceRatioSelector" when _bayer != null:
                        current = _balanceSelector;
                        supported = new uint[] { 0, 1, 2 };
                        break;
                    default:
                        return MV_E_SUPPORT;
                }
                value.nCurValue = current;
                value.nSupportedNum = (uint)supported.Length;
                value.nSupportValue = new uint[64];
                Array.Copy(supported, value.nSupportValue, supported.Length);
                return MyCamera.MV_OK;
            }
        }

        public int SetEnum(string key, uint v)
        {
            lock (_lock)
            {
                var e = default(MyCamera.MVCC_ENUMVALUE);
                int ret = GetEnum(key, ref e);
                if (ret != MyCamera.MV_OK)
                {
                    return ret;
                }
                if (Array.IndexOf(e.nSupportValue, v, 0, (int)e.nSupportedNum) < 0)
                {
                    return MV_E_PARAMETER;
                }
                switch (key)
                {
                    case "PixelFormat":
                        if (_grabbing)
                        {
                            return MV_E_ACCESS_DENIED;
                        }
                        _pixelFormat = (MyCamera.MvGvspPixelType)v;
                        break;
                    case "TriggerMode":
                        _triggerMode = v;
                        _wake.Set();
                        break;
                    case "TriggerSource":
                        _triggerSource = v;
                        break;
                    case "BalanceWhiteAuto":
                        _balanceWhiteAuto = v;
                        break;
                    case "BalanceRatioSelector":
                        _balanceSelector = v;
                        break;
                }
                return MyCamera.MV_OK;
            }
        }

        public int SetBool(string key, bool v)
        {
            lock (_lock)
            {
                switch (key)
                {
                    case "AcquisitionFrameRateEnable":
                        _frameRateEnable = v;
                        return MyCamera.MV_OK;
                    case "GammaEnable":
                        _gammaEnable = v;
                        return MyCamera.MV_OK;
                    default:
                        return MV_E_SUPPORT;
                }
            }
        }

        public int Command(string key)
        {
            lock (_lock)
            {
                if (key != "TriggerSoftware")
                {
                    return MV_E_SUPPORT;
                }
                if (!_grabbing || _triggerMode != 1 || _triggerSource != 7)
                {
                    return MV_E_CALLORDER;
                }
                _pendingTriggers++;
                _wake.Set();
                return MyCamera.MV_OK;
            }
        }

        private static MyCamera.MVCC_INTVALUE Int(uint value, uint min, uint max, uint inc)
            => new MyCamera.MVCC_INTVALUE { nCurValue = value, nMin = min, nMax = max, nInc = inc };

        private static MyCamera.MVCC_FLOATVALUE Float(float value, float min, float max)
            => new MyCamera.MVCC_FLOATVALUE { fCurValue = value, fMin = min, fMax = max };

        private float ResultingFrameRate()
            => Math.Min(_frameRateEnable ? _frameRate : MaxFrameRate, Math.Min(MaxFrameRate, 1000000f / _exposure));

        private MyCamera.MvGvspPixelType BayerFormat(int bits)
            => (MyCamera.MvGvspPixelType)Enum.Parse(typeof(MyCamera.MvGvspPixelType), "PixelType_Gvsp_Bayer" + _bayer.Substring(0, 2) + bits);

        private IEnumerable<MyCamera.MvGvspPixelType> PixelFormats()
        {
            yield return MyCamera.MvGvspPixelType.PixelType_Gvsp_Mono8;
            if (_bayer == null)
            {
                yield return MyCamera.MvGvspPixelType.PixelType_Gvsp_Mono10;
                yield return MyCamera.MvGvspPixelType.PixelType_Gvsp_Mono12;
                yield break;
            }
            yield return BayerFormat(8);
            yield return BayerFormat(10);
            yield return BayerFormat(12);
            yield return MyCamera.MvGvspPixelType.PixelType_Gvsp_RGB8_Packed;
            yield return MyCamera.MvGvspPixelType.PixelType_Gvsp_BGR8_Packed;
            yield return MyCamera.MvGvspPixelType.PixelType_Gvsp_YUV422_YUYV_Packed;
        }

        #endregion

        #region 采集

        public int RegisterCallback(MyCamera.cbOutputdelegate callback, IntPtr user)
        {
            lock (_lock)
            {
                if (_grabbing)
                {
                    return MV_E_CALLORDER;
                }
                _callback = callback;
                _user = user;
                return MyCamera.MV_OK;
            }
        }

        public int StartGrabbing()
        {
            lock (_lock)
            {
                if (_grabbing)
                {
                    return MV_E_CALLORDER;
                }
                _scenes = LoadScenes();
                _pendingTriggers = 0;
                _grabbing = true;
                _grabThread = new Thread(Grab) { IsBackground = true, Name = "MvCamera " + Serial };
                _grabThread.Start();
                return MyCamera.MV_OK;
            }
        }

        public int StopGrabbing()
        {
            Thread thread;
            lock (_lock)
            {
                if (!_grabbing)
                {
                    return MV_E_CALLORDER;
                }
                _grabbing = false;
                _wake.Set();
                thread = _grabThread;
            }
            if (thread != Thread.CurrentThread)
            {
                thread.Join();
            }
            return MyCamera.MV_OK;
        }

        private void Grab()
        {
            while (true)
            {
                int waitMs;
                lock (_lock)
                {
                    if (!_grabbing)
                    {
                        return;
                    }
                    waitMs = _triggerMode == 0 ? (int)(1000 / ResultingFrameRate()) : _pendingTriggers > 0 ? 0 : Timeout.Infinite;
                }
                _wake.WaitOne(waitMs);
                int delayMs = 0;
                lock (_lock)
                {
                    if (!_grabbing)
                    {
                        return;
                    }
                    if (_triggerMode == 1)
                    {
                        if (_pendingTriggers == 0)
                        {
                            continue;
                        }
                        _pendingTriggers--;
                        delayMs = (int)((_triggerDelay + _exposure) / 1000);
                    }
                }
                Thread.Sleep(delayMs);
                Deliver();
            }
        }

        private void Deliver()
        {
            MyCamera.cbOutputdelegate callback;
            IntPtr user;
            MyCamera.MV_FRAME_OUT_INFO info;
            lock (_lock)
            {
                if (!_grabbing)
                {
                    return;
                }
                info = new MyCamera.MV_FRAME_OUT_INFO { nWidth = (ushort)_width, nHeight = (ushort)_height, enPixelType = _pixelFormat };
                MakeFrame();
                callback = _callback;
                user = _user;
            }
            callback?.Invoke(_frame, ref info, user);
        }

        private unsafe void MakeFrame()
        {
            int bits = ((int)_pixelFormat >> 16) & 0xFF;
            int w = (int)_width, h = (int)_height;
            int length = w * h * bits / 8;
            if (length != _frameLength)
            {
                if (_frame != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(_frame);
                }
                _frame = Marshal.AllocHGlobal(length);
                _frameLength = length;
            }
            byte[] scene = _scenes[_sceneIndex++ % _scenes.Count];
            if (_balanceWhiteAuto != 0)
            {
                BalanceWhite(scene);
                if (_balanceWhiteAuto == 2)
                {
                    _balanceWhiteAuto = 0;
                }
            }
            string name = _pixelFormat.ToString();
            int maxValue = name.EndsWith("10") ? 1023 : name.EndsWith("12") ? 4095 : name.EndsWith("16") ? 65535 : 255;
            ushort[][] luts = Luts(maxValue);
            byte* dst = (byte*)_frame;
            ushort* dst16 = (ushort*)_frame;
            for (int y = 0; y < h; y++)
            {
                int row = ((int)_offsetY + y) * _sensorWidth + (int)_offsetX;
                for (int x = 0; x < w; x++)
                {
                    int s = (row + x) * 3;
                    int i = y * w + x;
                    switch (_pixelFormat)
                    {
                        case MyCamera.MvGvspPixelType.PixelType_Gvsp_RGB8_Packed:
                        case MyCamera.MvGvspPixelType.PixelType_Gvsp_BGR8_Packed:
                            bool bgr = _pixelFormat == MyCamera.MvGvspPixelType.PixelType_Gvsp_BGR8_Packed;
                            for (int c = 0; c < 3; c++)
                            {
                                dst[i * 3 + (bgr ? 2 - c : c)] = (byte)luts[c][scene[s + c]];
                            }
                            break;
                        case MyCamera.MvGvspPixelType.PixelType_Gvsp_YUV422_YUYV_Packed:
                            float r = luts[0][scene[s]], g = luts[1][scene[s + 1]], b = luts[2][scene[s + 2]];
                            dst[i * 2] = Clip(0.299f * r + 0.587f * g + 0.114f * b);
                            // U on even pixels, V on odd ones, each from the pair's mean colour.
                            float r2 = luts[0][scene[s + ((x & 1) == 0 ? 3 : -3)]], g2 = luts[1][scene[s + ((x & 1) == 0 ? 4 : -2)]], b2 = luts[2][scene[s + ((x & 1) == 0 ? 5 : -1)]];
                            r = (r + r2) / 2;
                            g = (g + g2) / 2;
                            b = (b + b2) / 2;
                            dst[i * 2 + 1] = (x & 1) == 0 ? Clip(-0.169f * r - 0.331f * g + 0.5f * b + 128) : Clip(0.5f * r - 0.419f * g - 0.081f * b + 128);
                            break;
                        default:
                            int v;
                            if (name.Contains("Mono"))
                            {
                                v = luts[3][(77 * scene[s] + 150 * scene[s + 1] + 29 * scene[s + 2]) >> 8];
                            }
                            else
                            {
                                int c = "RGB".IndexOf(_bayer[(((int)_offsetY + y) & 1) * 2 + (((int)_offsetX + x) & 1)]);
                                v = luts[c][scene[s + c]];
                            }
                            if (bits == 8)
                            {
                                dst[i] = (byte)v;
                            }
                            else
                            {
                                dst16[i] = (ushort)v;
                            }
                            break;
                    }
                }
            }
        }

        private static byte Clip(float v) => (byte)Math.Max(0, Math.Min(255, (int)Math.Round(v)));

        /// <summary>
        /// Lookup tables from scene value to pixel value for R, G, B (with the balance ratios) and for luminance.
        /// </summary>
        private ushort[][] Luts(int maxValue)
        {
            double k = _exposure / ReferenceExposureUs * Math.Pow(10, _gain / 20) * Math.Pow(2, _digitalShift);
            var luts = new ushort[4][];
            for (int c = 0; c < 4; c++)
            {
                double kc = c < 3 && _bayer != null ? k * _balanceRatio[c] / 1024 : k;
                luts[c] = new ushort[256];
                for (int v = 0; v < 256; v++)
                {
                    double x = Math.Min(1.0, v / 255.0 * kc);
                    if (_gammaEnable)
                    {
                        x = Math.Pow(x, _gamma);
                    }
                    luts[c][v] = (ushort)Math.Round(x * maxValue);
                }
            }
            return luts;
        }

        /// <summary>
        /// Sets the red and blue ratios so that the ROI's red, green and blue means come out equal.
        /// </summary>
        private void BalanceWhite(byte[] scene)
        {
            var sums = new double[3];
            for (int y = 0; y < _height; y++)
            {
                int row = ((int)_offsetY + y) * _sensorWidth + (int)_offsetX;
                for (int x = 0; x < _width; x++)
                {
                    for (int c = 0; c < 3; c++)
                    {
                        sums[c] += scene[(row + x) * 3 + c];
                    }
                }
            }
            for (int c = 0; c < 3; c++)
            {
                _balanceRatio[c] = sums[c] == 0 ? 4095 : (uint)Math.Max(1, Math.Min(4095, Math.Round(1024 * sums[1] / sums[c])));
            }
        }

        private List<byte[]> LoadScenes()
        {
            var scenes = new List<byte[]>();
            string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ImageFolder, Serial);
            if (Directory.Exists(dir))
            {
                var extensions = new[] { ".bmp", ".png", ".jpg", ".jpeg", ".tif", ".tiff" };
                foreach (var file in Directory.GetFiles(dir).Where(f => extensions.Contains(Path.GetExtension(f).ToLowerInvariant())).OrderBy(f => f, StringComparer.Ordinal))
                {
                    using (var image = new Bitmap(file))
                    {
                        scenes.Add(SceneOf(image));
                    }
                }
            }
            if (scenes.Count == 0)
            {
                scenes.Add(TestChart());
            }
            return scenes;
        }

        /// <summary>
        /// The image's RGB values at the sensor's pixels, by nearest pixel.
        /// </summary>
        private unsafe byte[] SceneOf(Bitmap image)
        {
            var scene = new byte[_sensorWidth * _sensorHeight * 3];
            var data = image.LockBits(new Rectangle(0, 0, image.Width, image.Height), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
            try
            {
                byte* src = (byte*)data.Scan0;
                for (int y = 0; y < _sensorHeight; y++)
                {
                    byte* line = src + (long)y * image.Height / _sensorHeight * data.Stride;
                    for (int x = 0; x < _sensorWidth; x++)
                    {
                        byte* p = line + x * image.Width / _sensorWidth * 3;
                        int s = (y * _sensorWidth + x) * 3;
                        scene[s] = p[2];
                        scene[s + 1] = p[1];
                        scene[s + 2] = p[0];
                    }
                }
            }
            finally
            {
                image.UnlockBits(data);
            }
            return scene;
        }

        /// <summary>
        /// Eight colour bars (white, yellow, magenta, red, cyan, green, blue, black) over a gray ramp.
        /// </summary>
        private byte[] TestChart()
        {
            var scene = new byte[_sensorWidth * _sensorHeight * 3];
            for (int y = 0; y < _sensorHeight; y++)
            {
                for (int x = 0; x < _sensorWidth; x++)
                {
                    int s = (y * _sensorWidth + x) * 3;
                    int bar = 7 - x * 8 / _sensorWidth;
                    for (int c = 0; c < 3; c++)
                    {
                        scene[s + c] = (byte)(y < _sensorHeight / 2 ? ((bar >> (2 - c)) & 1) * 191 : x * 255 / (_sensorWidth - 1));
                    }
                }
            }
            return scene;
        }

        #endregion

        private static void Copy(object structure, byte[] bytes)
        {
            var handle = GCHandle.Alloc(bytes, GCHandleType.Pinned);
            Marshal.StructureToPtr(structure, handle.AddrOfPinnedObject(), false);
            handle.Free();
        }
    }
}
