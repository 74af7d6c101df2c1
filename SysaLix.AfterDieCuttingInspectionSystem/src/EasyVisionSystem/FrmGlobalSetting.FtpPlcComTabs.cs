/*
 * Builds, in code, the layout of several tabs of the global settings form: the rest of the
 * lighting tab, then the FTP, PLC and COM tabs, and the barcode-scanner tab. Each tab page holds a
 * DevExpress layout control docked to fill it. Its Root group holds layout items, and each item
 * binds one editor to a label in a row of fixed height. The Location and Size set on each editor
 * agree with the cell its item describes. Every control and layout item touched here must already
 * be constructed before the call, and the brand-change and test-button handlers attached here must
 * exist on the form.
 */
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
      // The channel spinner takes its appearance from the lighting layout control. Tab index 7
      // puts it right after the brand combo, which has 6.
      spnLightControllerChannels.StyleController = layoutControlLighting;
      spnLightControllerChannels.TabIndex = 7;
      // The editor geometry follows its layout cell. x 209 = 10 (outer indent) + 2 (item side
      // padding) + 192 (label width) + 5 (label gap), and y 12 = 10 + 2. These same offsets recur
      // for every editor row below.
      cmbLightControllerBrand.Location = new System.Drawing.Point(209, 12);
      cmbLightControllerBrand.Name = "cmbLightControllerBrand";
      cmbLightControllerBrand.Properties.AutoHeight = false;
      // A single Combo button gives the editor its drop-down arrow.
      cmbLightControllerBrand.Properties.Buttons.AddRange(new EditorButton[1]
      {
        new EditorButton(ButtonPredefines.Combo)
      });
      // DisableTextEditor means a brand can only be picked from the list, not typed.
      cmbLightControllerBrand.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
      // Width 276 = 477 − 4 − 192 − 5. Height 26 is the 30-pixel row minus 2 pixels of item
      // padding above and below.
      cmbLightControllerBrand.Size = new System.Drawing.Size(276, 26);
      cmbLightControllerBrand.StyleController = layoutControlLighting;
      cmbLightControllerBrand.TabIndex = 6;
      // The handler runs every time the brand value changes, whether the user picks it or code
      // sets EditValue.
      cmbLightControllerBrand.EditValueChanged += new EventHandler(CmbLightControllerBrand_EditValueChanged);
      layoutControlGroup4.CustomizationFormText = "layoutControlGroup4";
      // The root group hides its borders, but EnableIndentsWithoutBorders keeps the 10-pixel
      // indent that is included in every editor offset on this tab.
      layoutControlGroup4.EnableIndentsWithoutBorders = DefaultBoolean.True;
      layoutControlGroup4.GroupBordersVisible = false;
      // Six items share the lighting root. Their positions come from each item's Location, and
      // together they fill 477 × 524, which is the 497 × 544 page less 10 pixels on every side.
      layoutControlGroup4.Items.AddRange(new BaseLayoutItem[6]
      {
        emptySpaceItem4,
        layoutControlItem21,
        layoutControlItem22,
        layoutControlItemLightControllerPort,
        layoutControlGroup5,
        layoutControlItemIoBrand
      });
      layoutControlGroup4.Name = "layoutControlGroup4";
      // AlignLocal aligns label widths only within this group. That is why the rows here use a
      // 192-pixel label while the nested test group uses 182.
      layoutControlGroup4.OptionsItemText.TextAlignMode = TextAlignModeGroup.AlignLocal;
      layoutControlGroup4.OptionsItemText.TextToControlDistance = 5;
      // 497 × 544 is the full size of the tab page that the layout control fills.
      layoutControlGroup4.Size = new System.Drawing.Size(497, 544);
      layoutControlGroup4.TextVisible = false;
      emptySpaceItem4.AllowHotTrack = false;
      emptySpaceItem4.CustomizationFormText = "emptySpaceItem4";
      // The empty space starts where the test group ends, at 122 + 147 = 269. Its height, 255 =
      // 524 − 269, takes up the remainder so the rows stay packed at the top.
      emptySpaceItem4.Location = new System.Drawing.Point(0, 269);
      emptySpaceItem4.Name = "emptySpaceItem4";
      emptySpaceItem4.Size = new System.Drawing.Size(477, 255);
      // A zero text size means the empty space shows no label.
      emptySpaceItem4.TextSize = new System.Drawing.Size(0, 0);
      layoutControlItem21.Control = cmbLightControllerBrand;
      layoutControlItem21.CustomizationFormText = "品牌";
      layoutControlItem21.Location = new System.Drawing.Point(0, 0);
      // A width of 0 in MaxSize leaves the width free. A height of 30 in both MaxSize and MinSize,
      // under Custom constraints, pins the row at 30 pixels high.
      layoutControlItem21.MaxSize = new System.Drawing.Size(0, 30);
      layoutControlItem21.MinSize = new System.Drawing.Size(109, 30);
      layoutControlItem21.Name = "layoutControlItem21";
      layoutControlItem21.Size = new System.Drawing.Size(477, 30);
      layoutControlItem21.SizeConstraintsType = SizeConstraintsType.Custom;
      // Text is the visible label; CustomizationFormText is the name shown for the item in the
      // layout customization form.
      layoutControlItem21.Text = "品牌型号";
      // 192 is this group's label column width, and 20 is the label height.
      layoutControlItem21.TextSize = new System.Drawing.Size(192, 20);
      layoutControlItem22.Control = spnLightControllerChannels;
      layoutControlItem22.CustomizationFormText = "通道数";
      // The channel row starts at 62, not 60, because the hidden IO card row above it is 32 pixels
      // high and covers 30 to 62.
      layoutControlItem22.Location = new System.Drawing.Point(0, 62);
      layoutControlItem22.MaxSize = new System.Drawing.Size(0, 30);
      layoutControlItem22.MinSize = new System.Drawing.Size(179, 30);
      layoutControlItem22.Name = "layoutControlItem22";
      layoutControlItem22.Size = new System.Drawing.Size(477, 30);
      layoutControlItem22.SizeConstraintsType = SizeConstraintsType.Custom;
      layoutControlItem22.Text = "通道数";
      layoutControlItem22.TextSize = new System.Drawing.Size(192, 20);
      layoutControlItemLightControllerPort.Control = cmbLightControllerPort;
      layoutControlItemLightControllerPort.CustomizationFormText = "端口";
      // The port row follows the channels at 92 = 62 + 30, and the test group follows it at 122 =
      // 92 + 30.
      layoutControlItemLightControllerPort.Location = new System.Drawing.Point(0, 92);
      layoutControlItemLightControllerPort.MaxSize = new System.Drawing.Size(0, 30);
      layoutControlItemLightControllerPort.MinSize = new System.Drawing.Size(179, 30);
      layoutControlItemLightControllerPort.Name = "layoutControlItemLightControllerPort";
      layoutControlItemLightControllerPort.Size = new System.Drawing.Size(477, 30);
      layoutControlItemLightControllerPort.SizeConstraintsType = SizeConstraintsType.Custom;
      layoutControlItemLightControllerPort.Text = "端口";
      layoutControlItemLightControllerPort.TextSize = new System.Drawing.Size(192, 20);
      layoutControlGroup5.CustomizationFormText = "测试";
      // The test group keeps its borders and shows the caption "测试". Its items span 453 pixels,
      // which is 24 less than the 477 of the root around it.
      layoutControlGroup5.Items.AddRange(new BaseLayoutItem[4]
      {
        layoutControlItem23,
        layoutControlItem26,
        layoutControlItem24,
        layoutControlItem27
      });
      layoutControlGroup5.Location = new System.Drawing.Point(0, 122);
      layoutControlGroup5.Name = "layoutControlGroup5";
      layoutControlGroup5.OptionsItemText.TextAlignMode = TextAlignModeGroup.AlignLocal;
      layoutControlGroup5.OptionsItemText.TextToControlDistance = 5;
      // A height of 147 is 45 more than the 102 that its rows need (30 + 30 + 42).
      layoutControlGroup5.Size = new System.Drawing.Size(477, 147);
      layoutControlGroup5.Text = "测试";
      // The channel row and the brightness row below it sit at 0 and 30 inside the group, with the
      // same fixed 30-pixel height as the outer rows.
      layoutControlItem23.Control = spnLightChannel;
      layoutControlItem23.CustomizationFormText = "端口";
      layoutControlItem23.Location = new System.Drawing.Point(0, 0);
      layoutControlItem23.MaxSize = new System.Drawing.Size(0, 30);
      layoutControlItem23.MinSize = new System.Drawing.Size(159, 30);
      layoutControlItem23.Name = "layoutControlItem23";
      layoutControlItem23.Size = new System.Drawing.Size(453, 30);
      layoutControlItem23.SizeConstraintsType = SizeConstraintsType.Custom;
      layoutControlItem23.Text = "通道";
      layoutControlItem23.TextSize = new System.Drawing.Size(182, 20);
      layoutControlItem26.Control = spnLightValue;
      layoutControlItem26.CustomizationFormText = "亮度";
      layoutControlItem26.Location = new System.Drawing.Point(0, 30);
      layoutControlItem26.MaxSize = new System.Drawing.Size(0, 30);
      layoutControlItem26.MinSize = new System.Drawing.Size(159, 30);
      layoutControlItem26.Name = "layoutControlItem26";
      layoutControlItem26.Size = new System.Drawing.Size(453, 30);
      layoutControlItem26.SizeConstraintsType = SizeConstraintsType.Custom;
      layoutControlItem26.Text = "亮度";
      layoutControlItem26.TextSize = new System.Drawing.Size(182, 20);
      // The open and close buttons share one line at y 60, and 226 + 227 = 453 fills the group
      // width. With 40 pixels of side padding, each button is 146 or 147 wide. With 10 pixels
      // above and below, each button is 22 high.
      layoutControlItem24.Control = btnLightOpen;
      layoutControlItem24.CustomizationFormText = "layoutControlItem24";
      layoutControlItem24.Location = new System.Drawing.Point(0, 60);
      layoutControlItem24.Name = "layoutControlItem24";
      layoutControlItem24.Padding = new DevExpress.XtraLayout.Utils.Padding(40, 40, 10, 10);
      layoutControlItem24.Size = new System.Drawing.Size(226, 42);
      layoutControlItem24.TextSize = new System.Drawing.Size(0, 0);
      layoutControlItem24.TextVisible = false;
      // This item holds bntLightClose, the right-hand button beside btnLightOpen, starting at x
      // 226.
      layoutControlItem27.Control = bntLightClose;
      layoutControlItem27.CustomizationFormText = "layoutControlItem27";
      layoutControlItem27.Location = new System.Drawing.Point(226, 60);
      layoutControlItem27.Name = "layoutControlItem27";
      layoutControlItem27.Padding = new DevExpress.XtraLayout.Utils.Padding(40, 40, 10, 10);
      layoutControlItem27.Size = new System.Drawing.Size(227, 42);
      layoutControlItem27.TextSize = new System.Drawing.Size(0, 0);
      layoutControlItem27.TextVisible = false;
      // The IO card row sits between brand and channels. Unlike the other rows it has no MaxSize
      // and is 32 high, and Visibility Never keeps it hidden.
      layoutControlItemIoBrand.Control = cmbIOBrand;
      layoutControlItemIoBrand.CustomizationFormText = "IO卡型号";
      layoutControlItemIoBrand.Location = new System.Drawing.Point(0, 30);
      layoutControlItemIoBrand.MinSize = new System.Drawing.Size(159, 30);
      layoutControlItemIoBrand.Name = "layoutControlItemIoBrand";
      layoutControlItemIoBrand.Size = new System.Drawing.Size(477, 32);
      layoutControlItemIoBrand.SizeConstraintsType = SizeConstraintsType.Custom;
      layoutControlItemIoBrand.Text = "IO卡型号";
      layoutControlItemIoBrand.TextSize = new System.Drawing.Size(192, 20);
      layoutControlItemIoBrand.Visibility = LayoutVisibility.Never;
      // The FTP tab page holds a single layout control, rooted at layoutControlGroup3. It lays out
      // host, port, user name, password, working directory and a test button, from top to bottom.
      xtraTabPageSetting3.Controls.Add(layoutControlFTP);
      xtraTabPageSetting3.Name = "xtraTabPageSetting3";
      xtraTabPageSetting3.Size = new System.Drawing.Size(497, 544);
      xtraTabPageSetting3.Text = "FTP配置";
      // AllowCustomization false stops end users from opening the layout customization form to
      // rearrange these rows.
      layoutControlFTP.AllowCustomization = false;
      layoutControlFTP.Controls.Add(btnFTPTest);
      layoutControlFTP.Controls.Add(txtDir);
      layoutControlFTP.Controls.Add(txtPwd);
      layoutControlFTP.Controls.Add(txtUserName);
      layoutControlFTP.Controls.Add(txtPort);
      layoutControlFTP.Controls.Add(txtHost);
      // Dock Fill makes the layout control follow the size of the tab page. Because each row's
      // MaxSize width is 0, the rows can widen along with it.
      layoutControlFTP.Dock = DockStyle.Fill;
      layoutControlFTP.Location = new System.Drawing.Point(0, 0);
      layoutControlFTP.Name = "layoutControlFTP";
      layoutControlFTP.Root = layoutControlGroup3;
      layoutControlFTP.Size = new System.Drawing.Size(497, 544);
      layoutControlFTP.TabIndex = 0;
      layoutControlFTP.Text = "layoutControl3";
      // The button geometry follows from layoutControlItem25. x 160 = 10 + 150 padding, y 174 =
      // 154 + 10 + 10, width 177 = 477 − 300, and height 22 = 42 − 20.
      btnFTPTest.Location = new System.Drawing.Point(160, 174);
      btnFTPTest.Name = "btnFTPTest";
      btnFTPTest.Size = new System.Drawing.Size(177, 22);
      btnFTPTest.StyleController = layoutControlFTP;
      btnFTPTest.TabIndex = 9;
      btnFTPTest.Text = "测试";
      btnFTPTest.Click += new EventHandler(btnFTPTest_Click);
      // The directory editor sits at y 136 = 124 + 12, which is its row's top plus the indent and
      // item padding. The other FTP editors follow the same rule at 46, 76 and 106.
      txtDir.Location = new System.Drawing.Point(209, 136);
      txtDir.Name = "txtDir";
      txtDir.Properties.AutoHeight = false;
      txtDir.Size = new System.Drawing.Size(276, 26);
      txtDir.StyleController = layoutControlFTP;
      txtDir.TabIndex = 8;
      txtPwd.Location = new System.Drawing.Point(209, 106);
      txtPwd.Name = "txtPwd";
      txtPwd.Properties.AutoHeight = false;
      // Both PasswordChar and UseSystemPasswordChar are set, so the typed password is hidden on
      // screen.
      txtPwd.Properties.PasswordChar = '*';
      txtPwd.Properties.UseSystemPasswordChar = true;
      txtPwd.Size = new System.Drawing.Size(276, 26);
      txtPwd.StyleController = layoutControlFTP;
      txtPwd.TabIndex = 7;
      txtUserName.Location = new System.Drawing.Point(209, 76);
      txtUserName.Name = "txtUserName";
      txtUserName.Properties.AutoHeight = false;
      txtUserName.Size = new System.Drawing.Size(276, 26);
      txtUserName.StyleController = layoutControlFTP;
      txtUserName.TabIndex = 6;
      txtPort.Location = new System.Drawing.Point(209, 46);
      txtPort.Name = "txtPort";
      txtPort.Properties.AutoHeight = false;
      // Examples of the RegEx mask: "21" and "65535" fit, "8" has too few digits, and "080" starts
      // with zero. The longest accepted text is six digits, so values run up to 999999.
      txtPort.Properties.Mask.EditMask = "[1-9][0-9]{1,5}";
      txtPort.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
      txtPort.Size = new System.Drawing.Size(276, 26);
      txtPort.StyleController = layoutControlFTP;
      txtPort.TabIndex = 5;
      // Host is the only FTP row without a MaxSize, so its cell is 34 high and the editor 30 (34 −
      // 4). This shifts the rows below to 34, 64, 94 and 124.
      txtHost.Location = new System.Drawing.Point(209, 12);
      txtHost.Name = "txtHost";
      txtHost.Properties.AutoHeight = false;
      txtHost.Size = new System.Drawing.Size(276, 30);
      txtHost.StyleController = layoutControlFTP;
      txtHost.TabIndex = 4;
      layoutControlGroup3.CustomizationFormText = "layoutControlGroup3";
      // This is the FTP tab's root group, borderless but indented in the same way as the lighting
      // root.
      layoutControlGroup3.EnableIndentsWithoutBorders = DefaultBoolean.True;
      layoutControlGroup3.GroupBordersVisible = false;
      // There are seven items: five editor rows, the test button row and a trailing empty space.
      layoutControlGroup3.Items.AddRange(new BaseLayoutItem[7]
      {
        layoutControlItem14,
        layoutControlItem16,
        emptySpaceItem3,
        layoutControlItem17,
        layoutControlItem18,
        layoutControlItem19,
        layoutControlItem25
      });
      layoutControlGroup3.Name = "layoutControlGroup3";
      layoutControlGroup3.OptionsItemText.TextAlignMode = TextAlignModeGroup.AlignLocal;
      layoutControlGroup3.OptionsItemText.TextToControlDistance = 5;
      layoutControlGroup3.Size = new System.Drawing.Size(497, 544);
      layoutControlGroup3.TextVisible = false;
      layoutControlItem14.Control = txtHost;
      layoutControlItem14.CustomizationFormText = "主机";
      layoutControlItem14.Location = new System.Drawing.Point(0, 0);
      layoutControlItem14.MinSize = new System.Drawing.Size(179, 30);
      layoutControlItem14.Name = "layoutControlItem14";
      layoutControlItem14.Size = new System.Drawing.Size(477, 34);
      layoutControlItem14.SizeConstraintsType = SizeConstraintsType.Custom;
      layoutControlItem14.Text = "主机";
      layoutControlItem14.TextSize = new System.Drawing.Size(192, 20);
      // The port row starts at 34, directly under the 34-pixel host row.
      layoutControlItem16.Control = txtPort;
      layoutControlItem16.CustomizationFormText = "端口";
      layoutControlItem16.Location = new System.Drawing.Point(0, 34);
      layoutControlItem16.MaxSize = new System.Drawing.Size(0, 30);
      layoutControlItem16.MinSize = new System.Drawing.Size(179, 30);
      layoutControlItem16.Name = "layoutControlItem16";
      layoutControlItem16.Size = new System.Drawing.Size(477, 30);
      layoutControlItem16.SizeConstraintsType = SizeConstraintsType.Custom;
      layoutControlItem16.Text = "端口";
      layoutControlItem16.TextSize = new System.Drawing.Size(192, 20);
      // The empty space starts at 196 (the button row at 154 plus its 42 pixels). Its height, 328
      // = 524 − 196, takes up the rest of the page.
      emptySpaceItem3.AllowHotTrack = false;
      emptySpaceItem3.CustomizationFormText = "emptySpaceItem3";
      emptySpaceItem3.Location = new System.Drawing.Point(0, 196);
      emptySpaceItem3.Name = "emptySpaceItem3";
      emptySpaceItem3.Size = new System.Drawing.Size(477, 328);
      emptySpaceItem3.TextSize = new System.Drawing.Size(0, 0);
      // The user-name row sits at 64, under the port row.
      layoutControlItem17.Control = txtUserName;
      layoutControlItem17.CustomizationFormText = "用户名";
      layoutControlItem17.Location = new System.Drawing.Point(0, 64);
      layoutControlItem17.MaxSize = new System.Drawing.Size(0, 30);
      layoutControlItem17.MinSize = new System.Drawing.Size(179, 30);
      layoutControlItem17.Name = "layoutControlItem17";
      layoutControlItem17.Size = new System.Drawing.Size(477, 30);
      layoutControlItem17.SizeConstraintsType = SizeConstraintsType.Custom;
      layoutControlItem17.Text = "用户名";
      layoutControlItem17.TextSize = new System.Drawing.Size(192, 20);
      // The password row sits at 94; each 30-pixel row starts where the previous one ends.
      layoutControlItem18.Control = txtPwd;
      layoutControlItem18.CustomizationFormText = "密码";
      layoutControlItem18.Location = new System.Drawing.Point(0, 94);
      layoutControlItem18.MaxSize = new System.Drawing.Size(0, 30);
      layoutControlItem18.MinSize = new System.Drawing.Size(179, 30);
      layoutControlItem18.Name = "layoutControlItem18";
      layoutControlItem18.Size = new System.Drawing.Size(477, 30);
      layoutControlItem18.SizeConstraintsType = SizeConstraintsType.Custom;
      layoutControlItem18.Text = "密码";
      layoutControlItem18.TextSize = new System.Drawing.Size(192, 20);
      // The directory row sits at 124, and the test button row follows at 154.
      layoutControlItem19.Control = txtDir;
      layoutControlItem19.CustomizationFormText = "工作目录";
      layoutControlItem19.Location = new System.Drawing.Point(0, 124);
      layoutControlItem19.MaxSize = new System.Drawing.Size(0, 30);
      layoutControlItem19.MinSize = new System.Drawing.Size(179, 30);
      layoutControlItem19.Name = "layoutControlItem19";
      layoutControlItem19.Size = new System.Drawing.Size(477, 30);
      layoutControlItem19.SizeConstraintsType = SizeConstraintsType.Custom;
      layoutControlItem19.Text = "工作目录";
      layoutControlItem19.TextSize = new System.Drawing.Size(192, 20);
      // The button row has no label. Its 150-pixel side padding centres the 177-pixel button in
      // the 477-pixel row.
      layoutControlItem25.Control = btnFTPTest;
      layoutControlItem25.CustomizationFormText = "layoutControlItem25";
      layoutControlItem25.Location = new System.Drawing.Point(0, 154);
      layoutControlItem25.Name = "layoutControlItem25";
      layoutControlItem25.Padding = new DevExpress.XtraLayout.Utils.Padding(150, 150, 10, 10);
      layoutControlItem25.Size = new System.Drawing.Size(477, 42);
      layoutControlItem25.TextSize = new System.Drawing.Size(0, 0);
      layoutControlItem25.TextVisible = false;
      // The PLC tab page has its own layout control, rooted at layoutControlGroup6, holding a
      // brand combo, a timeout field and a test button.
      xtraTabPageSetting4.Controls.Add(layoutControl1);
      xtraTabPageSetting4.Name = "xtraTabPageSetting4";
      xtraTabPageSetting4.Size = new System.Drawing.Size(497, 544);
      xtraTabPageSetting4.Text = "PLC配置";
      layoutControl1.AllowCustomization = false;
      layoutControl1.Controls.Add(btnConfigPLCOutput);
      layoutControl1.Controls.Add(txtPLCTimeOut);
      layoutControl1.Controls.Add(cmbPLCBrand);
      // As on the FTP tab, the layout control fills the tab page and the rows can widen with it.
      layoutControl1.Dock = DockStyle.Fill;
      layoutControl1.Location = new System.Drawing.Point(0, 0);
      layoutControl1.Name = "layoutControl1";
      // This root has no empty space item, so the last row takes up the leftover height.
      layoutControl1.Root = layoutControlGroup6;
      layoutControl1.Size = new System.Drawing.Size(497, 544);
      layoutControl1.TabIndex = 0;
      layoutControl1.Text = "layoutControl1";
      // The button sits at (160, 80): item30's Location (0, 60) plus the 10-pixel indent and 10
      // pixels of top padding, and x 160 = 10 + 150.
      btnConfigPLCOutput.Location = new System.Drawing.Point(160, 80);
      btnConfigPLCOutput.Name = "btnConfigPLCOutput";
      btnConfigPLCOutput.Size = new System.Drawing.Size(177, 22);
      btnConfigPLCOutput.StyleController = layoutControl1;
      btnConfigPLCOutput.TabIndex = 25;
      btnConfigPLCOutput.Text = "测试";
      btnConfigPLCOutput.Click += new EventHandler(btnConfigPLCOutput_Click);
      // The default "1000" satisfies the timeout mask below.
      txtPLCTimeOut.EditValue = "1000";
      txtPLCTimeOut.Location = new System.Drawing.Point(209, 42);
      txtPLCTimeOut.Name = "txtPLCTimeOut";
      txtPLCTimeOut.Properties.AutoHeight = false;
      // This mask allows one more digit than the port mask: 2 to 7 digits with a non-zero first
      // digit, so values from 10 to 9999999.
      txtPLCTimeOut.Properties.Mask.EditMask = "[1-9][0-9]{1,6}";
      txtPLCTimeOut.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
      txtPLCTimeOut.Size = new System.Drawing.Size(276, 26);
      txtPLCTimeOut.StyleController = layoutControl1;
      txtPLCTimeOut.TabIndex = 26;
      cmbPLCBrand.Location = new System.Drawing.Point(209, 12);
      cmbPLCBrand.Name = "cmbPLCBrand";
      cmbPLCBrand.Properties.AutoHeight = false;
      cmbPLCBrand.Properties.Buttons.AddRange(new EditorButton[1]
      {
        new EditorButton(ButtonPredefines.Combo)
      });
      // Like the lighting brand, the PLC brand can only be chosen from the list.
      cmbPLCBrand.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
      cmbPLCBrand.Size = new System.Drawing.Size(276, 26);
      cmbPLCBrand.StyleController = layoutControl1;
      cmbPLCBrand.TabIndex = 21;
      // This root is borderless and indented like the other tab roots.
      layoutControlGroup6.CustomizationFormText = "layoutControlGroup6";
      layoutControlGroup6.EnableIndentsWithoutBorders = DefaultBoolean.True;
      layoutControlGroup6.GroupBordersVisible = false;
      // The three items stack the brand at 0, the timeout at 30 and the button row at 60.
      layoutControlGroup6.Items.AddRange(new BaseLayoutItem[3]
      {
        layoutControlItem29,
        layoutControlItem28,
        layoutControlItem30
      });
      layoutControlGroup6.Name = "layoutControlGroup6";
      layoutControlGroup6.OptionsItemText.TextAlignMode = TextAlignModeGroup.AlignLocal;
      layoutControlGroup6.OptionsItemText.TextToControlDistance = 5;
      layoutControlGroup6.Size = new System.Drawing.Size(497, 544);
      layoutControlGroup6.TextVisible = false;
      // The timeout row's label gives the unit as milliseconds.
      layoutControlItem29.Control = txtPLCTimeOut;
      layoutControlItem29.CustomizationFormText = "超时(ms)";
      layoutControlItem29.Location = new System.Drawing.Point(0, 30);
      layoutControlItem29.MaxSize = new System.Drawing.Size(0, 30);
      layoutControlItem29.MinSize = new System.Drawing.Size(179, 30);
      layoutControlItem29.Name = "layoutControlItem29";
      layoutControlItem29.Size = new System.Drawing.Size(477, 30);
      layoutControlItem29.SizeConstraintsType = SizeConstraintsType.Custom;
      layoutControlItem29.Text = "超时(ms)";
      layoutControlItem29.TextSize = new System.Drawing.Size(192, 20);
      // The brand row sits at the top, at 0, with the timeout row below it at 30.
      layoutControlItem28.Control = cmbPLCBrand;
      layoutControlItem28.CustomizationFormText = "品牌";
      layoutControlItem28.Location = new System.Drawing.Point(0, 0);
      layoutControlItem28.MaxSize = new System.Drawing.Size(0, 30);
      layoutControlItem28.MinSize = new System.Drawing.Size(179, 30);
      layoutControlItem28.Name = "layoutControlItem28";
      layoutControlItem28.Size = new System.Drawing.Size(477, 30);
      layoutControlItem28.SizeConstraintsType = SizeConstraintsType.Custom;
      layoutControlItem28.Text = "品牌型号";
      layoutControlItem28.TextSize = new System.Drawing.Size(192, 20);
      layoutControlItem30.Control = btnConfigPLCOutput;
      layoutControlItem30.CustomizationFormText = "layoutControlItem30";
      layoutControlItem30.Location = new System.Drawing.Point(0, 60);
      layoutControlItem30.Name = "layoutControlItem30";
      layoutControlItem30.Padding = new DevExpress.XtraLayout.Utils.Padding(150, 150, 10, 10);
      // The button row's height, 464 = 524 − 60, fills the page below the two editor rows; the
      // other tabs use an empty space item for this instead.
      layoutControlItem30.Size = new System.Drawing.Size(477, 464);
      layoutControlItem30.TextSize = new System.Drawing.Size(0, 0);
      layoutControlItem30.TextVisible = false;
      // The COM tab page lays out port, baud rate, parity, data bits, stop bits, end characters,
      // test data and a test button, from top to bottom.
      tbpComSetting.Controls.Add(layoutControl2);
      tbpComSetting.Name = "tbpComSetting";
      tbpComSetting.Size = new System.Drawing.Size(497, 544);
      tbpComSetting.Text = "COM配置";
      layoutControl2.AllowCustomization = false;
      // Eight controls are placed in layoutControl2; the rows that refer to them are configured
      // further down.
      layoutControl2.Controls.Add(txtCOMEndChars);
      layoutControl2.Controls.Add(txtComData);
      layoutControl2.Controls.Add(btnComTest);
      layoutControl2.Controls.Add(cmbComControllerStopBits);
      layoutControl2.Controls.Add(cmbComControllerDataBits);
      layoutControl2.Controls.Add(cmbComControllerParity);
      layoutControl2.Controls.Add(cmbComControllerBaudRate);
      layoutControl2.Controls.Add(cmbComControllerPort);
      // As on the other tabs, the layout control fills the tab page.
      layoutControl2.Dock = DockStyle.Fill;
      layoutControl2.Location = new System.Drawing.Point(0, 0);
      layoutControl2.Name = "layoutControl2";
      layoutControl2.Root = layoutControlGroup7;
      layoutControl2.Size = new System.Drawing.Size(497, 544);
      layoutControl2.TabIndex = 0;
      layoutControl2.Text = "layoutControl2";
      // The end-character editor sits at y 162 = 150 + 12. Its tooltip asks for hex such as 0x0D,
      // a form ParseEndChars accepts because it strips "0x" prefixes and spaces.
      txtCOMEndChars.Location = new System.Drawing.Point(209, 162);
      txtCOMEndChars.Name = "txtCOMEndChars";
      txtCOMEndChars.Properties.AutoHeight = false;
      txtCOMEndChars.Size = new System.Drawing.Size(276, 26);
      txtCOMEndChars.StyleController = layoutControl2;
      txtCOMEndChars.TabIndex = 13;
      txtCOMEndChars.ToolTip = "使用16进制表示，如0x0D表示回车";
      // The test-data editor sits below the end characters, at y 192 = 180 + 12.
      txtComData.Location = new System.Drawing.Point(209, 192);
      txtComData.Name = "txtComData";
      txtComData.Properties.AutoHeight = false;
      txtComData.Size = new System.Drawing.Size(276, 26);
      txtComData.StyleController = layoutControl2;
      txtComData.TabIndex = 12;
      // The test button sits at (160, 230): item44's y of 210 plus 10 pixels of indent and 10 of
      // padding, with x = 10 + 150.
      btnComTest.Location = new System.Drawing.Point(160, 230);
      btnComTest.Name = "btnComTest";
      btnComTest.Size = new System.Drawing.Size(177, 22);
      btnComTest.StyleController = layoutControl2;
      btnComTest.TabIndex = 11;
      btnComTest.Text = "测试";
      btnComTest.Click += new EventHandler(btnComTest_Click);
      cmbComControllerStopBits.EditValue = "无";
      cmbComControllerStopBits.Location = new System.Drawing.Point(209, 132);
      cmbComControllerStopBits.Name = "cmbComControllerStopBits";
      cmbComControllerStopBits.Properties.AutoHeight = false;
      cmbComControllerStopBits.Properties.Buttons.AddRange(new EditorButton[1]
      {
        new EditorButton(ButtonPredefines.Combo)
      });
      // The three stop-bit choices follow the order of the StopBits values One, Two and
      // OnePointFive.
      cmbComControllerStopBits.Properties.Items.AddRange(new object[3]
      {
        "1",
        "2",
        "1.5"
      });
      // Only a listed stop-bit value can be chosen.
      cmbComControllerStopBits.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
      cmbComControllerStopBits.Size = new System.Drawing.Size(276, 26);
      cmbComControllerStopBits.StyleController = layoutControl2;
      cmbComControllerStopBits.TabIndex = 10;
      // Data bits run from 5 to 8, the range SerialPort accepts, with 8 preselected.
      cmbComControllerDataBits.EditValue = "8";
      cmbComControllerDataBits.Location = new System.Drawing.Point(209, 102);
      cmbComControllerDataBits.Name = "cmbComControllerDataBits";
      cmbComControllerDataBits.Properties.AutoHeight = false;
      cmbComControllerDataBits.Properties.Buttons.AddRange(new EditorButton[1]
      {
        new EditorButton(ButtonPredefines.Combo)
      });
      cmbComControllerDataBits.Properties.Items.AddRange(new object[4]
      {
        "5",
        "6",
        "7",
        "8"
      });
      cmbComControllerDataBits.Size = new System.Drawing.Size(276, 26);
      cmbComControllerDataBits.StyleController = layoutControl2;
      cmbComControllerDataBits.TabIndex = 9;
      cmbComControllerParity.EditValue = "无";
      cmbComControllerParity.Location = new System.Drawing.Point(209, 72);
      cmbComControllerParity.Name = "cmbComControllerParity";
      cmbComControllerParity.Properties.AutoHeight = false;
      cmbComControllerParity.Properties.Buttons.AddRange(new EditorButton[1]
      {
        new EditorButton(ButtonPredefines.Combo)
      });
      // The five parity choices follow the Parity enum order None, Odd, Even, Mark, Space (0 to
      // 4), with "无" preselected.
      cmbComControllerParity.Properties.Items.AddRange(new object[5]
      {
        "无",
        "奇校验",
        "偶校验",
        "Mark校验",
        "空格校验"
      });
      cmbComControllerParity.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
      cmbComControllerParity.Size = new System.Drawing.Size(276, 26);
      cmbComControllerParity.StyleController = layoutControl2;
      cmbComControllerParity.TabIndex = 8;
      // The baud rate starts at 9600, the first of the five listed rates.
      cmbComControllerBaudRate.EditValue = "9600";
      cmbComControllerBaudRate.Location = new System.Drawing.Point(209, 42);
      cmbComControllerBaudRate.Name = "cmbComControllerBaudRate";
      cmbComControllerBaudRate.Properties.AutoHeight = false;
      cmbComControllerBaudRate.Properties.Buttons.AddRange(new EditorButton[1]
      {
        new EditorButton(ButtonPredefines.Combo)
      });
      cmbComControllerBaudRate.Properties.Items.AddRange(new object[5]
      {
        "9600",
        "19200",
        "38400",
        "57600",
        "115200"
      });
      cmbComControllerBaudRate.Size = new System.Drawing.Size(276, 26);
      cmbComControllerBaudRate.StyleController = layoutControl2;
      cmbComControllerBaudRate.TabIndex = 7;
      cmbComControllerPort.Location = new System.Drawing.Point(209, 12);
      cmbComControllerPort.Name = "cmbComControllerPort";
      cmbComControllerPort.Properties.AutoHeight = false;
      cmbComControllerPort.Properties.Buttons.AddRange(new EditorButton[1]
      {
        new EditorButton(ButtonPredefines.Combo)
      });
      // The port can only be picked from the drop-down list.
      cmbComControllerPort.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
      cmbComControllerPort.Size = new System.Drawing.Size(276, 26);
      cmbComControllerPort.StyleController = layoutControl2;
      cmbComControllerPort.TabIndex = 5;
      // Unlike the other roots, this one does not set AlignLocal. Instead, each COM row uses
      // CustomSize with a 192-pixel label and a 5-pixel gap, which puts every editor at the same x
      // of 209.
      layoutControlGroup7.CustomizationFormText = "layoutControlGroup7";
      layoutControlGroup7.EnableIndentsWithoutBorders = DefaultBoolean.True;
      layoutControlGroup7.GroupBordersVisible = false;
      // There are nine items: seven editor rows, the test button row and an empty space.
      layoutControlGroup7.Items.AddRange(new BaseLayoutItem[9]
      {
        layoutControlItem39,
        layoutControlItem38,
        layoutControlItem41,
        layoutControlItem42,
        layoutControlItem43,
        layoutControlItem44,
        emptySpaceItem7,
        layoutControlItem40,
        layoutControlItem45
      });
      layoutControlGroup7.Name = "layoutControlGroup7";
      layoutControlGroup7.Size = new System.Drawing.Size(497, 544);
      layoutControlGroup7.TextVisible = false;
      layoutControlItem39.Control = cmbComControllerPort;
      layoutControlItem39.CustomizationFormText = "layoutControlItem39";
      layoutControlItem39.Location = new System.Drawing.Point(0, 0);
      // Every COM row is pinned to 30 pixels like the rows on the other tabs, so the rows land at
      // 0, 30, 60 and so on up to 180.
      layoutControlItem39.MaxSize = new System.Drawing.Size(0, 30);
      layoutControlItem39.MinSize = new System.Drawing.Size(169, 30);
      layoutControlItem39.Name = "layoutControlItem39";
      layoutControlItem39.Size = new System.Drawing.Size(477, 30);
      layoutControlItem39.SizeConstraintsType = SizeConstraintsType.Custom;
      layoutControlItem39.Text = "COM";
      // CustomSize makes the item use its own TextSize rather than a width worked out from its
      // neighbours' labels.
      layoutControlItem39.TextAlignMode = TextAlignModeItem.CustomSize;
      layoutControlItem39.TextSize = new System.Drawing.Size(192, 20);
      layoutControlItem39.TextToControlDistance = 5;
      layoutControlItem38.Control = cmbComControllerBaudRate;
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
      layoutControlItem41.Control = cmbComControllerParity;
      layoutControlItem41.CustomizationFormText = "加偶校验位";
      // The parity row sits at 60, above data bits at 90 and stop bits at 120.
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
      layoutControlItem42.Control = cmbComControllerDataBits;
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
      // The stop-bits row sits at 120, directly below data bits.
      layoutControlItem43.Control = cmbComControllerStopBits;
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
      layoutControlItem44.Control = btnComTest;
      layoutControlItem44.CustomizationFormText = "layoutControlItem44";
      // The button row sits at 210, right after the test-data row that covers 180 to 210.
      layoutControlItem44.Location = new System.Drawing.Point(0, 210);
      layoutControlItem44.Name = "layoutControlItem44";
      layoutControlItem44.Padding = new DevExpress.XtraLayout.Utils.Padding(150, 150, 10, 10);
      layoutControlItem44.Size = new System.Drawing.Size(477, 42);
      layoutControlItem44.TextSize = new System.Drawing.Size(0, 0);
      layoutControlItem44.TextVisible = false;
      emptySpaceItem7.AllowHotTrack = false;
      emptySpaceItem7.CustomizationFormText = "emptySpaceItem7";
      // The empty space starts at 252 = 210 + 42, with height 272 = 524 − 252, filling the rest of
      // the page.
      emptySpaceItem7.Location = new System.Drawing.Point(0, 252);
      emptySpaceItem7.Name = "emptySpaceItem7";
      emptySpaceItem7.Size = new System.Drawing.Size(477, 272);
      emptySpaceItem7.TextSize = new System.Drawing.Size(0, 0);
      // The test-data row sits at 180, below the end-character row.
      layoutControlItem40.Control = txtComData;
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
      layoutControlItem45.Control = txtCOMEndChars;
      layoutControlItem45.CustomizationFormText = "结束符(16进制表示)";
      // The end-character row sits at 150, directly under stop bits.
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
      // The barcode-scanner tab page has its own layout control, rooted at layoutControlGroup8,
      // which receives thirteen controls.
      tbpBarCodeScanner.Controls.Add(layoutControl3);
      tbpBarCodeScanner.Name = "tbpBarCodeScanner";
      tbpBarCodeScanner.Size = new System.Drawing.Size(497, 544);
      tbpBarCodeScanner.Text = "扫码配置";
      // Runtime layout customization is turned off here too.
      layoutControl3.AllowCustomization = false;
      layoutControl3.Controls.Add(txtBarCodeTimeout);
      layoutControl3.Controls.Add(rgpBarCodeValidOrNot);
      layoutControl3.Controls.Add(txtBarCodeMaxLength);
      layoutControl3.Controls.Add(labelControl3);
      layoutControl3.Controls.Add(txtBarCodeMinLength);
      layoutControl3.Controls.Add(rgpContinueDetectionForInvalidBarCode);
      layoutControl3.Controls.Add(btnRefreshBarCodeScanners);
      layoutControl3.Controls.Add(btnScanBarCode);
      layoutControl3.Controls.Add(txtBarCode);
      layoutControl3.Controls.Add(rgpNeed2VerifyWorkpieceBarCode);
      layoutControl3.Controls.Add(cmbBarCodeScanners);
      layoutControl3.Controls.Add(rgpEnable2KeyInBarCode);
      layoutControl3.Controls.Add(rgpNeed2VerifyLotBarCode);
      layoutControl3.Dock = DockStyle.Fill;
      layoutControl3.Location = new System.Drawing.Point(0, 0);
      layoutControl3.Name = "layoutControl3";
      layoutControl3.Root = layoutControlGroup8;
      layoutControl3.Size = new System.Drawing.Size(497, 544);
      layoutControl3.TabIndex = 0;
      layoutControl3.Text = "layoutControl3";
      // The default "3000" satisfies the same mask that the FTP port uses.
      txtBarCodeTimeout.EditValue = "3000";
      // The timeout editor sits at y 132 = 120 + 12, so its row starts at 120.
      txtBarCodeTimeout.Location = new System.Drawing.Point(209, 132);
      txtBarCodeTimeout.Name = "txtBarCodeTimeout";
      txtBarCodeTimeout.Properties.AutoHeight = false;
      txtBarCodeTimeout.Properties.Mask.EditMask = "[1-9][0-9]{1,5}";
      txtBarCodeTimeout.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
      txtBarCodeTimeout.Size = new System.Drawing.Size(276, 26);
      txtBarCodeTimeout.StyleController = layoutControl3;
      txtBarCodeTimeout.TabIndex = 18;
      // rgpBarCodeValidOrNot sits at x 221, twelve pixels to the right of the 209 column used by
      // the plain editor rows.
      rgpBarCodeValidOrNot.Location = new System.Drawing.Point(221, 334);
    }
  }
}
