/*
 * Loads the settings dialog's controls from the application settings and the current project's IO
 * setting, and manages the grid of detection variables. InitFormData copies each settings group
 * into its editors; the project and light settings are deep copies from SerializingClone, so edits
 * in the dialog change those copies, while the FTP, PLC, serial and bar-code groups are taken
 * straight from AppSetting. The variable list is wrapped in a BindingList bound to the grid. The
 * add and delete buttons change that list, and three grid events guard the Code column:
 * ShowingEditor, then CellValueChanging, then CellValueChanged, which shares the saved old value
 * through _gridViewCellOldValue.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Views.Grid;
using SysaLix.BarCodeScanner;
using SysaLix.EasyVisionSystem.AppCode;
using SysaLix.EVSCore;
using SysaLix.EVSCore.AlgorithmTools;
using SysaLix.EVSCore.IOController;
using SysaLix.EVSCore.Light;
using SysaLix.EVSCore.Peripheral;
using SysaLix.EVSCore.Project;
using SysaLix.EVSLib;
using SysaLix.EVSLib.PLC;
using SysaLix.EVSLib.Settings;
using SysaLix.MultiLanguage;
using SysaLix.PluginCore.Json;
using SysaLix.PluginCore.Plugin;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Windows.Forms;

namespace SysaLix.EasyVisionSystem
{
    /// <summary>
    /// 系统设置对话框
    /// </summary>
    public partial class FrmGlobalSetting : DevExpress.XtraBars.Ribbon.RibbonForm
    {
        /// <summary>
        /// 浏览OCR字典文件所在目录
        /// </summary>
        private void btnBrowserOcr_Click(object sender, EventArgs e)
        {
            try
            {
                using (FolderBrowserDialog frm = new FolderBrowserDialog())
                {
                    frm.ShowNewFolderButton = false;
                    frm.Description = "选择OCR字典文件的路径";
                    // The browser opens at the application's base directory. If the user cancels,
                    // nothing is checked and nothing changes.
                    frm.SelectedPath = AppDomain.CurrentDomain.BaseDirectory;
                    if (DialogResult.OK == frm.ShowDialog())
                    {
                        // GetFiles without a SearchOption looks only in the chosen folder itself,
                        // so dictionaries kept in subfolders count as missing.
                        if (Directory.GetFiles(frm.SelectedPath, "*.traineddata").Length == 0)
                        {
                            XtraMessageBox.Show("当前选择的目录下没有字典文件(.traineddata)", "出错", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show("操作出错:" + ex.Message, "出错", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        #region 检测参数
        /// <summary>
        /// 添加检测参数
        /// </summary>
        private void btnAddVariable_Click(object sender, EventArgs e)
        {
            try
            {
                // Because the grid is bound to this BindingList, the new row appears without
                // rebinding.
                _algorithmVariables.Add(new AlgorithmVariable());
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show("操作出错:" + ex.Message, "出错", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// 删除检测参数
        /// </summary>
        private void btnDeleteVariable_Click(object sender, EventArgs e)
        {
            try
            {
                // This guard also keeps the fallback below from computing index -1 when the grid
                // has no data rows.
                if (_algorithmVariables.Count == 0)
                {
                    return;
                }
                int index = gridGlobalVariableView.FocusedRowHandle;
                // A negative handle means no data row is focused, for example when nothing is
                // selected; the last row is used instead. With 3 rows and handle -1, index becomes
                // 2.
                index = index < 0 ? gridGlobalVariableView.DataRowCount - 1 : index;
                // The grid row handle is used directly as the position in _algorithmVariables.
                AlgorithmVariable currentVariable = _algorithmVariables[index];
                // Default variables are kept in the list whatever row is chosen; only user-added
                // ones can be removed.
                if (currentVariable.IsDefault)
                {
                    XtraMessageBox.Show("无法删除默认检测参数", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                _algorithmVariables.Remove(currentVariable);
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show("操作出错:" + ex.Message, "出错", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// 检测参数表中当前单元格将要进入编辑状态
        /// </summary>
        private void GridGlobalVariableView_ShowingEditor(object sender, CancelEventArgs e)
        {
            if (!(sender is GridView grid))
            {
                return;
            }
            // Only the Code column is locked; other columns of a default row stay editable.
            if (!grid.FocusedColumn.FieldName.Equals("Code"))
            {
                return;
            }
            int rowIndex = grid.FocusedRowHandle;
            if (!(grid.GetRow(rowIndex) is AlgorithmVariable algorithmVariable))
            {
                return;
            }
            // Cancel set to true stops the in-place editor from opening, so a default variable's
            // Code cannot be typed over.
            e.Cancel = algorithmVariable.IsDefault;
        }
        /// <summary>
        /// 检测参数Code变更前
        /// </summary>
        private void GridGlobalVariableView_CellValueChanging(object sender, DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs e)
        {
            if (!(sender is GridView grid))
            {
                return;
            }
            if (!grid.FocusedColumn.FieldName.Equals("Code"))
            {
                return;
            }
            // This handler uses the event's RowHandle, while CellValueChanged uses the focused row
            // handle; both point at the row being edited.
            if (!(grid.GetRow(e.RowHandle) is AlgorithmVariable algorithmVariable))
            {
                return;
            }

            // The Code is saved before the new value is committed, so CellValueChanged can put it
            // back when the new one clashes.
            _gridViewCellOldValue = algorithmVariable.Code;
        }
        /// <summary>
        /// 检测参数Code变更
        /// </summary>
        private void GridGlobalVariableView_CellValueChanged(object sender, DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs e)
        {
            if (!(sender is GridView grid))
            {
                return;
            }
            if (!grid.FocusedColumn.FieldName.Equals("Code"))//编辑CODE
            {
                return;
            }
            // The focused handle is compared with list positions in the loop below, so the edited
            // row is skipped by index, not by reference.
            int editorRowIndex = grid.FocusedRowHandle;
            if (!(grid.GetRow(editorRowIndex) is AlgorithmVariable algorithmVariable))
            {
                return;
            }

            // The prefix is added before the duplicate check, so "Speed" becomes "$Speed" and is
            // refused beside an existing "$Speed"; "$Speed" is left as it is.
            if (!string.IsNullOrEmpty(algorithmVariable.Code) && !algorithmVariable.Code.StartsWith("$"))
            {
                algorithmVariable.Code = "$" + algorithmVariable.Code;
            }
            for (int i = 0; i < _algorithmVariables.Count; i++)
            {
                // The comparison uses the current culture and ignores case, so "$speed" clashes
                // with "$Speed". Two rows whose Codes are both empty, or both null, also count as
                // equal and are refused.
                if ((editorRowIndex != i) && string.Equals(_algorithmVariables[i].Code, algorithmVariable.Code, StringComparison.CurrentCultureIgnoreCase))
                {
                    // The Code reverts to the value saved in CellValueChanging. If nothing was
                    // saved, it becomes null.
                    algorithmVariable.Code = _gridViewCellOldValue?.ToString();
                    XtraMessageBox.Show("检测变量Code重复", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }
        }
        /// <summary>
        /// 绑定变量列表
        /// </summary>
        private void BindVariableGrid()
        {
            // DataSource is reassigned each time. RefreshData redraws the rows, and BestFitColumns
            // sizes the columns to their content.
            gridGlobalVariable.DataSource = _algorithmVariables;
            gridGlobalVariableView.RefreshData();
            gridGlobalVariableView.BestFitColumns();
        }
        #endregion

        #region 程序
        /// <summary>
        /// 表单数据载入
        /// </summary>
        private void InitFormData()
        {

            #region 程序设置
            // The application-level values are copied straight into their editors. Nothing is
            // written back here.
            this.cmbFontSize.EditValue = AppSetting.Instance.FontSize;
            this.colorPicEditOK.Color = AppSetting.Instance.Color4OK;
            this.colorPicEditNG.Color = AppSetting.Instance.Color4NG;
            this.colorPicEditDetectionRegion.Color = AppSetting.Instance.Color4DetectionRegion;
            this.colorPicEditMaskRegion.Color = AppSetting.Instance.Color4MaskRegion;

            this.speFinishedProjectDetectionCacheTime.EditValue = AppSetting.Instance.FinishedProjectDetectionCacheTime;
            this.spnRetryTimes.EditValue = AppSetting.Instance.RetryTimes4CameraCapturingImage;
            this.spinWorkerThread.EditValue = AppSetting.Instance.WorkerThreadCount;
            this.rdoStarupFullScreen.EditValue = AppSetting.Instance.ApplicationStarupFullScreen;
            this.rdoResetStatisticsInfoAfterStartingApplication.EditValue = AppSetting.Instance.ResetStatisticInfoAfterStartingApplication;
            this.seMinDiskFreeSpace4RawImage.EditValue = AppSetting.Instance.MinDiskFreeSpace4RawImageInGB;
            this.seMinDiskFreeSpace4NgImage.EditValue = AppSetting.Instance.MinDiskFreeSpace4NgImageInGB;
            colorTileItemForce.Color = AppSetting.Instance.ColorTileItemForce;
            colorPickTileBorder.Color = AppSetting.Instance.ColorTileItemFocuesdBorder;
            this.spinRenderImageScale.EditValue = AppSetting.Instance.CanvasRenderImageScale;
            this.rdoStarupStartListening.EditValue = AppSetting.Instance.ApplicationStarupListening;

            //清空Lanauge下拉框
            this.cmbLanguages.Text = string.Empty;
            // The list is cleared before it is filled, so opening the dialog again does not
            // duplicate the language entries.
            this.cmbLanguages.Properties.Items.Clear();
            var supportLangues = MultiLanguageManager.EntryInstance.SupportedLanguages;
            this.cmbLanguages.Properties.Items.AddRange(supportLangues);
            //设定默认选择；取消时恢复打开时的语言
            _language = MultiLanguageManager.EntryInstance.CurrentLanguage;
            // IndexOf returns -1 when the current language resource is missing from the list, or
            // is null, so nothing is selected.
            this.cmbLanguages.SelectedIndex = this.cmbLanguages.Properties.Items.IndexOf(MultiLanguageManager.EntryInstance.CurrentLanguageResource?.ToString());
            this.ckbEnablePassword.Checked = AppSetting.Instance.PasswordEnabled;
            this.spnInterval.Value = AppSetting.Instance.EnterPasswordIntervalInMinute;
            // The security layout group follows the checkbox, so the interval can be edited only
            // while a password is enabled.
            this.lytctrlSecuritySetting.Enabled = this.ckbEnablePassword.Checked;
            #endregion
            #region 全局设置
            // The IO control setting is the current project's, not AppSetting's.
            _ioControlSetting = ProjectManager.CurrentProject.LoadSetting<IOControlSetting>(ProjectSettingType.IOControl, false);
            // 复制一份，取消时不影响全局设置；确定时写回
            _defaultSetting = AppSetting.Instance.ProjectSetting.SerializingClone();

            this.spnEdtPenWidth.EditValue = _defaultSetting.PenWidth;
            this.spnEdtFontSize.EditValue = _defaultSetting.FontSize;

            // Index 1 of UnitType means physical units, and index 0 means the other unit.
            this.UnitType.SelectedIndex = _defaultSetting.DisplayWithPhysicalUnit ? 1 : 0;
            this.rdoSaveRawImage.EditValue = _defaultSetting.SaveRawImage;
            this.cmbSaveRawFormat.EditValue = _defaultSetting.SaveRawImageFormat;
            this.spinSaveRawResolution.Value = _defaultSetting.SaveRawImageResolution;

            this.rdoSaveNgImage.EditValue = _defaultSetting.SaveNGImage;
            this.cmbSaveNgFormat.EditValue = _defaultSetting.SaveNGImageFormat;
            this.spinSaveNgResolution.Value = _defaultSetting.SaveNGImageResolution;

            this.rdoSaveNgRoi.EditValue = _defaultSetting.SaveNGImageRoi;
            this.rdgrpDisplayNgAlogrithmToolIds.EditValue = _defaultSetting.DisplayNgAlgorithmIds;
            // The stored location is split across two editors, X and Y.
            this.txtX4NgAlgorithmToolId.EditValue = _defaultSetting.NgAlgorithmToolIdsStringLocation.X;
            this.txtY4NgAlgorithmToolId.EditValue = _defaultSetting.NgAlgorithmToolIdsStringLocation.Y;

            //检测设置
            this.radioDetectMode.EditValue = (int)_defaultSetting.DetectionMode;
            this.radioDetectRefreshMode.EditValue = _defaultSetting.DetectRefreshMode;
            this.spinUiRefreshInterval.EditValue = _defaultSetting.DetectRefreshInterval;
            this.chkIsOnlyNGRoi.Checked = _defaultSetting.IsOnlyRenderNgRoi;
            this.spinRenderCameraInterval.EditValue = _defaultSetting.CameraRefreshInterval;
            this.chkIsEnableRenderCamera.Checked = _defaultSetting.IsEnableCameraRefresh;
            this.rdoDetectFeedMode.EditValue = _defaultSetting.DetectionFeedMode;
            txtDetectionObjectPoolSize.Value = _defaultSetting.DetectionObjectPoolSize;
            chkAutoResetSequence.Checked = _defaultSetting.DetectAutoResetSequence;
            #endregion

            #region 光源
            //初始化光源控制器列表
            List<string> brands = PluginManager.Instance.GetFactory<ILightControllerFactory>().SupportedBrandModels.ToList();
            // The blank first entry lets the user pick no light controller; it also matches a
            // saved empty Id.
            brands.Insert(0, "");
            this.cmbLightControllerBrand.Properties.Items.Clear();
            this.cmbLightControllerBrand.Properties.Items.AddRange(brands);
            // DropDownRows equals the item count, so the whole list shows without scrolling.
            this.cmbLightControllerBrand.Properties.DropDownRows = brands.Count;

            List<string> ioBrands = PluginManager.Instance.GetFactory<IIOControllerFactory>().SupportedBrandModels.ToList();
            ioBrands.Insert(0, "");
            this.cmbIOBrand.Properties.Items.Clear();
            this.cmbIOBrand.Properties.Items.AddRange(ioBrands);
            this.cmbIOBrand.Properties.DropDownRows = ioBrands.Count;

            //初始化串口列表
            List<string> ports = SerialPort.GetPortNames().ToList();
            // Sort compares the names as culture-aware strings, not as numbers, so "COM10" sorts
            // before "COM2".
            ports.Sort();
            ports.Insert(0, "");
            this.cmbLightControllerPort.Properties.Items.Clear();
            this.cmbLightControllerPort.Properties.Items.AddRange(ports);
            this.cmbLightControllerPort.Properties.DropDownRows = ports.Count;

            //加载光源控制器设置
            _lightSetting = AppSetting.Instance.LightControlSetting.SerializingClone();
            // When the saved Id is not among the plugin's brands, IndexOf gives -1 and the box is
            // left empty. The port and IO brand boxes below behave the same way.
            this.cmbLightControllerBrand.SelectedIndex = this.cmbLightControllerBrand.Properties.Items.IndexOf(_lightSetting.Id);
            this.spnLightControllerChannels.EditValue = _lightSetting.Channels;
            this.cmbLightControllerPort.SelectedIndex = this.cmbLightControllerPort.Properties.Items.IndexOf(_lightSetting.COMPort);
            // The IO brand is read from the light setting's IOModel, not from _ioControlSetting.
            this.cmbIOBrand.SelectedIndex = this.cmbIOBrand.Properties.Items.IndexOf(_lightSetting.IOModel.Id);

            #endregion

            #region FTP
            //加载FTP设置
            _ftpSetting = AppSetting.Instance.FTPSetting;
            this.txtHost.Text = _ftpSetting.Host;
            // The numeric port is shown as text in an ordinary text box.
            this.txtPort.Text = _ftpSetting.Port.ToString();
            this.txtUserName.Text = _ftpSetting.Username;
            this.txtPwd.Text = _ftpSetting.Password;
            this.txtDir.Text = _ftpSetting.Dir;
            #endregion

            #region PLC
            _plcSetting = AppSetting.Instance.PLCSetting;
            // The PLC brand and timeout are set through EditValue, with no list lookup.
            this.cmbPLCBrand.EditValue = _plcSetting.Brand;
            this.txtPLCTimeOut.EditValue = _plcSetting.TimeOutInMs;
            #endregion PLC

            #region 串口协议
            _comSetting = AppSetting.Instance.ComSetting;
            this.cmbComControllerPort.Properties.Items.Clear();
            // The same sorted port list, with its leading blank entry, is reused for the serial
            // protocol box.
            this.cmbComControllerPort.Properties.Items.AddRange(ports);
            this.cmbComControllerPort.SelectedIndex = this.cmbComControllerPort.Properties.Items.IndexOf(_comSetting.COMPort);
            this.cmbComControllerBaudRate.Text = _comSetting.BaudRate.ToString();
            // The Parity enum value is used as the item index, so the combo items must follow the
            // enum's order: None, Odd, Even, Mark, Space.
            this.cmbComControllerParity.SelectedIndex = (int)_comSetting.Parity;
            this.cmbComControllerDataBits.Text = _comSetting.DataBits.ToString();
            // StopBits.One has the value 1, so it maps to index 0. StopBits.Two (2) maps to index
            // 1.
            this.cmbComControllerStopBits.SelectedIndex = (int)_comSetting.StopBits - 1;
            if (_comSetting.EndChars.Length > 0)
            {
                string endChars = _comSetting.EndChars;
                for (int i = 0; i < endChars.Length; i++)
                {
                    // Each end character is shown as two upper-case hex digits, so "\r\n" is shown
                    // as "0D0A". Casting to byte keeps only the low 8 bits of a character.
                    byte code = (byte)endChars[i];
                    this.txtCOMEndChars.Text += code.ToString("X2");
                }
            }
            #endregion

            #region 条码枪配置
            _barCodeSetting = AppSetting.Instance.BarCodeSetting;
            // In each of these radio groups, index 0 means enabled or yes, and index 1 means no.
            rgpEnable2KeyInBarCode.SelectedIndex = _barCodeSetting.Enable2KeyInBarCode ? 0 : 1;
            rgpNeed2VerifyLotBarCode.SelectedIndex = _barCodeSetting.NeedToVerifyLotBarCode ? 0 : 1;
            rgpNeed2VerifyWorkpieceBarCode.SelectedIndex = _barCodeSetting.NeedToVerifyWorkpieceBarCode ? 0 : 1;
            rgpContinueDetectionForInvalidBarCode.SelectedIndex = _barCodeSetting.ContinueDetectionForInvalidBarCode ? 0 : 1;
            // The refresh handler runs first; it fills _barCodeScanners and the combo box that the
            // loop below matches against.
            btnRefreshBarCodeScanners_Click(btnRefreshBarCodeScanners, EventArgs.Empty);
            // The loop runs over the combo items but reads _barCodeScanners, so both must hold the
            // same scanners in the same order. The first match on both VendorId and ProductId is
            // selected; with no match, the selection stays as the refresh left it.
            for (int i = 0; i < cmbBarCodeScanners.Properties.Items.Count; i++)
            {
                var item = _barCodeScanners[i];
                if (item.VendorId == _barCodeSetting.Scanner.VenderId && item.ProductId == _barCodeSetting.Scanner.ProductId)
                {
                    cmbBarCodeScanners.SelectedIndex = i;
                    break;
                }
            }
            if (_barCodeSetting.Rules.Length > 0)
            {
                // Only the first rule is read.
                LengthRule lengthRule = _barCodeSetting.Rules[0];
                // The lengths are shown as text.
                txtBarCodeMinLength.Text = lengthRule.MinLength.ToString();
                txtBarCodeMaxLength.Text = lengthRule.MaxLength.ToString();
            }
            // The bar-code timeout is set through EditValue in milliseconds.
            txtBarCodeTimeout.EditValue = _barCodeSetting.Timeout4DetectionInMs;
            #endregion

            #region 检测参数
            // A null Variables list is replaced by an empty one, and the default variables are
            // then added to it by the helper.
            var temp = SettingFormUtil.AddDefaultVariables(_defaultSetting.Variables ?? new List<AlgorithmVariable>());
            // BindingList wraps the list it is given, so adding or deleting rows in the grid
            // changes the copy's Variables, which reaches AppSetting only on OK.
            _algorithmVariables = new BindingList<AlgorithmVariable>(temp);
            // The grid is bound only after _algorithmVariables is built, so its handlers always
            // see the current list.
            BindVariableGrid();
            #endregion

            #region 密码
            // The password controls get the same values as in the program settings section.
            this.ckbEnablePassword.Checked = AppSetting.Instance.PasswordEnabled;
            this.spnInterval.Value = AppSetting.Instance.EnterPasswordIntervalInMinute;
            this.lytctrlSecuritySetting.Enabled = this.ckbEnablePassword.Checked;
            #endregion
        }
        #endregion
    }
}
