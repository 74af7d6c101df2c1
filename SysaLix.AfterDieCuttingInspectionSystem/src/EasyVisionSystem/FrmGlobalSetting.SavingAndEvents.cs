/*
 * Validates the settings dialog's inputs, copies control values into the shared AppSetting
 * singleton and the form's per-section setting objects, and saves them. It also previews language
 * and font, changes the password, runs a serial-port send test and listens to a barcode scanner.
 * CheckFormData must pass before GetDataFromUI, because GetDataFromUI parses the end-character
 * text again and does not catch its FormatException. SaveFormData then writes back and saves. The
 * scanner fields are shared: _barCodeScanners holds the last device scan and _barCodeScanner the
 * active listener, which is stopped on tab leave and form close.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO.Ports;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SysaLix.BarCodeScanner;
using SysaLix.EasyVisionSystem.AppCode;
using SysaLix.EVSCore.Peripheral;
using SysaLix.EVSLib.Settings;
using SysaLix.MultiLanguage;

namespace SysaLix.EasyVisionSystem
{
    /// <summary>
    /// 系统设置对话框：校验、保存、语言、密码与测试
    /// </summary>
    public partial class FrmGlobalSetting
    {
        #region 表单数据
        /// <summary>
        /// PLC品牌列表：已配置的PLC
        /// </summary>
        private void ScanPLCs()
        {
            // Rebuilds the dictionary on every call, so it only ever holds the configured brand. A
            // blank or whitespace brand leaves it empty.
            plcServers.Clear();
            if (!string.IsNullOrWhiteSpace(_plcSetting.Brand))
            {
                plcServers[_plcSetting.Brand] = _plcSetting;
            }

            this.cmbPLCBrand.Properties.Items.Clear();
            // The leading empty item lets the user choose no PLC; with brand "X" the items are ""
            // and "X", and "X" is selected.
            this.cmbPLCBrand.Properties.Items.Add("");
            this.cmbPLCBrand.Properties.Items.AddRange(plcServers.Keys.ToArray());
            this.cmbPLCBrand.EditValue = _plcSetting.Brand;
        }

        /// <summary>
        /// 校验界面输入，有错误时提示并返回false
        /// </summary>
        private bool CheckFormData()
        {
            // Keys are the captions shown in the warning and values are the raw texts to check.
            var numbers = new Dictionary<string, string>
            {
                { "FTP端口", this.txtPort.Text },
                { "PLC超时", this.txtPLCTimeOut.Text },
                { "条码超时", this.txtBarCodeTimeout.Text },
                { "条码最小长度", this.txtBarCodeMinLength.Text },
                { "条码最大长度", this.txtBarCodeMaxLength.Text },
            };
            foreach (var number in numbers)
            {
                // Blank fields pass, since GetDataFromUI falls back to defaults for them. Text
                // like "12a", or digits beyond the int range, fails, and checking stops at the
                // first failing field.
                if (!string.IsNullOrWhiteSpace(number.Value) && !int.TryParse(number.Value, out _))
                {
                    XtraMessageBox.Show($"{number.Key}须为整数", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }
            }

            try
            {
                // The parsed value is discarded; the call only surfaces the FormatException as a
                // warning before GetDataFromUI parses the same text again.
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
        /// 下拉框中的"名称(代码)"转换为语言代码
        /// </summary>
        private string GetSelectedLanguage(string text)
        {
            // Matches the combo text against each resource's ToString(). When nothing matches, the
            // text itself is returned as the code.
            var resource = MultiLanguageManager.EntryInstance.LanguageResources.FirstOrDefault(x => x.ToString() == text);
            return resource?.Code ?? text;
        }

        private static int ToInt(string text, int defaultValue)
        {
            // With default 21, "abc", "" or an overflowing number give 21, while "2121" gives
            // 2121.
            return int.TryParse(text, out var value) ? value : defaultValue;
        }

        /// <summary>
        /// 把界面数据写入AppSetting
        /// </summary>
        private void GetDataFromUI()
        {
            // Program settings go straight into the singleton. The project, light, FTP, PLC, COM
            // and barcode values go into the form's own setting objects.
            var setting = AppSetting.Instance;

            #region 程序设置
            // An unparsable font size keeps the current value.
            setting.FontSize = ToInt(this.cmbFontSize.Text, setting.FontSize);
            setting.Color4OK = this.colorPicEditOK.Color;
            setting.Color4NG = this.colorPicEditNG.Color;
            setting.Color4DetectionRegion = this.colorPicEditDetectionRegion.Color;
            setting.Color4MaskRegion = this.colorPicEditMaskRegion.Color;
            setting.FinishedProjectDetectionCacheTime = (int)this.speFinishedProjectDetectionCacheTime.Value;
            setting.RetryTimes4CameraCapturingImage = (int)this.spnRetryTimes.Value;
            setting.WorkerThreadCount = (int)this.spinWorkerThread.Value;
            // Comparing with a boxed true makes a null or non-bool EditValue count as false; the
            // same holds for the other radio groups below.
            setting.ApplicationStarupFullScreen = Equals(this.rdoStarupFullScreen.EditValue, true);
            setting.ResetStatisticInfoAfterStartingApplication = Equals(this.rdoResetStatisticsInfoAfterStartingApplication.EditValue, true);
            setting.MinDiskFreeSpace4RawImageInGB = (int)this.seMinDiskFreeSpace4RawImage.Value;
            setting.MinDiskFreeSpace4NgImageInGB = (int)this.seMinDiskFreeSpace4NgImage.Value;
            setting.ColorTileItemForce = this.colorTileItemForce.Color;
            setting.ColorTileItemFocuesdBorder = this.colorPickTileBorder.Color;
            setting.CanvasRenderImageScale = (double)this.spinRenderImageScale.Value;
            setting.ApplicationStarupListening = Equals(this.rdoStarupStartListening.EditValue, true);
            setting.PasswordEnabled = this.ckbEnablePassword.Checked;
            setting.EnterPasswordIntervalInMinute = (int)this.spnInterval.Value;
            #endregion

            #region 项目默认设置
            _defaultSetting.PenWidth = (int)this.spnEdtPenWidth.Value;
            _defaultSetting.FontSize = (int)this.spnEdtFontSize.Value;
            // Only index 1 selects physical units; any other index, including -1 for no selection,
            // means no.
            _defaultSetting.DisplayWithPhysicalUnit = this.UnitType.SelectedIndex == 1;
            _defaultSetting.SaveRawImage = Equals(this.rdoSaveRawImage.EditValue, true);
            _defaultSetting.SaveRawImageFormat = this.cmbSaveRawFormat.Text;
            _defaultSetting.SaveRawImageResolution = (int)this.spinSaveRawResolution.Value;
            _defaultSetting.SaveNGImage = Equals(this.rdoSaveNgImage.EditValue, true);
            _defaultSetting.SaveNGImageFormat = this.cmbSaveNgFormat.Text;
            _defaultSetting.SaveNGImageResolution = (int)this.spinSaveNgResolution.Value;
            _defaultSetting.SaveNGImageRoi = Equals(this.rdoSaveNgRoi.EditValue, true);
            _defaultSetting.DisplayNgAlgorithmIds = Equals(this.rdgrpDisplayNgAlogrithmToolIds.EditValue, true);
            // Blank or invalid coordinates fall back to 0.
            _defaultSetting.NgAlgorithmToolIdsStringLocation = new Point(
                ToInt(this.txtX4NgAlgorithmToolId.Text, 0), ToInt(this.txtY4NgAlgorithmToolId.Text, 0));
            // Convert.ToInt32 turns a null EditValue into 0.
            _defaultSetting.DetectionMode = Convert.ToInt32(this.radioDetectMode.EditValue);
            _defaultSetting.DetectRefreshMode = Convert.ToInt32(this.radioDetectRefreshMode.EditValue);
            _defaultSetting.DetectRefreshInterval = (int)this.spinUiRefreshInterval.Value;
            _defaultSetting.IsOnlyRenderNgRoi = this.chkIsOnlyNGRoi.Checked;
            _defaultSetting.CameraRefreshInterval = (int)this.spinRenderCameraInterval.Value;
            _defaultSetting.IsEnableCameraRefresh = this.chkIsEnableRenderCamera.Checked;
            _defaultSetting.DetectionFeedMode = Convert.ToInt32(this.rdoDetectFeedMode.EditValue);
            _defaultSetting.DetectionObjectPoolSize = (int)this.txtDetectionObjectPoolSize.Value;
            _defaultSetting.DetectAutoResetSequence = this.chkAutoResetSequence.Checked;
            // ToList stores a new list, so adding or removing entries in _algorithmVariables
            // afterwards does not change the stored list.
            _defaultSetting.Variables = _algorithmVariables.ToList();
            #endregion

            #region 光源
            // The light controller brand text serves as both the id and the model name.
            _lightSetting.Id = this.cmbLightControllerBrand.Text;
            _lightSetting.Model = new PeripheralModel(this.cmbLightControllerBrand.Text);
            _lightSetting.Channels = (int)this.spnLightControllerChannels.Value;
            _lightSetting.COMPort = this.cmbLightControllerPort.Text;
            _lightSetting.IOModel = new PeripheralModel(this.cmbIOBrand.Text);
            #endregion

            #region FTP
            var dir = this.txtDir.Text.Trim();
            _ftpSetting.Host = this.txtHost.Text.Trim();
            // Falls back to 21 when the port is blank or invalid.
            _ftpSetting.Port = ToInt(this.txtPort.Text, 21);
            _ftpSetting.Username = this.txtUserName.Text.Trim();
            _ftpSetting.Password = this.txtPwd.Text.Trim();
            // Forces a leading slash: "data" becomes "/data" and an empty entry becomes "/".
            _ftpSetting.Dir = dir.StartsWith("/") ? dir : "/" + dir;
            #endregion

            #region PLC
            _plcSetting.Brand = this.cmbPLCBrand.Text;
            _plcSetting.TimeOutInMs = ToInt(this.txtPLCTimeOut.Text, _plcSetting.TimeOutInMs);
            #endregion

            #region 串口
            _comSetting.COMPort = this.cmbComControllerPort.Text;
            _comSetting.BaudRate = ToInt(this.cmbComControllerBaudRate.Text, _comSetting.BaudRate);
            // The parity index maps directly onto the enum value, and -1 is clamped to 0.
            _comSetting.Parity = (Parity)Math.Max(0, this.cmbComControllerParity.SelectedIndex);
            _comSetting.DataBits = ToInt(this.cmbComControllerDataBits.Text, _comSetting.DataBits);
            // The index is shifted by one so index 0 maps to StopBits.One and never to
            // StopBits.None. For example, index 1 gives value 2, which is StopBits.Two.
            _comSetting.StopBits = (StopBits)(Math.Max(0, this.cmbComControllerStopBits.SelectedIndex) + 1);
            // Throws FormatException on bad text, which is why CheckFormData must succeed first.
            _comSetting.EndChars = SettingFormUtil.ParseEndChars(this.txtCOMEndChars.Text);
            #endregion

            #region 条码枪
            // In each of these radio groups index 0 means yes and any other index means no.
            _barCodeSetting.Enable2KeyInBarCode = rgpEnable2KeyInBarCode.SelectedIndex == 0;
            _barCodeSetting.NeedToVerifyLotBarCode = rgpNeed2VerifyLotBarCode.SelectedIndex == 0;
            _barCodeSetting.NeedToVerifyWorkpieceBarCode = rgpNeed2VerifyWorkpieceBarCode.SelectedIndex == 0;
            _barCodeSetting.ContinueDetectionForInvalidBarCode = rgpContinueDetectionForInvalidBarCode.SelectedIndex == 0;
            var index = cmbBarCodeScanners.SelectedIndex;
            // The scanner is replaced only when an entry from the last device scan is selected;
            // otherwise the previous scanner stays.
            if (_barCodeScanners != null && index >= 0 && index < _barCodeScanners.Length)
            {
                _barCodeSetting.Scanner = new ScannerInfo { VenderId = _barCodeScanners[index].VendorId, ProductId = _barCodeScanners[index].ProductId };
            }
            // Replaces any existing rules with a single length rule, and blank limits become 0.
            _barCodeSetting.Rules = new[]
            {
                new LengthRule { MinLength = ToInt(txtBarCodeMinLength.Text, 0), MaxLength = ToInt(txtBarCodeMaxLength.Text, 0) }
            };
            _barCodeSetting.Timeout4DetectionInMs = ToInt(txtBarCodeTimeout.Text, _barCodeSetting.Timeout4DetectionInMs);
            #endregion
        }

        /// <summary>
        /// 保存AppSetting
        /// </summary>
        private bool SaveFormData()
        {
            // 界面编辑的是副本，确定时写回
            AppSetting.Instance.ProjectSetting = _defaultSetting;
            // The light setting object is written back the same way.
            AppSetting.Instance.LightControlSetting = _lightSetting;
            // Persists the singleton, including the program settings written by GetDataFromUI, so
            // that method must run before this one. The result is always true.
            AppSetting.Save();
            return true;
        }
        #endregion

        #region 常规
        /// <summary>
        /// 在本窗体预览所选语言(确定时切换并保存；取消时程序的语言不变，空白语言也是)
        /// </summary>
        private void cmbLanguages_SelectedValueChanged(object sender, EventArgs e)
        {
            // Ignores the -1 index that occurs when nothing is selected.
            if (this.cmbLanguages.SelectedIndex < 0)
            {
                return;
            }
            // Reloads only this form's resources; the application language itself is not switched
            // here.
            MultiLanguageManager.EntryInstance.LoadFormResource(this, GetSelectedLanguage(this.cmbLanguages.Text));
        }

        /// <summary>
        /// 以所选字体大小预览本窗体
        /// </summary>
        private void cmbFontSize_SelectedValueChanged(object sender, EventArgs e)
        {
            // Non-numeric, zero or negative sizes are ignored, since a Font needs a positive size.
            if (float.TryParse(this.cmbFontSize.Text, out var size) && size > 0)
            {
                this.Font = new Font(this.Font.FontFamily, size);
            }
        }

        /// <summary>
        /// 窗体以当前语言显示
        /// </summary>
        private void FrmGlobalSetting_Shown(object sender, EventArgs e)
        {
            // The null-conditional skips loading when no language manager instance exists.
            MultiLanguageManager.EntryInstance?.LoadFormResource(this);
        }
        #endregion

        #region 安全
        private void ckbEnablePassword_CheckedChanged(object sender, EventArgs e)
        {
            // The password controls can be edited only while the box is checked.
            this.lytctrlSecuritySetting.Enabled = this.ckbEnablePassword.Checked;
        }

        /// <summary>
        /// 修改密码：原密码须正确(未设置密码时为空)，新密码须输入两次一致
        /// </summary>
        private void btnSaveSecuritySetting_Click(object sender, EventArgs e)
        {
            // A missing stored hash is compared as an empty string.
            var stored = AppSetting.Instance.PasswordHash ?? string.Empty;
            if (SettingFormUtil.HashPassword(this.txtOldPassword.Text) != stored)
            {
                XtraMessageBox.Show("原密码错误", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            if (string.IsNullOrEmpty(this.txtNewPassword.Text))
            {
                XtraMessageBox.Show("请输入新密码", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (this.txtNewPassword.Text != this.txtConfirmPassword.Text)
            {
                XtraMessageBox.Show("两次输入的新密码不一致", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // Writes the new hash together with the enabled flag and interval, separately from the
            // dialog's save path.
            AppSetting.Instance.PasswordHash = SettingFormUtil.HashPassword(this.txtNewPassword.Text);
            AppSetting.Instance.PasswordEnabled = this.ckbEnablePassword.Checked;
            AppSetting.Instance.EnterPasswordIntervalInMinute = (int)this.spnInterval.Value;
            // Saves immediately, so the new password stays even if the dialog is later cancelled.
            AppSetting.Save();
            // Clears all three boxes so no password text stays on screen.
            this.txtOldPassword.Text = string.Empty;
            this.txtNewPassword.Text = string.Empty;
            this.txtConfirmPassword.Text = string.Empty;
            XtraMessageBox.Show("密码已保存", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        #endregion

        #region 串口/条码枪
        /// <summary>
        /// 用界面上的串口参数发送测试数据，并显示应答
        /// </summary>
        private void btnComTest_Click(object sender, EventArgs e)
        {
            try
            {
                // Built from the current controls rather than _comSetting, so unsaved edits can be
                // tested. A blank or non-numeric baud rate or data-bits value throws, and the
                // catch below reports it.
                var setting = new PeripheralComSetting
                {
                    COMPort = this.cmbComControllerPort.Text,
                    BaudRate = Convert.ToInt32(this.cmbComControllerBaudRate.Text),
                    Parity = (Parity)Math.Max(0, this.cmbComControllerParity.SelectedIndex),
                    DataBits = Convert.ToInt32(this.cmbComControllerDataBits.Text),
                    StopBits = (StopBits)(Math.Max(0, this.cmbComControllerStopBits.SelectedIndex) + 1),
                    EndChars = SettingFormUtil.ParseEndChars(this.txtCOMEndChars.Text),
                };
                // A null reply means nothing was received.
                var reply = SettingFormUtil.SendAndReceive(setting, this.txtComData.Text);
                XtraMessageBox.Show(reply == null ? "发送成功，未收到应答" : "发送成功，收到应答:" + reply, "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                // Any failure, whether a parse error or a port error, ends up here.
                XtraMessageBox.Show("串口测试出错:" + ex.Message, "错误提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btnRefreshBarCodeScanners_Click(object sender, EventArgs e)
        {
            // Replaces the cached device array. Combo items are added in the same order, so a
            // combo index selects the matching device.
            _barCodeScanners = BarCodeScanner.BarCodeScanner.GetDevices();
            this.cmbBarCodeScanners.Properties.Items.Clear();
            this.cmbBarCodeScanners.Properties.Items.AddRange(_barCodeScanners.Select(x => x.ToString()).ToArray());
        }

        /// <summary>
        /// 开始/停止监听选中的扫码枪，收到的条码按长度规则显示是否有效
        /// </summary>
        private void btnScanBarCode_Click(object sender, EventArgs e)
        {
            // The button toggles: a non-null _barCodeScanner means listening is active, so this
            // click stops it.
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
            // BeginInvoke runs the handler on the form's UI thread. The rule is rebuilt on each
            // scan from the current length boxes, so edits take effect without restarting.
            scanner.BarCodeReceived += (s, barCode) => BeginInvoke(new Action(() =>
            {
                var rule = new LengthRule { MinLength = ToInt(txtBarCodeMinLength.Text, 0), MaxLength = ToInt(txtBarCodeMaxLength.Text, 0) };
                this.txtBarCode.Text = barCode;
                // Index 0 marks the barcode valid and index 1 invalid.
                this.rgpBarCodeValidOrNot.SelectedIndex = rule.Verify(barCode) ? 0 : 1;
            }));
            // When Start fails the scanner is not stored, so the next click tries again.
            if (!scanner.Start())
            {
                XtraMessageBox.Show("打开扫码枪失败", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // The scanner is stored only after Start succeeds, which puts the button into its stop
            // state.
            _barCodeScanner = scanner;
            this.btnScanBarCode.Tag = "true";
            this.btnScanBarCode.Text = "停止监听";
        }

        private void StopScanBarCode()
        {
            // Also runs when nothing is listening: Stop is skipped, and the field and button are
            // reset anyway.
            _barCodeScanner?.Stop();
            _barCodeScanner = null;
            this.btnScanBarCode.Tag = "false";
            this.btnScanBarCode.Text = "开始监听";
        }

        /// <summary>
        /// 离开扫码配置页时停止监听
        /// </summary>
        private void xtraTabControl_SelectedPageChanging(object sender, DevExpress.XtraTab.TabPageChangingEventArgs e)
        {
            // PrevPage is the tab being left, so listening stops whenever the user leaves the
            // scanner tab.
            if (e.PrevPage == this.tbpBarCodeScanner)
            {
                StopScanBarCode();
            }
        }

        /// <summary>
        /// 进入扫码配置页时刷新扫码枪列表
        /// </summary>
        private void xtraTabControl_SelectedPageChanged(object sender, DevExpress.XtraTab.TabPageChangedEventArgs e)
        {
            // Refreshes only when nothing is listening and no device is selected, so an existing
            // selection is not wiped.
            if (e.Page == this.tbpBarCodeScanner && _barCodeScanner == null && this.cmbBarCodeScanners.SelectedIndex < 0)
            {
                btnRefreshBarCodeScanners_Click(this.btnRefreshBarCodeScanners, EventArgs.Empty);
            }
        }

        private void FrmGlobalSetting_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Stops any active listener when the form closes.
            StopScanBarCode();
        }
        #endregion
    }
}
