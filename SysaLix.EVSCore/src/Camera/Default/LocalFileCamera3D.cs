/*
 * Simulates a 3D camera that replays image files from a folder. Start lists the folder's image
 * files whose names end in "-3D" before the extension, sorted by name, and probes the first one to
 * set Width, Height and the ROI. Each trigger signals an auto-reset event, and FetchImage3D waits
 * on it before it loads the current 3D file plus a same-named 2D image without the "-3D" mark, if
 * one exists. After a fetch gets past the wait, the index moves on and wraps around the list.
 * Disconnect swaps in a fresh event.
 */
using SysaLix.EVSCore.Common;
using SysaLix.PluginCore.Json;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;

namespace SysaLix.EVSCore.Camera.Default
{
    [JsonSerializeFlag("acb5c773-bd78-42aa-a68c-a4461ee79d2a")]
    public class LocalFileCamera3D : BaseCamera
    {
        /// <summary>
        /// Position in _imageFileList of the next file to return; it is reset to 0 on reload and
        /// after the size probe.
        /// </summary>
        private int _imageIndex;

        public string BaseDir
        {
            get => _baseDir;
            set => _baseDir = value;
        }

        /// <summary>
        /// Full paths of the matched 3D files in name order, rebuilt only by ReloadCameraDir.
        /// </summary>
        private List<string> _imageFileList = new List<string>();
        private string _baseDir;

        /// <summary>
        /// Each Set lets one waiting fetch through. Several Sets with no waiter collapse into a
        /// single pending signal.
        /// </summary>
        private AutoResetEvent _fetchResetEvent;
        /// <summary>
        /// Marks a 3D file; for example "part-3D.png" pairs with the 2D file "part.png" in the same
        /// folder.
        /// </summary>
        private string ext3D = "-3D";

        /// <summary>
        /// 本地图片采集相机
        /// </summary>
        public LocalFileCamera3D()
        {
            this.Config = new CameraConfig();
            _fetchResetEvent = new AutoResetEvent(false);
        }

        /// <summary>
        /// 本地图片采集相机
        /// </summary>
        /// <param name="model"></param>
        /// <param name="id"></param>
        public LocalFileCamera3D(ICameraModel model, string id) : this(model, id, CameraConstants.LocalFileCamera3DFolder)
        {
        }

        public LocalFileCamera3D(ICameraModel model, string id, string dir) : base(model, id)
        {
            this.Config = new CameraConfig();
            BaseDir = dir;
            _fetchResetEvent = new AutoResetEvent(false);
        }

        public override EVSCore.Common.OperationResult Start()
        {
            // Started must be true during the reload, because ReloadCameraDir calls FetchImage3D
            // and that returns early unless the camera is started. Afterwards Started takes the
            // reload result.
            this.Started = true;
            var result = ReloadCameraDir();
            this.Started = result.Success;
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

        /// <summary>
        /// 模拟硬触发
        /// </summary>
        public virtual bool HardTrigger()
        {
            // Works like SoftTrigger, but without the 10 ms pause and with a log entry.
            var rst = _fetchResetEvent.Set();
            SysaLix.Log.LoggerHelper.Info($"LocalFileCamera3D 模拟硬触发 {rst}");
            return rst;
        }

        public override bool SoftTrigger()
        {
            Thread.Sleep(10);
            return _fetchResetEvent.Set();
        }

        public override OperationResult<Image3D> FetchImage3D(uint timeoutInMs)
        {
            var result = new OperationResult<Image3D>();
            try
            {
                if (!Started)
                {
                    result.Success = false;
                    result.Message = "相机没有启动";
                    return result;
                }

                // These early returns skip the index advance at the end, so a failed or timed-out
                // fetch does not move to the next file.
                if (_imageFileList.Count == 0)
                {
                    result.Success = false;
                    result.Message = "目录" + _baseDir + "为空或不存在,获取图像失败";
                    return result;
                }

                // The uint is cast to int, so uint.MaxValue becomes -1, which WaitOne treats as an
                // infinite wait.
                if (!_fetchResetEvent.WaitOne((int)timeoutInMs))
                {
                    result.Success = false;
                    result.Message = $"LocalFileCamera3D 取图超时{timeoutInMs}ms";
                    return result;
                }

                result.Data = new Image3D();
                var imageFileName = _imageFileList[_imageIndex];
                var imageFileNameWithout3DMark = Path.GetFileNameWithoutExtension(imageFileName);
                // The 2D name drops the suffix length from the end of the base name:
                // "C:\imgs\a-3D.png" gives "a-3D", minus three characters gives "a", and the
                // result is "C:\imgs\a.png". The listing filter guarantees the suffix is there.
                var imageFile = Path.Combine(Path.GetDirectoryName(imageFileName),
                    imageFileNameWithout3DMark.Substring(0, imageFileNameWithout3DMark.Length - ext3D.Length)
                    + Path.GetExtension(imageFileName));
                if (File.Exists(imageFile))
                {
                    result.Data.Raw2DImage = ImageUtility.LoadBitmapFromFile(imageFile);
                }
                // The 3D data always comes from the listed file. Any exception while loading
                // either image is reported through the catch below.
                result.Data.Z3DImage = Image3DHelper.Load3DImage(imageFileName);
                result.Success = true;
            }
            catch (Exception ex)
            {
                result.Success = false;
                result.Message = "取图出错:" + ex.Message;
            }

            // The index also advances when loading threw, so a bad file is passed over next time.
            // With 3 files, index 2 becomes 3 % 3 = 0. The count is known to be non-zero here
            // because of the earlier check.
            _imageIndex++;
            _imageIndex %= _imageFileList.Count;
            return result;
        }

        protected override string[] GetSupportedPixelFormatsInternal()
        {
            return new[] { "Mono8" };
        }

        private OperationResult ReloadCameraDir()
        {
            // A blank folder fails the reload, and Start then leaves Started false.
            if (string.IsNullOrWhiteSpace(_baseDir))
            {
                return new OperationResult()
                {
                    Success = false,
                    Message = "目录为空"
                };
            }

            var dir = new DirectoryInfo(_baseDir);
            if (!dir.Exists)
            {
                return new OperationResult()
                {
                    Success = false,
                    Message = "目录不存在:" + _baseDir
                };
            }

            // The old list is cleared only after both folder checks pass.
            _imageFileList.Clear();
            _imageIndex = 0;
            var files = dir.GetFiles("*.*", SearchOption.TopDirectoryOnly).OrderBy(o => o.Name);
            // Keeps files that IsImageFileByExt accepts and whose full name ends with "-3D"
            // followed by that file's own extension.
            _imageFileList.AddRange(files.Where(x => EVSCore.Common.SystemExtension.IsImageFileByExt(x.FullName) && x.FullName.EndsWith(ext3D + Path.GetExtension(x.FullName))).Select(x => x.FullName));
            if (_imageFileList.Count > 0)
            {
                // Signalling first lets the probing fetch pass the wait at once. That fetch
                // advances the index, so it is reset to 0 afterwards and the first real fetch
                // returns the first file.
                this.SoftTrigger();
                var image = this.FetchImage3D();
                if (image.Success)
                {
                    // If the probe fails, the previous size and ROI stay, and the reload still
                    // reports success.
                    this.Width = (uint)image.Data.DataWidth;
                    this.Height = (uint)image.Data.DataHeight;
                    this.Config.CameraParamInfo.ROI.Size = new Size((int)Width, (int)Height);
                }
                _imageIndex = 0;
            }
            SysaLix.Log.LoggerHelper.Debug($"LocalFileCamera3D {Id} ReloadBaseDir {_baseDir}");
            // An existing folder with no matching files still counts as success; later fetches
            // then report the empty folder.
            return new OperationResult()
            {
                Success = true
            };
        }
    }
}
