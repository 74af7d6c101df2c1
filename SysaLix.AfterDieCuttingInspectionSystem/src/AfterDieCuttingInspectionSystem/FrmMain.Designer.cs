using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Alerter;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraBars.ToastNotifications;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraLayout;
using SysaLix.AfterDieCuttingInspectionSystem.Tools;
using SysaLix.EasyCanvas.WindowsForms;

namespace SysaLix.AfterDieCuttingInspectionSystem
{
    partial class FrmMain
    {
        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new Container();
            this.ribbon = new RibbonControl();
            this.applicationMenu = new ApplicationMenu(this.components);
            this.pmSaveProject = new PopupMenu(this.components);
            this.pmAlgorithmTool = new PopupMenu(this.components);
            this.ritxtBarCode = new RepositoryItemTextEdit();
            this.rpProject = new RibbonPage();
            this.rpgProject = new RibbonPageGroup();
            this.ribbonPageGroup1 = new RibbonPageGroup();
            this.rpgReferenceImageSetup = new RibbonPageGroup();
            this.ribbonPageGroup2 = new RibbonPageGroup();
            this.rpgOther = new RibbonPageGroup();
            this.rpHelp = new RibbonPage();
            this.rpgHelp = new RibbonPageGroup();
            this.ribbonStatusBar = new RibbonStatusBar();
            this.toastNotificationsManager = new ToastNotificationsManager(this.components);
            this.alertControl = new AlertControl(this.components);
            this.folderBrowserDialog = new FolderBrowserDialog();
            this.imageList = new ImageList(this.components);
            this.sccMainView = new SplitContainerControl();
            this.pcTopView = new PanelControl();
            this.canvasPanel = new CanvasPanel();
            this.pcDetectionResult = new PanelControl();
            this.peDetectionResult = new PictureEdit();
            this.layoutControl1 = new LayoutControl();
            this.labelControl1 = new LabelControl();
            this.lcTotalCount = new LabelControl();
            this.labelControl3 = new LabelControl();
            this.lcNgCount = new LabelControl();
            this.labelControl4 = new LabelControl();
            this.lcYield = new LabelControl();
            this.labelControl5 = new LabelControl();
            this.lcElapsedTime = new LabelControl();
            this.Root = new LayoutControlGroup();
            this.layoutControlItem1 = new LayoutControlItem();
            this.layoutControlItem2 = new LayoutControlItem();
            this.layoutControlItem3 = new LayoutControlItem();
            this.layoutControlItem4 = new LayoutControlItem();
            this.layoutControlItem5 = new LayoutControlItem();
            this.layoutControlItem6 = new LayoutControlItem();
            this.layoutControlItem7 = new LayoutControlItem();
            this.layoutControlItem8 = new LayoutControlItem();
            this.pnlDeviceState = new Panel();
            this.splitContainerControl = new SplitContainerControl();
            this.simpleButton1 = new SimpleButton();
            this.simpleButton3 = new SimpleButton();
            this.tileControl6 = new TileControl();
            this.tileGroup4 = new TileGroup();
            this.splitContainerControl2 = new SplitContainerControl();
            this.btnBackLightAlgorithmToolAdd = new SimpleButton();
            this.tileControl1 = new TileControl();
            this.lbMessage = new ListBox();
            ((ISupportInitialize)(this.ribbon)).BeginInit();
            ((ISupportInitialize)(this.layoutControl1)).BeginInit();
            this.SuspendLayout();
            // 
            // ribbon items
            // 
            this.biNewProject = Item("biNewProject", "新建项目", biNewProject_ItemClick);
            this.biOpenProject = Item("biOpenProject", "打开项目", null);
            this.biDeleteProject = Item("biDeleteProject", "删除项目", null);
            this.biEditProject = Item("biEditProject", "编辑项目", biEditProject_ItemClick);
            this.biOpenProjectLink = Item("biOpenProjectLink", "打开项目", null);
            this.biSaveProjectLink = Item("biSaveProjectLink", "保存项目", null);
            this.biSaveProject = Item("biSaveProject", "保存项目", null);
            this.pmbiSaveProject = Item("pmbiSaveProject", "保存", null);
            this.pmbiSaveAsProject = Item("pmbiSaveAsProject", "另存为", null);
            this.ambiDeviceSetting = Item("ambiDeviceSetting", "设备设置", null);
            this.ambiCameraSetup = Item("ambiCameraSetup", "相机设置", ambiCameraSetup_ItemClick);
            this.ambiGlobalSetting = Item("ambiGlobalSetting", "全局设置", ambiGlobalSetting_ItemClick);
            this.ambiCameraCalibration = Item("ambiCameraCalibration", "相机标定", null);
            this.ambiCameraRectify = Item("ambiCameraRectify", "相机校正", null);
            this.ambiProjectSetting = Item("ambiProjectSetting", "项目设置", null);
            this.ambiDataConsistency = Item("ambiDataConsistency", "数据一致性", null);
            this.ambiBackup = Item("ambiBackup", "备份", null);
            this.barButtonItem7 = Item("barButtonItem7", "barButtonItem7", null);
            this.barButtonItem1 = Item("barButtonItem1", "barButtonItem1", null);
            this.barButtonItem2 = Item("barButtonItem2", "barButtonItem2", null);
            this.barButtonItem3 = Item("barButtonItem3", "barButtonItem3", null);
            this.biAlgorithmToolAdd = Item("biAlgorithmToolAdd", "添加算法工具", this.biAlgorithmToolAdd_ItemClick);
            this.bbAlgorithmToolEdit = Item("bbAlgorithmToolEdit", "编辑", this.bbAlgorithmToolEdit_ItemClick);
            this.bbAlgorithmToolCopy = Item("bbAlgorithmToolCopy", "复制", this.bbAlgorithmToolCopy_ItemClick);
            this.bbAlgorithmToolPaste = Item("bbAlgorithmToolPaste", "粘贴", this.bbAlgorithmToolPaste_ItemClick);
            this.bbAlgorithmToolDelete = Item("bbAlgorithmToolDelete", "删除", this.bbAlgorithmToolDelete_ItemClick);
            this.biPositionSetup = Item("biPositionSetup", "位置设置", null);
            this.biClearStatisticsInfo = Item("biClearStatisticsInfo", "清除统计", this.biClearStatisticsInfo_ItemClick);
            this.biClearStatisticsInfoLink = Item("biClearStatisticsInfoLink", "清除统计", this.biClearStatisticsInfo_ItemClick);
            this.biExportToCSV = Item("biExportToCSV", "导出CSV", null);
            this.biRuntimeInfo = Item("biRuntimeInfo", "运行信息", null);
            this.biStartDetection = Item("biStartDetection", "开始检测", this.biStartDetection_ItemClick);
            this.pmbiStartDetection = Item("pmbiStartDetection", "开始检测", this.biStartDetection_ItemClick);
            this.biStopDetection = Item("biStopDetection", "停止检测", this.biStopDetection_ItemClick);
            this.btnDetectLocalImage = Item("btnDetectLocalImage", "检测本地图片", this.btnDetectLocalImage_ItemClick);
            this.btnViewNgImage = Item("btnViewNgImage", "查看NG图片", this.btnViewNgImage_ItemClick);
            this.bbiBarCode = Item("bbiBarCode", "条码", null);
            this.btnAlgorithmToolDependency = Item("btnAlgorithmToolDependency", "算法依赖", null);
            this.btnLog = Item("btnLog", "日志", null);
            this.biDeviceTurning = Item("biDeviceTurning", "设备调试", null);
            this.biImageSetup = Item("biImageSetup", "图像设置", biImageSetup_ItemClick);
            this.biRepeatability = Item("biRepeatability", "重复性测试", null);
            this.biHelp = Item("biHelp", "帮助", null);
            this.biAbout = Item("biAbout", "关于", null);
            this.biCompany = new BarStaticItem() { Name = "biCompany", Caption = "SysaLix" };
            this.biVersion = new BarStaticItem() { Name = "biVersion" };
            this.barOfflineMode = new BarStaticItem() { Name = "barOfflineMode" };
            this.skinDropDownButtonItem2 = new SkinDropDownButtonItem() { Name = "skinDropDownButtonItem2" };
            this.skinPaletteDropDownButtonItem2 = new SkinPaletteDropDownButtonItem() { Name = "skinPaletteDropDownButtonItem2" };
            this.beiBarCode = new BarEditItem() { Name = "beiBarCode", Caption = "条码", Edit = this.ritxtBarCode, EditWidth = 200 };
            this.biSaveProject.ButtonStyle = BarButtonStyle.DropDown;
            this.biSaveProject.DropDownControl = this.pmSaveProject;
            // 
            // ribbon
            // 
            this.ribbon.Name = "ribbon";
            this.ribbon.Dock = DockStyle.Top;
            this.ribbon.ApplicationButtonDropDownControl = this.applicationMenu;
            this.ribbon.Items.AddRange(new BarItem[] {
            this.biNewProject, this.biOpenProject, this.biDeleteProject, this.biEditProject, this.biOpenProjectLink, this.biSaveProjectLink,
            this.biSaveProject, this.pmbiSaveProject, this.pmbiSaveAsProject, this.ambiDeviceSetting, this.ambiCameraSetup, this.ambiGlobalSetting,
            this.ambiCameraCalibration, this.ambiCameraRectify, this.ambiProjectSetting, this.ambiDataConsistency, this.ambiBackup, this.barButtonItem7,
            this.barButtonItem1, this.barButtonItem2, this.barButtonItem3, this.biAlgorithmToolAdd, this.bbAlgorithmToolEdit, this.bbAlgorithmToolCopy,
            this.bbAlgorithmToolPaste, this.bbAlgorithmToolDelete, this.biPositionSetup, this.biClearStatisticsInfo, this.biClearStatisticsInfoLink,
            this.biExportToCSV, this.biRuntimeInfo, this.biStartDetection, this.pmbiStartDetection, this.biStopDetection, this.btnDetectLocalImage,
            this.btnViewNgImage, this.bbiBarCode, this.btnAlgorithmToolDependency, this.btnLog, this.biDeviceTurning, this.biImageSetup,
            this.biRepeatability, this.biHelp, this.biAbout, this.biCompany, this.biVersion, this.barOfflineMode, this.skinDropDownButtonItem2,
            this.skinPaletteDropDownButtonItem2, this.beiBarCode});
            this.ribbon.Pages.AddRange(new RibbonPage[] { this.rpProject, this.rpHelp });
            // 
            // applicationMenu
            // 
            this.applicationMenu.Name = "applicationMenu";
            this.applicationMenu.ItemLinks.Add(this.ambiDeviceSetting);
            this.applicationMenu.ItemLinks.Add(this.ambiCameraSetup);
            this.applicationMenu.ItemLinks.Add(this.ambiProjectSetting);
            this.applicationMenu.ItemLinks.Add(this.ambiCameraCalibration);
            this.applicationMenu.ItemLinks.Add(this.ambiCameraRectify);
            this.applicationMenu.ItemLinks.Add(this.ambiDataConsistency);
            this.applicationMenu.ItemLinks.Add(this.ambiBackup);
            this.applicationMenu.ItemLinks.Add(this.ambiGlobalSetting, true);
            // 
            // pmSaveProject, pmAlgorithmTool
            // 
            this.pmSaveProject.Name = "pmSaveProject";
            this.pmSaveProject.ItemLinks.Add(this.pmbiSaveProject);
            this.pmSaveProject.ItemLinks.Add(this.pmbiSaveAsProject);
            this.pmAlgorithmTool.Name = "pmAlgorithmTool";
            this.pmAlgorithmTool.ItemLinks.Add(this.bbAlgorithmToolEdit);
            this.pmAlgorithmTool.ItemLinks.Add(this.bbAlgorithmToolCopy);
            this.pmAlgorithmTool.ItemLinks.Add(this.bbAlgorithmToolPaste);
            this.pmAlgorithmTool.ItemLinks.Add(this.bbAlgorithmToolDelete, true);
            this.bbAlgorithmToolEdit.ItemShortcut = new BarShortcut(Keys.Control | Keys.E);
            this.bbAlgorithmToolCopy.ItemShortcut = new BarShortcut(Keys.Control | Keys.C);
            this.bbAlgorithmToolPaste.ItemShortcut = new BarShortcut(Keys.Control | Keys.V);
            this.bbAlgorithmToolDelete.ItemShortcut = new BarShortcut(Keys.Delete);
            // 
            // ribbon pages and groups
            // 
            this.rpProject.Name = "rpProject";
            this.rpProject.Text = "项目";
            this.rpProject.Groups.AddRange(new RibbonPageGroup[] { this.rpgProject, this.ribbonPageGroup1, this.rpgReferenceImageSetup, this.ribbonPageGroup2, this.rpgOther });
            this.rpgProject.Name = "rpgProject";
            this.rpgProject.Text = "项目";
            this.rpgProject.ItemLinks.Add(this.biNewProject);
            this.rpgProject.ItemLinks.Add(this.biOpenProject);
            this.rpgProject.ItemLinks.Add(this.biEditProject);
            this.rpgProject.ItemLinks.Add(this.biDeleteProject);
            this.rpgProject.ItemLinks.Add(this.biSaveProject);
            this.ribbonPageGroup1.Name = "ribbonPageGroup1";
            this.ribbonPageGroup1.Text = "检测";
            this.ribbonPageGroup1.ItemLinks.Add(this.biStartDetection);
            this.ribbonPageGroup1.ItemLinks.Add(this.biStopDetection);
            this.ribbonPageGroup1.ItemLinks.Add(this.btnDetectLocalImage);
            this.ribbonPageGroup1.ItemLinks.Add(this.btnViewNgImage);
            this.rpgReferenceImageSetup.Name = "rpgReferenceImageSetup";
            this.rpgReferenceImageSetup.Text = "图像与算法";
            this.rpgReferenceImageSetup.ItemLinks.Add(this.biImageSetup);
            this.rpgReferenceImageSetup.ItemLinks.Add(this.biPositionSetup);
            this.rpgReferenceImageSetup.ItemLinks.Add(this.biAlgorithmToolAdd);
            this.rpgReferenceImageSetup.ItemLinks.Add(this.btnAlgorithmToolDependency);
            this.ribbonPageGroup2.Name = "ribbonPageGroup2";
            this.ribbonPageGroup2.Text = "设备";
            this.ribbonPageGroup2.ItemLinks.Add(this.biDeviceTurning);
            this.ribbonPageGroup2.ItemLinks.Add(this.biRepeatability);
            this.rpgOther.Name = "rpgOther";
            this.rpgOther.Text = "其他";
            this.rpgOther.ItemLinks.Add(this.biClearStatisticsInfo);
            this.rpgOther.ItemLinks.Add(this.biExportToCSV);
            this.rpgOther.ItemLinks.Add(this.biRuntimeInfo);
            this.rpgOther.ItemLinks.Add(this.btnLog);
            this.rpgOther.ItemLinks.Add(this.bbiBarCode);
            this.rpgOther.ItemLinks.Add(this.beiBarCode);
            this.rpHelp.Name = "rpHelp";
            this.rpHelp.Text = "帮助";
            this.rpHelp.Groups.Add(this.rpgHelp);
            this.rpgHelp.Name = "rpgHelp";
            this.rpgHelp.Text = "帮助";
            this.rpgHelp.ItemLinks.Add(this.biHelp);
            this.rpgHelp.ItemLinks.Add(this.biAbout);
            // 
            // ribbonStatusBar
            // 
            this.ribbonStatusBar.Name = "ribbonStatusBar";
            this.ribbonStatusBar.Ribbon = this.ribbon;
            this.ribbonStatusBar.ItemLinks.Add(this.biCompany);
            this.ribbonStatusBar.ItemLinks.Add(this.biVersion);
            this.ribbonStatusBar.ItemLinks.Add(this.barOfflineMode);
            this.ribbonStatusBar.ItemLinks.Add(this.biClearStatisticsInfoLink);
            this.ribbonStatusBar.ItemLinks.Add(this.biOpenProjectLink);
            this.ribbonStatusBar.ItemLinks.Add(this.biSaveProjectLink);
            this.ribbonStatusBar.ItemLinks.Add(this.pmbiStartDetection);
            // 
            // imageList: 0 未激活, 1 当前状态, 2 NG状态
            // 
            this.imageList.ImageSize = new Size(16, 16);
            this.imageList.Images.Add(Properties.Resources.state_off);
            this.imageList.Images.Add(Properties.Resources.state_on);
            this.imageList.Images.Add(Properties.Resources.state_ng);
            // 
            // sccMainView: 左侧画布，右侧检测结果、设备状态、算法工具和消息
            // 
            this.sccMainView.Name = "sccMainView";
            this.sccMainView.Dock = DockStyle.Fill;
            this.sccMainView.FixedPanel = DevExpress.XtraEditors.SplitFixedPanel.Panel2;
            this.sccMainView.SplitterPosition = 420;
            this.sccMainView.Panel1.Controls.Add(this.pcTopView);
            this.sccMainView.Panel2.Controls.Add(this.splitContainerControl);
            this.sccMainView.Panel2.Controls.Add(this.splitContainerControl2);
            this.sccMainView.Panel2.Controls.Add(this.lbMessage);
            this.sccMainView.Panel2.Controls.Add(this.pnlDeviceState);
            this.sccMainView.Panel2.Controls.Add(this.pcDetectionResult);
            this.pcTopView.Name = "pcTopView";
            this.pcTopView.Dock = DockStyle.Fill;
            this.pcTopView.Controls.Add(this.canvasPanel);
            this.canvasPanel.Name = "canvasPanel";
            this.canvasPanel.Dock = DockStyle.Fill;
            // 
            // pcDetectionResult: 检测结果图标与统计信息
            // 
            this.pcDetectionResult.Name = "pcDetectionResult";
            this.pcDetectionResult.Dock = DockStyle.Top;
            this.pcDetectionResult.Height = 110;
            this.pcDetectionResult.Controls.Add(this.layoutControl1);
            this.pcDetectionResult.Controls.Add(this.peDetectionResult);
            this.peDetectionResult.Name = "peDetectionResult";
            this.peDetectionResult.Dock = DockStyle.Left;
            this.peDetectionResult.Width = 110;
            this.peDetectionResult.SizeMode = PictureBoxSizeMode.Zoom;
            this.layoutControl1.Name = "layoutControl1";
            this.layoutControl1.Dock = DockStyle.Fill;
            this.layoutControl1.Root = this.Root;
            this.Root.Name = "Root";
            this.Root.GroupBordersVisible = false;
            this.Root.Items.AddRange(new BaseLayoutItem[] { this.layoutControlItem1, this.layoutControlItem2, this.layoutControlItem3, this.layoutControlItem4,
            this.layoutControlItem5, this.layoutControlItem6, this.layoutControlItem7, this.layoutControlItem8 });
            StatisticsLabel(this.labelControl1, this.layoutControlItem1, "总数：", 0, 0);
            StatisticsLabel(this.lcTotalCount, this.layoutControlItem2, "0", 1, 0);
            StatisticsLabel(this.labelControl3, this.layoutControlItem3, "NG数：", 0, 1);
            StatisticsLabel(this.lcNgCount, this.layoutControlItem6, "0", 1, 1);
            StatisticsLabel(this.labelControl4, this.layoutControlItem4, "良率：", 0, 2);
            StatisticsLabel(this.lcYield, this.layoutControlItem7, "100.00%", 1, 2);
            StatisticsLabel(this.labelControl5, this.layoutControlItem5, "耗时(s)：", 0, 3);
            StatisticsLabel(this.lcElapsedTime, this.layoutControlItem8, "0.0", 1, 3);
            this.lcTotalCount.Name = "lcTotalCount";
            this.lcNgCount.Name = "lcNgCount";
            this.lcYield.Name = "lcYield";
            this.lcElapsedTime.Name = "lcElapsedTime";
            // 
            // pnlDeviceState: 标签的Tag为DeviceState名称，按钮的Tag为状态值
            // 
            this.pnlDeviceState.Name = "pnlDeviceState";
            this.pnlDeviceState.Dock = DockStyle.Top;
            this.pnlDeviceState.Height = 7 * 24 + 6;
            this.btnJackerUpper = DeviceStateRow("btnJackerUpper", out this.label1, "label1", DeviceState.JackerUpper, 0);
            this.button1 = DeviceStateRow("button1", out this.label2, "label2", DeviceState.Idle, 1);
            this.button2 = DeviceStateRow("button2", out this.label3, "label3", DeviceState.Resetting, 2);
            this.button3 = DeviceStateRow("button3", out this.label4, "label4", DeviceState.MaterialReady, 3);
            this.button5 = DeviceStateRow("button5", out this.label5, "label5", DeviceState.Detecting, 4);
            this.button6 = DeviceStateRow("button6", out this.label7, "label7", DeviceState.Ok, 5);
            this.button7 = DeviceStateRow("button7", out this.label8, "label8", DeviceState.Ng, 6);
            this.label9 = new Label() { Name = "label9", Visible = false };
            this.pnlDeviceState.Controls.Add(this.label9);
            // 
            // splitContainerControl: 算法工具（添加、设置按钮与工具列表）
            // 
            this.splitContainerControl.Name = "splitContainerControl";
            this.splitContainerControl.Dock = DockStyle.Fill;
            this.splitContainerControl.Horizontal = false;
            this.splitContainerControl.SplitterPosition = 32;
            this.splitContainerControl.Panel1.Controls.Add(this.simpleButton1);
            this.splitContainerControl.Panel1.Controls.Add(this.simpleButton3);
            this.splitContainerControl.Panel2.Controls.Add(this.tileControl6);
            this.simpleButton1.Name = "simpleButton1";
            this.simpleButton1.Text = "添加算法工具";
            this.simpleButton1.SetBounds(4, 4, 110, 24);
            this.simpleButton3.Name = "simpleButton3";
            this.simpleButton3.Text = "工具设置";
            this.simpleButton3.SetBounds(118, 4, 90, 24);
            this.tileControl6.Name = "tileControl6";
            this.tileControl6.Groups.Add(this.tileGroup4);
            this.tileGroup4.Name = "tileGroup4";
            // 
            // splitContainerControl2: 背光工位的算法工具
            // 
            this.splitContainerControl2.Name = "splitContainerControl2";
            this.splitContainerControl2.Dock = DockStyle.Bottom;
            this.splitContainerControl2.Height = 0;
            this.splitContainerControl2.Visible = false;
            this.splitContainerControl2.Panel1.Controls.Add(this.btnBackLightAlgorithmToolAdd);
            this.splitContainerControl2.Panel2.Controls.Add(this.tileControl1);
            this.btnBackLightAlgorithmToolAdd.Name = "btnBackLightAlgorithmToolAdd";
            this.btnBackLightAlgorithmToolAdd.Text = "添加算法工具";
            this.tileControl1.Name = "tileControl1";
            this.tileControl1.Dock = DockStyle.Fill;
            // 
            // lbMessage
            // 
            this.lbMessage.Name = "lbMessage";
            this.lbMessage.Dock = DockStyle.Bottom;
            this.lbMessage.Height = 160;
            this.lbMessage.HorizontalScrollbar = true;
            // 
            // FrmMain
            // 
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(1280, 800);
            this.Controls.Add(this.sccMainView);
            this.Controls.Add(this.ribbonStatusBar);
            this.Controls.Add(this.ribbon);
            this.Icon = Icon.FromHandle(Properties.Resources.SysaLix32.GetHicon());
            this.Name = "FrmMain";
            this.Ribbon = this.ribbon;
            this.StatusBar = this.ribbonStatusBar;
            this.Text = "模切后检测系统";
            this.WindowState = FormWindowState.Maximized;
            this.FormClosed += new FormClosedEventHandler(this.FrmMain_FormClosed);
            ((ISupportInitialize)(this.layoutControl1)).EndInit();
            ((ISupportInitialize)(this.ribbon)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private BarButtonItem Item(string name, string caption, ItemClickEventHandler handler)
        {
            var item = new BarButtonItem() { Name = name, Caption = caption };
            if (handler != null)
            {
                item.ItemClick += handler;
            }
            return item;
        }

        private void StatisticsLabel(LabelControl label, LayoutControlItem item, string text, int column, int row)
        {
            label.Text = text;
            label.AutoSize = false;
            label.SetBounds(8 + column * 100, 6 + row * 24, 96, 22);
            this.layoutControl1.Controls.Add(label);
            item.Control = label;
            item.TextVisible = false;
            item.Location = new Point(column * 100, row * 24);
            item.Size = new Size(100, 24);
        }

        private Button DeviceStateRow(string buttonName, out Label label, string labelName, DeviceState state, int row)
        {
            var button = new Button() { Name = buttonName, Tag = ((int)state).ToString(), ImageList = this.imageList, ImageIndex = 0, FlatStyle = FlatStyle.Flat };
            button.FlatAppearance.BorderSize = 0;
            button.SetBounds(6, 4 + row * 24, 22, 22);
            label = new Label() { Name = labelName, Tag = state.ToString(), TextAlign = ContentAlignment.MiddleLeft };
            label.SetBounds(32, 4 + row * 24, 300, 22);
            this.pnlDeviceState.Controls.Add(button);
            this.pnlDeviceState.Controls.Add(label);
            return button;
        }

        #endregion
    }
}
