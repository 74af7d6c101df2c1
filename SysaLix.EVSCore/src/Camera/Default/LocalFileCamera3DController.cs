/*
 * Exposes one LocalFile3D camera per subfolder of the local 3D folder, or a single default camera
 * on the root folder when it has none. The constructor registers the default camera.
 * GetConnectedCameras brings the Peripherals dictionary in line with the folder listing: it
 * removes ids that are no longer listed, adds cameras for new ids and updates the folder of
 * existing ones. Ids come from sorted position, not from folder names, so when folders are added
 * or removed an id can end up pointing at a different folder.
 */
using SysaLix.EVSCore.Peripheral;
using SysaLix.Log;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace SysaLix.EVSCore.Camera.Default
{
    public class LocalFileCamera3DController : AbstractCameraController
    {
        /// <summary>
        /// This equals the id generated for the first subfolder ("TrivalId-" + "001"), so the
        /// default camera and the first subfolder camera share one dictionary entry.
        /// </summary>
        public static readonly string DefaultLocalFileCamera3DId = "TrivalId-001";
        public static string Brand { get; private set; } = "LocalFile3D";

        public override IPeripheralModel Model { get; } =
            new CameraModel(Brand, "Generic", true);

        public LocalFileCamera3DController()
        {
            // An empty id makes CreatePeripheral fall back to DefaultLocalFileCamera3DId.
            var cam = this.CreatePeripheral("");
            this.Peripherals.Add(cam.Id, cam);
        }

        public override bool DoInit()
        {
            return true;
        }

        public override bool DoUninit()
        {
            return true;
        }

        public override ICamera[] GetConnectedCameras()
        {
            var camIds = this.GetCameraIDs().ToArray();
            var toAdd = camIds.Where(d => !this.Peripherals.ContainsKey(d.Id)).ToArray();
            // Keys that no longer appear in the listing are removed, including the default camera
            // when it is absent.
            var toRemove = this.Peripherals.Keys.Where(d => camIds.All(item => item.Id != d)).ToArray();

            foreach (var s in toRemove)
            {
                Peripherals.Remove(s);
            }

            foreach (var r in toAdd)
            {
                ICamera cam = new LocalFileCamera3D(new CameraModel(Brand, "Generic", true), r.Id, r.Dir);
                this.Peripherals.Add(cam.Id, cam);
            }

            // This includes cameras added just above, whose folders already match. A changed
            // BaseDir does not rebuild the file list, which happens only when Start runs
            // ReloadCameraDir.
            var toUpdateDirectory = camIds.Where(d => Peripherals.ContainsKey(d.Id)).ToArray();
            foreach (var item in toUpdateDirectory)
            {
                var peripheral = this.Peripherals.FirstOrDefault((x => x.Key == item.Id)).Value;
                if (peripheral is LocalFileCamera3D lfc)
                {
                    if (lfc.BaseDir != item.Dir)
                    {
                        lfc.BaseDir = item.Dir;
                    }
                }
            }

            return this.Peripherals.Values.ToArray();
        }

        protected sealed override ICamera CreatePeripheral(string id)
        {
            return new LocalFileCamera3D(new CameraModel(this.Model.Brand, this.Model.ModelNumber, true),
                string.IsNullOrWhiteSpace(id) ? DefaultLocalFileCamera3DId : id);
        }

        protected override string[] GetCameraIdListInternal()
        {
            // Ids are taken from the same folder scan that GetConnectedCameras uses.
            return GetCameraIDs().Select(x => x.Id).ToArray();
        }

        private List<LocalFileCameraInfo> GetCameraIDs()
        {
            List<LocalFileCameraInfo> result = new List<LocalFileCameraInfo>();
            try
            {
                // Each subfolder becomes a camera; with no subfolders the root folder itself
                // serves as the single default camera.
                // Numbered in name order, which GetDirectories does not give on every system.
                var dirs = Directory.GetDirectories(CameraConstants.LocalFileCamera3DFolder).OrderBy(x => x, StringComparer.OrdinalIgnoreCase).ToArray();
                if (dirs.Length == 0)
                {
                    result.Add(new LocalFileCameraInfo()
                    { Index = 1, Id = DefaultLocalFileCamera3DId, Dir = CameraConstants.LocalFileCamera3DFolder });
                    return result;
                }
                for (int i = 0; i < dirs.Length; i++)
                {
                    result.Add(new LocalFileCameraInfo()
                    { Index = i + 1, Id = "TrivalId-" + (i + 1).ToString().PadLeft(3, '0'), Dir = dirs[i] });
                }
            }
            catch (Exception ex)
            {
                LoggerHelper.Error("获取本地3D相机ID失败:" + ex.StackTrace, ex);
                // On failure, such as a missing root folder, the default camera on the root folder
                // is returned, and a partly filled list is kept as it is.
                if (result.Count == 0)
                {
                    result.Add(new LocalFileCameraInfo()
                    { Index = 1, Id = DefaultLocalFileCamera3DId, Dir = CameraConstants.LocalFileCamera3DFolder });
                }
            }
            return result;
        }
    }
}
