/*
 * Main ribbon window of the inspection station. The constructor first prepares the runtime (worker
 * thread count, UI synchronization context, message providers, camera factory, device, global and
 * project settings, image flow and devices), then builds the designer controls, then wires them
 * up. After start-up the form mostly reacts to notifications from EventNotificationCenter and to
 * the start/stop hooks on MainDetectMgr. Detection results redraw the canvas and statistics,
 * device state changes relight the status panel, and messages go to AppendMessage. Holding the
 * reset input starts a timed device reset, and double-clicking a workpiece on the canvas opens its
 * NG image.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Alerter;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraBars.ToastNotifications;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraLayout;
using DevExpress.XtraSplashScreen;
using SysaLix.EVSLib;
using SysaLix.EVSLib.Common;
using SysaLix.EVSLib.Message;
using SysaLix.EVSLib.Notification;
using SysaLix.EVSLib.Output;
using SysaLix.EVSLib.Settings;
using SysaLix.EVSCore.Notification;
using SysaLix.EVSCore.Camera;
using SysaLix.EVSCore.Common;
using SysaLix.PluginCore.Plugin;
using SysaLix.AfterDieCuttingInspectionSystem.Notification;
using SysaLix.AfterDieCuttingInspectionSystem.Setting;
using SysaLix.AfterDieCuttingInspectionSystem.Tools;
using SysaLix.Geometry;
using SysaLix.EasyCanvas.WindowsForms;
using SysaLix.EasyVisionSystem;
using SysaLix.EasyVisionSystem.Notification;
using SysaLix.EasyVisionSystem.MessageProvider;
using static AnalyseArea.Environment;
using SysaLix.Log;

namespace SysaLix.AfterDieCuttingInspectionSystem
{
    /// <summary>
    /// 主界面
    /// </summary>
    public partial class FrmMain : RibbonForm, IComponentForm
    {
        #region Fields

        /// <summary>
        /// Identifier of the selected algorithm tool; SelectedCcdIndex reads the camera number from
        /// all but its last two characters when no camera is fixed.
        /// </summary>
        private string _selectedAlgorithmToolId;
        private bool _offlineMode;

        #endregion

        #region Designer Fields

        private IContainer components;
        private RibbonControl ribbon;
        private RibbonPage rpProject;
        private RibbonPageGroup rpgProject;
        private RibbonStatusBar ribbonStatusBar;
        private BarButtonItem biNewProject;
        private ApplicationMenu applicationMenu;
        private BarButtonItem barButtonItem7;
        private BarButtonItem biAbout;
        private RibbonPage rpHelp;
        private RibbonPageGroup rpgHelp;
        private BarButtonItem biHelp;
        private BarButtonItem biOpenProject;
        private BarButtonItem biDeleteProject;
        private BarButtonItem biEditProject;
        private BarButtonItem biOpenProjectLink;
        private BarButtonItem biSaveProjectLink;
        private BarButtonItem ambiDeviceSetting;
        private BarButtonItem ambiCameraSetup;
        private BarButtonItem biSaveProject;
        private PopupMenu pmSaveProject;
        private BarButtonItem pmbiSaveProject;
        private BarButtonItem pmbiSaveAsProject;
        private BarButtonItem biAlgorithmToolAdd;
        private BarButtonItem barButtonItem1;
        private BarButtonItem barButtonItem2;
        private BarButtonItem barButtonItem3;
        private BarStaticItem biCompany;
        private SkinDropDownButtonItem skinDropDownButtonItem2;
        private SkinPaletteDropDownButtonItem skinPaletteDropDownButtonItem2;
        private BarStaticItem biVersion;
        private PanelControl pcTopView;
        private PanelControl pcDetectionResult;
        private SplitContainerControl splitContainerControl2;
        private SimpleButton btnBackLightAlgorithmToolAdd;
        private TileControl tileControl1;
        private PictureEdit peDetectionResult;
        private BarButtonItem bbAlgorithmToolEdit;
        private BarButtonItem bbAlgorithmToolCopy;
        private BarButtonItem bbAlgorithmToolPaste;
        private BarButtonItem bbAlgorithmToolDelete;
        private PopupMenu pmAlgorithmTool;
        private BarButtonItem ambiGlobalSetting;
        private BarButtonItem biPositionSetup;
        private RibbonPageGroup rpgReferenceImageSetup;
        private BarButtonItem biClearStatisticsInfo;
        private RibbonPageGroup rpgOther;
        private LayoutControl layoutControl1;
        private LabelControl labelControl5;
        private LabelControl labelControl4;
        private LabelControl labelControl3;
        private LabelControl lcTotalCount;
        private LabelControl labelControl1;
        private LayoutControlGroup Root;
        private LayoutControlItem layoutControlItem1;
        private LayoutControlItem layoutControlItem2;
        private LayoutControlItem layoutControlItem3;
        private LayoutControlItem layoutControlItem4;
        private LayoutControlItem layoutControlItem5;
        private BarEditItem beiBarCode;
        private RepositoryItemTextEdit ritxtBarCode;
        private LabelControl lcElapsedTime;
        private LabelControl lcYield;
        private LabelControl lcNgCount;
        private LayoutControlItem layoutControlItem6;
        private LayoutControlItem layoutControlItem7;
        private LayoutControlItem layoutControlItem8;
        private SplitContainerControl sccMainView;
        private BarButtonItem biExportToCSV;
        private ToastNotificationsManager toastNotificationsManager;
        private AlertControl alertControl;
        private BarButtonItem biRuntimeInfo;
        private RibbonPageGroup ribbonPageGroup1;
        private BarButtonItem biStartDetection;
        private BarButtonItem biStopDetection;
        private BarButtonItem ambiCameraCalibration;
        private BarButtonItem ambiCameraRectify;
        private RibbonPageGroup ribbonPageGroup2;
        private BarButtonItem ambiProjectSetting;
        private BarButtonItem pmbiStartDetection;
        private BarButtonItem btnDetectLocalImage;
        private FolderBrowserDialog folderBrowserDialog;
        private BarButtonItem ambiDataConsistency;
        private BarButtonItem ambiBackup;
        private BarStaticItem barOfflineMode;
        private BarButtonItem bbiBarCode;
        private BarButtonItem biClearStatisticsInfoLink;
        private BarButtonItem btnAlgorithmToolDependency;
        private BarButtonItem btnLog;
        private BarButtonItem biDeviceTurning;
        private SplitContainerControl splitContainerControl;
        private SimpleButton simpleButton3;
        private TileControl tileControl6;
        private TileGroup tileGroup4;
        private CanvasPanel canvasPanel;
        private BarButtonItem biImageSetup;
        private BarButtonItem biRepeatability;
        private ListBox lbMessage;
        private Panel pnlDeviceState;
        private Label label1;
        private Button btnJackerUpper;
        private ImageList imageList;
        private Label label3;
        private Button button1;
        private Label label2;
        private Label label7;
        private Button button5;
        private Label label8;
        private Button button6;
        private Label label9;
        private Button button7;
        private Label label4;
        private Button button2;
        private Label label5;
        private Button button3;
        private SimpleButton simpleButton1;
        private BarButtonItem btnViewNgImage;

        #endregion

        #region Properties

        /// <summary>
        /// Camera whose detection info is shown; 99 means none is fixed, and SelectedCcdIndex then
        /// derives the camera itself.
        /// </summary>
        public int CurrentCcdIndex { set; get; }

        private int SelectedCcdIndex
        {
            get
            {
                if (CurrentCcdIndex != 99)
                {
                    return CurrentCcdIndex;
                }
                //当CurrentCcdIndex=99时(未指定显示第几个相机的检测信息)，根据_selectedAlgorithmToolId返回第几个相机；若选择的算法工具为空时，返回相机总数
                if (!string.IsNullOrWhiteSpace(_selectedAlgorithmToolId))
                {
                    // Drops the last two characters and parses the rest, so an id of "201" yields
                    // "2" and camera 2; an id of two characters or fewer would leave nothing to
                    // parse.
                    return _selectedAlgorithmToolId.Substring(0, _selectedAlgorithmToolId.Length - 2).ParseInt();
                }
                // With no camera chosen and no tool selected, the camera total is returned.
                return SettingManager.DeviceSetting.Cameras;
            }
        }

        /// <summary>
        /// Returns the first control of the split container's right panel as a TileControl, or null
        /// if that control is of another type.
        /// </summary>
        public TileControl CurrentTileControl => splitContainerControl.Panel2.Controls[0] as TileControl;

        #endregion

        #region Other Fields
        private List<EventSubscribeResponse> _eventSubcribes = new List<EventSubscribeResponse>();
        private string _onlineModeText = "联机模式";
        private string _offlineModeText = "离线模式";
        /// <summary>
        /// Time the reset input was last seen pressed; null while it is released or once a reset
        /// has run, which cancels any pending hold check.
        /// </summary>
        private DateTime? _dtResetButton;
        private DateTime _lastDetectionTime = DateTime.Now.AddMinutes(-1);
        private string _lastPathDetectLocalImage = "";
        /// <summary>
        /// The pens and brushes take their colours from AppSetting when the form is created, and again
        /// after the global settings are saved.
        /// </summary>
        private Pen _okPen = new Pen(AppSetting.Instance.Color4OK, 8);
        private Pen _ngPen = new Pen(AppSetting.Instance.Color4NG, 8);
        private Font _font = new Font("Arial", 96);
        private Brush _ngBrush = new SolidBrush(AppSetting.Instance.Color4NG);
        private Brush _whiteBrush = new SolidBrush(Color.White);
        #endregion

        #region Constructors

        /// <summary>
        /// Runtime setup runs before InitializeComponent, so settings, project and devices are
        /// loaded before controls exist; InitComponent runs last because it configures those
        /// controls.
        /// </summary>
        public FrmMain()
        {
            InitStartupEnvironments();
            InitializeComponent();
            InitComponent();
        }
        #endregion

        #region Init

        private void InitStartupEnvironments()
        {
            var sm = new SplashScreenManager(this, typeof(FrmSplashScreen), true, true);

            // A stored count of 0 means "not configured", so a value is derived from the CPU count
            // once and saved; later start-ups reuse the saved value.
            if (AppSetting.Instance.WorkerThreadCount == 0)
            {
                AppSetting.Instance.WorkerThreadCount = Environment.ProcessorCount;
                // Leaves some cores free: 32 or more cores lose 6, 24–31 lose 4, 12–23 lose 2,
                // fewer keep all. For example, 16 cores give 14 workers and 8 cores give 8.
                if (AppSetting.Instance.WorkerThreadCount >= 32)
                {
                    AppSetting.Instance.WorkerThreadCount -= 6;
                }
                else if (AppSetting.Instance.WorkerThreadCount >= 24)
                {
                    AppSetting.Instance.WorkerThreadCount -= 4;
                }
                else if (AppSetting.Instance.WorkerThreadCount >= 12)
                {
                    AppSetting.Instance.WorkerThreadCount -= 2;
                }
                // Clamps the result so at least one worker thread is always configured.
                if (AppSetting.Instance.WorkerThreadCount <= 1)
                {
                    AppSetting.Instance.WorkerThreadCount = 1;
                }
                AppSetting.Save();
            }
            TPLUtils.SetWorkerThreadCount(AppSetting.Instance.WorkerThreadCount);

            //设置主运行线程(UI线程)对应的SynchronizationContext
            var context = TPLUtils.GetThreadSynchronizationContext();
            // The constructor runs on the thread creating the form, so the context and scheduler
            // captured here belong to the UI thread and let MainDetectMgr post work back to it.
            var scheduler = TPLUtils.GetThreadSynchronizationContextScheduler();
            MainDetectMgr.SetUiThreadSynchronizationContext(context, scheduler);

            MessageCenter.Instance.Register<MessageBoxProvider>();
            MessageCenter.Instance.Register<MessageDevToolTipProvider>();

            OutputManager.Init();

            PluginManager.Instance.GetFactory<ICameraControllerFactory>().Init();

            // Device settings load before the global settings and the project, and the project is
            // opened by its last used name before its project settings are read.
            SettingManager.LoadDeviceSetting();

            InitGlobalSetting();
            ProjectManager.Init();
            ProjectManager.Load(AppSetting.Instance.LastProjectName, true);
            SettingManager.LoadProjectSetting();

            InitImageProcessFlow();
            // Devices are initialised last, after the image process flow and all settings are in
            // place.
            DeviceManager.Instance.Init(true);
        }

        private void InitComponent()
        {

            // This starts on 99, the "no specific camera" value, so SelectedCcdIndex falls back to
            // the selected tool or to the camera count.
            CurrentCcdIndex = 99;
            if (AppSetting.Instance.ApplicationStarupFullScreen)
            {
                FormBorderStyle = FormBorderStyle.None;
                WindowState = FormWindowState.Maximized;
            }

            ((splitContainerControl.Panel1.Controls[0] as SimpleButton)).Click += AddAlgorithmTool;
            (splitContainerControl.Panel1.Controls[1] as SimpleButton).Click += SetAlgorithmToolSetting;

            // The right panel's first control is assumed to be the tile control; the cast gives
            // null, and the next line throws, if another control is placed first.
            var tileControl = splitContainerControl.Panel2.Controls[0] as TileControl;
            tileControl.AllowGroupHighlighting = true;
            tileControl.AllowItemHover = true;
            tileControl.AllowSelectedItem = true;
            tileControl.BorderStyle = BorderStyles.NoBorder;
            tileControl.Dock = DockStyle.Fill;
            tileControl.HorizontalContentAlignment = DevExpress.Utils.HorzAlignment.Near;
            tileControl.IndentBetweenGroups = 16;
            tileControl.ItemImageAlignment = TileItemContentAlignment.TopCenter;
            tileControl.ItemImageScaleMode = TileItemImageScaleMode.ZoomInside;
            tileControl.Location = new System.Drawing.Point(0, 0);
            tileControl.MaxId = 14;
            tileControl.Padding = new Padding(6, 3, 6, 3);
            tileControl.RowCount = 1;
            tileControl.ScrollMode = TileControlScrollMode.ScrollBar;
            // Selecting a tile is reported through TileControl_SelectedItemChanged.
            tileControl.SelectedItemChanged += TileControl_SelectedItemChanged;

            canvasPanel.Canvas.BackColor = Color.Gray;
            canvasPanel.MouseDoubleClick += CanvasPanel_MouseDoubleClick;

            biVersion.Caption = GetVersionNumber();

            // Each subscription response is collected in _eventSubcribes. A CCD operation
            // notification reloads the whole project.
            EventNotificationCenter.Subcribe<AlgorithmToolAppearanceRefreshNotificationData>(OnAlgorithmToolAppearanceRefreshHandler, ref _eventSubcribes, true);
            EventNotificationCenter.Subcribe<AlgorithmToolShowModalEventNotificationData>(OnAlgorithmToolShowModalHandler, ref _eventSubcribes, true);
            EventNotificationCenter.Subcribe<MotionCardConnectionStateChanged>(OnMotionCardConnectionStateChangedHandler, ref _eventSubcribes, true);
            EventNotificationCenter.Subcribe<InputStateChanged>(OnInputStateChangedHandler, ref _eventSubcribes, true);
            EventNotificationCenter.Subcribe<DetectionEventNotificationData>(OnDetectionEventHandler, ref _eventSubcribes, true);
            EventNotificationCenter.Subcribe<DeviceStateChanged>(OnDeviceStateChanged, ref _eventSubcribes, true);
            EventNotificationCenter.Subcribe<MessageEvent>(OnMessageEvent, ref _eventSubcribes, true);
            EventNotificationCenter.Subcribe<CCDOperationNotificationData>(_ => ReloadProject(), ref _eventSubcribes, true);

            MainDetectMgr.BeforeDetectionStartHandler += BeforeDetectionStart;
            MainDetectMgr.AfterDetectionStartHandler += AfterDetectionStart;
            MainDetectMgr.BeforeDetectionStopHandler += BeforeDetectionStop;
            MainDetectMgr.AfterDetectionStopHandler += AfterDetectionStop;

            BarCodeManager.BarCodeEventHandler += BarCodeManager_BarCodeEventHandler;
            // Started once MessageEvent is subscribed, so a scanner that fails to open is listed.
            BarCodeManager.Init();

            // The global setting menu entry is shown or hidden purely from the device setting
            // flag.
            ambiGlobalSetting.Visibility = SettingManager.DeviceSetting.MenuGlobalSettingVisible ? BarItemVisibility.Always : BarItemVisibility.Never;

            // Buttons start in online or offline state according to the device setting's offline
            // flag.
            UpdateButtons(!SettingManager.DeviceSetting.IsOffline);

            // Custom shortcuts are applied to the algorithm tool edit, delete, copy and paste
            // items only when shortcut settings exist; otherwise the designer shortcuts stay.
            if (AppSetting.Instance.ShortCutSettings.Length > 0)
            {
                ShortCutManager.Instance.Init(AppSetting.Instance.ShortCutSettings);
                bbAlgorithmToolEdit.ItemShortcut = new BarShortcut((System.Windows.Forms.Keys)ShortCutManager.Instance.GetKey(ShortCutManager.ACTION_EDIT, ShortCutManager.ALGORITHM_TOOL));
                bbAlgorithmToolDelete.ItemShortcut = new BarShortcut((System.Windows.Forms.Keys)ShortCutManager.Instance.GetKey(ShortCutManager.ACTION_DELETE, ShortCutManager.ALGORITHM_TOOL));
                bbAlgorithmToolCopy.ItemShortcut = new BarShortcut((System.Windows.Forms.Keys)ShortCutManager.Instance.GetKey(ShortCutManager.ACTION_COPY, ShortCutManager.ALGORITHM_TOOL));
                bbAlgorithmToolPaste.ItemShortcut = new BarShortcut((System.Windows.Forms.Keys)ShortCutManager.Instance.GetKey(ShortCutManager.ACTION_PASTE, ShortCutManager.ALGORITHM_TOOL));
            }

            // Status labels carry a DeviceState name in their Tag, and their text becomes that
            // state's description; labels without a Tag keep their text, and a Tag that is not a
            // state name makes Enum.Parse throw.
            foreach (var control in pnlDeviceState.Controls)
            {
                var label = (control as Label);
                if (label == null) continue;
                if (label.Tag != null)
                {
                    var state = (DeviceState)Enum.Parse(typeof(DeviceState), label.Tag.ToString());
                    label.Text = state.GetDescription<DeviceState>();
                }
            }

            InitAlgorithmToolTiles();
        }
        #endregion

        #region dotnet function
        /// <summary>
        /// Maps a double-click from view coordinates to real image coordinates and then into the
        /// stitched large image, finds the first workpiece position whose polygon contains that
        /// point, and opens its NG image if the current detection flagged it NG.
        /// </summary>
        private void CanvasPanel_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            int workpieceIndex = -1;
            var ptLarge = canvasPanel.Canvas.ViewPort.ToRealPoint(e.Location);
            // 变换成大图的坐标系
            var ptConvert = StitchHelper.Instance.GetPoint4LargeImage(ptLarge);
            for (var i = 0; i < SettingManager.ProjectSetting.WorkpiecePositions.Count; i++)
            {
                var workpieceInfo = SettingManager.ProjectSetting.WorkpiecePositions[i];
                if (IsPointInAreaInfo(ptConvert, workpieceInfo))
                {
                    workpieceIndex = i;
                    break;
                }
            }
            // Nothing happens if the click hit no workpiece or no detection object exists yet.
            if (workpieceIndex >= 0 && DeviceManager.Instance.DetectingObject != null)
            {
                if (DeviceManager.Instance.DetectingObject.WorkpieceNgResult[workpieceIndex].Value)
                {
                    // The viewer takes a 1-based workpiece number, so the 0-based index is shifted
                    // by one.
                    ViewNgImage(workpieceIndex + 1);
                }
            }
        }


        /// <summary>
        /// Builds the area's polygon vertices via DeviceManager and tests the point against that
        /// polygon.
        /// </summary>
        private bool IsPointInAreaInfo(PointF p, AreaInfo area)
        {
            var vertexes = DeviceManager.Instance.GetVertexes(area, out _);
            return PositionUtility.IsPointInPolygon(p, vertexes);
        }

        /// <summary>
        /// A reset needs the button held for about three seconds. Each press stamps _dtResetButton
        /// and starts a background check, and a release clears the stamp. If the button is
        /// released, or pressed again so the stamp is newer, before the check runs, the elapsed
        /// time is under 3000 ms or the stamp is null and no reset happens.
        /// </summary>
        private void OnInputStateChangedHandler(InputStateChanged obj)
        {
            if (obj.NewValue[SettingManager.DeviceSetting.InputPort4ResetDevice])
            {
                _dtResetButton = DateTime.Now;
                Task.Run(() =>
                {
                    var holdTimeInMs = 3000;
                    Thread.Sleep(holdTimeInMs);
                    if (_dtResetButton.HasValue)
                    {
                        if ((DateTime.Now - _dtResetButton.Value).TotalMilliseconds > holdTimeInMs)
                        {
                            ResetDevice();
                            // Clearing the stamp after the reset stops a later check from the same
                            // hold firing a second time.
                            _dtResetButton = null;
                        }
                    }
                });
            }
            else
            {
                _dtResetButton = null;
            }
        }

        /// <summary>
        /// Stops a running detection first, then refuses to reset while the material-ready input is
        /// on. Otherwise it resets the device and homes the axes, showing a waiting form until
        /// homing returns.
        /// </summary>
        private void ResetDevice()
        {
            var msg = "复位按钮被按下";
            LoggerHelper.Info(msg);
            AppendMessage(msg);

            if (MainDetectMgr.IsStarted)
            {
                MainDetectMgr.Stop();
            }

            // 检查左站是否有物料
            if (DeviceManager.Instance.IOInputArray[
                SettingManager.DeviceSetting.InputPort4MaterialReady])
            {
                XtraMessageBox.Show("请先移除物料，以防传送轴不能调整到位", "提示信息", MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
                return;
            }

            DeviceManager.Instance.ResetDevice();
            SplashScreenManager.ShowForm(this,typeof(FrmWaiting), true, true, false);
            DeviceManager.Instance.AxesGoHome();
            SplashScreenManager.CloseForm();
            LoggerHelper.Info("复位完成");
        }

        /// <summary>
        /// A DetectionStarted event only clears the canvas, through BeginInvoke so the control is
        /// touched on its own thread. Any other event is treated as a finished detection: it logs a
        /// summary, drives the yellow light, updates the result icon and statistics, and shows the
        /// result image.
        /// </summary>
        private void OnDetectionEventHandler(DetectionEventNotificationData obj)
        {
            if (obj.Type == DetectionEventNotificationData.EventType.DetectionStarted)
            {
                BeginInvoke(new Action(() =>
                {
                    // 清空
                    canvasPanel.Canvas.Image = null;
                    canvasPanel.Canvas.Invalidate();
                }));
                return;
            }
            // Elapsed time is in milliseconds and printed in seconds with one decimal, so 2350
            // becomes "2.4".
            string msg = $"物料{obj.DetectionObject.Sequence}检测完成，NG个数：{obj.DetectionObject.WorkpieceNgResult.Count(x => x.Value.Value)}, 耗时(s)：{obj.DetectionObject.ElapsedTime / 1000.0:F1}";
            AppendMessage(msg);
            // The yellow light output is switched on for an NG material and off otherwise.
            DeviceManager.Instance.TriggerIoPortOn(SettingManager.DeviceSetting.OutputPort4YellowLight, obj.DetectionObject.IsNg);

            peDetectionResult.EditValue = obj.DetectionObject.IsNg
                ? Properties.Resources.notify_error
                : Properties.Resources.notify_sucess;
            UpdateStatistics(DeviceManager.Instance.Yield,obj.DetectionObject);
            var detectionImage = GetDetectionResultImage(obj.DetectionObject);

            // The canvas was emptied when the detection started, so the first result image after
            // each start is fitted to the view; an image replaced without a fresh start keeps the
            // current zoom.
            var first = canvasPanel.Canvas.Image == null;
            canvasPanel.Canvas.SetInitBitmap(detectionImage);
            if (first)
            {
                canvasPanel.Canvas.FitView();
            }
            canvasPanel.Canvas.Invalidate();
            // The detection object's image is disposed once the result image has been set on the
            // canvas.
            obj.DetectionObject.Image?.Dispose();
        }

        private void OnDeviceStateChanged(DeviceStateChanged obj)
        {
            SetDeviceState(obj.State);
        }

        /// <summary>
        /// Buttons in the status panel carry a DeviceState's numeric value in their Tag, so every
        /// Button there needs a Tag. The matching button gets image 2 when the state is Ng and
        /// image 1 otherwise, and every other button gets image 0, so only one button is lit.
        /// </summary>
        private void SetDeviceState(DeviceState state)
        {
            foreach (var control in pnlDeviceState.Controls)
            {
                var button = (control as Button);
                if (button == null) continue;
                if (button.Tag.ToString() == ((int) state).ToString())
                {
                    button.ImageIndex = (int)state == (int) DeviceState.Ng ? 2 : 1;
                }
                else
                {
                    button.ImageIndex = 0;
                }
            }

            // Each state change is also written to the message list through its description.
            AppendMessage(state.GetDescription<DeviceState>());
        }

        /// <summary>
        /// Public so messages published as MessageEvent reach the same list as the form's own
        /// messages.
        /// </summary>
        public void OnMessageEvent(MessageEvent obj)
        {
            AppendMessage(obj.Message);
        }
        #endregion
    }
}
