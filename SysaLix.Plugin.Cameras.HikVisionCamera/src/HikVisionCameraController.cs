/*
 * Lists HikVision cameras through the MvCamCtrl.NET SDK, finding GigE and USB devices and naming
 * each by its serial number. GetConnectedCameras takes the current id list from GetCameraIdList
 * and brings the shared Peripherals dictionary into line with it, dropping cameras that have
 * vanished and adding new HikVisionCamera objects. DoInit checks once that device enumeration
 * works, and DoUninit shuts the cameras down and clears the stored state.
 */
using SysaLix.EVSCore.Camera;
using SysaLix.EVSCore.Peripheral;
using SysaLix.Log;
using MvCamCtrl.NET;
using System;
using System.Linq;
using static MvCamCtrl.NET.MyCamera;

namespace SysaLix.Plugin.Cameras.HikVisionCamera
{
    public class HikVisionCameraController : AbstractCameraController
    {
        public static string Brand = "HikVision";

        public override IPeripheralModel Model { get; } = new CameraModel(Brand, "Generic");

        public HikVisionCameraController() { }

        public override ICamera[] GetConnectedCameras()
        {
            int index = 0;
            var ids = GetCameraIdList().Select(item => new { Index = index++, Id = item }).ToArray();
            // Picks the ids not yet held in Peripherals, before any removal happens.
            var connectedCameras = ids.Where(item => !Peripherals.ContainsKey(item.Id)).ToArray();
            // ToArray copies the stale keys first, so the dictionary can be changed inside the
            // loop.
            foreach (var camera in Peripherals.Keys.Where(item => ids.All(item_ => item_.Id != item)).ToArray())
            {
                Peripherals.Remove(camera);
            }
            foreach (var connectedCamera in connectedCameras)
            {
                ICamera brandCamera = new HikVisionCamera(new CameraModel(Model.Brand, Model.ModelNumber), connectedCamera.Id);
                Peripherals.Add(brandCamera.Id, brandCamera);
            }
            // Returns the cameras kept from before together with the ones just added.
            return Peripherals.Values.ToArray();
        }

        public override bool DoInit()
        {
            if (!Initialized)
                try
                {
                    MV_CC_DEVICE_INFO_LIST m_stDevList = new MV_CC_DEVICE_INFO_LIST();
                    // Counts as success whenever enumeration returns MV_OK, even if no device is
                    // found.
                    return MV_CC_EnumDevices_NET(MV_GIGE_DEVICE | MV_USB_DEVICE, ref m_stDevList) == MV_OK;
                }
                catch (Exception e)
                {
                    LoggerHelper.Error(string.Join(",", new[] { Model.Id }) + "相机初始化环境失败", e);
                    return false;
                }
            // Reached only when already initialized.
            return true;
        }

        public override bool DoUninit()
        {
            foreach (ICamera camera in Peripherals.Values)
            {
                // Each Uninit runs in the background and is not awaited, so DoUninit returns and
                // clears the dictionary before the cameras finish shutting down.
                System.Threading.Tasks.Task.Run(() => camera.Uninit());

            }
            Peripherals.Clear();
            cameraIdList.Clear();
            return true;
        }

        protected sealed override ICamera CreatePeripheral(string id)
        {
            return new HikVisionCamera(new CameraModel(Model.Brand, Model.ModelNumber), id);
        }

        protected override string[] GetCameraIdListInternal()
        {
            // Stays an empty array when enumeration fails or throws.
            string[] serial = new string[0];
            try
            {
                MV_CC_DEVICE_INFO_LIST m_stDevList = new MV_CC_DEVICE_INFO_LIST();
                if (MV_CC_EnumDevices_NET(MV_GIGE_DEVICE | MV_USB_DEVICE, ref m_stDevList) == MV_OK)
                {
                    // One slot per enumerated device; a device that is neither GigE nor USB leaves
                    // its slot null.
                    serial = new string[m_stDevList.nDeviceNum];
                    for (int i = 0; i < m_stDevList.nDeviceNum; i++)
                    {
                        MV_CC_DEVICE_INFO stDevInfo = (MV_CC_DEVICE_INFO)System.Runtime.InteropServices.Marshal.PtrToStructure(m_stDevList.pDeviceInfo[i], typeof(MV_CC_DEVICE_INFO));
                        if (stDevInfo.nTLayerType == MV_GIGE_DEVICE)
                        {
                            // SpecialInfo holds bytes for the transport in use, which are read
                            // back here as the GigE structure to get the serial number.
                            IntPtr buffer = System.Runtime.InteropServices.Marshal.UnsafeAddrOfPinnedArrayElement(stDevInfo.SpecialInfo.stGigEInfo, 0);
                            MV_GIGE_DEVICE_INFO stDevString = (MV_GIGE_DEVICE_INFO)System.Runtime.InteropServices.Marshal.PtrToStructure(buffer, typeof(MV_GIGE_DEVICE_INFO));
                            serial[i] = stDevString.chSerialNumber;
                        }
                        else if (stDevInfo.nTLayerType == MV_USB_DEVICE)
                        {
                            IntPtr buffer = System.Runtime.InteropServices.Marshal.UnsafeAddrOfPinnedArrayElement(stDevInfo.SpecialInfo.stUsb3VInfo, 0);
                            MV_USB3_DEVICE_INFO stDevString = (MV_USB3_DEVICE_INFO)System.Runtime.InteropServices.Marshal.PtrToStructure(buffer, typeof(MV_USB3_DEVICE_INFO));
                            serial[i] = stDevString.chSerialNumber;
                        }

                    }
                }
            }
            catch (Exception e)
            {
                // Logs only the stack trace, and the method then returns whatever serial array it
                // has built.
                LoggerHelper.Error(e.StackTrace ?? "");
            }
            return serial;
        }

        public override bool DriverInstalled()
        {
            string driverName = "MVS";
            // The base class checks whether the driver named "MVS" is installed.
            return base.DriverInstalled(driverName);
        }
    }
}
