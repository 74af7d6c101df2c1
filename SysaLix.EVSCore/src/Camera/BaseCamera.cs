/*
 * Provides the shared base for camera peripherals: property-name constants, a connect/start
 * lifecycle, and virtual getters and setters whose defaults report success without touching a
 * device, so a derived camera overrides only what it supports. Init runs Connect then Start, and
 * Uninit runs Disconnect then Stop, each stopping at the first failed result. LoadCameraParam and
 * StoreCameraParam move settings between these accessors and Config.CameraParamInfo and
 * Config.TriggerInfo. The parameterless fetch overloads and the white-balance setters also read
 * Config, so Config must be set before any of them run. Point-cloud scratch storage in _zValues
 * and _scanDataEvent is held here for derived classes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Threading;

using SysaLix.EVSCore.Common;
using SysaLix.EVSCore.Common.Property;
using SysaLix.EVSCore.Peripheral;
using Newtonsoft.Json;

namespace SysaLix.EVSCore.Camera
{
    /// <summary>
    /// The string constants name properties and their values for all cameras; the default
    /// trigger-source methods and CameraParams.WhiteBalanceType draw their values from them.
    /// </summary>
    public abstract class BaseCamera : CPeripheral, ICamera
    {
        /// <summary>
        /// 属性：宽。
        /// </summary>
        public const string PROPERTY_WIDTH = "Width";

        /// <summary>
        /// 属性：高。
        /// </summary>
        public const string PROPERTY_HEIGHT = "Height";

        /// <summary>
        /// 属性：图像格式。
        /// </summary>
        public const string PROPERTY_PIXEL_FORMAT = "PixelFormat";

        /// <summary>
        /// 属性：伽玛值使能。
        /// </summary>
        public const string PROPERTY_GAMMA_ENABLE = "GammaEnable";

        /// <summary>
        /// 属性：伽玛值。
        /// </summary>
        public const string PROPERTY_GAMMA = "Gamma";

        /// <summary>
        /// 属性：绝对值伽玛值。
        /// </summary>
        public const string PROPERTY_GAMMA_ABS = "GammaAbs";

        /// <summary>
        /// 属性：增益。
        /// </summary>
        public const string PROPERTY_GAIN = "Gain";

        /// <summary>
        /// 属性：原始增益。
        /// </summary>
        public const string PROPERTY_GAIN_RAW = "GainRaw";

        /// <summary>
        /// 属性：自动增益。
        /// </summary>
        public const string PROPERTY_GAIN_AUTO = "GainAuto";

        /// <summary>
        /// 属性：自动曝光。
        /// </summary>
        public const string PROPERTY_EXPOSURE_AUTO = "ExposureAuto";

        /// <summary>
        /// 属性：曝光时间。
        /// </summary>
        public const string PROPERTY_EXPOSURE_TIME = "ExposureTime";

        /// <summary>
        /// 属性：绝对曝光时间。
        /// </summary>
        public const string PROPERTY_EXPOSURE_TIME_ABS = "ExposureTimeAbs";

        /// <summary>
        /// 属性：延迟触发时间。
        /// </summary>
        public const string PROPERTY_TRIGGER_DELAY = "TriggerDelay";

        /// <summary>
        /// 属性：绝对延迟触发时间。
        /// </summary>
        public const string PROPERTY_TRIGGER_DELAY_ABS = "TriggerDelayAbs";

        /// <summary>
        /// 属性：数字偏移。
        /// </summary>
        public const string PROPERTY_DIGITAL_SHIFT = "DigitalShift";

        /// <summary>
        /// 白平衡：自动。
        /// </summary>
        public const string PROPERTY_BALANCE_WHITE_AUTO = "BalanceWhiteAuto";

        /// <summary>
        /// 白平衡：通道选择。
        /// </summary>
        public const string PROPERTY_BALANCE_RATIO_SELECTOR = "BalanceRatioSelector";

        /// <summary>
        /// 白平衡：相对白平衡系数。
        /// </summary>
        public const string PROPERTY_BALANCE_RATIO = "BalanceRatio";

        /// <summary>
        /// 白平衡：绝对白平衡系数。
        /// </summary>
        public const string PROPERTY_BALANCE_RATIO_ABS = "BalanceRatioAbs";

        /// <summary>
        /// 触发模式：开关。
        /// </summary>
        public const string PROPERTY_TRIGGER_MODE = "TriggerMode";

        /// <summary>
        /// 属性：硬触发。
        /// </summary>
        public const string PROPERTY_HARDWARE = "Hardware";

        /// <summary>
        /// 属性：软触发。
        /// </summary>
        public const string PROPERTY_SOFTWARE = "Software";

        /// <summary>
        /// 属性：触发源。.
        /// </summary>
        public const string PROPERTY_TRIGGER_SOURCE = "TriggerSource";

        /// <summary>
        /// 属性：触发指令。
        /// </summary>
        public const string PROPERTY_TRIGGER_SOFTWARE = "TriggerSoftware";

        /// <summary>
        /// 触发激活。
        /// </summary>
        public const string PROPERTY_TRIGGER_ACTIVATION = "TriggerActivation";

        /// <summary>
        /// Line0
        /// </summary>
        public const string PROPERTY_LINE0 = "Line0";

        /// <summary>
        /// Line1
        /// </summary>
        public const string PROPERTY_LINE1 = "Line1";

        /// <summary>
        /// 触发上升沿。
        /// </summary>
        public const string PROPERTY_RISING_EDGE = "RisingEdge";

        /// <summary>
        /// 触发下降沿。
        /// </summary>
        public const string PROPERTY_FALLING_EDGE = "FallingEdge";

        /// <summary>
        /// 属性：采集模式。
        /// </summary>
        public const string PROPERTY_ACQUISITION_MODE = "AcquisitionMode";

        /// <summary>
        /// 属性：帧率控制开关。
        /// </summary>
        public const string PROPERTY_ACQUISITION_FRAME_RATE_ENABLE = "AcquisitionFrameRateEnable";

        /// <summary>
        /// 属性：采集帧数。
        /// </summary>
        public const string PROPERTY_ACQUISITION_FRAME_COUNT = "AcquisitionFrameCount";

        /// <summary>
        /// 属性：停止采集当前帧。
        /// </summary>
        public const string PROPERTY_ACQUISITION_ABORT = "AcquisitionAbort";

        /// <summary>
        /// 属性：开始采集。
        /// </summary>
        public const string PROPERTY_ACQUISITION_START = "AcquisitionStart";

        /// <summary>
        /// 属性：停止采集。
        /// </summary>
        public const string PROPERTY_ACQUISITION_STOP = "AcquisitionStop";

        /// <summary>
        /// 帧起始。
        /// </summary>
        public const string PROPERTY_FRAME_START = "FrameStart";

        /// <summary>
        /// 帧停止。
        /// </summary>
        public const string PROPERTY_FRAME_STOP = "FrameStop";

        /// <summary>
        /// 属性：连续取图。
        /// </summary>
        public const string PROPERTY_CONTINUOUS = "Continuous";

        /// <summary>
        /// 属性：单次取图。
        /// </summary>
        public const string PROPERTY_ONCE = "Once";

        /// <summary>
        /// 无。
        /// </summary>
        public const string PROPERTY_NONE = "None";

        /// <summary>
        /// 属性: 偏移坐标X。
        /// </summary>
        public const string PROPERTY_OFFSET_X = "OffsetX";

        /// <summary>
        /// 属性: 偏移坐标Y。
        /// </summary>
        public const string PROPERTY_OFFSET_Y = "OffsetY";

        /// <summary>
        /// 开。
        /// </summary>
        public const string PROPERTY_ON = "On";

        /// <summary>
        /// 关。
        /// </summary>
        public const string PROPERTY_OFF = "Off";

        /// <summary>
        /// 红。
        /// </summary>
        public const string PROPERTY_RED = "Red";

        /// <summary>
        /// 绿。
        /// </summary>
        public const string PROPERTY_GREEN = "Green";

        /// <summary>
        /// 蓝。
        /// </summary>
        public const string PROPERTY_BLUE = "Blue";

        #region 内存

        /// <summary>
        /// Imports the C memcpy with the Cdecl convention; size is a byte count, both pointers must
        /// span that many bytes, and the return is dest.
        /// </summary>
        [DllImport("ntdll.dll", EntryPoint = "memcpy", CallingConvention = CallingConvention.Cdecl,
            SetLastError = false)]
        public static extern IntPtr memcpy(IntPtr dest, IntPtr src, uint size);

        #endregion 内存

        /// <summary>
        /// Chains to the model constructor with a new default CameraModel, which chains on with an
        /// empty id, so every instance ends with Model and Id assigned.
        /// </summary>
        public BaseCamera()
            : this(new CameraModel())
        {
        }

        public BaseCamera(ICameraModel model)
            : this(model, "")
        {
        }

        public BaseCamera(ICameraModel model, string id)
        {
            Model = model;
            Id = id;
        }

        public PropertyValueCollection Properties { get; } = new PropertyValueCollection();

        [JsonIgnore]
        public uint DeviceIndex { get; set; }

        /// <summary>
        /// Width and Height have protected setters and stay 0 until a derived camera fills them, as
        /// LocalFileCamera does from its first image.
        /// </summary>
        public uint Width { get; protected set; }

        public uint Height { get; protected set; }

        [JsonIgnore]
        public ICameraConfig Config { get; set; }

        [JsonIgnore]
        public long Sequence { get; set; }

        [JsonIgnore]
        protected List<string> SupportedPixelFormats { get; set; } = new List<string>();

        [JsonIgnore]
        public CameraState State { get; }

        [JsonIgnore]
        public bool Connected { get; set; }

        [JsonIgnore]
        public bool Started { get; set; }

        /// <summary>
        /// Casts Model to CameraModel, so a Model of any other ICameraModel type makes this getter
        /// throw InvalidCastException.
        /// </summary>
        [JsonIgnore] public bool Is3DCamera => ((CameraModel) Model).Is3DCamera;

        /// <summary>
        /// Public field rather than a property, initialised to its own empty Image3D for each
        /// camera and kept out of JSON.
        /// </summary>
        [JsonIgnore] public Image3D Image3D = new Image3D();

        public int Port { get; set; }

        //------------------------------------------------------------------

        /// <summary>
        /// 点云Z值
        /// </summary>
        protected short[] _zValues = {};
        /// <summary>
        /// Starts unsignaled, so a WaitOne on it blocks until some code calls Set.
        /// </summary>
        protected AutoResetEvent _scanDataEvent = new AutoResetEvent(false);

        /// <summary>
        /// Resizes the Z buffer only when its length differs, so repeated scans of one size reuse
        /// the same array. Array.Resize keeps existing values up to the smaller length and
        /// zero-fills new slots: growing from 4 to 6 keeps the four values and adds two zeros.
        /// </summary>
        protected void ResetArraySize(int newSize)
        {
            if (_zValues != null && _zValues.Length == newSize)
            {
                return;
            }

            Array.Resize(ref _zValues, newSize);
        }

        /// <summary>
        /// Zeroes every Z value but keeps the length, so the buffer can be reused for the next
        /// scan; a null buffer is left untouched.
        /// </summary>
        protected void ClearArraySize()
        {
            if (_zValues == null)
            {
                return;
            }

            Array.Clear(_zValues, 0, _zValues.Length);
        }

        //------------------------------------------------------------------

        public virtual InputProperty[] GetPropertyMetadata() => Array.Empty<InputProperty>();

        /// <summary>
        /// Accepts every property without applying it and returns success with code "0" and message
        /// "SUCCESS".
        /// </summary>
        public virtual OperationResult ApplyProperty(InputProperty property)
        {
            return new OperationResult<Bitmap>
            {
                Success = true,
                Code = "0",
                Message = "SUCCESS",
            };
        }

        public virtual void ApplyProperties()
        {
        }

        /// <summary>
        /// The result is either Connect's failure or Start's outcome; because both calls are
        /// virtual, overriding either one changes what Init does.
        /// </summary>
        public virtual OperationResult Init()
        {
            var result = Connect();
            if (result.Success)
            {
                result = Start();
            }
            return result;
        }

        /// <summary>
        /// Stop runs only after Disconnect succeeds, so a failed Disconnect leaves Started as it
        /// was.
        /// </summary>
        public virtual OperationResult Uninit()
        {
            var result = Disconnect();
            if (result.Success)
            {
                result = Stop();
            }
            return result;
        }

        /// <summary>
        /// Base connect only raises the flag and always succeeds. LoadCameraParam and
        /// StoreCameraParam call Connect on every run, so an override is called again even when the
        /// device is already connected.
        /// </summary>
        public virtual OperationResult Connect()
        {
            Connected = true;
            return new() {Success = true};
        }

        public virtual OperationResult Disconnect()
        {
            Connected = false;
            return new() {Success = true};
        }

        /// <summary>
        /// Null means no network address information is available; the matching setter reports
        /// success and does nothing.
        /// </summary>
        public virtual CameraIpInfo GetCameraIpInfo() => null;

        public virtual bool SetCameraIpInfo(CameraIpInfo ipInfo) => true;

        public virtual OperationResult Start()
        {
            Started = true;
            return new() {Success = true};
        }

        public virtual OperationResult Stop()
        {
            Started = false;
            return new() {Success = true};
        }

        /// <summary>
        /// Fills the SupportedPixelFormats cache on first use. If the derived list is empty, the
        /// cache stays empty and GetSupportedPixelFormatsInternal is asked again on the next call.
        /// Each call returns a new array, so callers cannot alter the cache.
        /// </summary>
        public string[] GetSupportedPixelFormats()
        {
            if (SupportedPixelFormats.Count == 0)
            {
                SupportedPixelFormats.AddRange(GetSupportedPixelFormatsInternal());
            }
            return SupportedPixelFormats.ToArray();
        }

        /// <summary>
        /// Each concrete camera supplies its own list; for example, LocalFileCamera returns only
        /// "Mono8".
        /// </summary>
        protected abstract string[] GetSupportedPixelFormatsInternal();

        public virtual string GetPixelFormat() => "Mono8";

        public virtual bool SetPixelFormat(string format) => true;

        /// <summary>
        /// The default sources are the software trigger and input lines Line0 and Line1, while
        /// GetTriggerSource below reports software.
        /// </summary>
        public virtual string[] GetSupportedTriggerSources()
        {
            return new[] {BaseCamera.PROPERTY_SOFTWARE, BaseCamera.PROPERTY_LINE0, BaseCamera.PROPERTY_LINE1};
        }

        public virtual string GetTriggerSource()
        {
            return BaseCamera.PROPERTY_SOFTWARE;
        }

        public virtual bool SetTriggerSource(string triggerSource) => true;

        public virtual bool IsTriggerMode() => true;

        public virtual bool SetTriggerMode(bool on) => true;

        /// <summary>
        /// Ignores the result of SetTriggerSource, so this returns true even when an override
        /// rejects the software source; it does not switch trigger mode on.
        /// </summary>
        public bool SetSoftTriggerMode()
        {
            SetTriggerSource(PROPERTY_SOFTWARE);
            return true;
        }

        public virtual bool SoftTrigger() => true;

        public virtual int GetTriggerDelay() => 0;

        public virtual bool SetTriggerDelay(int triggerDelay) => true;

        public virtual int GetExposure() => 0;

        public virtual bool SetExposure(int expoValue) => true;

        public virtual float GetGain() => 0;

        public virtual bool SetGain(float gainValue) => true;

        public virtual bool IsGainEnabled() => true;

        public virtual float GetGamma() => 0;

        public virtual bool SetGamma(float gammaValue) => true;

        public virtual bool IsGammaEnabled() => true;

        public virtual string[] GetSupportedWhiteBalanceType()
        {
            return new[] {BaseCamera.PROPERTY_NONE};
        }

        public virtual string GetWhiteBalanceType()
        {
            return BaseCamera.PROPERTY_NONE;
        }

        /// <summary>
        /// Stores the type straight into Config.CameraParamInfo, so Config must be non-null when
        /// this base version runs.
        /// </summary>
        public virtual bool SetWhiteBalanceType(string type)
        {
            Config.CameraParamInfo.WhiteBalanceType = type;
            return true;
        }

        public virtual float[] GetWhiteBalance() => new[] {1.0f, 1.0f, 1.0f};

        /// <summary>
        /// Copies exactly the first three entries into the existing
        /// Config.CameraParamInfo.WhiteBalance array, which must therefore hold at least three
        /// elements. For example, {1.2, 1.0, 0.8, 5} copies 1.2, 1.0 and 0.8 and ignores 5. A null
        /// or two-element array returns false and leaves the config unchanged.
        /// </summary>
        public virtual bool SetWhiteBalance(float[] whiteBalance)
        {
            if (whiteBalance != null && whiteBalance.Length >= 3)
            {
                Array.Copy(whiteBalance, Config.CameraParamInfo.WhiteBalance, 3);
                return true;
            }

            return false;
        }

        public virtual Rectangle GetROI()
        {
            return Rectangle.Empty;
        }

        public virtual bool SetROI(ref int offsetX, ref int offsetY, ref int width, ref int height) => true;

        public virtual int GetDigitalShift() => 0;

        public virtual bool SetDigitalShift(int shiftValue) => true;

        /// <summary>
        /// Reads the current device settings into Config only after Connect succeeds; on failure
        /// nothing is read. Config must be non-null here. WhiteBalance receives the getter's array
        /// instead of being copied into the old one.
        /// </summary>
        public virtual void LoadCameraParam()
        {
            if (!Connect().Success)
            {
                return;
            }

            Config.CameraParamInfo.PixelFormat = GetPixelFormat();
            Config.CameraParamInfo.ROI = GetROI();
            Config.CameraParamInfo.WhiteBalanceType = GetWhiteBalanceType();
            Config.CameraParamInfo.WhiteBalance = GetWhiteBalance();
            Config.CameraParamInfo.ExposureInUs = GetExposure();
            Config.CameraParamInfo.Gain = GetGain();
            // Only the first gamma element is transferred; the other two entries of
            // CameraParams.Gamma are left alone in both directions.
            Config.CameraParamInfo.Gamma[0] = GetGamma();
            Config.TriggerInfo.IsTriggerMode = IsTriggerMode();
            Config.TriggerInfo.TriggerSource = GetTriggerSource();
            Config.TriggerInfo.TriggerDelayInUs = GetTriggerDelay();
        }

        /// <summary>
        /// Pushes Config to the device in a fixed order: pixel format, ROI, white balance, gamma,
        /// gain, exposure, and trigger settings last. It returns quietly when Connect fails or
        /// Config is null.
        /// </summary>
        public virtual void StoreCameraParam()
        {
            if (!Connect().Success)
            {
                return;
            }

            if (Config == null)
            {
                return;
            }

            SetPixelFormat(Config.CameraParamInfo.PixelFormat);
            // The ROI parts are copied into locals because SetROI takes them by ref; any values an
            // override adjusts land only in these locals and are not copied back into Config.
            var offsetX = Config.CameraParamInfo.ROI.X;
            var offsetY = Config.CameraParamInfo.ROI.Y;
            var width = Config.CameraParamInfo.ROI.Width;
            var height = Config.CameraParamInfo.ROI.Height;
            SetROI(ref offsetX, ref offsetY, ref width, ref height);
            SetWhiteBalanceType(Config.CameraParamInfo.WhiteBalanceType);
            SetWhiteBalance(Config.CameraParamInfo.WhiteBalance);
            SetGamma(Config.CameraParamInfo.Gamma[0]);
            SetGain(Config.CameraParamInfo.Gain);
            SetExposure(Config.CameraParamInfo.ExposureInUs);
            SetTriggerMode(Config.TriggerInfo.IsTriggerMode);
            SetTriggerSource(Config.TriggerInfo.TriggerSource);
            SetTriggerDelay(Config.TriggerInfo.TriggerDelayInUs);
        }

        /// <summary>
        /// Uses the configured FetchTimeoutInMs, 1000 by default in Trigger. A negative value wraps
        /// in the uint cast, so -1 becomes 4294967295.
        /// </summary>
        public virtual OperationResult<Bitmap> FetchImage()
        {
            return FetchImage((uint) Config.TriggerInfo.FetchTimeoutInMs);
        }

        /// <summary>
        /// The base fetch fails with no image, so every camera that delivers 2D frames must
        /// override this overload.
        /// </summary>
        public virtual OperationResult<Bitmap> FetchImage(uint timeoutInMs) => new() {Success = false};

        public virtual OperationResult<Image3D> FetchImage3D()
        {
            return FetchImage3D((uint) Config.TriggerInfo.FetchTimeoutInMs);
        }

        /// <summary>
        /// The base 3D fetch reports success while Data is null, so callers must check Data as well
        /// as Success.
        /// </summary>
        public virtual OperationResult<Image3D> FetchImage3D(uint timeoutInMs)
        {
            return new()
            {
                Success = true,
                Code = "0",
                Message = "SUCCESS",
                Data = null
            };
        }

        /// <summary>
        /// 获取参数的限制。
        /// </summary>
        public virtual List<float> GetParamLimit()
        {
            // Returns the same fixed six-value list on every call unless a derived camera
            // overrides it.
            return new List<float> {0, 100, 0, 4, 0, 1000000};
        }
    }
}
