/*
 * Exposes local picture folders as cameras. GetCameraIDs lists the subfolders of the local-file
 * camera folder in case-insensitive name order and gives each a positional id of the form
 * "TrivalId-NNN". With no subfolders, or when listing fails, the root folder becomes the single
 * default camera. GetConnectedCameras reconciles the Peripherals dictionary with that list by
 * removing, adding and repointing cameras, then returns every camera. The constructor seeds one
 * default camera before any scan happens.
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
    public class LocalFileCameraController : AbstractCameraController
    {
        /// <summary>
        /// This matches the id built for the first subfolder, so the seeded camera survives the
        /// first scan that finds subfolders and is repointed there if its folder differs.
        /// </summary>
        public static readonly string DefaultLocalFileCameraId = "TrivalId-001";
        public static string Brand { get; private set; } = "LocalFile";

        public override IPeripheralModel Model { get; } =
            new CameraModel(Brand, "Generic");

        public LocalFileCameraController()
        {
            // An empty id makes CreatePeripheral fall back to the default id.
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
            // Reconciles cameras with subfolders: ids that disappeared are removed, new ids are
            // added.
            var toAdd = camIds.Where(d => !this.Peripherals.ContainsKey(d.Id)).ToArray();
            // The keys are copied with ToArray before the removal loop, because removing from a
            // dictionary while enumerating its keys would throw.
            var toRemove = this.Peripherals.Keys.Where(d => camIds.All(item => item.Id != d)).ToArray();

            foreach (var s in toRemove)
            {
                Peripherals.Remove(s);
            }

            foreach (var r in toAdd)
            {
                // New cameras get their folder here, unlike the seeded camera, which
                // CreatePeripheral builds without a folder argument.
                ICamera cam = new LocalFileCamera(new CameraModel(Brand, "Generic"), r.Id, r.Dir);
                this.Peripherals.Add(cam.Id, cam);
            }

            // Ids are positional, so a surviving id may now map to another folder; its camera is
            // repointed.
            var toUpdateDirectory = camIds.Where(d => Peripherals.ContainsKey(d.Id)).ToArray();
            foreach (var item in toUpdateDirectory)
            {
                // Entries that are not LocalFileCamera are skipped by the type check below, so
                // only local-file cameras are repointed.
                var peripheral = this.Peripherals.FirstOrDefault((x => x.Key == item.Id)).Value;
                if (peripheral is LocalFileCamera lfc)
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
            return new LocalFileCamera(new CameraModel(this.Model.Brand, this.Model.ModelNumber),
                string.IsNullOrWhiteSpace(id) ? DefaultLocalFileCameraId : id);
        }

        protected override string[] GetCameraIdListInternal()
        {
            return GetCameraIDs().Select(x => x.Id).ToArray();
        }

        private List<LocalFileCameraInfo> GetCameraIDs()
        {
            List<LocalFileCameraInfo> result = new List<LocalFileCameraInfo>();
            try
            {
                // Each subfolder becomes a camera; with no subfolders the root folder itself is
                // the single default camera.
                // Numbered in name order, which GetDirectories does not give on every system.
                var dirs = Directory.GetDirectories(CameraConstants.LocalFileCameraFolder).OrderBy(x => x, StringComparer.OrdinalIgnoreCase).ToArray();
                if (dirs.Length == 0)
                {
                    result.Add(new LocalFileCameraInfo()
                    { Index = 1, Id = DefaultLocalFileCameraId, Dir = CameraConstants.LocalFileCameraFolder });
                    return result;
                }
                for (int i = 0; i < dirs.Length; i++)
                {
                    // For example, i = 0 gives "TrivalId-001" and i = 11 gives "TrivalId-012".
                    // From the thousandth folder on, PadLeft adds nothing, giving "TrivalId-1000".
                    result.Add(new LocalFileCameraInfo()
                    { Index = i + 1, Id = "TrivalId-" + (i + 1).ToString().PadLeft(3, '0'), Dir = dirs[i] });
                }
            }
            catch (Exception ex)
            {
                // A failure is logged rather than thrown, so callers such as GetConnectedCameras
                // always receive a list.
                LoggerHelper.Error("获取本地相机ID失败:" + ex.StackTrace, ex);
                // Keeps the list non-empty even when listing the folder fails.
                if (result.Count == 0)
                {
                    result.Add(new LocalFileCameraInfo()
                    { Index = 1, Id = DefaultLocalFileCameraId, Dir = CameraConstants.LocalFileCameraFolder });
                }
            }
            return result;
        }
    }
}
