/*
 * Drives an MvCamCtrl.NET camera for the base camera framework. Connect finds the device whose
 * GigE or USB3 serial number matches Id, opens it and reads its size, and Start registers
 * OnImageGrabbed and begins grabbing. On the SDK's callback thread, each frame becomes a
 * row-padded 8-bit gray, 16-bit gray or 24-bit BGR buffer, which is published by swapping native
 * pointers under m_pcLockerForBmp and then setting m_pcImgEvent. FetchImage waits on that event
 * and copies the newest buffer into a new Bitmap. The parameter methods read or write named device
 * nodes, clamp inputs to the device's limits and mirror successful writes into Config.
 */
#pragma warning disable CA1416 // 验证平台兼容性
using SysaLix.EVSCore.Camera;
using SysaLix.EVSCore.Common;
using SysaLix.Log;
using PictureFormatTransformCaller;
using SysaLix.PluginCore.Json;
using MvCamCtrl.NET;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Net;
using System.Runtime.InteropServices;
using System.Threading;

namespace SysaLix.Plugin.Cameras.HikVisionCamera
{
    /// <summary>
    /// Registers the type for JSON serialization under a fixed identifier string. The camera's Id
    /// is matched against device serial numbers in Connect, GetCameraIpInfo and SetCameraIpInfo.
    /// </summary>
    [JsonSerializeFlag("0eb96cc5-f46c-41c7-9feb-1576ee4ea2f9")]
    public class HikVisionCamera : BaseCamera
    {
        /// <summary>
        /// SDK device handle. Only the two-argument constructor creates it, so an instance built
        /// with the parameterless constructor makes every device method return its default or
        /// false.
        /// </summary>
        private MyCamera m_pcDev;

        /// <summary>
        /// The callback delegate is kept in a field so that it stays reachable while native code
        /// holds a pointer to it. A delegate that exists only as a temporary could be
        /// garbage-collected while frames still arrive.
        /// </summary>
        private MyCamera.cbOutputdelegate m_fnCamCB;

        /// <summary>
        /// Signalled by OnImageGrabbed after each published frame and waited on by FetchImage.
        /// Because it auto-resets, each Set releases one wait.
        /// </summary>
        private AutoResetEvent m_pcImgEvent;

        /// <summary>
        /// Guards the three buffer pointers and CurBmpLen. OnImageGrabbed takes it to reallocate or
        /// publish, FetchImage takes it to claim and copy, and Disconnect takes it to free.
        /// </summary>
        private readonly object m_pcLockerForBmp = new object();

        /// <summary>
        /// Byte size of each of the three native buffers, equal to padded stride times height for
        /// the current format. Zero means nothing is allocated.
        /// </summary>
        private int CurBmpLen;

        /// <summary>
        /// Holds the newest complete frame. OnImageGrabbed swaps a finished buffer in here, and
        /// FetchImage swaps it out into m_pcCurBmpTmp1.
        /// </summary>
        private nint m_pcCurBmp = IntPtr.Zero;

        /// <summary>
        /// The buffer OnImageGrabbed writes the next frame into before publishing it.
        /// </summary>
        private nint m_pcCurBmpTmp = IntPtr.Zero;

        /// <summary>
        /// The buffer FetchImage copies from after claiming the newest frame. The callback never
        /// writes into it, so the frame cannot change during the copy.
        /// </summary>
        private nint m_pcCurBmpTmp1 = IntPtr.Zero;

        /// <summary>
        /// Bitmap format of the latest frame, set by OnImageGrabbed and used by FetchImage to
        /// create the Bitmap with a matching layout.
        /// </summary>
        private PixelFormat m_pcCurFmt = PixelFormat.Format8bppIndexed;

        /// <summary>
        /// Prefix of the SDK pixel-type enum names. It is removed for the public format names and
        /// added back when parsing, so PixelType_Gvsp_Mono8 maps to "Mono8".
        /// </summary>
        private const string PixelFormatPrefix = "PixelType_Gvsp_";

        /// <summary>
        /// Leaves m_pcDev null, so this instance has no device handle.
        /// </summary>
        public HikVisionCamera()
        {
        }

        /// <summary>
        /// Only this constructor creates the SDK handle. The device is not opened until Connect.
        /// </summary>
        public HikVisionCamera(ICameraModel camera, string id)
             : base(camera, id)
        {
            m_pcDev = new MyCamera();
        }

        /// <summary>
        /// Returns success at once when already connected. Otherwise it enumerates devices, creates
        /// and opens the one whose serial number matches Id, then applies acquisition defaults.
        /// Start calls this method, so connecting explicitly first is optional.
        /// </summary>
        public override OperationResult Connect()
        {
            // The result starts as success, and each failing step below overwrites it with a
            // message before returning.
            OperationResult result = new OperationResult(success: true);
            if (base.Connected)
            {
                return result;
            }

            MyCamera.MV_CC_DEVICE_INFO pstDevInfo = default;
            // Stays false unless a GigE or USB3 entry's serial number compares equal to Id. If
            // enumeration fails, the loop does not run and the not-found path is taken.
            bool find = false;
            MyCamera.MV_CC_DEVICE_INFO_LIST pcDeviceInfoList = default;
            // Both the GigE and the USB3 transport layers are enumerated, matching the two layer
            // types checked below.
            if (0 == MyCamera.MV_CC_EnumDevices_NET(MyCamera.MV_GIGE_DEVICE | MyCamera.MV_USB_DEVICE, ref pcDeviceInfoList))
            {
                for (int i = 0; i < pcDeviceInfoList.nDeviceNum; i++)
                {
                    // Each list entry is a native pointer that is marshalled into a managed
                    // device-info struct.
                    MyCamera.MV_CC_DEVICE_INFO mV_CC_DEVICE_INFO = (MyCamera.MV_CC_DEVICE_INFO)Marshal.PtrToStructure(pcDeviceInfoList.pDeviceInfo[i], typeof(MyCamera.MV_CC_DEVICE_INFO));
                    if (mV_CC_DEVICE_INFO.nTLayerType == MyCamera.MV_GIGE_DEVICE)
                    {
                        // The transport-specific part of the entry is stored as a raw array; the
                        // address of its first element is read as the GigE info struct to reach
                        // the serial number.
                        MyCamera.MV_GIGE_DEVICE_INFO mV_GIGE_DEVICE_INFO = (MyCamera.MV_GIGE_DEVICE_INFO)Marshal.PtrToStructure(Marshal.UnsafeAddrOfPinnedArrayElement(mV_CC_DEVICE_INFO.SpecialInfo.stGigEInfo, 0),
                        typeof(MyCamera.MV_GIGE_DEVICE_INFO));
                        // CompareTo returns 0 on a match. Non-matching GigE entries skip to the
                        // next device, and a match copies the entry and stops the search.
                        if (base.Id.CompareTo(mV_GIGE_DEVICE_INFO.chSerialNumber) != 0)
                        {
                            continue;
                        }

                        pstDevInfo = mV_CC_DEVICE_INFO;
                        find = true;
                        break;
                    }

                    if (mV_CC_DEVICE_INFO.nTLayerType == MyCamera.MV_USB_DEVICE)
                    {
                        // USB3 entries expose their serial number through their own info struct,
                        // read the same way as the GigE one.
                        MyCamera.MV_USB3_DEVICE_INFO mV_USB3_DEVICE_INFO = (MyCamera.MV_USB3_DEVICE_INFO)Marshal.PtrToStructure(Marshal.UnsafeAddrOfPinnedArrayElement(mV_CC_DEVICE_INFO.SpecialInfo.stUsb3VInfo, 0),
                        typeof(MyCamera.MV_USB3_DEVICE_INFO));
                        if (base.Id.CompareTo(mV_USB3_DEVICE_INFO.chSerialNumber) == 0)
                        {
                            pstDevInfo = mV_CC_DEVICE_INFO;
                            find = true;
                            break;
                        }
                    }
                }
            }

            if (!find)
            {
                result.Success = false;
                result.Message = "未找到相机:" + base.Id;
                LoggerHelper.Error(result.Message, null);
                return result;
            }

            // Creating the handle from the matched entry is required before the device can be
            // opened.
            int ret = m_pcDev.MV_CC_CreateDevice_NET(ref pstDevInfo);
            if (ret != 0)
            {
                result.Success = false;
                result.Message = "相机初始化失败,检查相机是否存在或IP是否和网卡处于同一网段";
                LoggerHelper.Error(result.Message, null);
                return result;
            }

            ///打开设备  
            ret = m_pcDev.MV_CC_OpenDevice_NET();
            if (ret != 0)
            {
                // The handle created above is destroyed again when opening fails, so the next
                // Connect can create a fresh one.
                m_pcDev.MV_CC_DestroyDevice_NET();
                result.Success = false;
                result.Message = "打开相机失败,检查IP是否和网卡处于同一网段";
                LoggerHelper.Error(result.Message, null);
                return result;
            }

            MyCamera.MVCC_INTVALUE stParam = default;
            MyCamera.MVCC_FLOATVALUE stParam1 = default;
            // Width and Height are taken from the device only when the read succeeds; otherwise
            // the previous base values stay. OnImageGrabbed drops frames whose size differs from
            // these values.
            ret = m_pcDev.MV_CC_GetIntValue_NET("Width", ref stParam);
            if (ret == 0)
            {
                base.Width = stParam.nCurValue;
            }
            ret = m_pcDev.MV_CC_GetIntValue_NET("Height", ref stParam);
            if (ret == 0)
            {
                base.Height = stParam.nCurValue;
            }
            //取消自动曝光
            m_pcDev.MV_CC_SetEnumValue_NET("ExposureAuto", 0);
            //设置采集张数为1
            m_pcDev.MV_CC_SetEnumValue_NET("AcquisitionBurstFrameCount", 1);
            //设置为连续模式
            m_pcDev.MV_CC_SetEnumValue_NET("AcquisitionMode", 2);

            // Both frame rates are raised to the maximum the device reports. The write is only
            // attempted when the node could be read, because the maximum comes from that read.
            if (0 == m_pcDev.MV_CC_GetFloatValue_NET("AcquisitionFrameRate", ref stParam1))
            {
                m_pcDev.MV_CC_SetFloatValue_NET("AcquisitionFrameRate", stParam1.fMax);
            }
            if (0 == m_pcDev.MV_CC_GetFloatValue_NET("ResultingFrameRate", ref stParam1))
            {
                m_pcDev.MV_CC_SetFloatValue_NET("ResultingFrameRate", stParam1.fMax);
            }
            // Created anew on every successful connect. Disconnect disposes it.
            m_pcImgEvent = new AutoResetEvent(initialState: false);
            // Connected is set before StoreCameraParam runs. If that call throws, the method
            // reports failure but the device stays open and Connected stays true.
            base.Connected = true;
            try
            {
                StoreCameraParam();
            }
            catch (Exception ex)
            {
                result.Success = false;
                result.Message = "设置相机参数失败：" + ex.Message;
                LoggerHelper.Error(result.Message, null);
                return result;
            }
            return result; ;
        }

        #region

        /// <summary>
        /// Stops grabbing and closes the device first, so that the grab callback no longer writes
        /// into the frame buffers. Then it frees them under the buffer lock, so that a running
        /// FetchImage cannot pick up freed pointers. Connected is cleared only when all of these
        /// steps succeed.
        /// </summary>
        public override OperationResult Disconnect()
        {
            OperationResult result = new OperationResult(success: true);
            // A call without a handle or while disconnected succeeds without doing anything.
            if ((null == m_pcDev) || !base.Connected)
            {
                return result;
            }

            try
            {
                Stop();
                m_pcDev.MV_CC_CloseDevice_NET();
                m_pcDev.MV_CC_DestroyDevice_NET();
                // The null-conditional operator tolerates an event that was never created.
                m_pcImgEvent?.Dispose();
            }
            catch (Exception ex)
            {
                result.Success = false;
                result.Message = ex.Message;
                LoggerHelper.Error(ex.Message, ex);
                return result;
            }

            lock (m_pcLockerForBmp)
            {
                // The three buffers are always allocated and freed together, so checking one
                // pointer covers all three.
                if (m_pcCurBmp != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(m_pcCurBmp);
                    Marshal.FreeHGlobal(m_pcCurBmpTmp);
                    Marshal.FreeHGlobal(m_pcCurBmpTmp1);
                }

                // The pointers and length are zeroed together, so the next frame after a reconnect
                // sees CurBmpLen 0 and allocates fresh buffers.
                m_pcCurBmp = IntPtr.Zero;
                m_pcCurBmpTmp = IntPtr.Zero;
                m_pcCurBmpTmp1 = IntPtr.Zero;
                CurBmpLen = 0;
            }

            base.Connected = false;
            return result;
        }

        /// <summary>
        /// Handler with an event signature that disconnects the camera through the full Disconnect
        /// sequence.
        /// </summary>
        private void OnConnectLoss(object sender, EventArgs e)
        {
            Disconnect();
        }
        #endregion

        #region
        /// <summary>
        /// Enumerates devices and reports the current IP, subnet mask and gateway of the GigE
        /// device whose serial number matches Id. It returns null when there is no such GigE
        /// device, including when the matching camera is USB3. It does not need the device to be
        /// open.
        /// </summary>
        public override CameraIpInfo GetCameraIpInfo()
        {
            CameraIpInfo cameraIpInfo = new CameraIpInfo();
            MyCamera.MV_CC_DEVICE_INFO_LIST pcDeviceInfoList = default;
            if (0 == MyCamera.MV_CC_EnumDevices_NET(MyCamera.MV_GIGE_DEVICE | MyCamera.MV_USB_DEVICE, ref pcDeviceInfoList))
            {
                for (int i = 0; i < pcDeviceInfoList.nDeviceNum; i++)
                {
                    MyCamera.MV_CC_DEVICE_INFO mV_CC_DEVICE_INFO = (MyCamera.MV_CC_DEVICE_INFO)Marshal.PtrToStructure(pcDeviceInfoList.pDeviceInfo[i], typeof(MyCamera.MV_CC_DEVICE_INFO));

                    if (mV_CC_DEVICE_INFO.nTLayerType == MyCamera.MV_GIGE_DEVICE)
                    {
                        MyCamera.MV_GIGE_DEVICE_INFO mV_GIGE_DEVICE_INFO = (MyCamera.MV_GIGE_DEVICE_INFO)Marshal.PtrToStructure(Marshal.UnsafeAddrOfPinnedArrayElement(mV_CC_DEVICE_INFO.SpecialInfo.stGigEInfo, 0),
                        typeof(MyCamera.MV_GIGE_DEVICE_INFO));
                        if (base.Id.CompareTo(mV_GIGE_DEVICE_INFO.chSerialNumber) == 0)
                        {
                            IPAddress iPAddress = new IPAddress((uint)IPAddress.HostToNetworkOrder((int)mV_GIGE_DEVICE_INFO.nCurrentIp));
                            cameraIpInfo.Ip = iPAddress.ToString();
                            iPAddress = new IPAddress((uint)IPAddress.HostToNetworkOrder((int)mV_GIGE_DEVICE_INFO.nCurrentSubNetMask));
                            cameraIpInfo.SubnetMask = iPAddress.ToString();
                            iPAddress = new IPAddress((uint)IPAddress.HostToNetworkOrder((int)mV_GIGE_DEVICE_INFO.nDefultGateWay));
                            cameraIpInfo.Gateway = iPAddress.ToString();
                            return cameraIpInfo;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Forces a new IP onto the matching GigE device through a temporary handle on m_pcDev. It
        /// returns true only when both creating the handle and the force-IP call succeed, and false
        /// when the device is not found. A null ipInfo or an unparsable address makes it throw.
        /// </summary>
        public override bool SetCameraIpInfo(CameraIpInfo ipInfo)
        {
            if (null == m_pcDev)
            {
                return false;
            }

            IPAddress iPAddress = IPAddress.Parse(ipInfo.Ip);
            uint ip = (uint)(IPAddress.NetworkToHostOrder(iPAddress.Address) >> 32);
            MyCamera.MV_CC_DEVICE_INFO_LIST pcDeviceInfoList = default;
            if (0 == MyCamera.MV_CC_EnumDevices_NET(MyCamera.MV_GIGE_DEVICE | MyCamera.MV_USB_DEVICE, ref pcDeviceInfoList))
            {
                for (int i = 0; i < pcDeviceInfoList.nDeviceNum; i++)
                {
                    MyCamera.MV_CC_DEVICE_INFO mV_CC_DEVICE_INFO = (MyCamera.MV_CC_DEVICE_INFO)Marshal.PtrToStructure(pcDeviceInfoList.pDeviceInfo[i], typeof(MyCamera.MV_CC_DEVICE_INFO));

                    if (mV_CC_DEVICE_INFO.nTLayerType == MyCamera.MV_GIGE_DEVICE)
                    {
                        MyCamera.MV_GIGE_DEVICE_INFO mV_GIGE_DEVICE_INFO = (MyCamera.MV_GIGE_DEVICE_INFO)Marshal.PtrToStructure(Marshal.UnsafeAddrOfPinnedArrayElement(mV_CC_DEVICE_INFO.SpecialInfo.stGigEInfo, 0),
                        typeof(MyCamera.MV_GIGE_DEVICE_INFO));
                        if (base.Id.CompareTo(mV_GIGE_DEVICE_INFO.chSerialNumber) == 0)
                        {
                            bool ipForced = false;
                            if (0 == m_pcDev.MV_CC_CreateDevice_NET(ref mV_CC_DEVICE_INFO))
                            {
                                if (0 == m_pcDev.MV_GIGE_ForceIp_NET(ip))
                                {
                                    ipForced = true;
                                }

                                // The temporary handle is destroyed once it has been created,
                                // whether or not the force-IP call succeeded.
                                m_pcDev.MV_CC_DestroyDevice_NET();
                            }

                            return ipForced;
                        }
                    }
                }
            }

            return false;
        }

        #endregion

        /// <summary>
        /// Connects if needed, registers the frame callback and starts grabbing. Calling it while
        /// already started returns success without doing anything.
        /// </summary>
        public override OperationResult Start()
        {
            OperationResult result = new OperationResult(success: true);

            if (base.Started)
            {
                return result;
            }
            if (null == m_pcDev)
            {
                result.Success = false;
                result.Message = "相机未初始化";
                LoggerHelper.Error(result.Message, null);
                return result;
            }
            // Connect returns at once when already connected, so calling Start again after Stop
            // does not reopen the device.
            result = Connect();
            if (!result.Success)
            {
                return result;
            }

            try
            {
                // The delegate is created only once and reused for every later registration.
                if (null == m_fnCamCB)
                {
                    m_fnCamCB = OnImageGrabbed;
                }
                // The callback is registered before grabbing starts so that the first frames are
                // delivered. A failed start returns failure without a message and leaves the
                // device connected.
                m_pcDev.MV_CC_RegisterImageCallBack_NET(m_fnCamCB, IntPtr.Zero);
                int ret = m_pcDev.MV_CC_StartGrabbing_NET();
                if (ret != 0)
                {
                    result.Success = false;
                    return result;
                }
            }
            catch (Exception ex)
            {
                result.Success = false;
                result.Message = ex.Message;
                LoggerHelper.Error(result.Message, ex);
                return result;
            }

            base.Started = true;
            return result;
        }


        /// <summary>
        /// Stops grabbing and clears Started. When there is no handle or grabbing has not started,
        /// it reports failure without touching the device; Disconnect ignores that result.
        /// </summary>
        public override OperationResult Stop()
        {
            OperationResult result = new OperationResult(success: true);
            if ((null == m_pcDev) || !base.Started)
            {
                result.Success = false;
                return result;
            }

            try
            {
                m_pcDev.MV_CC_StopGrabbing_NET();
                // Clearing a pending signal keeps a frame grabbed before the stop from satisfying
                // the first FetchImage after a restart.
                m_pcImgEvent.Reset();
            }
            catch (Exception ex)
            {
                result.Success = false;
                result.Message = ex.Message;
                LoggerHelper.Error(result.Message, ex);
            }
            // Started is cleared even when stopping threw, so a later Start tries again.
            base.Started = false;
            return result;
        }

        /// <summary>
        /// Lists the formats the device's PixelFormat node allows, each with the SDK prefix
        /// removed. An empty array means there is no handle or the read failed.
        /// </summary>
        protected override string[] GetSupportedPixelFormatsInternal()
        {
            string[] result = new string[0];
            if (null == m_pcDev)
            {
                return result;
            }

            MyCamera.MVCC_ENUMVALUE stEnumValue = default;
            if (m_pcDev.MV_CC_GetEnumValue_NET("PixelFormat", ref stEnumValue) == 0)
            {
                int prefixLength = PixelFormatPrefix.Length;
                // The array size comes from the count the device reports, and each entry is taken
                // from the matching slot of the supported-values array.
                result = new string[stEnumValue.nSupportedNum];
                for (int i = 0; i < result.Length; i++)
                {
                    MyCamera.MvGvspPixelType mvGvspPixelType = (MyCamera.MvGvspPixelType)stEnumValue.nSupportValue[i];
                    result[i] = mvGvspPixelType.ToString().Substring(prefixLength);
                }
            }

            return result;
        }

        public override string GetPixelFormat()
        {
            string result = string.Empty;
            if (null == m_pcDev)
            {
                return result;
            }

            MyCamera.MVCC_ENUMVALUE stEnumValue = default;
            if (m_pcDev.MV_CC_GetEnumValue_NET("PixelFormat", ref stEnumValue) == 0)
            {
                // The current enum value is turned into its SDK name, and the prefix is cut off,
                // for example PixelType_Gvsp_Mono8 becomes "Mono8".
                MyCamera.MvGvspPixelType mvGvspPixelType = (MyCamera.MvGvspPixelType)stEnumValue.nCurValue;
                int prefixLength = PixelFormatPrefix.Length;
                result = mvGvspPixelType.ToString().Substring(prefixLength);
            }
            return result;
        }

        /// <summary>
        /// Accepts a name without the prefix, as returned by GetPixelFormat. It disables frame-rate
        /// control first, and records the format in Config only when the device accepts it.
        /// </summary>
        public override bool SetPixelFormat(string format)
        {
            if (null == m_pcDev)
            {
                return false;
            }
            bool result = false;
            // The return code of this write is ignored, so the format change is attempted either
            // way.
            m_pcDev.MV_CC_SetBoolValue_NET("AcquisitionFrameRateEnable", false);
            try
            {
                // Enum.Parse is case-sensitive and throws for an unknown name. The catch turns
                // that into a warning and a false result.
                MyCamera.MvGvspPixelType mvGvspPixelType = (MyCamera.MvGvspPixelType)Enum.Parse(typeof(MyCamera.MvGvspPixelType), PixelFormatPrefix + format);
                result = m_pcDev.MV_CC_SetEnumValue_NET("PixelFormat", (uint)mvGvspPixelType) == 0;
                if (result)
                {
                    base.Config.CameraParamInfo.PixelFormat = format;
                }
            }
            catch (Exception)
            {
                LoggerHelper.Warn("不支持的像素格式：" + format);
            }
            return result;
        }

        public override string[] GetSupportedTriggerSources()
        {
            return base.GetSupportedTriggerSources();
        }

        /// <summary>
        /// Maps the device's TriggerSource code to a name: codes 0 to 3 are Line0 to Line3, 4 is
        /// Counter and 7 is Software. Any other code, a failed read or a missing handle gives an
        /// empty string.
        /// </summary>
        public override string GetTriggerSource()
        {
            string result = string.Empty;
            if (null == m_pcDev)
            {
                return result;
            }

            MyCamera.MVCC_ENUMVALUE stEnumValue = default;
            if (m_pcDev.MV_CC_GetEnumValue_NET("TriggerSource", ref stEnumValue) == 0)
            {
                switch (stEnumValue.nCurValue)
                {
                    case 0u:
                        result = "Line0";
                        break;
                    case 1u:
                        result = "Line1";
                        break;
                    case 2u:
                        result = "Line2";
                        break;
                    case 3u:
                        result = "Line3";
                        break;
                    case 4u:
                        result = "Counter";
                        break;
                    case 7u:
                        result = "Software";
                        break;
                }
            }
            return result;
        }

        /// <summary>
        /// Uses the reverse of the GetTriggerSource mapping. The node is read first only to confirm
        /// it is accessible, and Config is updated only after a successful write.
        /// </summary>
        public override bool SetTriggerSource(string triggerSource)
        {
            if (null == m_pcDev)
            {
                return false;
            }
            bool result = false;
            MyCamera.MVCC_ENUMVALUE stEnumValue = default;
            if (m_pcDev.MV_CC_GetEnumValue_NET("TriggerSource", ref stEnumValue) == 0)
            {
                // A name not listed below leaves the value at 0, which is the code written for
                // Line0.
                uint value = 0u;
                switch (triggerSource)
                {
                    case "Line0":
                        value = 0u;
                        break;
                    case "Line1":
                        value = 1u;
                        break;
                    case "Line2":
                        value = 2u;
                        break;
                    case "Line3":
                        value = 3u;
                        break;
                    case "Counter":
                        value = 4u;
                        break;
                    case "Software":
                        value = 7u;
                        break;
                }
                result = m_pcDev.MV_CC_SetEnumValue_NET("TriggerSource", value) == 0;
                if (result)
                {
                    base.Config.TriggerInfo.TriggerSource = triggerSource;
                }
            }
            return result;
        }

        /// <summary>
        /// Reports trigger mode as on when TriggerMode equals 1. If the node cannot be read, the
        /// method returns true, not false.
        /// </summary>
        public override bool IsTriggerMode()
        {
            if (null == m_pcDev)
            {
                return false;
            }
            bool result = true;
            MyCamera.MVCC_ENUMVALUE stEnumValue = default;
            if (m_pcDev.MV_CC_GetEnumValue_NET("TriggerMode", ref stEnumValue) == 0)
            {
                result = stEnumValue.nCurValue == 1;
            }
            return result;
        }

        /// <summary>
        /// The node is read first only to confirm it exists. On maps to 1 and off to 0.
        /// </summary>
        public override bool SetTriggerMode(bool on)
        {
            if (null == m_pcDev)
            {
                return false;
            }
            bool result = false;
            MyCamera.MVCC_ENUMVALUE stEnumValue = default;
            if (m_pcDev.MV_CC_GetEnumValue_NET("TriggerMode", ref stEnumValue) == 0)
            {
                result = m_pcDev.MV_CC_SetEnumValue_NET("TriggerMode", (uint)(on ? 1 : 0)) == 0;
            }
            return result;
        }

        /// <summary>
        /// Requires grabbing to be running. It returns true when the software-trigger command is
        /// accepted; the frame itself still arrives through OnImageGrabbed and must be collected
        /// with FetchImage.
        /// </summary>
        public override bool SoftTrigger()
        {
            if (null == m_pcDev)
            {
                return false;
            }
            if (!base.Started)
            {
                return false;
            }
            try
            {
                // The event is cleared before triggering, so a frame already signalled earlier
                // cannot satisfy the FetchImage meant for this trigger.
                m_pcImgEvent.Reset();
                if (m_pcDev.MV_CC_SetCommandValue_NET("TriggerSoftware") == 0)
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                LoggerHelper.Error(ex.Message, null);
                return false;
            }
            return false;
        }

        /// <summary>
        /// The device value is a float and is truncated to an int here, so 12.7 becomes 12.
        /// </summary>
        public override int GetTriggerDelay()
        {
            int result = 0;
            if (null == m_pcDev)
            {
                return result;
            }
            MyCamera.MVCC_FLOATVALUE stEnumValue = default;
            if (m_pcDev.MV_CC_GetFloatValue_NET("TriggerDelay", ref stEnumValue) == 0)
            {
                result = (int)stEnumValue.fCurValue;
            }
            return result;
        }

        /// <summary>
        /// Clamps the request to the device's limits before writing, so 5 with a minimum of 10
        /// writes 10. Config stores the clamped value actually written.
        /// </summary>
        public override bool SetTriggerDelay(int triggerDelay)
        {
            if (null == m_pcDev)
            {
                return false;
            }
            bool result = false;
            MyCamera.MVCC_FLOATVALUE stEnumValue = default;
            if (m_pcDev.MV_CC_GetFloatValue_NET("TriggerDelay", ref stEnumValue) == 0)
            {
                float value = triggerDelay;
                if (value < stEnumValue.fMin)
                {
                    value = stEnumValue.fMin;
                }
                if (value > stEnumValue.fMax)
                {
                    value = stEnumValue.fMax;
                }
                result = m_pcDev.MV_CC_SetFloatValue_NET("TriggerDelay", value) == 0;
                if (result)
                {
                    base.Config.TriggerInfo.TriggerDelayInUs = (int)value;
                }
            }
            return result;
        }

        /// <summary>
        /// Truncates the float exposure to an int. It returns 0 without a handle or when the read
        /// fails.
        /// </summary>
        public override int GetExposure()
        {
            int result = 0;
            if (null == m_pcDev)
            {
                return result;
            }
            MyCamera.MVCC_FLOATVALUE stEnumValue = default;
            if (m_pcDev.MV_CC_GetFloatValue_NET("ExposureTime", ref stEnumValue) == 0)
            {
                result = (int)stEnumValue.fCurValue;
            }
            return result;
        }

        /// <summary>
        /// Works like SetTriggerDelay: the value is clamped to the ExposureTime limits and the
        /// clamped value goes into Config.ExposureInUs.
        /// </summary>
        public override bool SetExposure(int expoValue)
        {
            if (null == m_pcDev)
            {
                return false;
            }
            bool result = false;
            MyCamera.MVCC_FLOATVALUE stEnumValue = default;
            if (m_pcDev.MV_CC_GetFloatValue_NET("ExposureTime", ref stEnumValue) == 0)
            {
                float value = expoValue;
                if (value < stEnumValue.fMin)
                {
                    value = stEnumValue.fMin;
                }
                if (value > stEnumValue.fMax)
                {
                    value = stEnumValue.fMax;
                }
                result = m_pcDev.MV_CC_SetFloatValue_NET("ExposureTime", value) == 0;
                if (result)
                {
                    base.Config.CameraParamInfo.ExposureInUs = (int)value;
                }
            }
            return result;
        }

        public override float GetGain()
        {
            float result = 0.0f;
            if (null == m_pcDev)
            {
                return result;
            }
            MyCamera.MVCC_FLOATVALUE stEnumValue = default;
            if (m_pcDev.MV_CC_GetFloatValue_NET("Gain", ref stEnumValue) == 0)
            {
                result = stEnumValue.fCurValue;
            }
            return result;
        }

        /// <summary>
        /// Turns automatic gain off first, because a manual gain value is only written once
        /// GainAuto is off. If that write fails, nothing else happens and the result is false.
        /// </summary>
        public override bool SetGain(float gainValue)
        {
            if (null == m_pcDev)
            {
                return false;
            }
            bool result = false;
            if (m_pcDev.MV_CC_SetEnumValue_NET("GainAuto", 0u) == 0)
            {
                MyCamera.MVCC_FLOATVALUE stEnumValue = default;
                if (m_pcDev.MV_CC_GetFloatValue_NET("Gain", ref stEnumValue) == 0)
                {
                    // The requested gain is clamped to the device range, so 30 with a maximum of
                    // 20 writes 20. Config stores the clamped value.
                    float value = gainValue;
                    if (value < stEnumValue.fMin)
                    {
                        value = stEnumValue.fMin;
                    }
                    if (value > stEnumValue.fMax)
                    {
                        value = stEnumValue.fMax;
                    }
                    result = m_pcDev.MV_CC_SetFloatValue_NET("Gain", value) == 0;
                    if (result)
                    {
                        base.Config.CameraParamInfo.Gain = value;
                    }
                }
            }
            return result;
        }

        public override float GetGamma()
        {
            float result = 0.0f;
            if (null == m_pcDev)
            {
                return result;
            }
            MyCamera.MVCC_FLOATVALUE stEnumValue = default;
            if (m_pcDev.MV_CC_GetFloatValue_NET("Gamma", ref stEnumValue) == 0)
            {
                result = stEnumValue.fCurValue;
            }
            return result;
        }

        /// <summary>
        /// Gamma correction is enabled before the value is written. The clamped value is stored
        /// only in the first entry of Config's Gamma array.
        /// </summary>
        public override bool SetGamma(float gammaValue)
        {
            if (null == m_pcDev)
            {
                return false;
            }
            bool result = false;
            if (m_pcDev.MV_CC_SetBoolValue_NET("GammaEnable", true) == 0)
            {
                MyCamera.MVCC_FLOATVALUE stEnumValue = default;
                if (m_pcDev.MV_CC_GetFloatValue_NET("Gamma", ref stEnumValue) == 0)
                {
                    float value = gammaValue;
                    if (value < stEnumValue.fMin)
                    {
                        value = stEnumValue.fMin;
                    }
                    if (value > stEnumValue.fMax)
                    {
                        value = stEnumValue.fMax;
                    }
                    result = m_pcDev.MV_CC_SetFloatValue_NET("Gamma", value) == 0;
                    if (result)
                    {
                        base.Config.CameraParamInfo.Gamma[0] = value;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// A fixed list that matches the three names GetWhiteBalanceType can return.
        /// </summary>
        public override string[] GetSupportedWhiteBalanceType()
        {
            return new string[3] { "None", "Continuous", "Once" };
        }

        /// <summary>
        /// Maps BalanceWhiteAuto codes 0, 1 and 2 to None, Continuous and Once. Any other code, a
        /// failed read or no handle gives "None".
        /// </summary>
        public override string GetWhiteBalanceType()
        {
            string result = "None";
            if (null == m_pcDev)
            {
                return result;
            }
            MyCamera.MVCC_ENUMVALUE stEnumValue = default;
            if (m_pcDev.MV_CC_GetEnumValue_NET("BalanceWhiteAuto", ref stEnumValue) == 0)
            {
                switch (stEnumValue.nCurValue)
                {
                    case 0u:
                        result = "None";
                        break;
                    case 1u:
                        result = "Continuous";
                        break;
                    case 2u:
                        result = "Once";
                        break;
                    default:
                        result = "None";
                        break;
                }
            }
            return result;
        }

        /// <summary>
        /// Off is accepted as another name for None. A name not handled below leaves the value at
        /// its default of 0, so None is written. Config stores the string as passed in.
        /// </summary>
        public override bool SetWhiteBalanceType(string type)
        {
            if (null == m_pcDev)
            {
                return false;
            }
            MyCamera.MVCC_ENUMVALUE stEnumValue = default;
            switch (type)
            {
                case "None":
                case "Off":
                    stEnumValue.nCurValue = 0u;
                    break;
                case "Continuous":
                    stEnumValue.nCurValue = 1u;
                    break;
                case "Once":
                    stEnumValue.nCurValue = 2u;
                    break;
            }
            bool result = m_pcDev.MV_CC_SetEnumValue_NET("BalanceWhiteAuto", stEnumValue.nCurValue) == 0;

            if (result)
            {
                base.Config.CameraParamInfo.WhiteBalanceType = type;
            }

            return result;
        }

        /// <summary>
        /// Returns a gain per channel on a 0 to 10 scale by mapping each integer BalanceRatio from
        /// its [min, max] range. For example, min 0, max 4000 and current 1000 give 2.5. A channel
        /// whose read fails keeps 1.
        /// </summary>
        public override float[] GetWhiteBalance()
        {
            float[] whiteBalance = new float[3] { 1f, 1f, 1f };
            if (null == m_pcDev)
            {
                return whiteBalance;
            }
            MyCamera.MVCC_INTVALUE stEnumValue = default;
            string[] channels = new string[3] { "Red", "Green", "Blue" };
            for (int i = 0; i < channels.Length; i++)
            {
                // The selector is set to the loop index, 0, 1 and 2 in the order of the channels
                // array, before that channel's ratio is read.
                if (0 == m_pcDev.MV_CC_SetEnumValue_NET("BalanceRatioSelector", (uint)i) &&
                    0 == m_pcDev.MV_CC_GetIntValue_NET("BalanceRatio", ref stEnumValue))
                {
                    uint max = stEnumValue.nMax;
                    uint min = stEnumValue.nMin;
                    uint k = max - min;
                    float p = (float)(stEnumValue.nCurValue - min) / k;
                    whiteBalance[i] = 10f * p;
                }
            }
            return whiteBalance;
        }

        /// <summary>
        /// Only writes while automatic white balance is Continuous or Once; with None it returns
        /// false at once. It needs at least three values, and it uses the inverse of
        /// GetWhiteBalance's mapping.
        /// </summary>
        public override bool SetWhiteBalance(float[] whiteBalance)
        {
            if (null == m_pcDev)
            {
                return false;
            }
            bool result = false;
            string type = GetWhiteBalanceType();
            if (type == "Off" || type == "None")
            {
                return result;
            }
            string[] channels = new string[3] { "Red", "Green", "Blue" };
            if (whiteBalance != null && whiteBalance.Length >= channels.Length)
            {
                MyCamera.MVCC_INTVALUE stEnumValue = default;
                result = true;
                for (int i = 0; i < channels.Length; i++)
                {
                    if (0 == m_pcDev.MV_CC_SetEnumValue_NET("BalanceRatioSelector", (uint)i) &&
                        0 == m_pcDev.MV_CC_GetIntValue_NET("BalanceRatio", ref stEnumValue))
                    {
                        // The inverse mapping: 2.5 becomes 0.25, and with min 0 and max 4000 that
                        // writes 1000. The float-to-uint cast truncates any fraction.
                        float f = whiteBalance[i] / 10f;
                        uint max = stEnumValue.nMax;
                        uint min = stEnumValue.nMin;
                        uint k = max - min;
                        uint v = (uint)((f * k) + min);
                        result &= m_pcDev.MV_CC_SetIntValue_NET("BalanceRatio", v) == 0;
                    }
                    else
                    {
                        result = false;
                    }
                }
                // The values are copied into Config whenever the array has at least three entries,
                // even if some device writes failed.
                Array.Copy(whiteBalance, base.Config.CameraParamInfo.WhiteBalance, 3);
            }
            // True only when the ratios of all three channels were written.
            return result;
        }

        /// <summary>
        /// Builds the rectangle from OffsetX, OffsetY, Width and Height. Any value whose read fails
        /// stays 0.
        /// </summary>
        public override Rectangle GetROI()
        {
            int x = 0, y = 0, w = 0, h = 0;
            if (null == m_pcDev)
            {
                return new Rectangle(x, y, w, h);
            }
            MyCamera.MVCC_INTVALUE param = default;
            if (m_pcDev.MV_CC_GetIntValue_NET("OffsetX", ref param) == 0)
            {
                x = (int)param.nCurValue;
            }

            if (m_pcDev.MV_CC_GetIntValue_NET("OffsetY", ref param) == 0)
            {
                y = (int)param.nCurValue;
            }

            if (m_pcDev.MV_CC_GetIntValue_NET("Width", ref param) == 0)
            {
                w = (int)param.nCurValue;
            }

            if (m_pcDev.MV_CC_GetIntValue_NET("Height", ref param) == 0)
            {
                h = (int)param.nCurValue;
            }

            return new Rectangle(x, y, w, h);
        }

        /// <summary>
        /// Changes the ROI with grabbing paused, restarting it afterwards if it was running. The
        /// ref arguments come back holding the values the method settled on, and the method returns
        /// true whenever a handle exists. base.Width and base.Height follow those values, which
        /// OnImageGrabbed checks frames against.
        /// </summary>
        public override bool SetROI(ref int offsetX, ref int offsetY, ref int width, ref int height)
        {
            if (null == m_pcDev)
            {
                return false;
            }
            bool started = base.Started;
            if (base.Started)
            {
                Stop();
            }

            MyCamera.MVCC_INTVALUE param = default;
            // A width or height of zero or less asks for the full sensor. Offsets go to their
            // minimum and the sizes to the maximum read after that.
            if ((width <= 0) || (height <= 0))
            {
                // The offsets are reset before the sizes are read, since the largest allowed size
                // the device reports can depend on the current offset.
                if (0 == m_pcDev.MV_CC_GetIntValue_NET("OffsetX", ref param))
                {
                    if (0 == m_pcDev.MV_CC_SetIntValue_NET("OffsetX", param.nMin))
                    {
                        offsetX = (int)param.nMin;
                    }
                }
                if (0 == m_pcDev.MV_CC_GetIntValue_NET("OffsetY", ref param))
                {
                    if (0 == m_pcDev.MV_CC_SetIntValue_NET("OffsetY", param.nMin))
                    {
                        offsetY = (int)param.nMin;
                    }
                }
                if (0 == m_pcDev.MV_CC_GetIntValue_NET("Width", ref param))
                {
                    if (0 == m_pcDev.MV_CC_SetIntValue_NET("Width", param.nMax))
                    {
                        width = (int)param.nMax;
                    }
                }
                if (0 == m_pcDev.MV_CC_GetIntValue_NET("Height", ref param))
                {
                    if (0 == m_pcDev.MV_CC_SetIntValue_NET("Height", param.nMax))
                    {
                        height = (int)param.nMax;
                    }
                }
            }
            else
            {
                // For an explicit ROI, the sizes are written before the offsets, so that a smaller
                // size can widen the range allowed for the offsets read afterwards.
                if (0 == m_pcDev.MV_CC_GetIntValue_NET("Width", ref param))
                {
                    // Values below the minimum or above the maximum are clamped. Values inside the
                    // range are rounded down to a multiple of the increment, so 1001 with an
                    // increment of 8 becomes 1000. Clamped values are not rounded.
                    if (width < param.nMin)
                    {
                        width = (int)param.nMin;
                    }
                    else if (width > param.nMax)
                    {
                        width = (int)param.nMax;
                    }
                    else
                    {
                        int temp = (int)param.nInc;
                        // An increment below 1 is treated as 1 so the division cannot be by zero.
                        if (temp < 1)
                        {
                            temp = 1;
                        }
                        width = width / temp * temp;
                    }
                    // The return code is not checked, so the ref value can differ from the
                    // device's if the write is refused.
                    m_pcDev.MV_CC_SetIntValue_NET("Width", (uint)width);
                }

                if (0 == m_pcDev.MV_CC_GetIntValue_NET("Height", ref param))
                {
                    if (height < param.nMin)
                    {
                        height = (int)param.nMin;
                    }
                    else if (height > param.nMax)
                    {
                        height = (int)param.nMax;
                    }
                    else
                    {
                        int temp = (int)param.nInc;
                        if (temp < 1)
                        {
                            temp = 1;
                        }
                        height = height / temp * temp;
                    }
                    m_pcDev.MV_CC_SetIntValue_NET("Height", (uint)height);
                }

                if (0 == m_pcDev.MV_CC_GetIntValue_NET("OffsetX", ref param))
                {
                    if (offsetX < param.nMin)
                    {
                        offsetX = (int)param.nMin;
                    }
                    else if (offsetX > param.nMax)
                    {
                        offsetX = (int)param.nMax;
                    }
                    else
                    {
                        int temp = (int)param.nInc;
                        if (temp < 1)
                        {
                            temp = 1;
                        }
                        offsetX = offsetX / temp * temp;
                    }
                    m_pcDev.MV_CC_SetIntValue_NET("OffsetX", (uint)offsetX);
                }

                if (0 == m_pcDev.MV_CC_GetIntValue_NET("OffsetY", ref param))
                {
                    if (offsetY < param.nMin)
                    {
                        offsetY = (int)param.nMin;
                    }
                    else if (offsetY > param.nMax)
                    {
                        offsetY = (int)param.nMax;
                    }
                    else
                    {
                        int temp = (int)param.nInc;
                        if (temp < 1)
                        {
                            temp = 1;
                        }
                        offsetY = offsetY / temp * temp;
                    }
                    m_pcDev.MV_CC_SetIntValue_NET("OffsetY", (uint)offsetY);
                }
            }
            // Grabbing restarts before base.Width and base.Height are updated.
            if (started)
            {
                Start();
            }
            // These become the sizes the frame callback expects and that FetchImage creates
            // bitmaps with.
            base.Width = (uint)width;
            base.Height = (uint)height;

            base.Config.CameraParamInfo.ROI.X = offsetX;
            base.Config.CameraParamInfo.ROI.Y = offsetY;
            base.Config.CameraParamInfo.ROI.Width = width;
            base.Config.CameraParamInfo.ROI.Height = height;
            return true;
        }

        /// <summary>
        /// Reads the float DigitalShift node and truncates it to an int.
        /// </summary>
        public override int GetDigitalShift()
        {
            int result = 0;
            if (null == m_pcDev)
            {
                return result;
            }
            MyCamera.MVCC_FLOATVALUE stEnumValue = default;
            if (0 == m_pcDev.MV_CC_GetFloatValue_NET("DigitalShift", ref stEnumValue))
            {
                result = (int)stEnumValue.fCurValue;
            }
            return result;
        }

        /// <summary>
        /// Clamps to the DigitalShift limits like the other float setters and stores the clamped
        /// value in Config.
        /// </summary>
        public override bool SetDigitalShift(int shiftValue)
        {
            if (null == m_pcDev)
            {
                return false;
            }
            bool result = false;
            MyCamera.MVCC_FLOATVALUE stEnumValue = default;
            if (0 == m_pcDev.MV_CC_GetFloatValue_NET("DigitalShift", ref stEnumValue))
            {
                float value = shiftValue;
                if (value < stEnumValue.fMin)
                {
                    value = stEnumValue.fMin;
                }
                if (value > stEnumValue.fMax)
                {
                    value = stEnumValue.fMax;
                }
                result = m_pcDev.MV_CC_SetFloatValue_NET("DigitalShift", value) == 0;
                if (result)
                {
                    base.Config.CameraParamInfo.DigitalShift = (int)value;
                }
            }
            return result;
        }

        /// <summary>
        /// Waits up to the timeout for a frame from OnImageGrabbed and returns it as a new Bitmap,
        /// which the caller owns and must dispose. It fails with a message when not started, when
        /// the size is not positive, on timeout, or on any exception.
        /// </summary>
        public override OperationResult<Bitmap> FetchImage(uint nFetchTimeOutMS)
        {
            OperationResult<Bitmap> result = new OperationResult<Bitmap>
            {
                Success = false,
            };
            try
            {
                Bitmap bitmap = null;
                bool success = true;
                if (!base.Started)
                {
                    result.Success = false;
                    result.Message = "相机没有启动";
                    return result;
                }

                if (base.Width <= 0 || base.Height <= 0)
                {
                    result.Success = false;
                    result.Message = string.Format("相机分辨率设置不正确：Width={0}，Height={1}", base.Width, base.Height);
                    return result;
                }
                // The uint timeout is cast to int, so uint.MaxValue becomes -1, which WaitOne
                // treats as waiting without limit.
                if (m_pcImgEvent.WaitOne((int)nFetchTimeOutMS))
                {
                    if (null != bitmap)
                    {
                        if (bitmap.Width != base.Width || bitmap.Height != base.Height || bitmap.PixelFormat != m_pcCurFmt)
                        {
                            bitmap.Dispose();
                            bitmap = null;
                        }
                    }
                    if (null == bitmap)
                    {
                        // The bitmap uses the format of the latest frame, so its locked stride
                        // (padded to 4 bytes) matches the padded rows the callback wrote.
                        bitmap = new Bitmap((int)base.Width, (int)base.Height, m_pcCurFmt);
                        if (PixelFormat.Format8bppIndexed == bitmap.PixelFormat)
                        {
                            // An 8-bit indexed bitmap is given a gray ramp, entry i as (i, i, i),
                            // so each byte value shows as that gray level.
                            ColorPalette palette = bitmap.Palette;
                            for (int i = 0; i < palette.Entries.Length; i++)
                            {
                                palette.Entries[i] = Color.FromArgb(i, i, i);
                            }
                            bitmap.Palette = palette;
                        }
                    }

                    // The bits are locked before the buffer lock is taken, so the callback is held
                    // up only for the swap and copy.
                    BitmapData data = bitmap.LockBits(new Rectangle(0, 0, bitmap.Width, bitmap.Height), ImageLockMode.ReadWrite, bitmap.PixelFormat);
                    lock (m_pcLockerForBmp)
                    {
                        // The newest frame moves into m_pcCurBmpTmp1, which the callback never
                        // writes, and the older buffer goes back into m_pcCurBmp. If no new frame
                        // arrived since the last fetch, this returns an older frame.
                        nint ptemp = m_pcCurBmp;
                        m_pcCurBmp = m_pcCurBmpTmp1;
                        m_pcCurBmpTmp1 = ptemp;
                        // The copy runs inside the lock, so a reallocation cannot free the buffer
                        // being read, and it reads no more than the buffers hold.
                        memcpy(data.Scan0, m_pcCurBmpTmp1, (uint)Math.Min(data.Stride * data.Height, CurBmpLen));
                    }
                    bitmap.UnlockBits(data);

                    // Flipping is applied to the finished bitmap, and FlipBmp may replace it
                    // through the ref argument.
                    if (base.Config.CameraParamInfo.FlipH || base.Config.CameraParamInfo.FlipV)
                    {
                        PictureFormatTransform.Instance.FlipBmp(ref bitmap, base.Config.CameraParamInfo.FlipH, base.Config.CameraParamInfo.FlipV);
                    }
                }
                else
                {
                    result.Success = false;
                    result.Message = string.Format("取图超时{0}ms", nFetchTimeOutMS);
                    return result;
                }
                result.Data = bitmap;
                result.Success = success;
                return result;
            }
            catch (Exception ex)
            {
                result.Success = false;
                result.Message = "取图出错:" + ex.Message;
                LoggerHelper.Error("HikVisionCamera " + base.Id + " FetchImage Error", ex);
                return result;
            }
        }

        /// <summary>
        /// Runs on the SDK's callback thread for every frame. It converts the frame into
        /// m_pcCurBmpTmp using a stride padded to 4 bytes, publishes it by swapping with m_pcCurBmp
        /// under the lock, and sets the event. Frames of the wrong size or an unsupported format
        /// are dropped without signalling.
        /// </summary>
        private void OnImageGrabbed(nint pData, ref MyCamera.MV_FRAME_OUT_INFO pFrameInfo, nint pUser)
        {
            // This check keeps frames sized for an old ROI from being written into buffers sized
            // for the current one.
            if (pFrameInfo.nWidth != base.Width || pFrameInfo.nHeight != base.Height)
            {
                LoggerHelper.Debug(string.Format("帧中图像大小({0},{1})和所设图像大小({2},{3})不符.", pFrameInfo.nWidth, pFrameInfo.nHeight, base.Width, base.Height));
                return;
            }
            // 8-bit indexed is the default. The branches below change it for 16-bit and colour
            // output.
            m_pcCurFmt = PixelFormat.Format8bppIndexed;
            if (pFrameInfo.enPixelType == MyCamera.MvGvspPixelType.PixelType_Gvsp_Mono8)
            {
                // Rows are padded to a multiple of 4 bytes, so width 1001 gives a stride of 1004.
                int dwSscans = (((int)base.Width + 3) >> 2) << 2;
                // Buffers are reallocated only when the required size differs from CurBmpLen, so
                // an unchanged format and size reuses them for every frame.
                if ((long)dwSscans * (long)base.Height != CurBmpLen)
                {
                    // All three buffers are freed and reallocated together under the lock, so
                    // FetchImage can never copy from a freed pointer. The new buffers hold no
                    // frame until the callback writes one.
                    lock (m_pcLockerForBmp)
                    {
                        if (IntPtr.Zero != m_pcCurBmp)
                        {
                            Marshal.FreeHGlobal(m_pcCurBmp);
                            Marshal.FreeHGlobal(m_pcCurBmpTmp);
                            Marshal.FreeHGlobal(m_pcCurBmpTmp1);
                        }
                        CurBmpLen = dwSscans * (int)base.Height;
                        m_pcCurBmp = Marshal.AllocHGlobal(CurBmpLen);
                        m_pcCurBmpTmp = Marshal.AllocHGlobal(CurBmpLen);
                        m_pcCurBmpTmp1 = Marshal.AllocHGlobal(CurBmpLen);
                    }
                }
                CopyRows(m_pcCurBmpTmp, dwSscans, pData, (int)base.Width, (int)base.Height);
            }
            else if (pFrameInfo.enPixelType == MyCamera.MvGvspPixelType.PixelType_Gvsp_Mono16 || pFrameInfo.enPixelType == MyCamera.MvGvspPixelType.PixelType_Gvsp_Mono12 || pFrameInfo.enPixelType == MyCamera.MvGvspPixelType.PixelType_Gvsp_Mono10)
            {
                m_pcCurFmt = PixelFormat.Format16bppGrayScale;
                // Two bytes per pixel, padded to 4 bytes: width 1001 gives 2002 bytes, padded to
                // 2004.
                int dwSscans = (((int)base.Width * 2) + 3) >> 2 << 2;
                if ((long)dwSscans * (long)base.Height != CurBmpLen)
                {
                    lock (m_pcLockerForBmp)
                    {
                        if (IntPtr.Zero != m_pcCurBmp)
                        {
                            Marshal.FreeHGlobal(m_pcCurBmp);
                            Marshal.FreeHGlobal(m_pcCurBmpTmp);
                            Marshal.FreeHGlobal(m_pcCurBmpTmp1);
                        }
                        CurBmpLen = dwSscans * (int)base.Height;
                        m_pcCurBmp = Marshal.AllocHGlobal(CurBmpLen);
                        m_pcCurBmpTmp = Marshal.AllocHGlobal(CurBmpLen);
                        m_pcCurBmpTmp1 = Marshal.AllocHGlobal(CurBmpLen);
                    }
                }

                CopyRows(m_pcCurBmpTmp, dwSscans, pData, (int)base.Width * 2, (int)base.Height);
                //像素格式
                if (pFrameInfo.enPixelType == MyCamera.MvGvspPixelType.PixelType_Gvsp_Mono10)
                {
                    // The 10-bit and 12-bit samples are rescaled in place to the 16-bit range.
                    // Mono16 needs no conversion.
                    PictureFormatTransform.Instance.Gray10_To_Gray16(m_pcCurBmpTmp, dwSscans, (int)base.Width, (int)base.Height);
                }
                else if (pFrameInfo.enPixelType == MyCamera.MvGvspPixelType.PixelType_Gvsp_Mono12)
                {
                    PictureFormatTransform.Instance.Gray12_To_Gray16(m_pcCurBmpTmp, dwSscans, (int)base.Width, (int)base.Height);
                }
            }
            else if (pFrameInfo.enPixelType == MyCamera.MvGvspPixelType.PixelType_Gvsp_BayerGR10 || pFrameInfo.enPixelType == MyCamera.MvGvspPixelType.PixelType_Gvsp_BayerRG10 || pFrameInfo.enPixelType == MyCamera.MvGvspPixelType.PixelType_Gvsp_BayerGB10 || pFrameInfo.enPixelType == MyCamera.MvGvspPixelType.PixelType_Gvsp_BayerBG10 || pFrameInfo.enPixelType == MyCamera.MvGvspPixelType.PixelType_Gvsp_BayerGR16 || pFrameInfo.enPixelType == MyCamera.MvGvspPixelType.PixelType_Gvsp_BayerRG16 || pFrameInfo.enPixelType == MyCamera.MvGvspPixelType.PixelType_Gvsp_BayerGB16 || pFrameInfo.enPixelType == MyCamera.MvGvspPixelType.PixelType_Gvsp_BayerBG16 || pFrameInfo.enPixelType == MyCamera.MvGvspPixelType.PixelType_Gvsp_BayerGR12 || pFrameInfo.enPixelType == MyCamera.MvGvspPixelType.PixelType_Gvsp_BayerRG12 || pFrameInfo.enPixelType == MyCamera.MvGvspPixelType.PixelType_Gvsp_BayerGB12 || pFrameInfo.enPixelType == MyCamera.MvGvspPixelType.PixelType_Gvsp_BayerBG12)
            {
                // Bayer data deeper than 8 bits is not demosaiced. It is stored as 16-bit
                // grayscale and rescaled in the same way as the mono formats.
                m_pcCurFmt = PixelFormat.Format16bppGrayScale;
                int dwSscans = (((int)base.Width * 2) + 3) >> 2 << 2;
                if ((long)dwSscans * (long)base.Height != CurBmpLen)
                {
                    lock (m_pcLockerForBmp)
                    {
                        if (IntPtr.Zero != m_pcCurBmp)
                        {
                            Marshal.FreeHGlobal(m_pcCurBmp);
                            Marshal.FreeHGlobal(m_pcCurBmpTmp);
                            Marshal.FreeHGlobal(m_pcCurBmpTmp1);
                        }
                        CurBmpLen = dwSscans * (int)base.Height;
                        m_pcCurBmp = Marshal.AllocHGlobal(CurBmpLen);
                        m_pcCurBmpTmp = Marshal.AllocHGlobal(CurBmpLen);
                        m_pcCurBmpTmp1 = Marshal.AllocHGlobal(CurBmpLen);
                    }
                }
                CopyRows(m_pcCurBmpTmp, dwSscans, pData, (int)base.Width * 2, (int)base.Height);
                //像素格式
                if (pFrameInfo.enPixelType == MyCamera.MvGvspPixelType.PixelType_Gvsp_BayerGR10 || pFrameInfo.enPixelType == MyCamera.MvGvspPixelType.PixelType_Gvsp_BayerRG10 || pFrameInfo.enPixelType == MyCamera.MvGvspPixelType.PixelType_Gvsp_BayerGB10 || pFrameInfo.enPixelType == MyCamera.MvGvspPixelType.PixelType_Gvsp_BayerBG10)
                {
                    PictureFormatTransform.Instance.Gray10_To_Gray16(m_pcCurBmpTmp, dwSscans, (int)base.Width, (int)base.Height);
                }
                else if (pFrameInfo.enPixelType == MyCamera.MvGvspPixelType.PixelType_Gvsp_BayerGR12 || pFrameInfo.enPixelType == MyCamera.MvGvspPixelType.PixelType_Gvsp_BayerRG12 || pFrameInfo.enPixelType == MyCamera.MvGvspPixelType.PixelType_Gvsp_BayerGB12 || pFrameInfo.enPixelType == MyCamera.MvGvspPixelType.PixelType_Gvsp_BayerBG12)
                {
                    PictureFormatTransform.Instance.Gray12_To_Gray16(m_pcCurBmpTmp, dwSscans, (int)base.Width, (int)base.Height);
                }
            }
            else
            {
                // All other formats produce 24-bit BGR, three bytes per pixel with the row padded
                // to 4 bytes. For example, width 1001 gives 3003 bytes, padded to 3004. When
                // ApplyBayer2Gray is set, the Bayer output is 8-bit indexed instead.
                m_pcCurFmt = PixelFormat.Format24bppRgb;
                int lSscans = (((int)base.Width * 3) + 3) >> 2 << 2;
                if (base.Config.Bayer2GrayConfig.ApplyBayer2Gray && pFrameInfo.enPixelType != MyCamera.MvGvspPixelType.PixelType_Gvsp_RGB8_Packed && pFrameInfo.enPixelType != MyCamera.MvGvspPixelType.PixelType_Gvsp_BGR8_Packed && pFrameInfo.enPixelType != MyCamera.MvGvspPixelType.PixelType_Gvsp_YUV422_YUYV_Packed)
                {
                    m_pcCurFmt = PixelFormat.Format8bppIndexed;
                    lSscans = (((int)base.Width) + 3) >> 2 << 2;
                }
                if ((long)lSscans * (long)base.Height != CurBmpLen)
                {
                    lock (m_pcLockerForBmp)
                    {
                        if (IntPtr.Zero != m_pcCurBmp)
                        {
                            Marshal.FreeHGlobal(m_pcCurBmp);
                            Marshal.FreeHGlobal(m_pcCurBmpTmp);
                            Marshal.FreeHGlobal(m_pcCurBmpTmp1);
                        }
                        CurBmpLen = lSscans * (int)base.Height;
                        m_pcCurBmp = Marshal.AllocHGlobal(CurBmpLen);
                        m_pcCurBmpTmp = Marshal.AllocHGlobal(CurBmpLen);
                        m_pcCurBmpTmp1 = Marshal.AllocHGlobal(CurBmpLen);
                    }
                }
                switch (pFrameInfo.enPixelType)
                {
                    case MyCamera.MvGvspPixelType.PixelType_Gvsp_RGB8_Packed:
                        CopyRows(m_pcCurBmpTmp, lSscans, pData, (int)base.Width * 3, (int)base.Height);
                        // The data is copied row by row and then its red and blue bytes are
                        // swapped, because Format24bppRgb stores pixels in B, G, R order in
                        // memory.
                        PictureFormatTransform.Instance.Exg_RB(m_pcCurBmpTmp, (int)base.Width, (int)base.Height);
                        break;
                    case MyCamera.MvGvspPixelType.PixelType_Gvsp_BGR8_Packed:
                        CopyRows(m_pcCurBmpTmp, lSscans, pData, (int)base.Width * 3, (int)base.Height);
                        break;
                    case MyCamera.MvGvspPixelType.PixelType_Gvsp_BayerGR8:
                        {
                            // With ApplyBayer2Gray set, the chosen R, G and B channels are mixed
                            // into 8-bit gray, averaged when the mix type is Average. Otherwise
                            // the frame is demosaiced to 24-bit colour using the gamma and
                            // white-balance values stored in Config.
                            if (base.Config.Bayer2GrayConfig.ApplyBayer2Gray)
                            {
                                PictureFormatTransform.Instance.BayerToGrayExt(PictureFormatTransform.BayerType.BAYER_GRBG,
                                pData, (int)base.Width, m_pcCurBmpTmp, lSscans, (int)base.Width, (int)base.Height, base.Config.Bayer2GrayConfig.UseChannelR, base.Config.Bayer2GrayConfig.UseChannelG, base.Config.Bayer2GrayConfig.UseChannelB, base.Config.Bayer2GrayConfig.Type == Bayer2GrayConfig.ChannelMixType.Average);
                            }
                            else
                            {
                                PictureFormatTransform.Instance.BayerToColor24(PictureFormatTransform.BayerType.BAYER_GRBG, false, pData, (int)base.Width, m_pcCurBmpTmp, lSscans, (int)base.Width, (int)base.Height, base.Config.CameraParamInfo.Gamma[0], base.Config.CameraParamInfo.Gamma[1], base.Config.CameraParamInfo.Gamma[2], base.Config.CameraParamInfo.WhiteBalance[0], base.Config.CameraParamInfo.WhiteBalance[1], base.Config.CameraParamInfo.WhiteBalance[2]);
                            }
                        }
                        break;
                    case MyCamera.MvGvspPixelType.PixelType_Gvsp_BayerRG8:
                        {
                            if (base.Config.Bayer2GrayConfig.ApplyBayer2Gray)
                            {
                                PictureFormatTransform.Instance.BayerToGrayExt(PictureFormatTransform.BayerType.BAYER_RGGB,
                                pData, (int)base.Width, m_pcCurBmpTmp, lSscans, (int)base.Width, (int)base.Height, base.Config.Bayer2GrayConfig.UseChannelR, base.Config.Bayer2GrayConfig.UseChannelG, base.Config.Bayer2GrayConfig.UseChannelB, base.Config.Bayer2GrayConfig.Type == Bayer2GrayConfig.ChannelMixType.Average);
                            }
                            else
                            {
                                PictureFormatTransform.Instance.BayerToColor24(PictureFormatTransform.BayerType.BAYER_RGGB, false, pData, (int)base.Width, m_pcCurBmpTmp, lSscans, (int)base.Width, (int)base.Height, base.Config.CameraParamInfo.Gamma[0], base.Config.CameraParamInfo.Gamma[1], base.Config.CameraParamInfo.Gamma[2], base.Config.CameraParamInfo.WhiteBalance[0], base.Config.CameraParamInfo.WhiteBalance[1], base.Config.CameraParamInfo.WhiteBalance[2]);
                            }
                        }
                        break;
                    case MyCamera.MvGvspPixelType.PixelType_Gvsp_BayerGB8:
                        {
                            if (base.Config.Bayer2GrayConfig.ApplyBayer2Gray)
                            {
                                PictureFormatTransform.Instance.BayerToGrayExt(PictureFormatTransform.BayerType.BAYER_GBRG,
                                pData, (int)base.Width, m_pcCurBmpTmp, lSscans, (int)base.Width, (int)base.Height, base.Config.Bayer2GrayConfig.UseChannelR, base.Config.Bayer2GrayConfig.UseChannelG, base.Config.Bayer2GrayConfig.UseChannelB, base.Config.Bayer2GrayConfig.Type == Bayer2GrayConfig.ChannelMixType.Average);
                            }
                            else
                            {
                                PictureFormatTransform.Instance.BayerToColor24(PictureFormatTransform.BayerType.BAYER_GBRG, false, pData, (int)base.Width, m_pcCurBmpTmp, lSscans, (int)base.Width, (int)base.Height, base.Config.CameraParamInfo.Gamma[0], base.Config.CameraParamInfo.Gamma[1], base.Config.CameraParamInfo.Gamma[2], base.Config.CameraParamInfo.WhiteBalance[0], base.Config.CameraParamInfo.WhiteBalance[1], base.Config.CameraParamInfo.WhiteBalance[2]);
                            }
                        }
                        break;
                    case MyCamera.MvGvspPixelType.PixelType_Gvsp_BayerBG8:
                        {
                            if (base.Config.Bayer2GrayConfig.ApplyBayer2Gray)
                            {
                                PictureFormatTransform.Instance.BayerToGrayExt(PictureFormatTransform.BayerType.BAYER_BGGR,
                                pData, (int)base.Width, m_pcCurBmpTmp, lSscans, (int)base.Width, (int)base.Height, base.Config.Bayer2GrayConfig.UseChannelR, base.Config.Bayer2GrayConfig.UseChannelG, base.Config.Bayer2GrayConfig.UseChannelB, base.Config.Bayer2GrayConfig.Type == Bayer2GrayConfig.ChannelMixType.Average);
                            }
                            else
                            {
                                PictureFormatTransform.Instance.BayerToColor24(PictureFormatTransform.BayerType.BAYER_BGGR, false, pData, (int)base.Width, m_pcCurBmpTmp, lSscans, (int)base.Width, (int)base.Height, base.Config.CameraParamInfo.Gamma[0], base.Config.CameraParamInfo.Gamma[1], base.Config.CameraParamInfo.Gamma[2], base.Config.CameraParamInfo.WhiteBalance[0], base.Config.CameraParamInfo.WhiteBalance[1], base.Config.CameraParamInfo.WhiteBalance[2]);
                            }
                        }
                        break;
                    case MyCamera.MvGvspPixelType.PixelType_Gvsp_YUV422_YUYV_Packed:
                        // YUYV data is converted straight into the buffer. Unlike the other cases,
                        // no stride is passed here.
                        PictureFormatTransform.Instance.YUV422Packed_To_DIB(PictureFormatTransform.YUV422_Type.YUV422_YUYV, pData, m_pcCurBmpTmp, (int)base.Width, (int)base.Height);
                        break;
                    default:
                        // Unsupported formats return before the publish step, so no frame is
                        // signalled and m_pcCurBmp keeps the previous one.
                        LoggerHelper.Error(string.Format("不支持的像素格式：{0}", pFrameInfo.enPixelType), null);
                        return;
                }
            }
            lock (m_pcLockerForBmp)
            {
                // Publishing is a pointer swap under the lock, so the finished frame becomes
                // m_pcCurBmp and the old one becomes the next write target.
                nint ptemp = m_pcCurBmpTmp;
                m_pcCurBmpTmp = m_pcCurBmp;
                m_pcCurBmp = ptemp;
            }
            // The event is set only after the swap, so a woken FetchImage finds the new frame in
            // m_pcCurBmp.
            m_pcImgEvent.Set();
        }

        /// <summary>
        /// Copies the SDK frame, whose rows are rowBytes long without padding, into a buffer whose rows are
        /// stride bytes apart.
        /// </summary>
        private static void CopyRows(nint dst, int stride, nint src, int rowBytes, int height)
        {
            for (int y = 0; y < height; y++)
            {
                // With Mono8 at width 1001, row y is read from byte y*1001 of the source and
                // written at byte y*1004 of the destination. The 3 padding bytes per row are left
                // unchanged.
                memcpy(dst + y * stride, src + y * rowBytes, (uint)rowBytes);
            }
        }

        /// <summary>
        /// Returns eight values as min/max pairs: indices 0 and 1 for Gain, 2 and 3 for Gamma, 4
        /// and 5 for TriggerDelay, and 6 and 7 for DigitalShift. A pair stays 0 when there is no
        /// handle or its read fails.
        /// </summary>
        public override List<float> GetParamLimit()
        {
            List<float> result = new List<float>();
            for (int i = 0; i < 8; i++)
            {
                result.Add(0);
            }

            if (null == m_pcDev)
            {
                return result;
            }
            MyCamera.MVCC_FLOATVALUE stEnumValue = default;
            //增益
            if (0 == m_pcDev.MV_CC_GetFloatValue_NET("Gain", ref stEnumValue))
            {
                result[0] = stEnumValue.fMin;
                result[1] = stEnumValue.fMax;
            }
            //伽马
            if (0 == m_pcDev.MV_CC_GetFloatValue_NET("Gamma", ref stEnumValue))
            {
                result[2] = stEnumValue.fMin;
                result[3] = stEnumValue.fMax;
            }
            //触发延时
            if (0 == m_pcDev.MV_CC_GetFloatValue_NET("TriggerDelay", ref stEnumValue))
            {
                result[4] = stEnumValue.fMin;
                result[5] = stEnumValue.fMax;
            }
            //亮度
            if (0 == m_pcDev.MV_CC_GetFloatValue_NET("DigitalShift", ref stEnumValue))
            {
                result[6] = stEnumValue.fMin;
                result[7] = stEnumValue.fMax;
            }
            return result;
        }
    }
}
#pragma warning restore CA1416 // 验证平台兼容性
