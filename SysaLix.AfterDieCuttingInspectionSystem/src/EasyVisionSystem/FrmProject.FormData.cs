/*
 * Backs the project dialog, loading, checking and saving six settings objects: project defaults,
 * lighting, FTP, PLC, serial output and barcode scanner. InitFormData fills the private setting
 * fields and the controls. CheckFormData must pass before GetDataFromUI copies the controls back
 * into those same objects, and SaveFormData then writes them to the project. The
 * detection-variable grid edits a BindingList that GetDataFromUI copies back into the defaults.
 * The barcode handlers keep one live scanner in _barCodeScanner, and every way of leaving the tab
 * or the form goes through StopScanBarCode.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO.Ports;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid;
using SysaLix.EasyVisionSystem.AppCode;
using SysaLix.EVSCore.AlgorithmTools;
using SysaLix.EVSCore.IOController;
using SysaLix.EVSCore.Light;
using SysaLix.EVSCore.Peripheral;
using SysaLix.EVSCore.Project;
using SysaLix.EVSLib;
using SysaLix.EVSLib.Output;
using SysaLix.EVSLib.PLC;
using SysaLix.EVSLib.Settings;
using SysaLix.Log;
using SysaLix.MultiLanguage;
using SysaLix.PluginCore.Json;
using SysaLix.PluginCore.Plugin;

namespace SysaLix.EasyVisionSystem
{
    /// <summary>
    /// 项目窗体：数据载入、校验与保存
    /// </summary>
    public partial class FrmProject
    {
        #region 表单数据
        /// <summary>
        /// 新建时以全局设置中的默认设置为初值；编辑时载入当前项目的设置
        /// </summary>
        private void InitFormData()
        {
            var current = ProjectManager.CurrentProject;
            // The IO control setting is read from the current project in both new and edit mode.
            // It is only read here, and it supplies the default IO model when an IO-driven light
            // is chosen.
            _ioControlSetting = current.LoadSetting<IOControlSetting>(ProjectSettingType.IOControl, false);
            if (this.FormAction == FormActionType.New)
            {
                this.txtName.Text = string.Empty;
                this.mmeDesc.Text = string.Empty;
                // -1 is the same "no port" value that SaveFormData writes when the lookup is
                // empty.
                this.lookupPort.EditValue = -1;
                // 复制一份，取消时不影响全局设置
                _defaultSetting = AppSetting.Instance.ProjectSetting.SerializingClone();
                _lightSetting = AppSetting.Instance.LightControlSetting.SerializingClone();
                _ftpSetting = AppSetting.Instance.FTPSetting.SerializingClone();
                _plcSetting = AppSetting.Instance.PLCSetting.SerializingClone();
                _comSetting = AppSetting.Instance.ComSetting.SerializingClone();
                _barCodeSetting = AppSetting.Instance.BarCodeSetting.SerializingClone();
            }
            else
            {
                this.Project = current;
                this.txtName.Text = current.Name;
                // 项目名称即项目目录名，编辑时不能修改
                this.txtName.Properties.ReadOnly = true;
                this.mmeDesc.Text = current.Description;
                this.lookupPort.EditValue = current.ChangeSettingPort;
                // 重新读取文件，上次取消的修改不会带入
                _defaultSetting = current.LoadSetting<SysaLix.EVSLib.Settings.ProjectSetting>(ProjectSettingType.Default, true);
                _lightSetting = current.LoadSetting<LightControllerSetting>(ProjectSettingType.Lighting, true);
                _ftpSetting = current.LoadSetting<FTPInfo>(ProjectSettingType.FTP, true);
                _plcSetting = current.LoadSetting<PLCSetting>(ProjectSettingType.PLCOutput, true);
                _comSetting = current.LoadSetting<PeripheralComSetting>(ProjectSettingType.ComOutput, true);
                _barCodeSetting = current.LoadSetting<BarCodeSetting>(ProjectSettingType.BarCode, true);
            }

            #region 项目配置
            // Everything below reads from the setting fields chosen above, so new and edit mode
            // fill the controls the same way.
            this.spnEdtPenWidth.EditValue = _defaultSetting.PenWidth;
            this.spnEdtFontSize.EditValue = _defaultSetting.FontSize;
            // Index 1 means physical units and index 0 pixels; GetDataFromUI reads it back as
            // SelectedIndex == 1.
            this.UnitType.SelectedIndex = _defaultSetting.DisplayWithPhysicalUnit ? 1 : 0;
            this.rdoSaveRawImage.EditValue = _defaultSetting.SaveRawImage;
            this.cmbSaveRawFormat.EditValue = _defaultSetting.SaveRawImageFormat;
            this.spinSaveRawResolution.Value = _defaultSetting.SaveRawImageResolution;
            this.rdoSaveNgImage.EditValue = _defaultSetting.SaveNGImage;
            this.cmbSaveNgFormat.EditValue = _defaultSetting.SaveNGImageFormat;
            this.spinSaveNgResolution.Value = _defaultSetting.SaveNGImageResolution;
            this.rdoSaveNgRoi.EditValue = _defaultSetting.SaveNGImageRoi;
            this.rdgrpDisplayNgAlogrithmToolIds.EditValue = _defaultSetting.DisplayNgAlgorithmIds;
            this.txtX4NgAlgorithmToolId.EditValue = _defaultSetting.NgAlgorithmToolIdsStringLocation.X;
            this.txtY4NgAlgorithmToolId.EditValue = _defaultSetting.NgAlgorithmToolIdsStringLocation.Y;
            this.radioDetectMode.EditValue = _defaultSetting.DetectionMode;
            this.radioDetectRefreshMode.EditValue = _defaultSetting.DetectRefreshMode;
            this.spinUiRefreshInterval.EditValue = _defaultSetting.DetectRefreshInterval;
            this.chkIsOnlyNGRoi.Checked = _defaultSetting.IsOnlyRenderNgRoi;
            this.spinRenderCameraInterval.EditValue = _defaultSetting.CameraRefreshInterval;
            this.chkIsEnableRenderCamera.Checked = _defaultSetting.IsEnableCameraRefresh;
            this.rdoDetectFeedMode.EditValue = _defaultSetting.DetectionFeedMode;
            this.txtDetectionObjectPoolSize.Value = _defaultSetting.DetectionObjectPoolSize;
            this.chkAutoResetSequence.Checked = _defaultSetting.DetectAutoResetSequence;
            this.rdoUsingBarCodeAsImageFileName.EditValue = _defaultSetting.UsingBarCodeAsImageFileName;
            this.seMaxQueueSize4DetectionInProcess.Value = _defaultSetting.MaxQueueSize4DetectionInProcess;
            #endregion

            #region 光源
            // If no light-controller factory plugin is loaded, the list is empty apart from the
            // blank entry. The blank entry at index 0 lets an empty Id match a real item.
            var brands = (PluginManager.Instance.GetFactory<ILightControllerFactory>()?.SupportedBrandModels ?? new string[0]).ToList();
            brands.Insert(0, "");
            this.cmbLightControllerBrand.Properties.Items.Clear();
            this.cmbLightControllerBrand.Properties.Items.AddRange(brands);
            // DropDownRows equals the item count, so the whole list shows without scrolling.
            this.cmbLightControllerBrand.Properties.DropDownRows = brands.Count;

            var ioBrands = (PluginManager.Instance.GetFactory<IIOControllerFactory>()?.SupportedBrandModels ?? new string[0]).ToList();
            ioBrands.Insert(0, "");
            this.cmbIOBrand.Properties.Items.Clear();
            this.cmbIOBrand.Properties.Items.AddRange(ioBrands);
            this.cmbIOBrand.Properties.DropDownRows = ioBrands.Count;

            // The sorted port list with its leading blank is reused for the serial output port
            // combo further down.
            var ports = SerialPort.GetPortNames().ToList();
            ports.Sort();
            ports.Insert(0, "");
            this.cmbLightControllerPort.Properties.Items.Clear();
            this.cmbLightControllerPort.Properties.Items.AddRange(ports);
            this.cmbLightControllerPort.Properties.DropDownRows = ports.Count;

            // IndexOf returns -1 for a brand that is no longer offered, and that leaves the combo
            // with no selection.
            this.cmbLightControllerBrand.SelectedIndex = this.cmbLightControllerBrand.Properties.Items.IndexOf(_lightSetting.Id);
            this.spnLightControllerChannels.EditValue = _lightSetting.Channels;
            this.cmbLightControllerPort.SelectedIndex = this.cmbLightControllerPort.Properties.Items.IndexOf(_lightSetting.COMPort);
            // When the IO model is blank, the IO combo is left alone; choosing an IO-driven brand
            // fills it later in CmbLightControllerBrand_EditValueChanged.
            if (!string.IsNullOrWhiteSpace(_lightSetting.IOModel.Id))
            {
                this.cmbIOBrand.SelectedIndex = this.cmbIOBrand.Properties.Items.IndexOf(_lightSetting.IOModel.Id);
            }
            #endregion

            #region FTP
            this.txtHost.Text = _ftpSetting.Host;
            this.txtPort.Text = _ftpSetting.Port.ToString();
            this.txtUserName.Text = _ftpSetting.Username;
            this.txtPwd.Text = _ftpSetting.Password;
            this.txtDir.Text = _ftpSetting.Dir;
            #endregion

            #region PLC
            this.txtPLCTimeOut.EditValue = _plcSetting.TimeOutInMs;
            #endregion

            #region 串口
            this.cmbComControllerPort.Properties.Items.Clear();
            this.cmbComControllerPort.Properties.Items.AddRange(ports);
            this.cmbComControllerPort.EditValue = _comSetting.COMPort;
            this.cmbComControllerBaudRate.Text = _comSetting.BaudRate.ToString();
            // The parity combo index is the Parity enum value (None=0 … Space=4); GetDataFromUI
            // casts it back the same way.
            this.cmbComControllerParity.SelectedIndex = (int)_comSetting.Parity;
            this.cmbComControllerDataBits.Text = _comSetting.DataBits.ToString();
            // StopBits.One is 1, so the combo starts at index 0 for One; GetDataFromUI adds the 1
            // back.
            this.cmbComControllerStopBits.SelectedIndex = (int)_comSetting.StopBits - 1;
            // Each end character is shown as two uppercase hex digits, so CR followed by LF shows
            // as "0D0A".
            this.txtCOMEndChars.Text = string.Concat(_comSetting.EndChars.Select(x => ((byte)x).ToString("X2")));
            #endregion

            #region 条码枪
            // In all four radio groups, index 0 stands for true and index 1 for false, matching
            // the == 0 checks in GetDataFromUI.
            rgpEnable2KeyInBarCode.SelectedIndex = _barCodeSetting.Enable2KeyInBarCode ? 0 : 1;
            rgpNeed2VerifyLotBarCode.SelectedIndex = _barCodeSetting.NeedToVerifyLotBarCode ? 0 : 1;
            rgpNeed2VerifyWorkpieceBarCode.SelectedIndex = _barCodeSetting.NeedToVerifyWorkpieceBarCode ? 0 : 1;
            rgpContinueDetectionForInvalidBarCode.SelectedIndex = _barCodeSetting.ContinueDetectionForInvalidBarCode ? 0 : 1;
            // The refresh handler is called directly so that _barCodeScanners and the combo items
            // exist before the saved scanner is matched against them.
            btnRefreshBarCodeScanners_Click(btnRefreshBarCodeScanners, EventArgs.Empty);
            for (var i = 0; i < _barCodeScanners.Length; i++)
            {
                // The first device whose vendor and product ids both match the saved scanner is
                // selected; with no match, the combo stays unselected.
                if (_barCodeScanners[i].VendorId == _barCodeSetting.Scanner.VenderId && _barCodeScanners[i].ProductId == _barCodeSetting.Scanner.ProductId)
                {
                    cmbBarCodeScanners.SelectedIndex = i;
                    break;
                }
            }
            // Only the first length rule is shown, and GetDataFromUI always writes back exactly
            // one rule.
            var lengthRule = _barCodeSetting.Rules.FirstOrDefault();
            if (lengthRule != null)
            {
                txtBarCodeMinLength.Text = lengthRule.MinLength.ToString();
                txtBarCodeMaxLength.Text = lengthRule.MaxLength.ToString();
            }
            txtBarCodeTimeout.EditValue = _barCodeSetting.Timeout4DetectionInMs;
            #endregion

            #region 检测参数
            // The list returned here is stored back into the defaults and wrapped by the
            // BindingList, so the grid edits that same list.
            var variables = SettingFormUtil.AddDefaultVariables(_defaultSetting.Variables ?? new List<AlgorithmVariable>());
            _defaultSetting.Variables = variables;
            _algorithmVariables = new BindingList<AlgorithmVariable>(variables);
            this.gridGlobalVariable.DataSource = _algorithmVariables;
            this.gridGlobalVariableView.RefreshData();
            this.gridGlobalVariableView.BestFitColumns();
            #endregion
        }

        /// <summary>
        /// PLC品牌列表：已配置的PLC
        /// </summary>
        private void ScanPLCs()
        {
            // The dictionary holds only the PLC configured in this project, keyed by its brand; a
            // blank brand leaves it empty.
            plcServers.Clear();
            if (!string.IsNullOrWhiteSpace(_plcSetting.Brand))
            {
                plcServers[_plcSetting.Brand] = _plcSetting;
            }

            this.cmbPLCBrand.Properties.Items.Clear();
            // The blank first item lets the user clear the PLC brand.
            this.cmbPLCBrand.Properties.Items.Add("");
            this.cmbPLCBrand.Properties.Items.AddRange(plcServers.Keys.ToArray());
            this.cmbPLCBrand.EditValue = _plcSetting.Brand;
        }

        /// <summary>
        /// 校验界面输入，有错误时提示并返回false
        /// </summary>
        private bool CheckFormData()
        {
            // The name is trimmed here and again in SaveFormData, so "  A " is checked and created
            // as "A".
            var name = this.txtName.Text.Trim();
            if (string.IsNullOrWhiteSpace(name))
            {
                XtraMessageBox.Show("请输入项目名称", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            // The duplicate check runs only for a new project, because in edit mode the name box
            // is read-only and holds the existing name.
            if (this.FormAction == FormActionType.New && ProjectManager.Exists(name))
            {
                XtraMessageBox.Show($"项目({name})已存在", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            // Keys are the labels shown in the warning; values are the raw texts of fields that
            // GetDataFromUI parses with ToInt.
            var numbers = new Dictionary<string, string>
            {
                { "FTP端口", this.txtPort.Text },
                { "PLC超时", this.txtPLCTimeOut.Text },
                { "条码超时", this.txtBarCodeTimeout.Text },
                { "条码最小长度", this.txtBarCodeMinLength.Text },
                { "条码最大长度", this.txtBarCodeMaxLength.Text },
                { "NG编号显示位置X", this.txtX4NgAlgorithmToolId.Text },
                { "NG编号显示位置Y", this.txtY4NgAlgorithmToolId.Text },
            };
            foreach (var number in numbers)
            {
                // Blank fields pass and later take their defaults in ToInt; "21" passes, while
                // "21.5" or "abc" stops the check at the first bad field.
                if (!string.IsNullOrWhiteSpace(number.Value) && !int.TryParse(number.Value, out _))
                {
                    XtraMessageBox.Show($"{number.Key}须为整数", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }
            }

            try
            {
                // The parsed value is discarded here; parsing runs only so that a FormatException
                // is reported now, before GetDataFromUI parses the same text again.
                SettingFormUtil.ParseEndChars(this.txtCOMEndChars.Text);
            }
            catch (FormatException ex)
            {
                XtraMessageBox.Show(ex.Message, "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns defaultValue for any text int.TryParse rejects, including blank text, so
        /// ToInt("", 21) is 21.
        /// </summary>
        private static int ToInt(string text, int defaultValue)
        {
            return int.TryParse(text, out var value) ? value : defaultValue;
        }

        /// <summary>
        /// 把界面数据写入各设置对象
        /// </summary>
        private void GetDataFromUI()
        {
            #region 项目配置
            _defaultSetting.PenWidth = (int)this.spnEdtPenWidth.Value;
            _defaultSetting.FontSize = (int)this.spnEdtFontSize.Value;
            _defaultSetting.DisplayWithPhysicalUnit = this.UnitType.SelectedIndex == 1;
            // Equals with a boxed true is true only for an EditValue that is exactly true; null or
            // any other value stores false.
            _defaultSetting.SaveRawImage = Equals(this.rdoSaveRawImage.EditValue, true);
            _defaultSetting.SaveRawImageFormat = this.cmbSaveRawFormat.Text;
            _defaultSetting.SaveRawImageResolution = (int)this.spinSaveRawResolution.Value;
            _defaultSetting.SaveNGImage = Equals(this.rdoSaveNgImage.EditValue, true);
            _defaultSetting.SaveNGImageFormat = this.cmbSaveNgFormat.Text;
            _defaultSetting.SaveNGImageResolution = (int)this.spinSaveNgResolution.Value;
            _defaultSetting.SaveNGImageRoi = Equals(this.rdoSaveNgRoi.EditValue, true);
            _defaultSetting.DisplayNgAlgorithmIds = Equals(this.rdgrpDisplayNgAlogrithmToolIds.EditValue, true);
            // A blank X or Y becomes 0, so both blank gives Point(0, 0).
            _defaultSetting.NgAlgorithmToolIdsStringLocation = new System.Drawing.Point(
                ToInt(this.txtX4NgAlgorithmToolId.Text, 0), ToInt(this.txtY4NgAlgorithmToolId.Text, 0));
            _defaultSetting.DetectionMode = Convert.ToInt32(this.radioDetectMode.EditValue);
            _defaultSetting.DetectRefreshMode = Convert.ToInt32(this.radioDetectRefreshMode.EditValue);
            _defaultSetting.DetectRefreshInterval = (int)this.spinUiRefreshInterval.Value;
            _defaultSetting.IsOnlyRenderNgRoi = this.chkIsOnlyNGRoi.Checked;
            _defaultSetting.CameraRefreshInterval = (int)this.spinRenderCameraInterval.Value;
            _defaultSetting.IsEnableCameraRefresh = this.chkIsEnableRenderCamera.Checked;
            _defaultSetting.DetectionFeedMode = Convert.ToInt32(this.rdoDetectFeedMode.EditValue);
            _defaultSetting.DetectionObjectPoolSize = (int)this.txtDetectionObjectPoolSize.Value;
            _defaultSetting.DetectAutoResetSequence = this.chkAutoResetSequence.Checked;
            _defaultSetting.UsingBarCodeAsImageFileName = Equals(this.rdoUsingBarCodeAsImageFileName.EditValue, true);
            _defaultSetting.MaxQueueSize4DetectionInProcess = (int)this.seMaxQueueSize4DetectionInProcess.Value;
            _defaultSetting.Variables = _algorithmVariables.ToList();
            #endregion

            #region 光源
            // Id and Model both come from the brand text, and a blank brand gives a blank Id.
            _lightSetting.Id = this.cmbLightControllerBrand.Text;
            _lightSetting.Model = new PeripheralModel(this.cmbLightControllerBrand.Text);
            _lightSetting.Channels = (int)this.spnLightControllerChannels.Value;
            _lightSetting.COMPort = this.cmbLightControllerPort.Text;
            // The IO model is rebuilt from the IO combo text for every brand, not only for
            // IO-driven lights.
            _lightSetting.IOModel = new PeripheralModel(this.cmbIOBrand.Text);
            #endregion

            #region FTP
            var dir = this.txtDir.Text.Trim();
            _ftpSetting.Host = this.txtHost.Text.Trim();
            // A blank or non-numeric port falls back to 21.
            _ftpSetting.Port = ToInt(this.txtPort.Text, 21);
            _ftpSetting.Username = this.txtUserName.Text.Trim();
            _ftpSetting.Password = this.txtPwd.Text.Trim();
            // The directory always starts with a slash: "images" becomes "/images" and a blank
            // entry becomes "/".
            _ftpSetting.Dir = dir.StartsWith("/") ? dir : "/" + dir;
            #endregion

            #region PLC
            _plcSetting.Brand = this.cmbPLCBrand.Text;
            // A blank timeout keeps the value already held in _plcSetting rather than resetting
            // it.
            _plcSetting.TimeOutInMs = ToInt(this.txtPLCTimeOut.Text, _plcSetting.TimeOutInMs);
            #endregion

            #region 串口
            _comSetting.COMPort = this.cmbComControllerPort.Text;
            _comSetting.BaudRate = ToInt(this.cmbComControllerBaudRate.Text, _comSetting.BaudRate);
            // Math.Max turns "no selection" (-1) into index 0, so parity becomes None and stop
            // bits become One.
            _comSetting.Parity = (Parity)Math.Max(0, this.cmbComControllerParity.SelectedIndex);
            _comSetting.DataBits = ToInt(this.cmbComControllerDataBits.Text, _comSetting.DataBits);
            _comSetting.StopBits = (StopBits)(Math.Max(0, this.cmbComControllerStopBits.SelectedIndex) + 1);
            // CheckFormData has already parsed this same text, so this call sees input it
            // accepted.
            _comSetting.EndChars = SettingFormUtil.ParseEndChars(this.txtCOMEndChars.Text);
            #endregion

            #region 条码枪
            _barCodeSetting.Enable2KeyInBarCode = rgpEnable2KeyInBarCode.SelectedIndex == 0;
            _barCodeSetting.NeedToVerifyLotBarCode = rgpNeed2VerifyLotBarCode.SelectedIndex == 0;
            _barCodeSetting.NeedToVerifyWorkpieceBarCode = rgpNeed2VerifyWorkpieceBarCode.SelectedIndex == 0;
            _barCodeSetting.ContinueDetectionForInvalidBarCode = rgpContinueDetectionForInvalidBarCode.SelectedIndex == 0;
            var index = cmbBarCodeScanners.SelectedIndex;
            // The saved scanner changes only for a valid selection; with none, the previously
            // saved scanner is kept.
            if (index >= 0 && index < _barCodeScanners.Length)
            {
                _barCodeSetting.Scanner = new BarCodeScanner.ScannerInfo { VenderId = _barCodeScanners[index].VendorId, ProductId = _barCodeScanners[index].ProductId };
            }
            // Any existing rules are replaced by one length rule, and blank min or max values
            // become 0.
            _barCodeSetting.Rules = new[]
            {
                new BarCodeScanner.LengthRule { MinLength = ToInt(txtBarCodeMinLength.Text, 0), MaxLength = ToInt(txtBarCodeMaxLength.Text, 0) }
            };
            _barCodeSetting.Timeout4DetectionInMs = ToInt(txtBarCodeTimeout.Text, _barCodeSetting.Timeout4DetectionInMs);
            #endregion
        }

        /// <summary>
        /// 新建时创建项目(以当前项目为模板)，然后保存项目信息和各项设置
        /// </summary>
        private bool SaveFormData()
        {
            try
            {
                // A new project is created under the trimmed name; an edit writes into the current
                // project.
                this.Project = this.FormAction == FormActionType.New
                    ? ProjectManager.Create(this.txtName.Text.Trim())
                    : ProjectManager.CurrentProject;
                this.Project.Description = this.mmeDesc.Text;
                this.Project.ChangeSettingPort = this.lookupPort.EditValue == null ? -1 : Convert.ToInt32(this.lookupPort.EditValue);
                // Project info is written first, then each setting in turn; when a step throws,
                // the steps already done are not undone, and the method logs the error and returns
                // false.
                ProjectManager.Save(this.Project);
                this.Project.SaveSetting(ProjectSettingType.Default, _defaultSetting);
                this.Project.SaveSetting(ProjectSettingType.Lighting, _lightSetting);
                this.Project.SaveSetting(ProjectSettingType.FTP, _ftpSetting);
                this.Project.SaveSetting(ProjectSettingType.PLCOutput, _plcSetting);
                this.Project.SaveSetting(ProjectSettingType.ComOutput, _comSetting);
                this.Project.SaveSetting(ProjectSettingType.BarCode, _barCodeSetting);
                return true;
            }
            catch (Exception ex)
            {
                LoggerHelper.Error("保存项目出错", ex);
                return false;
            }
        }
        #endregion

        #region 检测参数
        private void btnAddVariable_Click(object sender, EventArgs e)
        {
            // New rows start with default property values; their Code is given its "$" prefix only
            // when edited through the grid.
            _algorithmVariables.Add(new AlgorithmVariable());
        }

        private void btnDeleteVariable_Click(object sender, EventArgs e)
        {
            if (_algorithmVariables.Count == 0)
            {
                return;
            }
            // A negative handle means no row is focused, and the last row is then chosen. The
            // handle is used directly as the list index.
            var index = gridGlobalVariableView.FocusedRowHandle;
            index = index < 0 ? gridGlobalVariableView.DataRowCount - 1 : index;
            var variable = _algorithmVariables[index];
            // Default variables are the ones AddDefaultVariables adds, and they cannot be removed.
            if (variable.IsDefault)
            {
                XtraMessageBox.Show("无法删除默认检测参数", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            _algorithmVariables.Remove(variable);
        }

        /// <summary>
        /// 默认检测参数的Code不能编辑
        /// </summary>
        private void GridGlobalVariableView_ShowingEditor(object sender, CancelEventArgs e)
        {
            // Cancelling the editor on the Code column of a default row keeps that code fixed,
            // while its other columns stay editable.
            if (sender is GridView grid && grid.FocusedColumn?.FieldName == "Code" && grid.GetRow(grid.FocusedRowHandle) is AlgorithmVariable variable)
            {
                e.Cancel = variable.IsDefault;
            }
        }

        private void GridGlobalVariableView_CellValueChanging(object sender, DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs e)
        {
            if (sender is GridView grid && grid.FocusedColumn?.FieldName == "Code" && grid.GetRow(e.RowHandle) is AlgorithmVariable variable)
            {
                // Keeps the Code before the edit so that CellValueChanged can put it back when the
                // new code is a duplicate.
                _gridViewCellOldValue = variable.Code;
            }
        }

        /// <summary>
        /// Code重复(不分大小写)时恢复原值，否则补上$前缀
        /// </summary>
        private void GridGlobalVariableView_CellValueChanged(object sender, DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs e)
        {
            if (!(sender is GridView grid) || grid.FocusedColumn?.FieldName != "Code" || !(grid.GetRow(e.RowHandle) is AlgorithmVariable variable))
            {
                return;
            }
            // An empty Code is left as typed and is not checked for duplicates.
            if (string.IsNullOrEmpty(variable.Code))
            {
                return;
            }

            // A missing prefix is added before comparing, so "width" is checked and stored as
            // "$width".
            var code = variable.Code.StartsWith("$") ? variable.Code : "$" + variable.Code;
            for (var i = 0; i < _algorithmVariables.Count; i++)
            {
                // The comparison ignores case, so "$Width" on another row rejects "$width"; the
                // edited row is skipped by comparing its handle with the list index.
                if (e.RowHandle != i && string.Equals(_algorithmVariables[i].Code, code, StringComparison.CurrentCultureIgnoreCase))
                {
                    // The edit is undone using the value captured in CellValueChanging.
                    variable.Code = _gridViewCellOldValue?.ToString();
                    XtraMessageBox.Show("检测变量Code重复", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }
            variable.Code = code;
        }
        #endregion

        #region 光源/串口/条码枪
        /// <summary>
        /// IO光源显示IO控制器选择(默认为项目的IO控制器)，其它光源显示串口选择
        /// </summary>
        private void CmbLightControllerBrand_EditValueChanged(object sender, EventArgs e)
        {
            var brand = this.cmbLightControllerBrand.EditValue?.ToString();
            // GetController is given the brand text; when there is no factory or no match, the
            // result is null and the serial-port branch runs.
            var lightController = PluginManager.Instance.GetFactory<ILightControllerFactory>()?.GetController(brand);
            if (lightController is BaseIOLightController)
            {
                this.layoutControlItemIoBrand.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
                this.layoutControlItemLightControllerPort.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                if (string.IsNullOrWhiteSpace(_lightSetting.IOModel.Id))
                {
                    // An IO-driven light with no IO model yet takes the project's IO control model
                    // as its default.
                    _lightSetting.IOModel = new PeripheralModel(_ioControlSetting.Model);
                }
                this.cmbIOBrand.SelectedIndex = this.cmbIOBrand.Properties.Items.IndexOf(_lightSetting.IOModel.Id);
                _lightSetting.ControlByIO = true;
            }
            else
            {
                this.layoutControlItemIoBrand.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                this.layoutControlItemLightControllerPort.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
                // The IO selection is cleared so that the IO combo keeps no stale choice for a
                // serial light.
                this.cmbIOBrand.SelectedIndex = -1;
                _lightSetting.ControlByIO = false;
            }
        }

        /// <summary>
        /// 用界面上的串口参数发送测试数据，并显示应答
        /// </summary>
        private void btnComTest_Click(object sender, EventArgs e)
        {
            try
            {
                // A temporary setting built from the current controls, so a test works before
                // anything is saved; _comSetting is not changed.
                var setting = new PeripheralComSetting
                {
                    COMPort = this.cmbComControllerPort.Text,
                    BaudRate = Convert.ToInt32(this.cmbComControllerBaudRate.Text),
                    Parity = (Parity)Math.Max(0, this.cmbComControllerParity.SelectedIndex),
                    DataBits = Convert.ToInt32(this.cmbComControllerDataBits.Text),
                    StopBits = (StopBits)(Math.Max(0, this.cmbComControllerStopBits.SelectedIndex) + 1),
                    EndChars = SettingFormUtil.ParseEndChars(this.txtCOMEndChars.Text),
                };
                var reply = SettingFormUtil.SendAndReceive(setting, this.txtComData.Text);
                // A null reply means the send did not throw but no answer came back.
                XtraMessageBox.Show(reply == null ? "发送成功，未收到应答" : $"发送成功，收到应答:{reply}", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show($"串口测试出错:{ex.Message}", "错误提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btnRefreshBarCodeScanners_Click(object sender, EventArgs e)
        {
            // The combo items are rebuilt in the same order as the array, because selection
            // indices are used directly as array indices elsewhere.
            _barCodeScanners = BarCodeScanner.BarCodeScanner.GetDevices();
            this.cmbBarCodeScanners.Properties.Items.Clear();
            this.cmbBarCodeScanners.Properties.Items.AddRange(_barCodeScanners.Select(x => x.ToString()).ToArray());
        }

        /// <summary>
        /// 开始/停止监听选中的扫码枪，收到的条码按长度规则显示是否有效
        /// </summary>
        private void btnScanBarCode_Click(object sender, EventArgs e)
        {
            // The button toggles: when a scanner is already listening, this click only stops it.
            if (_barCodeScanner != null)
            {
                StopScanBarCode();
                return;
            }

            var index = this.cmbBarCodeScanners.SelectedIndex;
            if (_barCodeScanners == null || index < 0 || index >= _barCodeScanners.Length)
            {
                XtraMessageBox.Show("请先选择扫码枪", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            var scanner = new BarCodeScanner.BarCodeScanner(_barCodeScanners[index]);
            // BeginInvoke moves the update onto the UI thread, since the event may arrive on
            // another thread. The rule is rebuilt from the current length boxes on every scan, so
            // edits apply without restarting.
            scanner.BarCodeReceived += (s, barCode) => BeginInvoke(new Action(() =>
            {
                var rule = new BarCodeScanner.LengthRule { MinLength = ToInt(txtBarCodeMinLength.Text, 0), MaxLength = ToInt(txtBarCodeMaxLength.Text, 0) };
                this.txtBarCode.Text = barCode;
                this.rgpBarCodeValidOrNot.SelectedIndex = rule.Verify(barCode) ? 0 : 1;
            }));
            // When Start fails, the scanner is not kept, so the next click tries again instead of
            // stopping.
            if (!scanner.Start())
            {
                XtraMessageBox.Show("打开扫码枪失败", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // The scanner is stored only after it has started, so a non-null _barCodeScanner
            // always means listening is active.
            _barCodeScanner = scanner;
            this.btnScanBarCode.Tag = "true";
            this.btnScanBarCode.Text = "停止监听";
        }

        private void StopScanBarCode()
        {
            // Handles the case where nothing is listening, so the tab and close handlers can call
            // it unconditionally; the button is reset either way.
            _barCodeScanner?.Stop();
            _barCodeScanner = null;
            this.btnScanBarCode.Tag = "false";
            this.btnScanBarCode.Text = "开始监听";
        }

        /// <summary>
        /// 离开扫码配置页时停止监听
        /// </summary>
        private void mainXtraTabControl_SelectedPageChanged(object sender, DevExpress.XtraTab.TabPageChangedEventArgs e)
        {
            // Only leaving the scanner page stops listening; switching between other pages has no
            // effect.
            if (e.PrevPage == this.tbpBarCodeScanner)
            {
                StopScanBarCode();
            }
        }

        private void FrmProject_FormClosed(object sender, FormClosedEventArgs e)
        {
            StopScanBarCode();
        }

        /// <summary>
        /// 窗体以当前语言显示
        /// </summary>
        private void FrmProject_Shown(object sender, EventArgs e)
        {
            // When no language manager instance exists, the null-conditional call does nothing and
            // the form keeps its built-in texts.
            MultiLanguageManager.EntryInstance?.LoadFormResource(this);
        }
        #endregion
    }
}
