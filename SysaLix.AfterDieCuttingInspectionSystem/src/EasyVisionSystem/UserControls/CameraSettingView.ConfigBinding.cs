/*
 * Binds one camera configuration of an image-processing flow to the settings page. InitData fills
 * the editors from the flow, the camera and the config. UpdateCameraBase writes the editor values
 * back into CameraConfig and swaps in a newly chosen camera. The _initialized flag is cleared
 * while code fills the editors, so editor change events do not write half-loaded values back.
 * UpdateCameraUi copies the camera, trigger settings, monitor port and thread count from a sibling
 * page of the same flow. The page subscribes to CCD setting notifications once and releases them,
 * along with the zoom lens, when its handle is destroyed.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout.Utils;
using SysaLix.EasyVisionSystem.Notification;
using SysaLix.EVSCore.Camera;
using SysaLix.EVSCore.Common;
using SysaLix.EVSCore.IOController;
using SysaLix.EVSCore.Notification;
using SysaLix.EVSCore.Project;
using SysaLix.EVSCore.ZoomLens;
using SysaLix.EVSLib;
using SysaLix.EVSLib.Project;
using SysaLix.PluginCore.Plugin;

namespace SysaLix.EasyVisionSystem.UserControls
{
    /// <summary>
    /// 相机配置页：一个图像处理流程(CCD)的一个相机配置(复拍)
    /// </summary>
    public partial class CameraSettingView
    {
        /// <summary>
        /// InitData填完界面后为true；之前界面控件的变化不写回配置
        /// </summary>
        private bool _initialized;

        private LightingControl _lightingControl;

        /// <summary>
        /// Uninitialised in OnHandleDestroyed when the page's handle goes away.
        /// </summary>
        private IZoomLens _zoomLens;

        private int _lastSelectedTabIndex;

        /// <summary>
        /// Handles returned by the notification center. A non-empty list marks the page as already
        /// subscribed, so repeated InitData calls do not subscribe again.
        /// </summary>
        private List<EventSubscribeResponse> _eventSubcribes = new List<EventSubscribeResponse>();

        public CameraSettingView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 相机基础信息(相机、触发、来料监控口、检测线程数)在第一个配置上改变时触发
        /// </summary>
        public event EventHandler CameraBaseInfoChangedHandler;

        public ICameraConfig CameraConfig { get; private set; }

        public ICamera Camera { get; private set; }

        /// <summary>
        /// 图像处理流程序号
        /// </summary>
        public int CcdIndex { get; private set; }

        /// <summary>
        /// 是否为流程的第一个配置：相机和触发等基础信息只在第一个配置上编辑
        /// </summary>
        public bool IsFirstConfig => CameraConfig != null && CameraConfig.Index == 0;

        /// <summary>
        /// Read from the editor, not from a config, so a sibling page calling UpdateCameraUi
        /// receives whatever this page currently shows.
        /// </summary>
        public int MonitorPort => lookupMonitorFeedPort.EditValue.ParseInt();

        public int DetectThreadCount => spinDetectThreadCount.EditValue.ParseInt(1);

        public int SingalNeglectCount => spnedtSingalNeglectCount.EditValue.ParseInt();

        /// <summary>
        /// 显示流程的一个相机配置
        /// </summary>
        public void InitData(ImageProcessFlowConfig imageProcessFlow, ICamera camera, ICameraConfig cameraConfig)
        {
            // Cleared first so the editor changes made below, including those inside the helpers,
            // do not write back into the config that is being loaded.
            _initialized = false;
            // Camera and CameraConfig are set before SelectCamera and the Set helpers run, because
            // those read them.
            CcdIndex = imageProcessFlow.Index;
            Camera = camera;
            CameraConfig = cameraConfig;

            // The brand list is rebuilt from the camera controller plugin on every call. A camera
            // whose brand the factory does not offer leaves the brand editor unselected.
            var factory = PluginManager.Instance.GetFactory<ICameraControllerFactory>();
            cmbBrand.Properties.Items.Clear();
            cmbBrand.Properties.Items.AddRange(factory.SupportedBrands);
            SelectCamera();

            // Monitor port and detect thread count come from the flow, not from this config, so
            // every config page of one flow starts with the same values.
            lookupMonitorFeedPort.EditValue = imageProcessFlow.MonitorPort;
            spinDetectThreadCount.EditValue = imageProcessFlow.DetectThreadCount;
            BindIOSetting();
            BindZoomLens();
            SetCameraTrigger();
            SetCameraLight();
            SetZoomLens();
            // G6 keeps at most six significant digits; for example, 0.0123456789 is shown as
            // 0.0123457.
            txtLengthPerPixel.Text = string.Format("{0:G6}", cameraConfig.LengthPerPixel);

            if (_eventSubcribes.Count == 0)
            {
                EventNotificationCenter.Subcribe<CcdSettingChangedEventNotificationData>(OnCcdSettingChangedHandler, ref _eventSubcribes);
            }
            // Only from this point on do editor changes reach the config.
            _initialized = true;
        }

        /// <summary>
        /// 同一流程的另一配置页改变了相机基础信息：显示同一相机、触发设置、来料监控口和检测线程数
        /// </summary>
        public void UpdateCameraUi(CameraSettingView source)
        {
            // The old flag is saved and restored rather than set to true. A call made before
            // InitData finished therefore leaves the page still uninitialised.
            var initialized = _initialized;
            _initialized = false;
            // Only the camera object is shared. The trigger fields are copied one by one into this
            // config's own TriggerInfo, and this config's trigger delay is left untouched.
            Camera = source.Camera;
            SelectCamera();
            var trigger = CameraConfig.TriggerInfo;
            var sourceTrigger = source.CameraConfig.TriggerInfo;
            trigger.IsTriggerMode = sourceTrigger.IsTriggerMode;
            trigger.TriggerSource = sourceTrigger.TriggerSource;
            trigger.IsHighVolt4HardTrigger = sourceTrigger.IsHighVolt4HardTrigger;
            trigger.InputChannel = sourceTrigger.InputChannel;
            trigger.IgnoreSingalCount = sourceTrigger.IgnoreSingalCount;
            trigger.OutputChannelAfterFetchingImage = sourceTrigger.OutputChannelAfterFetchingImage;
            trigger.OutputChannelBeforeFetchingImage = sourceTrigger.OutputChannelBeforeFetchingImage;
            trigger.OutputChannelAfterCameraReady = sourceTrigger.OutputChannelAfterCameraReady;
            trigger.FetchTimeoutInMs = sourceTrigger.FetchTimeoutInMs;
            SetCameraTrigger();
            // Taken from the source page's editors; nothing here writes these two values into a
            // config.
            lookupMonitorFeedPort.EditValue = source.MonitorPort;
            spinDetectThreadCount.EditValue = source.DetectThreadCount;
            _initialized = initialized;
        }

        /// <summary>
        /// 把界面上的相机选择和相机参数写回：选中的相机(品牌、型号、ID或IP)和CameraConfig的参数
        /// </summary>
        private void UpdateCameraBase()
        {
            // Skipped while the page is being filled, so programmatic editor changes are not
            // written back.
            if (!_initialized)
            {
                return;
            }

            // Whether the IP layout item is visible decides where the ID comes from: an IP
            // camera's ID is typed into txtId, any other is picked from cmbID.
            var isIpCamera = ctrlItemIp.Visibility == LayoutVisibility.Always;
            var id = isIpCamera ? txtId.Text : cmbID.Text;
            var model = new CameraModel(cmbBrand.Text, cmbModel.Text);
            // A lookup happens only when an ID is given and it differs from the current camera's
            // ID or model. For example, the same ID with another model still triggers a lookup,
            // while an empty ID keeps the current camera.
            if (!string.IsNullOrWhiteSpace(id) && (Camera == null || Camera.Id != id || Camera.Model?.Id != model.Id))
            {
                // If the lookup finds no controller or no peripheral, Camera stays as it was and
                // the parameters below still go into the same config.
                var camera = PluginManager.Instance.GetFactory<ICameraControllerFactory>().GetController(model.Id)?.GetPeripheral(id);
                if (camera != null)
                {
                    // A camera newly chosen takes this page's config with its own image size (an
                    // empty ROI is the full frame) and is connected and started, so it can be
                    // grabbed from.
                    CameraConfig.CameraParamInfo.ROI = camera.Connected ? new System.Drawing.Rectangle(0, 0, (int)camera.Width, (int)camera.Height) : System.Drawing.Rectangle.Empty;
                    camera.Config = CameraConfig;
                    if (!camera.Connected)
                    {
                        camera.Init();
                    }
                    Camera = camera;
                    // The editors receive the new ROI size. The size check below writes it back
                    // unchanged, or skips it when the camera was not connected and the ROI is
                    // empty (0 × 0).
                    var size = CameraConfig.CameraParamInfo.ROI.Size;
                    txtImageWidth.Text = size.Width.ToString();
                    txtImageHeight.Text = size.Height.ToString();
                }
            }

            var param = CameraConfig.CameraParamInfo;
            // An empty pixel-format selection keeps the stored format instead of clearing it.
            if (!string.IsNullOrEmpty(cmbPixelFormat.Text))
            {
                param.PixelFormat = cmbPixelFormat.Text;
            }
            param.ExposureInUs = (int)spnedtExposure.Value;
            param.Gain = (float)spnedtGain.Value;
            // Only the first Gamma entry is edited; any others keep their stored values.
            param.Gamma[0] = (float)spnedtGamma.Value;
            CameraConfig.TriggerInfo.TriggerDelayInUs = (int)spnedtDelay.Value;
            var width = txtImageWidth.Text.ParseInt();
            var height = txtImageHeight.Text.ParseInt();
            // A width or height that is not above zero keeps the existing ROI size. Only the size
            // is set, so the ROI's location stays as it was.
            if (width > 0 && height > 0)
            {
                param.ROI.Size = new System.Drawing.Size(width, height);
            }
        }

        /// <summary>
        /// 按相机配置显示相机参数(像素格式、曝光、增益、伽马、触发延时、图像尺寸)
        /// </summary>
        private void UpdateCameraParams(ICameraConfig cameraConfig)
        {
            var param = cameraConfig.CameraParamInfo;
            // Read before the editors change, since each editor writes the config back.
            var exposure = param.ExposureInUs;
            var gain = param.Gain;
            var gamma = param.Gamma[0];
            var delay = cameraConfig.TriggerInfo.TriggerDelayInUs;
            var roi = param.ROI;
            // IndexOf gives -1 for a format that is not listed, and the previous selection is then
            // kept instead of being cleared.
            var pixelFormatIndex = cmbPixelFormat.Properties.Items.IndexOf(param.PixelFormat);
            if (pixelFormatIndex >= 0)
            {
                cmbPixelFormat.SelectedIndex = pixelFormatIndex;
            }
            // The preset goes first; the exact value then replaces the preset's value.
            cmbExposure.SelectedIndex = GetExposureIndex(exposure);
            spnedtExposure.Value = exposure;
            spnedtGain.Value = (decimal)gain;
            spnedtGamma.Value = (decimal)gamma;
            spnedtDelay.Value = delay;
            // Shows the camera's own width and height beside the ROI size, or nothing when no
            // camera is chosen.
            lblImageSize.Text = Camera == null ? string.Empty : $"{Camera.Width} x {Camera.Height}";
            txtImageWidth.Text = roi.Width.ToString();
            txtImageHeight.Text = roi.Height.ToString();
        }

        /// <summary>
        /// IO通道列表：输入通道(触发输入、来料监控口)和输出通道来自项目的IO控制器设置，-1为不使用
        /// </summary>
        private void BindIOSetting()
        {
            var setting = ProjectManager.CurrentProject.LoadSetting<IOControlSetting>(ProjectSettingType.IOControl, false);
            // Groups of Type 0 count as inputs and Type 1 as outputs, and the channels of all
            // groups of one type are numbered on from 0. For example, input groups of 8 and 16
            // channels give inputs 0 to 23. A null group list gives only the -1 entry.
            var inputs = Channels(setting.IOGroups?.Where(x => x.Type == 0).Sum(x => x.Channels) ?? 0);
            var outputs = Channels(setting.IOGroups?.Where(x => x.Type == 1).Sum(x => x.Channels) ?? 0);
            // The trigger input and the monitor port share one input list, and the three output
            // editors share one output list.
            lookUpInputChannel.Properties.DataSource = inputs;
            lookupMonitorFeedPort.Properties.DataSource = inputs;
            lookUpOutputChannel.Properties.DataSource = outputs;
            lookUpOutputChannelBeforeFetchingImage.Properties.DataSource = outputs;
            lookUpOutputChannelAfterCameraReady.Properties.DataSource = outputs;
        }

        /// <summary>
        /// Returns the -1 "无" entry first, then 0 to count − 1 with the number as text; for
        /// example, count 3 gives -1, 0, 1, 2. A count of 0 gives only the -1 entry.
        /// </summary>
        private static List<KeyValuePair<int, string>> Channels(int count)
        {
            var channels = new List<KeyValuePair<int, string>> { new KeyValuePair<int, string>(-1, "无") };
            channels.AddRange(Enumerable.Range(0, count).Select(x => new KeyValuePair<int, string>(x, x.ToString())));
            return channels;
        }

        /// <summary>
        /// 变焦镜头控制器(型号ID)和串口列表
        /// </summary>
        private void BindZoomLens()
        {
            // The current texts are read before the lists are cleared and are looked up again
            // after the refill. A rebind therefore keeps the selection when the brand model and
            // port are still listed; otherwise IndexOf gives -1 and nothing is selected.
            var brand = cmbZoomLensControllerBrand.Text;
            var port = cmbZoomLensControllerPort.Text;
            cmbZoomLensControllerBrand.Properties.Items.Clear();
            cmbZoomLensControllerBrand.Properties.Items.AddRange(PluginManager.Instance.GetFactory<IZoomLensControllerFactory>().SupportedBrandModels);
            cmbZoomLensControllerPort.Properties.Items.Clear();
            cmbZoomLensControllerPort.Properties.Items.AddRange(SerialPort.GetPortNames());
            cmbZoomLensControllerBrand.SelectedIndex = cmbZoomLensControllerBrand.Properties.Items.IndexOf(brand);
            cmbZoomLensControllerPort.SelectedIndex = cmbZoomLensControllerPort.Properties.Items.IndexOf(port);
        }

        /// <summary>
        /// 按Camera选中品牌、型号和相机ID，并列出相机支持的触发源
        /// </summary>
        private void SelectCamera()
        {
            // Selection is by position in each existing list, which is not rebuilt here. A brand,
            // model or ID that is not listed leaves that editor without a selection.
            cmbBrand.SelectedIndex = cmbBrand.Properties.Items.IndexOf(Camera?.Model?.Brand);
            cmbModel.SelectedIndex = cmbModel.Properties.Items.IndexOf(Camera?.Model?.ModelNumber);
            cmbID.SelectedIndex = cmbID.Properties.Items.IndexOf(Camera?.Id);
            // Cleared on every call, so the trigger source list stays empty when no camera is
            // chosen.
            cmbTriggerSource.Properties.Items.Clear();
            if (Camera != null)
            {
                cmbTriggerSource.Properties.Items.AddRange(Camera.GetSupportedTriggerSources());
            }
        }

        /// <summary>
        /// The chosen camera and parameters are written into the config before the base-info change
        /// is raised, so handlers already see the new Camera.
        /// </summary>
        private void btnConnect_Click(object sender, EventArgs e)
        {
            UpdateCameraBase();
            OnCameraBaseInfoChangedHandler();
        }

        /// <summary>
        /// Unsubscribes and empties the list, so a later InitData would subscribe again. The zoom
        /// lens is uninitialised before the base handler runs.
        /// </summary>
        protected override void OnHandleDestroyed(EventArgs e)
        {
            EventNotificationCenter.UnSubscribe(_eventSubcribes.ToArray());
            _eventSubcribes.Clear();
            _zoomLens?.Uninit();
            base.OnHandleDestroyed(e);
        }
    }
}
