/*
 * Builds the project settings page and begins the lighting tab by setting the position, size,
 * input mask, limits, default value and caption of each editor. Each editor is then placed in a
 * layout item on a grid of 30-pixel rows inside the group named Root. Every editor on the settings
 * page takes its look from layoutControlDefault, and every editor on the lighting tab takes it
 * from layoutControlLighting. The two scaling spinners and the two light buttons are wired to
 * handlers of the form. Each spinner's EditValue is set before its handler is attached, so
 * building the page raises no change events.
 */
using SysaLix.AppUtils;
using SysaLix.BarCodeScanner;
using SysaLix.EasyCanvas;
using SysaLix.EasyCanvas.WindowsForms;
using SysaLix.EVSCore;
using SysaLix.EVSLib;
using SysaLix.Geometry;
using SysaLix.Log;
using SysaLix.MultiLanguage;
using SysaLix.ZMotion;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics.Eventing.Reader;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using static System.Windows.Forms.VisualStyles.VisualStyleElement.TrackBar;
using System.Windows.Forms;
using Point = System.Drawing.Point;
using Size = System.Drawing.Size;

namespace SysaLix.EasyVisionSystem
{
    public partial class FrmProject : DevExpress.XtraBars.Ribbon.RibbonForm
    {
        /// <summary>
        /// Both scaling spinners share ImageResolution2Save_EditValueChanged and are told apart
        /// only by their Tag, "Raw" or "Ng". Scaling levels are one digit, 0 to 9. The X position
        /// mask needs 2 to 5 digits, so 10 to 99999.
        /// </summary>
        private void LayoutProjectSettingsPage()
        {
            // Width 154 comes from the Y layout item: 179 wide, minus 6 left and 2 right padding,
            // minus a 12-pixel caption and a 5-pixel gap, gives 179 - 6 - 2 - 12 - 5 = 154.
            this.txtY4NgAlgorithmToolId.Size = new System.Drawing.Size(154, 26);
            // Pointing at layoutControlDefault gives this editor the same appearance as every
            // other settings editor that uses that controller, so a style change there restyles
            // them all together.
            this.txtY4NgAlgorithmToolId.StyleController = this.layoutControlDefault;
            this.txtY4NgAlgorithmToolId.TabIndex = 27;
            // 
            // txtX4NgAlgorithmToolId
            // 
            this.txtX4NgAlgorithmToolId.EditValue = "50";
            // The position follows from layoutControlItem49 at (187, 300): 187 + 10 group indent +
            // 6 left padding + 12 caption + 5 gap = 220, and 300 + 10 indent + 2 top padding =
            // 312.
            this.txtX4NgAlgorithmToolId.Location = new System.Drawing.Point(220, 312);
            this.txtX4NgAlgorithmToolId.Name = "txtX4NgAlgorithmToolId";
            this.txtX4NgAlgorithmToolId.Properties.AutoHeight = false;
            // Traced examples: "7" fails because at least two digits are needed, "05" fails
            // because the first digit must be 1 to 9, "50" and "99999" pass, and "100000" has one
            // digit too many.
            this.txtX4NgAlgorithmToolId.Properties.Mask.EditMask = "[1-9][0-9]{1,4}";
            // With the RegEx mask type, the editor reads EditMask as a regular expression and only
            // lets the user type text that can still match it.
            this.txtX4NgAlgorithmToolId.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            this.txtX4NgAlgorithmToolId.Size = new System.Drawing.Size(132, 26);
            this.txtX4NgAlgorithmToolId.StyleController = this.layoutControlDefault;
            this.txtX4NgAlgorithmToolId.TabIndex = 26;
            // 
            // spnEdtFontSize
            // 
            this.spnEdtFontSize.EditValue = new decimal(new int[] {
            24,
            0,
            0,
            0});
            // The x value 197 is shared by every full-row editor: 10 group indent + 2 item padding
            // + 180 caption width + 5 text-to-control distance. The y value 72 is row 60 plus 12.
            this.spnEdtFontSize.Location = new System.Drawing.Point(197, 72);
            this.spnEdtFontSize.Name = "spnEdtFontSize";
            this.spnEdtFontSize.Properties.AutoHeight = false;
            this.spnEdtFontSize.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            // IsFloatValue false together with the N00 mask keeps the font size a whole number, so
            // fractional sizes cannot be entered.
            this.spnEdtFontSize.Properties.IsFloatValue = false;
            this.spnEdtFontSize.Properties.Mask.EditMask = "N00";
            // MaxLength 3 matches the widest allowed value, 100. If MaxValue were raised past 999,
            // this limit would have to grow too, or larger values could not be typed.
            this.spnEdtFontSize.Properties.MaxLength = 3;
            this.spnEdtFontSize.Properties.MaxValue = new decimal(new int[] {
            100,
            0,
            0,
            0});
            // A lower bound of 1 keeps the font size from reaching 0 through the spinner.
            this.spnEdtFontSize.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // The width is the row width minus its chrome: 523 - 4 padding - 180 caption - 5 gap =
            // 334. All full-row editors on this page share this width.
            this.spnEdtFontSize.Size = new System.Drawing.Size(334, 26);
            this.spnEdtFontSize.StyleController = this.layoutControlDefault;
            this.spnEdtFontSize.TabIndex = 24;
            // 
            // spnEdtPenWidth
            // 
            this.spnEdtPenWidth.EditValue = new decimal(new int[] {
            3,
            0,
            0,
            0});
            // This sits on the second row: item y 30 + 10 indent + 2 padding = 42.
            this.spnEdtPenWidth.Location = new System.Drawing.Point(197, 42);
            this.spnEdtPenWidth.Name = "spnEdtPenWidth";
            this.spnEdtPenWidth.Properties.AutoHeight = false;
            this.spnEdtPenWidth.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.spnEdtPenWidth.Properties.IsFloatValue = false;
            this.spnEdtPenWidth.Properties.Mask.EditMask = "N00";
            this.spnEdtPenWidth.Properties.MaxLength = 3;
            // The pen width has the same 1 to 100 whole-number range as the font size, and
            // MaxLength 3 again matches the three characters of 100.
            this.spnEdtPenWidth.Properties.MaxValue = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.spnEdtPenWidth.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.spnEdtPenWidth.Size = new System.Drawing.Size(334, 26);
            this.spnEdtPenWidth.StyleController = this.layoutControlDefault;
            this.spnEdtPenWidth.TabIndex = 23;
            // 
            // rdgrpDisplayNgAlogrithmToolIds
            // 
            this.rdgrpDisplayNgAlogrithmToolIds.Location = new System.Drawing.Point(197, 282);
            this.rdgrpDisplayNgAlogrithmToolIds.Name = "rdgrpDisplayNgAlogrithmToolIds";
            // Two columns put both choices on one line inside the 334-pixel row.
            this.rdgrpDisplayNgAlogrithmToolIds.Properties.Columns = 2;
            this.rdgrpDisplayNgAlogrithmToolIds.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(false, "否"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(true, "是")});
            this.rdgrpDisplayNgAlogrithmToolIds.Size = new System.Drawing.Size(334, 26);
            this.rdgrpDisplayNgAlogrithmToolIds.StyleController = this.layoutControlDefault;
            this.rdgrpDisplayNgAlogrithmToolIds.TabIndex = 22;
            // 
            // rdoDetectFeedMode
            // 
            this.rdoDetectFeedMode.EditValue = 0;
            this.rdoDetectFeedMode.Location = new System.Drawing.Point(197, 342);
            this.rdoDetectFeedMode.Name = "rdoDetectFeedMode";
            this.rdoDetectFeedMode.Properties.Columns = 2;
            this.rdoDetectFeedMode.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(0, "实时创建"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(1, "对象池创建")});
            this.rdoDetectFeedMode.Size = new System.Drawing.Size(334, 26);
            this.rdoDetectFeedMode.StyleController = this.layoutControlDefault;
            this.rdoDetectFeedMode.TabIndex = 16;
            // 
            // rdoSaveNgRoi
            // 
            this.rdoSaveNgRoi.EditValue = false;
            this.rdoSaveNgRoi.Location = new System.Drawing.Point(197, 252);
            this.rdoSaveNgRoi.Name = "rdoSaveNgRoi";
            this.rdoSaveNgRoi.Properties.Columns = 2;
            this.rdoSaveNgRoi.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(false, "否"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(true, "是")});
            this.rdoSaveNgRoi.Size = new System.Drawing.Size(334, 26);
            this.rdoSaveNgRoi.StyleController = this.layoutControlDefault;
            this.rdoSaveNgRoi.TabIndex = 12;
            // 
            // lblSaveNgResolution
            // 
            this.lblSaveNgResolution.Location = new System.Drawing.Point(356, 222);
            this.lblSaveNgResolution.Name = "lblSaveNgResolution";
            this.lblSaveNgResolution.Size = new System.Drawing.Size(175, 26);
            this.lblSaveNgResolution.StyleController = this.layoutControlDefault;
            this.lblSaveNgResolution.TabIndex = 10;
            // The text states the ratio of the saved width and height to the original image. It is
            // set here as a fixed string.
            this.lblSaveNgResolution.Text = "保存后的图像宽高各为原图的1/1";
            // 
            // spinSaveNgResolution
            // 
            this.spinSaveNgResolution.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.spinSaveNgResolution.Location = new System.Drawing.Point(197, 222);
            this.spinSaveNgResolution.Name = "spinSaveNgResolution";
            this.spinSaveNgResolution.Properties.AutoHeight = false;
            this.spinSaveNgResolution.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.spinSaveNgResolution.Properties.IsFloatValue = false;
            this.spinSaveNgResolution.Properties.Mask.EditMask = "N00";
            // A single character matches MaxValue 9, so no two-digit level can be typed.
            this.spinSaveNgResolution.Properties.MaxLength = 1;
            this.spinSaveNgResolution.Properties.MaxValue = new decimal(new int[] {
            9,
            0,
            0,
            0});
            // When the value is cleared to null, the box shows "0". Code reading EditValue can
            // still get null at that point, even though 0 is displayed.
            this.spinSaveNgResolution.Properties.NullText = "0";
            this.spinSaveNgResolution.Size = new System.Drawing.Size(155, 26);
            this.spinSaveNgResolution.StyleController = this.layoutControlDefault;
            this.spinSaveNgResolution.TabIndex = 11;
            this.spinSaveNgResolution.Tag = "Ng";
            // Tag is set on the line before this subscription, so whenever the shared handler
            // fires, the Tag is already present to tell this spinner apart.
            this.spinSaveNgResolution.EditValueChanged += new System.EventHandler(this.ImageResolution2Save_EditValueChanged);
            // 
            // cmbSaveNgFormat
            // 
            this.cmbSaveNgFormat.Location = new System.Drawing.Point(418, 192);
            this.cmbSaveNgFormat.Name = "cmbSaveNgFormat";
            this.cmbSaveNgFormat.Properties.AutoHeight = false;
            this.cmbSaveNgFormat.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            // DisableTextEditor means the user can only pick an entry from the list, not type a
            // format name. No items are added to the list in this method.
            this.cmbSaveNgFormat.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cmbSaveNgFormat.Size = new System.Drawing.Size(113, 26);
            this.cmbSaveNgFormat.StyleController = this.layoutControlDefault;
            this.cmbSaveNgFormat.TabIndex = 21;
            // The tooltip reads "保存图像格式" (save image format) and is shown with an information
            // icon.
            this.cmbSaveNgFormat.ToolTip = "保存图像格式";
            this.cmbSaveNgFormat.ToolTipIconType = DevExpress.Utils.ToolTipIconType.Information;
            // 
            // cmbSaveRawFormat
            // 
            this.cmbSaveRawFormat.Location = new System.Drawing.Point(413, 132);
            this.cmbSaveRawFormat.Name = "cmbSaveRawFormat";
            this.cmbSaveRawFormat.Properties.AutoHeight = false;
            this.cmbSaveRawFormat.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmbSaveRawFormat.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cmbSaveRawFormat.Size = new System.Drawing.Size(118, 26);
            this.cmbSaveRawFormat.StyleController = this.layoutControlDefault;
            this.cmbSaveRawFormat.TabIndex = 20;
            this.cmbSaveRawFormat.ToolTip = "保存图像格式";
            this.cmbSaveRawFormat.ToolTipIconType = DevExpress.Utils.ToolTipIconType.Information;
            // 
            // rdoSaveNgImage
            // 
            this.rdoSaveNgImage.Location = new System.Drawing.Point(197, 192);
            this.rdoSaveNgImage.Name = "rdoSaveNgImage";
            this.rdoSaveNgImage.Properties.Columns = 2;
            this.rdoSaveNgImage.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(false, "否"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(true, "是")});
            // This radio group is 217 pixels wide, narrower than the 334 of full rows, because it
            // shares its row with cmbSaveNgFormat.
            this.rdoSaveNgImage.Size = new System.Drawing.Size(217, 26);
            this.rdoSaveNgImage.StyleController = this.layoutControlDefault;
            this.rdoSaveNgImage.TabIndex = 12;
            // 
            // chkIsOnlyNGRoi
            // 
            this.chkIsOnlyNGRoi.Location = new System.Drawing.Point(356, 466);
            this.chkIsOnlyNGRoi.Name = "chkIsOnlyNGRoi";
            // The caption reads "仅绘制NG产品的ROI" (draw ROIs only for NG products).
            this.chkIsOnlyNGRoi.Properties.Caption = "仅绘制NG产品的ROI";
            this.chkIsOnlyNGRoi.Size = new System.Drawing.Size(175, 18);
            this.chkIsOnlyNGRoi.StyleController = this.layoutControlDefault;
            this.chkIsOnlyNGRoi.TabIndex = 19;
            // 
            // chkIsEnableRenderCamera
            // 
            this.chkIsEnableRenderCamera.Location = new System.Drawing.Point(356, 496);
            this.chkIsEnableRenderCamera.Name = "chkIsEnableRenderCamera";
            // The caption reads "是否启用" (enable or not). It sits beside the camera refresh interval
            // on the same row.
            this.chkIsEnableRenderCamera.Properties.Caption = "是否启用";
            this.chkIsEnableRenderCamera.Size = new System.Drawing.Size(175, 18);
            this.chkIsEnableRenderCamera.StyleController = this.layoutControlDefault;
            this.chkIsEnableRenderCamera.TabIndex = 17;
            // 
            // spinRenderCameraInterval
            // 
            this.spinRenderCameraInterval.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            // The camera interval spinner takes the left part of row 480: y 480 + 12 = 492. Its
            // width 155 is 344 - 4 - 180 - 5.
            this.spinRenderCameraInterval.Location = new System.Drawing.Point(197, 492);
            this.spinRenderCameraInterval.Name = "spinRenderCameraInterval";
            this.spinRenderCameraInterval.Properties.AutoHeight = false;
            this.spinRenderCameraInterval.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.spinRenderCameraInterval.Size = new System.Drawing.Size(155, 26);
            this.spinRenderCameraInterval.StyleController = this.layoutControlDefault;
            this.spinRenderCameraInterval.TabIndex = 16;
            // 
            // radioDetectRefreshMode
            // 
            this.radioDetectRefreshMode.EditValue = 0;
            this.radioDetectRefreshMode.Location = new System.Drawing.Point(197, 432);
            this.radioDetectRefreshMode.Name = "radioDetectRefreshMode";
            this.radioDetectRefreshMode.Properties.Columns = 2;
            this.radioDetectRefreshMode.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(0, "实时刷新"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(1, "定时刷新")});
            this.radioDetectRefreshMode.Size = new System.Drawing.Size(334, 26);
            this.radioDetectRefreshMode.StyleController = this.layoutControlDefault;
            this.radioDetectRefreshMode.TabIndex = 15;
            // 
            // spinUiRefreshInterval
            // 
            this.spinUiRefreshInterval.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.spinUiRefreshInterval.Location = new System.Drawing.Point(197, 462);
            this.spinUiRefreshInterval.Name = "spinUiRefreshInterval";
            this.spinUiRefreshInterval.Properties.AutoHeight = false;
            this.spinUiRefreshInterval.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            // IsFloatValue false with the N00 mask keeps the interval in whole milliseconds, the
            // unit given in its layout caption.
            this.spinUiRefreshInterval.Properties.IsFloatValue = false;
            this.spinUiRefreshInterval.Properties.Mask.EditMask = "N00";
            this.spinUiRefreshInterval.Size = new System.Drawing.Size(155, 26);
            this.spinUiRefreshInterval.StyleController = this.layoutControlDefault;
            this.spinUiRefreshInterval.TabIndex = 13;
            // The tooltip says an interval of 0 means immediate refresh, and the default above is
            // 0, so results start out refreshed immediately.
            this.spinUiRefreshInterval.ToolTip = "刷新检测结果的间隔,0=即时刷新";
            this.spinUiRefreshInterval.ToolTipIconType = DevExpress.Utils.ToolTipIconType.Information;
            // 
            // radioDetectMode
            // 
            this.radioDetectMode.EditValue = 0;
            this.radioDetectMode.Location = new System.Drawing.Point(197, 402);
            this.radioDetectMode.Name = "radioDetectMode";
            // Three columns place all three modes on one line inside the 334-pixel row.
            this.radioDetectMode.Properties.Columns = 3;
            this.radioDetectMode.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(0, "手动模式"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(1, "自动模式"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(2, "转盘模式")});
            this.radioDetectMode.Size = new System.Drawing.Size(334, 26);
            this.radioDetectMode.StyleController = this.layoutControlDefault;
            this.radioDetectMode.TabIndex = 12;
            // 
            // rdoSaveRawImage
            // 
            this.rdoSaveRawImage.Location = new System.Drawing.Point(197, 132);
            this.rdoSaveRawImage.Name = "rdoSaveRawImage";
            this.rdoSaveRawImage.Properties.Columns = 2;
            this.rdoSaveRawImage.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(false, "否"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(true, "是")});
            this.rdoSaveRawImage.Size = new System.Drawing.Size(212, 26);
            this.rdoSaveRawImage.StyleController = this.layoutControlDefault;
            this.rdoSaveRawImage.TabIndex = 11;
            // 
            // spinSaveRawResolution
            // 
            this.spinSaveRawResolution.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.spinSaveRawResolution.Location = new System.Drawing.Point(197, 162);
            this.spinSaveRawResolution.Name = "spinSaveRawResolution";
            this.spinSaveRawResolution.Properties.AutoHeight = false;
            this.spinSaveRawResolution.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.spinSaveRawResolution.Properties.IsFloatValue = false;
            this.spinSaveRawResolution.Properties.Mask.EditMask = "N00";
            // As with the NG spinner, one character and MaxValue 9 limit input to a single digit.
            this.spinSaveRawResolution.Properties.MaxLength = 1;
            this.spinSaveRawResolution.Properties.MaxValue = new decimal(new int[] {
            9,
            0,
            0,
            0});
            this.spinSaveRawResolution.Properties.NullText = "0";
            this.spinSaveRawResolution.Size = new System.Drawing.Size(155, 26);
            this.spinSaveRawResolution.StyleController = this.layoutControlDefault;
            this.spinSaveRawResolution.TabIndex = 10;
            this.spinSaveRawResolution.Tag = "Raw";
            // Both spinners use this same handler, and Tag is set just before this line. Attaching
            // it after the default value is set avoids a call while the page is still being built.
            this.spinSaveRawResolution.EditValueChanged += new System.EventHandler(this.ImageResolution2Save_EditValueChanged);
            // 
            // lblSaveRawResolution
            // 
            this.lblSaveRawResolution.Location = new System.Drawing.Point(356, 162);
            this.lblSaveRawResolution.Name = "lblSaveRawResolution";
            this.lblSaveRawResolution.Size = new System.Drawing.Size(175, 26);
            this.lblSaveRawResolution.StyleController = this.layoutControlDefault;
            this.lblSaveRawResolution.TabIndex = 9;
            this.lblSaveRawResolution.Text = "保存后的图像宽高各为原图的1/16";
            // 
            // UnitType
            // 
            this.UnitType.Location = new System.Drawing.Point(197, 12);
            this.UnitType.Name = "UnitType";
            this.UnitType.Properties.Columns = 2;
            this.UnitType.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(null, "像素单位"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(null, "物理单位")});
            this.UnitType.Size = new System.Drawing.Size(334, 26);
            this.UnitType.StyleController = this.layoutControlDefault;
            this.UnitType.TabIndex = 7;
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(120, 188);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(284, 20);
            this.textBox1.TabIndex = 6;
            // This radio group picks whether the barcode is used as the saved image file name. It
            // is on row 90, so its y is 102, and its values are bools like the other yes/no
            // groups.
            this.rdoUsingBarCodeAsImageFileName.Location = new System.Drawing.Point(197, 102);
            this.rdoUsingBarCodeAsImageFileName.Name = "rdoUsingBarCodeAsImageFileName";
            this.rdoUsingBarCodeAsImageFileName.Properties.Columns = 2;
            this.rdoUsingBarCodeAsImageFileName.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(false, "否"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(true, "是")});
            this.rdoUsingBarCodeAsImageFileName.Size = new System.Drawing.Size(334, 26);
            this.rdoUsingBarCodeAsImageFileName.StyleController = this.layoutControlDefault;
            this.rdoUsingBarCodeAsImageFileName.TabIndex = 11;
            // 
            // layoutControlItem3
            // 
            this.layoutControlItem3.Control = this.textBox1;
            this.layoutControlItem3.CustomizationFormText = "layoutControlItem3";
            this.layoutControlItem3.Location = new System.Drawing.Point(0, 176);
            this.layoutControlItem3.Name = "layoutControlItem3";
            this.layoutControlItem3.Size = new System.Drawing.Size(396, 24);
            this.layoutControlItem3.TextSize = new System.Drawing.Size(50, 20);
            // 
            // layoutControlGroup1
            // 
            this.layoutControlGroup1.CustomizationFormText = "layoutControlGroup1";
            // Keeping indents with borders hidden is where the 10-pixel margin comes from. The
            // group is 543 wide and its rows are 523 wide, so 20 pixels are split 10 on each side.
            this.layoutControlGroup1.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.layoutControlGroup1.GroupBordersVisible = false;
            // Positions come from each item's own Location, not from this list order. The rows run
            // every 30 pixels from y 0 to y 510, and the empty space item fills from 540 down.
            this.layoutControlGroup1.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem4,
            this.layoutControlItem7,
            this.layoutControlItem6,
            this.layoutControlItem5,
            this.layoutControlItem8,
            this.layoutControlItem9,
            this.layoutControlItem11,
            this.layoutControlItem12,
            this.layoutControlItem13,
            this.layoutControlItem15,
            this.emptySpaceItem1,
            this.layoutControlItem31,
            this.layoutControlItem32,
            this.layoutControlItem33,
            this.layoutControlItem35,
            this.layoutControlItem36,
            this.layoutControlItem37,
            this.layoutControlItem10,
            this.layoutControlItem46,
            this.图像线宽,
            this.layoutControlItem47,
            this.simpleLabelItem4,
            this.layoutControlItem49,
            this.layoutControlItem50,
            this.layoutControlItem61,
            this.layoutControlItem62,
            this.layoutControlItem20,
            this.layoutControlItem65});
            // The group's Name is "Root" even though its field is layoutControlGroup1. Anything
            // that looks it up by name must use "Root".
            this.layoutControlGroup1.Name = "Root";
            // AutoSize alignment with a text-to-control distance of 5 supplies the 5-pixel gap in
            // every editor x, for example 197 = 12 + 180 + 5.
            this.layoutControlGroup1.OptionsItemText.TextAlignMode = DevExpress.XtraLayout.TextAlignModeGroup.AutoSize;
            this.layoutControlGroup1.OptionsItemText.TextToControlDistance = 5;
            // The height checks out as 540 (top of the filler) + 37 (filler height) + 20 (indents)
            // = 597, the same height as the lighting tab page.
            this.layoutControlGroup1.Size = new System.Drawing.Size(543, 597);
            // 
            // layoutControlItem4
            // 
            this.layoutControlItem4.Control = this.UnitType;
            this.layoutControlItem4.CustomizationFormText = "算法检测数值";
            this.layoutControlItem4.Location = new System.Drawing.Point(0, 0);
            // With Custom constraints, MaxSize (0, 30) leaves the width unbounded, since 0 means
            // no limit, and caps the height at 30. MinSize height 30 then pins every row at
            // exactly 30 pixels.
            this.layoutControlItem4.MaxSize = new System.Drawing.Size(0, 30);
            this.layoutControlItem4.MinSize = new System.Drawing.Size(178, 30);
            this.layoutControlItem4.Name = "layoutControlItem4";
            this.layoutControlItem4.Size = new System.Drawing.Size(523, 30);
            this.layoutControlItem4.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItem4.Text = "算法检测数值";
            // A caption width of 180 is set on the settings rows so their editors all start at the
            // same x of 197.
            this.layoutControlItem4.TextSize = new System.Drawing.Size(180, 14);
            // 
            // layoutControlItem7
            // 
            this.layoutControlItem7.Control = this.spinSaveRawResolution;
            // The customization text "源图保存缩放等级" differs from the visible caption "源图缩放等级" (raw
            // image scaling level). Only the visible Text is shown on the page.
            this.layoutControlItem7.CustomizationFormText = "源图保存缩放等级";
            this.layoutControlItem7.Location = new System.Drawing.Point(0, 150);
            this.layoutControlItem7.MaxSize = new System.Drawing.Size(0, 30);
            this.layoutControlItem7.MinSize = new System.Drawing.Size(180, 30);
            this.layoutControlItem7.Name = "layoutControlItem7";
            this.layoutControlItem7.Size = new System.Drawing.Size(344, 30);
            this.layoutControlItem7.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItem7.Text = "源图缩放等级";
            this.layoutControlItem7.TextSize = new System.Drawing.Size(180, 14);
            // 
            // layoutControlItem6
            // 
            this.layoutControlItem6.Control = this.lblSaveRawResolution;
            this.layoutControlItem6.CustomizationFormText = "layoutControlItem6";
            this.layoutControlItem6.Location = new System.Drawing.Point(344, 150);
            // Equal MinSize and MaxSize of 179 fix the label's width. When the page is resized,
            // the spinner item to its left takes any change.
            this.layoutControlItem6.MaxSize = new System.Drawing.Size(179, 30);
            this.layoutControlItem6.MinSize = new System.Drawing.Size(179, 30);
            this.layoutControlItem6.Name = "layoutControlItem6";
            this.layoutControlItem6.Size = new System.Drawing.Size(179, 30);
            this.layoutControlItem6.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItem6.TextSize = new System.Drawing.Size(0, 0);
            // With the caption hidden, the label control fills the whole item apart from padding:
            // 179 - 4 = 175.
            this.layoutControlItem6.TextVisible = false;
            // 
            // layoutControlItem5
            // 
            this.layoutControlItem5.Control = this.rdoSaveRawImage;
            this.layoutControlItem5.CustomizationFormText = "保存原始图像";
            this.layoutControlItem5.Location = new System.Drawing.Point(0, 120);
            this.layoutControlItem5.MaxSize = new System.Drawing.Size(0, 30);
            this.layoutControlItem5.MinSize = new System.Drawing.Size(178, 30);
            this.layoutControlItem5.Name = "layoutControlItem5";
            // Width 401 plus layoutControlItem32's 122 fills the 523-pixel row.
            this.layoutControlItem5.Size = new System.Drawing.Size(401, 30);
            this.layoutControlItem5.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItem5.Text = "保存原始图像";
            this.layoutControlItem5.TextSize = new System.Drawing.Size(180, 14);
            // 
            // layoutControlItem8
            // 
            this.layoutControlItem8.Control = this.radioDetectMode;
            this.layoutControlItem8.CustomizationFormText = "检测模式";
            this.layoutControlItem8.Location = new System.Drawing.Point(0, 390);
            this.layoutControlItem8.MaxSize = new System.Drawing.Size(0, 30);
            this.layoutControlItem8.MinSize = new System.Drawing.Size(178, 30);
            this.layoutControlItem8.Name = "layoutControlItem8";
            this.layoutControlItem8.Size = new System.Drawing.Size(523, 30);
            this.layoutControlItem8.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItem8.Text = "检测模式";
            // This item sets CustomSize alignment with a 180-pixel caption and a 5-pixel gap. The
            // result is the same 197 start as the rows that follow the group's AutoSize setting.
            this.layoutControlItem8.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.CustomSize;
            this.layoutControlItem8.TextSize = new System.Drawing.Size(180, 14);
            this.layoutControlItem8.TextToControlDistance = 5;
            // 
            // layoutControlItem9
            // 
            this.layoutControlItem9.Control = this.spinUiRefreshInterval;
            this.layoutControlItem9.CustomizationFormText = "检测结果刷新间隔(ms)";
            this.layoutControlItem9.Location = new System.Drawing.Point(0, 450);
            this.layoutControlItem9.MaxSize = new System.Drawing.Size(0, 30);
            this.layoutControlItem9.MinSize = new System.Drawing.Size(179, 30);
            this.layoutControlItem9.Name = "layoutControlItem9";
            this.layoutControlItem9.Size = new System.Drawing.Size(344, 30);
            this.layoutControlItem9.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            // The caption "检测结果刷新间隔(ms)" (detection result refresh interval) gives the spinner's
            // unit as milliseconds.
            this.layoutControlItem9.Text = "检测结果刷新间隔(ms)";
            this.layoutControlItem9.TextSize = new System.Drawing.Size(180, 14);
            // 
            // layoutControlItem11
            // 
            this.layoutControlItem11.Control = this.radioDetectRefreshMode;
            this.layoutControlItem11.CustomizationFormText = "检测结果刷新模式";
            this.layoutControlItem11.Location = new System.Drawing.Point(0, 420);
            this.layoutControlItem11.MaxSize = new System.Drawing.Size(0, 30);
            this.layoutControlItem11.MinSize = new System.Drawing.Size(178, 30);
            this.layoutControlItem11.Name = "layoutControlItem11";
            this.layoutControlItem11.Size = new System.Drawing.Size(523, 30);
            this.layoutControlItem11.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            // The caption reads "检测结果刷新模式" (detection result refresh mode).
            this.layoutControlItem11.Text = "检测结果刷新模式";
            this.layoutControlItem11.TextSize = new System.Drawing.Size(180, 14);
            // 
            // layoutControlItem12
            // 
            this.layoutControlItem12.Control = this.spinRenderCameraInterval;
            this.layoutControlItem12.CustomizationFormText = "相机源图刷新间隔(ms)";
            this.layoutControlItem12.Location = new System.Drawing.Point(0, 480);
            this.layoutControlItem12.MaxSize = new System.Drawing.Size(0, 30);
            this.layoutControlItem12.MinSize = new System.Drawing.Size(179, 30);
            this.layoutControlItem12.Name = "layoutControlItem12";
            this.layoutControlItem12.Size = new System.Drawing.Size(344, 30);
            this.layoutControlItem12.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            // The caption "相机源图刷新间隔(ms)" (camera source image refresh interval) likewise gives
            // milliseconds.
            this.layoutControlItem12.Text = "相机源图刷新间隔(ms)";
            this.layoutControlItem12.TextSize = new System.Drawing.Size(180, 14);
            // 
            // layoutControlItem13
            // 
            this.layoutControlItem13.Control = this.chkIsEnableRenderCamera;
            this.layoutControlItem13.CustomizationFormText = "layoutControlItem13";
            this.layoutControlItem13.Location = new System.Drawing.Point(344, 480);
            this.layoutControlItem13.Name = "layoutControlItem13";
            // The top padding of 6, against the default 2, lowers the checkbox so it lines up with
            // the taller spinner beside it.
            this.layoutControlItem13.Padding = new DevExpress.XtraLayout.Utils.Padding(2, 2, 6, 2);
            this.layoutControlItem13.Size = new System.Drawing.Size(179, 30);
            this.layoutControlItem13.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem13.TextVisible = false;
            // 
            // layoutControlItem15
            // 
            this.layoutControlItem15.Control = this.chkIsOnlyNGRoi;
            this.layoutControlItem15.CustomizationFormText = "layoutControlItem15";
            this.layoutControlItem15.Location = new System.Drawing.Point(344, 450);
            this.layoutControlItem15.Name = "layoutControlItem15";
            this.layoutControlItem15.Padding = new DevExpress.XtraLayout.Utils.Padding(2, 2, 6, 2);
            this.layoutControlItem15.Size = new System.Drawing.Size(179, 30);
            this.layoutControlItem15.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem15.TextVisible = false;
            // 
            // emptySpaceItem1
            // 
            this.emptySpaceItem1.AllowHotTrack = false;
            this.emptySpaceItem1.CustomizationFormText = "emptySpaceItem1";
            this.emptySpaceItem1.Location = new System.Drawing.Point(0, 540);
            this.emptySpaceItem1.Name = "emptySpaceItem1";
            // This filler takes the space under the last row: 597 - 20 indents - 540 = 37.
            this.emptySpaceItem1.Size = new System.Drawing.Size(523, 37);
            this.emptySpaceItem1.TextSize = new System.Drawing.Size(0, 0);
            // 
            // layoutControlItem31
            // 
            this.layoutControlItem31.Control = this.rdoSaveNgImage;
            this.layoutControlItem31.CustomizationFormText = "保存NG图像";
            this.layoutControlItem31.Location = new System.Drawing.Point(0, 180);
            this.layoutControlItem31.MaxSize = new System.Drawing.Size(0, 30);
            this.layoutControlItem31.MinSize = new System.Drawing.Size(179, 30);
            this.layoutControlItem31.Name = "layoutControlItem31";
            // Width 406 plus layoutControlItem33's 117 fills the 523-pixel row.
            this.layoutControlItem31.Size = new System.Drawing.Size(406, 30);
            this.layoutControlItem31.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItem31.Text = "保存NG图像";
            this.layoutControlItem31.TextSize = new System.Drawing.Size(180, 20);
            // 
            // layoutControlItem32
            // 
            this.layoutControlItem32.Control = this.cmbSaveRawFormat;
            this.layoutControlItem32.CustomizationFormText = "layoutControlItem32";
            this.layoutControlItem32.Location = new System.Drawing.Point(401, 120);
            this.layoutControlItem32.MaxSize = new System.Drawing.Size(0, 30);
            // A minimum width of 109 keeps the format combo readable when the page is narrowed.
            this.layoutControlItem32.MinSize = new System.Drawing.Size(109, 30);
            this.layoutControlItem32.Name = "layoutControlItem32";
            this.layoutControlItem32.Size = new System.Drawing.Size(122, 30);
            this.layoutControlItem32.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItem32.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem32.TextVisible = false;
            // 
            // layoutControlItem33
            // 
            this.layoutControlItem33.Control = this.cmbSaveNgFormat;
            this.layoutControlItem33.CustomizationFormText = "layoutControlItem33";
            this.layoutControlItem33.Location = new System.Drawing.Point(406, 180);
            this.layoutControlItem33.Name = "layoutControlItem33";
            this.layoutControlItem33.Size = new System.Drawing.Size(117, 30);
            this.layoutControlItem33.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem33.TextVisible = false;
            // 
            // layoutControlItem35
            // 
            this.layoutControlItem35.Control = this.spinSaveNgResolution;
            this.layoutControlItem35.CustomizationFormText = "layoutControlItem35";
            this.layoutControlItem35.Location = new System.Drawing.Point(0, 210);
            this.layoutControlItem35.MaxSize = new System.Drawing.Size(0, 30);
            this.layoutControlItem35.MinSize = new System.Drawing.Size(179, 30);
            this.layoutControlItem35.Name = "layoutControlItem35";
            this.layoutControlItem35.Size = new System.Drawing.Size(344, 30);
            this.layoutControlItem35.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            // The caption reads "NG图像缩放等级" (NG image scaling level). This row sits directly under
            // the NG image row, at y 210.
            this.layoutControlItem35.Text = "NG图像缩放等级";
            this.layoutControlItem35.TextSize = new System.Drawing.Size(180, 20);
            // 
            // layoutControlItem36
            // 
            this.layoutControlItem36.Control = this.lblSaveNgResolution;
            this.layoutControlItem36.CustomizationFormText = "layoutControlItem36";
            this.layoutControlItem36.Location = new System.Drawing.Point(344, 210);
            // As for the raw label, fixed 179 sizes keep the NG ratio label from stretching.
            this.layoutControlItem36.MaxSize = new System.Drawing.Size(179, 30);
            this.layoutControlItem36.MinSize = new System.Drawing.Size(179, 30);
            this.layoutControlItem36.Name = "layoutControlItem36";
            this.layoutControlItem36.Size = new System.Drawing.Size(179, 30);
            this.layoutControlItem36.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItem36.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem36.TextVisible = false;
            // 
            // layoutControlItem37
            // 
            this.layoutControlItem37.Control = this.rdoSaveNgRoi;
            this.layoutControlItem37.CustomizationFormText = "NG图像保存结果ROI";
            this.layoutControlItem37.Location = new System.Drawing.Point(0, 240);
            this.layoutControlItem37.MaxSize = new System.Drawing.Size(0, 30);
            this.layoutControlItem37.MinSize = new System.Drawing.Size(179, 30);
            this.layoutControlItem37.Name = "layoutControlItem37";
            this.layoutControlItem37.Size = new System.Drawing.Size(523, 30);
            this.layoutControlItem37.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            // The caption reads "NG图像保存结果ROI" (save result ROIs on NG images).
            this.layoutControlItem37.Text = "NG图像保存结果ROI";
            this.layoutControlItem37.TextSize = new System.Drawing.Size(180, 20);
            // 
            // layoutControlItem10
            // 
            this.layoutControlItem10.Control = this.rdoDetectFeedMode;
            this.layoutControlItem10.CustomizationFormText = "物料创建模式";
            this.layoutControlItem10.Location = new System.Drawing.Point(0, 330);
            this.layoutControlItem10.MaxSize = new System.Drawing.Size(0, 30);
            this.layoutControlItem10.MinSize = new System.Drawing.Size(179, 30);
            this.layoutControlItem10.Name = "layoutControlItem10";
            this.layoutControlItem10.Size = new System.Drawing.Size(523, 30);
            this.layoutControlItem10.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            // The caption reads "物料创建模式" (material object creation mode).
            this.layoutControlItem10.Text = "物料创建模式";
            this.layoutControlItem10.TextSize = new System.Drawing.Size(180, 20);
            // 
            // layoutControlItem46
            // 
            this.layoutControlItem46.Control = this.rdgrpDisplayNgAlogrithmToolIds;
            this.layoutControlItem46.CustomizationFormText = "NG图像保存NG算法ID";
            this.layoutControlItem46.Location = new System.Drawing.Point(0, 270);
            this.layoutControlItem46.MaxSize = new System.Drawing.Size(0, 30);
            this.layoutControlItem46.MinSize = new System.Drawing.Size(109, 30);
            this.layoutControlItem46.Name = "layoutControlItem46";
            this.layoutControlItem46.Size = new System.Drawing.Size(523, 30);
            this.layoutControlItem46.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            // The caption reads "NG图像保存NG算法ID" (save NG algorithm IDs on NG images). The next row
            // sets where those IDs are placed.
            this.layoutControlItem46.Text = "NG图像保存NG算法ID";
            this.layoutControlItem46.TextSize = new System.Drawing.Size(180, 20);
            // 
            // 图像线宽
            // 
            this.图像线宽.Control = this.spnEdtPenWidth;
            this.图像线宽.CustomizationFormText = "图像显示线宽";
            this.图像线宽.Location = new System.Drawing.Point(0, 30);
            this.图像线宽.MaxSize = new System.Drawing.Size(0, 30);
            this.图像线宽.MinSize = new System.Drawing.Size(109, 30);
            this.图像线宽.Name = "图像线宽";
            this.图像线宽.Size = new System.Drawing.Size(523, 30);
            this.图像线宽.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            // The caption reads "图像显示线宽" (image display line width).
            this.图像线宽.Text = "图像显示线宽";
            this.图像线宽.TextSize = new System.Drawing.Size(180, 20);
            // 
            // layoutControlItem47
            // 
            this.layoutControlItem47.Control = this.spnEdtFontSize;
            this.layoutControlItem47.CustomizationFormText = "图像显示字体大小";
            this.layoutControlItem47.Location = new System.Drawing.Point(0, 60);
            this.layoutControlItem47.MaxSize = new System.Drawing.Size(0, 30);
            this.layoutControlItem47.MinSize = new System.Drawing.Size(109, 30);
            this.layoutControlItem47.Name = "layoutControlItem47";
            this.layoutControlItem47.Size = new System.Drawing.Size(523, 30);
            this.layoutControlItem47.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            // The caption reads "图像显示字体大小" (image display font size).
            this.layoutControlItem47.Text = "图像显示字体大小";
            this.layoutControlItem47.TextSize = new System.Drawing.Size(180, 20);
            // 
            // simpleLabelItem4
            // 
            this.simpleLabelItem4.AllowHotTrack = false;
            // This is a text-only label item for "NG图像算法ID起始位置" (NG image algorithm ID start
            // position). Its width of 187 is where the X item begins.
            this.simpleLabelItem4.CustomizationFormText = "NG图像算法ID起始位置";
            this.simpleLabelItem4.Location = new System.Drawing.Point(0, 300);
            this.simpleLabelItem4.MaxSize = new System.Drawing.Size(0, 30);
            this.simpleLabelItem4.MinSize = new System.Drawing.Size(54, 30);
            this.simpleLabelItem4.Name = "simpleLabelItem4";
            this.simpleLabelItem4.Size = new System.Drawing.Size(187, 30);
            this.simpleLabelItem4.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.simpleLabelItem4.Text = "NG图像算法ID起始位置";
            this.simpleLabelItem4.TextSize = new System.Drawing.Size(180, 20);
            // 
            // layoutControlItem49
            // 
            this.layoutControlItem49.Control = this.txtX4NgAlgorithmToolId;
            this.layoutControlItem49.CustomizationFormText = "X";
            this.layoutControlItem49.Location = new System.Drawing.Point(187, 300);
            this.layoutControlItem49.Name = "layoutControlItem49";
            // A left padding of 6 and a 12-pixel caption for "X" produce the editor x of 220
            // traced above. The Y item uses the same padding starting at x 344.
            this.layoutControlItem49.Padding = new DevExpress.XtraLayout.Utils.Padding(6, 2, 2, 2);
            this.layoutControlItem49.Size = new System.Drawing.Size(157, 30);
            this.layoutControlItem49.Text = "X";
            this.layoutControlItem49.TextSize = new System.Drawing.Size(12, 20);
            // 
            // layoutControlItem50
            // 
            this.layoutControlItem50.Control = this.txtY4NgAlgorithmToolId;
            this.layoutControlItem50.CustomizationFormText = "Y";
            this.layoutControlItem50.Location = new System.Drawing.Point(344, 300);
            this.layoutControlItem50.Name = "layoutControlItem50";
            this.layoutControlItem50.Padding = new DevExpress.XtraLayout.Utils.Padding(6, 2, 2, 2);
            // The Y item's width of 179 ends the row at 344 + 179 = 523.
            this.layoutControlItem50.Size = new System.Drawing.Size(179, 30);
            this.layoutControlItem50.Text = "Y";
            this.layoutControlItem50.TextSize = new System.Drawing.Size(12, 20);
            // 
            // layoutControlItem61
            // 
            this.layoutControlItem61.Control = this.txtDetectionObjectPoolSize;
            this.layoutControlItem61.CustomizationFormText = "物料对象池容量";
            this.layoutControlItem61.Location = new System.Drawing.Point(0, 360);
            this.layoutControlItem61.MaxSize = new System.Drawing.Size(0, 30);
            this.layoutControlItem61.MinSize = new System.Drawing.Size(179, 30);
            this.layoutControlItem61.Name = "layoutControlItem61";
            this.layoutControlItem61.Size = new System.Drawing.Size(344, 30);
            this.layoutControlItem61.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            // The caption reads "物料对象池容量" (material object pool capacity). It shares row 360 with
            // the auto-reset sequence checkbox at x 344.
            this.layoutControlItem61.Text = "物料对象池容量";
            this.layoutControlItem61.TextSize = new System.Drawing.Size(180, 20);
            // 
            // layoutControlItem62
            // 
            this.layoutControlItem62.Control = this.chkAutoResetSequence;
            this.layoutControlItem62.CustomizationFormText = "layoutControlItem62";
            this.layoutControlItem62.Location = new System.Drawing.Point(344, 360);
            this.layoutControlItem62.MaxSize = new System.Drawing.Size(0, 30);
            this.layoutControlItem62.MinSize = new System.Drawing.Size(134, 30);
            this.layoutControlItem62.Name = "layoutControlItem62";
            this.layoutControlItem62.Size = new System.Drawing.Size(179, 30);
            this.layoutControlItem62.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItem62.TextSize = new System.Drawing.Size(0, 0);
            // The checkbox shows its own caption, so the item's caption is hidden.
            this.layoutControlItem62.TextVisible = false;
            // 
            // layoutControlItem20
            // 
            this.layoutControlItem20.Control = this.rdoUsingBarCodeAsImageFileName;
            // TopLeft alignment anchors the radio group to the upper left of its 30-pixel cell.
            this.layoutControlItem20.ControlAlignment = System.Drawing.ContentAlignment.TopLeft;
            this.layoutControlItem20.CustomizationFormText = "使用条码作为保存图片的文件名";
            this.layoutControlItem20.Location = new System.Drawing.Point(0, 90);
            this.layoutControlItem20.MaxSize = new System.Drawing.Size(0, 30);
            this.layoutControlItem20.MinSize = new System.Drawing.Size(178, 30);
            this.layoutControlItem20.Name = "layoutControlItem20";
            this.layoutControlItem20.Size = new System.Drawing.Size(523, 30);
            this.layoutControlItem20.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItem20.Text = "使用条码作为保存图片的文件名";
            this.layoutControlItem20.TextSize = new System.Drawing.Size(180, 14);
            // 
            // layoutControlItem65
            // 
            this.layoutControlItem65.Control = this.seMaxQueueSize4DetectionInProcess;
            this.layoutControlItem65.Location = new System.Drawing.Point(0, 510);
            this.layoutControlItem65.MaxSize = new System.Drawing.Size(0, 30);
            this.layoutControlItem65.MinSize = new System.Drawing.Size(109, 30);
            this.layoutControlItem65.Name = "layoutControlItem65";
            // The tooltip says that if material is fed faster than the system can process it, some
            // pieces are dropped without inspection.
            this.layoutControlItem65.OptionsToolTip.ToolTip = "如果进料太快，系统来不及处理，有些料会被丢弃不检";
            this.layoutControlItem65.Size = new System.Drawing.Size(523, 30);
            this.layoutControlItem65.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            // The caption reads "最大待检数量" (maximum number awaiting inspection). This is the last
            // editor row, at y 510.
            this.layoutControlItem65.Text = "最大待检数量";
            this.layoutControlItem65.TextSize = new System.Drawing.Size(180, 20);
            // 
            // xtraTabPageSetting2
            // 
            this.xtraTabPageSetting2.Controls.Add(this.layoutControlLighting);
            this.xtraTabPageSetting2.Name = "xtraTabPageSetting2";
            // PageVisible false hides this tab's header, so users cannot reach the lighting page,
            // even though all its controls are still created below.
            this.xtraTabPageSetting2.PageVisible = false;
            this.xtraTabPageSetting2.Size = new System.Drawing.Size(543, 597);
            // The page title reads "光源配置" (lighting configuration). Its 543 by 597 size matches
            // the settings page.
            this.xtraTabPageSetting2.Text = "光源配置";
            // 
            // layoutControlLighting
            // 
            this.layoutControlLighting.AllowCustomization = false;
            // Each editor is added to the layout control's Controls so the control can host and
            // arrange it.
            this.layoutControlLighting.Controls.Add(this.cmbIOBrand);
            this.layoutControlLighting.Controls.Add(this.bntLightClose);
            this.layoutControlLighting.Controls.Add(this.btnLightOpen);
            this.layoutControlLighting.Controls.Add(this.spnLightValue);
            this.layoutControlLighting.Controls.Add(this.spnLightChannel);
            this.layoutControlLighting.Controls.Add(this.cmbLightControllerPort);
            this.layoutControlLighting.Controls.Add(this.spnLightControllerChannels);
            this.layoutControlLighting.Controls.Add(this.cmbLightControllerBrand);
            this.layoutControlLighting.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layoutControlLighting.Location = new System.Drawing.Point(0, 0);
            this.layoutControlLighting.Name = "layoutControlLighting";
            // layoutControlGroup4 is the root group that arranges the lighting editors.
            this.layoutControlLighting.Root = this.layoutControlGroup4;
            this.layoutControlLighting.Size = new System.Drawing.Size(543, 597);
            this.layoutControlLighting.TabIndex = 0;
            this.layoutControlLighting.Text = "layoutControl1";
            // 
            // cmbIOBrand
            // 
            this.cmbIOBrand.Location = new System.Drawing.Point(137, 42);
            this.cmbIOBrand.Name = "cmbIOBrand";
            this.cmbIOBrand.Properties.AutoHeight = false;
            this.cmbIOBrand.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            // Brands can only be picked from the list, not typed, because the text editor is
            // disabled.
            this.cmbIOBrand.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cmbIOBrand.Size = new System.Drawing.Size(394, 31);
            // Lighting editors take their style from layoutControlLighting, not from
            // layoutControlDefault, so the two pages are styled separately.
            this.cmbIOBrand.StyleController = this.layoutControlLighting;
            this.cmbIOBrand.TabIndex = 5;
            // 
            // bntLightClose
            // 
            this.bntLightClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bntLightClose.Location = new System.Drawing.Point(311, 238);
            this.bntLightClose.Name = "bntLightClose";
            this.bntLightClose.Size = new System.Drawing.Size(170, 22);
            this.bntLightClose.StyleController = this.layoutControlLighting;
            this.bntLightClose.TabIndex = 24;
            this.bntLightClose.Text = "关闭";
            // The close button runs bntLightClose_Click. The button field name is spelled "bnt"
            // and must be used exactly as written.
            this.bntLightClose.Click += new System.EventHandler(this.bntLightClose_Click);
            // 
            // btnLightOpen
            // 
            this.btnLightOpen.Location = new System.Drawing.Point(62, 238);
            this.btnLightOpen.Name = "btnLightOpen";
            this.btnLightOpen.Size = new System.Drawing.Size(169, 22);
            this.btnLightOpen.StyleController = this.layoutControlLighting;
            this.btnLightOpen.TabIndex = 23;
            this.btnLightOpen.Text = "打开";
            // The open button runs btnLightOpen_Click. The caption reads "打开" (open).
            this.btnLightOpen.Click += new System.EventHandler(this.btnLightOpen_Click);
            // 
            // spnLightValue
            // 
            this.spnLightValue.EditValue = new decimal(new int[] {
            128,
            0,
            0,
            0});
            // The light value spinner is placed at (129, 200) inside the lighting layout.
            this.spnLightValue.Location = new System.Drawing.Point(129, 200);
        }
    }
}
