/*
 * Shows a caption, an exposure spinner and a fetch button above a zoomed picture, and grabs one
 * image from the assigned camera on demand. SetCameraInfo must run first to supply the camera and
 * its config; until then Camera is null, exposure edits are dropped and FetchImage passes a null
 * camera and config index 0. FetchImage raises BeforeFetchingImageHandler, grabs through
 * CameraCaptureImageMgr.FetchSingleImage, then shows the display image on the UI thread and
 * disposes the image it replaces.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SysaLix.EVSCore.Camera;
using SysaLix.EVSLib.Cameras;

namespace SysaLix.EasyVisionSystem.UserControls
{
    /// <summary>
    /// 相机取图视图：标题、曝光、取图按钮和图像
    /// </summary>
    public class CameraViewer : System.Windows.Forms.UserControl
    {
        private readonly LabelControl _lblCaption;
        private readonly SpinEdit _spnExposure;
        private readonly SimpleButton _btnFetch;
        private readonly PictureBox _pictureBox;
        private ICameraConfig _cameraConfig;

        public CameraViewer()
        {
            _lblCaption = new LabelControl { Dock = DockStyle.Left, AutoSize = true, Padding = new Padding(3, 6, 3, 0) };
            _spnExposure = new SpinEdit { Dock = DockStyle.Left, Width = 80, ToolTip = "曝光，单位：us" };
            _spnExposure.Properties.IsFloatValue = false;
            _spnExposure.Properties.MaxValue = 10000000m;
            _btnFetch = new SimpleButton { Dock = DockStyle.Right, Width = 60, Text = "取图" };
            _pictureBox = new PictureBox { Name = "pictureBox", Dock = DockStyle.Fill, SizeMode = PictureBoxSizeMode.Zoom, BackColor = Color.FromArgb(86, 86, 86) };
            var bar = new Panel { Dock = DockStyle.Top, Height = 28 };
            bar.Controls.Add(_spnExposure);
            bar.Controls.Add(_lblCaption);
            bar.Controls.Add(_btnFetch);
            // The picture box is added before the bar, so it is docked last and Fill takes only
            // the space left under the 28-pixel bar.
            Controls.Add(_pictureBox);
            Controls.Add(bar);

            _btnFetch.Click += (sender, e) => FetchImage();
            // The spinner value is sent to the camera as whole microseconds. Setting the value in
            // SetCameraInfo goes through this handler too, so a configured exposure that differs
            // from the shown one is written to the new camera.
            _spnExposure.EditValueChanged += (sender, e) => Camera?.SetExposure(Convert.ToInt32(_spnExposure.Value));
        }

        /// <summary>
        /// 取图之前触发
        /// </summary>
        public event EventHandler<FetchImageEventArgs> BeforeFetchingImageHandler;

        public string Caption
        {
            get => _lblCaption.Text;
            set => _lblCaption.Text = value;
        }

        public int CCDIndex { get; set; }

        public bool ExposureVisible
        {
            get => _spnExposure.Visible;
            set => _spnExposure.Visible = value;
        }

        public ICamera Camera { get; private set; }

        /// <summary>
        /// 最后取到的图像
        /// </summary>
        public Bitmap Image => _pictureBox.Image as Bitmap;

        public void SetCameraInfo(ICamera camera, ICameraConfig cameraConfig)
        {
            Camera = camera;
            _cameraConfig = cameraConfig;
            // Without a config the spinner shows 0.
            _spnExposure.Value = cameraConfig?.CameraParamInfo.ExposureInUs ?? 0;
        }

        /// <summary>
        /// 取一张图像并显示。可在工作线程中调用：显示通过BeginInvoke回到界面线程，不等待界面线程，
        /// 所以界面线程等待多个视图同时取图时不会死锁。
        /// </summary>
        public void FetchImage()
        {
            // Handlers run synchronously on the calling thread, before the grab starts.
            BeforeFetchingImageHandler?.Invoke(this, new FetchImageEventArgs(CCDIndex, _cameraConfig?.Index ?? 0));
            var result = CameraCaptureImageMgr.FetchSingleImage(new FetchSingleImageParam(CCDIndex, _cameraConfig?.Index ?? 0, false, true), Camera, _cameraConfig);
            // A failed grab keeps the last image; the failure is sent as a message (isNotify).
            if (!result.Success)
            {
                return;
            }
            var image = result.Data.DisplayImage;
            // Before the handle exists, or on the UI thread, the image is shown directly on the
            // calling thread.
            if (IsHandleCreated && InvokeRequired)
            {
                BeginInvoke(new Action(() => ShowImage(image)));
            }
            else
            {
                ShowImage(image);
            }
        }

        private void ShowImage(Bitmap image)
        {
            // The old bitmap is disposed only after it is replaced, so the box never paints a
            // disposed image; a Bitmap read from Image earlier becomes unusable after the next
            // fetch.
            var old = _pictureBox.Image;
            _pictureBox.Image = image;
            old?.Dispose();
        }
    }
}
