/*
 * Lays out four settings pages of the project form with DevExpress layout controls: a lighting
 * page with controller brand, channel count, serial port and a test group for one channel's
 * brightness, then FTP, PLC and serial-port pages. Each page follows one pattern: its editors are
 * configured, hosted in a LayoutControl docked to fill the tab page, and wrapped in layout items.
 * Those items' Location and Size values tile a 523-pixel-wide column inside a 543 by 597 root
 * group. The only wiring to behaviour is a brand-change handler and four Click handlers on this
 * form. The method only assigns properties, so every control and layout item it touches must
 * already be constructed before it runs.
 */
#region snippet_Imports

using System.Drawing;
using System.Windows.Forms;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraLayout;

#endregion

namespace SysaLix.EasyVisionSystem
{
    public partial class FrmProject : DevExpress.XtraBars.Ribbon.RibbonForm
    {
        /// <summary>
        /// Builds light, FTP, PLC and COM pages; the last three start hidden.
        /// </summary>
        void LayoutLightFtpPlcComPages()
        {
            #region snippet_LayoutGeneric
            // 
            // spnLightValue
            // 
            spnLightValue.Name = "spnLightValue";
            // Turning AutoHeight off lets the editor take the 26-pixel height its 30-pixel layout
            // row leaves after 2 pixels of item padding top and bottom, instead of a height
            // derived from its font. Every editor in this method does the same, which keeps all
            // rows the same height.
            spnLightValue.Properties.AutoHeight = false;
            spnLightValue.Properties.Buttons.AddRange(new EditorButton[] {
            new EditorButton(ButtonPredefines.Combo)});
            // With IsFloatValue false and the N00 mask, the spinner holds whole numbers only, so
            // brightness is entered as an integer with no fractional part.
            spnLightValue.Properties.IsFloatValue = false;
            spnLightValue.Properties.Mask.EditMask = "N00";
            // The int[] decimal constructor reads the low, middle and high 32-bit words plus a
            // flags word, so {255,0,0,0} is the integer 255 with scale zero. Together with the
            // MinValue below, brightness is bounded to 1 through 255.
            spnLightValue.Properties.MaxValue = new decimal(new int[] {
            255,
            0,
            0,
            0});
            spnLightValue.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // Width 390 comes from the test group's 499-pixel item: 499 minus the 100-pixel label,
            // the 5-pixel text gap and 2 pixels of item padding on each side leaves 390.
            spnLightValue.Size = new Size(390, 26);
            // StyleController makes the editor take its appearance from layoutControlLighting, so
            // its look follows that layout control rather than settings on the editor itself.
            spnLightValue.StyleController = layoutControlLighting;
            // Tab indexes on the lighting page rise from brand (6) through channel count (7), port
            // (24) and test channel (25) to brightness (27), following the on-screen order from
            // top to bottom.
            spnLightValue.TabIndex = 27;
            // 
            // spnLightChannel
            // 
            spnLightChannel.EditValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // The layout control sets the bounds of the controls it hosts, so (129, 170) is only
            // the position it computes inside the bordered test group. Editing this value alone
            // does not move the editor; move its layout item instead.
            spnLightChannel.Location = new Point(129, 170);
            spnLightChannel.Name = "spnLightChannel";
            spnLightChannel.Properties.AutoHeight = false;
            spnLightChannel.Properties.Buttons.AddRange(new EditorButton[] {
            new EditorButton(ButtonPredefines.Combo)});
            spnLightChannel.Properties.IsFloatValue = false;
            spnLightChannel.Properties.Mask.EditMask = "N00";
            spnLightChannel.Properties.MaxLength = 15;
            // The test channel starts at 1 and is bounded to 1 through 64 by this MaxValue and the
            // MinValue below, using the same integer-only settings as the brightness spinner.
            spnLightChannel.Properties.MaxValue = new decimal(new int[] {
            64,
            0,
            0,
            0});
            spnLightChannel.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // The width matches the brightness spinner because both sit in 499-pixel items with
            // 100-pixel labels inside the test group.
            spnLightChannel.Size = new Size(390, 26);
            spnLightChannel.StyleController = layoutControlLighting;
            spnLightChannel.TabIndex = 25;
            // 
            // cmbLightControllerPort
            // 
            cmbLightControllerPort.EditValue = "COM1";
            // y 107 is the port item's top of 95 plus 10 pixels of root padding and 2 of item
            // padding; x 137 is 10 + 2 + the 120-pixel label + the 5-pixel gap.
            cmbLightControllerPort.Location = new Point(137, 107);
            cmbLightControllerPort.Name = "cmbLightControllerPort";
            cmbLightControllerPort.Properties.AutoHeight = false;
            cmbLightControllerPort.Properties.Buttons.AddRange(new EditorButton[] {
            new EditorButton(ButtonPredefines.Combo)});
            // The port choices are fixed to COM1 through COM4, and the default COM1 assigned above
            // is the first of them.
            cmbLightControllerPort.Properties.Items.AddRange(new object[] {
            "COM1",
            "COM2",
            "COM3",
            "COM4"});
            // DisableTextEditor makes the combo pick-only: the user can choose a listed port but
            // cannot type another name.
            cmbLightControllerPort.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
            // Editors in the lighting page's main column are 394 wide: 523 minus the 120-pixel
            // label, the 5-pixel gap and 4 pixels of item padding.
            cmbLightControllerPort.Size = new Size(394, 26);
            cmbLightControllerPort.StyleController = layoutControlLighting;
            cmbLightControllerPort.TabIndex = 24;
            // 
            // spnLightControllerChannels
            // 
            spnLightControllerChannels.EditValue = new decimal(new int[] {
            4,
            0,
            0,
            0});
            // y 77 is the channel-count item's top of 65 plus the 12 pixels of root and item
            // padding; the same offset explains the brand at 12 and the port at 107.
            spnLightControllerChannels.Location = new Point(137, 77);
            spnLightControllerChannels.Name = "spnLightControllerChannels";
            spnLightControllerChannels.Properties.AutoHeight = false;
            spnLightControllerChannels.Properties.Buttons.AddRange(new EditorButton[] {
            new EditorButton(ButtonPredefines.Combo)});
            spnLightControllerChannels.Properties.IsFloatValue = false;
            spnLightControllerChannels.Properties.Mask.EditMask = "N00";
            // The controller channel count defaults to 4 and is bounded to 1 through 128 by this
            // MaxValue and the MinValue below, again as whole numbers only.
            spnLightControllerChannels.Properties.MaxValue = new decimal(new int[] {
            128,
            0,
            0,
            0});
            spnLightControllerChannels.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            spnLightControllerChannels.Size = new Size(394, 26);
            spnLightControllerChannels.StyleController = layoutControlLighting;
            // Tab index 7 puts the channel count directly after the brand (6) when tabbing through
            // the page.
            spnLightControllerChannels.TabIndex = 7;
            // 
            // cmbLightControllerBrand
            // 
            cmbLightControllerBrand.Location = new Point(137, 12);
            cmbLightControllerBrand.Name = "cmbLightControllerBrand";
            cmbLightControllerBrand.Properties.AutoHeight = false;
            cmbLightControllerBrand.Properties.Buttons.AddRange(new EditorButton[] {
            new EditorButton(ButtonPredefines.Combo)});
            // Like the port combo, the brand combo is pick-only, so its value can only be one of
            // its list items.
            cmbLightControllerBrand.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
            cmbLightControllerBrand.Size = new Size(394, 26);
            cmbLightControllerBrand.StyleController = layoutControlLighting;
            cmbLightControllerBrand.TabIndex = 6;
            // The handler runs when the brand's edit value changes. This method assigns the brand
            // no EditValue, so nothing here raises it; only later changes do.
            cmbLightControllerBrand.EditValueChanged += CmbLightControllerBrand_EditValueChanged;
            // 
            // layoutControlGroup4
            // 
            layoutControlGroup4.CustomizationFormText = "layoutControlGroup4";
            // GroupBordersVisible false hides the root group's frame, and
            // EnableIndentsWithoutBorders keeps its 10-pixel inner padding. That padding is why
            // every editor's x and y sit 10 pixels further in than its item's Location plus its
            // own padding.
            layoutControlGroup4.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            layoutControlGroup4.GroupBordersVisible = false;
            // Where each item appears is decided by the Location and Size assigned to it below,
            // not by its position in this array.
            layoutControlGroup4.Items.AddRange(new BaseLayoutItem[] {
            emptySpaceItem4,
            layoutControlItem21,
            layoutControlItem22,
            layoutControlItemLightControllerPort,
            layoutControlGroup5,
            layoutControlItemIoBrand});
            layoutControlGroup4.Name = "layoutControlGroup4";
            // AlignLocal aligns label widths only among this group's own items. The nested test
            // group sets its own alignment and its own 100-pixel labels.
            layoutControlGroup4.OptionsItemText.TextAlignMode = TextAlignModeGroup.AlignLocal;
            layoutControlGroup4.OptionsItemText.TextToControlDistance = 5;
            // 543 by 597 matches the tab page. With 10 pixels of padding on each side, the items
            // tile a 523 by 577 area.
            layoutControlGroup4.Size = new Size(543, 597);
            layoutControlGroup4.TextVisible = false;
            // 
            // emptySpaceItem4
            // 
            emptySpaceItem4.AllowHotTrack = false;
            emptySpaceItem4.CustomizationFormText = "emptySpaceItem4";
            // The filler starts at 272, where the test group ends (125 + 147). Its height of 305
            // carries the column down to 577, the bottom of the padded area.
            emptySpaceItem4.Location = new Point(0, 272);
            emptySpaceItem4.Name = "emptySpaceItem4";
            emptySpaceItem4.Size = new Size(523, 305);
            emptySpaceItem4.TextSize = new Size(0, 0);
            // 
            // layoutControlItem21
            // 
            layoutControlItem21.Control = cmbLightControllerBrand;
            layoutControlItem21.CustomizationFormText = "品牌";
            layoutControlItem21.Location = new Point(0, 0);
            // A zero MaxSize width leaves the width unconstrained, while the 30-pixel maximum and
            // minimum heights pin the row at 30. SizeConstraintsType.Custom below is what makes
            // these MinSize and MaxSize values apply.
            layoutControlItem21.MaxSize = new Size(0, 30);
            layoutControlItem21.MinSize = new Size(109, 30);
            layoutControlItem21.Name = "layoutControlItem21";
            layoutControlItem21.Size = new Size(523, 30);
            layoutControlItem21.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            layoutControlItem21.Text = "品牌型号";
            // A 120-pixel label width is shared by every root-level item on this page. This fixes
            // the label column so all editors start at x 137.
            layoutControlItem21.TextSize = new Size(120, 20);
            // 
            // layoutControlItem22
            // 
            layoutControlItem22.Control = spnLightControllerChannels;
            layoutControlItem22.CustomizationFormText = "通道数";
            // The channel-count row starts at 65 because the IO-card item above it spans 30 to 65
            // (Location 30, height 35).
            layoutControlItem22.Location = new Point(0, 65);
            layoutControlItem22.MaxSize = new Size(0, 30);
            layoutControlItem22.MinSize = new Size(179, 30);
            layoutControlItem22.Name = "layoutControlItem22";
            layoutControlItem22.Size = new Size(523, 30);
            layoutControlItem22.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            layoutControlItem22.Text = "通道数";
            layoutControlItem22.TextSize = new Size(120, 20);
            // 
            // layoutControlItemLightControllerPort
            // 
            layoutControlItemLightControllerPort.Control = cmbLightControllerPort;
            layoutControlItemLightControllerPort.CustomizationFormText = "端口";
            // The port row sits at 95, directly below the 30-pixel channel-count row (65 + 30).
            layoutControlItemLightControllerPort.Location = new Point(0, 95);
            layoutControlItemLightControllerPort.MaxSize = new Size(0, 30);
            layoutControlItemLightControllerPort.MinSize = new Size(179, 30);
            layoutControlItemLightControllerPort.Name = "layoutControlItemLightControllerPort";
            layoutControlItemLightControllerPort.Size = new Size(523, 30);
            layoutControlItemLightControllerPort.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            layoutControlItemLightControllerPort.Text = "端口";
            layoutControlItemLightControllerPort.TextSize = new Size(120, 20);
            // 
            // layoutControlGroup5
            // 
            layoutControlGroup5.CustomizationFormText = "测试";
            // The test group nests the channel and brightness spinners above the open and close
            // buttons. Unlike the root group, it keeps its border and shows the caption set on its
            // Text.
            layoutControlGroup5.Items.AddRange(new BaseLayoutItem[] {
            layoutControlItem23,
            layoutControlItem26,
            layoutControlItem24,
            layoutControlItem27});
            // Its top at 125 follows the port row (95 + 30). Its 147-pixel height holds two
            // 30-pixel rows and one 42-pixel button row, 102 pixels in all, and the caption and
            // border take the remainder.
            layoutControlGroup5.Location = new Point(0, 125);
            layoutControlGroup5.Name = "layoutControlGroup5";
            layoutControlGroup5.OptionsItemText.TextAlignMode = TextAlignModeGroup.AlignLocal;
            layoutControlGroup5.OptionsItemText.TextToControlDistance = 5;
            layoutControlGroup5.Size = new Size(523, 147);
            layoutControlGroup5.Text = "测试";
            // 
            // layoutControlItem23
            // 
            layoutControlItem23.Control = spnLightChannel;
            layoutControlItem23.CustomizationFormText = "端口";
            layoutControlItem23.Location = new Point(0, 0);
            layoutControlItem23.MaxSize = new Size(0, 30);
            layoutControlItem23.MinSize = new Size(159, 30);
            layoutControlItem23.Name = "layoutControlItem23";
            // Items inside the bordered group are 499 wide, 24 less than the root column, because
            // the group's border and padding take that much.
            layoutControlItem23.Size = new Size(499, 30);
            layoutControlItem23.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            layoutControlItem23.Text = "通道";
            // Labels in the test group use a 100-pixel width instead of the 120 used at root
            // level, which is why these spinners are 390 wide rather than 394.
            layoutControlItem23.TextSize = new Size(100, 20);
            // 
            // layoutControlItem26
            // 
            layoutControlItem26.Control = spnLightValue;
            layoutControlItem26.CustomizationFormText = "亮度";
            // The brightness row sits at 30, directly below the 30-pixel test-channel row.
            layoutControlItem26.Location = new Point(0, 30);
            layoutControlItem26.MaxSize = new Size(0, 30);
            layoutControlItem26.MinSize = new Size(159, 30);
            layoutControlItem26.Name = "layoutControlItem26";
            layoutControlItem26.Size = new Size(499, 30);
            layoutControlItem26.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            layoutControlItem26.Text = "亮度";
            layoutControlItem26.TextSize = new Size(100, 20);
            // 
            // layoutControlItem24
            // 
            layoutControlItem24.Control = btnLightOpen;
            layoutControlItem24.CustomizationFormText = "layoutControlItem24";
            layoutControlItem24.Location = new Point(0, 60);
            layoutControlItem24.Name = "layoutControlItem24";
            // Padding of 40 left and right and 10 top and bottom shrinks the open button inside
            // its 249 by 42 cell. 42 minus 20 leaves the 22-pixel button height shared by the
            // page's other buttons.
            layoutControlItem24.Padding = new DevExpress.XtraLayout.Utils.Padding(40, 40, 10, 10);
            layoutControlItem24.Size = new Size(249, 42);
            layoutControlItem24.TextSize = new Size(0, 0);
            layoutControlItem24.TextVisible = false;
            // 
            // layoutControlItem27
            // 
            layoutControlItem27.Control = bntLightClose;
            layoutControlItem27.CustomizationFormText = "layoutControlItem27";
            // The close button's cell starts at 249, where the open button's cell ends. Its width
            // of 250 completes the row at the group's 499 pixels.
            layoutControlItem27.Location = new Point(249, 60);
            layoutControlItem27.Name = "layoutControlItem27";
            layoutControlItem27.Padding = new DevExpress.XtraLayout.Utils.Padding(40, 40, 10, 10);
            layoutControlItem27.Size = new Size(250, 42);
            layoutControlItem27.TextSize = new Size(0, 0);
            layoutControlItem27.TextVisible = false;
            // 
            // layoutControlItemIoBrand
            // 
            layoutControlItemIoBrand.Control = cmbIOBrand;
            // The IO-card row is 35 high with no MaxSize, unlike the 30-pixel rows around it, and
            // its 30-to-65 span sets where the channel-count row begins.
            layoutControlItemIoBrand.CustomizationFormText = "IO卡型号";
            layoutControlItemIoBrand.Location = new Point(0, 30);
            layoutControlItemIoBrand.MinSize = new Size(159, 30);
            layoutControlItemIoBrand.Name = "layoutControlItemIoBrand";
            layoutControlItemIoBrand.Size = new Size(523, 35);
            layoutControlItemIoBrand.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            layoutControlItemIoBrand.Text = "IO卡型号";
            layoutControlItemIoBrand.TextSize = new Size(120, 20);
            // LayoutVisibility.Never keeps the IO-card row out of the displayed layout, so
            // cmbIOBrand is not shown to the user on this page.
            layoutControlItemIoBrand.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            #endregion

            #region snippet_LayoutFTP
            // 
            // xtraTabPageSetting3
            // 
            xtraTabPageSetting3.Controls.Add(layoutControlFTP);
            xtraTabPageSetting3.Name = "xtraTabPageSetting3";
            // Hiding the page only removes its tab; the FTP editors are still created and keep any
            // values assigned to them while the page is hidden.
            xtraTabPageSetting3.PageVisible = false;
            xtraTabPageSetting3.Size = new Size(543, 597);
            xtraTabPageSetting3.Text = "FTP配置";
            // 
            // layoutControlFTP
            // 
            layoutControlFTP.AllowCustomization = false;
            layoutControlFTP.Controls.Add(btnFTPTest);
            layoutControlFTP.Controls.Add(txtDir);
            layoutControlFTP.Controls.Add(txtPwd);
            layoutControlFTP.Controls.Add(txtUserName);
            layoutControlFTP.Controls.Add(txtPort);
            layoutControlFTP.Controls.Add(txtHost);
            // Dock Fill makes the layout control cover the whole tab page, the same 543 by 597
            // given to its Root group.
            layoutControlFTP.Dock = DockStyle.Fill;
            layoutControlFTP.Location = new Point(0, 0);
            layoutControlFTP.Name = "layoutControlFTP";
            layoutControlFTP.Root = layoutControlGroup3;
            layoutControlFTP.Size = new Size(543, 597);
            layoutControlFTP.TabIndex = 0;
            layoutControlFTP.Text = "layoutControl3";
            // 
            // btnFTPTest
            // 
            btnFTPTest.DialogResult = DialogResult.Cancel;
            // (160, 171) follows from the button's item: x is 10 of root padding plus 150 of item
            // padding, and y is the item top of 151 plus 10 plus 10.
            btnFTPTest.Location = new Point(160, 171);
            btnFTPTest.Name = "btnFTPTest";
            // Width 223 is the 523-pixel cell minus 150 pixels of padding on each side.
            btnFTPTest.Size = new Size(223, 22);
            btnFTPTest.StyleController = layoutControlFTP;
            btnFTPTest.TabIndex = 9;
            btnFTPTest.Text = "测试";
            // Clicking the button runs btnFTPTest_Click. It is the only event wired on this page;
            // the text boxes get no handlers in this method.
            btnFTPTest.Click += btnFTPTest_Click;
            // 
            // txtDir
            // 
            txtDir.Location = new Point(137, 133);
            txtDir.Name = "txtDir";
            txtDir.Properties.AutoHeight = false;
            txtDir.Size = new Size(394, 26);
            txtDir.StyleController = layoutControlFTP;
            txtDir.TabIndex = 8;
            // 
            // txtPwd
            // 
            txtPwd.Location = new Point(137, 103);
            txtPwd.Name = "txtPwd";
            txtPwd.Properties.AutoHeight = false;
            // Both PasswordChar and UseSystemPasswordChar are set, so the typed password's
            // characters are masked on screen.
            txtPwd.Properties.PasswordChar = '*';
            txtPwd.Properties.UseSystemPasswordChar = true;
            txtPwd.Size = new Size(394, 26);
            txtPwd.StyleController = layoutControlFTP;
            txtPwd.TabIndex = 7;
            // 
            // txtUserName
            // 
            txtUserName.Location = new Point(137, 73);
            txtUserName.Name = "txtUserName";
            txtUserName.Properties.AutoHeight = false;
            txtUserName.Size = new Size(394, 26);
            txtUserName.StyleController = layoutControlFTP;
            // FTP tab indexes run from 4 for the host to 9 for the button, matching the
            // top-to-bottom order of the rows.
            txtUserName.TabIndex = 6;
            // 
            // txtPort
            // 
            txtPort.Location = new Point(137, 43);
            txtPort.Name = "txtPort";
            txtPort.Properties.AutoHeight = false;
            // The regex mask needs a non-zero digit followed by one to five more digits, so a
            // complete value has 2 to 6 digits. For example, 21 or 2121 match, while a lone 8 or
            // anything starting with 0 does not.
            txtPort.Properties.Mask.EditMask = @"[1-9][0-9]{1,5}";
            txtPort.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            txtPort.Size = new Size(394, 26);
            txtPort.StyleController = layoutControlFTP;
            txtPort.TabIndex = 5;
            // 
            // txtHost
            // 
            txtHost.Location = new Point(137, 12);
            txtHost.Name = "txtHost";
            txtHost.Properties.AutoHeight = false;
            // The host box is 27 high, one more than its neighbours, because its item is 31 high
            // rather than 30 and has no MaxSize.
            txtHost.Size = new Size(394, 27);
            txtHost.StyleController = layoutControlFTP;
            txtHost.TabIndex = 4;
            // 
            // layoutControlGroup3
            // 
            layoutControlGroup3.CustomizationFormText = "layoutControlGroup3";
            layoutControlGroup3.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            layoutControlGroup3.GroupBordersVisible = false;
            layoutControlGroup3.Items.AddRange(new BaseLayoutItem[] {
            layoutControlItem14,
            layoutControlItem16,
            emptySpaceItem3,
            layoutControlItem17,
            layoutControlItem18,
            layoutControlItem19,
            layoutControlItem25});
            layoutControlGroup3.Name = "layoutControlGroup3";
            layoutControlGroup3.OptionsItemText.TextAlignMode = TextAlignModeGroup.AlignLocal;
            layoutControlGroup3.OptionsItemText.TextToControlDistance = 5;
            layoutControlGroup3.Size = new Size(543, 597);
            layoutControlGroup3.TextVisible = false;
            // 
            // layoutControlItem14
            // 
            layoutControlItem14.Control = txtHost;
            layoutControlItem14.CustomizationFormText = "主机";
            layoutControlItem14.Location = new Point(0, 0);
            // MinSize height 24 with no MaxSize lets the host row grow; it is 31 here. That is why
            // the port row starts at 31 and each following row adds 30 (61, 91, 121).
            layoutControlItem14.MinSize = new Size(179, 24);
            layoutControlItem14.Name = "layoutControlItem14";
            layoutControlItem14.Size = new Size(523, 31);
            layoutControlItem14.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            layoutControlItem14.Text = "主机";
            layoutControlItem14.TextSize = new Size(120, 20);
            // 
            // layoutControlItem16
            // 
            layoutControlItem16.Control = txtPort;
            layoutControlItem16.CustomizationFormText = "端口";
            layoutControlItem16.Location = new Point(0, 31);
            layoutControlItem16.MaxSize = new Size(0, 30);
            layoutControlItem16.MinSize = new Size(179, 30);
            layoutControlItem16.Name = "layoutControlItem16";
            layoutControlItem16.Size = new Size(523, 30);
            layoutControlItem16.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            layoutControlItem16.Text = "端口";
            layoutControlItem16.TextSize = new Size(120, 20);
            // 
            // emptySpaceItem3
            // 
            emptySpaceItem3.AllowHotTrack = false;
            emptySpaceItem3.CustomizationFormText = "emptySpaceItem3";
            // The filler starts at 193, where the button row ends (151 + 42). Its height of 384
            // carries the column to 577.
            emptySpaceItem3.Location = new Point(0, 193);
            emptySpaceItem3.Name = "emptySpaceItem3";
            emptySpaceItem3.Size = new Size(523, 384);
            emptySpaceItem3.TextSize = new Size(0, 0);
            // 
            // layoutControlItem17
            // 
            layoutControlItem17.Control = txtUserName;
            layoutControlItem17.CustomizationFormText = "用户名";
            layoutControlItem17.Location = new Point(0, 61);
            layoutControlItem17.MaxSize = new Size(0, 30);
            layoutControlItem17.MinSize = new Size(179, 30);
            layoutControlItem17.Name = "layoutControlItem17";
            layoutControlItem17.Size = new Size(523, 30);
            layoutControlItem17.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            layoutControlItem17.Text = "用户名";
            layoutControlItem17.TextSize = new Size(120, 20);
            // 
            // layoutControlItem18
            // 
            layoutControlItem18.Control = txtPwd;
            layoutControlItem18.CustomizationFormText = "密码";
            layoutControlItem18.Location = new Point(0, 91);
            layoutControlItem18.MaxSize = new Size(0, 30);
            layoutControlItem18.MinSize = new Size(179, 30);
            layoutControlItem18.Name = "layoutControlItem18";
            layoutControlItem18.Size = new Size(523, 30);
            layoutControlItem18.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            layoutControlItem18.Text = "密码";
            layoutControlItem18.TextSize = new Size(120, 20);
            // 
            // layoutControlItem19
            // 
            layoutControlItem19.Control = txtDir;
            layoutControlItem19.CustomizationFormText = "工作目录";
            layoutControlItem19.Location = new Point(0, 121);
            layoutControlItem19.MaxSize = new Size(0, 30);
            layoutControlItem19.MinSize = new Size(179, 30);
            layoutControlItem19.Name = "layoutControlItem19";
            layoutControlItem19.Size = new Size(523, 30);
            layoutControlItem19.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            layoutControlItem19.Text = "工作目录";
            layoutControlItem19.TextSize = new Size(120, 20);
            // 
            // layoutControlItem25
            // 
            layoutControlItem25.Control = btnFTPTest;
            layoutControlItem25.CustomizationFormText = "layoutControlItem25";
            layoutControlItem25.Location = new Point(0, 151);
            layoutControlItem25.Name = "layoutControlItem25";
            // Padding of 150 on each side narrows the button to 223 of the 523-pixel cell and
            // centres it. The PLC and COM buttons use the same padding and so end up the same
            // width.
            layoutControlItem25.Padding = new DevExpress.XtraLayout.Utils.Padding(150, 150, 10, 10);
            layoutControlItem25.Size = new Size(523, 42);
            layoutControlItem25.TextSize = new Size(0, 0);
            layoutControlItem25.TextVisible = false;
            #endregion

            #region snippet_LayoutPLC
            // 
            // xtraTabPageSetting4
            // 
            xtraTabPageSetting4.Controls.Add(layoutControl1);
            xtraTabPageSetting4.Name = "xtraTabPageSetting4";
            // Like the FTP page, the PLC page's controls exist and keep their values even while
            // its tab is hidden.
            xtraTabPageSetting4.PageVisible = false;
            xtraTabPageSetting4.Size = new Size(543, 597);
            xtraTabPageSetting4.Text = "PLC配置";
            // 
            // layoutControl1
            // 
            layoutControl1.AllowCustomization = false;
            // The PLC layout hosts only three controls: the brand combo, the timeout box and the
            // button.
            layoutControl1.Controls.Add(btnConfigPLCOutput);
            layoutControl1.Controls.Add(txtPLCTimeOut);
            layoutControl1.Controls.Add(cmbPLCBrand);
            layoutControl1.Dock = DockStyle.Fill;
            layoutControl1.Location = new Point(0, 0);
            layoutControl1.Name = "layoutControl1";
            layoutControl1.Root = layoutControlGroup6;
            layoutControl1.Size = new Size(543, 597);
            layoutControl1.TabIndex = 0;
            layoutControl1.Text = "layoutControl1";
            // 
            // btnConfigPLCOutput
            // 
            btnConfigPLCOutput.DialogResult = DialogResult.Cancel;
            // y 80 is the cell top of 60 plus 10 of root padding and 10 of item padding. This
            // places the button at the top of its tall cell rather than in its middle.
            btnConfigPLCOutput.Location = new Point(160, 80);
            btnConfigPLCOutput.Name = "btnConfigPLCOutput";
            btnConfigPLCOutput.Size = new Size(223, 22);
            btnConfigPLCOutput.StyleController = layoutControl1;
            btnConfigPLCOutput.TabIndex = 25;
            btnConfigPLCOutput.Text = "测试";
            // Clicking this button runs btnConfigPLCOutput_Click, the only handler wired on the
            // PLC page.
            btnConfigPLCOutput.Click += btnConfigPLCOutput_Click;
            // 
            // txtPLCTimeOut
            // 
            txtPLCTimeOut.EditValue = "1000";
            txtPLCTimeOut.Location = new Point(137, 42);
            txtPLCTimeOut.Name = "txtPLCTimeOut";
            txtPLCTimeOut.Properties.AutoHeight = false;
            // The timeout mask needs a non-zero digit followed by one to six digits, 2 to 7 digits
            // in all. The default 1000 (a 1 then three zeros) is a complete match, and 9999999 is
            // the largest value it can hold. The item label gives the unit as milliseconds.
            txtPLCTimeOut.Properties.Mask.EditMask = @"[1-9][0-9]{1,6}";
            txtPLCTimeOut.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            txtPLCTimeOut.Size = new Size(394, 26);
            txtPLCTimeOut.StyleController = layoutControl1;
            txtPLCTimeOut.TabIndex = 26;
            // 
            // cmbPLCBrand
            // 
            cmbPLCBrand.Location = new Point(137, 12);
            cmbPLCBrand.Name = "cmbPLCBrand";
            cmbPLCBrand.Properties.AutoHeight = false;
            cmbPLCBrand.Properties.Buttons.AddRange(new EditorButton[] {
            new EditorButton(ButtonPredefines.Combo)});
            // PLC brand is pick-only, like the lighting brand, so only listed values can be
            // chosen.
            cmbPLCBrand.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
            cmbPLCBrand.Size = new Size(394, 26);
            cmbPLCBrand.StyleController = layoutControl1;
            cmbPLCBrand.TabIndex = 21;
            // 
            // layoutControlGroup6
            // 
            layoutControlGroup6.CustomizationFormText = "layoutControlGroup6";
            layoutControlGroup6.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            layoutControlGroup6.GroupBordersVisible = false;
            // Rows are stacked as brand at 0, timeout at 30, and the button cell at 60.
            layoutControlGroup6.Items.AddRange(new BaseLayoutItem[] {
            layoutControlItem29,
            layoutControlItem28,
            layoutControlItem30});
            layoutControlGroup6.Name = "layoutControlGroup6";
            layoutControlGroup6.OptionsItemText.TextAlignMode = TextAlignModeGroup.AlignLocal;
            layoutControlGroup6.OptionsItemText.TextToControlDistance = 5;
            layoutControlGroup6.Size = new Size(543, 597);
            layoutControlGroup6.TextVisible = false;
            // 
            // layoutControlItem29
            // 
            layoutControlItem29.Control = txtPLCTimeOut;
            layoutControlItem29.CustomizationFormText = "超时(ms)";
            layoutControlItem29.Location = new Point(0, 30);
            layoutControlItem29.MaxSize = new Size(0, 30);
            layoutControlItem29.MinSize = new Size(179, 30);
            layoutControlItem29.Name = "layoutControlItem29";
            layoutControlItem29.Size = new Size(523, 30);
            layoutControlItem29.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            layoutControlItem29.Text = "超时(ms)";
            layoutControlItem29.TextSize = new Size(120, 20);
            // 
            // layoutControlItem28
            // 
            layoutControlItem28.Control = cmbPLCBrand;
            layoutControlItem28.CustomizationFormText = "品牌";
            layoutControlItem28.Location = new Point(0, 0);
            layoutControlItem28.MaxSize = new Size(0, 30);
            layoutControlItem28.MinSize = new Size(179, 30);
            layoutControlItem28.Name = "layoutControlItem28";
            layoutControlItem28.Size = new Size(523, 30);
            layoutControlItem28.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            layoutControlItem28.Text = "品牌型号";
            layoutControlItem28.TextSize = new Size(120, 20);
            // 
            // layoutControlItem30
            // 
            layoutControlItem30.Control = btnConfigPLCOutput;
            layoutControlItem30.CustomizationFormText = "layoutControlItem30";
            layoutControlItem30.Location = new Point(0, 60);
            layoutControlItem30.Name = "layoutControlItem30";
            layoutControlItem30.Padding = new DevExpress.XtraLayout.Utils.Padding(150, 150, 10, 10);
            // There is no empty-space item on this page, so the button cell itself is 517 high and
            // the column still ends at 577 (60 + 517).
            layoutControlItem30.Size = new Size(523, 517);
            layoutControlItem30.TextSize = new Size(0, 0);
            layoutControlItem30.TextVisible = false;
            #endregion

            #region snippet_LayoutComController
            // 
            // tbpComSetting
            // 
            tbpComSetting.Controls.Add(layoutControl2);
            tbpComSetting.Name = "tbpComSetting";
            // As with the other hidden pages, the serial-port editors keep their values while the
            // tab is not shown.
            tbpComSetting.PageVisible = false;
            tbpComSetting.Size = new Size(543, 597);
            tbpComSetting.Text = "COM配置";
            // 
            // layoutControl2
            // 
            layoutControl2.AllowCustomization = false;
            // Eight controls are hosted: the port, baud, parity, data-bit and stop-bit combos, the
            // end-character and test-data boxes, and the button.
            layoutControl2.Controls.Add(txtCOMEndChars);
            layoutControl2.Controls.Add(txtComData);
            layoutControl2.Controls.Add(btnComTest);
            layoutControl2.Controls.Add(cmbComControllerStopBits);
            layoutControl2.Controls.Add(cmbComControllerDataBits);
            layoutControl2.Controls.Add(cmbComControllerParity);
            layoutControl2.Controls.Add(cmbComControllerBaudRate);
            layoutControl2.Controls.Add(cmbComControllerPort);
            layoutControl2.Dock = DockStyle.Fill;
            layoutControl2.Location = new Point(0, 0);
            layoutControl2.Name = "layoutControl2";
            layoutControl2.Root = layoutControlGroup7;
            layoutControl2.Size = new Size(543, 597);
            layoutControl2.TabIndex = 0;
            layoutControl2.Text = "layoutControl2";
            // 
            // txtCOMEndChars
            // 
            txtCOMEndChars.Location = new Point(137, 162);
            txtCOMEndChars.Name = "txtCOMEndChars";
            txtCOMEndChars.Properties.AutoHeight = false;
            txtCOMEndChars.Size = new Size(394, 26);
            txtCOMEndChars.StyleController = layoutControl2;
            txtCOMEndChars.TabIndex = 13;
            // The tooltip says to use hexadecimal, for example 0x0D for carriage return. The end
            // characters are therefore entered as hex text such as 0x0D rather than typed as
            // literal characters.
            txtCOMEndChars.ToolTip = "使用16进制表示，如0x0D表示回车";
            // 
            // txtComData
            // 
            txtComData.Location = new Point(137, 192);
            txtComData.Name = "txtComData";
            txtComData.Properties.AutoHeight = false;
            txtComData.Size = new Size(394, 26);
            txtComData.StyleController = layoutControl2;
            txtComData.TabIndex = 12;
            // 
            // btnComTest
            // 
            btnComTest.Location = new Point(160, 230);
            btnComTest.Name = "btnComTest";
            btnComTest.Size = new Size(223, 22);
            btnComTest.StyleController = layoutControl2;
            btnComTest.TabIndex = 11;
            btnComTest.Text = "测试";
            // Clicking this button runs btnComTest_Click, the only handler wired on the
            // serial-port page.
            btnComTest.Click += btnComTest_Click;
            // 
            // cmbComControllerStopBits
            // 
            cmbComControllerStopBits.EditValue = "无";
            cmbComControllerStopBits.Location = new Point(137, 132);
            cmbComControllerStopBits.Name = "cmbComControllerStopBits";
            cmbComControllerStopBits.Properties.AutoHeight = false;
            cmbComControllerStopBits.Properties.Buttons.AddRange(new EditorButton[] {
            new EditorButton(ButtonPredefines.Combo)});
            // Stop-bit choices are the texts 1, 2 and 1.5.
            cmbComControllerStopBits.Properties.Items.AddRange(new object[] {
            "1",
            "2",
            "1.5"});
            // The stop-bit combo is pick-only, like the parity combo.
            cmbComControllerStopBits.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
            cmbComControllerStopBits.Size = new Size(394, 26);
            cmbComControllerStopBits.StyleController = layoutControl2;
            cmbComControllerStopBits.TabIndex = 10;
            // 
            // cmbComControllerDataBits
            // 
            cmbComControllerDataBits.EditValue = "8";
            cmbComControllerDataBits.Location = new Point(137, 102);
            cmbComControllerDataBits.Name = "cmbComControllerDataBits";
            cmbComControllerDataBits.Properties.AutoHeight = false;
            cmbComControllerDataBits.Properties.Buttons.AddRange(new EditorButton[] {
            new EditorButton(ButtonPredefines.Combo)});
            // Data bits offer 5 through 8, with 8 assigned above as the default. No TextEditStyle
            // is set on this combo, so a value can also be typed, unlike the pick-only parity and
            // stop-bit combos.
            cmbComControllerDataBits.Properties.Items.AddRange(new object[] {
            "5",
            "6",
            "7",
            "8"});
            cmbComControllerDataBits.Size = new Size(394, 26);
            cmbComControllerDataBits.StyleController = layoutControl2;
            cmbComControllerDataBits.TabIndex = 9;
            // 
            // cmbComControllerParity
            // 
            cmbComControllerParity.EditValue = "无";
            cmbComControllerParity.Location = new Point(137, 72);
            cmbComControllerParity.Name = "cmbComControllerParity";
            cmbComControllerParity.Properties.AutoHeight = false;
            cmbComControllerParity.Properties.Buttons.AddRange(new EditorButton[] {
            new EditorButton(ButtonPredefines.Combo)});
            // Parity choices read none, odd, even, Mark and space. This is the same order as the
            // None, Odd, Even, Mark and Space members of System.IO.Ports.Parity, and the default 无
            // assigned above is the first, none.
            cmbComControllerParity.Properties.Items.AddRange(new object[] {
            "无",
            "奇校验",
            "偶校验",
            "Mark校验",
            "空格校验"});
            cmbComControllerParity.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
            cmbComControllerParity.Size = new Size(394, 26);
            cmbComControllerParity.StyleController = layoutControl2;
            cmbComControllerParity.TabIndex = 8;
            // 
            // cmbComControllerBaudRate
            // 
            cmbComControllerBaudRate.EditValue = "9600";
            // y 42 is the baud item's top of 30 plus 12. The rows above and below step by 30 (12,
            // 42, 72, 102, 132).
            cmbComControllerBaudRate.Location = new Point(137, 42);
            cmbComControllerBaudRate.Name = "cmbComControllerBaudRate";
            cmbComControllerBaudRate.Properties.AutoHeight = false;
            cmbComControllerBaudRate.Properties.Buttons.AddRange(new EditorButton[] {
            new EditorButton(ButtonPredefines.Combo)});
            // Baud rates list 9600 through 115200, with 9600 as the default. Like data bits, this
            // combo is not restricted to its list, so other rates can be typed.
            cmbComControllerBaudRate.Properties.Items.AddRange(new object[] {
            "9600",
            "19200",
            "38400",
            "57600",
            "115200"});
            cmbComControllerBaudRate.Size = new Size(394, 26);
            cmbComControllerBaudRate.StyleController = layoutControl2;
            cmbComControllerBaudRate.TabIndex = 7;
            // 
            // cmbComControllerPort
            // 
            cmbComControllerPort.Location = new Point(137, 12);
            cmbComControllerPort.Name = "cmbComControllerPort";
            cmbComControllerPort.Properties.AutoHeight = false;
            cmbComControllerPort.Properties.Buttons.AddRange(new EditorButton[] {
            new EditorButton(ButtonPredefines.Combo)});
            // The port combo is pick-only, so its value can only be one of its list items.
            cmbComControllerPort.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
            cmbComControllerPort.Size = new Size(394, 26);
            cmbComControllerPort.StyleController = layoutControl2;
            cmbComControllerPort.TabIndex = 5;
            // 
            // layoutControlGroup7
            // 
            layoutControlGroup7.CustomizationFormText = "layoutControlGroup7";
            layoutControlGroup7.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            layoutControlGroup7.GroupBordersVisible = false;
            layoutControlGroup7.Items.AddRange(new BaseLayoutItem[] {
            layoutControlItem39,
            layoutControlItem38,
            layoutControlItem41,
            layoutControlItem42,
            layoutControlItem43,
            layoutControlItem44,
            emptySpaceItem7,
            layoutControlItem40,
            layoutControlItem45});
            layoutControlGroup7.Name = "layoutControlGroup7";
            // This root group sets no OptionsItemText. Each item below therefore sets its own
            // label size and gap to line the labels up.
            layoutControlGroup7.Size = new Size(543, 597);
            layoutControlGroup7.TextVisible = false;
            // 
            // layoutControlItem39
            // 
            layoutControlItem39.Control = cmbComControllerPort;
            layoutControlItem39.CustomizationFormText = "layoutControlItem39";
            layoutControlItem39.Location = new Point(0, 0);
            layoutControlItem39.MaxSize = new Size(0, 30);
            layoutControlItem39.MinSize = new Size(169, 30);
            layoutControlItem39.Name = "layoutControlItem39";
            layoutControlItem39.Size = new Size(523, 30);
            layoutControlItem39.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            layoutControlItem39.Text = "COM";
            // CustomSize makes the item use its own TextSize of 120 rather than an automatically
            // computed width. With the 5-pixel gap, the combos start at x 137 like the editors on
            // the other pages.
            layoutControlItem39.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.CustomSize;
            layoutControlItem39.TextSize = new Size(120, 20);
            layoutControlItem39.TextToControlDistance = 5;
            // 
            // layoutControlItem38
            // 
            layoutControlItem38.Control = cmbComControllerBaudRate;
            layoutControlItem38.CustomizationFormText = "波特率";
            // Baud rate is the second row at 30. Parity, data bits and stop bits follow at 60, 90
            // and 120, each pinned to 30 pixels by the same size constraints.
            layoutControlItem38.Location = new Point(0, 30);
            layoutControlItem38.MaxSize = new Size(0, 30);
            layoutControlItem38.MinSize = new Size(109, 30);
            layoutControlItem38.Name = "layoutControlItem38";
            layoutControlItem38.Size = new Size(523, 30);
            layoutControlItem38.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            layoutControlItem38.Text = "波特率";
            layoutControlItem38.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.CustomSize;
            layoutControlItem38.TextSize = new Size(120, 20);
            layoutControlItem38.TextToControlDistance = 5;
            // 
            // layoutControlItem41
            // 
            layoutControlItem41.Control = cmbComControllerParity;
            layoutControlItem41.CustomizationFormText = "加偶校验位";
            layoutControlItem41.Location = new Point(0, 60);
            layoutControlItem41.MaxSize = new Size(0, 30);
            layoutControlItem41.MinSize = new Size(109, 30);
            layoutControlItem41.Name = "layoutControlItem41";
            layoutControlItem41.Size = new Size(523, 30);
            layoutControlItem41.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            layoutControlItem41.Text = "加偶校验位";
            layoutControlItem41.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.CustomSize;
            layoutControlItem41.TextSize = new Size(120, 20);
            layoutControlItem41.TextToControlDistance = 5;
            // 
            // layoutControlItem42
            // 
            layoutControlItem42.Control = cmbComControllerDataBits;
            layoutControlItem42.CustomizationFormText = "数据位";
            layoutControlItem42.Location = new Point(0, 90);
            layoutControlItem42.MaxSize = new Size(0, 30);
            layoutControlItem42.MinSize = new Size(109, 30);
            layoutControlItem42.Name = "layoutControlItem42";
            layoutControlItem42.Size = new Size(523, 30);
            layoutControlItem42.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            layoutControlItem42.Text = "数据位";
            layoutControlItem42.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.CustomSize;
            layoutControlItem42.TextSize = new Size(120, 20);
            layoutControlItem42.TextToControlDistance = 5;
            // 
            // layoutControlItem43
            // 
            layoutControlItem43.Control = cmbComControllerStopBits;
            layoutControlItem43.CustomizationFormText = "停止位 ";
            layoutControlItem43.Location = new Point(0, 120);
            layoutControlItem43.MaxSize = new Size(0, 30);
            layoutControlItem43.MinSize = new Size(109, 30);
            layoutControlItem43.Name = "layoutControlItem43";
            layoutControlItem43.Size = new Size(523, 30);
            layoutControlItem43.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            layoutControlItem43.Text = "停止位 ";
            layoutControlItem43.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.CustomSize;
            layoutControlItem43.TextSize = new Size(120, 20);
            layoutControlItem43.TextToControlDistance = 5;
            // 
            // layoutControlItem44
            // 
            layoutControlItem44.Control = btnComTest;
            layoutControlItem44.CustomizationFormText = "layoutControlItem44";
            // The button row at 210 follows the test-data row (180 + 30). It is 42 high, so the
            // filler below starts at 252.
            layoutControlItem44.Location = new Point(0, 210);
            layoutControlItem44.Name = "layoutControlItem44";
            layoutControlItem44.Padding = new DevExpress.XtraLayout.Utils.Padding(150, 150, 10, 10);
            layoutControlItem44.Size = new Size(523, 42);
            layoutControlItem44.TextSize = new Size(0, 0);
            layoutControlItem44.TextVisible = false;
            // 
            // emptySpaceItem7
            // 
            emptySpaceItem7.AllowHotTrack = false;
            emptySpaceItem7.CustomizationFormText = "emptySpaceItem7";
            // The filler runs from 252 for 325 pixels, ending at 577 like the columns on the other
            // pages.
            emptySpaceItem7.Location = new Point(0, 252);
            emptySpaceItem7.Name = "emptySpaceItem7";
            emptySpaceItem7.Size = new Size(523, 325);
            emptySpaceItem7.TextSize = new Size(0, 0);
            // 
            // layoutControlItem40
            // 
            layoutControlItem40.Control = txtComData;
            layoutControlItem40.CustomizationFormText = "测试数据";
            // The test-data row sits at 180, below the end-character row that starts at 150.
            layoutControlItem40.Location = new Point(0, 180);
            layoutControlItem40.MaxSize = new Size(0, 30);
            layoutControlItem40.MinSize = new Size(169, 30);
            layoutControlItem40.Name = "layoutControlItem40";
            layoutControlItem40.Size = new Size(523, 30);
            // Custom constraints with a 30-pixel maximum height pin this row at 30, the same as
            // the combo rows above it.
            layoutControlItem40.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            #endregion
        }
    }
}
