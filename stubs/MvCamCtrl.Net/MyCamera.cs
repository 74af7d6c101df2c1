// Stand-in for the HikVision MVS camera SDK's .NET wrapper (MvCamCtrl.Net.dll, class MvCamCtrl.NET.MyCamera):
// only the constants, structs, pixel types and calls the HikVision plug-in uses. A MyCamera is a handle that
// CreateDevice binds to one of the simulated cameras of SimulatedDevice.cs; the calls act on that camera.
using System;
using System.Runtime.InteropServices;

namespace MvCamCtrl.NET
{
    public class MyCamera
    {
        public const int MV_OK = 0;

        public const uint MV_GIGE_DEVICE = 1;

        public const uint MV_USB_DEVICE = 4;

        public delegate void cbOutputdelegate(IntPtr pData, ref MV_FRAME_OUT_INFO pFrameInfo, IntPtr pUser);

        /// <summary>
        /// GigE Vision pixel format codes: bits 16-23 give the bits per pixel.
        /// </summary>
        public enum MvGvspPixelType
        {
            PixelType_Gvsp_Mono8 = 0x01080001,
            PixelType_Gvsp_Mono10 = 0x01100003,
            PixelType_Gvsp_Mono12 = 0x01100005,
            PixelType_Gvsp_Mono16 = 0x01100007,
            PixelType_Gvsp_BayerGR8 = 0x01080008,
            PixelType_Gvsp_BayerRG8 = 0x01080009,
            PixelType_Gvsp_BayerGB8 = 0x0108000A,
            PixelType_Gvsp_BayerBG8 = 0x0108000B,
            PixelType_Gvsp_BayerGR10 = 0x0110000C,
            PixelType_Gvsp_BayerRG10 = 0x0110000D,
            PixelType_Gvsp_BayerGB10 = 0x0110000E,
            PixelType_Gvsp_BayerBG10 = 0x0110000F,
            PixelType_Gvsp_BayerGR12 = 0x01100010,
            PixelType_Gvsp_BayerRG12 = 0x01100011,
            PixelType_Gvsp_BayerGB12 = 0x01100012,
            PixelType_Gvsp_BayerBG12 = 0x01100013,
            PixelType_Gvsp_BayerGR16 = 0x0110002E,
            PixelType_Gvsp_BayerRG16 = 0x0110002F,
            PixelType_Gvsp_BayerGB16 = 0x01100030,
            PixelType_Gvsp_BayerBG16 = 0x01100031,
            PixelType_Gvsp_RGB8_Packed = 0x02180014,
            PixelType_Gvsp_BGR8_Packed = 0x02180015,
            PixelType_Gvsp_YUV422_YUYV_Packed = 0x02100032,
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct MV_CC_DEVICE_INFO_LIST
        {
            public uint nDeviceNum;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
            public IntPtr[] pDeviceInfo;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct MV_CC_DEVICE_INFO
        {
            /// <summary>
            /// The SDK's MV_CC_DEVICE_INFO also has version and MAC address fields ahead of
            /// nTLayerType, but this stub keeps only the type and SpecialInfo, so its layout and
            /// size differ from the SDK's.
            /// </summary>
            public uint nTLayerType;

            public SPECIAL_INFO SpecialInfo;

            /// <summary>
            /// The transport layer's own info, as the bytes of MV_GIGE_DEVICE_INFO or MV_USB3_DEVICE_INFO.
            /// </summary>
            [StructLayout(LayoutKind.Sequential)]
            public struct SPECIAL_INFO
            {
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
                public byte[] stGigEInfo;

                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
                public byte[] stUsb3VInfo;
            }
        }

        /// <summary>
        /// The SDK's MV_GIGE_DEVICE_INFO also carries IP configuration options and manufacturer,
        /// model, version and user-defined name fields around these. This stub has only the
        /// addresses and serial number, so its layout does not match the SDK's.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct MV_GIGE_DEVICE_INFO
        {
            /// <summary>
            /// Addresses in host order: 192.168.1.10 is 0xC0A8010A.
            /// </summary>
            public uint nCurrentIp;

            public uint nCurrentSubNetMask;

            public uint nDefultGateWay;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string chSerialNumber;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct MV_USB3_DEVICE_INFO
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public string chSerialNumber;
        }

        public struct MVCC_INTVALUE
        {
            public uint nCurValue;
            public uint nMax;
            public uint nMin;
            public uint nInc;
        }

        public struct MVCC_FLOATVALUE
        {
            public float fCurValue;
            public float fMax;
            public float fMin;
        }

        public struct MVCC_ENUMVALUE
        {
            public uint nCurValue;
            public uint nSupportedNum;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
            public uint[] nSupportValue;
        }

        /// <summary>
        /// The SDK's MV_FRAME_OUT_INFO also reports the frame number, timestamps, frame length and
        /// lost packets. This stub fills only width, height and pixel type, so a caller here must
        /// compute the buffer length itself.
        /// </summary>
        public struct MV_FRAME_OUT_INFO
        {
            public ushort nWidth;
            public ushort nHeight;
            public MvGvspPixelType enPixelType;
        }

        private SimulatedDevice _device;

        public MyCamera()
        {
        }

        /// <summary>
        /// Lists the cameras of the given transport layers (a mask of MV_GIGE_DEVICE and MV_USB_DEVICE).
        /// </summary>
        public static int MV_CC_EnumDevices_NET(uint nTLayerType, ref MV_CC_DEVICE_INFO_LIST stDevList)
        {
            stDevList.pDeviceInfo = new IntPtr[256];
            stDevList.nDeviceNum = 0;
            foreach (var device in SimulatedDevice.Bench)
            {
                if ((device.TLayerType & nTLayerType) != 0)
                {
                    stDevList.pDeviceInfo[stDevList.nDeviceNum++] = device.WriteDeviceInfo();
                }
            }
            return MV_OK;
        }

        public int MV_CC_CreateDevice_NET(ref MV_CC_DEVICE_INFO stDevInfo)
        {
            if (_device != null)
            {
                return SimulatedDevice.MV_E_CALLORDER;
            }
            _device = SimulatedDevice.Find(stDevInfo);
            return _device == null ? SimulatedDevice.MV_E_NODATA : MV_OK;
        }

        public int MV_CC_DestroyDevice_NET()
        {
            if (_device == null)
            {
                return SimulatedDevice.MV_E_HANDLE;
            }
            _device.Close(this);
            _device = null;
            return MV_OK;
        }

        public int MV_CC_OpenDevice_NET() => _device?.Open(this) ?? SimulatedDevice.MV_E_HANDLE;

        public int MV_CC_CloseDevice_NET() => _device?.Close(this) ?? SimulatedDevice.MV_E_HANDLE;

        /// <summary>
        /// Sets a GigE camera's address; the camera must not be open.
        /// </summary>
        public int MV_GIGE_ForceIp_NET(uint nIP) => _device?.ForceIp(nIP) ?? SimulatedDevice.MV_E_HANDLE;

        public int MV_CC_GetIntValue_NET(string strKey, ref MVCC_INTVALUE pstValue) => Opened()?.GetInt(strKey, ref pstValue) ?? SimulatedDevice.MV_E_CALLORDER;

        public int MV_CC_SetIntValue_NET(string strKey, uint nValue) => Opened()?.SetInt(strKey, nValue) ?? SimulatedDevice.MV_E_CALLORDER;

        public int MV_CC_GetFloatValue_NET(string strKey, ref MVCC_FLOATVALUE pstValue) => Opened()?.GetFloat(strKey, ref pstValue) ?? SimulatedDevice.MV_E_CALLORDER;

        public int MV_CC_SetFloatValue_NET(string strKey, float fValue) => Opened()?.SetFloat(strKey, fValue) ?? SimulatedDevice.MV_E_CALLORDER;

        public int MV_CC_GetEnumValue_NET(string strKey, ref MVCC_ENUMVALUE pstValue) => Opened()?.GetEnum(strKey, ref pstValue) ?? SimulatedDevice.MV_E_CALLORDER;

        public int MV_CC_SetEnumValue_NET(string strKey, uint nValue) => Opened()?.SetEnum(strKey, nValue) ?? SimulatedDevice.MV_E_CALLORDER;

        public int MV_CC_SetBoolValue_NET(string strKey, bool bValue) => Opened()?.SetBool(strKey, bValue) ?? SimulatedDevice.MV_E_CALLORDER;

        public int MV_CC_SetCommandValue_NET(string strKey) => Opened()?.Command(strKey) ?? SimulatedDevice.MV_E_CALLORDER;

        public int MV_CC_RegisterImageCallBack_NET(cbOutputdelegate cbOutput, IntPtr pUser) => Opened()?.RegisterCallback(cbOutput, pUser) ?? SimulatedDevice.MV_E_CALLORDER;

        public int MV_CC_StartGrabbing_NET() => Opened()?.StartGrabbing() ?? SimulatedDevice.MV_E_CALLORDER;

        public int MV_CC_StopGrabbing_NET() => Opened()?.StopGrabbing() ?? SimulatedDevice.MV_E_CALLORDER;

        private SimulatedDevice Opened() => _device != null && _device.Owner == this ? _device : null;
    }
}
