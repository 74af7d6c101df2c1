/*
 * Acts as a camera that serves the image files of a folder in name order, one file per trigger.
 * Start scans the folder, keeps the image files, and takes Width, Height and the ROI size from the
 * first file. SoftTrigger and HardTrigger signal an auto-reset event; FetchImage waits on it up to
 * the timeout, loads the current file and moves to the next, wrapping after the last. Disconnect
 * swaps in a new unsignaled event, so a trigger made before disconnecting is not carried over.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using SysaLix.EVSCore.Common;
using SysaLix.PluginCore.Json;

namespace SysaLix.EVSCore.Camera.Default
{
    /// <summary>
    /// 本地文件相机，内置文件夹路径：LocalFileCameraFolder
    /// </summary>
    [JsonSerializeFlag("bfe952e6-e8cb-4def-89c8-945cae08b3df")]
    public class LocalFileCamera : BaseCamera
    {
        /// <summary>
        /// Index of the next file to serve; each successful folder reload resets it to 0.
        /// </summary>
        private int          _imageIndex    = 0;
        private string       _baseDir;
        /// <summary>
        /// Holds the full paths of the image files found by the last successful Start, in file-name
        /// order.
        /// </summary>
        private List<string> _imageFileList = new();

        public string BaseDir
        {
            get => _baseDir;
            set => _baseDir = value;
        }

        private AutoResetEvent _fetchResetEvent;

        public LocalFileCamera()
        {
            // BaseDir stays null with this constructor, so Start fails with the empty-folder
            // message until BaseDir is set.
            Config = new CameraConfig();
            _fetchResetEvent = new AutoResetEvent(false);
        }

        /// <summary>
        /// Uses LocalFileCameraFolder under the application base directory as the image folder.
        /// </summary>
        public LocalFileCamera(ICameraModel model, string id)
            : this(model, id, CameraConstants.LocalFileCameraFolder)
        {
        }

        public LocalFileCamera(ICameraModel model, string id, string dir)
            : base(model, id)
        {
            Config    = new CameraConfig();
            BaseDir   = dir;
            _fetchResetEvent = new AutoResetEvent(false);
        }

        public override OperationResult Start()
        {
            // Started follows the reload result, so a blank or missing folder leaves the camera
            // stopped.
            var result = ReloadCameraDir();
            Started = result.Success;
            return result;
        }

        /// <summary>
        /// The event is disposed on disconnect and replaced by a fresh one, so triggering or fetching
        /// after a reconnect still works.
        /// </summary>
        public override OperationResult Disconnect()
        {
            _fetchResetEvent?.Dispose();
            _fetchResetEvent = new AutoResetEvent(false);
            return base.Disconnect();
        }

        public virtual bool HardTrigger()
        {
            // The event auto-resets, so one signal releases one FetchImage wait, and several
            // triggers made before a fetch count as one.
            var result = _fetchResetEvent.Set();
            SysaLix.Log.LoggerHelper.Info($"LocalFileCamera 模拟硬触发 {result}");
            return result;
        }

        public override bool SoftTrigger()
        {
            // Waits 10 ms and then signals the same event that HardTrigger uses.
            Thread.Sleep(10);
            return _fetchResetEvent.Set();
        }

        /// <summary>
        /// Fails without waiting when the camera is not started or the last reload found no images.
        /// </summary>
        public override OperationResult<Bitmap> FetchImage(uint timeoutInMs)
        {
            var result = new OperationResult<Bitmap>();

            try
            {
                if (!Started)
                {
                    result.Success = false;
                    result.Message = "相机没有启动";
                    return result;
                }

                if (_imageFileList.Count == 0)
                {
                    result.Success = false;
                    result.Message = "目录" + _baseDir + "为空或不存在,获取图像失败";
                    return result;
                }

                // The timeout is cast back to int, so 4294967295 becomes -1, which WaitOne treats
                // as waiting without limit.
                var isSignal = _fetchResetEvent.WaitOne((int) timeoutInMs);
                if (!isSignal)
                {
                    result.Success = false;
                    result.Message = $"LocalFileCamera 取图超时{timeoutInMs}ms";
                    return result;
                }

                // Loads the file at the current index each time; the file is read from disk on
                // every fetch and not cached.
                result.Data = ImageUtility.LoadBitmapFromFile(_imageFileList[_imageIndex]);
                result.Success = result.Data != null;
                if (!result.Success)
                {
                    result.Message = "图像读取失败:" + _imageFileList[_imageIndex];
                }
            }
            catch (Exception ex)
            {
                result.Success = false;
                result.Message = "取图出错:" + ex.Message;
            }

            // The early returns skip this step, so the index advances only after a signalled fetch
            // or an exception. With three files, index 2 becomes 3 and wraps to 0.
            _imageIndex++;
            _imageIndex %= _imageFileList.Count;
            return result;
        }

        protected override string[] GetSupportedPixelFormatsInternal()
        {
            return new string[] {"Mono8"};
        }

        private OperationResult ReloadCameraDir()
        {
            if (string.IsNullOrWhiteSpace(_baseDir))
            {
                return new OperationResult
                {
                    Success = false,
                    Message = "目录为空",
                };
            }

            // The list is cleared only after the folder is confirmed to exist, so a failed reload
            // keeps the previous list and index.
            DirectoryInfo directoryInfo = new(_baseDir);
            if (!directoryInfo.Exists)
            {
                return new OperationResult
                {
                    Success = false,
                    Message = "目录不存在:" + _baseDir,
                };
            }

            _imageFileList.Clear();
            _imageIndex = 0;

            // Scans the top-level folder only, ordered by name, and keeps just the paths whose
            // extension marks an image.
            var fileInfos = directoryInfo.GetFiles("*.*",
                System.IO.SearchOption.TopDirectoryOnly).OrderBy(o => o.Name);
            _imageFileList.AddRange(fileInfos.Where(x => x.FullName.IsImageFileByExt())
                                             .Select(x => x.FullName));

            // When the first file does not load, Width, Height and the ROI keep their previous
            // values.
            if (_imageFileList.Count > 0)
            {
                var bmp = ImageUtility.LoadBitmapFromFile(_imageFileList[0]);
                if (bmp != null)
                {
                    Width = (uint) bmp.Width;
                    Height = (uint) bmp.Height;
                    // Only the ROI size changes; its offset stays as configured.
                    Config.CameraParamInfo.ROI.Size = new Size((int) Width, (int) Height);
                }
            }

            Log.LoggerHelper.Debug($"LocalFileCamera {Id} ReloadBaseDir {_baseDir}");
            return new OperationResult {Success = true};
        }
    }
}
