/*
 * Builds the barcode-scanner settings tab and the global-variables tab of FrmGlobalSetting, then
 * finishes setting up the form itself. Each control gets its defaults, input masks and the
 * layoutControl3 style controller, and is then placed into DevExpress layout items that stack in
 * 30-pixel rows. The variables grid binds three columns by field name to whatever rows it is
 * given. Handlers for scanner refresh, the scan test, adding and deleting variables, and form
 * shown/closed are wired here. The method ends with EndInit and ResumeLayout calls for controls
 * across the whole form, so it must run after every control field has been created and configured.
 */
namespace SysaLix.EasyVisionSystem
{
    public partial class FrmGlobalSetting : DevExpress.XtraBars.Ribbon.RibbonForm
    {
        /// <summary>
        /// Every field touched here must already be constructed, or the first property assignment
        /// on it throws NullReferenceException. This applies to controls of other tabs as well,
        /// because the closing EndInit block reaches them. Run it as the last setup step, so that
        /// no control has its initialization batch closed before its properties are set.
        /// </summary>
        private void SetUpScannerAndVariablesTabs()
        {
            // The resource manager reads the form's own resources, keyed by the FrmGlobalSetting
            // type. In this method it is used only to load the image stream for smallIcoList
            // further down.
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SysaLix.EasyVisionSystem.FrmGlobalSetting));
            this.rgpBarCodeValidOrNot.Name = "rgpBarCodeValidOrNot";
            // Two columns put the yes and no items side by side on one row instead of stacking
            // them.
            this.rgpBarCodeValidOrNot.Properties.Columns = 2;
            this.rgpBarCodeValidOrNot.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(true, "是"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(false, "否")});
            // This group is read-only, so it shows a value set by code and the user can't click
            // it. Unlike the other yes/no groups below, no initial EditValue is given here.
            this.rgpBarCodeValidOrNot.Properties.ReadOnly = true;
            this.rgpBarCodeValidOrNot.Size = new System.Drawing.Size(252, 26);
            this.rgpBarCodeValidOrNot.StyleController = this.layoutControl3;
            this.rgpBarCodeValidOrNot.TabIndex = 17;
            // 
            // txtBarCodeMaxLength
            // 
            this.txtBarCodeMaxLength.EditValue = "20";
            this.txtBarCodeMaxLength.Location = new System.Drawing.Point(366, 195);
            this.txtBarCodeMaxLength.Name = "txtBarCodeMaxLength";
            this.txtBarCodeMaxLength.Properties.AutoHeight = false;
            // The regex mask lets through only 1 to 99 with no leading zero. The first character
            // must be 1-9 and one more digit 0-9 is optional. For example "5", "20" and "99" pass,
            // while "0", "05" and "100" are blocked. MaxLength 2 below matches the longest string
            // the mask allows.
            this.txtBarCodeMaxLength.Properties.Mask.EditMask = "[1-9][0-9]{0,1}";
            this.txtBarCodeMaxLength.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            this.txtBarCodeMaxLength.Properties.MaxLength = 2;
            this.txtBarCodeMaxLength.Size = new System.Drawing.Size(107, 26);
            this.txtBarCodeMaxLength.StyleController = this.layoutControl3;
            this.txtBarCodeMaxLength.TabIndex = 16;
            // 
            // labelControl3
            // 
            this.labelControl3.Location = new System.Drawing.Point(24, 195);
            // MinimumSize equals Size, so the label can't shrink below 110x30 when the layout
            // tightens.
            this.labelControl3.MinimumSize = new System.Drawing.Size(110, 30);
            this.labelControl3.Name = "labelControl3";
            this.labelControl3.Size = new System.Drawing.Size(110, 30);
            this.labelControl3.StyleController = this.layoutControl3;
            this.labelControl3.TabIndex = 15;
            this.labelControl3.Text = "长度";
            // 
            // txtBarCodeMinLength
            // 
            this.txtBarCodeMinLength.EditValue = "1";
            this.txtBarCodeMinLength.Location = new System.Drawing.Point(193, 195);
            this.txtBarCodeMinLength.Name = "txtBarCodeMinLength";
            this.txtBarCodeMinLength.Properties.AutoHeight = false;
            this.txtBarCodeMinLength.Properties.Mask.EditMask = "[1-9][0-9]{0,1}";
            this.txtBarCodeMinLength.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            this.txtBarCodeMinLength.Properties.MaxLength = 2;
            this.txtBarCodeMinLength.Size = new System.Drawing.Size(110, 26);
            this.txtBarCodeMinLength.StyleController = this.layoutControl3;
            this.txtBarCodeMinLength.TabIndex = 14;
            // 
            // rgpContinueDetectionForInvalidBarCode
            // 
            this.rgpContinueDetectionForInvalidBarCode.EditValue = false;
            this.rgpContinueDetectionForInvalidBarCode.Location = new System.Drawing.Point(209, 102);
            this.rgpContinueDetectionForInvalidBarCode.Name = "rgpContinueDetectionForInvalidBarCode";
            this.rgpContinueDetectionForInvalidBarCode.Properties.Columns = 2;
            this.rgpContinueDetectionForInvalidBarCode.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(true, "是"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(false, "否")});
            this.rgpContinueDetectionForInvalidBarCode.Size = new System.Drawing.Size(276, 26);
            this.rgpContinueDetectionForInvalidBarCode.StyleController = this.layoutControl3;
            this.rgpContinueDetectionForInvalidBarCode.TabIndex = 11;
            // 
            // btnRefreshBarCodeScanners
            // 
            this.btnRefreshBarCodeScanners.Location = new System.Drawing.Point(337, 241);
            this.btnRefreshBarCodeScanners.Name = "btnRefreshBarCodeScanners";
            this.btnRefreshBarCodeScanners.Size = new System.Drawing.Size(148, 22);
            this.btnRefreshBarCodeScanners.StyleController = this.layoutControl3;
            this.btnRefreshBarCodeScanners.TabIndex = 10;
            this.btnRefreshBarCodeScanners.Text = "刷新";
            // The Click handler is attached once here. Running this method a second time would
            // attach it again, and each click would then call the handler twice.
            this.btnRefreshBarCodeScanners.Click += new System.EventHandler(this.btnRefreshBarCodeScanners_Click);
            // 
            // btnScanBarCode
            // 
            this.btnScanBarCode.AllowFocus = false;
            this.btnScanBarCode.Location = new System.Drawing.Point(160, 372);
            this.btnScanBarCode.Name = "btnScanBarCode";
            this.btnScanBarCode.Size = new System.Drawing.Size(177, 22);
            this.btnScanBarCode.StyleController = this.layoutControl3;
            this.btnScanBarCode.TabIndex = 8;
            // Tag holds the string "false" next to the "开始监听" caption. Anything that treats Tag as
            // an on/off state sees a string, not a bool, and must keep the caption and Tag in step
            // when it flips them.
            this.btnScanBarCode.Tag = "false";
            this.btnScanBarCode.Text = "开始监听";
            this.btnScanBarCode.Click += new System.EventHandler(this.btnScanBarCode_Click);
            // 
            // txtBarCode
            // 
            this.txtBarCode.Location = new System.Drawing.Point(221, 304);
            this.txtBarCode.Name = "txtBarCode";
            this.txtBarCode.Properties.AutoHeight = false;
            this.txtBarCode.Size = new System.Drawing.Size(252, 26);
            this.txtBarCode.StyleController = this.layoutControl3;
            this.txtBarCode.TabIndex = 7;
            // 
            // rgpNeed2VerifyWorkpieceBarCode
            // 
            this.rgpNeed2VerifyWorkpieceBarCode.EditValue = false;
            this.rgpNeed2VerifyWorkpieceBarCode.Location = new System.Drawing.Point(209, 72);
            this.rgpNeed2VerifyWorkpieceBarCode.Name = "rgpNeed2VerifyWorkpieceBarCode";
            this.rgpNeed2VerifyWorkpieceBarCode.Properties.Columns = 2;
            this.rgpNeed2VerifyWorkpieceBarCode.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(true, "是"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(false, "否")});
            this.rgpNeed2VerifyWorkpieceBarCode.Size = new System.Drawing.Size(276, 26);
            this.rgpNeed2VerifyWorkpieceBarCode.StyleController = this.layoutControl3;
            this.rgpNeed2VerifyWorkpieceBarCode.TabIndex = 6;
            // 
            // cmbBarCodeScanners
            // 
            this.cmbBarCodeScanners.Location = new System.Drawing.Point(137, 241);
            this.cmbBarCodeScanners.Name = "cmbBarCodeScanners";
            this.cmbBarCodeScanners.Properties.AutoHeight = false;
            this.cmbBarCodeScanners.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            // HideTextEditor stops typing in the combo box, so a value can only come from its
            // drop-down list. No items are added to that list in this method.
            this.cmbBarCodeScanners.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.cmbBarCodeScanners.Size = new System.Drawing.Size(196, 26);
            this.cmbBarCodeScanners.StyleController = this.layoutControl3;
            this.cmbBarCodeScanners.TabIndex = 5;
            // 
            // rgpEnable2KeyInBarCode
            // 
            this.rgpEnable2KeyInBarCode.EditValue = false;
            this.rgpEnable2KeyInBarCode.Location = new System.Drawing.Point(209, 12);
            this.rgpEnable2KeyInBarCode.Name = "rgpEnable2KeyInBarCode";
            this.rgpEnable2KeyInBarCode.Properties.Columns = 2;
            this.rgpEnable2KeyInBarCode.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(true, "是"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(false, "否")});
            this.rgpEnable2KeyInBarCode.Size = new System.Drawing.Size(276, 26);
            this.rgpEnable2KeyInBarCode.StyleController = this.layoutControl3;
            // TabIndex 6 is also used by rgpNeed2VerifyWorkpieceBarCode and
            // rgpNeed2VerifyLotBarCode. Among controls with equal TabIndex, tab order then falls
            // back to their order in the parent's control collection.
            this.rgpEnable2KeyInBarCode.TabIndex = 6;
            // 
            // rgpNeed2VerifyLotBarCode
            // 
            this.rgpNeed2VerifyLotBarCode.EditValue = false;
            this.rgpNeed2VerifyLotBarCode.Location = new System.Drawing.Point(209, 42);
            this.rgpNeed2VerifyLotBarCode.Name = "rgpNeed2VerifyLotBarCode";
            this.rgpNeed2VerifyLotBarCode.Properties.Columns = 2;
            this.rgpNeed2VerifyLotBarCode.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(true, "是"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(false, "否")});
            this.rgpNeed2VerifyLotBarCode.Size = new System.Drawing.Size(276, 26);
            this.rgpNeed2VerifyLotBarCode.StyleController = this.layoutControl3;
            this.rgpNeed2VerifyLotBarCode.TabIndex = 6;

            // This group is the root of the scanner tab layout. Its items stack from y = 0 down in
            // 30-pixel rows: 63 at 0, 64 at 30, 52 at 60, 56 at 90, 54 at 120, group 10 at 150 (79
            // high, to 229), 51 and 55 at 229, group 9 at 259 (147 high, to 406), and the empty
            // space at 406 (118 high, to 524). The 10-pixel margins top and bottom then give 524 +
            // 20 = 544.
            this.layoutControlGroup8.CustomizationFormText = "layoutControlGroup8";
            this.layoutControlGroup8.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.layoutControlGroup8.GroupBordersVisible = false;
            this.layoutControlGroup8.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem51,
            this.layoutControlItem52,
            this.emptySpaceItem5,
            this.layoutControlGroup9,
            this.layoutControlItem55,
            this.layoutControlItem56,
            this.layoutControlGroup10,
            this.layoutControlItem54,
            this.layoutControlItem63,
            this.layoutControlItem64});
            // The item is named "Root" rather than layoutControlGroup8, so any lookup by name must
            // use "Root".
            this.layoutControlGroup8.Name = "Root";
            this.layoutControlGroup8.Size = new System.Drawing.Size(497, 544);
            this.layoutControlGroup8.TextVisible = false;
            // 
            // layoutControlItem51
            // 
            this.layoutControlItem51.Control = this.cmbBarCodeScanners;
            this.layoutControlItem51.CustomizationFormText = "扫描枪";
            // Item 51 and item 55 share the row at y = 229. Their widths 325 + 152 add up to 477,
            // the full inner width, so the combo box and the refresh button sit side by side.
            this.layoutControlItem51.Location = new System.Drawing.Point(0, 229);
            // A MaxSize width of 0 leaves the width unlimited while capping the height at 30. The
            // cap only takes effect because SizeConstraintsType is Custom.
            this.layoutControlItem51.MaxSize = new System.Drawing.Size(0, 30);
            this.layoutControlItem51.MinSize = new System.Drawing.Size(170, 30);
            this.layoutControlItem51.Name = "layoutControlItem51";
            this.layoutControlItem51.Size = new System.Drawing.Size(325, 30);
            this.layoutControlItem51.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItem51.Text = "扫描枪";
            this.layoutControlItem51.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.CustomSize;
            // With CustomSize alignment the caption takes a fixed 120 pixels. The combo box
            // therefore starts at 12 + 120 + 5 = 137, which is the Location x given to
            // cmbBarCodeScanners above.
            this.layoutControlItem51.TextSize = new System.Drawing.Size(120, 20);
            this.layoutControlItem51.TextToControlDistance = 5;
            // 
            // layoutControlItem52
            // 
            this.layoutControlItem52.Control = this.rgpNeed2VerifyWorkpieceBarCode;
            this.layoutControlItem52.CustomizationFormText = "启用扫码";
            this.layoutControlItem52.Location = new System.Drawing.Point(0, 60);
            this.layoutControlItem52.MinSize = new System.Drawing.Size(120, 30);
            this.layoutControlItem52.Name = "layoutControlItem52";
            this.layoutControlItem52.Size = new System.Drawing.Size(477, 30);
            this.layoutControlItem52.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItem52.Text = "工件启用扫码";
            this.layoutControlItem52.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.CustomSize;
            // A 192-pixel caption column is shared by most rows, so their editors line up at x =
            // 12 + 192 + 5 = 209. That matches the Location x of the radio groups on this tab.
            this.layoutControlItem52.TextSize = new System.Drawing.Size(192, 20);
            this.layoutControlItem52.TextToControlDistance = 5;
            // 
            // emptySpaceItem5
            // 
            this.emptySpaceItem5.AllowHotTrack = false;
            this.emptySpaceItem5.CustomizationFormText = "emptySpaceItem5";
            this.emptySpaceItem5.Location = new System.Drawing.Point(0, 406);
            this.emptySpaceItem5.Name = "emptySpaceItem5";
            // The empty space fills the rest of the column below the test group, keeping the rows
            // above at their fixed 30-pixel height instead of stretching them.
            this.emptySpaceItem5.Size = new System.Drawing.Size(477, 118);
            this.emptySpaceItem5.TextSize = new System.Drawing.Size(0, 0);
            // 
            // layoutControlGroup9
            // 
            this.layoutControlGroup9.CustomizationFormText = "测试";
            // The test group holds three rows: the scan result at y 0, the read-only validity flag
            // at 30, and the listen button at 60. Its 147-pixel height fits those 30 + 30 + 42
            // pixels plus the group's caption and border.
            this.layoutControlGroup9.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem48,
            this.layoutControlItem53,
            this.layoutControlItem58});
            this.layoutControlGroup9.Location = new System.Drawing.Point(0, 259);
            this.layoutControlGroup9.Name = "layoutControlGroup9";
            this.layoutControlGroup9.Size = new System.Drawing.Size(477, 147);
            this.layoutControlGroup9.Text = "测试";
            // 
            // layoutControlItem48
            // 
            this.layoutControlItem48.Control = this.txtBarCode;
            this.layoutControlItem48.CustomizationFormText = "扫描结果";
            this.layoutControlItem48.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItem48.MaxSize = new System.Drawing.Size(0, 30);
            this.layoutControlItem48.MinSize = new System.Drawing.Size(105, 30);
            this.layoutControlItem48.Name = "layoutControlItem48";
            this.layoutControlItem48.Size = new System.Drawing.Size(453, 30);
            this.layoutControlItem48.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItem48.Text = "扫描结果";
            this.layoutControlItem48.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.CustomSize;
            // Inside the bordered group the editor starts one extra 12-pixel indent in: 12 + 12 +
            // 192 + 5 = 221, the Location x of txtBarCode.
            this.layoutControlItem48.TextSize = new System.Drawing.Size(192, 20);
            this.layoutControlItem48.TextToControlDistance = 5;
            // 
            // layoutControlItem53
            // 
            this.layoutControlItem53.Control = this.btnScanBarCode;
            this.layoutControlItem53.CustomizationFormText = "layoutControlItem53";
            this.layoutControlItem53.Location = new System.Drawing.Point(0, 60);
            this.layoutControlItem53.Name = "layoutControlItem53";
            // The padding centres the button in its row. Subtracting 138 on each side from 453
            // leaves 453 − 276 = 177 pixels of width, and subtracting 10 top and bottom from 42
            // leaves 22 pixels of height, which is exactly the button's Size. The x is 12 + 10 +
            // 138 = 160.
            this.layoutControlItem53.Padding = new DevExpress.XtraLayout.Utils.Padding(138, 138, 10, 10);
            this.layoutControlItem53.Size = new System.Drawing.Size(453, 42);
            this.layoutControlItem53.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem53.TextVisible = false;
            // 
            // layoutControlItem58
            // 
            this.layoutControlItem58.Control = this.rgpBarCodeValidOrNot;
            this.layoutControlItem58.CustomizationFormText = "条码有效";
            this.layoutControlItem58.Location = new System.Drawing.Point(0, 30);
            this.layoutControlItem58.MaxSize = new System.Drawing.Size(0, 30);
            this.layoutControlItem58.MinSize = new System.Drawing.Size(120, 30);
            this.layoutControlItem58.Name = "layoutControlItem58";
            this.layoutControlItem58.Size = new System.Drawing.Size(453, 30);
            this.layoutControlItem58.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItem58.Text = "条码有效";
            this.layoutControlItem58.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.CustomSize;
            this.layoutControlItem58.TextSize = new System.Drawing.Size(192, 20);
            this.layoutControlItem58.TextToControlDistance = 5;
            // 
            // layoutControlItem55
            // 
            this.layoutControlItem55.Control = this.btnRefreshBarCodeScanners;
            this.layoutControlItem55.CustomizationFormText = "layoutControlItem55";
            this.layoutControlItem55.Location = new System.Drawing.Point(325, 229);
            this.layoutControlItem55.Name = "layoutControlItem55";
            // The item is 152 wide around a 148-wide button, which leaves 2 pixels of default
            // padding on each side.
            this.layoutControlItem55.Size = new System.Drawing.Size(152, 30);
            this.layoutControlItem55.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem55.TextVisible = false;
            // 
            // layoutControlItem56
            // 
            this.layoutControlItem56.Control = this.rgpContinueDetectionForInvalidBarCode;
            this.layoutControlItem56.CustomizationFormText = "条码无效继续检测";
            this.layoutControlItem56.Location = new System.Drawing.Point(0, 90);
            this.layoutControlItem56.MinSize = new System.Drawing.Size(169, 30);
            this.layoutControlItem56.Name = "layoutControlItem56";
            this.layoutControlItem56.Size = new System.Drawing.Size(477, 30);
            this.layoutControlItem56.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItem56.Text = "条码无效继续检测";
            this.layoutControlItem56.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.CustomSize;
            this.layoutControlItem56.TextSize = new System.Drawing.Size(192, 20);
            this.layoutControlItem56.TextToControlDistance = 5;
            // 
            // layoutControlGroup10
            // 
            this.layoutControlGroup10.CustomizationFormText = "条码规则";
            // The three items share one row across the 453-pixel group interior: the label takes
            // 114, the minimum 169 and the maximum 170, and 114 + 169 + 170 = 453.
            this.layoutControlGroup10.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem60,
            this.layoutControlItem59,
            this.layoutControlItem57});
            this.layoutControlGroup10.Location = new System.Drawing.Point(0, 150);
            this.layoutControlGroup10.Name = "layoutControlGroup10";
            // The group is 79 high: one 34-pixel row plus 45 pixels for the group caption, border
            // and padding.
            this.layoutControlGroup10.Size = new System.Drawing.Size(477, 79);
            this.layoutControlGroup10.Text = "条码规则";
            // 
            // layoutControlItem60
            // 
            this.layoutControlItem60.Control = this.labelControl3;
            this.layoutControlItem60.CustomizationFormText = "layoutControlItem60";
            this.layoutControlItem60.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItem60.Name = "layoutControlItem60";
            this.layoutControlItem60.Size = new System.Drawing.Size(114, 34);
            this.layoutControlItem60.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem60.TextVisible = false;
            // 
            // layoutControlItem59
            // 
            this.layoutControlItem59.Control = this.txtBarCodeMinLength;
            this.layoutControlItem59.CustomizationFormText = "最小长度";
            this.layoutControlItem59.Location = new System.Drawing.Point(114, 0);
            this.layoutControlItem59.MaxSize = new System.Drawing.Size(0, 30);
            this.layoutControlItem59.MinSize = new System.Drawing.Size(100, 30);
            this.layoutControlItem59.Name = "layoutControlItem59";
            this.layoutControlItem59.Padding = new DevExpress.XtraLayout.Utils.Padding(6, 2, 2, 2);
            this.layoutControlItem59.Size = new System.Drawing.Size(169, 34);
            this.layoutControlItem59.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItem59.Text = "最小长度";
            // This item keeps the default text alignment, so its caption width comes from the text
            // itself rather than from a fixed column. The neighbouring maximum-length item instead
            // fixes its caption at 50 pixels.
            this.layoutControlItem59.TextSize = new System.Drawing.Size(48, 14);
            // 
            // layoutControlItem57
            // 
            this.layoutControlItem57.Control = this.txtBarCodeMaxLength;
            this.layoutControlItem57.CustomizationFormText = "最大长度";
            this.layoutControlItem57.Location = new System.Drawing.Point(283, 0);
            this.layoutControlItem57.MaxSize = new System.Drawing.Size(0, 30);
            this.layoutControlItem57.MinSize = new System.Drawing.Size(100, 30);
            this.layoutControlItem57.Name = "layoutControlItem57";
            this.layoutControlItem57.Padding = new DevExpress.XtraLayout.Utils.Padding(6, 2, 2, 2);
            this.layoutControlItem57.Size = new System.Drawing.Size(170, 34);
            this.layoutControlItem57.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItem57.Text = "最大长度";
            this.layoutControlItem57.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.CustomSize;
            this.layoutControlItem57.TextSize = new System.Drawing.Size(50, 20);
            this.layoutControlItem57.TextToControlDistance = 5;
            // 
            // layoutControlItem54
            // 
            this.layoutControlItem54.Control = this.txtBarCodeTimeout;
            this.layoutControlItem54.CustomizationFormText = "接收条码超时(ms)";
            this.layoutControlItem54.Location = new System.Drawing.Point(0, 120);
            this.layoutControlItem54.MaxSize = new System.Drawing.Size(0, 30);
            this.layoutControlItem54.MinSize = new System.Drawing.Size(169, 30);
            this.layoutControlItem54.Name = "layoutControlItem54";
            this.layoutControlItem54.Size = new System.Drawing.Size(477, 30);
            this.layoutControlItem54.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItem54.Text = "接收条码超时(ms)";
            this.layoutControlItem54.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.CustomSize;
            this.layoutControlItem54.TextSize = new System.Drawing.Size(192, 20);
            this.layoutControlItem54.TextToControlDistance = 5;
            // 
            // layoutControlItem63
            // 
            this.layoutControlItem63.Control = this.rgpEnable2KeyInBarCode;
            // TopLeft alignment pins the radio group to the item's upper-left corner. It doesn't
            // stretch or centre when the item is taller than the control.
            this.layoutControlItem63.ControlAlignment = System.Drawing.ContentAlignment.TopLeft;
            this.layoutControlItem63.CustomizationFormText = "扫码可以手动输入";
            this.layoutControlItem63.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItem63.MinSize = new System.Drawing.Size(105, 30);
            this.layoutControlItem63.Name = "layoutControlItem63";
            this.layoutControlItem63.Size = new System.Drawing.Size(477, 30);
            this.layoutControlItem63.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItem63.Text = "扫码可以手动输入";
            this.layoutControlItem63.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.CustomSize;
            this.layoutControlItem63.TextSize = new System.Drawing.Size(192, 16);
            this.layoutControlItem63.TextToControlDistance = 5;
            // 
            // layoutControlItem64
            // 
            this.layoutControlItem64.Control = this.rgpNeed2VerifyLotBarCode;
            this.layoutControlItem64.ControlAlignment = System.Drawing.ContentAlignment.TopLeft;
            this.layoutControlItem64.CustomizationFormText = "物料Lot启用扫码";
            this.layoutControlItem64.Location = new System.Drawing.Point(0, 30);
            this.layoutControlItem64.MinSize = new System.Drawing.Size(105, 30);
            this.layoutControlItem64.Name = "layoutControlItem64";
            this.layoutControlItem64.Size = new System.Drawing.Size(477, 30);
            this.layoutControlItem64.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItem64.Text = "物料Lot启用扫码";
            this.layoutControlItem64.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.CustomSize;
            this.layoutControlItem64.TextSize = new System.Drawing.Size(192, 16);
            this.layoutControlItem64.TextToControlDistance = 5;

            // The variables tab holds a single layout control, docked to fill so that it follows
            // the tab's 497x544 size.
            this.xtraTabPageVariables.Controls.Add(this.layoutControlVariables);
            this.xtraTabPageVariables.Name = "xtraTabPageVariables";
            this.xtraTabPageVariables.Size = new System.Drawing.Size(497, 544);
            this.xtraTabPageVariables.Text = "全局参数";
            // 
            // layoutControlVariables
            // 
            this.layoutControlVariables.AllowCustomization = false;
            this.layoutControlVariables.Controls.Add(this.xtraScrollableControlVariables);
            this.layoutControlVariables.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layoutControlVariables.Location = new System.Drawing.Point(0, 0);
            this.layoutControlVariables.Name = "layoutControlVariables";
            this.layoutControlVariables.Root = this.layoutControlGroupVariable;
            this.layoutControlVariables.Size = new System.Drawing.Size(497, 544);
            this.layoutControlVariables.TabIndex = 2;
            this.layoutControlVariables.Text = "layoutControl3";
            // 
            // xtraScrollableControlVariables
            // 
            this.xtraScrollableControlVariables.Controls.Add(this.gridGlobalVariable);
            this.xtraScrollableControlVariables.Controls.Add(this.pnlTopVariableBar);
            this.xtraScrollableControlVariables.Location = new System.Drawing.Point(24, 45);
            this.xtraScrollableControlVariables.Name = "xtraScrollableControlVariables";
            this.xtraScrollableControlVariables.Size = new System.Drawing.Size(449, 475);
            this.xtraScrollableControlVariables.TabIndex = 57;
            // 
            // gridGlobalVariable
            // 
            this.gridGlobalVariable.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridGlobalVariable.Location = new System.Drawing.Point(0, 31);
            // The grid has one view, which is both MainView and the only entry in ViewCollection.
            // Options set on gridGlobalVariableView therefore govern everything the grid shows.
            this.gridGlobalVariable.MainView = this.gridGlobalVariableView;
            this.gridGlobalVariable.Name = "gridGlobalVariable";
            // Registering both repository editors with the grid lets columns share them through
            // ColumnEdit. An editor used by a column but not listed here would not be owned by the
            // grid.
            this.gridGlobalVariable.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTxtEditor,
            this.repositoryItemCodeEditor});
            this.gridGlobalVariable.Size = new System.Drawing.Size(449, 444);
            this.gridGlobalVariable.TabIndex = 24;
            this.gridGlobalVariable.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridGlobalVariableView});
            // 
            // gridGlobalVariableView
            // 
            this.gridGlobalVariableView.ColumnPanelRowHeight = 28;
            this.gridGlobalVariableView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.ocrName,
            this.ocrCode,
            this.ocrValue});
            this.gridGlobalVariableView.GridControl = this.gridGlobalVariable;
            this.gridGlobalVariableView.Name = "gridGlobalVariableView";
            // Sorting and filtering are off, so rows keep the order of the underlying data. Row
            // indexes in the view then match positions in the data list.
            this.gridGlobalVariableView.OptionsCustomization.AllowFilter = false;
            this.gridGlobalVariableView.OptionsCustomization.AllowSort = false;
            // AutoFocusNewRow moves focus to a newly added row, so it is ready for editing
            // straight away.
            this.gridGlobalVariableView.OptionsNavigation.AutoFocusNewRow = true;
            this.gridGlobalVariableView.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.gridGlobalVariableView.OptionsView.ShowGroupPanel = false;
            // Hiding the row indicator removes the left-hand marker column, which leaves the full
            // width for the three data columns.
            this.gridGlobalVariableView.OptionsView.ShowIndicator = false;
            this.gridGlobalVariableView.RowHeight = 26;
            // 
            // ocrName
            // 
            this.ocrName.Caption = "变量名称";
            // The name and value columns share repositoryItemTxtEditor, so a property change or
            // event on that editor affects both columns at once.
            this.ocrName.ColumnEdit = this.repositoryItemTxtEditor;
            // Columns bind by FieldName, so each row object needs properties called Name, Code and
            // Value. If a property is renamed, its column just stays empty and no error is raised.
            this.ocrName.FieldName = "Name";
            this.ocrName.Name = "ocrName";
            this.ocrName.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.ocrName.Visible = true;
            this.ocrName.VisibleIndex = 0;
            this.ocrName.Width = 135;
            // 
            // repositoryItemTxtEditor
            // 
            this.repositoryItemTxtEditor.AutoHeight = false;
            this.repositoryItemTxtEditor.Name = "repositoryItemTxtEditor";
            // 
            // ocrCode
            // 
            this.ocrCode.Caption = "变量编码";
            // The code column uses its own editor instance, so its settings and handlers can
            // differ from the name and value columns without touching them.
            this.ocrCode.ColumnEdit = this.repositoryItemCodeEditor;
            this.ocrCode.FieldName = "Code";
            this.ocrCode.Name = "ocrCode";
            this.ocrCode.Visible = true;
            this.ocrCode.VisibleIndex = 1;
            this.ocrCode.Width = 147;
            // 
            // repositoryItemCodeEditor
            // 
            this.repositoryItemCodeEditor.AutoHeight = false;
            this.repositoryItemCodeEditor.Name = "repositoryItemCodeEditor";
            // 
            // ocrValue
            // 
            this.ocrValue.Caption = "变量值";
            this.ocrValue.ColumnEdit = this.repositoryItemTxtEditor;
            this.ocrValue.FieldName = "Value";
            this.ocrValue.Name = "ocrValue";
            this.ocrValue.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.ocrValue.Visible = true;
            this.ocrValue.VisibleIndex = 2;
            this.ocrValue.Width = 146;
            // 
            // pnlTopVariableBar
            // 
            this.pnlTopVariableBar.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            // The three children dock by the same reverse-order rule. btnDeleteVariable, added
            // last, takes the far right at x 413, with 413 + 34 = 447, the panel's 449 width minus
            // its 2-pixel border. btnAddVariable sits just left of it at 379. tipMessage is
            // anchored rather than docked and ends at 2 + 374 = 376.
            this.pnlTopVariableBar.Controls.Add(this.btnAddVariable);
            this.pnlTopVariableBar.Controls.Add(this.tipMessage);
            this.pnlTopVariableBar.Controls.Add(this.btnDeleteVariable);
            this.pnlTopVariableBar.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlTopVariableBar.Location = new System.Drawing.Point(0, 0);
            this.pnlTopVariableBar.Name = "pnlTopVariableBar";
            this.pnlTopVariableBar.Size = new System.Drawing.Size(449, 31);
            this.pnlTopVariableBar.TabIndex = 23;
            // 
            // btnAddVariable
            // 
            this.btnAddVariable.Dock = System.Windows.Forms.DockStyle.Right;
            // ImageIndex 3 picks the image whose key is set to "add.png" in smallIcoList below.
            // The index, not the key, decides the icon, so reordering the image stream changes
            // which icon shows.
            this.btnAddVariable.ImageOptions.ImageIndex = 3;
            this.btnAddVariable.ImageOptions.ImageList = this.smallIcoList;
            this.btnAddVariable.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.btnAddVariable.Location = new System.Drawing.Point(379, 2);
            this.btnAddVariable.Margin = new System.Windows.Forms.Padding(0, 0, 10, 0);
            this.btnAddVariable.Name = "btnAddVariable";
            this.btnAddVariable.Size = new System.Drawing.Size(34, 27);
            this.btnAddVariable.TabIndex = 5;
            this.btnAddVariable.ToolTip = "添加变量";
            // Each of the two toolbar buttons gets a Click handler here. These are the only entry
            // points this method wires for changing the variable list.
            this.btnAddVariable.Click += new System.EventHandler(this.btnAddVariable_Click);
            // 
            // smallIcoList
            // 
            this.smallIcoList.ImageSize = new System.Drawing.Size(18, 18);
            // The image data is loaded from the form's resources via the resource manager created
            // at the top. SetKeyName below only attaches names to the indexes 0–5 of that stream.
            this.smallIcoList.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("smallIcoList.ImageStream")));
            this.smallIcoList.Images.SetKeyName(0, "collapse.png");
            this.smallIcoList.Images.SetKeyName(1, "expand.png");
            this.smallIcoList.Images.SetKeyName(2, "删除_28_28.png");
            this.smallIcoList.Images.SetKeyName(3, "add.png");
            this.smallIcoList.Images.SetKeyName(4, "circle.png");
            this.smallIcoList.Images.SetKeyName(5, "red_circle.png");
            // 
            // tipMessage
            // 
            this.tipMessage.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            // AutoEllipsis cuts a message that is too long for the label's width and ends it with
            // an ellipsis, so a long tip can't push the buttons out of place.
            this.tipMessage.AutoEllipsis = true;
            this.tipMessage.ForeColor = System.Drawing.Color.Brown;
            this.tipMessage.Location = new System.Drawing.Point(2, 2);
            this.tipMessage.Name = "tipMessage";
            this.tipMessage.Size = new System.Drawing.Size(374, 27);
            this.tipMessage.TabIndex = 4;
            this.tipMessage.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnDeleteVariable
            // 
            this.btnDeleteVariable.Dock = System.Windows.Forms.DockStyle.Right;
            this.btnDeleteVariable.ImageOptions.ImageIndex = 2;
            this.btnDeleteVariable.ImageOptions.ImageList = this.smallIcoList;
            this.btnDeleteVariable.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.btnDeleteVariable.Location = new System.Drawing.Point(413, 2);
            this.btnDeleteVariable.Margin = new System.Windows.Forms.Padding(0, 0, 10, 0);
            this.btnDeleteVariable.Name = "btnDeleteVariable";
            this.btnDeleteVariable.Size = new System.Drawing.Size(34, 27);
            this.btnDeleteVariable.TabIndex = 2;
            this.btnDeleteVariable.ToolTip = "删除变量";
            this.btnDeleteVariable.Click += new System.EventHandler(this.btnDeleteVariable_Click);

            this.layoutControlGroupVariable.CustomizationFormText = "layoutControlGroup7";
            this.layoutControlGroupVariable.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.layoutControlGroupVariable.GroupBordersVisible = false;
            this.layoutControlGroupVariable.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlGroupVariableT});
            this.layoutControlGroupVariable.Name = "layoutControlGroupVariable";
            this.layoutControlGroupVariable.Size = new System.Drawing.Size(497, 544);
            this.layoutControlGroupVariable.TextVisible = false;
            // 
            // layoutControlGroupVariableT
            // 
            this.layoutControlGroupVariableT.CustomizationFormText = "检测变量";
            this.layoutControlGroupVariableT.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItemValues});
            this.layoutControlGroupVariableT.Location = new System.Drawing.Point(0, 0);
            this.layoutControlGroupVariableT.Name = "layoutControlGroupVariableT";
            this.layoutControlGroupVariableT.Size = new System.Drawing.Size(477, 524);
            this.layoutControlGroupVariableT.Text = "检测变量配置";
            // 
            // layoutControlItemValues
            // 
            this.layoutControlItemValues.Control = this.xtraScrollableControlVariables;
            this.layoutControlItemValues.CustomizationFormText = "检测变量列表";
            this.layoutControlItemValues.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItemValues.Name = "layoutControlItemValues";
            // The item is 453x479, which fits the scrollable control's 449x475 after 2 pixels of
            // padding on each side.
            this.layoutControlItemValues.Size = new System.Drawing.Size(453, 479);
            this.layoutControlItemValues.Text = "检测变量列表";
            this.layoutControlItemValues.TextSize = new System.Drawing.Size(0, 0);
            // Hiding the caption gives the item's whole area to the scrollable panel, which starts
            // at (24, 45) inside the tab.
            this.layoutControlItemValues.TextVisible = false;
            // 
            // tbpIOSetting
            // 
            this.tbpIOSetting.Name = "tbpIOSetting";
            this.tbpIOSetting.Size = new System.Drawing.Size(497, 544);
            this.tbpIOSetting.Text = "IO设定";
            // 
            // simpleLabelItem1
            // 
            this.simpleLabelItem1.AllowHotTrack = false;
            this.simpleLabelItem1.CustomizationFormText = "LabelsimpleLabelItem1";
            this.simpleLabelItem1.Location = new System.Drawing.Point(0, 102);
            this.simpleLabelItem1.Name = "simpleLabelItem1";
            this.simpleLabelItem1.Size = new System.Drawing.Size(159, 24);
            this.simpleLabelItem1.TextSize = new System.Drawing.Size(50, 20);
            // 
            // emptySpaceItem6
            // 
            this.emptySpaceItem6.AllowHotTrack = false;
            this.emptySpaceItem6.CustomizationFormText = "emptySpaceItem6";
            this.emptySpaceItem6.Location = new System.Drawing.Point(0, 54);
            this.emptySpaceItem6.Name = "emptySpaceItem6";
            this.emptySpaceItem6.Size = new System.Drawing.Size(159, 48);
            this.emptySpaceItem6.TextSize = new System.Drawing.Size(0, 0);
            // 
            // simpleLabelItem2
            // 
            this.simpleLabelItem2.AllowHotTrack = false;
            this.simpleLabelItem2.CustomizationFormText = "LabelsimpleLabelItem2";
            this.simpleLabelItem2.Location = new System.Drawing.Point(0, 80);
            this.simpleLabelItem2.Name = "simpleLabelItem2";
            this.simpleLabelItem2.Size = new System.Drawing.Size(216, 24);
            this.simpleLabelItem2.TextSize = new System.Drawing.Size(50, 20);
            // 
            // simpleSeparator1
            // 
            this.simpleSeparator1.AllowHotTrack = false;
            this.simpleSeparator1.CustomizationFormText = "simpleSeparator1";
            this.simpleSeparator1.Location = new System.Drawing.Point(-71, 54);
            this.simpleSeparator1.Name = "simpleSeparator1";
            this.simpleSeparator1.Size = new System.Drawing.Size(196, 24);
            // 
            // FrmGlobalSetting
            // 
            this.AcceptButton = this.btnOK;
            // Font scaling compares these 7x14 design-time font metrics with the font at runtime.
            // On a system with a larger default font, all sizes and locations above are scaled up
            // proportionally.
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImageLayoutStore = System.Windows.Forms.ImageLayout.Tile;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(515, 663);
            this.Controls.Add(this.groupMainContainer);
            this.Controls.Add(this.pnlBottomButtons);
            // With no border style the system title bar and sizing frame are gone, so the user
            // can't drag the window edges to resize it.
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FrmGlobalSetting";
            // CenterParent centres the form over its owner when it is shown as a dialog with an
            // owner.
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "FrmBase";
            // The closed and shown handlers are attached once here, in the same way as the button
            // click handlers.
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FrmGlobalSetting_FormClosed);
            this.Shown += new System.EventHandler(this.FrmGlobalSetting_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.pnlBottomButtons)).EndInit();
            // ResumeLayout(false) allows layout again without forcing an immediate layout pass.
            // The actual layout happens later, when the form is shown or resized.
            this.pnlBottomButtons.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupMainContainer)).EndInit();
            this.groupMainContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl)).EndInit();
            this.xtraTabControl.ResumeLayout(false);
            // From here on, the controls belong to the general and security tabs, not the two tabs
            // built above. This method therefore also completes their initialization, and their
            // properties must be set before it runs.
            this.tbpgGeneral.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl4)).EndInit();
            this.layoutControl4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.seMinDiskFreeSpace4NgImage.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.seMinDiskFreeSpace4RawImage.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rdoResetStatisticsInfoAfterStartingApplication.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbLanguages.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.colorPicEditNG.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.colorPicEditOK.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.colorPicEditDetectionRegion.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.colorPicEditMaskRegion.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.speFinishedProjectDetectionCacheTime.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spnRetryTimes.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinWorkerThread.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rdoStarupFullScreen.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.colorPickTileBorder.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.colorTileItemForce.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinRenderImageScale.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rdoStarupStartListening.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbFontSize.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Root)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lLanguage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lColor4Ng)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lColor4Ok)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lColor4DetectionArea)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lColor4MaskArea)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lFinishedProjectDetectionCacheTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lCameraImageRetryTimes)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lThreadPoolMinimumSize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lFullScreenWhenStarted)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lColor4SelectedAlgorithmTool)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lColor4AlgorithmToolFont)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lImageRatio4UI)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lStartMonitoringWhenStarted)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lFontSize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem20)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem34)).EndInit();
            // The security tab's page and layout control resume layout in the same pattern of
            // EndInit before ResumeLayout, so all tabs finish initialization together at the end
            // of this method.
            this.tbpgSecurity.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.lytctrlSecuritySetting)).EndInit();
            this.lytctrlSecuritySetting.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.txtNewPassword.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtConfirmPassword.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spnInterval.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtOldPassword.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup11)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem66)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem67)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem68)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem65)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ckbEnablePassword.Properties)).EndInit();
        }
    }
}
