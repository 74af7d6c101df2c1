/*
 * End-to-end detection tests on the shared main window. They start and stop detection through bar
 * buttons and then check per-workpiece NG results, statistics labels, NG image files, tool editing
 * and the device state panel. WaitFor pumps the UI message loop while it polls, because results
 * and label updates arrive through that loop. DetectFromCameras is also used by CameraSetupTests.
 * Every change a test makes to the project, settings or simulated inputs is undone in its finally
 * block.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using SysaLix.AfterDieCuttingInspectionSystem;
using SysaLix.AfterDieCuttingInspectionSystem.Tools;
using SysaLix.AfterDieCuttingInspectionSystem.Setting;
using SysaLix.EVSCore.Common;
using SysaLix.EVSCore.Project;
using SysaLix.EVSLib;
using SysaLix.ZMotion;
using Xunit;

namespace SysaLix.App.Tests
{
    [Collection("MainWindow")]
    public class DetectionTests
    {
        private readonly MainWindowFixture _fixture;

        public DetectionTests(MainWindowFixture fixture)
        {
            _fixture = fixture;
        }

        /// <summary>
        /// Polls with DoEvents for up to 20 s of wall-clock time without sleeping. It pumps once
        /// more and asserts at the end, so a timeout fails the test rather than returning quietly.
        /// </summary>
        internal static void WaitFor(Func<bool> done)
        {
            var end = DateTime.Now.AddSeconds(20);
            while (!done() && DateTime.Now < end)
            {
                Application.DoEvents();
            }
            Application.DoEvents();
            Assert.True(done());
        }

        internal static DetectionObject DetectFromCameras(MainWindowFixture fixture)
        {
            // The previous object is kept so the wait passes only on a new object that has
            // Finished; an object left over from an earlier test cannot satisfy it.
            var before = DeviceManager.Instance.DetectingObject;
            fixture.Field<BarButtonItem>("biStartDetection").PerformClick();
            WaitFor(() => DeviceManager.Instance.DetectingObject != before && DeviceManager.Instance.DetectingObject.Finished);
            // Stopped before returning, so detection does not keep running into the next test.
            fixture.Field<BarButtonItem>("biStopDetection").PerformClick();
            return DeviceManager.Instance.DetectingObject;
        }

        /// <summary>
        /// Ordered by workpiece key, so the array does not depend on the order in which results
        /// were added.
        /// </summary>
        private static bool?[] Results(DetectionObject item) => item.WorkpieceNgResult.OrderBy(x => x.Key).Select(x => x.Value).ToArray();

        [Fact]
        public void CameraDetectionMarksCleanItemsOkAndDefectiveItemsNg()
        {
            var item = DetectFromCameras(_fixture);
            Assert.False(MainDetectMgr.IsStarted);
            // The first and fourth workpieces are expected OK and the second and third NG.
            Assert.Equal(new bool?[] { false, true, true, false }, Results(item));
        }

        [Fact]
        public void ToolsOfACcdNumberedAfterADeletedCcdRunOnItsFrame()
        {
            // CCD1 and CCD3, as 添加CCD and then 删除CCD on CCD2 leave them: CCD3's frame is the second.
            var flow = ProjectManager.CurrentProject.GetImageProcessFlow(1);
            // Changed on the same flow object and set back to 1 in finally.
            flow.Index = 2;
            try
            {
                Assert.Equal(new bool?[] { false, true, true, false }, Results(DetectFromCameras(_fixture)));
            }
            finally
            {
                flow.Index = 1;
            }
        }

        [Fact]
        public void LocalImagesAreDetectedAsCameraFramesAndCounted()
        {
            var dir = Path.Combine(Path.GetTempPath(), "SysaLixLocal");
            Directory.CreateDirectory(dir);
            var cameras = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LocalFileCameraDir");
            // CCD2's sample goes in as a.png and CCD1's as b.png, the opposite of the camera
            // order. The expected results below are the camera run's reversed.
            File.Copy(Path.Combine(cameras, "CCD2", "001.png"), Path.Combine(dir, "a.png"), true);
            File.Copy(Path.Combine(cameras, "CCD1", "001.png"), Path.Combine(dir, "b.png"), true);
            // Cleared first, so the counts below come from this run only.
            _fixture.Field<BarButtonItem>("biClearStatisticsInfo").PerformClick();

            // DetectLocalImages is private and returns a Task; WaitFor pumps messages until it
            // completes.
            var task = (Task)typeof(FrmMain).GetMethod("DetectLocalImages", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(_fixture.Form, new object[] { dir });
            WaitFor(() => task.IsCompleted);

            Assert.Equal(new bool?[] { true, false, false, true }, Results(DeviceManager.Instance.DetectingObject));
            WaitFor(() => _fixture.Field<LabelControl>("lcTotalCount").Text == "4");
            Assert.Equal("2", _fixture.Field<LabelControl>("lcNgCount").Text);
            // 2 NG out of 4 gives a yield of 2 / 4 = 50.00%.
            Assert.Equal("50.00%", _fixture.Field<LabelControl>("lcYield").Text);
        }

        [Fact]
        public void ClearingStatisticsResetsCountsAndLabels()
        {
            DetectFromCameras(_fixture);
            _fixture.Field<BarButtonItem>("biClearStatisticsInfoLink").PerformClick();
            Assert.Equal(0, DeviceManager.Instance.Yield.Total);
            Assert.Equal("0", _fixture.Field<LabelControl>("lcTotalCount").Text);
            // With no items counted, the yield label shows 100.00%.
            Assert.Equal("100.00%", _fixture.Field<LabelControl>("lcYield").Text);
        }

        [Fact]
        public void NgImageOfTheFirstNgWorkpieceOpens()
        {
            var item = DetectFromCameras(_fixture);
            // An NG image is saved only for an NG workpiece: workpiece 2 is NG and workpiece 1 is
            // OK.
            Assert.True(File.Exists(MainDetectMgr.GetNgImagePath(item, 2)));
            Assert.False(File.Exists(MainDetectMgr.GetNgImagePath(item, 1)));
            _fixture.Field<BarButtonItem>("btnViewNgImage").PerformClick();
            // Single throws unless exactly one open form has this name.
            var form = Application.OpenForms.Cast<Form>().Single(x => x.Name == "FrmNgImage");
            Assert.StartsWith("工件2", form.Text);
            form.Close();
        }

        [Fact]
        public void ToolsAreAddedCopiedAndDeletedAndSaved()
        {
            var flow = ProjectManager.CurrentProject.GetImageProcessFlow(1);
            var tiles = _fixture.Form.CurrentTileControl;
            _fixture.Field<BarButtonItem>("biAlgorithmToolAdd").PerformClick();
            // Ids follow the CCD number, so the new tool on flow 1 gets 202 after 201.
            Assert.Equal(new[] { "201", "202" }, flow.AlgorithmTools.Select(x => x.Id));

            tiles.SelectedItem = tiles.Groups[0].Items.Single(x => (string)x.Tag == "202");
            _fixture.Field<BarButtonItem>("bbAlgorithmToolCopy").PerformClick();
            _fixture.Field<BarButtonItem>("bbAlgorithmToolPaste").PerformClick();
            // Paste takes the next free id and copies the input values, here MinFillRatio 0.98.
            Assert.Equal("203", flow.AlgorithmTools.Last().Id);
            Assert.Equal(0.98, flow.AlgorithmTools.Last().InputProperties["MinFillRatio"].Value);

            // Deletes the pasted tool before 202 is selected again and deleted, which leaves only
            // 201.
            _fixture.Field<BarButtonItem>("bbAlgorithmToolDelete").PerformClick();
            tiles.SelectedItem = tiles.Groups[0].Items.Single(x => (string)x.Tag == "202");
            _fixture.Field<BarButtonItem>("bbAlgorithmToolDelete").PerformClick();
            Assert.Equal(new[] { "201" }, flow.AlgorithmTools.Select(x => x.Id));
            // The OK and NG suffixes depend on the last detection, so they are stripped before
            // comparing.
            Assert.Equal(new[] { "T101 面积分析", "T201 面积分析" }, tiles.Groups[0].Items.Select(x => x.Text.Replace(" OK", "").Replace(" NG", "")));
            var saved = File.ReadAllText(Path.Combine(ProjectManager.CurrentProject.ProjectDir, "Project.json"));
            Assert.DoesNotContain("\"203\"", saved);
        }

        [Fact]
        public void StatePanelLightsNgForAnNgItemAndMaterialReadyFromTheSensor()
        {
            var buttons = _fixture.Field<Panel>("pnlDeviceState").Controls.OfType<Button>();
            Assert.True(DetectFromCameras(_fixture).IsNg);
            // Tags pick the panel buttons; the test expects NG to show image index 2 on button 6.
            WaitFor(() => buttons.Single(x => x.Tag.ToString() == "6").ImageIndex == 2);
            var material = SettingManager.DeviceSetting.InputPort4MaterialReady;
            // Sets the simulated input on the port configured for material ready, and clears it
            // again in finally so later tests see no material.
            ZMCAux.SetSimulatedInput(material, true);
            try
            {
                WaitFor(() => buttons.Single(x => x.Tag.ToString() == "2").ImageIndex == 1);
            }
            finally
            {
                ZMCAux.SetSimulatedInput(material, false);
            }
        }

        [Fact]
        public void RawImagesAreSavedAndALaterRunKeepsTheEarlierRunsNgImages()
        {
            var setting = ProjectManager.CurrentProject.LoadSetting<EVSLib.Settings.ProjectSetting>(ProjectSettingType.Default, false);
            setting.SaveRawImage = true;
            try
            {
                var first = DetectFromCameras(_fixture);
                var firstNgImage = MainDetectMgr.GetNgImagePath(first, 2);
                // The raw frame is expected beside the NG image, named by sequence, CCD and the
                // configured format; 480 is the camera frame height.
                var raw = Path.Combine(Path.GetDirectoryName(firstNgImage), $"{first.Sequence}_CCD2.{setting.SaveRawImageFormat}");
                Assert.Equal(480, ImageUtility.LoadBitmapFromFile(raw).Height);
                var second = DetectFromCameras(_fixture);
                // A second run has to save into a different folder and leave the first run's NG
                // image in place.
                Assert.NotEqual(Path.GetDirectoryName(firstNgImage), Path.GetDirectoryName(MainDetectMgr.GetNgImagePath(second, 2)));
                Assert.True(File.Exists(firstNgImage));
            }
            finally
            {
                setting.SaveRawImage = false;
            }
        }

        [Fact]
        public void ToolSettingsAreSavedWithinTheirLimitsAndAValueOutsideIsRefused()
        {
            var tool = ProjectManager.CurrentProject.GetImageProcessFlow(0).AlgorithmTools.Single(x => x.Id == "101");
            var keys = tool.InputProperties.Keys.ToList();
            var oldRatio = tool.InputProperties["MinFillRatio"].Value;
            var oldBrightErr = tool.InputProperties["BrightErr"].Value;
            var logFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log", $"{DateTime.Now:yyyy-MM-dd}.log");
            // Only log text written after this length is searched, so messages from earlier tests
            // cannot match.
            var logLength = File.Exists(logFile) ? File.ReadAllText(logFile).Length : 0;
            var tiles = _fixture.Form.CurrentTileControl;
            tiles.SelectedItem = tiles.Groups[0].Items.Single(x => (string)x.Tag == "101");
            using (var timer = new Timer { Interval = 50 })
            {
                timer.Tick += (s, e) =>
                {
                    var dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.Text.StartsWith("T101"));
                    if (dialog != null)
                    {
                        timer.Stop();
                        // Picks a TextBox by the key's position among the input properties, so the
                        // dialog has to list one box per property in key order.
                        dialog.Controls.OfType<TextBox>().ElementAt(keys.IndexOf("MinFillRatio")).Text = "0.77";
                        // 灰度差 takes 1 to 255.
                        dialog.Controls.OfType<TextBox>().ElementAt(keys.IndexOf("BrightErr")).Text = "300";
                        ((Button)dialog.AcceptButton).PerformClick();
                    }
                };
                timer.Start();
                // Blocks in the edit dialog until the timer above presses its accept button.
                _fixture.Field<BarButtonItem>("bbAlgorithmToolEdit").PerformClick();
            }
            try
            {
                Assert.Equal(0.77, tool.InputProperties["MinFillRatio"].Value);
                // 300 lies outside 1..255, so BrightErr has to keep its old value and the refusal
                // has to be written to the log.
                Assert.Equal(oldBrightErr, tool.InputProperties["BrightErr"].Value);
                Assert.Contains("0.77", File.ReadAllText(Path.Combine(ProjectManager.CurrentProject.ProjectDir, "Project.json")));
                Assert.Contains("灰度差超出范围(1~255)，未修改", File.ReadAllText(logFile).Substring(logLength));
            }
            finally
            {
                // Restores both values, saves and clears the tile selection.
                tool.InputProperties["MinFillRatio"].Value = oldRatio;
                tool.InputProperties["BrightErr"].Value = oldBrightErr;
                ProjectManager.CurrentProject.SaveProcessFlows();
                tiles.SelectedItem = null;
            }
        }
    }
}
