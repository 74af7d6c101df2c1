using DevExpress.Utils;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraLayout;
using DevExpress.XtraLayout.Utils;
using System;
using System.Windows.Forms;

namespace SysaLix.EasyVisionSystem
{
  public partial class FrmGlobalSetting : RibbonForm
  {
    /// <summary>
    /// Number masks here require two or more digits and no leading zero; the IO card row stays
    /// hidden.
    /// </summary>
    private void SetUpFtpPlcComTabs()
    {
      ((BaseControl) spnLightControllerChannels).StyleController = (IStyleController) layoutControlLighting;
      spnLightControllerChannels.TabIndex = 7;
      cmbLightControllerBrand.Location = new System.Drawing.Point(209, 12);
      cmbLightControllerBrand.Name = "cmbLightControllerBrand";
      cmbLightControllerBrand.Properties.AutoHeight = false;
      cmbLightControllerBrand.Properties.Buttons.AddRange(new EditorButton[1]
      {
        new EditorButton(ButtonPredefines.Combo)
      });
      cmbLightControllerBrand.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
      cmbLightControllerBrand.Size = new System.Drawing.Size(276, 26);
      ((BaseControl) cmbLightControllerBrand).StyleController = (IStyleController) layoutControlLighting;
      cmbLightControllerBrand.TabIndex = 6;
      cmbLightControllerBrand.EditValueChanged += new EventHandler(CmbLightControllerBrand_EditValueChanged);
      layoutControlGroup4.CustomizationFormText = "layoutControlGroup4";
      layoutControlGroup4.EnableIndentsWithoutBorders = DefaultBoolean.True;
      layoutControlGroup4.GroupBordersVisible = false;
      layoutControlGroup4.Items.AddRange(new BaseLayoutItem[6]
      {
        (BaseLayoutItem) emptySpaceItem4,
        (BaseLayoutItem) layoutControlItem21,
        (BaseLayoutItem) layoutControlItem22,
        (BaseLayoutItem) layoutControlItemLightControllerPort,
        (BaseLayoutItem) layoutControlGroup5,
        (BaseLayoutItem) layoutControlItemIoBrand
      });
      layoutControlGroup4.Name = "layoutControlGroup4";
      layoutControlGroup4.OptionsItemText.TextAlignMode = TextAlignModeGroup.AlignLocal;
      layoutControlGroup4.OptionsItemText.TextToControlDistance = 5;
      layoutControlGroup4.Size = new System.Drawing.Size(497, 544);
      layoutControlGroup4.TextVisible = false;
      emptySpaceItem4.AllowHotTrack = false;
      emptySpaceItem4.CustomizationFormText = "emptySpaceItem4";
      emptySpaceItem4.Location = new System.Drawing.Point(0, 269);
      emptySpaceItem4.Name = "emptySpaceItem4";
      emptySpaceItem4.Size = new System.Drawing.Size(477, 255);
      emptySpaceItem4.TextSize = new System.Drawing.Size(0, 0);
      layoutControlItem21.Control = (Control) cmbLightControllerBrand;
      layoutControlItem21.CustomizationFormText = "品牌";
      layoutControlItem21.Location = new System.Drawing.Point(0, 0);
      layoutControlItem21.MaxSize = new System.Drawing.Size(0, 30);
      layoutControlItem21.MinSize = new System.Drawing.Size(109, 30);
      layoutControlItem21.Name = "layoutControlItem21";
      layoutControlItem21.Size = new System.Drawing.Size(477, 30);
      layoutControlItem21.SizeConstraintsType = SizeConstraintsType.Custom;
      layoutControlItem21.Text = "品牌型号";
      layoutControlItem21.TextSize = new System.Drawing.Size(192, 20);
      layoutControlItem22.Control = (Control) spnLightControllerChannels;
      layoutControlItem22.CustomizationFormText = "通道数";
      layoutControlItem22.Location = new System.Drawing.Point(0, 62);
      layoutControlItem22.MaxSize = new System.Drawing.Size(0, 30);
      layoutControlItem22.MinSize = new System.Drawing.Size(179, 30);
      layoutControlItem22.Name = "layoutControlItem22";
      layoutControlItem22.Size = new System.Drawing.Size(477, 30);
      layoutControlItem22.SizeConstraintsType = SizeConstraintsType.Custom;
      layoutControlItem22.Text = "通道数";
      layoutControlItem22.TextSize = new System.Drawing.Size(192, 20);
      layoutControlItemLightControllerPort.Control = (Control) cmbLightControllerPort;
      layoutControlItemLightControllerPort.CustomizationFormText = "端口";
      layoutControlItemLightControllerPort.Location = new System.Drawing.Point(0, 92);
      layoutControlItemLightControllerPort.MaxSize = new System.Drawing.Size(0, 30);
      layoutControlItemLightControllerPort.MinSize = new System.Drawing.Size(179, 30);
      layoutControlItemLightControllerPort.Name = "layoutControlItemLightControllerPort";
      layoutControlItemLightControllerPort.Size = new System.Drawing.Size(477, 30);
      layoutControlItemLightControllerPort.SizeConstraintsType = SizeConstraintsType.Custom;
      layoutControlItemLightControllerPort.Text = "端口";
      layoutControlItemLightControllerPort.TextSize = new System.Drawing.Size(192, 20);
      layoutControlGroup5.CustomizationFormText = "测试";
      layoutControlGroup5.Items.AddRange(new BaseLayoutItem[4]
      {
        (BaseLayoutItem) layoutControlItem23,
        (BaseLayoutItem) layoutControlItem26,
        (BaseLayoutItem) layoutControlItem24,
        (BaseLayoutItem) layoutControlItem27
      });
      layoutControlGroup5.Location = new System.Drawing.Point(0, 122);
      layoutControlGroup5.Name = "layoutControlGroup5";
      layoutControlGroup5.OptionsItemText.TextAlignMode = TextAlignModeGroup.AlignLocal;
      layoutControlGroup5.OptionsItemText.TextToControlDistance = 5;
      layoutControlGroup5.Size = new System.Drawing.Size(477, 147);
      layoutControlGroup5.Text = "测试";
      layoutControlItem23.Control = (Control) spnLightChannel;
      layoutControlItem23.CustomizationFormText = "端口";
      layoutControlItem23.Location = new System.Drawing.Point(0, 0);
      layoutControlItem23.MaxSize = new System.Drawing.Size(0, 30);
      layoutControlItem23.MinSize = new System.Drawing.Size(159, 30);
      layoutControlItem23.Name = "layoutControlItem23";
      layoutControlItem23.Size = new System.Drawing.Size(453, 30);
      layoutControlItem23.SizeConstraintsType = SizeConstraintsType.Custom;
      layoutControlItem23.Text = "通道";
      layoutControlItem23.TextSize = new System.Drawing.Size(182, 20);
      layoutControlItem26.Control = (Control) spnLightValue;
      layoutControlItem26.CustomizationFormText = "亮度";
      layoutControlItem26.Location = new System.Drawing.Point(0, 30);
      layoutControlItem26.MaxSize = new System.Drawing.Size(0, 30);
      layoutControlItem26.MinSize = new System.Drawing.Size(159, 30);
      layoutControlItem26.Name = "layoutControlItem26";
      layoutControlItem26.Size = new System.Drawing.Size(453, 30);
      layoutControlItem26.SizeConstraintsType = SizeConstraintsType.Custom;
      layoutControlItem26.Text = "亮度";
      layoutControlItem26.TextSize = new System.Drawing.Size(182, 20);
      layoutControlItem24.Control = (Control) btnLightOpen;
      layoutControlItem24.CustomizationFormText = "layoutControlItem24";
      layoutControlItem24.Location = new System.Drawing.Point(0, 60);
      layoutControlItem24.Name = "layoutControlItem24";
      layoutControlItem24.Padding = new DevExpress.XtraLayout.Utils.Padding(40, 40, 10, 10);
      layoutControlItem24.Size = new System.Drawing.Size(226, 42);
      layoutControlItem24.TextSize = new System.Drawing.Size(0, 0);
      layoutControlItem24.TextVisible = false;
      layoutControlItem27.Control = (Control) bntLightClose;
      layoutControlItem27.CustomizationFormText = "layoutControlItem27";
      layoutControlItem27.Location = new System.Drawing.Point(226, 60);
      layoutControlItem27.Name = "layoutControlItem27";
      layoutControlItem27.Padding = new DevExpress.XtraLayout.Utils.Padding(40, 40, 10, 10);
      layoutControlItem27.Size = new System.Drawing.Size(227, 42);
      layoutControlItem27.TextSize = new System.Drawing.Size(0, 0);
      layoutControlItem27.TextVisible = false;
      layoutControlItemIoBrand.Control = (Control) cmbIOBrand;
      layoutControlItemIoBrand.CustomizationFormText = "IO卡型号";
      layoutControlItemIoBrand.Location = new System.Drawing.Point(0, 30);
      layoutControlItemIoBrand.MinSize = new System.Drawing.Size(159, 30);
      layoutControlItemIoBrand.Name = "layoutControlItemIoBrand";
      layoutControlItemIoBrand.Size = new System.Drawing.Size(477, 32);
      layoutControlItemIoBrand.SizeConstraintsType = SizeConstraintsType.Custom;
      layoutControlItemIoBrand.Text = "IO卡型号";
      layoutControlItemIoBrand.TextSize = new System.Drawing.Size(192, 20);
      layoutControlItemIoBrand.Visibility = LayoutVisibility.Never;
      xtraTabPageSetting3.Controls.Add((Control) layoutControlFTP);
      xtraTabPageSetting3.Name = "xtraTabPageSetting3";
      xtraTabPageSetting3.Size = new System.Drawing.Size(497, 544);
      xtraTabPageSetting3.Text = "FTP配置";
      layoutControlFTP.AllowCustomization = false;
      layoutControlFTP.Controls.Add((Control) btnFTPTest);
      layoutControlFTP.Controls.Add((Control) txtDir);
      layoutControlFTP.Controls.Add((Control) txtPwd);
      layoutControlFTP.Controls.Add((Control) txtUserName);
      layoutControlFTP.Controls.Add((Control) txtPort);
      layoutControlFTP.Controls.Add((Control) txtHost);
      layoutControlFTP.Dock = DockStyle.Fill;
      layoutControlFTP.Location = new System.Drawing.Point(0, 0);
      layoutControlFTP.Name = "layoutControlFTP";
      layoutControlFTP.Root = layoutControlGroup3;
      layoutControlFTP.Size = new System.Drawing.Size(497, 544);
      layoutControlFTP.TabIndex = 0;
      layoutControlFTP.Text = "layoutControl3";
      btnFTPTest.Location = new System.Drawing.Point(160, 174);
      btnFTPTest.Name = "btnFTPTest";
      btnFTPTest.Size = new System.Drawing.Size(177, 22);
      ((BaseControl) btnFTPTest).StyleController = (IStyleController) layoutControlFTP;
      btnFTPTest.TabIndex = 9;
      btnFTPTest.Text = "测试";
      btnFTPTest.Click += new EventHandler(btnFTPTest_Click);
      txtDir.Location = new System.Drawing.Point(209, 136);
      txtDir.Name = "txtDir";
      txtDir.Properties.AutoHeight = false;
      txtDir.Size = new System.Drawing.Size(276, 26);
      ((BaseControl) txtDir).StyleController = (IStyleController) layoutControlFTP;
      txtDir.TabIndex = 8;
      txtPwd.Location = new System.Drawing.Point(209, 106);
      txtPwd.Name = "txtPwd";
      txtPwd.Properties.AutoHeight = false;
      txtPwd.Properties.PasswordChar = '*';
      txtPwd.Properties.UseSystemPasswordChar = true;
      txtPwd.Size = new System.Drawing.Size(276, 26);
      ((BaseControl) txtPwd).StyleController = (IStyleController) layoutControlFTP;
      txtPwd.TabIndex = 7;
      txtUserName.Location = new System.Drawing.Point(209, 76);
      txtUserName.Name = "txtUserName";
      txtUserName.Properties.AutoHeight = false;
      txtUserName.Size = new System.Drawing.Size(276, 26);
      ((BaseControl) txtUserName).StyleController = (IStyleController) layoutControlFTP;
      txtUserName.TabIndex = 6;
      txtPort.Location = new System.Drawing.Point(209, 46);
      txtPort.Name = "txtPort";
      txtPort.Properties.AutoHeight = false;
      txtPort.Properties.Mask.EditMask = "[1-9][0-9]{1,5}";
      txtPort.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
      txtPort.Size = new System.Drawing.Size(276, 26);
      ((BaseControl) txtPort).StyleController = (IStyleController) layoutControlFTP;
      txtPort.TabIndex = 5;
      txtHost.Location = new System.Drawing.Point(209, 12);
      txtHost.Name = "txtHost";
      txtHost.Properties.AutoHeight = false;
      txtHost.Size = new System.Drawing.Size(276, 30);
      ((BaseControl) txtHost).StyleController = (IStyleController) layoutControlFTP;
      txtHost.TabIndex = 4;
      layoutControlGroup3.CustomizationFormText = "layoutControlGroup3";
      layoutControlGroup3.EnableIndentsWithoutBorders = DefaultBoolean.True;
      layoutControlGroup3.GroupBordersVisible = false;
      layoutControlGroup3.Items.AddRange(new BaseLayoutItem[7]
      {
        (BaseLayoutItem) layoutControlItem14,
        (BaseLayoutItem) layoutControlItem16,
        (BaseLayoutItem) emptySpaceItem3,
        (BaseLayoutItem) layoutControlItem17,
        (BaseLayoutItem) layoutControlItem18,
        (BaseLayoutItem) layoutControlItem19,
        (BaseLayoutItem) layoutControlItem25
      });
      layoutControlGroup3.Name = "layoutControlGroup3";
      layoutControlGroup3.OptionsItemText.TextAlignMode = TextAlignModeGroup.AlignLocal;
      layoutControlGroup3.OptionsItemText.TextToControlDistance = 5;
      layoutControlGroup3.Size = new System.Drawing.Size(497, 544);
      layoutControlGroup3.TextVisible = false;
      layoutControlItem14.Control = (Control) txtHost;
      layoutControlItem14.CustomizationFormText = "主机";
      layoutControlItem14.Location = new System.Drawing.Point(0, 0);
      layoutControlItem14.MinSize = new System.Drawing.Size(179, 30);
      layoutControlItem14.Name = "layoutControlItem14";
      layoutControlItem14.Size = new System.Drawing.Size(477, 34);
      layoutControlItem14.SizeConstraintsType = SizeConstraintsType.Custom;
      layoutControlItem14.Text = "主机";
      layoutControlItem14.TextSize = new System.Drawing.Size(192, 20);
      layoutControlItem16.Control = (Control) txtPort;
      layoutControlItem16.CustomizationFormText = "端口";
      layoutControlItem16.Location = new System.Drawing.Point(0, 34);
      layoutControlItem16.MaxSize = new System.Drawing.Size(0, 30);
      layoutControlItem16.MinSize = new System.Drawing.Size(179, 30);
      layoutControlItem16.Name = "layoutControlItem16";
      layoutControlItem16.Size = new System.Drawing.Size(477, 30);
      layoutControlItem16.SizeConstraintsType = SizeConstraintsType.Custom;
      layoutControlItem16.Text = "端口";
      layoutControlItem16.TextSize = new System.Drawing.Size(192, 20);
      emptySpaceItem3.AllowHotTrack = false;
      emptySpaceItem3.CustomizationFormText = "emptySpaceItem3";
      emptySpaceItem3.Location = new System.Drawing.Point(0, 196);
      emptySpaceItem3.Name = "emptySpaceItem3";
      emptySpaceItem3.Size = new System.Drawing.Size(477, 328);
      emptySpaceItem3.TextSize = new System.Drawing.Size(0, 0);
      layoutControlItem17.Control = (Control) txtUserName;
      layoutControlItem17.CustomizationFormText = "用户名";
      layoutControlItem17.Location = new System.Drawing.Point(0, 64);
      layoutControlItem17.MaxSize = new System.Drawing.Size(0, 30);
      layoutControlItem17.MinSize = new System.Drawing.Size(179, 30);
      layoutControlItem17.Name = "layoutControlItem17";
      layoutControlItem17.Size = new System.Drawing.Size(477, 30);
      layoutControlItem17.SizeConstraintsType = SizeConstraintsType.Custom;
      layoutControlItem17.Text = "用户名";
      layoutControlItem17.TextSize = new System.Drawing.Size(192, 20);
      layoutControlItem18.Control = (Control) txtPwd;
      layoutControlItem18.CustomizationFormText = "密码";
      layoutControlItem18.Location = new System.Drawing.Point(0, 94);
      layoutControlItem18.MaxSize = new System.Drawing.Size(0, 30);
      layoutControlItem18.MinSize = new System.Drawing.Size(179, 30);
      layoutControlItem18.Name = "layoutControlItem18";
      layoutControlItem18.Size = new System.Drawing.Size(477, 30);
      layoutControlItem18.SizeConstraintsType = SizeConstraintsType.Custom;
      layoutControlItem18.Text = "密码";
      layoutControlItem18.TextSize = new System.Drawing.Size(192, 20);
      layoutControlItem19.Control = (Control) txtDir;
      layoutControlItem19.CustomizationFormText = "工作目录";
      layoutControlItem19.Location = new System.Drawing.Point(0, 124);
      layoutControlItem19.MaxSize = new System.Drawing.Size(0, 30);
      layoutControlItem19.MinSize = new System.Drawing.Size(179, 30);
      layoutControlItem19.Name = "layoutControlItem19";
      layoutControlItem19.Size = new System.Drawing.Size(477, 30);
      layoutControlItem19.SizeConstraintsType = SizeConstraintsType.Custom;
      layoutControlItem19.Text = "工作目录";
      layoutControlItem19.TextSize = new System.Drawing.Size(192, 20);
      layoutControlItem25.Control = (Control) btnFTPTest;
      layoutControlItem25.CustomizationFormText = "layoutControlItem25";
      layoutControlItem25.Location = new System.Drawing.Point(0, 154);
      layoutControlItem25.Name = "layoutControlItem25";
      layoutControlItem25.Padding = new DevExpress.XtraLayout.Utils.Padding(150, 150, 10, 10);
      layoutControlItem25.Size = new System.Drawing.Size(477, 42);
      layoutControlItem25.TextSize = new System.Drawing.Size(0, 0);
      layoutControlItem25.TextVisible = false;
      xtraTabPageSetting4.Controls.Add((Control) layoutControl1);
      xtraTabPageSetting4.Name = "xtraTabPageSetting4";
      xtraTabPageSetting4.Size = new System.Drawing.Size(497, 544);
      xtraTabPageSetting4.Text = "PLC配置";
      layoutControl1.AllowCustomization = false;
      layoutControl1.Controls.Add((Control) btnConfigPLCOutput);
      layoutControl1.Controls.Add((Control) txtPLCTimeOut);
      layoutControl1.Controls.Add((Control) cmbPLCBrand);
      layoutControl1.Dock = DockStyle.Fill;
      layoutControl1.Location = new System.Drawing.Point(0, 0);
      layoutControl1.Name = "layoutControl1";
      layoutControl1.Root = layoutControlGroup6;
      layoutControl1.Size = new System.Drawing.Size(497, 544);
      layoutControl1.TabIndex = 0;
      layoutControl1.Text = "layoutControl1";
      btnConfigPLCOutput.Location = new System.Drawing.Point(160, 80);
      btnConfigPLCOutput.Name = "btnConfigPLCOutput";
      btnConfigPLCOutput.Size = new System.Drawing.Size(177, 22);
      ((BaseControl) btnConfigPLCOutput).StyleController = (IStyleController) layoutControl1;
      btnConfigPLCOutput.TabIndex = 25;
      btnConfigPLCOutput.Text = "测试";
      btnConfigPLCOutput.Click += new EventHandler(btnConfigPLCOutput_Click);
      ((BaseEdit) txtPLCTimeOut).EditValue = (object) "1000";
      txtPLCTimeOut.Location = new System.Drawing.Point(209, 42);
      txtPLCTimeOut.Name = "txtPLCTimeOut";
      txtPLCTimeOut.Properties.AutoHeight = false;
      txtPLCTimeOut.Properties.Mask.EditMask = "[1-9][0-9]{1,6}";
      txtPLCTimeOut.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
      txtPLCTimeOut.Size = new System.Drawing.Size(276, 26);
      ((BaseControl) txtPLCTimeOut).StyleController = (IStyleController) layoutControl1;
      txtPLCTimeOut.TabIndex = 26;
      cmbPLCBrand.Location = new System.Drawing.Point(209, 12);
      cmbPLCBrand.Name = "cmbPLCBrand";
      cmbPLCBrand.Properties.AutoHeight = false;
      cmbPLCBrand.Properties.Buttons.AddRange(new EditorButton[1]
      {
        new EditorButton(ButtonPredefines.Combo)
      });
      cmbPLCBrand.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
      cmbPLCBrand.Size = new System.Drawing.Size(276, 26);
      ((BaseControl) cmbPLCBrand).StyleController = (IStyleController) layoutControl1;
      cmbPLCBrand.TabIndex = 21;
      layoutControlGroup6.CustomizationFormText = "layoutControlGroup6";
      layoutControlGroup6.EnableIndentsWithoutBorders = DefaultBoolean.True;
      layoutControlGroup6.GroupBordersVisible = false;
      layoutControlGroup6.Items.AddRange(new BaseLayoutItem[3]
      {
        (BaseLayoutItem) layoutControlItem29,
        (BaseLayoutItem) layoutControlItem28,
        (BaseLayoutItem) layoutControlItem30
      });
      layoutControlGroup6.Name = "layoutControlGroup6";
      layoutControlGroup6.OptionsItemText.TextAlignMode = TextAlignModeGroup.AlignLocal;
      layoutControlGroup6.OptionsItemText.TextToControlDistance = 5;
      layoutControlGroup6.Size = new System.Drawing.Size(497, 544);
      layoutControlGroup6.TextVisible = false;
      layoutControlItem29.Control = (Control) txtPLCTimeOut;
      layoutControlItem29.CustomizationFormText = "超时(ms)";
      layoutControlItem29.Location = new System.Drawing.Point(0, 30);
      layoutControlItem29.MaxSize = new System.Drawing.Size(0, 30);
      layoutControlItem29.MinSize = new System.Drawing.Size(179, 30);
      layoutControlItem29.Name = "layoutControlItem29";
      layoutControlItem29.Size = new System.Drawing.Size(477, 30);
      layoutControlItem29.SizeConstraintsType = SizeConstraintsType.Custom;
      layoutControlItem29.Text = "超时(ms)";
      layoutControlItem29.TextSize = new System.Drawing.Size(192, 20);
      layoutControlItem28.Control = (Control) cmbPLCBrand;
      layoutControlItem28.CustomizationFormText = "品牌";
      layoutControlItem28.Location = new System.Drawing.Point(0, 0);
      layoutControlItem28.MaxSize = new System.Drawing.Size(0, 30);
      layoutControlItem28.MinSize = new System.Drawing.Size(179, 30);
      layoutControlItem28.Name = "layoutControlItem28";
      layoutControlItem28.Size = new System.Drawing.Size(477, 30);
      layoutControlItem28.SizeConstraintsType = SizeConstraintsType.Custom;
      layoutControlItem28.Text = "品牌型号";
      layoutControlItem28.TextSize = new System.Drawing.Size(192, 20);
      layoutControlItem30.Control = (Control) btnConfigPLCOutput;
      layoutControlItem30.CustomizationFormText = "layoutControlItem30";
      layoutControlItem30.Location = new System.Drawing.Point(0, 60);
      layoutControlItem30.Name = "layoutControlItem30";
      layoutControlItem30.Padding = new DevExpress.XtraLayout.Utils.Padding(150, 150, 10, 10);
      layoutControlItem30.Size = new System.Drawing.Size(477, 464);
      layoutControlItem30.TextSize = new System.Drawing.Size(0, 0);
      layoutControlItem30.TextVisible = false;
      tbpComSetting.Controls.Add((Control) layoutControl2);
      tbpComSetting.Name = "tbpComSetting";
      tbpComSetting.Size = new System.Drawing.Size(497, 544);
      tbpComSetting.Text = "COM配置";
      layoutControl2.AllowCustomization = false;
      layoutControl2.Controls.Add((Control) txtCOMEndChars);
      layoutControl2.Controls.Add((Control) txtComData);
      layoutControl2.Controls.Add((Control) btnComTest);
      layoutControl2.Controls.Add((Control) cmbComControllerStopBits);
      layoutControl2.Controls.Add((Control) cmbComControllerDataBits);
      layoutControl2.Controls.Add((Control) cmbComControllerParity);
      layoutControl2.Controls.Add((Control) cmbComControllerBaudRate);
      layoutControl2.Controls.Add((Control) cmbComControllerPort);
      layoutControl2.Dock = DockStyle.Fill;
      layoutControl2.Location = new System.Drawing.Point(0, 0);
      layoutControl2.Name = "layoutControl2";
      layoutControl2.Root = layoutControlGroup7;
      layoutControl2.Size = new System.Drawing.Size(497, 544);
      layoutControl2.TabIndex = 0;
      layoutControl2.Text = "layoutControl2";
      txtCOMEndChars.Location = new System.Drawing.Point(209, 162);
      txtCOMEndChars.Name = "txtCOMEndChars";
      txtCOMEndChars.Properties.AutoHeight = false;
      txtCOMEndChars.Size = new System.Drawing.Size(276, 26);
      ((BaseControl) txtCOMEndChars).StyleController = (IStyleController) layoutControl2;
      txtCOMEndChars.TabIndex = 13;
      ((BaseControl) txtCOMEndChars).ToolTip = "使用16进制表示，如0x0D表示回车";
      txtComData.Location = new System.Drawing.Point(209, 192);
      txtComData.Name = "txtComData";
      txtComData.Properties.AutoHeight = false;
      txtComData.Size = new System.Drawing.Size(276, 26);
      ((BaseControl) txtComData).StyleController = (IStyleController) layoutControl2;
      txtComData.TabIndex = 12;
      btnComTest.Location = new System.Drawing.Point(160, 230);
      btnComTest.Name = "btnComTest";
      btnComTest.Size = new System.Drawing.Size(177, 22);
      ((BaseControl) btnComTest).StyleController = (IStyleController) layoutControl2;
      btnComTest.TabIndex = 11;
      btnComTest.Text = "测试";
      btnComTest.Click += new EventHandler(btnComTest_Click);
      ((BaseEdit) cmbComControllerStopBits).EditValue = (object) "无";
      cmbComControllerStopBits.Location = new System.Drawing.Point(209, 132);
      cmbComControllerStopBits.Name = "cmbComControllerStopBits";
      cmbComControllerStopBits.Properties.AutoHeight = false;
      cmbComControllerStopBits.Properties.Buttons.AddRange(new EditorButton[1]
      {
        new EditorButton(ButtonPredefines.Combo)
      });
      cmbComControllerStopBits.Properties.Items.AddRange(new object[3]
      {
        (object) "1",
        (object) "2",
        (object) "1.5"
      });
      cmbComControllerStopBits.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
      cmbComControllerStopBits.Size = new System.Drawing.Size(276, 26);
      ((BaseControl) cmbComControllerStopBits).StyleController = (IStyleController) layoutControl2;
      cmbComControllerStopBits.TabIndex = 10;
      ((BaseEdit) cmbComControllerDataBits).EditValue = (object) "8";
      cmbComControllerDataBits.Location = new System.Drawing.Point(209, 102);
      cmbComControllerDataBits.Name = "cmbComControllerDataBits";
      cmbComControllerDataBits.Properties.AutoHeight = false;
      cmbComControllerDataBits.Properties.Buttons.AddRange(new EditorButton[1]
      {
        new EditorButton(ButtonPredefines.Combo)
      });
      cmbComControllerDataBits.Properties.Items.AddRange(new object[4]
      {
        (object) "5",
        (object) "6",
        (object) "7",
        (object) "8"
      });
      cmbComControllerDataBits.Size = new System.Drawing.Size(276, 26);
      ((BaseControl) cmbComControllerDataBits).StyleController = (IStyleController) layoutControl2;
      cmbComControllerDataBits.TabIndex = 9;
      ((BaseEdit) cmbComControllerParity).EditValue = (object) "无";
      cmbComControllerParity.Location = new System.Drawing.Point(209, 72);
      cmbComControllerParity.Name = "cmbComControllerParity";
      cmbComControllerParity.Properties.AutoHeight = false;
      cmbComControllerParity.Properties.Buttons.AddRange(new EditorButton[1]
      {
        new EditorButton(ButtonPredefines.Combo)
      });
      cmbComControllerParity.Properties.Items.AddRange(new object[5]
      {
        (object) "无",
        (object) "奇校验",
        (object) "偶校验",
        (object) "Mark校验",
        (object) "空格校验"
      });
      cmbComControllerParity.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
      cmbComControllerParity.Size = new System.Drawing.Size(276, 26);
      ((BaseControl) cmbComControllerParity).StyleController = (IStyleController) layoutControl2;
      cmbComControllerParity.TabIndex = 8;
      ((BaseEdit) cmbComControllerBaudRate).EditValue = (object) "9600";
      cmbComControllerBaudRate.Location = new System.Drawing.Point(209, 42);
      cmbComControllerBaudRate.Name = "cmbComControllerBaudRate";
      cmbComControllerBaudRate.Properties.AutoHeight = false;
      cmbComControllerBaudRate.Properties.Buttons.AddRange(new EditorButton[1]
      {
        new EditorButton(ButtonPredefines.Combo)
      });
      cmbComControllerBaudRate.Properties.Items.AddRange(new object[5]
      {
        (object) "9600",
        (object) "19200",
        (object) "38400",
        (object) "57600",
        (object) "115200"
      });
      cmbComControllerBaudRate.Size = new System.Drawing.Size(276, 26);
      ((BaseControl) cmbComControllerBaudRate).StyleController = (IStyleController) layoutControl2;
      cmbComControllerBaudRate.TabIndex = 7;
      cmbComControllerPort.Location = new System.Drawing.Point(209, 12);
      cmbComControllerPort.Name = "cmbComControllerPort";
      cmbComControllerPort.Properties.AutoHeight = false;
      cmbComControllerPort.Properties.Buttons.AddRange(new EditorButton[1]
      {
        new EditorButton(ButtonPredefines.Combo)
      });
      cmbComControllerPort.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
      cmbComControllerPort.Size = new System.Drawing.Size(276, 26);
      ((BaseControl) cmbComControllerPort).StyleController = (IStyleController) layoutControl2;
      cmbComControllerPort.TabIndex = 5;
      layoutControlGroup7.CustomizationFormText = "layoutControlGroup7";
      layoutControlGroup7.EnableIndentsWithoutBorders = DefaultBoolean.True;
      layoutControlGroup7.GroupBordersVisible = false;
      layoutControlGroup7.Items.AddRange(new BaseLayoutItem[9]
      {
        (BaseLayoutItem) layoutControlItem39,
        (BaseLayoutItem) layoutControlItem38,
        (BaseLayoutItem) layoutControlItem41,
        (BaseLayoutItem) layoutControlItem42,
        (BaseLayoutItem) layoutControlItem43,
        (BaseLayoutItem) layoutControlItem44,
        (BaseLayoutItem) emptySpaceItem7,
        (BaseLayoutItem) layoutControlItem40,
        (BaseLayoutItem) layoutControlItem45
      });
      layoutControlGroup7.Name = "layoutControlGroup7";
      layoutControlGroup7.Size = new System.Drawing.Size(497, 544);
      layoutControlGroup7.TextVisible = false;
      layoutControlItem39.Control = (Control) cmbComControllerPort;
      layoutControlItem39.CustomizationFormText = "layoutControlItem39";
      layoutControlItem39.Location = new System.Drawing.Point(0, 0);
      layoutControlItem39.MaxSize = new System.Drawing.Size(0, 30);
      layoutControlItem39.MinSize = new System.Drawing.Size(169, 30);
      layoutControlItem39.Name = "layoutControlItem39";
      layoutControlItem39.Size = new System.Drawing.Size(477, 30);
      layoutControlItem39.SizeConstraintsType = SizeConstraintsType.Custom;
      layoutControlItem39.Text = "COM";
      layoutControlItem39.TextAlignMode = TextAlignModeItem.CustomSize;
      layoutControlItem39.TextSize = new System.Drawing.Size(192, 20);
      layoutControlItem39.TextToControlDistance = 5;
      layoutControlItem38.Control = (Control) cmbComControllerBaudRate;
      layoutControlItem38.CustomizationFormText = "波特率";
      layoutControlItem38.Location = new System.Drawing.Point(0, 30);
      layoutControlItem38.MaxSize = new System.Drawing.Size(0, 30);
      layoutControlItem38.MinSize = new System.Drawing.Size(109, 30);
      layoutControlItem38.Name = "layoutControlItem38";
      layoutControlItem38.Size = new System.Drawing.Size(477, 30);
      layoutControlItem38.SizeConstraintsType = SizeConstraintsType.Custom;
      layoutControlItem38.Text = "波特率";
      layoutControlItem38.TextAlignMode = TextAlignModeItem.CustomSize;
      layoutControlItem38.TextSize = new System.Drawing.Size(192, 20);
      layoutControlItem38.TextToControlDistance = 5;
      layoutControlItem41.Control = (Control) cmbComControllerParity;
      layoutControlItem41.CustomizationFormText = "加偶校验位";
      layoutControlItem41.Location = new System.Drawing.Point(0, 60);
      layoutControlItem41.MaxSize = new System.Drawing.Size(0, 30);
      layoutControlItem41.MinSize = new System.Drawing.Size(109, 30);
      layoutControlItem41.Name = "layoutControlItem41";
      layoutControlItem41.Size = new System.Drawing.Size(477, 30);
      layoutControlItem41.SizeConstraintsType = SizeConstraintsType.Custom;
      layoutControlItem41.Text = "加偶校验位";
      layoutControlItem41.TextAlignMode = TextAlignModeItem.CustomSize;
      layoutControlItem41.TextSize = new System.Drawing.Size(192, 20);
      layoutControlItem41.TextToControlDistance = 5;
      layoutControlItem42.Control = (Control) cmbComControllerDataBits;
      layoutControlItem42.CustomizationFormText = "数据位";
      layoutControlItem42.Location = new System.Drawing.Point(0, 90);
      layoutControlItem42.MaxSize = new System.Drawing.Size(0, 30);
      layoutControlItem42.MinSize = new System.Drawing.Size(109, 30);
      layoutControlItem42.Name = "layoutControlItem42";
      layoutControlItem42.Size = new System.Drawing.Size(477, 30);
      layoutControlItem42.SizeConstraintsType = SizeConstraintsType.Custom;
      layoutControlItem42.Text = "数据位";
      layoutControlItem42.TextAlignMode = TextAlignModeItem.CustomSize;
      layoutControlItem42.TextSize = new System.Drawing.Size(192, 20);
      layoutControlItem42.TextToControlDistance = 5;
      layoutControlItem43.Control = (Control) cmbComControllerStopBits;
      layoutControlItem43.CustomizationFormText = "停止位 ";
      layoutControlItem43.Location = new System.Drawing.Point(0, 120);
      layoutControlItem43.MaxSize = new System.Drawing.Size(0, 30);
      layoutControlItem43.MinSize = new System.Drawing.Size(109, 30);
      layoutControlItem43.Name = "layoutControlItem43";
      layoutControlItem43.Size = new System.Drawing.Size(477, 30);
      layoutControlItem43.SizeConstraintsType = SizeConstraintsType.Custom;
      layoutControlItem43.Text = "停止位 ";
      layoutControlItem43.TextAlignMode = TextAlignModeItem.CustomSize;
      layoutControlItem43.TextSize = new System.Drawing.Size(192, 20);
      layoutControlItem43.TextToControlDistance = 5;
      layoutControlItem44.Control = (Control) btnComTest;
      layoutControlItem44.CustomizationFormText = "layoutControlItem44";
      layoutControlItem44.Location = new System.Drawing.Point(0, 210);
      layoutControlItem44.Name = "layoutControlItem44";
      layoutControlItem44.Padding = new DevExpress.XtraLayout.Utils.Padding(150, 150, 10, 10);
      layoutControlItem44.Size = new System.Drawing.Size(477, 42);
      layoutControlItem44.TextSize = new System.Drawing.Size(0, 0);
      layoutControlItem44.TextVisible = false;
      emptySpaceItem7.AllowHotTrack = false;
      emptySpaceItem7.CustomizationFormText = "emptySpaceItem7";
      emptySpaceItem7.Location = new System.Drawing.Point(0, 252);
      emptySpaceItem7.Name = "emptySpaceItem7";
      emptySpaceItem7.Size = new System.Drawing.Size(477, 272);
      emptySpaceItem7.TextSize = new System.Drawing.Size(0, 0);
      layoutControlItem40.Control = (Control) txtComData;
      layoutControlItem40.CustomizationFormText = "测试数据";
      layoutControlItem40.Location = new System.Drawing.Point(0, 180);
      layoutControlItem40.MaxSize = new System.Drawing.Size(0, 30);
      layoutControlItem40.MinSize = new System.Drawing.Size(169, 30);
      layoutControlItem40.Name = "layoutControlItem40";
      layoutControlItem40.Size = new System.Drawing.Size(477, 30);
      layoutControlItem40.SizeConstraintsType = SizeConstraintsType.Custom;
      layoutControlItem40.Text = "测试数据";
      layoutControlItem40.TextAlignMode = TextAlignModeItem.CustomSize;
      layoutControlItem40.TextSize = new System.Drawing.Size(192, 20);
      layoutControlItem40.TextToControlDistance = 5;
      layoutControlItem45.Control = (Control) txtCOMEndChars;
      layoutControlItem45.CustomizationFormText = "结束符(16进制表示)";
      layoutControlItem45.Location = new System.Drawing.Point(0, 150);
      layoutControlItem45.MaxSize = new System.Drawing.Size(0, 30);
      layoutControlItem45.MinSize = new System.Drawing.Size(179, 30);
      layoutControlItem45.Name = "layoutControlItem45";
      layoutControlItem45.Size = new System.Drawing.Size(477, 30);
      layoutControlItem45.SizeConstraintsType = SizeConstraintsType.Custom;
      layoutControlItem45.Text = "结束符(16进制表示)";
      layoutControlItem45.TextAlignMode = TextAlignModeItem.CustomSize;
      layoutControlItem45.TextSize = new System.Drawing.Size(192, 20);
      layoutControlItem45.TextToControlDistance = 5;
      tbpBarCodeScanner.Controls.Add((Control) layoutControl3);
      tbpBarCodeScanner.Name = "tbpBarCodeScanner";
      tbpBarCodeScanner.Size = new System.Drawing.Size(497, 544);
      tbpBarCodeScanner.Text = "扫码配置";
      layoutControl3.AllowCustomization = false;
      layoutControl3.Controls.Add((Control) txtBarCodeTimeout);
      layoutControl3.Controls.Add((Control) rgpBarCodeValidOrNot);
      layoutControl3.Controls.Add((Control) txtBarCodeMaxLength);
      layoutControl3.Controls.Add((Control) labelControl3);
      layoutControl3.Controls.Add((Control) txtBarCodeMinLength);
      layoutControl3.Controls.Add((Control) rgpContinueDetectionForInvalidBarCode);
      layoutControl3.Controls.Add((Control) btnRefreshBarCodeScanners);
      layoutControl3.Controls.Add((Control) btnScanBarCode);
      layoutControl3.Controls.Add((Control) txtBarCode);
      layoutControl3.Controls.Add((Control) rgpNeed2VerifyWorkpieceBarCode);
      layoutControl3.Controls.Add((Control) cmbBarCodeScanners);
      layoutControl3.Controls.Add((Control) rgpEnable2KeyInBarCode);
      layoutControl3.Controls.Add((Control) rgpNeed2VerifyLotBarCode);
      layoutControl3.Dock = DockStyle.Fill;
      layoutControl3.Location = new System.Drawing.Point(0, 0);
      layoutControl3.Name = "layoutControl3";
      layoutControl3.Root = layoutControlGroup8;
      layoutControl3.Size = new System.Drawing.Size(497, 544);
      layoutControl3.TabIndex = 0;
      layoutControl3.Text = "layoutControl3";
      ((BaseEdit) txtBarCodeTimeout).EditValue = (object) "3000";
      txtBarCodeTimeout.Location = new System.Drawing.Point(209, 132);
      txtBarCodeTimeout.Name = "txtBarCodeTimeout";
      txtBarCodeTimeout.Properties.AutoHeight = false;
      txtBarCodeTimeout.Properties.Mask.EditMask = "[1-9][0-9]{1,5}";
      txtBarCodeTimeout.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
      txtBarCodeTimeout.Size = new System.Drawing.Size(276, 26);
      ((BaseControl) txtBarCodeTimeout).StyleController = (IStyleController) layoutControl3;
      txtBarCodeTimeout.TabIndex = 18;
      rgpBarCodeValidOrNot.Location = new System.Drawing.Point(221, 334);
    }
  }
}
