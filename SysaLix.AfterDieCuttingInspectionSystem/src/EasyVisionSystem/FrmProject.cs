/*
 * Edits one project's configuration in a tabbed dialog. The tabs cover base info, display and
 * detection defaults, FTP, lighting, PLC/IO, serial port, barcode scanner and global algorithm
 * variables. The constructor records the action and attaches extra handlers and data sources.
 * OnLoad fills the controls through InitFormData and then calls ScanPLCs. The OK button runs
 * CheckFormData, GetDataFromUI and SaveFormData in that order, and reloads the project through
 * ProjectManager unless the action is New. The FTP and light test buttons build short-lived
 * settings or controllers from the current control values and persist nothing themselves.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraLayout;
using DevExpress.XtraTab;
using SysaLix.AppUtils;
using SysaLix.EasyVisionSystem.AppCode;
using SysaLix.EasyVisionSystem.Dtos;
using SysaLix.EVSCore.AlgorithmTools;
using SysaLix.EVSCore.Common;
using SysaLix.EVSCore.IOController;
using SysaLix.EVSCore.Light;
using SysaLix.EVSCore.Peripheral;
using SysaLix.EVSCore.Project;
using SysaLix.EVSLib;
using SysaLix.EVSLib.Output;
using SysaLix.EVSLib.PLC;
using SysaLix.EVSLib.Project;
using SysaLix.EVSLib.Settings;
using SysaLix.PluginCore.Plugin;

namespace SysaLix.EasyVisionSystem
{
    public partial class FrmProject : DevExpress.XtraBars.Ribbon.RibbonForm
    {
        /// <summary>
        /// Per-tab setting objects held for the form's lifetime. The light test handlers write the
        /// chosen COM port into _lightSetting and pass it to the controller, so _lightSetting must
        /// be assigned before either light button is clicked.
        /// </summary>
        private SysaLix.EVSLib.Settings.ProjectSetting _defaultSetting = null;
        private LightControllerSetting _lightSetting = null;
        private FTPInfo _ftpSetting = null;
        private PLCSetting _plcSetting = null;
        private IOControlSetting _ioControlSetting = null;
        private PeripheralComSetting _comSetting = null;
        private BarCodeSetting _barCodeSetting = null;
        private BarCodeScanner.BarCodeScanner _barCodeScanner = null;
        /// <summary>
        /// Maps a string key to a PLC setting. The dictionary instance is created once and never
        /// replaced, so only its contents change.
        /// </summary>
        private readonly Dictionary<string, PLCSetting> plcServers = new Dictionary<string, PLCSetting>();
        private BarCodeScanner.HidDevice[] _barCodeScanners = null;

        /// <summary>
        /// Bindable list of algorithm variables; BindingList raises list-change notifications that
        /// a bound grid can follow.
        /// </summary>
        private BindingList<AlgorithmVariable> _algorithmVariables = null;

        /// <summary>
        /// 表格保存数据之前的原来的单元格数据
        /// </summary>
        private object _gridViewCellOldValue = null;

        /// <summary>
        /// Designer-created controls. Each field stays null until InitializeComponent runs in the
        /// constructor, so no code may touch them before that call.
        /// </summary>
        private IContainer components;
        private PanelControl pnlBottomButtons;
        private SimpleButton btnOK;
        private SimpleButton btnCancel;
        private GroupControl groupMainContainer;
        private XtraTabControl mainXtraTabControl;
        private XtraTabPage xtraTabPageBase;
        private XtraTabPage xtraTabPageSetting1;
        private XtraTabPage xtraTabPageSetting2;
        private XtraTabPage xtraTabPageSetting3;
        private LayoutControl layoutControlDefault;
        private CheckEdit chkIsOnlyNGRoi;
        private CheckEdit chkIsEnableRenderCamera;
        private SpinEdit spinRenderCameraInterval;
        private RadioGroup radioDetectRefreshMode;
        private SpinEdit spinUiRefreshInterval;
        private RadioGroup radioDetectMode;
        private RadioGroup rdoSaveRawImage;
        private SpinEdit spinSaveRawResolution;
        private LabelControl lblSaveRawResolution;
        private RadioGroup UnitType;
        private TextBox textBox1;
        private LayoutControlItem layoutControlItem3;
        private LayoutControlGroup layoutControlGroup1;
        private LayoutControlItem layoutControlItem4;
        private LayoutControlItem layoutControlItem7;
        private LayoutControlItem layoutControlItem6;
        private LayoutControlItem layoutControlItem5;
        private LayoutControlItem layoutControlItem8;
        private LayoutControlItem layoutControlItem9;
        private LayoutControlItem layoutControlItem11;
        private LayoutControlItem layoutControlItem12;
        private LayoutControlItem layoutControlItem13;
        private LayoutControlItem layoutControlItem15;
        private LayoutControl layoutControlBase;
        private LayoutControlGroup layoutControlGroup2;
        private MemoEdit mmeDesc;
        private TextEdit txtName;
        private EmptySpaceItem emptySpaceItem1;
        private LayoutControlItem layoutControlItem1;
        private LayoutControlItem layoutControlItem2;
        private EmptySpaceItem emptySpaceItem2;
        private LayoutControl layoutControlFTP;
        private LayoutControlGroup layoutControlGroup3;
        private TextEdit txtHost;
        private LayoutControlItem layoutControlItem14;
        private TextEdit txtPort;
        private LayoutControlItem layoutControlItem16;
        private EmptySpaceItem emptySpaceItem3;
        private TextEdit txtPwd;
        private TextEdit txtUserName;
        private LayoutControlItem layoutControlItem17;
        private LayoutControlItem layoutControlItem18;
        private TextEdit txtDir;
        private LayoutControlItem layoutControlItem19;
        private LayoutControl layoutControlLighting;
        private LayoutControlGroup layoutControlGroup4;
        private ComboBoxEdit cmbLightControllerBrand;
        private SpinEdit spnLightControllerChannels;
        private ComboBoxEdit cmbLightControllerPort;
        private SpinEdit spnLightChannel;
        private SimpleButton btnFTPTest;
        private LayoutControlItem layoutControlItem25;
        private SpinEdit spnLightValue;
        private XtraTabPage xtraTabPageSetting4;
        private LayoutControl layoutControl1;
        private LayoutControlGroup layoutControlGroup6;
        private ComboBoxEdit cmbPLCBrand;
        private LayoutControlItem layoutControlItem28;
        private TextEdit txtPLCTimeOut;
        private LayoutControlItem layoutControlItem29;
        private SimpleButton btnConfigPLCOutput;
        private LayoutControlItem layoutControlItem30;
        private SimpleButton btnLightOpen;
        private SimpleButton bntLightClose;
        private RadioGroup rdoSaveNgImage;
        private LayoutControlItem layoutControlItem31;
        private LabelControl labelControl1;
        private LayoutControlItem layoutTitleItem;
        private EmptySpaceItem emptySpaceItem4;
        private LayoutControlItem layoutControlItem21;
        private LayoutControlItem layoutControlItem22;
        private LayoutControlItem layoutControlItemLightControllerPort;
        private LayoutControlGroup layoutControlGroup5;
        private LayoutControlItem layoutControlItem23;
        private LayoutControlItem layoutControlItem26;
        private LayoutControlItem layoutControlItem24;
        private LayoutControlItem layoutControlItem27;
        private SimpleLabelItem simpleLabelItem1;
        private EmptySpaceItem emptySpaceItem6;
        private SimpleLabelItem simpleLabelItem2;
        private SimpleSeparator simpleSeparator1;
        private ComboBoxEdit cmbIOBrand;
        private LayoutControlItem layoutControlItemIoBrand;
        private ComboBoxEdit cmbSaveRawFormat;
        private LayoutControlItem layoutControlItem32;
        private LookUpEdit lookupPort;
        private LayoutControlItem layoutControlItem34;
        private SpinEdit spinSaveNgResolution;
        private ComboBoxEdit cmbSaveNgFormat;
        private LayoutControlItem layoutControlItem33;
        private LayoutControlItem layoutControlItem35;
        private LabelControl lblSaveNgResolution;
        private LayoutControlItem layoutControlItem36;
        private RadioGroup rdoSaveNgRoi;
        private LayoutControlItem layoutControlItem37;
        private RadioGroup rdoDetectFeedMode;
        private LayoutControlItem layoutControlItem10;
        private XtraTabPage tbpComSetting;
        private LayoutControl layoutControl2;
        private LayoutControlGroup layoutControlGroup7;
        private ComboBoxEdit cmbComControllerPort;
        private LayoutControlItem layoutControlItem39;
        private ComboBoxEdit cmbComControllerDataBits;
        private ComboBoxEdit cmbComControllerParity;
        private ComboBoxEdit cmbComControllerBaudRate;
        private LayoutControlItem layoutControlItem38;
        private LayoutControlItem layoutControlItem41;
        private LayoutControlItem layoutControlItem42;
        private ComboBoxEdit cmbComControllerStopBits;
        private LayoutControlItem layoutControlItem43;
        private SimpleButton btnComTest;
        private LayoutControlItem layoutControlItem44;
        private EmptySpaceItem emptySpaceItem7;
        private TextEdit txtComData;
        private LayoutControlItem layoutControlItem40;
        private TextEdit txtCOMEndChars;
        private LayoutControlItem layoutControlItem45;
        private RadioGroup rdgrpDisplayNgAlogrithmToolIds;
        private LayoutControlItem layoutControlItem46;
        private SpinEdit spnEdtPenWidth;
        private LayoutControlItem 图像线宽;
        private SpinEdit spnEdtFontSize;
        private LayoutControlItem layoutControlItem47;
        private TextEdit txtY4NgAlgorithmToolId;
        private TextEdit txtX4NgAlgorithmToolId;
        private SimpleLabelItem simpleLabelItem4;
        private LayoutControlItem layoutControlItem49;
        private LayoutControlItem layoutControlItem50;
        private XtraTabPage tbpBarCodeScanner;
        private LayoutControl layoutControl3;
        private LayoutControlGroup layoutControlGroup8;
        private RadioGroup rgpNeed2VerifyWorkpieceBarCode;
        private ComboBoxEdit cmbBarCodeScanners;
        private LayoutControlItem layoutControlItem51;
        private LayoutControlItem layoutControlItem52;
        private EmptySpaceItem emptySpaceItem5;
        private SimpleButton btnScanBarCode;
        private TextEdit txtBarCode;
        private LayoutControlGroup layoutControlGroup9;
        private LayoutControlItem layoutControlItem48;
        private LayoutControlItem layoutControlItem53;
        private SimpleButton btnRefreshBarCodeScanners;
        private LayoutControlItem layoutControlItem55;
        private RadioGroup rgpContinueDetectionForInvalidBarCode;
        private LayoutControlItem layoutControlItem56;
        private LabelControl labelControl3;
        private TextEdit txtBarCodeMinLength;
        private LayoutControlGroup layoutControlGroup10;
        private LayoutControlItem layoutControlItem60;
        private LayoutControlItem layoutControlItem59;
        private TextEdit txtBarCodeMaxLength;
        private LayoutControlItem layoutControlItem57;
        private RadioGroup rgpBarCodeValidOrNot;
        private LayoutControlItem layoutControlItem58;
        private XtraTabPage xtraTabPageVariables;
        private LayoutControl layoutControlVariables;
        private XtraScrollableControl xtraScrollableControlVariables;
        private GridControl gridGlobalVariable;
        private GridView gridGlobalVariableView;
        private GridColumn ocrName;
        private RepositoryItemTextEdit repositoryItemTxtEditor;
        private GridColumn ocrValue;
        private GridColumn ocrCode;
        private PanelControl pnlTopVariableBar;
        private Label tipMessage;
        private SimpleButton btnDeleteVariable;
        private LayoutControlGroup layoutControlGroupVariable;
        private LayoutControlGroup layoutControlGroupVariableT;
        private LayoutControlItem layoutControlItemValues;
        private ImageCollection smallIcoList;
        private TextEdit txtBarCodeTimeout;
        private LayoutControlItem layoutControlItem54;
        private RepositoryItemTextEdit repositoryItemCodeEditor;
        private SpinEdit txtDetectionObjectPoolSize;
        private LayoutControlItem layoutControlItem61;
        private CheckEdit chkAutoResetSequence;
        private LayoutControlItem layoutControlItem62;
        private SimpleButton btnAddVariable;
        private RadioGroup rdoUsingBarCodeAsImageFileName;
        private LayoutControlItem layoutControlItem20;
        private RadioGroup rgpEnable2KeyInBarCode;
        private RadioGroup rgpNeed2VerifyLotBarCode;
        private LayoutControlItem layoutControlItem63;
        private LayoutControlItem layoutControlItem64;
        private SpinEdit seMaxQueueSize4DetectionInProcess;
        private LayoutControlItem layoutControlItem65;

        /// <summary>
        /// 窗体操作类型
        /// </summary>
        public AppCode.FormActionType FormAction { get; private set; }


        /// <summary>
        /// 传入或者返回的项目数据
        /// </summary>
        public ProjectConfig Project { get; private set; }


        #region 构造函数
        /// <summary>
        /// The action is stored before any control exists, so everything that runs later
        /// (InitializeMyComponent, OnLoad and the OK handler) can read FormAction.
        /// </summary>
        public FrmProject(FormActionType action)
        {
            // 设置窗体操作类型
            this.FormAction = action;

            //
            // 必要的初始化
            //
            InitializeComponent();
            // Must come after InitializeComponent, because it attaches handlers and data sources
            // to controls that InitializeComponent creates.
            InitializeMyComponent();
        }
        #endregion

        #region 自定义初始化
        /// <summary>
        /// Wiring that the designer does not do: window dragging, image-format lists, the
        /// lighting-port lookup and the handlers for the variable grid.
        /// </summary>
        private void InitializeMyComponent()
        {
            // A mouse-down on the main group box is passed with the form's window handle to
            // WinFormUtil.DragMoveEventHandler, so the user can drag the window from that area.
            this.groupMainContainer.MouseDown += (sender, args) => WinFormUtil.DragMoveEventHandler(this.Handle, args);

            #region 初始化图像保存类型组件
            // Both the raw-image and the NG-image format combos get the same list from
            // ImageSaveQueue. Each list is cleared first so that designer-time items are not kept
            // alongside it.
            var imageSaveFormats = ImageSaveQueue.SaveImageFormats;
            this.cmbSaveRawFormat.Properties.Items.Clear();
            this.cmbSaveRawFormat.Properties.Items.AddRange(imageSaveFormats);
            this.cmbSaveNgFormat.Properties.Items.Clear();
            this.cmbSaveNgFormat.Properties.Items.AddRange(imageSaveFormats);
            #endregion

            #region 初始化PLC/IO相关面板
            // Reads the IO control setting of the project that ProjectManager currently holds as
            // loaded.
            var setting = ProjectManager.CurrentProject.LoadSetting<IOControlSetting>(ProjectSettingType.IOControl, false);
            // Only ports whose EventType is Lighting are offered. Single ports come first and
            // group ports follow, each turned into a name/port-number pair. For example, single
            // port A on 3 and group port B on 5 give [A(3), B(5)].
            var io = setting.Ports
                .Where(x => x.EventType == IOPortEventType.Lighting)
                .Select(x => new NameValueDto(x.Name, (int)(x.Port)))
                .Concat(setting.GroupPorts
                    .Where(x => x.EventType == IOPortEventType.Lighting)
                    .Select(x => new NameValueDto(x.Name, (int)(x.Port))))
                .ToList();
            // A "none" entry with value -1 goes in at index 0, so the example becomes [无(-1),
            // A(3), B(5)]. Selecting -1 therefore means no lighting port, and the list is never
            // empty.
            io.Insert(0, new NameValueDto("无", -1));
            this.lookupPort.Properties.DataSource = io;
            // DisplayMember and ValueMember both point at Value, so the editor text shows the port
            // number, not the port name.
            this.lookupPort.Properties.DisplayMember = nameof(NameValueDto.Value);
            this.lookupPort.Properties.ValueMember = nameof(NameValueDto.Value);

            #endregion

            #region 全局变量编辑相关初始化

            // The three grid handlers are attached here once per form instance.
            // _gridViewCellOldValue is the field documented for keeping a cell's value from before
            // it is saved.
            this.gridGlobalVariableView.ShowingEditor += GridGlobalVariableView_ShowingEditor;
            this.gridGlobalVariableView.CellValueChanging += GridGlobalVariableView_CellValueChanging;
            this.gridGlobalVariableView.CellValueChanged += GridGlobalVariableView_CellValueChanged;
            #endregion
        }

        #endregion

        #region 窗体OnLoad事件
        /// <summary>
        /// InitFormData runs before base.OnLoad, so the Load event and the first layout already see
        /// filled-in controls.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            //如果新建，则会刷新当前项目的相关配置项，如果是编辑，则会加载编辑的的配置项
            this.InitFormData();

            // ScanPLCs runs after InitFormData and still before base.OnLoad.
            this.ScanPLCs();

            //执行界面绘制
            base.OnLoad(e);
        }
        #endregion

        #region 事件处理
        /// <summary>
        /// 确定按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnOK_Click(object sender, EventArgs e)
        {
            // Any exception from validation, UI reading, saving or reloading is shown in an error
            // box, and the dialog stays open with the user's input intact.
            try
            {
                // On failed validation the handler returns early, so nothing is read from the UI
                // or saved and the dialog stays open.
                if (!this.CheckFormData())
                {
                    return;
                }

                // Copies the control values into the form's data before saving, so SaveFormData
                // writes what the user entered. Swapping these two calls would save the values
                // that were loaded at start.
                this.GetDataFromUI();
                if (this.SaveFormData())
                {
                    // Covers every action other than New. Project.Name is read after GetDataFromUI
                    // has run.
                    if (this.FormAction != AppCode.FormActionType.New)
                    {
                        // 编辑项目后，如果是当前加载的项目，则需要重新加载
                        ProjectManager.Load(this.Project.Name, true);
                    }

                    // OK is set only on a successful save, so the caller can treat DialogResult.OK
                    // as meaning the configuration was written.
                    this.DialogResult = DialogResult.OK;
                    this.Close();
                }
                else
                {
                    // SaveFormData returned false without throwing. The user sees a generic
                    // failure and can retry or cancel.
                    XtraMessageBox.Show("保存数据失败", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show($"保存数据出错:{ex.Message}", "错误提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// 取消
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnCancel_Click(object sender, EventArgs e)
        {
            // Closes with Cancel without calling GetDataFromUI or SaveFormData, so UI edits are
            // discarded.
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Tests the FTP connection with the values currently typed in. It builds a separate
        /// FTPInfo and leaves _ftpSetting unchanged.
        /// </summary>
        private void btnFTPTest_Click(object sender, EventArgs e)
        {
            try
            {
                // An empty or whitespace-only host stops the test before any conversion or
                // connection attempt.
                if (string.IsNullOrWhiteSpace(this.txtHost.Text))
                {
                    XtraMessageBox.Show("请输入主机地址", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                // The directory is trimmed here and normalized below to start with a slash.
                var dir = this.txtDir.Text.Trim();
                // Convert.ToInt32 throws on empty or non-numeric port text, and the catch below
                // reports it as an FTP error. Dir examples: "data" becomes "/data", "/data" stays
                // the same, and "" becomes "/".
                var ftpSetting = new FTPInfo
                {
                    Host = this.txtHost.Text.Trim(),
                    Port = Convert.ToInt32(this.txtPort.Text),
                    Username = this.txtUserName.Text.Trim(),
                    Password = this.txtPwd.Text.Trim(),
                    Dir = dir.StartsWith("/") ? dir : "/" + dir
                };

                // The connection result carries both the message and the success flag. The flag
                // picks the information icon on success and the error icon on failure.
                var result = FTPUtility.ConnectServer(ftpSetting.Host, ftpSetting.Port, ftpSetting.Username, ftpSetting.Password, ftpSetting.Dir);
                XtraMessageBox.Show(result.Message, "提示", MessageBoxButtons.OK, result.Success ? MessageBoxIcon.Information : MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                // Covers conversion errors and any exception thrown by FTPUtility.ConnectServer.
                XtraMessageBox.Show($"FTP连接出错:{ex.Message}", "错误提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Turns on one light channel as a test. It uses the controller plugin for the brand typed
        /// in the combo, plus the current COM port, channel and brightness values.
        /// </summary>
        private void btnLightOpen_Click(object sender, EventArgs e)
        {
            // The controller is looked up by the brand combo's text through the plugin manager's
            // light controller factory. A null result is treated as "no controller chosen".
            var controller = PluginManager.Instance.GetFactory<ILightControllerFactory>().GetController(this.cmbLightControllerBrand.Text);
            if (controller == null)
            {
                XtraMessageBox.Show("请先选择光源控制器", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // This writes into the form's own _lightSetting, not a copy, so the chosen COM port
            // stays in that object after the test.
            this._lightSetting.COMPort = this.cmbLightControllerPort.Text;
            controller.Setting = this._lightSetting;
            // If Init returns false, the handler shows a connection error and returns without
            // sending any light command.
            if (!controller.Init())
            {
                XtraMessageBox.Show("光源控制器连接错误", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // The spinner is 1-based and the controller call takes the channel minus one. For
            // example, channel 1 in the UI becomes index 0, and channel 4 becomes index 3. The
            // brightness value is passed through unchanged.
            controller.OpenLight((int)this.spnLightChannel.Value - 1, (int)this.spnLightValue.Value);
            // Uninit follows the single command, so a connection is only held for the length of
            // the test.
            controller.Uninit();
        }

        /// <summary>
        /// Same sequence as the open handler: look up by brand, set the port, then Init. It ends
        /// with a close command instead of open.
        /// </summary>
        private void bntLightClose_Click(object sender, EventArgs e)
        {
            var controller = PluginManager.Instance.GetFactory<ILightControllerFactory>().GetController(this.cmbLightControllerBrand.Text);
            if (controller == null)
            {
                XtraMessageBox.Show("请先选择光源控制器", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            this._lightSetting.COMPort = this.cmbLightControllerPort.Text;
            controller.Setting = this._lightSetting;
            if (!controller.Init())
            {
                XtraMessageBox.Show("光源控制器连接错误", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // Same 1-based to 0-based channel conversion as in the open handler.
            controller.CloseLight((int)this.spnLightChannel.Value - 1);
            controller.Uninit();
        }


        /// <summary>
        /// Only shows a warning; this handler sends nothing to any PLC.
        /// </summary>
        private void btnConfigPLCOutput_Click(object sender, EventArgs e)
        {
            XtraMessageBox.Show("PLC暂时无法测试!", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }



        /// <summary>
        /// Shared handler for the raw and NG resolution spinners. The target label is chosen by the
        /// spinner's Tag, "Raw" or "Ng"; any other tag changes nothing.
        /// </summary>
        private void ImageResolution2Save_EditValueChanged(object sender, EventArgs e)
        {
            // Returns when the sender is not a SpinEdit or has no Tag, so the handler can be
            // attached to other controls without failing.
            if (!(sender is SpinEdit spinner) || spinner.Tag == null) return;

            var obj = spinner.Tag.ToString();
            // The spinner value is turned into an integer exponent through the ParseInt extension,
            // with 0 as its argument.
            var val = spinner.Value.ParseInt(0);
            if (obj == "Raw")
            {
                // The label shows the reduction factor 2^val. For example, val 0 shows 1/1, val 1
                // shows 1/2 and val 3 shows 1/8 of the original width and height.
                this.lblSaveRawResolution.Text = "保存后的图像宽高各为原图的1/" + Math.Pow(2, val);
            }
            else if (obj == "Ng")
            {
                // Same formula for the NG image label.
                this.lblSaveNgResolution.Text = "保存后的图像宽高各为原图的1/" + Math.Pow(2, val);
            }
        }
        #endregion
    }
}
