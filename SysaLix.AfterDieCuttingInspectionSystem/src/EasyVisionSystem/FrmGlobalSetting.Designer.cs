namespace SysaLix.EasyVisionSystem
{
    public partial class FrmGlobalSetting : DevExpress.XtraBars.Ribbon.RibbonForm
    {
        private void SetUpGeneralAndSecurityTabs() {
            this.colorPicEditMaskRegion.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.colorPicEditMaskRegion.Size = new System.Drawing.Size(276, 26);
            this.colorPicEditMaskRegion.StyleController = this.layoutControl4;
            this.colorPicEditMaskRegion.TabIndex = 12;
            // 
            // speFinishedProjectDetectionCacheTime
            // 
            this.speFinishedProjectDetectionCacheTime.EditValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.speFinishedProjectDetectionCacheTime.Location = new System.Drawing.Point(209, 282);
            this.speFinishedProjectDetectionCacheTime.Name = "speFinishedProjectDetectionCacheTime";
            this.speFinishedProjectDetectionCacheTime.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
            this.speFinishedProjectDetectionCacheTime.Properties.AutoHeight = false;
            this.speFinishedProjectDetectionCacheTime.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.speFinishedProjectDetectionCacheTime.Properties.IsFloatValue = false;
            this.speFinishedProjectDetectionCacheTime.Properties.Mask.EditMask = "N00";
            this.speFinishedProjectDetectionCacheTime.Properties.MaxValue = new decimal(new int[] {
            600,
            0,
            0,
            0});
            this.speFinishedProjectDetectionCacheTime.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.speFinishedProjectDetectionCacheTime.Size = new System.Drawing.Size(276, 26);
            this.speFinishedProjectDetectionCacheTime.StyleController = this.layoutControl4;
            this.speFinishedProjectDetectionCacheTime.TabIndex = 13;
            // 
            // spnRetryTimes
            // 
            this.spnRetryTimes.EditValue = new decimal(new int[] {
            3,
            0,
            0,
            0});
            this.spnRetryTimes.Location = new System.Drawing.Point(209, 252);
            this.spnRetryTimes.Name = "spnRetryTimes";
            this.spnRetryTimes.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
            this.spnRetryTimes.Properties.AutoHeight = false;
            this.spnRetryTimes.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.spnRetryTimes.Properties.IsFloatValue = false;
            this.spnRetryTimes.Properties.Mask.EditMask = "N00";
            this.spnRetryTimes.Properties.MaxValue = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.spnRetryTimes.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.spnRetryTimes.Size = new System.Drawing.Size(276, 26);
            this.spnRetryTimes.StyleController = this.layoutControl4;
            this.spnRetryTimes.TabIndex = 14;
            // 
            // spinWorkerThread
            // 
            this.spinWorkerThread.EditValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.spinWorkerThread.Location = new System.Drawing.Point(209, 312);
            this.spinWorkerThread.Name = "spinWorkerThread";
            this.spinWorkerThread.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
            this.spinWorkerThread.Properties.AutoHeight = false;
            this.spinWorkerThread.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.spinWorkerThread.Properties.IsFloatValue = false;
            this.spinWorkerThread.Properties.Mask.EditMask = "N00";
            this.spinWorkerThread.Properties.MaxValue = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.spinWorkerThread.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.spinWorkerThread.Size = new System.Drawing.Size(276, 26);
            this.spinWorkerThread.StyleController = this.layoutControl4;
            this.spinWorkerThread.TabIndex = 14;
            // 
            // rdoStarupFullScreen
            // 
            this.rdoStarupFullScreen.EditValue = false;
            this.rdoStarupFullScreen.Location = new System.Drawing.Point(209, 407);
            this.rdoStarupFullScreen.Name = "rdoStarupFullScreen";
            this.rdoStarupFullScreen.Properties.Columns = 2;
            this.rdoStarupFullScreen.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(false, "否 (False)"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(true, "是 (True)")});
            this.rdoStarupFullScreen.Size = new System.Drawing.Size(276, 26);
            this.rdoStarupFullScreen.StyleController = this.layoutControl4;
            this.rdoStarupFullScreen.TabIndex = 16;
            // 
            // colorPickTileBorder
            // 
            this.colorPickTileBorder.EditValue = System.Drawing.Color.Gold;
            this.colorPickTileBorder.Location = new System.Drawing.Point(209, 222);
            this.colorPickTileBorder.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.colorPickTileBorder.Name = "colorPickTileBorder";
            this.colorPickTileBorder.Properties.AutoHeight = false;
            this.colorPickTileBorder.Properties.AutomaticColor = System.Drawing.Color.Black;
            this.colorPickTileBorder.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.colorPickTileBorder.Size = new System.Drawing.Size(276, 26);
            this.colorPickTileBorder.StyleController = this.layoutControl4;
            this.colorPickTileBorder.TabIndex = 17;
            // 
            // colorTileItemForce
            // 
            this.colorTileItemForce.EditValue = System.Drawing.Color.White;
            this.colorTileItemForce.Location = new System.Drawing.Point(209, 192);
            this.colorTileItemForce.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.colorTileItemForce.Name = "colorTileItemForce";
            this.colorTileItemForce.Properties.AutoHeight = false;
            this.colorTileItemForce.Properties.AutomaticColor = System.Drawing.Color.Black;
            this.colorTileItemForce.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.colorTileItemForce.Size = new System.Drawing.Size(276, 26);
            this.colorTileItemForce.StyleController = this.layoutControl4;
            this.colorTileItemForce.TabIndex = 18;
            // 
            // spinRenderImageScale
            // 
            this.spinRenderImageScale.EditValue = new decimal(new int[] {
            5,
            0,
            0,
            65536});
            this.spinRenderImageScale.Location = new System.Drawing.Point(209, 342);
            this.spinRenderImageScale.Name = "spinRenderImageScale";
            this.spinRenderImageScale.Properties.AutoHeight = false;
            this.spinRenderImageScale.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.spinRenderImageScale.Properties.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.spinRenderImageScale.Properties.MaxValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.spinRenderImageScale.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.spinRenderImageScale.Size = new System.Drawing.Size(276, 26);
            this.spinRenderImageScale.StyleController = this.layoutControl4;
            this.spinRenderImageScale.TabIndex = 19;
            // 
            // rdoStarupStartListening
            // 
            this.rdoStarupStartListening.EditValue = false;
            this.rdoStarupStartListening.Location = new System.Drawing.Point(209, 437);
            this.rdoStarupStartListening.Name = "rdoStarupStartListening";
            this.rdoStarupStartListening.Properties.Columns = 2;
            this.rdoStarupStartListening.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(false, "否 (False)"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(true, "是 (True)")});
            this.rdoStarupStartListening.Size = new System.Drawing.Size(276, 26);
            this.rdoStarupStartListening.StyleController = this.layoutControl4;
            this.rdoStarupStartListening.TabIndex = 17;
            // 
            // cmbFontSize
            // 
            this.cmbFontSize.EditValue = "9";
            this.cmbFontSize.Location = new System.Drawing.Point(209, 42);
            this.cmbFontSize.Name = "cmbFontSize";
            this.cmbFontSize.Properties.AutoHeight = false;
            this.cmbFontSize.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmbFontSize.Properties.Items.AddRange(new object[] {
            "6",
            "7",
            "8",
            "9",
            "10",
            "11",
            "12"});
            this.cmbFontSize.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cmbFontSize.Size = new System.Drawing.Size(276, 26);
            this.cmbFontSize.StyleController = this.layoutControl4;
            this.cmbFontSize.TabIndex = 22;
            this.cmbFontSize.SelectedValueChanged += new System.EventHandler(this.cmbFontSize_SelectedValueChanged);
            // 
            // Root
            // 
            this.Root.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.False;
            this.Root.GroupBordersVisible = false;
            this.Root.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.lLanguage,
            this.lColor4Ng,
            this.lColor4Ok,
            this.lColor4DetectionArea,
            this.lColor4MaskArea,
            this.lFinishedProjectDetectionCacheTime,
            this.lCameraImageRetryTimes,
            this.lThreadPoolMinimumSize,
            this.lFullScreenWhenStarted,
            this.lColor4SelectedAlgorithmTool,
            this.lColor4AlgorithmToolFont,
            this.lImageRatio4UI,
            this.lStartMonitoringWhenStarted,
            this.lFontSize,
            this.emptySpaceItem2,
            this.layoutControlItem2,
            this.layoutControlItem20,
            this.layoutControlItem34});
            this.Root.Name = "Root";
            this.Root.Size = new System.Drawing.Size(497, 544);
            this.Root.TextVisible = false;
            // 
            // lLanguage
            // 
            this.lLanguage.Control = this.cmbLanguages;
            this.lLanguage.ControlAlignment = System.Drawing.ContentAlignment.TopLeft;
            this.lLanguage.CustomizationFormText = "语言";
            this.lLanguage.Location = new System.Drawing.Point(0, 0);
            this.lLanguage.MaxSize = new System.Drawing.Size(0, 30);
            this.lLanguage.MinSize = new System.Drawing.Size(1, 30);
            this.lLanguage.Name = "lLanguage";
            this.lLanguage.Size = new System.Drawing.Size(477, 30);
            this.lLanguage.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.lLanguage.Text = "语言";
            this.lLanguage.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.CustomSize;
            this.lLanguage.TextSize = new System.Drawing.Size(192, 20);
            this.lLanguage.TextToControlDistance = 5;
            // 
            // lColor4Ng
            // 
            this.lColor4Ng.Control = this.colorPicEditNG;
            this.lColor4Ng.ControlAlignment = System.Drawing.ContentAlignment.TopLeft;
            this.lColor4Ng.CustomizationFormText = "NG颜色";
            this.lColor4Ng.Location = new System.Drawing.Point(0, 90);
            this.lColor4Ng.MaxSize = new System.Drawing.Size(0, 30);
            this.lColor4Ng.MinSize = new System.Drawing.Size(1, 30);
            this.lColor4Ng.Name = "lColor4Ng";
            this.lColor4Ng.Size = new System.Drawing.Size(477, 30);
            this.lColor4Ng.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.lColor4Ng.Text = "NG颜色";
            this.lColor4Ng.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.CustomSize;
            this.lColor4Ng.TextSize = new System.Drawing.Size(192, 20);
            this.lColor4Ng.TextToControlDistance = 5;
            // 
            // lColor4Ok
            // 
            this.lColor4Ok.Control = this.colorPicEditOK;
            this.lColor4Ok.ControlAlignment = System.Drawing.ContentAlignment.TopLeft;
            this.lColor4Ok.CustomizationFormText = "OK颜色";
            this.lColor4Ok.Location = new System.Drawing.Point(0, 60);
            this.lColor4Ok.MaxSize = new System.Drawing.Size(0, 30);
            this.lColor4Ok.MinSize = new System.Drawing.Size(1, 30);
            this.lColor4Ok.Name = "lColor4Ok";
            this.lColor4Ok.Size = new System.Drawing.Size(477, 30);
            this.lColor4Ok.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.lColor4Ok.Text = "OK颜色";
            this.lColor4Ok.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.CustomSize;
            this.lColor4Ok.TextSize = new System.Drawing.Size(192, 20);
            this.lColor4Ok.TextToControlDistance = 5;
            // 
            // lColor4DetectionArea
            // 
            this.lColor4DetectionArea.Control = this.colorPicEditDetectionRegion;
            this.lColor4DetectionArea.ControlAlignment = System.Drawing.ContentAlignment.TopLeft;
            this.lColor4DetectionArea.CustomizationFormText = "检测区域颜色";
            this.lColor4DetectionArea.Location = new System.Drawing.Point(0, 120);
            this.lColor4DetectionArea.MaxSize = new System.Drawing.Size(0, 30);
            this.lColor4DetectionArea.MinSize = new System.Drawing.Size(1, 30);
            this.lColor4DetectionArea.Name = "lColor4DetectionArea";
            this.lColor4DetectionArea.Size = new System.Drawing.Size(477, 30);
            this.lColor4DetectionArea.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.lColor4DetectionArea.Text = "检测区域颜色";
            this.lColor4DetectionArea.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.CustomSize;
            this.lColor4DetectionArea.TextSize = new System.Drawing.Size(192, 20);
            this.lColor4DetectionArea.TextToControlDistance = 5;
            // 
            // lColor4MaskArea
            // 
            this.lColor4MaskArea.Control = this.colorPicEditMaskRegion;
            this.lColor4MaskArea.ControlAlignment = System.Drawing.ContentAlignment.TopLeft;
            this.lColor4MaskArea.CustomizationFormText = "屏蔽区域颜色";
            this.lColor4MaskArea.Location = new System.Drawing.Point(0, 150);
            this.lColor4MaskArea.MaxSize = new System.Drawing.Size(0, 30);
            this.lColor4MaskArea.MinSize = new System.Drawing.Size(1, 30);
            this.lColor4MaskArea.Name = "lColor4MaskArea";
            this.lColor4MaskArea.Size = new System.Drawing.Size(477, 30);
            this.lColor4MaskArea.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.lColor4MaskArea.Text = "屏蔽区域颜色";
            this.lColor4MaskArea.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.CustomSize;
            this.lColor4MaskArea.TextSize = new System.Drawing.Size(192, 20);
            this.lColor4MaskArea.TextToControlDistance = 5;
            // 
            // lFinishedProjectDetectionCacheTime
            // 
            this.lFinishedProjectDetectionCacheTime.Control = this.speFinishedProjectDetectionCacheTime;
            this.lFinishedProjectDetectionCacheTime.ControlAlignment = System.Drawing.ContentAlignment.TopLeft;
            this.lFinishedProjectDetectionCacheTime.CustomizationFormText = "检测结果缓存秒数";
            this.lFinishedProjectDetectionCacheTime.Location = new System.Drawing.Point(0, 270);
            this.lFinishedProjectDetectionCacheTime.MaxSize = new System.Drawing.Size(0, 30);
            this.lFinishedProjectDetectionCacheTime.MinSize = new System.Drawing.Size(1, 30);
            this.lFinishedProjectDetectionCacheTime.Name = "lFinishedProjectDetectionCacheTime";
            this.lFinishedProjectDetectionCacheTime.Size = new System.Drawing.Size(477, 30);
            this.lFinishedProjectDetectionCacheTime.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.lFinishedProjectDetectionCacheTime.Text = "检测结果缓存秒数";
            this.lFinishedProjectDetectionCacheTime.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.CustomSize;
            this.lFinishedProjectDetectionCacheTime.TextSize = new System.Drawing.Size(192, 20);
            this.lFinishedProjectDetectionCacheTime.TextToControlDistance = 5;
            // 
            // lCameraImageRetryTimes
            // 
            this.lCameraImageRetryTimes.Control = this.spnRetryTimes;
            this.lCameraImageRetryTimes.ControlAlignment = System.Drawing.ContentAlignment.TopLeft;
            this.lCameraImageRetryTimes.CustomizationFormText = "相机取图重试次数";
            this.lCameraImageRetryTimes.Location = new System.Drawing.Point(0, 240);
            this.lCameraImageRetryTimes.MaxSize = new System.Drawing.Size(0, 30);
            this.lCameraImageRetryTimes.MinSize = new System.Drawing.Size(1, 30);
            this.lCameraImageRetryTimes.Name = "lCameraImageRetryTimes";
            this.lCameraImageRetryTimes.Size = new System.Drawing.Size(477, 30);
            this.lCameraImageRetryTimes.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.lCameraImageRetryTimes.Text = "相机取图重试次数";
            this.lCameraImageRetryTimes.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.CustomSize;
            this.lCameraImageRetryTimes.TextSize = new System.Drawing.Size(192, 20);
            this.lCameraImageRetryTimes.TextToControlDistance = 5;
            // 
            // lThreadPoolMinimumSize
            // 
            this.lThreadPoolMinimumSize.Control = this.spinWorkerThread;
            this.lThreadPoolMinimumSize.ControlAlignment = System.Drawing.ContentAlignment.TopLeft;
            this.lThreadPoolMinimumSize.CustomizationFormText = "线程池最小线程数";
            this.lThreadPoolMinimumSize.Location = new System.Drawing.Point(0, 300);
            this.lThreadPoolMinimumSize.MaxSize = new System.Drawing.Size(0, 30);
            this.lThreadPoolMinimumSize.MinSize = new System.Drawing.Size(1, 30);
            this.lThreadPoolMinimumSize.Name = "lThreadPoolMinimumSize";
            this.lThreadPoolMinimumSize.Size = new System.Drawing.Size(477, 30);
            this.lThreadPoolMinimumSize.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.lThreadPoolMinimumSize.Text = "线程池最小线程数";
            this.lThreadPoolMinimumSize.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.CustomSize;
            this.lThreadPoolMinimumSize.TextSize = new System.Drawing.Size(192, 20);
            this.lThreadPoolMinimumSize.TextToControlDistance = 5;
            // 
            // lFullScreenWhenStarted
            // 
            this.lFullScreenWhenStarted.Control = this.rdoStarupFullScreen;
            this.lFullScreenWhenStarted.ControlAlignment = System.Drawing.ContentAlignment.TopLeft;
            this.lFullScreenWhenStarted.CustomizationFormText = "程序启动默认全屏";
            this.lFullScreenWhenStarted.Location = new System.Drawing.Point(0, 395);
            this.lFullScreenWhenStarted.MaxSize = new System.Drawing.Size(0, 30);
            this.lFullScreenWhenStarted.MinSize = new System.Drawing.Size(1, 30);
            this.lFullScreenWhenStarted.Name = "lFullScreenWhenStarted";
            this.lFullScreenWhenStarted.Size = new System.Drawing.Size(477, 30);
            this.lFullScreenWhenStarted.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.lFullScreenWhenStarted.Text = "程序启动全屏显示";
            this.lFullScreenWhenStarted.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.CustomSize;
            this.lFullScreenWhenStarted.TextSize = new System.Drawing.Size(192, 20);
            this.lFullScreenWhenStarted.TextToControlDistance = 5;
            // 
            // lColor4SelectedAlgorithmTool
            // 
            this.lColor4SelectedAlgorithmTool.Control = this.colorPickTileBorder;
            this.lColor4SelectedAlgorithmTool.ControlAlignment = System.Drawing.ContentAlignment.TopLeft;
            this.lColor4SelectedAlgorithmTool.CustomizationFormText = "工具选中边框颜色";
            this.lColor4SelectedAlgorithmTool.Location = new System.Drawing.Point(0, 210);
            this.lColor4SelectedAlgorithmTool.MaxSize = new System.Drawing.Size(0, 30);
            this.lColor4SelectedAlgorithmTool.MinSize = new System.Drawing.Size(1, 30);
            this.lColor4SelectedAlgorithmTool.Name = "lColor4SelectedAlgorithmTool";
            this.lColor4SelectedAlgorithmTool.Size = new System.Drawing.Size(477, 30);
            this.lColor4SelectedAlgorithmTool.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.lColor4SelectedAlgorithmTool.Text = "工具选中边框颜色";
            this.lColor4SelectedAlgorithmTool.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.CustomSize;
            this.lColor4SelectedAlgorithmTool.TextSize = new System.Drawing.Size(192, 20);
            this.lColor4SelectedAlgorithmTool.TextToControlDistance = 5;
            // 
            // lColor4AlgorithmToolFont
            // 
            this.lColor4AlgorithmToolFont.Control = this.colorTileItemForce;
            this.lColor4AlgorithmToolFont.ControlAlignment = System.Drawing.ContentAlignment.TopLeft;
            this.lColor4AlgorithmToolFont.CustomizationFormText = "工具字体颜色";
            this.lColor4AlgorithmToolFont.Location = new System.Drawing.Point(0, 180);
            this.lColor4AlgorithmToolFont.MaxSize = new System.Drawing.Size(0, 30);
            this.lColor4AlgorithmToolFont.MinSize = new System.Drawing.Size(1, 30);
            this.lColor4AlgorithmToolFont.Name = "lColor4AlgorithmToolFont";
            this.lColor4AlgorithmToolFont.Size = new System.Drawing.Size(477, 30);
            this.lColor4AlgorithmToolFont.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.lColor4AlgorithmToolFont.Text = "工具字体颜色";
            this.lColor4AlgorithmToolFont.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.CustomSize;
            this.lColor4AlgorithmToolFont.TextSize = new System.Drawing.Size(192, 20);
            this.lColor4AlgorithmToolFont.TextToControlDistance = 5;
            // 
            // lImageRatio4UI
            // 
            this.lImageRatio4UI.Control = this.spinRenderImageScale;
            this.lImageRatio4UI.ControlAlignment = System.Drawing.ContentAlignment.TopLeft;
            this.lImageRatio4UI.CustomizationFormText = "界面刷图缩放比例";
            this.lImageRatio4UI.Location = new System.Drawing.Point(0, 330);
            this.lImageRatio4UI.MaxSize = new System.Drawing.Size(0, 30);
            this.lImageRatio4UI.MinSize = new System.Drawing.Size(1, 30);
            this.lImageRatio4UI.Name = "lImageRatio4UI";
            this.lImageRatio4UI.Size = new System.Drawing.Size(477, 30);
            this.lImageRatio4UI.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.lImageRatio4UI.Text = "界面刷图缩放比例";
            this.lImageRatio4UI.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.CustomSize;
            this.lImageRatio4UI.TextSize = new System.Drawing.Size(192, 20);
            this.lImageRatio4UI.TextToControlDistance = 5;
            // 
            // lStartMonitoringWhenStarted
            // 
            this.lStartMonitoringWhenStarted.Control = this.rdoStarupStartListening;
            this.lStartMonitoringWhenStarted.ControlAlignment = System.Drawing.ContentAlignment.TopLeft;
            this.lStartMonitoringWhenStarted.CustomizationFormText = "程序启动开启监听";
            this.lStartMonitoringWhenStarted.Location = new System.Drawing.Point(0, 425);
            this.lStartMonitoringWhenStarted.MaxSize = new System.Drawing.Size(0, 30);
            this.lStartMonitoringWhenStarted.MinSize = new System.Drawing.Size(1, 30);
            this.lStartMonitoringWhenStarted.Name = "lStartMonitoringWhenStarted";
            this.lStartMonitoringWhenStarted.Size = new System.Drawing.Size(477, 30);
            this.lStartMonitoringWhenStarted.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.lStartMonitoringWhenStarted.Text = "程序启动开启监听";
            this.lStartMonitoringWhenStarted.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.CustomSize;
            this.lStartMonitoringWhenStarted.TextSize = new System.Drawing.Size(192, 20);
            this.lStartMonitoringWhenStarted.TextToControlDistance = 5;
            // 
            // lFontSize
            // 
            this.lFontSize.Control = this.cmbFontSize;
            this.lFontSize.ControlAlignment = System.Drawing.ContentAlignment.TopLeft;
            this.lFontSize.CustomizationFormText = "字体大小";
            this.lFontSize.Location = new System.Drawing.Point(0, 30);
            this.lFontSize.MaxSize = new System.Drawing.Size(0, 30);
            this.lFontSize.MinSize = new System.Drawing.Size(1, 30);
            this.lFontSize.Name = "lFontSize";
            this.lFontSize.Size = new System.Drawing.Size(477, 30);
            this.lFontSize.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.lFontSize.Text = "字体大小";
            this.lFontSize.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.CustomSize;
            this.lFontSize.TextSize = new System.Drawing.Size(192, 20);
            this.lFontSize.TextToControlDistance = 5;
            // 
            // emptySpaceItem2
            // 
            this.emptySpaceItem2.AllowHotTrack = false;
            this.emptySpaceItem2.Location = new System.Drawing.Point(0, 513);
            this.emptySpaceItem2.Name = "emptySpaceItem2";
            this.emptySpaceItem2.Size = new System.Drawing.Size(477, 11);
            this.emptySpaceItem2.TextSize = new System.Drawing.Size(0, 0);
            // 
            // layoutControlItem2
            // 
            this.layoutControlItem2.Control = this.rdoResetStatisticsInfoAfterStartingApplication;
            this.layoutControlItem2.Location = new System.Drawing.Point(0, 360);
            this.layoutControlItem2.MaxSize = new System.Drawing.Size(0, 39);
            this.layoutControlItem2.MinSize = new System.Drawing.Size(1, 30);
            this.layoutControlItem2.Name = "layoutControlItem2";
            this.layoutControlItem2.Size = new System.Drawing.Size(477, 35);
            this.layoutControlItem2.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItem2.Text = "启动软件重置统计数据";
            this.layoutControlItem2.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.CustomSize;
            this.layoutControlItem2.TextSize = new System.Drawing.Size(192, 20);
            this.layoutControlItem2.TextToControlDistance = 5;
            // 
            // layoutControlItem20
            // 
            this.layoutControlItem20.Control = this.seMinDiskFreeSpace4RawImage;
            this.layoutControlItem20.Location = new System.Drawing.Point(0, 455);
            this.layoutControlItem20.MaxSize = new System.Drawing.Size(0, 30);
            this.layoutControlItem20.MinSize = new System.Drawing.Size(176, 30);
            this.layoutControlItem20.Name = "layoutControlItem20";
            this.layoutControlItem20.Size = new System.Drawing.Size(477, 30);
            this.layoutControlItem20.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItem20.Text = "保存原始图片最少磁盘空间(GB)";
            this.layoutControlItem20.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.CustomSize;
            this.layoutControlItem20.TextSize = new System.Drawing.Size(192, 20);
            this.layoutControlItem20.TextToControlDistance = 5;
            // 
            // layoutControlItem34
            // 
            this.layoutControlItem34.Control = this.seMinDiskFreeSpace4NgImage;
            this.layoutControlItem34.Location = new System.Drawing.Point(0, 485);
            this.layoutControlItem34.Name = "layoutControlItem34";
            this.layoutControlItem34.Size = new System.Drawing.Size(477, 28);
            this.layoutControlItem34.Text = "保存NG图片最少磁盘空间(GB)";
            this.layoutControlItem34.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.CustomSize;
            this.layoutControlItem34.TextSize = new System.Drawing.Size(192, 20);
            this.layoutControlItem34.TextToControlDistance = 5;
            // 
            // tbpgSecurity
            // 
            this.tbpgSecurity.Controls.Add(this.lytctrlSecuritySetting);
            this.tbpgSecurity.Controls.Add(this.btnSaveSecuritySetting);
            this.tbpgSecurity.Controls.Add(this.ckbEnablePassword);
            this.tbpgSecurity.Name = "tbpgSecurity";
            this.tbpgSecurity.Size = new System.Drawing.Size(497, 544);
            this.tbpgSecurity.Text = "安全";
            // 
            // lytctrlSecuritySetting
            // 
            this.lytctrlSecuritySetting.AllowCustomization = false;
            this.lytctrlSecuritySetting.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.lytctrlSecuritySetting.Controls.Add(this.txtNewPassword);
            this.lytctrlSecuritySetting.Controls.Add(this.txtConfirmPassword);
            this.lytctrlSecuritySetting.Controls.Add(this.spnInterval);
            this.lytctrlSecuritySetting.Controls.Add(this.txtOldPassword);
            this.lytctrlSecuritySetting.Location = new System.Drawing.Point(9, 62);
            this.lytctrlSecuritySetting.Name = "lytctrlSecuritySetting";
            this.lytctrlSecuritySetting.Root = this.layoutControlGroup11;
            this.lytctrlSecuritySetting.Size = new System.Drawing.Size(474, 140);
            this.lytctrlSecuritySetting.TabIndex = 7;
            this.lytctrlSecuritySetting.Text = "layoutControl5";
            // 
            // txtNewPassword
            // 
            this.txtNewPassword.Location = new System.Drawing.Point(135, 42);
            this.txtNewPassword.Name = "txtNewPassword";
            this.txtNewPassword.Properties.AutoHeight = false;
            this.txtNewPassword.Properties.MaxLength = 20;
            this.txtNewPassword.Properties.PasswordChar = '*';
            this.txtNewPassword.Size = new System.Drawing.Size(327, 26);
            this.txtNewPassword.StyleController = this.lytctrlSecuritySetting;
            this.txtNewPassword.TabIndex = 5;
            // 
            // txtConfirmPassword
            // 
            this.txtConfirmPassword.EditValue = "";
            this.txtConfirmPassword.Location = new System.Drawing.Point(135, 72);
            this.txtConfirmPassword.Name = "txtConfirmPassword";
            this.txtConfirmPassword.Properties.AutoHeight = false;
            this.txtConfirmPassword.Properties.MaxLength = 20;
            this.txtConfirmPassword.Properties.PasswordChar = '*';
            this.txtConfirmPassword.Size = new System.Drawing.Size(327, 26);
            this.txtConfirmPassword.StyleController = this.lytctrlSecuritySetting;
            this.txtConfirmPassword.TabIndex = 6;
            // 
            // spnInterval
            // 
            this.spnInterval.EditValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.spnInterval.Location = new System.Drawing.Point(135, 102);
            this.spnInterval.Name = "spnInterval";
            this.spnInterval.Properties.AutoHeight = false;
            this.spnInterval.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.spnInterval.Properties.IsFloatValue = false;
            this.spnInterval.Properties.Mask.EditMask = "N00";
            this.spnInterval.Properties.MaxValue = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.spnInterval.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.spnInterval.Size = new System.Drawing.Size(327, 26);
            this.spnInterval.StyleController = this.lytctrlSecuritySetting;
            this.spnInterval.TabIndex = 7;
            // 
            // txtOldPassword
            // 
            this.txtOldPassword.Location = new System.Drawing.Point(135, 12);
            this.txtOldPassword.Name = "txtOldPassword";
            this.txtOldPassword.Properties.AutoHeight = false;
            this.txtOldPassword.Properties.MaxLength = 20;
            this.txtOldPassword.Properties.PasswordChar = '*';
            this.txtOldPassword.Size = new System.Drawing.Size(327, 26);
            this.txtOldPassword.StyleController = this.lytctrlSecuritySetting;
            this.txtOldPassword.TabIndex = 4;
            // 
            // layoutControlGroup11
            // 
            this.layoutControlGroup11.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.False;
            this.layoutControlGroup11.GroupBordersVisible = false;
            this.layoutControlGroup11.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem66,
            this.layoutControlItem67,
            this.layoutControlItem68,
            this.layoutControlItem65});
            this.layoutControlGroup11.Name = "layoutControlGroup11";
            this.layoutControlGroup11.Size = new System.Drawing.Size(474, 140);
            this.layoutControlGroup11.TextVisible = false;
            // 
            // layoutControlItem66
            // 
            this.layoutControlItem66.Control = this.txtNewPassword;
            this.layoutControlItem66.ControlAlignment = System.Drawing.ContentAlignment.TopLeft;
            this.layoutControlItem66.CustomizationFormText = "新密码";
            this.layoutControlItem66.Location = new System.Drawing.Point(0, 30);
            this.layoutControlItem66.MaxSize = new System.Drawing.Size(0, 30);
            this.layoutControlItem66.MinSize = new System.Drawing.Size(178, 30);
            this.layoutControlItem66.Name = "layoutControlItem66";
            this.layoutControlItem66.Size = new System.Drawing.Size(454, 30);
            this.layoutControlItem66.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItem66.Text = "新密码";
            this.layoutControlItem66.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.CustomSize;
            this.layoutControlItem66.TextSize = new System.Drawing.Size(120, 20);
            this.layoutControlItem66.TextToControlDistance = 3;
            // 
            // layoutControlItem67
            // 
            this.layoutControlItem67.Control = this.txtConfirmPassword;
            this.layoutControlItem67.ControlAlignment = System.Drawing.ContentAlignment.TopLeft;
            this.layoutControlItem67.CustomizationFormText = "确认密码";
            this.layoutControlItem67.Location = new System.Drawing.Point(0, 60);
            this.layoutControlItem67.MaxSize = new System.Drawing.Size(0, 30);
            this.layoutControlItem67.MinSize = new System.Drawing.Size(178, 30);
            this.layoutControlItem67.Name = "layoutControlItem67";
            this.layoutControlItem67.Size = new System.Drawing.Size(454, 30);
            this.layoutControlItem67.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItem67.Text = "确认密码";
            this.layoutControlItem67.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.CustomSize;
            this.layoutControlItem67.TextSize = new System.Drawing.Size(120, 20);
            this.layoutControlItem67.TextToControlDistance = 3;
            // 
            // layoutControlItem68
            // 
            this.layoutControlItem68.Control = this.spnInterval;
            this.layoutControlItem68.ControlAlignment = System.Drawing.ContentAlignment.TopLeft;
            this.layoutControlItem68.CustomizationFormText = "重输密码间隔（分钟）";
            this.layoutControlItem68.Location = new System.Drawing.Point(0, 90);
            this.layoutControlItem68.MaxSize = new System.Drawing.Size(0, 30);
            this.layoutControlItem68.MinSize = new System.Drawing.Size(178, 30);
            this.layoutControlItem68.Name = "layoutControlItem68";
            this.layoutControlItem68.Size = new System.Drawing.Size(454, 30);
            this.layoutControlItem68.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItem68.Text = "重输密码间隔（分钟）";
            this.layoutControlItem68.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.CustomSize;
            this.layoutControlItem68.TextSize = new System.Drawing.Size(120, 20);
            this.layoutControlItem68.TextToControlDistance = 3;
            // 
            // layoutControlItem65
            // 
            this.layoutControlItem65.Control = this.txtOldPassword;
            this.layoutControlItem65.ControlAlignment = System.Drawing.ContentAlignment.TopLeft;
            this.layoutControlItem65.CustomizationFormText = "旧密码";
            this.layoutControlItem65.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItem65.MaxSize = new System.Drawing.Size(0, 30);
            this.layoutControlItem65.MinSize = new System.Drawing.Size(178, 30);
            this.layoutControlItem65.Name = "layoutControlItem65";
            this.layoutControlItem65.Size = new System.Drawing.Size(454, 30);
            this.layoutControlItem65.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItem65.Text = "旧密码";
            this.layoutControlItem65.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.CustomSize;
            this.layoutControlItem65.TextSize = new System.Drawing.Size(120, 20);
            this.layoutControlItem65.TextToControlDistance = 3;
            // 
            // btnSaveSecuritySetting
            // 
            this.btnSaveSecuritySetting.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSaveSecuritySetting.Location = new System.Drawing.Point(397, 22);
            this.btnSaveSecuritySetting.Name = "btnSaveSecuritySetting";
            this.btnSaveSecuritySetting.Size = new System.Drawing.Size(75, 23);
            this.btnSaveSecuritySetting.TabIndex = 6;
            this.btnSaveSecuritySetting.Text = "保存";
            this.btnSaveSecuritySetting.Click += new System.EventHandler(this.btnSaveSecuritySetting_Click);
            // 
            // ckbEnablePassword
            // 
            this.ckbEnablePassword.Location = new System.Drawing.Point(20, 20);
            this.ckbEnablePassword.Name = "ckbEnablePassword";
            this.ckbEnablePassword.Properties.Caption = "启用密码";
            this.ckbEnablePassword.Size = new System.Drawing.Size(75, 18);
            this.ckbEnablePassword.TabIndex = 5;
            this.ckbEnablePassword.CheckedChanged += new System.EventHandler(this.ckbEnablePassword_CheckedChanged);
            // 
            // xtraTabPageSetting1
            // 
            this.xtraTabPageSetting1.Controls.Add(this.layoutControlDefault);
            this.xtraTabPageSetting1.Name = "xtraTabPageSetting1";
            this.xtraTabPageSetting1.PageVisible = false;
            this.xtraTabPageSetting1.Size = new System.Drawing.Size(497, 544);
            this.xtraTabPageSetting1.Text = "项目配置";
            // 
            // layoutControlDefault
            // 
            this.layoutControlDefault.AllowCustomization = false;
            this.layoutControlDefault.Controls.Add(this.chkAutoResetSequence);
            this.layoutControlDefault.Controls.Add(this.txtDetectionObjectPoolSize);
            this.layoutControlDefault.Controls.Add(this.txtY4NgAlgorithmToolId);
            this.layoutControlDefault.Controls.Add(this.txtX4NgAlgorithmToolId);
            this.layoutControlDefault.Controls.Add(this.spnEdtFontSize);
            this.layoutControlDefault.Controls.Add(this.spnEdtPenWidth);
            this.layoutControlDefault.Controls.Add(this.rdgrpDisplayNgAlogrithmToolIds);
            this.layoutControlDefault.Controls.Add(this.rdoDetectFeedMode);
            this.layoutControlDefault.Controls.Add(this.rdoSaveNgRoi);
            this.layoutControlDefault.Controls.Add(this.lblSaveNgResolution);
            this.layoutControlDefault.Controls.Add(this.spinSaveNgResolution);
            this.layoutControlDefault.Controls.Add(this.cmbSaveNgFormat);
            this.layoutControlDefault.Controls.Add(this.cmbSaveRawFormat);
            this.layoutControlDefault.Controls.Add(this.rdoSaveNgImage);
            this.layoutControlDefault.Controls.Add(this.chkIsOnlyNGRoi);
            this.layoutControlDefault.Controls.Add(this.chkIsEnableRenderCamera);
            this.layoutControlDefault.Controls.Add(this.spinRenderCameraInterval);
            this.layoutControlDefault.Controls.Add(this.radioDetectRefreshMode);
            this.layoutControlDefault.Controls.Add(this.spinUiRefreshInterval);
            this.layoutControlDefault.Controls.Add(this.radioDetectMode);
            this.layoutControlDefault.Controls.Add(this.rdoSaveRawImage);
            this.layoutControlDefault.Controls.Add(this.spinSaveRawResolution);
            this.layoutControlDefault.Controls.Add(this.lblSaveRawResolution);
            this.layoutControlDefault.Controls.Add(this.UnitType);
            this.layoutControlDefault.Controls.Add(this.textBox1);
            this.layoutControlDefault.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layoutControlDefault.HiddenItems.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem3});
            this.layoutControlDefault.Location = new System.Drawing.Point(0, 0);
            this.layoutControlDefault.Name = "layoutControlDefault";
            this.layoutControlDefault.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(706, 132, 458, 422);
            this.layoutControlDefault.Root = this.layoutControlGroup1;
            this.layoutControlDefault.Size = new System.Drawing.Size(497, 544);
            this.layoutControlDefault.TabIndex = 1;
            this.layoutControlDefault.Text = "layoutControl1";
            // 
            // chkAutoResetSequence
            // 
            this.chkAutoResetSequence.EditValue = true;
            this.chkAutoResetSequence.Location = new System.Drawing.Point(325, 342);
            this.chkAutoResetSequence.Name = "chkAutoResetSequence";
            this.chkAutoResetSequence.Properties.AutoHeight = false;
            this.chkAutoResetSequence.Properties.Caption = "是否自动重置物料序号";
            this.chkAutoResetSequence.Size = new System.Drawing.Size(160, 26);
            this.chkAutoResetSequence.StyleController = this.layoutControlDefault;
            this.chkAutoResetSequence.TabIndex = 28;
            // 
            // txtDetectionObjectPoolSize
            // 
            this.txtDetectionObjectPoolSize.EditValue = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.txtDetectionObjectPoolSize.Location = new System.Drawing.Point(209, 342);
            this.txtDetectionObjectPoolSize.Name = "txtDetectionObjectPoolSize";
            this.txtDetectionObjectPoolSize.Properties.AutoHeight = false;
            this.txtDetectionObjectPoolSize.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.txtDetectionObjectPoolSize.Properties.IsFloatValue = false;
            this.txtDetectionObjectPoolSize.Properties.MaxLength = 3;
            this.txtDetectionObjectPoolSize.Properties.MaxValue = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.txtDetectionObjectPoolSize.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.txtDetectionObjectPoolSize.Size = new System.Drawing.Size(112, 26);
            this.txtDetectionObjectPoolSize.StyleController = this.layoutControlDefault;
            this.txtDetectionObjectPoolSize.TabIndex = 25;
            // 
            // txtY4NgAlgorithmToolId
            // 
            this.txtY4NgAlgorithmToolId.EditValue = "50";
            this.txtY4NgAlgorithmToolId.Location = new System.Drawing.Point(351, 282);
            this.txtY4NgAlgorithmToolId.Name = "txtY4NgAlgorithmToolId";
            this.txtY4NgAlgorithmToolId.Properties.AutoHeight = false;
            this.txtY4NgAlgorithmToolId.Properties.Mask.EditMask = "[1-9][0-9]{1,4}";
            this.txtY4NgAlgorithmToolId.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            this.txtY4NgAlgorithmToolId.Size = new System.Drawing.Size(134, 26);
            this.txtY4NgAlgorithmToolId.StyleController = this.layoutControlDefault;
            this.txtY4NgAlgorithmToolId.TabIndex = 27;
            // 
            // txtX4NgAlgorithmToolId
            // 
            this.txtX4NgAlgorithmToolId.EditValue = "50";
            this.txtX4NgAlgorithmToolId.Location = new System.Drawing.Point(233, 282);
            this.txtX4NgAlgorithmToolId.Name = "txtX4NgAlgorithmToolId";
            this.txtX4NgAlgorithmToolId.Properties.AutoHeight = false;
            this.txtX4NgAlgorithmToolId.Properties.Mask.EditMask = "[1-9][0-9]{1,4}";
            this.txtX4NgAlgorithmToolId.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            this.txtX4NgAlgorithmToolId.Size = new System.Drawing.Size(93, 26);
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
            this.spnEdtFontSize.Location = new System.Drawing.Point(209, 72);
            this.spnEdtFontSize.Name = "spnEdtFontSize";
            this.spnEdtFontSize.Properties.AutoHeight = false;
            this.spnEdtFontSize.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.spnEdtFontSize.Properties.IsFloatValue = false;
        }
    }
}
