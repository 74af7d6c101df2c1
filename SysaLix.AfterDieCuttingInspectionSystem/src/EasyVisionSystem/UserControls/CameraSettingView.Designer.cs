using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraLayout;
using DevExpress.XtraTab;

namespace SysaLix.EasyVisionSystem.UserControls
{
    partial class CameraSettingView
    {
        private System.ComponentModel.IContainer components = null;

        private XtraTabControl xtraTabControlCamera;
        private XtraTabPage xtraTabPageCamera;
        private XtraTabPage xtraTabPageTrigger;
        private XtraTabPage xtraTabPageLight;
        private XtraTabPage xtraTabPageZoomLens;
        private XtraTabPage tbpgPreProcessors;
        private LayoutControl layoutControlCamera;
        private LayoutControl layoutControlTrigger;
        private LayoutControl layoutControlZoomLens;

        private ComboBoxEdit cmbBrand;
        private ComboBoxEdit cmbModel;
        private ComboBoxEdit cmbID;
        private TextEdit txtId;
        private SimpleButton btnConnect;
        private ComboBoxEdit cmbPixelFormat;
        private LabelControl lblImageSize;
        private TextEdit txtImageWidth;
        private TextEdit txtImageHeight;
        private ComboBoxEdit cmbExposure;
        private SpinEdit spnedtExposure;
        private TrackBarControl trackBarGain;
        private SpinEdit spnedtGain;
        private TrackBarControl trackBarGamma;
        private SpinEdit spnedtGamma;
        private TrackBarControl trackBarDelay;
        private SpinEdit spnedtDelay;
        private TextEdit txtLengthPerPixel;
        private SpinEdit spinDetectLegthTimeout;
        private SimpleButton btnLengthPerPixelDetection;
        private LayoutControlItem ctrlItemId;
        private LayoutControlItem ctrlItemIp;
        private LayoutControlItem ctrlItemConnect;
        private LayoutControlItem ctrlItemPixelFormat;
        private LayoutControlItem ctrlItemImageSize;
        private LayoutControlItem ctrlItemWidth;
        private LayoutControlItem ctrlItemHeight;
        private LayoutControlItem ctrlItemExposure;
        private LayoutControlItem ctrlItemExposureDigital;
        private LayoutControlItem ctrlItemGain;
        private LayoutControlItem ctrlItemGainDigital;
        private LayoutControlItem ctrlItemGamma;
        private LayoutControlItem ctrlItemGammaDigital;
        private LayoutControlItem ctrlItemDelay;
        private LayoutControlItem ctrlItemDelayDigital;
        private EmptySpaceItem spcItemGain;
        private EmptySpaceItem spcItemGamma;
        private EmptySpaceItem spcItemDelay;

        private RadioGroup radioTriggerMode;
        private ComboBoxEdit cmbTriggerSource;
        private LookUpEdit lookUpInputChannel;
        private LookUpEdit lookUpOutputChannel;
        private TextEdit txtFetchTimeoutInMs;
        private LookUpEdit lookUpOutputChannelBeforeFetchingImage;
        private LookUpEdit lookUpOutputChannelAfterCameraReady;
        private SpinEdit spnedtSingalNeglectCount;
        private LookUpEdit lookupMonitorFeedPort;
        private SpinEdit spinDetectThreadCount;

        private ComboBoxEdit cmbZoomLensControllerBrand;
        private ComboBoxEdit cmbZoomLensControllerPort;
        private SpinEdit spinZoomLensTimeoutMs;
        private TrackBarControl trkbZoomLensPosition;
        private SpinEdit spnZoomLensPosition;
        private SimpleButton btnZoomLensGoHome;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.xtraTabControlCamera = new XtraTabControl();
            this.xtraTabPageCamera = new XtraTabPage();
            this.xtraTabPageTrigger = new XtraTabPage();
            this.xtraTabPageLight = new XtraTabPage();
            this.xtraTabPageZoomLens = new XtraTabPage();
            this.tbpgPreProcessors = new XtraTabPage();
            this.layoutControlCamera = NewLayout("layoutControlCamera");
            this.layoutControlTrigger = NewLayout("layoutControlTrigger");
            this.layoutControlZoomLens = NewLayout("layoutControlZoomLens");
            this._lightingControl = new LightingControl() { Name = "lightingControl", Dock = DockStyle.Fill };
            this.SuspendLayout();
            // 
            // 相机
            // 
            this.cmbBrand = NewComboBox("cmbBrand");
            this.cmbModel = NewComboBox("cmbModel");
            this.cmbID = NewComboBox("cmbID");
            this.txtId = new TextEdit() { Name = "txtId" };
            this.btnConnect = new SimpleButton() { Name = "btnConnect", Text = "连接" };
            this.cmbPixelFormat = NewComboBox("cmbPixelFormat");
            this.lblImageSize = new LabelControl() { Name = "lblImageSize" };
            this.txtImageWidth = new TextEdit() { Name = "txtImageWidth" };
            this.txtImageHeight = new TextEdit() { Name = "txtImageHeight" };
            this.cmbExposure = NewComboBox("cmbExposure");
            this.cmbExposure.Properties.Items.AddRange(new object[] { "1/10000", "1/5000", "1/2000", "1/1000", "1/500", "1/250", "1/125", "1/60", "1/30", "1/15" });
            this.spnedtExposure = new SpinEdit() { Name = "spnedtExposure", ToolTip = "单位：us" };
            this.spnedtExposure.Properties.IsFloatValue = false;
            this.spnedtExposure.Properties.Increment = 100m;
            this.spnedtExposure.Properties.MinValue = 1m;
            this.spnedtExposure.Properties.MaxValue = 10000000m;
            this.trackBarGain = new TrackBarControl() { Name = "trackBarGain" };
            this.trackBarGain.Properties.Maximum = 100;
            this.spnedtGain = new SpinEdit() { Name = "spnedtGain" };
            this.spnedtGain.Properties.MaxValue = 100m;
            this.trackBarGamma = new TrackBarControl() { Name = "trackBarGamma" };
            this.trackBarGamma.Properties.Minimum = 0;
            this.trackBarGamma.Properties.Maximum = 40;
            this.spnedtGamma = new SpinEdit() { Name = "spnedtGamma" };
            this.spnedtGamma.Properties.Increment = 0.1m;
            this.spnedtGamma.Properties.MaxValue = 4m;
            this.trackBarDelay = new TrackBarControl() { Name = "trackBarDelay" };
            this.trackBarDelay.Properties.Maximum = 100000;
            this.spnedtDelay = new SpinEdit() { Name = "spnedtDelay", ToolTip = "单位：us" };
            this.spnedtDelay.Properties.IsFloatValue = false;
            this.spnedtDelay.Properties.MaxValue = 100000m;
            this.txtLengthPerPixel = new TextEdit() { Name = "txtLengthPerPixel", Enabled = false };
            this.spinDetectLegthTimeout = new SpinEdit() { Name = "spinDetectLegthTimeout", EditValue = 1000, ToolTip = "检测超时，单位：ms" };
            this.spinDetectLegthTimeout.Properties.IsFloatValue = false;
            this.spinDetectLegthTimeout.Properties.MaxValue = 600000m;
            this.btnLengthPerPixelDetection = new SimpleButton() { Name = "btnLengthPerPixelDetection", Text = "检测" };

            this.ctrlItemId = AddItem(this.layoutControlCamera, this.cmbID, "相机ID", 0, 2);
            this.ctrlItemIp = AddItem(this.layoutControlCamera, this.txtId, "相机IP", 0, 2, 0, 150);
            this.ctrlItemConnect = AddItem(this.layoutControlCamera, this.btnConnect, "", 0, 2, 160, 60);
            AddItem(this.layoutControlCamera, this.cmbBrand, "品牌", 0, 0);
            AddItem(this.layoutControlCamera, this.cmbModel, "型号", 0, 1);
            this.ctrlItemPixelFormat = AddItem(this.layoutControlCamera, this.cmbPixelFormat, "像素格式", 0, 3);
            this.ctrlItemImageSize = AddItem(this.layoutControlCamera, this.lblImageSize, "图像尺寸", 0, 4);
            this.ctrlItemWidth = AddItem(this.layoutControlCamera, this.txtImageWidth, "宽度", 0, 5, 0, 80);
            this.ctrlItemHeight = AddItem(this.layoutControlCamera, this.txtImageHeight, "高度", 0, 5, 130, 80);
            this.ctrlItemExposure = AddItem(this.layoutControlCamera, this.cmbExposure, "曝光", 0, 6, 0, 100);
            this.ctrlItemExposureDigital = AddItem(this.layoutControlCamera, this.spnedtExposure, "", 0, 6, 110, 110);
            this.ctrlItemGain = AddItem(this.layoutControlCamera, this.trackBarGain, "增益", 0, 7, 0, 130);
            this.ctrlItemGainDigital = AddItem(this.layoutControlCamera, this.spnedtGain, "", 0, 7, 140, 80);
            this.ctrlItemGamma = AddItem(this.layoutControlCamera, this.trackBarGamma, "伽马", 0, 8, 0, 130);
            this.ctrlItemGammaDigital = AddItem(this.layoutControlCamera, this.spnedtGamma, "", 0, 8, 140, 80);
            this.ctrlItemDelay = AddItem(this.layoutControlCamera, this.trackBarDelay, "触发延时", 0, 9, 0, 130);
            this.ctrlItemDelayDigital = AddItem(this.layoutControlCamera, this.spnedtDelay, "", 0, 9, 140, 80);
            this.spcItemGain = new EmptySpaceItem() { Name = "spcItemGain" };
            this.spcItemGamma = new EmptySpaceItem() { Name = "spcItemGamma" };
            this.spcItemDelay = new EmptySpaceItem() { Name = "spcItemDelay" };
            this.layoutControlCamera.Root.Items.AddRange(new BaseLayoutItem[] { this.spcItemGain, this.spcItemGamma, this.spcItemDelay });
            AddItem(this.layoutControlCamera, this.txtLengthPerPixel, "单位像素长度", 0, 10, 0, 100);
            AddItem(this.layoutControlCamera, this.btnLengthPerPixelDetection, "", 0, 10, 110, 50);
            AddItem(this.layoutControlCamera, this.spinDetectLegthTimeout, "检测超时", 0, 11);
            this.ctrlItemIp.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            this.ctrlItemConnect.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            // 
            // 触发
            // 
            this.radioTriggerMode = new RadioGroup() { Name = "radioTriggerMode" };
            this.radioTriggerMode.Properties.Columns = 2;
            this.radioTriggerMode.Properties.Items.AddRange(new[] { new RadioGroupItem(true, "触发模式"), new RadioGroupItem(false, "连续模式") });
            this.cmbTriggerSource = NewComboBox("cmbTriggerSource");
            this.lookUpInputChannel = NewChannelLookUp("lookUpInputChannel");
            this.lookUpOutputChannel = NewChannelLookUp("lookUpOutputChannel");
            this.txtFetchTimeoutInMs = new TextEdit() { Name = "txtFetchTimeoutInMs", ToolTip = "单位：ms" };
            this.lookUpOutputChannelBeforeFetchingImage = NewChannelLookUp("lookUpOutputChannelBeforeFetchingImage");
            this.lookUpOutputChannelAfterCameraReady = NewChannelLookUp("lookUpOutputChannelAfterCameraReady");
            this.spnedtSingalNeglectCount = new SpinEdit() { Name = "spnedtSingalNeglectCount" };
            this.spnedtSingalNeglectCount.Properties.IsFloatValue = false;
            this.spnedtSingalNeglectCount.Properties.MaxValue = 1000m;
            this.lookupMonitorFeedPort = NewChannelLookUp("lookupMonitorFeedPort");
            this.spinDetectThreadCount = new SpinEdit() { Name = "spinDetectThreadCount", EditValue = 1 };
            this.spinDetectThreadCount.Properties.IsFloatValue = false;
            this.spinDetectThreadCount.Properties.MinValue = 1m;
            this.spinDetectThreadCount.Properties.MaxValue = 64m;
            AddItem(this.layoutControlTrigger, this.radioTriggerMode, "触发方式", 0, 0);
            AddItem(this.layoutControlTrigger, this.cmbTriggerSource, "触发源", 0, 1);
            AddItem(this.layoutControlTrigger, this.lookUpInputChannel, "输入通道", 0, 2);
            AddItem(this.layoutControlTrigger, this.lookUpOutputChannel, "取图后输出", 0, 3);
            AddItem(this.layoutControlTrigger, this.txtFetchTimeoutInMs, "取图超时", 0, 4);
            AddItem(this.layoutControlTrigger, this.lookUpOutputChannelBeforeFetchingImage, "取图前输出", 0, 5);
            AddItem(this.layoutControlTrigger, this.lookUpOutputChannelAfterCameraReady, "相机就绪输出", 0, 6);
            AddItem(this.layoutControlTrigger, this.spnedtSingalNeglectCount, "忽略信号数", 0, 7);
            AddItem(this.layoutControlTrigger, this.lookupMonitorFeedPort, "来料监控口", 0, 8);
            AddItem(this.layoutControlTrigger, this.spinDetectThreadCount, "检测线程数", 0, 9);
            // 
            // 变焦镜头
            // 
            this.cmbZoomLensControllerBrand = NewComboBox("cmbZoomLensControllerBrand");
            this.cmbZoomLensControllerPort = NewComboBox("cmbZoomLensControllerPort");
            this.spinZoomLensTimeoutMs = new SpinEdit() { Name = "spinZoomLensTimeoutMs", ToolTip = "单位：ms" };
            this.spinZoomLensTimeoutMs.Properties.IsFloatValue = false;
            this.spinZoomLensTimeoutMs.Properties.MaxValue = 600000m;
            this.trkbZoomLensPosition = new TrackBarControl() { Name = "trkbZoomLensPosition", Enabled = false };
            this.spnZoomLensPosition = new SpinEdit() { Name = "spnZoomLensPosition", Enabled = false };
            this.spnZoomLensPosition.Properties.IsFloatValue = false;
            this.btnZoomLensGoHome = new SimpleButton() { Name = "btnZoomLensGoHome", Text = "回原点", Enabled = false };
            AddItem(this.layoutControlZoomLens, this.cmbZoomLensControllerBrand, "控制器", 0, 0);
            AddItem(this.layoutControlZoomLens, this.cmbZoomLensControllerPort, "端口", 0, 1);
            AddItem(this.layoutControlZoomLens, this.spinZoomLensTimeoutMs, "超时", 0, 2);
            AddItem(this.layoutControlZoomLens, this.trkbZoomLensPosition, "位置", 0, 3, 0, 130);
            AddItem(this.layoutControlZoomLens, this.spnZoomLensPosition, "", 0, 3, 140, 80);
            AddItem(this.layoutControlZoomLens, this.btnZoomLensGoHome, "", 0, 4, 0, 80);
            // 
            // xtraTabControlCamera
            // 
            this.xtraTabPageCamera.Text = "相机";
            this.xtraTabPageCamera.Controls.Add(this.layoutControlCamera);
            this.xtraTabPageTrigger.Text = "触发";
            this.xtraTabPageTrigger.Controls.Add(this.layoutControlTrigger);
            this.xtraTabPageLight.Text = "光源";
            this.xtraTabPageLight.Controls.Add(this._lightingControl);
            this.xtraTabPageZoomLens.Text = "变焦镜头";
            this.xtraTabPageZoomLens.Controls.Add(this.layoutControlZoomLens);
            this.tbpgPreProcessors.Text = "图像预处理";
            this.xtraTabControlCamera.Name = "xtraTabControlCamera";
            this.xtraTabControlCamera.Dock = DockStyle.Fill;
            this.xtraTabControlCamera.TabPages.AddRange(new[] { this.xtraTabPageCamera, this.xtraTabPageTrigger, this.xtraTabPageLight, this.xtraTabPageZoomLens, this.tbpgPreProcessors });
            this.xtraTabControlCamera.SelectedPageChanged += new TabPageChangedEventHandler(this.xtraTabControlCamera_SelectedPageChanged);
            // 
            // 事件
            // 
            this.cmbBrand.SelectedIndexChanged += new System.EventHandler(this.cmbBrand_SelectedIndexChanged);
            this.cmbModel.SelectedIndexChanged += new System.EventHandler(this.cmbModel_SelectedIndexChanged);
            this.cmbID.SelectedIndexChanged += new System.EventHandler(this.cmbID_SelectedIndexChanged);
            this.txtId.EditValueChanged += new System.EventHandler(this.txtId_EditValueChanged);
            this.btnConnect.Click += new System.EventHandler(this.btnConnect_Click);
            this.cmbPixelFormat.SelectedIndexChanged += new System.EventHandler(this.cmbPixelFormat_SelectedIndexChanged);
            this.txtImageWidth.EditValueChanged += new System.EventHandler(this.txtImageWidth_EditValueChanged);
            this.txtImageHeight.EditValueChanged += new System.EventHandler(this.txtImageWidth_EditValueChanged);
            this.cmbExposure.SelectedIndexChanged += new System.EventHandler(this.cmbExposure_SelectedIndexChanged);
            this.spnedtExposure.EditValueChanged += new System.EventHandler(this.spnedtExposure_EditValueChanged);
            this.trackBarGain.EditValueChanged += new System.EventHandler(this.trackBarGain_EditValueChanged);
            this.spnedtGain.EditValueChanged += new System.EventHandler(this.spnedtGain_EditValueChanged);
            this.trackBarGamma.EditValueChanged += new System.EventHandler(this.trackBarGamma_EditValueChanged);
            this.spnedtGamma.EditValueChanged += new System.EventHandler(this.spnedtGamma_EditValueChanged);
            this.trackBarDelay.EditValueChanged += new System.EventHandler(this.trackBarDelay_EditValueChanged);
            this.spnedtDelay.EditValueChanged += new System.EventHandler(this.spnedtDelay_EditValueChanged);
            this.btnLengthPerPixelDetection.Click += new System.EventHandler(this.btnLengthPerPixelDetection_Click);
            this.radioTriggerMode.EditValueChanged += new System.EventHandler(this.CameraTriggerProperty_EditValueChanged);
            this.cmbTriggerSource.SelectedIndexChanged += new System.EventHandler(this.CameraTriggerProperty_EditValueChanged);
            this.lookUpInputChannel.EditValueChanged += new System.EventHandler(this.CameraTriggerProperty_EditValueChanged);
            this.lookUpOutputChannel.EditValueChanged += new System.EventHandler(this.CameraTriggerProperty_EditValueChanged);
            this.txtFetchTimeoutInMs.EditValueChanged += new System.EventHandler(this.txtFetchTimeoutInMs_EditValueChanged);
            this.lookUpOutputChannelBeforeFetchingImage.EditValueChanged += new System.EventHandler(this.CameraTriggerProperty_EditValueChanged);
            this.lookUpOutputChannelAfterCameraReady.EditValueChanged += new System.EventHandler(this.CameraTriggerProperty_EditValueChanged);
            this.spnedtSingalNeglectCount.EditValueChanged += new System.EventHandler(this.CameraTriggerProperty_EditValueChanged);
            this.lookupMonitorFeedPort.EditValueChanged += new System.EventHandler(this.LookupMonitorFeedPort_EditValueChanged);
            this.spinDetectThreadCount.EditValueChanged += new System.EventHandler(this.SpinDetectThreadCount_EditValueChanged);
            this.cmbZoomLensControllerBrand.SelectedIndexChanged += new System.EventHandler(this.cmbZoomLensControllerBrand_SelectedIndexChanged);
            this.cmbZoomLensControllerPort.SelectedIndexChanged += new System.EventHandler(this.cmbZoomLensControllerPort_SelectedIndexChanged);
            this.spinZoomLensTimeoutMs.EditValueChanged += new System.EventHandler(this.CameraZoomLensProperty_EditValueChanged);
            this.trkbZoomLensPosition.EditValueChanged += new System.EventHandler(this.trkbZoomLensPosition_EditValueChanged);
            this.spnZoomLensPosition.EditValueChanged += new System.EventHandler(this.spnZoomLensPosition_EditValueChanged);
            this.btnZoomLensGoHome.Click += new System.EventHandler(this.btnZoomLensGoHome_Click);
            // 
            // CameraSettingView
            // 
            this.Controls.Add(this.xtraTabControlCamera);
            this.Name = "CameraSettingView";
            this.Size = new Size(420, 520);
            this.ResumeLayout(false);
        }

        private static LayoutControl NewLayout(string name)
        {
            var layout = new LayoutControl() { Name = name, Dock = DockStyle.Fill };
            layout.Root = new LayoutControlGroup() { Name = "Root", GroupBordersVisible = false };
            return layout;
        }

        private static ComboBoxEdit NewComboBox(string name)
        {
            var comboBox = new ComboBoxEdit() { Name = name };
            comboBox.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
            return comboBox;
        }

        private static LookUpEdit NewChannelLookUp(string name)
        {
            var lookUp = new LookUpEdit() { Name = name };
            lookUp.Properties.DisplayMember = "Value";
            lookUp.Properties.ValueMember = "Key";
            return lookUp;
        }

        /// <summary>
        /// 把控件放到布局的第row行(标题在控件左侧)，column 为每行的第几个控件组(当前只用0)
        /// </summary>
        private static LayoutControlItem AddItem(LayoutControl layout, Control control, string text, int column, int row, int x = 0, int width = 220)
        {
            control.Location = new Point(100 + column * 240 + x, 8 + row * 30);
            // A track bar keeps the row's height, so it covers no control of the rows below.
            if (control is TrackBarControl trackBar)
            {
                trackBar.Properties.AutoSize = false;
            }
            control.Size = new Size(width, 24);
            layout.Controls.Add(control);
            var item = new LayoutControlItem() { Name = "item" + control.Name, Control = control, Text = text, TextVisible = !string.IsNullOrEmpty(text) };
            layout.Root.Items.Add(item);
            return item;
        }
    }
}
