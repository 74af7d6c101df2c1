/*
 * Lets the user edit settings for image saving, light controllers, FTP, PLC, IO, COM port, bar
 * code scanning, variables, language and password in one tabbed dialog, and test some of that
 * hardware before committing. The constructor builds the designer controls and then adds format
 * lists, window dragging and grid event hooks. OnLoad runs InitFormData and ScanPLCs before the
 * Load event is raised. OK runs CheckFormData, switches the language, calls GetDataFromUI and
 * SaveFormData, and closes with DialogResult.OK only when the save returns true. The light, FTP
 * and resolution handlers act at once on the current editor values, and the light handlers share
 * _lightSetting with the brand handler.
 */
using DevExpress.Utils.Extensions;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTabbedMdi;
using SysaLix.AppUtils;
using SysaLix.BarCodeScanner;
using SysaLix.EVSCore.AlgorithmTools;
using SysaLix.EVSCore.Common;
using SysaLix.EVSCore.IOController;
using SysaLix.EVSCore.Light;
using SysaLix.EVSCore.Output;
using SysaLix.EVSCore.Peripheral;
using SysaLix.EVSCore.Project;
using SysaLix.EVSLib;
using SysaLix.EVSLib.Output;
using SysaLix.EVSLib.PLC;
using SysaLix.EVSLib.Settings;
using SysaLix.Log;
using SysaLix.MultiLanguage;
using SysaLix.PluginCore.Plugin;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO.Ports;
using System.Windows.Forms;

namespace SysaLix.EasyVisionSystem
{
    public partial class FrmGlobalSetting : DevExpress.XtraBars.Ribbon.RibbonForm
    {
        /// <summary>
        /// Settings objects held by the dialog. _lightSetting is written directly by the light test
        /// buttons and by the brand handler. _ioControlSetting.Model is the default IO model when
        /// an IO-driven light controller has none of its own.
        /// </summary>
        ProjectSetting _defaultSetting;//界面配置
        LightControllerSetting _lightSetting;//光源设置
        FTPInfo _ftpSetting;
        PLCSetting _plcSetting;//PLC设置
        IOControlSetting _ioControlSetting;//IO控制器
        PeripheralComSetting _comSetting;//COM口控制器
        BarCodeSetting _barCodeSetting;//扫码器的配置
        /// <summary>
        /// Scanner instance and the list of HID scanner devices that the bar code tab works with.
        /// Both stay unset until code outside this section assigns them.
        /// </summary>
        BarCodeScanner.BarCodeScanner _barCodeScanner;
        HidDevice[] _barCodeScanners;//可用二维码手枪列表
        /// <summary>
        /// 变量列表
        /// </summary>
        BindingList<AlgorithmVariable> _algorithmVariables;
        /// <summary>
        /// Holds a grid cell value between events, for the variable grid handlers hooked up in
        /// InitializeMyComponent.
        /// </summary>
        object _gridViewCellOldValue;
        string _language;//打开时的语言，取消时恢复

        /// <summary>
        /// Designer-managed components and controls. InitializeComponent creates them, so none of
        /// them can be used before that call returns.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraEditors.PanelControl pnlBottomButtons;
        private DevExpress.XtraEditors.SimpleButton btnOK;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraEditors.GroupControl groupMainContainer;
        private DevExpress.XtraTab.XtraTabControl xtraTabControl;
        private DevExpress.XtraTab.XtraTabPage xtraTabPageSetting1;
        private DevExpress.XtraTab.XtraTabPage xtraTabPageSetting2;
        private DevExpress.XtraTab.XtraTabPage xtraTabPageSetting3;
        private DevExpress.XtraLayout.LayoutControl layoutControlDefault;
        private DevExpress.XtraEditors.CheckEdit chkIsOnlyNGRoi;
        private DevExpress.XtraEditors.CheckEdit chkIsEnableRenderCamera;
        private DevExpress.XtraEditors.SpinEdit spinRenderCameraInterval;
        private DevExpress.XtraEditors.RadioGroup radioDetectRefreshMode;
        private DevExpress.XtraEditors.SpinEdit spinUiRefreshInterval;
        private DevExpress.XtraEditors.RadioGroup radioDetectMode;
        private DevExpress.XtraEditors.RadioGroup rdoSaveRawImage;
        private DevExpress.XtraEditors.SpinEdit spinSaveRawResolution;
        private DevExpress.XtraEditors.LabelControl lblSaveRawResolution;
        private DevExpress.XtraEditors.RadioGroup UnitType;
        private System.Windows.Forms.TextBox textBox1;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem3;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup1;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem4;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem7;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem6;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem5;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem8;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem9;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem11;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem12;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem13;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem15;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem1;
        private DevExpress.XtraLayout.LayoutControl layoutControlFTP;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup3;
        private DevExpress.XtraEditors.TextEdit txtHost;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem14;
        private DevExpress.XtraEditors.TextEdit txtPort;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem16;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem3;
        private DevExpress.XtraEditors.TextEdit txtPwd;
        private DevExpress.XtraEditors.TextEdit txtUserName;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem17;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem18;
        private DevExpress.XtraEditors.TextEdit txtDir;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem19;
        private DevExpress.XtraLayout.LayoutControl layoutControlLighting;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup4;
        private DevExpress.XtraEditors.ComboBoxEdit cmbLightControllerBrand;
        private DevExpress.XtraEditors.SpinEdit spnLightControllerChannels;
        private DevExpress.XtraEditors.ComboBoxEdit cmbLightControllerPort;
        private DevExpress.XtraEditors.SpinEdit spnLightChannel;
        private DevExpress.XtraEditors.SimpleButton btnFTPTest;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem25;
        private DevExpress.XtraEditors.SpinEdit spnLightValue;
        private DevExpress.XtraTab.XtraTabPage xtraTabPageSetting4;
        private DevExpress.XtraLayout.LayoutControl layoutControl1;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup6;
        private DevExpress.XtraEditors.ComboBoxEdit cmbPLCBrand;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem28;
        private DevExpress.XtraEditors.TextEdit txtPLCTimeOut;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem29;
        private DevExpress.XtraEditors.SimpleButton btnConfigPLCOutput;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem30;
        private DevExpress.XtraEditors.SimpleButton btnLightOpen;
        private DevExpress.XtraEditors.SimpleButton bntLightClose;
        private DevExpress.XtraEditors.RadioGroup rdoSaveNgImage;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem31;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem4;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem21;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem22;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemLightControllerPort;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup5;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem23;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem26;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem24;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem27;
        private DevExpress.XtraLayout.SimpleLabelItem simpleLabelItem1;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem6;
        private DevExpress.XtraLayout.SimpleLabelItem simpleLabelItem2;
        private DevExpress.XtraLayout.SimpleSeparator simpleSeparator1;
        private DevExpress.XtraEditors.ComboBoxEdit cmbIOBrand;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemIoBrand;
        private DevExpress.XtraEditors.ComboBoxEdit cmbSaveRawFormat;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem32;
        private DevExpress.XtraEditors.SpinEdit spinSaveNgResolution;
        private DevExpress.XtraEditors.ComboBoxEdit cmbSaveNgFormat;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem33;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem35;
        private DevExpress.XtraEditors.LabelControl lblSaveNgResolution;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem36;
        private DevExpress.XtraEditors.RadioGroup rdoSaveNgRoi;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem37;
        private DevExpress.XtraEditors.RadioGroup rdoDetectFeedMode;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem10;
        private DevExpress.XtraTab.XtraTabPage tbpComSetting;
        private DevExpress.XtraLayout.LayoutControl layoutControl2;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup7;
        private DevExpress.XtraEditors.ComboBoxEdit cmbComControllerPort;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem39;
        private DevExpress.XtraEditors.ComboBoxEdit cmbComControllerDataBits;
        private DevExpress.XtraEditors.ComboBoxEdit cmbComControllerParity;
        private DevExpress.XtraEditors.ComboBoxEdit cmbComControllerBaudRate;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem38;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem41;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem42;
        private DevExpress.XtraEditors.ComboBoxEdit cmbComControllerStopBits;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem43;
        private DevExpress.XtraEditors.SimpleButton btnComTest;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem44;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem7;
        private DevExpress.XtraEditors.TextEdit txtComData;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem40;
        private DevExpress.XtraEditors.TextEdit txtCOMEndChars;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem45;
        private DevExpress.XtraEditors.RadioGroup rdgrpDisplayNgAlogrithmToolIds;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem46;
        private DevExpress.XtraEditors.SpinEdit spnEdtPenWidth;
        private DevExpress.XtraLayout.LayoutControlItem 图像线宽;
        private DevExpress.XtraEditors.SpinEdit spnEdtFontSize;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem47;
        private DevExpress.XtraEditors.TextEdit txtY4NgAlgorithmToolId;
        private DevExpress.XtraEditors.TextEdit txtX4NgAlgorithmToolId;
        private DevExpress.XtraLayout.SimpleLabelItem simpleLabelItem4;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem49;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem50;
        private DevExpress.XtraTab.XtraTabPage tbpBarCodeScanner;
        private DevExpress.XtraLayout.LayoutControl layoutControl3;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup8;
        private DevExpress.XtraEditors.RadioGroup rgpNeed2VerifyWorkpieceBarCode;
        private DevExpress.XtraEditors.ComboBoxEdit cmbBarCodeScanners;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem51;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem52;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem5;
        private DevExpress.XtraEditors.SimpleButton btnScanBarCode;
        private DevExpress.XtraEditors.TextEdit txtBarCode;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup9;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem48;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem53;
        private DevExpress.XtraEditors.SimpleButton btnRefreshBarCodeScanners;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem55;
        private DevExpress.XtraEditors.RadioGroup rgpContinueDetectionForInvalidBarCode;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem56;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.TextEdit txtBarCodeMinLength;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup10;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem60;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem59;
        private DevExpress.XtraEditors.TextEdit txtBarCodeMaxLength;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem57;
        private DevExpress.XtraEditors.RadioGroup rgpBarCodeValidOrNot;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem58;
        private DevExpress.XtraTab.XtraTabPage xtraTabPageVariables;
        private DevExpress.XtraLayout.LayoutControl layoutControlVariables;
        private DevExpress.XtraEditors.XtraScrollableControl xtraScrollableControlVariables;
        private DevExpress.XtraGrid.GridControl gridGlobalVariable;
        private DevExpress.XtraGrid.Views.Grid.GridView gridGlobalVariableView;
        private DevExpress.XtraGrid.Columns.GridColumn ocrName;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTxtEditor;
        private DevExpress.XtraGrid.Columns.GridColumn ocrValue;
        private DevExpress.XtraGrid.Columns.GridColumn ocrCode;
        private DevExpress.XtraEditors.PanelControl pnlTopVariableBar;
        private System.Windows.Forms.Label tipMessage;
        private DevExpress.XtraEditors.SimpleButton btnDeleteVariable;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroupVariable;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroupVariableT;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemValues;
        private DevExpress.Utils.ImageCollection smallIcoList;
        private DevExpress.XtraEditors.TextEdit txtBarCodeTimeout;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem54;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemCodeEditor;
        private DevExpress.XtraEditors.SpinEdit txtDetectionObjectPoolSize;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem61;
        private DevExpress.XtraEditors.CheckEdit chkAutoResetSequence;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem62;
        private DevExpress.XtraTab.XtraTabPage tbpgGeneral;
        private DevExpress.XtraTab.XtraTabPage tbpgSecurity;
        private DevExpress.XtraLayout.LayoutControl layoutControl4;
        private DevExpress.XtraLayout.LayoutControlGroup Root;
        private DevExpress.XtraEditors.SimpleButton btnSaveSecuritySetting;
        private DevExpress.XtraEditors.CheckEdit ckbEnablePassword;
        private DevExpress.XtraLayout.LayoutControl lytctrlSecuritySetting;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup11;
        private DevExpress.XtraEditors.TextEdit txtNewPassword;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem66;
        private DevExpress.XtraEditors.TextEdit txtConfirmPassword;
        private DevExpress.XtraEditors.SpinEdit spnInterval;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem67;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem68;
        private DevExpress.XtraEditors.TextEdit txtOldPassword;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem65;
        private DevExpress.XtraEditors.ComboBoxEdit cmbLanguages;
        private DevExpress.XtraEditors.ColorPickEdit colorPicEditNG;
        private DevExpress.XtraEditors.ColorPickEdit colorPicEditOK;
        private DevExpress.XtraEditors.ColorPickEdit colorPicEditDetectionRegion;
        private DevExpress.XtraEditors.ColorPickEdit colorPicEditMaskRegion;
        private DevExpress.XtraEditors.SpinEdit speFinishedProjectDetectionCacheTime;
        private DevExpress.XtraEditors.SpinEdit spnRetryTimes;
        private DevExpress.XtraEditors.SpinEdit spinWorkerThread;
        private DevExpress.XtraEditors.RadioGroup rdoStarupFullScreen;
        private DevExpress.XtraEditors.ColorPickEdit colorPickTileBorder;
        private DevExpress.XtraEditors.ColorPickEdit colorTileItemForce;
        private DevExpress.XtraEditors.SpinEdit spinRenderImageScale;
        private DevExpress.XtraEditors.RadioGroup rdoStarupStartListening;
        private DevExpress.XtraEditors.ComboBoxEdit cmbFontSize;
        private DevExpress.XtraLayout.LayoutControlItem lLanguage;
        private DevExpress.XtraLayout.LayoutControlItem lColor4Ng;
        private DevExpress.XtraLayout.LayoutControlItem lColor4Ok;
        private DevExpress.XtraLayout.LayoutControlItem lColor4DetectionArea;
        private DevExpress.XtraLayout.LayoutControlItem lColor4MaskArea;
        private DevExpress.XtraLayout.LayoutControlItem lFinishedProjectDetectionCacheTime;
        private DevExpress.XtraLayout.LayoutControlItem lCameraImageRetryTimes;
        private DevExpress.XtraLayout.LayoutControlItem lThreadPoolMinimumSize;
        private DevExpress.XtraLayout.LayoutControlItem lFullScreenWhenStarted;
        private DevExpress.XtraLayout.LayoutControlItem lColor4SelectedAlgorithmTool;
        private DevExpress.XtraLayout.LayoutControlItem lColor4AlgorithmToolFont;
        private DevExpress.XtraLayout.LayoutControlItem lImageRatio4UI;
        private DevExpress.XtraLayout.LayoutControlItem lStartMonitoringWhenStarted;
        private DevExpress.XtraLayout.LayoutControlItem lFontSize;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem2;
        private DevExpress.XtraEditors.SimpleButton btnAddVariable;
        private DevExpress.XtraTab.XtraTabPage tbpIOSetting;
        private DevExpress.XtraEditors.RadioGroup rdoResetStatisticsInfoAfterStartingApplication;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem2;
        private DevExpress.XtraEditors.SpinEdit seMinDiskFreeSpace4NgImage;
        private DevExpress.XtraEditors.SpinEdit seMinDiskFreeSpace4RawImage;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem20;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem34;
        private DevExpress.XtraEditors.RadioGroup rgpEnable2KeyInBarCode;
        private DevExpress.XtraEditors.RadioGroup rgpNeed2VerifyLotBarCode;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem63;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem64;

        /// <summary>
        /// Created with the form, so it is never null and starts empty for each dialog instance,
        /// keyed by string.
        /// </summary>
        Dictionary<string, PLCSetting> plcServers = new Dictionary<string, PLCSetting>();

        public FrmGlobalSetting()
        {
            // InitializeComponent must run first, because InitializeMyComponent reaches into
            // designer-created controls such as groupMainContainer, the format combos and
            // gridGlobalVariableView. In the reverse order those fields would still be null and
            // the constructor would throw a NullReferenceException.
            InitializeComponent();
            InitializeMyComponent();
        }
        /// <summary>
        /// 初始化设置
        /// </summary>
        private void InitializeMyComponent()
        {
            // Mouse-down anywhere on the main group is passed to WinFormUtil.DragMoveEventHandler
            // along with this form's window handle. The helper therefore acts on the whole window,
            // not on the group control that received the click.
            this.groupMainContainer.MouseDown += (sender, args) => WinFormUtil.DragMoveEventHandler.Invoke(this.Handle, args);

            // The raw and NG format combos share one list from ImageSaveQueue.SaveImageFormats, so
            // both always offer the same choices.
            string[] imageFormats = ImageSaveQueue.SaveImageFormats;
            // Each list is cleared before AddRange so that the shared formats replace any designer
            // items instead of being appended after them.
            this.cmbSaveRawFormat.Properties.Items.Clear();
            this.cmbSaveRawFormat.Properties.Items.AddRange(imageFormats);
            this.cmbSaveNgFormat.Properties.Items.Clear();
            this.cmbSaveNgFormat.Properties.Items.AddRange(imageFormats);

            //变量修改事件
            this.gridGlobalVariableView.ShowingEditor += GridGlobalVariableView_ShowingEditor;
            // These grid hooks are added once, in the constructor path. Adding them again, for
            // example in OnLoad, would make each handler run twice per edit. ShowingEditor fires
            // before a cell editor opens and can cancel it. CellValueChanging fires while the user
            // types, and CellValueChanged fires after the value is committed.
            this.gridGlobalVariableView.CellValueChanging += GridGlobalVariableView_CellValueChanging;
            this.gridGlobalVariableView.CellValueChanged += GridGlobalVariableView_CellValueChanged;
        }

        protected override void OnLoad(EventArgs e)
        {

            // The form data is filled and PLCs are scanned before base.OnLoad. That way anything
            // subscribed to the Load event already sees populated controls and a filled plcServers
            // lookup.
            InitFormData();
            ScanPLCs();
            base.OnLoad(e);
        }

        /// <summary>
        /// 确认按钮点击
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnOK_Click(object sender, EventArgs e)
        {
            // The single catch covers validation, the language switch, reading the UI and saving.
            // Any exception is shown as a message, and the dialog stays open with the user's edits
            // in place.
            try
            {
                // When validation fails the handler returns quietly, with no message of its own.
                // Nothing has been read from the UI or saved at that point, and the language has
                // not been switched.
                if (!CheckFormData())
                {
                    return;
                }
                // The language is switched before the UI is read and saved. If saving then fails
                // or throws, the switch stays in effect until Cancel restores the language the
                // dialog opened with.
                MultiLanguageManager
                    .ChangeLanguageResource(GetSelectedLanguage(this.cmbLanguages.Text), true);
                // GetDataFromUI has to run after CheckFormData has accepted the editor values and
                // before SaveFormData, so that the save writes what the user entered.
                GetDataFromUI();
                if (this.SaveFormData())
                {
                    // This is the only path that gives the caller DialogResult.OK, and it is
                    // reached only when SaveFormData returns true.
                    this.DialogResult = DialogResult.OK;
                    this.Close();
                }
                else
                {
                    // A save that returns false leaves the dialog open, so the user can retry or
                    // press Cancel.
                    XtraMessageBox.Show("保存数据失败", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show("保存数据出错:" + ex.Message, "错误提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void BtnCancel_Click(object sender, EventArgs e)
        {
            // A preview changes only this dialog; after an OK whose save failed, this reapplies the
            // language that was current when the dialog opened.
            MultiLanguageManager.EntryInstance.ChangeLanguageResource(_language, true);
            // The caller sees Cancel, including after an OK whose save failed.
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void btnFTPTest_Click(object sender, EventArgs e)
        {
            try
            {
                // Only the host is checked up front. An empty or non-numeric port is caught by the
                // handler's catch, because Convert.ToInt32 throws FormatException for such text.
                if (string.IsNullOrWhiteSpace(txtHost.Text))
                {
                    XtraMessageBox.Show("请输入主机地址", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                // The test builds its own FTPInfo from the text boxes and never writes to
                // _ftpSetting, so testing a connection leaves the stored FTP settings alone.
                string dir = txtDir.Text.Trim();
                // The directory always gets a leading slash: "img" becomes "/img", "/img" stays as
                // it is, and an empty box becomes "/". The user name and password are trimmed as
                // well.
                var ftpInfo = new FTPInfo()
                {
                    Host = txtHost.Text.Trim(),
                    Port = Convert.ToInt32(txtPort.Text),
                    Username = txtUserName.Text.Trim(),
                    Password = txtPwd.Text.Trim(),
                    Dir = dir.StartsWith("/") ? dir : $"/{dir}"
                };

                // The result's Message is shown as it is, and Success picks only the icon:
                // Information on success and Error otherwise.
                var result = FTPUtility.ConnectServer(ftpInfo.Host, ftpInfo.Port, ftpInfo.Username, ftpInfo.Password, ftpInfo.Dir);
                XtraMessageBox.Show(result.Message, "提示", MessageBoxButtons.OK, result.Success ? MessageBoxIcon.Information : MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show("FTP连接出错:" + ex.Message, "错误提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Each press opens a new controller connection, switches the channel on and releases the
        /// controller again, so nothing stays connected after the test. If Init fails, the handler
        /// returns before OpenLight and Uninit.
        /// </summary>
        private void btnLightOpen_Click(object sender, EventArgs e)
        {
            // GetController returns null when the brand text matches no controller, for example
            // when no brand is selected yet. That case is reported instead of being used.
            var lightController = PluginManager.Instance.GetFactory<ILightControllerFactory>().GetController(this.cmbLightControllerBrand.Text);
            if (lightController == null)
            {
                XtraMessageBox.Show("请先选择光源控制器", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // _lightSetting is the dialog's copy, so the test port reaches AppSetting only on OK.
            _lightSetting.COMPort = this.cmbLightControllerPort.Text;
            lightController.Setting = _lightSetting;
            if (!lightController.Init())
            {
                XtraMessageBox.Show("光源控制器连接错误", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // The channel spinner counts from 1 and the controller takes a zero-based index, so
            // channel 1 is sent as 0 and channel 4 as 3. The spinner value is passed as the
            // brightness.
            lightController.OpenLight((int)this.spnLightChannel.Value - 1, (int)this.spnLightValue.Value);
            lightController.Uninit();
        }

        /// <summary>
        /// Mirrors btnLightOpen_Click step for step: look up the controller by brand, apply the
        /// port, Init, act, Uninit. The only difference is that it calls CloseLight instead of
        /// OpenLight.
        /// </summary>
        private void bntLightClose_Click(object sender, EventArgs e)
        {
            var lightController = PluginManager.Instance.GetFactory<ILightControllerFactory>().GetController(this.cmbLightControllerBrand.Text);
            if (lightController == null)
            {
                XtraMessageBox.Show("请先选择光源控制器", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // The port chosen in the combo is written into _lightSetting before Init, so the
            // connection is made with the port now on screen, not the one loaded with the form.
            _lightSetting.COMPort = this.cmbLightControllerPort.Text;
            lightController.Setting = _lightSetting;
            if (!lightController.Init())
            {
                XtraMessageBox.Show("光源控制器连接错误", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // Same one-based to zero-based conversion as the open button: spinner channel 2 closes
            // controller channel 1.
            lightController.CloseLight((int)this.spnLightChannel.Value - 1);
            lightController.Uninit();
        }

        /// <summary>
        /// The PLC button does not contact any PLC. It only shows a warning.
        /// </summary>
        private void btnConfigPLCOutput_Click(object sender, EventArgs e)
        {
            XtraMessageBox.Show("PLC暂时无法测试!", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Shared by the raw and NG resolution spinners, and told apart by the Tag. Only the tags
        /// "Raw" and "Ng" update a label. A sender that is not a SpinEdit, has no Tag, or carries
        /// any other tag is ignored.
        /// </summary>
        private void ImageResolution2Save_EditValueChanged(object sender, EventArgs e)
        {
            var spinEdit = sender as SpinEdit;
            if (spinEdit == null || spinEdit.Tag == null)
            {
                return;
            }
            string tag = spinEdit.Tag.ToString();
            // The spinner value is an exponent of two for the shrink factor applied to both width
            // and height.
            int number = spinEdit.Value.ParseInt(0);
            if (tag == "Raw")
            {
                // Worked example: a value of 2 gives Math.Pow(2, 2) = 4, so the label reads 1/4
                // for each side, or one sixteenth of the pixel count. A value of 0 gives 1/1, the
                // full size.
                this.lblSaveRawResolution.Text = "保存后的图像宽高各为原图的1/" + Math.Pow(2, number);
            }
            else if (tag == "Ng")
            {
                this.lblSaveNgResolution.Text = "保存后的图像宽高各为原图的1/" + Math.Pow(2, number);
            }
        }

        /// <summary>
        /// 光源控制器品牌选择后发生
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CmbLightControllerBrand_EditValueChanged(object sender, EventArgs e)
        {
            // The controller instance is looked up here only to test its type, which decides
            // whether the light is driven through an IO controller or a COM port. The instance
            // itself is not initialised or kept.
            string brand = this.cmbLightControllerBrand.EditValue.ToString();
            var lightController = PluginManager.Instance.GetFactory<ILightControllerFactory>().GetController(brand);
            // For IO-driven controllers the IO brand picker is shown and the COM port picker is
            // hidden. Any other controller, including a brand with no matching controller (null),
            // takes the else branch and gets the COM port picker.
            if (lightController is BaseIOLightController)
            {
                this.layoutControlItemIoBrand.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
                this.layoutControlItemLightControllerPort.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;

                //根据光源设置中的IO控制器的类型，未设置时为项目的IO控制器
                if (string.IsNullOrWhiteSpace(_lightSetting.IOModel.Id))
                {
                    // A light setting with a blank IO model id takes a new PeripheralModel built
                    // from the project's IO controller model, so the picker below starts from the
                    // project's IO brand.
                    _lightSetting.IOModel = new PeripheralModel(_ioControlSetting.Model);
                }
                // IndexOf returns -1 when the model id is not among the combo items, and
                // SelectedIndex -1 leaves the IO brand picker with nothing selected.
                this.cmbIOBrand.SelectedIndex = this.cmbIOBrand.Properties.Items.IndexOf(_lightSetting.IOModel.Id);
                // ControlByIO and IOModel go into the dialog's copy, which reaches AppSetting on OK.
                _lightSetting.ControlByIO = true;
            }
            else
            {
                this.layoutControlItemIoBrand.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                this.layoutControlItemLightControllerPort.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
                // Switching to a COM-port controller clears the IO brand selection.
                // _lightSetting.IOModel is left unchanged, so switching back to an IO brand
                // reselects the earlier IO model.
                this.cmbIOBrand.SelectedIndex = -1;
                _lightSetting.ControlByIO = false;
            }
        }
    }
}
