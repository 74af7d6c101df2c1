/*
 * Edits the camera settings of each image processing flow (CCD) of the current project and
 * previews images grabbed with them. Each flow gets an outer tab page, and each of its camera
 * configs gets an inner page that holds one CameraSettingView. The flows are keyed by their Index
 * in _imageProcessFlows and _ccdConfigDictionary, and the save and getter methods read both.
 * Images come from a single fetch, from a background loop that marshals FetchImage onto the UI
 * thread, or from a local file. RefreshImage keeps a copy in _lastBitmap, and preprocessor preview
 * notifications run against that copy. OK, or Cancel after a CCD or config page was added or
 * deleted, runs SaveCameraConfig. It writes the views back into the project flows, saves them and
 * publishes a finished notification. Subscriptions made at construction are released when the
 * window handle is destroyed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.Data.Extensions;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTab;
using DevExpress.XtraTab.Buttons;
using DevExpress.XtraTab.ViewInfo;
using SysaLix.AppUtils;
using SysaLix.EasyCanvas;
using SysaLix.EasyVisionSystem.AppCode;
using SysaLix.EasyVisionSystem.Notification;
using SysaLix.EasyVisionSystem.UserControls;
using SysaLix.EVSCore;
using SysaLix.EVSCore.AlgorithmTools;
using SysaLix.EVSCore.Camera;
using SysaLix.EVSCore.Common;
using SysaLix.EVSCore.IOController;
using SysaLix.EVSCore.Light;
using SysaLix.EVSCore.Notification;
using SysaLix.EVSCore.Preprocessor;
using SysaLix.EVSCore.Project;
using SysaLix.EVSLib;
using SysaLix.EVSLib.Cameras;
using SysaLix.EVSLib.Message;
using SysaLix.EVSLib.Notification;
using SysaLix.EVSLib.Project;
using SysaLix.EVSLib.Settings;
using SysaLix.Log;
using SysaLix.PluginCore.Plugin;
using SysaLix.AfterDieCuttingInspectionSystem.Properties;

namespace SysaLix.EasyVisionSystem
{
    /// <summary>
    /// 相机设置窗体，可支持修改多个相机，以及相机配置
    /// </summary>
    public class FrmCameraConfig : DevExpress.XtraBars.Ribbon.RibbonForm
    {
        /// <summary>
        /// Looked up in OnLoad from the project lighting setting; stays null when the setting has
        /// no Id or the factory returns no controller.
        /// </summary>
        ILightController _lightController;

        /// <summary>
        /// Scrollable host for the canvas in the left split panel; it raises the zoom-fit and
        /// local-image events, and Canvas_MouseDown stores the press point in it before panning or
        /// opening its popup menu.
        /// </summary>
        private LbtScrollableControl canvasContainer;
        /// <summary>
        /// Surface the Canvas draws on, docked inside canvasContainer.
        /// </summary>
        private Panel canvasRenderControl;

        /// <summary>
        /// Created in InitCanvas and disposed in OnHandleDestroyed.
        /// </summary>
        private Canvas _canvas;
        /// <summary>
        /// Form-owned copy of the last raw image shown; RefreshImage disposes the old copy before
        /// replacing it, and previews clone it so preprocessing never changes it.
        /// </summary>
        private Bitmap _lastBitmap;

        /// <summary>
        /// 初始化默认选项卡Index
        /// </summary>
        int _defaultTabIndex { get; set; }
        /// <summary>
        /// Set at the end of OnLoad; until then OnVisibleChanged ignores visibility changes, so
        /// neither tab selection nor capture toggling runs during construction.
        /// </summary>
        private bool _isLoadForm;

        /// <summary>
        /// 是否修改了CCD配置
        /// </summary>
        private bool _isModifyConfig;

        /// <summary>
        /// Tags of the outer tab header buttons, matched through Tag.ToString() in
        /// XtraTabControlCCD_CustomHeaderButtonClick.
        /// </summary>
        private const string ADD_CCD = "AddCCD";
        private const string DELETE_CCD = "DeleteCCD";

        /// <summary>
        /// Tags of the header buttons on each inner (per-flow) tab control.
        /// </summary>
        private const string ADD_CONFIG = "AddConfig";
        private const string DELETE_CONFIG = "DeleteConfig";

        /// <summary>
        /// Flows shown by the form; InitCcdSettingConfig rebuilds every page from this array, so
        /// add and delete CCD keep it in step with the pages.
        /// </summary>
        private ImageProcessFlowConfig[] _configs;

        //Ctrl键是否按下
        private bool _isCtrlDown;

        //是否连续抓图
        private bool _isContinueCapture;

        /// <summary>
        /// 采集图像之前触发的事件
        /// </summary>
        public event EventHandler<UserControls.FetchImageEventArgs> BeforeFetchingImageHandler;

        /// <summary>
        /// 采集到图像处理之前触发的事件
        /// </summary>
        public event EventHandler<UserControls.FetchImageEventArgs> AfterFetchingImageHandler;


        /// <summary>
        /// 工位图像处理流程Id与ImageProcessFlowSetting的映射关系
        /// </summary>
        private Dictionary<int, ImageProcessFlowConfig> _imageProcessFlows = new Dictionary<int, ImageProcessFlowConfig>();

        /// <summary>
        /// 工位图像处理流程Id与相机配置列表的映射关系
        /// </summary>
        private Dictionary<int, List<CameraSettingView>> _ccdConfigDictionary = new Dictionary<int, List<UserControls.CameraSettingView>>();

        /// <summary>
        /// Replaced by each StartCapture and set to null by StopCapture; the capture loop treats
        /// null the same as a cancellation.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();

        /// <summary>
        ///  构造函数
        /// </summary>
        /// <param name="tabIndex"></param>
        /// <param name="imageProcessFlowConfigs"></param>
        public FrmCameraConfig(int tabIndex, ImageProcessFlowConfig[] imageProcessFlowConfigs)
        {
            // Both are assigned before InitMyComponent, because it builds the tabs from _configs
            // and selects the page at _defaultTabIndex.
            _defaultTabIndex = tabIndex;
            _configs = imageProcessFlowConfigs;
            // Must run first: InitMyComponent adds controls to splitContainerControl and
            // xtraTabControlCCD, which the designer code creates.
            InitializeComponent();
            InitMyComponent();
        }

        /// <summary>
        /// Filled by Subcribe through ref; OnHandleDestroyed passes every entry to UnSubscribe.
        /// </summary>
        private List<EventSubscribeResponse> _eventSubcribes = new List<EventSubscribeResponse>();

        private void InitMyComponent()
        {
            // The form has no border, so pressing on the top bar is what drags the window.
            pnlTopBar.MouseDown += (sender, args) => WinFormUtil.DragMoveEventHandler.Invoke(Handle, args);
            EventNotificationCenter.Subcribe<PreprocessorPreviewNotification>(OnImagePreprocessorPreviewHandler, ref _eventSubcribes);
            EventNotificationCenter.Subcribe<CcdSettingChangedEventNotificationData>(OnCcdSettingChangedHandler, ref _eventSubcribes);

            canvasRenderControl = new Panel()
            {
                Dock = DockStyle.Fill,
                AutoSize = true,
            };

            {
                // The canvas host is built here instead of in the designer and placed in the left
                // split panel beside the toolbar.
                canvasContainer = new LbtScrollableControl()
                {
                    AlwaysScrollActiveControlIntoView = false,
                    Dock = DockStyle.Fill,
                    FireScrollEventOnMouseWheel = true,
                    Location = new Point(0, 31),
                    Name = "canvasContainer",
                    ScrollBarSmallChange = 1,
                    BarLoadImageButtonVisible = false,
                    BarRedrawButtonVisible = false,
                };
                canvasContainer.ZoomFitImageHandler += btnFitImage_Click;
                canvasContainer.LoadLocalImageHandler += CanvasContainer_LoadLocalImageHandler;
                canvasContainer.Controls.Add(canvasRenderControl);
                splitContainerControl.Panel1.Controls.Add(canvasContainer);
                // A Fill-docked control at the front of the z-order is docked last, so the
                // container takes only the space left below the Top-docked pnlTopbars.
                canvasContainer.BringToFront();
            }

            InitCanvas();
            InitCcdSettingConfig();

            // The add and delete CCD buttons and their handler exist only when the project allows
            // changing the number of flows.
            if (ProjectManager.CurrentProject.AllowModifyImageProcessFlowConfigNumber)
            {
                // The buttons carry ADD_CCD and DELETE_CCD as tags, which the click handler
                // switches on.
                xtraTabControlCCD.CustomHeaderButtons.AddRange(new[]
                {
                    new CustomHeaderButton((ButtonPredefines)4, "添加CCD", 30, true, true, ImageLocation.MiddleCenter, null, (AppearanceObject)null, "添加CCD", ADD_CCD, null, true),
                    new CustomHeaderButton((ButtonPredefines)5, "删除CCD", 35, true, true, ImageLocation.MiddleCenter, null, (AppearanceObject)null, "删除CCD", DELETE_CCD, null, true),
                });

                xtraTabControlCCD.CustomHeaderButtonClick += XtraTabControlCCD_CustomHeaderButtonClick;
            }
        }

        /// <summary>
        /// Clears the pages and both dictionaries before rebuilding, because AddCcdTabPages uses
        /// Dictionary.Add, which throws on a key that is already present.
        /// </summary>
        private void InitCcdSettingConfig()
        {
            xtraTabControlCCD.SuspendLayout();
            xtraTabControlCCD.TabPages.Clear();
            _imageProcessFlows.Clear();
            _ccdConfigDictionary.Clear();
            AddCcdTabPages(_configs);

            xtraTabControlCCD.ResumeLayout(false);
            // Selects by position, whereas OnVisibleChanged selects the page whose Tag (flow
            // Index) equals _defaultTabIndex; the two agree only while each flow's Index equals
            // its position.
            xtraTabControlCCD.SelectedTabPageIndex = _defaultTabIndex;
        }

        /// <summary>
        /// 为每个图像处理流程添加一个CCD页，其中每个相机配置一页
        /// </summary>
        private void AddCcdTabPages(IEnumerable<ImageProcessFlowConfig> configs)
        {
            // An empty sequence adds nothing; two configs with the same Index make Dictionary.Add
            // throw an ArgumentException.
            foreach (var config in configs)
            {
                var index = config.Index;

                _imageProcessFlows.Add(index, config);
                _ccdConfigDictionary.Add(index, new List<CameraSettingView>());

                // The outer page Tag holds the flow Index, which the delete CCD case and
                // OnVisibleChanged read back.
                var xtraTabPage = new XtraTabPage()
                {
                    Dock = DockStyle.Fill,
                    Text = config.Name,
                    Tag = index,
                };

                // The inner control's Tag also holds the flow Index, which
                // TabPageContainer_CustomHeaderButtonClick and UpdateCcdSettingConfig read with
                // ParseInt.
                var tabControlContainer = new XtraTabControl();
                tabControlContainer.BeginInit();

                tabControlContainer.Dock = DockStyle.Fill;
                tabControlContainer.Tag = index;

                if (config.AllowModifyCameraConfigNumber)
                {
                    tabControlContainer.CustomHeaderButtons.AddRange(new[]
                    {
                        new CustomHeaderButton((ButtonPredefines)4, "添加配置", 30, true, true, ImageLocation.MiddleCenter, null, (AppearanceObject)null, "添加配置", ADD_CONFIG, null, true),
                        new CustomHeaderButton((ButtonPredefines)5, "删除配置", 35, true, true, ImageLocation.MiddleCenter, null, (AppearanceObject)null, "删除配置", DELETE_CONFIG, null, true),
                    });

                    tabControlContainer.CustomHeaderButtonClick += TabPageContainer_CustomHeaderButtonClick;
                }

                // One page per position; for example, three configs give pages titled "1", "2" and
                // "3" with Tags 0, 1 and 2.
                for (int i = 0; i < config.CameraConfigs.Count; i++)
                {
                    InsertTabControlConsecutive(tabControlContainer, config, i);
                }

                tabControlContainer.SelectedTabPageIndex = 0;
                xtraTabPage.Controls.Add(tabControlContainer);
                xtraTabControlCCD.TabPages.Add(xtraTabPage);
                tabControlContainer.EndInit();
            }
        }

        /// <summary>
        /// 添加或者删除CCD
        /// </summary>
        private void XtraTabControlCCD_CustomHeaderButtonClick(object sender, CustomHeaderButtonEventArgs e)
        {
            // Only buttons with a Tag are handled; the sender is the outer CCD tab control.
            if (sender is XtraTabControl xtraTabControl && e.Button.Tag != null)
            {
                switch (e.Button.Tag.ToString())
                {
                    // Creates and registers a new flow in the project at once, appends it to
                    // _configs and builds its page through the same path as the startup pages.
                    case ADD_CCD:
                        // The new flow gets its page at once, so OK (or Cancel, which then saves
                        // too) finds a page for every flow of the project.
                        var imageProcessFlow = UiInteractionMgr.CurrentProject.CreateProcessFlow();
                        UiInteractionMgr.CurrentProject.AddProcessFlow(imageProcessFlow);
                        _configs = _configs.Concat(new[] { imageProcessFlow }).ToArray();
                        AddCcdTabPages(new[] { imageProcessFlow });
                        // The new page is the last one, so selecting Count - 1 shows it.
                        xtraTabControl.SelectedTabPageIndex = xtraTabControl.TabPages.Count - 1;
                        // Setting the flag makes Cancel save as well, so the project keeps the
                        // flow it already holds.
                        _isModifyConfig = true;

                        //添加和删除 CCD，通知设备重启
                        EventNotificationCenter.Send(new CCDOperationNotificationData()
                        {
                            CcdIndex = imageProcessFlow.Index,
                            Type = CCDOperationNotificationData.OperationType.AddCCD,
                        });
                        break;

                    case DELETE_CCD:
                        // The last remaining flow cannot be deleted.
                        if (xtraTabControl.TabPages.Count == 1)
                        {
                            XtraMessageBox.Show("不能删除唯一的CCD", "提示", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            break;
                        }

                        if (XtraMessageBox.Show("确定要删除 " + xtraTabControl.SelectedTabPage.Text + " 吗？", "提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            // The Tag is the flow Index, not the page position, so the right flow
                            // is deleted even after earlier deletions have shifted the positions.
                            var ccdIndex = (int)xtraTabControl.SelectedTabPage.Tag;
                            // The project drops the flow now, before OK or Cancel; the changes are
                            // written when either button saves.
                            UiInteractionMgr.CurrentProject.DeleteProcessFlow(ccdIndex);
                            // The page and its views go with the flow.
                            _configs = _configs.Where(x => x.Index != ccdIndex).ToArray();
                            _imageProcessFlows.Remove(ccdIndex);
                            _ccdConfigDictionary.Remove(ccdIndex);
                            xtraTabControl.TabPages.Remove(xtraTabControl.SelectedTabPage);
                            _isModifyConfig = true;
                            //添加和删除 CCD，通知设备重启
                            EventNotificationCenter.Send(new CCDOperationNotificationData()
                            {
                                CcdIndex = ccdIndex,
                                Type = CCDOperationNotificationData.OperationType.DeleteCCD,
                            });
                        }
                        break;
                }
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            // Used only for the debug timing log below.
            var tick = Environment.TickCount;
            var setting = ProjectManager.CurrentProject.LoadSetting<LightControllerSetting>(ProjectSettingType.Lighting,
                false);
            // With no controller Id configured, no lookup is made and _lightController stays null;
            // a failed lookup only warns, and loading goes on.
            if (!string.IsNullOrWhiteSpace(setting.Id))
            {
                _lightController = PluginManager.Instance.GetFactory<ILightControllerFactory>().GetController(setting.Id);
                if (_lightController == null)
                {
                    MessageCenter.Instance.Warn("光源控制器连接失败:" + setting.Id, MessageMode.MessageBox);
                }
            }

            // Set before base.OnLoad raises Load, which enables OnVisibleChanged from then on.
            _isLoadForm = true;
            base.OnLoad(e);
            LoggerHelper.Debug($"OnLoad Finished {Environment.TickCount - tick}ms");
        }

        /// <summary>
        /// Unsubscribes first so that notifications no longer reach a form without a handle, then
        /// disposes the canvas, stops the capture loop and frees the stored frame.
        /// </summary>
        protected override void OnHandleDestroyed(EventArgs e)
        {
            EventNotificationCenter.UnSubscribe(_eventSubcribes.ToArray());
            DisposeCanvas();
            StopCapture();
            _lastBitmap?.Dispose();
            base.OnHandleDestroyed(e);
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            // Any visibility change while continuous capture is on clicks the toggle, which stops
            // the loop, so hiding through OK or Cancel ends the capture.
            var visible = Visible;

            if (!_isLoadForm) return;

            if (_isContinueCapture)
            {
                btnContinuousFeth.PerformClick();
            }

            if (visible)
            {
                // Picks the page whose Tag equals _defaultTabIndex; when none matches,
                // FirstOrDefault yields null.
                xtraTabControlCCD.SelectedTabPage = xtraTabControlCCD.TabPages.FirstOrDefault(x => (int)x.Tag == _defaultTabIndex);
            }

            base.OnVisibleChanged(e);
        }

        /// <summary>
        /// 初始化相机控件
        /// </summary>
        private void InitCanvas()
        {
            // The canvas draws onto canvasRenderControl; its mouse, key and scale events are wired
            // below.
            _canvas = new Canvas(canvasRenderControl)
            {
                Name = "CameraViewer",
                BackColor = Color.FromArgb(86, 86, 86),
            };

            _canvas.MouseMove += Canvas_MouseMove;
            _canvas.MouseUp += Canvas_MouseUp;
            _canvas.MouseDown += Canvas_MouseDown;

            _canvas.KeyDown += Canvas_KeyDown;
            _canvas.KeyUp += Canvas_KeyUp;

            _canvas.ScaleChanged += Canvas_ScaleChanged;
        }

        private void DisposeCanvas()
        {
            _canvas?.Dispose();
        }

        private void Canvas_KeyUp(object sender, CanvasKeyEventArgs e)
        {
            // Each key event overwrites the flag with whether the Control modifier is part of that
            // event's KeyData.
            _isCtrlDown = e.KeyData.HasFlag(Keys.Control);
        }

        private void Canvas_KeyDown(object sender, CanvasKeyEventArgs e)
        {
            _isCtrlDown = e.KeyData.HasFlag(Keys.Control);
        }

        private void Canvas_MouseDown(object sender, MouseEventArgs e)
        {
            // A right press switches to PanTool so that dragging pans; Canvas_MouseUp cancels the
            // tool and opens the container's popup menu.
            canvasContainer.MouseDownPoint = e.Location;
            if (e.Button == MouseButtons.Right)
            {
                _canvas.SelectTool(nameof(PanTool));
            }
        }

        private void Canvas_MouseMove(object sender, MouseEventArgs e)
        {
            _canvas.Invalidate();
        }

        private void Canvas_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                _canvas.CancelSelectTool();
                canvasContainer.ShowPopMenu(e);
            }
        }

        private void Canvas_ScaleChanged(object sender, ScaleChangedEventArgs e)
        {
            var canvasName = _canvas.Name;
            // The trackbar holds scale × 10000 as an integer; for example, scale 0.5 becomes 5000,
            // and its range of 200 to 640000 spans 2% to 6400%.
            zoomImageBar.Value = Convert.ToInt32(_canvas.Scale * 10000f);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            OnMouseWheelScale(e);
            base.OnMouseWheel(e);
        }

        private void OnMouseWheelScale(MouseEventArgs e)
        {
            var oldScale = _canvas.Scale;
            // A negative wheel delta zooms out; ScaleLevel supplies the next step from the current
            // scale.
            var zoom = e.Delta < 0 ? ScaleLevel.Zoom.ZoomOut : ScaleLevel.Zoom.ZoomIn;
            var newScale = ScaleLevel.GetNextScale(oldScale, zoom);
            // With Ctrl held the zoom is anchored at the mouse location; otherwise it is anchored
            // at the center.
            if (_isCtrlDown)
            {
                _canvas.SetScale(newScale, e.Location);
            }
            else
            {
                _canvas.SetScale(newScale, PositionType.Center);
            }
            _canvas.Invalidate();
        }

        private void zoomImageBar_EditValueChanged(object sender, EventArgs e)
        {
            // Converts back from the trackbar; for example, 200 gives 0.02, shown by "P0" as "2%",
            // and 10000 gives 1, shown as "100%".
            var scale = zoomImageBar.Value / 10000f;
            _canvas.SetScale(scale, PositionType.Center);
            _canvas.Invalidate();
            labZoomPercent.Text = scale.ToString("P0");
        }

        private void btnFitImage_Click(object sender, EventArgs e)
        {
            AutoFitImage();
        }

        public void AutoFitImage()
        {
            _canvas.FitView();
            _canvas.Invalidate();
        }

        /// <summary>
        /// 相机配置参数发生变化
        /// </summary>
        private void OnCcdSettingChangedHandler(CcdSettingChangedEventNotificationData e)
        {
            // Only Cover-mode changes rebuild the pages, and only once a handle exists. The
            // rebuild recreates every view from the flow configs, so edits not yet saved in the
            // views are lost.
            if (!IsHandleCreated || e.ChangeMode != CcdSettingMode.Cover) return;
            _ = Environment.TickCount;
            InitCcdSettingConfig();
        }

        /// <summary>
        /// 图像效果预览触发的事件,把图像效果显示在图像控件中
        /// </summary>
        private void OnImagePreprocessorPreviewHandler(PreprocessorPreviewNotification e)
        {
            // Hidden forms and notifications without preprocessors are ignored; a message is shown
            // when _lastBitmap is not an 8-bit or 24-bit image.
            if (!IsHandleCreated) return;
            if (!Visible) return;
            if (e?.Preprocessors == null) return;
            if (!_lastBitmap.Is8Or24Bitmap())
            {
                XtraMessageBox.Show("当前没有需要处理的图像，请先取图!", "提示", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            // A clone is processed so that _lastBitmap stays the raw frame; the result is shown
            // but not stored, so each preview starts from the same grab.
            var refImg = _lastBitmap.CloneBitmap();
            var cameraSettingView = GetFocusedCameraSettingView();

            var preprocessors = cameraSettingView?.CameraConfig?.Preprocessors;
            //应用预处理
            if (preprocessors != null)
            {
                // Runs the focused view's preprocessor list with the notification's preprocessors;
                // nothing happens when no view is focused or it has no list.
                var preprocessWithMask = preprocessors.Run(refImg, e.Preprocessors, null, null);
                if (preprocessWithMask.Success)
                {
                    SetCanvasImage(preprocessWithMask.Data);
                }
                else
                {
                    XtraMessageBox.Show("预处理出错，" + preprocessWithMask.Message, "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        private void OnCameraBaseInfoChangedHandler(object sender, EventArgs e)
        {
            // Copies the changed view's camera info into every other view of the same flow, so all
            // config pages of one flow show the same camera.
            if (!(sender is CameraSettingView cameraSettingView)) return;
            var ccdIndex = cameraSettingView.CcdIndex;
            var csvs = _ccdConfigDictionary[ccdIndex];

            foreach (var csv in csvs)
            {
                if (csv != cameraSettingView)
                {
                    csv.UpdateCameraUi(cameraSettingView);
                }
            }
        }

        private void CloseLabel_Click(object sender, EventArgs e)
        {
            //取消
            DialogResult = DialogResult.Cancel;
            // Hides without the save that BtnCancel makes after an add or delete, and
            // _isModifyConfig stays as it was.
            Hide();
        }

        private void BtnCancel_Click(object sender, EventArgs e)
        {
            // Once a CCD or a config page has been added or deleted, Cancel saves everything,
            // including other edits, just as OK does. DialogResult is still Cancel.
            if (_isModifyConfig)
            {
                SaveCameraConfig();
            }

            // Cleared so that a later Cancel with no new add or delete does not save again.
            _isModifyConfig = false;
            DialogResult = DialogResult.Cancel;
            Hide();
        }

        private void BtnOK_Click(object sender, EventArgs e)
        {
            // OK always saves. Hide keeps the form alive, and OnVisibleChanged stops any running
            // capture.
            SaveCameraConfig();
            DialogResult = DialogResult.OK;
            Hide();
        }

        private void fullScreenLabel_Click(object sender, EventArgs e)
        {
            //全屏/缩放
            if (WindowState == FormWindowState.Normal)
            {
                WindowState = FormWindowState.Maximized;
                fullScreenLabel.Appearance.ImageIndex = 5;
            }
            else
            {
                WindowState = FormWindowState.Normal;
                fullScreenLabel.Appearance.ImageIndex = 2;
            }
        }

        #region CCD 配置界面

        /// <summary>
        /// 复拍的添加删除，删除时需要判断基准图像绑定关系
        /// </summary>
        private void TabPageContainer_CustomHeaderButtonClick(object sender, CustomHeaderButtonEventArgs e)
        {
            // The inner control's Tag is the flow Index, so the flow is found even after outer
            // pages have moved.
            if (sender is XtraTabControl xtraTabControl && e.Button.Tag != null)
            {
                var ccdIndex = xtraTabControl.Tag.ParseInt();
                switch (e.Button.Tag.ToString())
                {
                    case ADD_CONFIG:
                        // Appends at position Count; for example, with pages Tagged 0 and 1 the
                        // new page gets Tag 2 and text "3", copied from the first page's camera
                        // and config.
                        InsertTabControlConsecutive(xtraTabControl, _imageProcessFlows[ccdIndex], xtraTabControl.TabPages.Count, true);
                        _isModifyConfig = true;
                        break;

                    case DELETE_CONFIG:
                        var selectedTabPage = xtraTabControl.SelectedTabPage;
                        var ccdConfigIndex = selectedTabPage.Tag.ParseInt();
                        // Position 0 is never deleted, and new pages are appended, so the first
                        // view always stays config 0, which the Get* methods read flow-wide
                        // settings from.
                        if (ccdConfigIndex == 0)
                        {
                            XtraMessageBox.Show("不能删除默认的相机配置", "提示", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            break;
                        }

                        if (xtraTabControl.TabPages.Count == 1)
                        {
                            XtraMessageBox.Show("不能删除唯一的配置", "提示", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            break;
                        }

                        //判断是否绑定了基准图像
                        var refCodes = _imageProcessFlows[ccdIndex].ReferenceImages.Values
                            .Where(x => x.CameraIndex == ccdIndex && x.CameraConfigIndex == ccdConfigIndex)
                            .Select(x => x.Code).ToArray();
                        // Deletion is refused while any reference image of this flow is bound to
                        // this config; the message lists their codes and shows the config 1-based.
                        if (refCodes.Length != 0)
                        {
                            XtraMessageBox.Show($"复拍{ccdConfigIndex + 1}已注册基准图像,无法删除！基准图像编号:{string.Join("，", refCodes)}", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            break;
                        }

                        if (XtraMessageBox.Show($"确定要删除CCD{ccdIndex + 1}的配置{ccdConfigIndex + 1}吗？", "提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question) ==
                            DialogResult.Yes)
                        {
                            // 找到 CameraSettingView
                            var csr = _ccdConfigDictionary[ccdIndex].FirstOrDefault(x => x.Tag?.ToString() == $"{ccdIndex}-{ccdConfigIndex}");
                            // 找到对应的 TabPage
                            var tabPage = (XtraTabPage)csr?.Parent;
                            // 尝试从字典中移除相应项
                            if (_ccdConfigDictionary[ccdIndex].Remove(csr))
                            {
                                // 删除 TabPage
                                xtraTabControl.TabPages.Remove(tabPage);
                                // Renumbers the remaining pages; for example, deleting Tag 1 of 0,
                                // 1, 2 turns the old Tag 2 into Tag 1, titled "2".
                                UpdateCcdSettingConfig(xtraTabControl);
                                _isModifyConfig = true;
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// 获取当前选中的工位图像处理流程索引
        /// </summary>
        /// <returns></returns>
        public int GetFocusedImageProcessFlowIndex()
        {
            // Returns the outer page position, which can differ from the flow Index held in the
            // page Tag.
            return xtraTabControlCCD.SelectedTabPageIndex;
        }

        /// <summary>
        /// Walks the selected outer page to its inner tab control, then the selected inner page to
        /// its CameraSettingView; returns null when no page is selected or a page holds something
        /// else.
        /// </summary>
        private CameraSettingView GetFocusedCameraSettingView()
        {
            //工位Tab
            if (xtraTabControlCCD.SelectedTabPage?.Controls[0] is XtraTabControl tabControlContainer)
            {
                //复拍Tab
                if (tabControlContainer.SelectedTabPage?.Controls[0] is CameraSettingView ccdSetting)
                {
                    return ccdSetting;
                }
            }

            return null;
        }

        private void SaveCameraConfig()
        {
            // Goes over every flow the project holds, not only _configs, so each such Index must
            // have views in _ccdConfigDictionary or the lookup throws.
            var indexes = UiInteractionMgr.GetImageProcessFlows.Select(x => x.Index).ToArray();
            for (int i = 0; i < indexes.Length; i++)
            {
                var imageProcessFlow = UiInteractionMgr.GetImageProcessFlow(indexes[i]);
                // The camera and the flow-wide values below come from the first view, which is
                // config 0; the configs come from all views in page order.
                imageProcessFlow.Camera = GetCamera(indexes[i]);
                imageProcessFlow.CameraConfigs = GetCameraConfig(indexes[i]);
                //触发方式保持一致
                imageProcessFlow.Camera.SetTriggerSource(imageProcessFlow.CameraConfigs[0].TriggerInfo.TriggerSource);
                imageProcessFlow.MonitorPort = GetFeedPort(indexes[i]);
                imageProcessFlow.DetectThreadCount = GetDetectThreadCount(indexes[i]);
                imageProcessFlow.SingalNeglectCount = GetIgnoreSingalCount(indexes[i]);
            }

            // Saving follows the loop, so all flows are written together; the notification tells
            // subscribers that the configuration is final.
            UiInteractionMgr.CurrentProject.SaveProcessFlows();
            EventNotificationCenter.Publish(new CcdConfigFinishedEventNotificationData() { Sender = this });
        }

        /// <summary>
        /// 插入新的一个 Tab
        /// </summary>
        /// <param name="tabControl"></param>
        /// <param name="imageProcessFlow"></param>
        /// <param name="isNewAdded"></param>
        private void InsertTabControlConsecutive(XtraTabControl tabControl, ImageProcessFlowConfig imageProcessFlow, int configIndex, bool isNewAdded = false)
        {
            // The page is added before the view is created, and the view is registered after
            // InitData, so the order of the dictionary list matches the page order.
            var tick = Environment.TickCount;
            var ccdIndex = imageProcessFlow.Index;
            XtraTabPage xtraTabPage = new XtraTabPage()
            {
                Text = (configIndex + 1).ToString(),
                Tag = configIndex,
            };

            tabControl.TabPages.Add(xtraTabPage);

            var camera = imageProcessFlow.Camera;
            // Keys are expected to run from 0 to Count-1, since InitCcdSettingConfig passes each
            // position in turn. Only the isNewAdded branch replaces config when no entry is found.
            // The page edits a copy, which SaveCameraConfig hands to the flow.
            imageProcessFlow.CameraConfigs.TryGetValue(configIndex, out var config);
            config = config?.Clone();

            //添加一对一的界面
            var ccdSetting = new CameraSettingView()
            {
                Dock = DockStyle.Fill,
                Tag = $"{ccdIndex}-{configIndex}",
            };
            LoggerHelper.Debug($"CCD{ccdIndex}-{configIndex} CameraSettingView InitializeComponent Finished, {Environment.TickCount - tick} ms");
            ccdSetting.CameraBaseInfoChangedHandler += OnCameraBaseInfoChangedHandler;
            // A new page flushes the first view's on-screen edits with UpdateCameraConfig, then
            // uses its camera and a clone of its config.
            if (isNewAdded)
            {
                var targetCsv = _ccdConfigDictionary[ccdIndex].FirstOrDefault();
                targetCsv.UpdateCameraConfig();
                camera = targetCsv.Camera;
                config = targetCsv.CameraConfig.Clone();
            }

            // Overwrites the cloned Index with the page position, so a copy of config 0 gets its
            // own index.
            config.Index = configIndex;
            //设置相机配置数据
            ccdSetting.InitData(imageProcessFlow, camera, config);
            xtraTabPage.Controls.Add(ccdSetting);
            _ccdConfigDictionary[ccdIndex].Add(ccdSetting);

            LoggerHelper.Debug($"CCD{ccdIndex}-{configIndex} InsertTabControlConsecutive Finished, {Environment.TickCount - tick} ms");
        }

        private void UpdateCcdSettingConfig(XtraTabControl xtraTabControl)
        {
            // Rewrites page text, page Tag, view Tag and config Index together so that all four
            // stay 0..Count-1 in page order.
            xtraTabControl.BeginUpdate();
            var ccdIndex = xtraTabControl.Tag.ParseInt();
            for (var i = 0; i < xtraTabControl.TabPages.Count; i++)
            {
                var control = xtraTabControl.TabPages[i] as Control;
                control.Text = $"{i + 1}";
                control.Tag = i;

                // Each inner page is expected to hold its CameraSettingView as its first control.
                CameraSettingView csv = (CameraSettingView)control.Controls[0];
                csv.Tag = $"{ccdIndex}-{i}";
                csv.CameraConfig.Index = i;
            }

            xtraTabControl.EndUpdate();
        }

        public ICamera GetCamera(int index)
        {
            // Reads the first view; an Index with no entry makes the dictionary throw
            // KeyNotFoundException.
            return _ccdConfigDictionary[index].FirstOrDefault().Camera;
        }

        public List<ICameraConfig> GetCameraConfig(int index)
        {
            List<ICameraConfig> configs = new List<ICameraConfig>();
            // Each view's on-screen values are written into its CameraConfig before it is
            // collected; the list follows page order.
            foreach (var csv in _ccdConfigDictionary[index])
            {
                csv.UpdateCameraConfig();
                configs.Add(csv.CameraConfig);
            }

            return configs;
        }

        public int GetFeedPort(int index)
        {
            // Like the next two getters, this is a flow-wide value held by the config 0 view.
            return _ccdConfigDictionary[index].FirstOrDefault().MonitorPort;
        }

        public int GetDetectThreadCount(int index)
        {
            return _ccdConfigDictionary[index].FirstOrDefault().DetectThreadCount;
        }

        public int GetIgnoreSingalCount(int index)
        {
            return _ccdConfigDictionary[index].FirstOrDefault().SingalNeglectCount;
        }

        #endregion

        /// <summary>
        /// 支持双击加载图像
        /// </summary>
        private void CanvasContainer_LoadLocalImageHandler(object sender, LoadLocalImageEventArgs e)
        {
            // Ignores a null or empty selection and shows only the first image.
            if (e.Images == null || !e.Images.Any()) return;
            var image = e.Images.FirstOrDefault()?.BitmapImage;
            RefreshImage(image);
        }

        private void BtnFetch_Click(object sender, EventArgs e)
        {
            try
            {
                // Exceptions from the fetch, including a failed grab, end up in this message box.
                FetchImage();
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show("图像采集出错：" + ex.Message, "出错", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
        }

        private void BtnContinuousFeth_Click(object sender, EventArgs e)
        {
            // The button's Tag holds the state as "Off" or "On"; the designer sets it to "Off".
            if (btnContinuousFeth.Tag.ToString() == "Off")
            {
                btnContinuousFeth.Tag = "On";

                btnContinuousFeth.ButtonStyle = BorderStyles.Simple;
                btnContinuousFeth.Appearance.Options.UseBackColor = true;
                StartCapture();
            }
            else
            {
                btnContinuousFeth.Tag = "Off";
                btnContinuousFeth.ButtonStyle = BorderStyles.Default;
                btnContinuousFeth.Appearance.Options.UseBackColor = false;
                StopCapture();
            }

            // Single fetch is disabled while the loop runs, so both never grab at the same time.
            btnFetch.Enabled = btnContinuousFeth.Tag.ToString() == "Off";
        }

        /// <summary>
        /// 触发抓图
        /// </summary>
        private void FetchImage()
        {
            // Does nothing when no camera view is focused.
            var ccdSetting = GetFocusedCameraSettingView();
            if (ccdSetting != null)
            {
                var camera = ccdSetting.Camera;
                var cameraConfig = ccdSetting.CameraConfig;
                var isCleanDisplayImage = false;

                // Subscribers learn the flow and config before the grab.
                BeforeFetchingImageHandler?.Invoke(this, new UserControls.FetchImageEventArgs(ccdSetting.CcdIndex, cameraConfig.Index));
                // With hardware trigger and an output channel of 0 or more, an IO controller
                // output is signalled first; the controller is looked up from the project setting
                // on each fetch.
                if (cameraConfig.TriggerInfo.IsHardTrigger && cameraConfig.TriggerInfo.OutputChannelBeforeFetchingImage >= 0)
                {
                    var ioControlSetting = UiInteractionMgr.CurrentProject.LoadSetting<IOControlSetting>(ProjectSettingType.IOControl, false);
                    var ioController = PluginManager.Instance.GetFactory<IIOControllerFactory>().GetController(ioControlSetting.Model.Id);
                    if (ioController != null)
                    {
                        ioController.Signal(cameraConfig.TriggerInfo.OutputChannelBeforeFetchingImage, true, true);
                    }

                    if (!camera.Is3DCamera)
                    {
                        isCleanDisplayImage = false;
                    }
                }

                var imageResult = CameraCaptureImageMgr.FetchSingleImage(new FetchSingleImageParam(ccdSetting.CcdIndex, cameraConfig.Index, isCleanDisplayImage, false), camera, cameraConfig);
                // A failed grab or a display image that is not 8-bit or 24-bit throws with the
                // result message, and callers catch it.
                if (!imageResult.Success || !imageResult.Data.DisplayImage.Is8Or24Bitmap()) throw new Exception(imageResult.Message);

                //3D回传，显示到界面上的是3d图像，否则是灰度图像
                var refImg = camera.Is3DCamera ? imageResult.Data.Image3D.Image : imageResult.Data.BitmapImage;
                var afterProcessingImage = new UserControls.FetchImageEventArgs(ccdSetting.CcdIndex, cameraConfig.Index, refImg);
                // Subscribers may set ProcessedImage, which then replaces the raw image both on
                // screen and in _lastBitmap.
                AfterFetchingImageHandler?.Invoke(this, afterProcessingImage);
                RefreshImage(afterProcessingImage.ProcessedImage == null ? afterProcessingImage.Image : afterProcessingImage.ProcessedImage);
            }
        }

        /// <summary>
        /// 开启线程采集图像
        /// </summary>
        private void StartCapture()
        {
            // Each start gets a fresh token source, since StopCapture cancels the old one and sets
            // the field to null.
            _cancellationTokenSource = new CancellationTokenSource();
            _isContinueCapture = true;
            Task.Run(() =>
            {
                // The field is read on each pass, so StopCapture ends the loop either by
                // cancelling or by setting null.
                while (_cancellationTokenSource != null && !_cancellationTokenSource.IsCancellationRequested)
                {
                    // 如果窗体已停止运行则关闭软触发线程
                    if (IsDisposed || !IsHandleCreated) return;

                    if (_cancellationTokenSource.IsCancellationRequested) return;
                    try
                    {
                        // Invoke blocks until FetchImage finishes on the UI thread, and the 50 ms
                        // sleep follows it, so frames are spaced by the fetch time plus 50 ms.
                        Invoke(new Action(FetchImage));
                    }
                    catch (Exception ex)
                    {
                        MessageCenter.Instance.Error("图像采集出错:" + ex.Message, MessageMode.MessageBox);
                        // The first error shows a message and ends the loop.
                        break;
                    }
                    Thread.Sleep(50);
                }
            }, _cancellationTokenSource.Token);
        }

        /// <summary>
        /// 停止连续采集
        /// </summary>
        private void StopCapture()
        {
            // Does nothing unless a capture was started.
            if (!_isContinueCapture) return;

            _cancellationTokenSource?.Cancel(); // 取消操作
            _cancellationTokenSource = null;

            _isContinueCapture = false;
        }

        /// <summary>
        /// 刷新画布
        /// </summary>
        private void RefreshImage(Bitmap bmp)
        {
            // Images that are not 8-bit or 24-bit are ignored; the stored clone is separate from
            // the bitmap handed to the canvas.
            if (!bmp.Is8Or24Bitmap()) return;

            _lastBitmap?.Dispose();
            _lastBitmap = bmp.CloneBitmap();
            SetCanvasImage(bmp);
        }

        private void SetCanvasImage(Bitmap bmp)
        {
            // Only the first image fits the view; later images keep the current zoom and pan.
            var isFirst = _canvas.Image == null;
            _canvas.SetInitBitmap(bmp);
            if (isFirst)
            {
                _canvas.FitView();
            }

            // 回放界面,重新Invoke图形
            _canvas.Invalidate();
        }

        /// <summary>
        /// 表单关闭，获取所有图像处理设置
        /// </summary>
        public ReadOnlyDictionary<int, ImageProcessFlowConfig> ImageProcessFlows => new ReadOnlyDictionary<int, ImageProcessFlowConfig>(_imageProcessFlows);

        /// <summary>
        /// Frees the designer components; the canvas and bitmap are released in OnHandleDestroyed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components;
        private PanelControl pnlBottomButtons;
        private SimpleButton btnOK;
        private SimpleButton btnCancel;
        private GroupControl groupMainContainer;
        private SplitContainerControl splitContainerControl;
        private XtraTabControl xtraTabControlCCD;
        private ImageCollection imageCollection1;
        private TableLayoutPanel pnlTopbars;
        private LabelControl labZoomPercent;
        private SimpleButton btnFetch;
        private SimpleButton btnFitImage;
        private SimpleButton btnContinuousFeth;
        private LabelControl labelControl2;
        private PanelControl pnlTopBar;
        private LabelControl closeLabel;
        private LabelControl fullScreenLabel;
        private LabelControl labelFormTile;
        private ZoomTrackBarControl zoomImageBar;

        /// <summary>
        /// Designer layout: the left split panel holds the toolbar and, added later, the canvas
        /// host; the fixed right panel holds the CCD tabs. Enter and Esc map to OK and Cancel, and
        /// the trackbar range matches scale × 10000.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmCameraConfig));
            this.pnlBottomButtons = new DevExpress.XtraEditors.PanelControl();
            this.btnOK = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.groupMainContainer = new DevExpress.XtraEditors.GroupControl();
            this.splitContainerControl = new DevExpress.XtraEditors.SplitContainerControl();
            this.pnlTopbars = new System.Windows.Forms.TableLayoutPanel();
            this.zoomImageBar = new DevExpress.XtraEditors.ZoomTrackBarControl();
            this.labZoomPercent = new DevExpress.XtraEditors.LabelControl();
            this.btnFetch = new DevExpress.XtraEditors.SimpleButton();
            this.imageCollection1 = new DevExpress.Utils.ImageCollection(this.components);
            this.btnFitImage = new DevExpress.XtraEditors.SimpleButton();
            this.btnContinuousFeth = new DevExpress.XtraEditors.SimpleButton();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.xtraTabControlCCD = new DevExpress.XtraTab.XtraTabControl();
            this.pnlTopBar = new DevExpress.XtraEditors.PanelControl();
            this.closeLabel = new DevExpress.XtraEditors.LabelControl();
            this.fullScreenLabel = new DevExpress.XtraEditors.LabelControl();
            this.labelFormTile = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.pnlBottomButtons)).BeginInit();
            this.pnlBottomButtons.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupMainContainer)).BeginInit();
            this.groupMainContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl)).BeginInit();
            this.splitContainerControl.SuspendLayout();
            this.pnlTopbars.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.zoomImageBar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.zoomImageBar.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageCollection1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControlCCD)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlTopBar)).BeginInit();
            this.pnlTopBar.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlBottomButtons
            // 
            this.pnlBottomButtons.Appearance.BackColor = System.Drawing.Color.FromArgb(0, 0, 0, 0);
            this.pnlBottomButtons.Appearance.Options.UseBackColor = true;
            this.pnlBottomButtons.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.pnlBottomButtons.Controls.Add(this.btnOK);
            this.pnlBottomButtons.Controls.Add(this.btnCancel);
            this.pnlBottomButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlBottomButtons.Location = new System.Drawing.Point(2, 650);
            this.pnlBottomButtons.Name = "pnlBottomButtons";
            this.pnlBottomButtons.Padding = new System.Windows.Forms.Padding(5);
            this.pnlBottomButtons.Size = new System.Drawing.Size(966, 48);
            this.pnlBottomButtons.TabIndex = 2;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.Appearance.BackColor = System.Drawing.Color.Firebrick;
            this.btnOK.Appearance.BackColor2 = System.Drawing.Color.Brown;
            this.btnOK.Appearance.BorderColor = System.Drawing.Color.Brown;
            this.btnOK.Appearance.ForeColor = System.Drawing.Color.White;
            this.btnOK.Appearance.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal;
            this.btnOK.Appearance.Options.UseBackColor = true;
            this.btnOK.Appearance.Options.UseBorderColor = true;
            this.btnOK.Appearance.Options.UseForeColor = true;
            this.btnOK.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.HotFlat;
            this.btnOK.Location = new System.Drawing.Point(732, 5);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(101, 38);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "确定";
            this.btnOK.Click += new System.EventHandler(this.BtnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.Appearance.BackColor = System.Drawing.Color.Firebrick;
            this.btnCancel.Appearance.BackColor2 = System.Drawing.Color.Brown;
            this.btnCancel.Appearance.BorderColor = System.Drawing.Color.Brown;
            this.btnCancel.Appearance.ForeColor = System.Drawing.Color.White;
            this.btnCancel.Appearance.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal;
            this.btnCancel.Appearance.Options.UseBackColor = true;
            this.btnCancel.Appearance.Options.UseBorderColor = true;
            this.btnCancel.Appearance.Options.UseForeColor = true;
            this.btnCancel.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.HotFlat;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(853, 5);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(101, 38);
            this.btnCancel.TabIndex = 0;
            this.btnCancel.Text = "取消";
            this.btnCancel.Click += new System.EventHandler(this.BtnCancel_Click);
            // 
            // groupMainContainer
            // 
            this.groupMainContainer.CaptionImageOptions.Padding = new System.Windows.Forms.Padding(0, 0, 10, 0);
            this.groupMainContainer.Controls.Add(this.splitContainerControl);
            this.groupMainContainer.Controls.Add(this.pnlTopBar);
            this.groupMainContainer.Controls.Add(this.pnlBottomButtons);
            this.groupMainContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupMainContainer.Location = new System.Drawing.Point(1, 1);
            this.groupMainContainer.Name = "groupMainContainer";
            this.groupMainContainer.ShowCaption = false;
            this.groupMainContainer.Size = new System.Drawing.Size(698, 698);
            this.groupMainContainer.TabIndex = 3;
            this.groupMainContainer.Text = "相机设定";
            // 
            // splitContainerControl
            // 
            this.splitContainerControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerControl.FixedPanel = DevExpress.XtraEditors.SplitFixedPanel.Panel2;
            this.splitContainerControl.Location = new System.Drawing.Point(2, 39);
            this.splitContainerControl.Name = "splitContainerControl";
            this.splitContainerControl.Panel1.Controls.Add(this.pnlTopbars);
            this.splitContainerControl.Panel1.Text = "Panel";
            this.splitContainerControl.Panel2.Controls.Add(this.xtraTabControlCCD);
            this.splitContainerControl.Panel2.Text = "Panel2";
            this.splitContainerControl.Size = new System.Drawing.Size(966, 611);
            this.splitContainerControl.SplitterPosition = 424;
            this.splitContainerControl.TabIndex = 1;
            this.splitContainerControl.Text = "splitContainerControl1";
            // 
            // pnlTopbars
            // 
            this.pnlTopbars.AutoSize = true;
            this.pnlTopbars.ColumnCount = 6;
            this.pnlTopbars.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.pnlTopbars.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 36F));
            this.pnlTopbars.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 36F));
            this.pnlTopbars.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 36F));
            this.pnlTopbars.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 159F));
            this.pnlTopbars.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 287F));
            this.pnlTopbars.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.pnlTopbars.Controls.Add(this.zoomImageBar, 4, 0);
            this.pnlTopbars.Controls.Add(this.labZoomPercent, 5, 0);
            this.pnlTopbars.Controls.Add(this.btnFetch, 1, 0);
            this.pnlTopbars.Controls.Add(this.btnFitImage, 3, 0);
            this.pnlTopbars.Controls.Add(this.btnContinuousFeth, 2, 0);
            this.pnlTopbars.Controls.Add(this.labelControl2, 0, 0);
            this.pnlTopbars.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlTopbars.Location = new System.Drawing.Point(0, 0);
            this.pnlTopbars.Name = "pnlTopbars";
            this.pnlTopbars.RowCount = 1;
            this.pnlTopbars.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.pnlTopbars.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 31F));
            this.pnlTopbars.Size = new System.Drawing.Size(532, 31);
            this.pnlTopbars.TabIndex = 3;
            // 
            // zoomImageBar
            // 
            this.zoomImageBar.Dock = System.Windows.Forms.DockStyle.Fill;
            this.zoomImageBar.EditValue = 200;
            this.zoomImageBar.Location = new System.Drawing.Point(216, 0);
            this.zoomImageBar.Margin = new System.Windows.Forms.Padding(8, 0, 0, 0);
            this.zoomImageBar.Name = "zoomImageBar";
            this.zoomImageBar.Properties.Alignment = DevExpress.Utils.VertAlignment.Center;
            this.zoomImageBar.Properties.AllowUseMiddleValue = true;
            this.zoomImageBar.Properties.AutoSize = false;
            this.zoomImageBar.Properties.LargeChange = 1000;
            this.zoomImageBar.Properties.Maximum = 640000;
            this.zoomImageBar.Properties.Middle = 320000;
            this.zoomImageBar.Properties.Minimum = 200;
            this.zoomImageBar.Properties.SmallChange = 200;
            this.zoomImageBar.Size = new System.Drawing.Size(151, 31);
            this.zoomImageBar.TabIndex = 11;
            this.zoomImageBar.TabStop = false;
            this.zoomImageBar.ToolTip = "放大/缩小图像";
            this.zoomImageBar.Value = 200;
            this.zoomImageBar.EditValueChanged += new System.EventHandler(this.zoomImageBar_EditValueChanged);
            // 
            // labZoomPercent
            // 
            this.labZoomPercent.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.labZoomPercent.Location = new System.Drawing.Point(370, 3);
            this.labZoomPercent.Name = "labZoomPercent";
            this.labZoomPercent.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.labZoomPercent.Size = new System.Drawing.Size(53, 25);
            this.labZoomPercent.TabIndex = 8;
            this.labZoomPercent.Text = "100%";
            // 
            // btnFetch
            // 
            this.btnFetch.Appearance.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.btnFetch.Appearance.BackColor2 = System.Drawing.Color.FromArgb(224, 224, 224);
            this.btnFetch.Appearance.Options.UseBackColor = true;
            this.btnFetch.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnFetch.ImageOptions.ImageIndex = 1;
            this.btnFetch.ImageOptions.ImageList = this.imageCollection1;
            this.btnFetch.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.btnFetch.Location = new System.Drawing.Point(103, 3);
            this.btnFetch.Name = "btnFetch";
            this.btnFetch.Size = new System.Drawing.Size(30, 25);
            this.btnFetch.TabIndex = 9;
            this.btnFetch.Tag = "";
            this.btnFetch.ToolTip = "抓取单张图像";
            this.btnFetch.Click += new System.EventHandler(this.BtnFetch_Click);
            // 
            // imageCollection1
            // 
            this.imageCollection1.ImageSize = new System.Drawing.Size(20, 20);
            this.imageCollection1.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("imageCollection1.ImageStream")));
            this.imageCollection1.Images.SetKeyName(0, "mult_img.png");
            this.imageCollection1.Images.SetKeyName(1, "single_img.png");
            this.imageCollection1.Images.SetKeyName(2, "zoom_out_map.png");
            this.imageCollection1.Images.SetKeyName(3, "循环1.png");
            this.imageCollection1.Images.SetKeyName(4, "关闭.png");
            this.imageCollection1.Images.SetKeyName(5, "全屏缩小.png");
            this.imageCollection1.Images.SetKeyName(6, "全屏显示.png");
            // 
            // btnFitImage
            // 
            this.btnFitImage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnFitImage.ImageOptions.ImageIndex = 2;
            this.btnFitImage.ImageOptions.ImageList = this.imageCollection1;
            this.btnFitImage.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.btnFitImage.Location = new System.Drawing.Point(175, 3);
            this.btnFitImage.Name = "btnFitImage";
            this.btnFitImage.Size = new System.Drawing.Size(30, 25);
            this.btnFitImage.TabIndex = 5;
            this.btnFitImage.ToolTip = "自适应图像";
            this.btnFitImage.Click += new System.EventHandler(this.btnFitImage_Click);
            // 
            // btnContinuousFeth
            // 
            this.btnContinuousFeth.Appearance.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.btnContinuousFeth.Appearance.BackColor2 = System.Drawing.Color.FromArgb(224, 224, 224);
            this.btnContinuousFeth.Appearance.Options.UseBackColor = true;
            this.btnContinuousFeth.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnContinuousFeth.ImageOptions.ImageIndex = 0;
            this.btnContinuousFeth.ImageOptions.ImageList = this.imageCollection1;
            this.btnContinuousFeth.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.btnContinuousFeth.Location = new System.Drawing.Point(139, 3);
            this.btnContinuousFeth.Name = "btnContinuousFeth";
            this.btnContinuousFeth.Size = new System.Drawing.Size(30, 25);
            this.btnContinuousFeth.TabIndex = 2;
            this.btnContinuousFeth.Tag = "Off";
            this.btnContinuousFeth.ToolTip = "连续获取图像";
            this.btnContinuousFeth.Click += new System.EventHandler(this.BtnContinuousFeth_Click);
            // 
            // labelControl2
            // 
            this.labelControl2.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.labelControl2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelControl2.Location = new System.Drawing.Point(3, 3);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Size = new System.Drawing.Size(94, 25);
            this.labelControl2.TabIndex = 10;
            this.labelControl2.Text = "采集图像";
            // 
            // xtraTabControlCCD
            // 
            this.xtraTabControlCCD.Dock = System.Windows.Forms.DockStyle.Fill;
            this.xtraTabControlCCD.Location = new System.Drawing.Point(0, 0);
            this.xtraTabControlCCD.Name = "xtraTabControlCCD";
            this.xtraTabControlCCD.Padding = new System.Windows.Forms.Padding(3);
            this.xtraTabControlCCD.Size = new System.Drawing.Size(424, 611);
            this.xtraTabControlCCD.TabIndex = 0;
            // 
            // pnlTopBar
            // 
            this.pnlTopBar.Appearance.BackColor = System.Drawing.Color.FromArgb(0, 0, 0, 0);
            this.pnlTopBar.Appearance.Options.UseBackColor = true;
            this.pnlTopBar.ContentImage = Resources.SysaLix32;
            this.pnlTopBar.ContentImageAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.pnlTopBar.Controls.Add(this.closeLabel);
            this.pnlTopBar.Controls.Add(this.fullScreenLabel);
            this.pnlTopBar.Controls.Add(this.labelFormTile);
            this.pnlTopBar.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlTopBar.Location = new System.Drawing.Point(2, 2);
            this.pnlTopBar.Name = "pnlTopBar";
            this.pnlTopBar.Padding = new System.Windows.Forms.Padding(45, 0, 0, 0);
            this.pnlTopBar.Size = new System.Drawing.Size(966, 37);
            this.pnlTopBar.TabIndex = 3;
            // 
            // closeLabel
            // 
            this.closeLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.closeLabel.Appearance.ImageIndex = 4;
            this.closeLabel.Appearance.ImageList = this.imageCollection1;
            this.closeLabel.Appearance.Options.UseImageIndex = true;
            this.closeLabel.Appearance.Options.UseImageList = true;
            this.closeLabel.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.closeLabel.Location = new System.Drawing.Point(917, 2);
            this.closeLabel.Name = "closeLabel";
            this.closeLabel.Size = new System.Drawing.Size(34, 33);
            this.closeLabel.TabIndex = 6;
            this.closeLabel.ToolTip = "关闭窗体";
            this.closeLabel.ToolTipIconType = DevExpress.Utils.ToolTipIconType.Question;
            this.closeLabel.Click += new System.EventHandler(this.CloseLabel_Click);
            // 
            // fullScreenLabel
            // 
            this.fullScreenLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.fullScreenLabel.Appearance.ImageIndex = 2;
            this.fullScreenLabel.Appearance.ImageList = this.imageCollection1;
            this.fullScreenLabel.Appearance.Options.UseImageIndex = true;
            this.fullScreenLabel.Appearance.Options.UseImageList = true;
            this.fullScreenLabel.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.fullScreenLabel.Location = new System.Drawing.Point(880, 2);
            this.fullScreenLabel.Name = "fullScreenLabel";
            this.fullScreenLabel.Size = new System.Drawing.Size(34, 30);
            this.fullScreenLabel.TabIndex = 4;
            this.fullScreenLabel.ToolTip = "全屏/缩放";
            this.fullScreenLabel.ToolTipIconType = DevExpress.Utils.ToolTipIconType.Hand;
            this.fullScreenLabel.Click += new System.EventHandler(this.fullScreenLabel_Click);
            // 
            // labelFormTile
            // 
            this.labelFormTile.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.labelFormTile.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.labelFormTile.Dock = System.Windows.Forms.DockStyle.Left;
            this.labelFormTile.Location = new System.Drawing.Point(47, 2);
            this.labelFormTile.Name = "labelFormTile";
            this.labelFormTile.Size = new System.Drawing.Size(58, 33);
            this.labelFormTile.TabIndex = 0;
            this.labelFormTile.Text = "相机设定";
            // 
            // FrmCameraConfig
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImageLayoutStore = System.Windows.Forms.ImageLayout.Tile;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(970, 700);
            this.Controls.Add(this.groupMainContainer);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.IsMdiContainer = true;
            this.Name = "FrmCameraConfig";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "FrmBase";
            ((System.ComponentModel.ISupportInitialize)(this.pnlBottomButtons)).EndInit();
            this.pnlBottomButtons.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupMainContainer)).EndInit();
            this.groupMainContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl)).EndInit();
            this.splitContainerControl.ResumeLayout(false);
            this.pnlTopbars.ResumeLayout(false);
            this.pnlTopbars.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.zoomImageBar.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.zoomImageBar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageCollection1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControlCCD)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlTopBar)).EndInit();
            this.pnlTopBar.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
