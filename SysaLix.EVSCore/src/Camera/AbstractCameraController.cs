/*
 * Serves as the base for camera controllers, adding camera operations on top of a generic
 * peripheral controller. Subclasses report the connected cameras and enumerate their raw ids;
 * GetCameraIdList caches those ids in cameraIdList. DisposeConnectedCameras calls Uninit on each
 * stored peripheral and then empties the map. DriverInstalled detects a vendor driver by matching
 * a pattern against the DisplayName of registry uninstall entries.
 */
using SysaLix.EVSCore.Peripheral;
using Microsoft.Win32;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace SysaLix.EVSCore.Camera
{
    public abstract class AbstractCameraController : AbstractPeripheralController<ICamera>, ICameraController
    {
        /// <summary>
        /// GetCameraIdList only appends to this list and never clears it, so after the first
        /// non-empty result it returns the same ids even if cameras are later added or removed.
        /// </summary>
        protected List<string> cameraIdList = new List<string>();

        public abstract ICamera[] GetConnectedCameras();

        protected abstract string[] GetCameraIdListInternal();

        protected AbstractCameraController()
        {
        }

        /// <summary>
        /// The list is filled once and cached. An empty result is queried again on the next call.
        /// </summary>
        public string[] GetCameraIdList()
        {
            if (cameraIdList.Count == 0)
            {
                cameraIdList.AddRange(GetCameraIdListInternal());
            }
            return cameraIdList.ToArray();
        }

        /// <summary>
        /// The base Model is cast with as, so a model that is not an ICameraModel gives null
        /// instead of throwing.
        /// </summary>
        ICameraModel ICameraController.Model => Model as ICameraModel;

        public ICamera GetCamera(string id)
        {
            return GetPeripheral(id);
        }

        public virtual void DisposeConnectedCameras()
        {
            // Each camera is uninitialized before Clear, which would otherwise drop the only
            // references needed to call Uninit.
            foreach (var p in Peripherals.Values)
            {
                p.Uninit();
            }
            Peripherals.Clear();
        }

        public virtual void Dispose()
        {
            Uninit();
        }

        #region 相机驱动检测

        /// <summary>
        /// The Uninstall lists are searched under both the native and the WOW6432Node views of the
        /// registry.
        /// </summary>
        protected bool DriverInstalled(string brandRegex)
        {
            //32位注册表查找
            string registryKeyPath32 = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall";
            //64位注册表查找
            string registryKeyPath64 = "SOFTWARE\\WOW6432Node\\Microsoft\\Windows\\CurrentVersion\\Uninstall";

            return CheckRegistryKey(registryKeyPath32, brandRegex) || CheckRegistryKey(registryKeyPath64, brandRegex);
        }

        private bool CheckRegistryKey(string registryKeyPath, string brandRegex)
        {
            bool installed = false;
            string key = "DisplayName";//名称的键
            // The key is opened read-only; if it is missing, no driver is reported for this view.
            RegistryKey registryKeyValue = Registry.LocalMachine.OpenSubKey(registryKeyPath, false);
            if (registryKeyValue == null)
            {
                return installed;
            }
            // The DisplayName is also lowercased, so the pattern should be written in lowercase.
            brandRegex = brandRegex.ToLower();
            foreach (var registryKeyName in registryKeyValue.GetSubKeyNames())
            {
                RegistryKey registryKey = registryKeyValue.OpenSubKey(registryKeyName);
                // Entries without a DisplayName are skipped, but their key is still closed below.
                if (registryKey.GetValueNames().Contains(key))
                {
                    var displayName = registryKey.GetValue(key);
                    var driverName = displayName.ToString().ToLower();
                    // Matches anywhere within the DisplayName; the pattern is not anchored.
                    if (Regex.Matches(driverName, brandRegex).Count > 0)
                    {
                        // The break skips the Close at the end of the loop body, so the matching
                        // key is closed here.
                        registryKey.Close();
                        installed = true;
                        break;
                    }
                }
                registryKey.Close();
            }
            registryKeyValue.Close();
            return installed;
        }

        protected struct LocalFileCameraInfo
        {
            public int Index;
            public string Id;
            public string Dir;
        }
        #endregion
    }
}
