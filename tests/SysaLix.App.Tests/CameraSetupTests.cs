/*
 * UI tests that drive the main window's camera setup and image setup dialogs by clicking their
 * controls. They read private fields by reflection and check what reaches the current project's
 * process flows, Project.json, the cameras and the canvas. A modal dialog blocks the click that
 * opens it, so a WinForms timer is queued before the click. The timer finds the dialog once it is
 * shown and runs the test's steps inside the dialog's own message loop, and any exception is
 * carried out and rethrown after the click returns. Most tests open the dialog on CCD1 by first
 * selecting tool tile 101. Each finally block puts back and saves what its test changed, because
 * every test in the collection works on the same main window and project.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraTab;
using SysaLix.AfterDieCuttingInspectionSystem;
using SysaLix.AfterDieCuttingInspectionSystem.UserControl;
using SysaLix.EasyCanvas;
using SysaLix.EasyVisionSystem;
using SysaLix.EasyVisionSystem.Notification;
using SysaLix.EasyVisionSystem.UserControls;
using SysaLix.EVSCore.AlgorithmTools;
using SysaLix.EVSCore.Camera;
using SysaLix.EVSCore.Camera.Default;
using SysaLix.EVSCore.Notification;
using SysaLix.EVSLib;
using SysaLix.EVSLib.Project;
using SysaLix.PluginCore.Plugin;
using Xunit;

namespace SysaLix.App.Tests
{
    /// <summary>
    /// The collection ties these tests to the other main-window tests, so they share one
    /// MainWindowFixture and, as xUnit does within a collection, run one after another.
    /// </summary>
    [Collection("MainWindow")]
    public class CameraSetupTests
    {
        private readonly MainWindowFixture _fixture;

        public CameraSetupTests(MainWindowFixture fixture)
        {
            _fixture = fixture;
        }

        /// <summary>
        /// Reads a private instance field by name and casts it to T. A wrong name makes GetField
        /// return null, so the call throws. A private field declared only on a base type is not
        /// found with these flags.
        /// </summary>
        private static T Get<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        /// <summary>
        /// Clicks the main window's item and runs act on the dialog it opens, once shown.
        /// </summary>
        private void OpenFromMainWindow<T>(string item, Action<T> act) where T : Form
        {
            // Holds an exception thrown inside the tick, so it can be rethrown on the test's own
            // stack once PerformClick has returned.
            Exception error = null;
            // A WinForms timer ticks on the UI thread, so it keeps firing inside the modal loop
            // that the click enters and polls for the dialog every 50 ms.
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                // Only a form of type T that is both visible and modal counts, so a non-modal form
                // of the same type is never picked.
                var form = Application.OpenForms.OfType<T>().FirstOrDefault(x => x.Visible && x.Modal);
                if (form == null) return;
                // Stopped before act runs, so a message box or nested loop opened by act cannot
                // tick it again and run act twice.
                timer.Stop();
                try
                {
                    act(form);
                }
                catch (Exception ex)
                {
                    error = ex;
                }
                // If act threw or left the dialog open, closing it here ends the modal loop so the
                // click below can return; otherwise the test would hang.
                if (form.Visible) form.Close();
            };
            timer.Start();
            // When the item opens a modal dialog, this call returns only after the timer's work
            // has closed it.
            _fixture.Field<BarButtonItem>(item).PerformClick();
            // Disposing also stops the timer when no matching dialog ever appeared.
            timer.Dispose();
            if (error != null) throw new Exception("in the dialog", error);
        }

        /// <summary>
        /// Selects CCD1's tool T101, so camera setup opens on CCD1, and clears the selection after.
        /// </summary>
        private void OpenOnCcd1(Action<FrmCameraConfig> act)
        {
            var tiles = _fixture.Form.CurrentTileControl;
            // Single throws if no tile, or more than one, carries tag "101".
            tiles.SelectedItem = tiles.Groups[0].Items.Single(x => (string)x.Tag == "101");
            try
            {
                OpenFromMainWindow("ambiCameraSetup", act);
            }
            finally
            {
                // Cleared in finally so a failing act cannot leave a tile selected for the next
                // test.
                tiles.SelectedItem = null;
            }
        }

        /// <summary>
        /// Answers the next message box shown on this thread.
        /// </summary>
        private static void AnswerMessageBox(DialogResult answer)
        {
            // Must be called before the step that shows the box, because that step blocks in the
            // box's modal loop. Setting DialogResult on the box closes it and hands the answer
            // back to the code that asked.
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                // FrmCameraConfig is skipped because it is itself visible and modal while the box
                // is shown over it.
                var box = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.Visible && x.Modal && !(x is FrmCameraConfig));
                if (box == null) return;
                // Disposed at the first box it finds, so it answers only one.
                timer.Dispose();
                box.DialogResult = answer;
            };
            timer.Start();
        }

        /// <summary>
        /// Clicks a custom header button of a tab control (the stand-in shows it as a tab).
        /// </summary>
        private static void ClickHeaderButton(XtraTabControl tabs, string tag)
        {
            ((TabControl)tabs).SelectedTab = ((TabControl)tabs).TabPages.Cast<TabPage>()
                .First(x => (x.Tag as DevExpress.XtraTab.Buttons.CustomHeaderButton)?.Tag?.ToString() == tag);
            // Lets the messages posted by the selection run before the caller asserts on their
            // effects.
            Application.DoEvents();
        }

        /// <summary>
        /// Walks two tab levels. The selected CCD page holds a tab control of configurations as its
        /// first control, and that control's selected page holds the CameraSettingView as its first
        /// control; any other layout makes a cast throw.
        /// </summary>
        private static CameraSettingView FocusedView(FrmCameraConfig form)
        {
            var ccdPage = Get<XtraTabControl>(form, "xtraTabControlCCD").SelectedTabPage;
            return (CameraSettingView)((XtraTabControl)ccdPage.Controls[0]).SelectedTabPage.Controls[0];
        }

        [Fact]
        public void CameraSetupGrabsIntoTheCanvasAndOkSavesTheChangedParameters()
        {
            // Subscribed before the dialog opens, so the notification sent when OK is pressed
            // cannot be missed.
            var saved = new ManualResetEventSlim();
            var subscription = EventNotificationCenter.Subcribe<CcdConfigFinishedEventNotificationData>(x => saved.Set());
            try
            {
                OpenOnCcd1(form =>
                {
                    // Opening through OpenOnCcd1 should give both CCD tabs with CCD1 selected.
                    Assert.Equal(2, Get<XtraTabControl>(form, "xtraTabControlCCD").TabPages.Count);
                    Assert.Equal("CCD1", Get<XtraTabControl>(form, "xtraTabControlCCD").SelectedTabPage.Text);
                    Get<SimpleButton>(form, "btnFetch").PerformClick();
                    var image = Get<Canvas>(form, "_canvas").Image;
                    // 640 is the width of the frames CCD1's camera gives.
                    Assert.Equal(640, image.Width);
                    // The sliders are moved as the mouse moves them, through the track bar itself.
                    ((TrackBar)Get<ZoomTrackBarControl>(form, "zoomImageBar")).Value = 5000;
                    // The test expects a bar value of 5000 to show on the canvas as a scale of
                    // 0.5.
                    Assert.Equal(0.5f, Get<Canvas>(form, "_canvas").Scale);
                    var view = FocusedView(form);
                    Get<SpinEdit>(view, "spnedtExposure").Value = 5000;
                    ((TrackBar)Get<TrackBarControl>(view, "trackBarGain")).Value = 3;
                    Get<SimpleButton>(form, "btnOK").PerformClick();
                });

                // Wait returns false after 2 s without the notification, which fails the test.
                Assert.True(saved.Wait(2000));
                var flow = ProjectManager.CurrentProject.GetImageProcessFlow(0);
                Assert.Equal(5000, flow.CameraConfigs[0].CameraParamInfo.ExposureInUs);
                // Exposure is checked in the flow's first configuration and gain in the flow
                // camera's configuration, so the edit has to reach both.
                Assert.Equal(3f, flow.Camera.Config.CameraParamInfo.Gain);
                var json = File.ReadAllText(Path.Combine(ProjectManager.CurrentProject.ProjectDir, "Project.json"));
                // The exact text with a space after the colon relies on the project being saved as
                // indented JSON.
                Assert.Contains("\"ExposureInUs\": 5000", json);
            }
            finally
            {
                EventNotificationCenter.UnSubscribe(subscription);
                // Puts back the values the test treats as the project's starting ones, 33333 µs
                // and gain 1, and saves them so the file on disk matches as well.
                var param = ProjectManager.CurrentProject.GetImageProcessFlow(0).CameraConfigs[0].CameraParamInfo;
                param.ExposureInUs = 33333;
                param.Gain = 1;
                ProjectManager.CurrentProject.SaveProcessFlows();
            }
        }

        [Fact]
        public void CancelDropsTheEditsOfCameraSetup()
        {
            var flow = ProjectManager.CurrentProject.GetImageProcessFlow(0);
            var local = flow.Camera;
            var exposure = flow.CameraConfigs[0].CameraParamInfo.ExposureInUs;
            // A HikVision camera writes each parameter it is given back into its config.
            var camera = PluginManager.Instance.GetFactory<ICameraControllerFactory>().GetController(new CameraModel("HikVision", "Generic").Id).GetConnectedCameras().First();
            camera.Config = flow.CameraConfigs[0];
            camera.Init();
            flow.Camera = camera;
            try
            {
                OpenOnCcd1(form =>
                {
                    Get<SpinEdit>(FocusedView(form), "spnedtExposure").Value = 15000;
                    Get<SimpleButton>(form, "btnCancel").PerformClick();
                });
                // Checks the flow's configuration, the camera's configuration and the value read
                // back from the device.
                Assert.Equal(exposure, flow.CameraConfigs[0].CameraParamInfo.ExposureInUs);
                Assert.Equal(exposure, camera.Config.CameraParamInfo.ExposureInUs);
                Assert.Equal(exposure, camera.GetExposure());
            }
            finally
            {
                // Uninitialises the test camera and restores the exposure. The original camera is
                // then put back and given the first configuration again.
                camera.Uninit();
                flow.CameraConfigs[0].CameraParamInfo.ExposureInUs = exposure;
                flow.Camera = local;
                local.Config = flow.CameraConfigs[0];
            }
        }

        [Fact]
        public void AfterCameraSetupEachCameraHoldsItsFirstConfigAgain()
        {
            var flow = ProjectManager.CurrentProject.GetImageProcessFlow(0);
            try
            {
                OpenOnCcd1(form =>
                {
                    var configs = (XtraTabControl)Get<XtraTabControl>(form, "xtraTabControlCCD").SelectedTabPage.Controls[0];
                    // AddConfig adds a second configuration tab for CCD1. Selecting it, index 1,
                    // makes FocusedView return that tab's view.
                    ClickHeaderButton(configs, "AddConfig");
                    configs.SelectedTabPageIndex = 1;
                    Get<SpinEdit>(FocusedView(form), "spnedtExposure").Value = 5000;
                    Get<SimpleButton>(form, "btnOK").PerformClick();
                });
                Assert.Equal(5000, flow.CameraConfigs[1].CameraParamInfo.ExposureInUs);
                // Assert.Same compares references: after OK the camera must hold the first
                // configuration object itself, not the edited second one.
                Assert.Same(flow.CameraConfigs[0], flow.Camera.Config);
            }
            finally
            {
                // Removes the added configuration and gives the camera the first one, then saves.
                flow.CameraConfigs.Remove(1);
                flow.Camera.Config = flow.CameraConfigs[0];
                ProjectManager.CurrentProject.SaveProcessFlows();
            }
        }

        [Fact]
        public void TypedSpinValuesAreTheOnesSaved()
        {
            try
            {
                OpenOnCcd1(form =>
                {
                    var view = FocusedView(form);
                    // Page 1 of the camera tabs holds the two spin editors used below.
                    Get<XtraTabControl>(view, "xtraTabControlCamera").SelectedTabPageIndex = 1;
                    // Typed as a user does after selecting all: into the editor's text box.
                    Get<SpinEdit>(view, "spnedtSingalNeglectCount").Controls.OfType<TextBox>().Single().Text = "2";
                    // Only the text is set and Value is never touched, so the flow gets 3 only if
                    // the dialog takes the typed text when OK is pressed.
                    Get<SpinEdit>(view, "spinDetectThreadCount").Controls.OfType<TextBox>().Single().Text = "3";
                    Get<SimpleButton>(form, "btnOK").PerformClick();
                });

                var flow = ProjectManager.CurrentProject.GetImageProcessFlow(0);
                Assert.Equal(2, flow.SingalNeglectCount);
                Assert.Equal(3, flow.DetectThreadCount);
            }
            finally
            {
                var flow = ProjectManager.CurrentProject.GetImageProcessFlow(0);
                flow.SingalNeglectCount = 0;
                flow.DetectThreadCount = 1;
                // The first configuration's IgnoreSingalCount is reset together with the flow's
                // counts, so none of the typed values stays in the saved project.
                flow.CameraConfigs[0].TriggerInfo.IgnoreSingalCount = 0;
                ProjectManager.CurrentProject.SaveProcessFlows();
            }
        }

        [Fact]
        public void PreprocessorAddedInThePopupChangesThePreviewAndTheDetectedFrame()
        {
            try
            {
                OpenOnCcd1(form =>
                {
                    Get<SimpleButton>(form, "btnFetch").PerformClick();
                    var canvas = Get<Canvas>(form, "_canvas");
                    // The sample images are gray 230 around gray 60 workpieces.
                    Assert.Equal(230, canvas.Image.GetPixel(10, 10).R);
                    var view = FocusedView(form);
                    Exception error = null;
                    // Queued before the preprocessor tab is selected, because selecting it opens
                    // FrmPopupPreprocessor and waits until the popup closes.
                    var timer = new System.Windows.Forms.Timer { Interval = 50 };
                    timer.Tick += (sender, e) =>
                    {
                        var popup = Application.OpenForms.OfType<FrmPopupPreprocessor>().FirstOrDefault(x => x.Visible);
                        if (popup == null) return;
                        timer.Dispose();
                        try
                        {
                            var combo = (ComboBoxEdit)popup.Controls.Find("cmbPreprocessor", true).Single();
                            // Picks the preprocessor by the text it is listed under.
                            combo.SelectedIndex = combo.Properties.Items.IndexOf("灰度阈值");
                            ((SimpleButton)popup.Controls.Find("btnAdd", true).Single()).PerformClick();
                            ((SimpleButton)popup.Controls.Find("btnPreview", true).Single()).PerformClick();
                            // Pumps messages for up to 100 × 10 ms, about one second, until the
                            // preview changes the background pixel.
                            for (var i = 0; i < 100 && canvas.Image.GetPixel(10, 10).R == 230; i++)
                            {
                                Application.DoEvents();
                                Thread.Sleep(10);
                            }
                        }
                        catch (Exception ex)
                        {
                            error = ex;
                        }
                        // Closes the popup even when a step failed, so the tab selection below
                        // returns and the error can be rethrown.
                        popup.DialogResult = DialogResult.OK;
                    };
                    timer.Start();
                    Get<XtraTabControl>(view, "xtraTabControlCamera").SelectedTabPage = Get<XtraTabPage>(view, "tbpgPreProcessors");
                    if (error != null) throw new Exception("in the popup", error);
                    // After thresholding, the background of 230 has to read 255.
                    Assert.Equal(255, canvas.Image.GetPixel(10, 10).R);
                    Get<SimpleButton>(form, "btnOK").PerformClick();
                });

                // Runs a real detection from the main window after OK, so the added preprocessor
                // has to be saved into CCD1's configuration.
                var item = DetectionTests.DetectFromCameras(_fixture);
                // CCD1's frame is thresholded, CCD2's (its right half) is not.
                Assert.Equal(255, item.Image.GetPixel(10, 10).R);
                Assert.Equal(230, item.Image.GetPixel(item.Image.Width - 10, 10).R);
            }
            finally
            {
                var flow = ProjectManager.CurrentProject.GetImageProcessFlow(0);
                // Preprocessors are cleared both in the flow's first configuration and in the
                // camera's configuration, so none stays behind in either.
                flow.CameraConfigs[0].Preprocessors.Clear();
                flow.Camera.Config.Preprocessors.Clear();
                ProjectManager.CurrentProject.SaveProcessFlows();
            }
        }

        [Fact]
        public void CcdsAreAddedAndDeletedFromTheHeaderButtonsAndSaved()
        {
            var project = ProjectManager.CurrentProject;
            var operations = new System.Collections.Generic.List<CCDOperationNotificationData.OperationType>();
            // Records every CCD operation notification; two adds and one delete should give three.
            var subscription = EventNotificationCenter.Subcribe<CCDOperationNotificationData>(x => operations.Add(x.Type));
            try
            {
                // Opened without selecting a tile, so the dialog starts on its default CCD.
                OpenFromMainWindow<FrmCameraConfig>("ambiCameraSetup", form =>
                {
                    var tabs = Get<XtraTabControl>(form, "xtraTabControlCCD");
                    var messages = _fixture.Field<ListBox>("lbMessage").Items;
                    // Cleared so that Last below is the message written by adding a CCD.
                    messages.Clear();
                    ClickHeaderButton(tabs, "AddCCD");
                    Assert.Equal(3, tabs.TabPages.Count);
                    Assert.Equal("CCD3", tabs.SelectedTabPage.Text);
                    // A new CCD's camera is expected to be started at once.
                    Assert.True(((EVSCore.Camera.BaseCamera)FocusedView(form).Camera).Started);
                    Assert.Contains("当前项目:Default", messages.Cast<string>().Last());
                    // A second add makes CCD4, so deleting CCD3 afterwards leaves a gap in the
                    // numbering.
                    ClickHeaderButton(tabs, "AddCCD");
                    // CCD3 gets a tool, as the main window adds one; deleting CCD3 takes its tile away.
                    var tool = (IAlgorithmTool)project.GetImageProcessFlow(0).AlgorithmTools[0].Clone();
                    // AddAlgorithmTool is private and is found by its exact parameter types. It is
                    // given flow 2, CCD3, and a clone of CCD1's first tool; the tile tag "301"
                    // shows tool ids start from the CCD number, as 101 does for CCD1.
                    typeof(FrmMain).GetMethod("AddAlgorithmTool", BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(ImageProcessFlowConfig), typeof(IAlgorithmTool) }, null)
                        .Invoke(_fixture.Form, new object[] { project.GetImageProcessFlow(2), tool });
                    var tiles = _fixture.Form.CurrentTileControl.Groups[0].Items;
                    Assert.Contains(tiles, x => (string)x.Tag == "301");
                    tabs.SelectedTabPageIndex = 2;
                    // Queued before the delete because DeleteCCD asks for confirmation in a modal
                    // box; Yes confirms it.
                    AnswerMessageBox(DialogResult.Yes);
                    ClickHeaderButton(tabs, "DeleteCCD");
                    // The remaining tabs keep their names: CCD4 is not renamed to CCD3.
                    Assert.Equal(new[] { "CCD1", "CCD2", "CCD4" }, tabs.TabPages.Select(x => x.Text));
                    Assert.DoesNotContain(tiles, x => (string)x.Tag == "301");
                    Get<SimpleButton>(form, "btnOK").PerformClick();
                });

                // Flow indices keep the gap as well: 0, 1 and 3.
                Assert.Equal(new[] { 0, 1, 3 }, project.ImageProcessFlows.Select(x => x.Index));
                Assert.Equal(3, operations.Count);
                var json = File.ReadAllText(Path.Combine(project.ProjectDir, "Project.json"));
                Assert.Contains("\"Name\": \"CCD4\"", json);
            }
            finally
            {
                EventNotificationCenter.UnSubscribe(subscription);
                // CCD3 was already deleted by the test itself, so only CCD4's flow, index 3, has
                // to be removed and saved.
                project.DeleteProcessFlow(3);
                project.SaveProcessFlows();
            }
        }

        [Fact]
        public void CameraSetupListsAndGrabsASimulatedHikVisionCamera()
        {
            OpenFromMainWindow<FrmCameraConfig>("ambiCameraSetup", form =>
            {
                var view = FocusedView(form);
                var brand = Get<ComboBoxEdit>(view, "cmbBrand");
                // Choosing a brand refills the model and ID lists and switches the view's camera
                // to that brand.
                brand.SelectedIndex = brand.Properties.Items.IndexOf("HikVision");
                Assert.NotEmpty(Get<ComboBoxEdit>(view, "cmbModel").Properties.Items);
                Assert.NotEmpty(Get<ComboBoxEdit>(view, "cmbID").Properties.Items);
                Assert.Equal("HikVision", view.Camera.Model.Brand);
                // The simulated camera's own size, not the LocalFile camera's 640 x 480.
                Assert.Equal("1280", Get<TextEdit>(view, "txtImageWidth").Text);
                Assert.Equal("1024", Get<TextEdit>(view, "txtImageHeight").Text);
                Get<SimpleButton>(form, "btnFetch").PerformClick();
                Assert.Equal(1280, Get<Canvas>(form, "_canvas").Image.Width);
                // Closed with Cancel, so the brand change is not kept for other tests.
                Get<SimpleButton>(form, "btnCancel").PerformClick();
            });
        }

        [Fact]
        public void ImageSetupGrabsEveryCameraAtOnce()
        {
            // Opened as a plain Form because the image setup dialog is only found through the
            // CameraViewerSet it contains.
            OpenFromMainWindow<Form>("biImageSetup", form =>
            {
                var viewerSet = form.Controls.OfType<CameraViewerSet>().Single();
                // Viewer keys are the flow indices of the two CCDs.
                Assert.Equal(new[] { 0, 1 }, viewerSet.CameraViewers.Keys);
                Get<Button>(viewerSet, "btnFetchImage").PerformClick();
                // Frames arrive after the click returns, so messages are pumped for up to about
                // one second until every viewer has an image.
                for (var i = 0; i < 100 && viewerSet.CameraViewers.Values.Any(x => x.Image == null); i++)
                {
                    Application.DoEvents();
                    Thread.Sleep(10);
                }
                Assert.All(viewerSet.CameraViewers.Values, x => Assert.Equal(640, x.Image.Width));
            });
        }

        [Fact]
        public void ZoomLensGoesToTheTypedPositionAndHome()
        {
            OpenFromMainWindow<FrmCameraConfig>("ambiCameraSetup", form =>
            {
                var view = FocusedView(form);
                // Page 3 of the camera tabs holds the zoom lens controls.
                Get<XtraTabControl>(view, "xtraTabControlCamera").SelectedTabPageIndex = 3;
                var brand = Get<ComboBoxEdit>(view, "cmbZoomLensControllerBrand");
                var port = Get<ComboBoxEdit>(view, "cmbZoomLensControllerPort");
                brand.SelectedIndex = brand.Properties.Items.IndexOf("Simulated - ZoomLens");
                // This machine may have no serial port, so the test offers one.
                port.Properties.Items.Add("COM9");
                port.SelectedIndex = port.Properties.Items.IndexOf("COM9");
                var lens = Get<SysaLix.EVSCore.ZoomLens.IZoomLens>(view, "_zoomLens");
                // Setting the spin value is expected to move the lens and the track bar.
                // GetPosition is read at once, so the lens has to finish the move before the
                // setter returns, as SimulatedZoomLens's GoTo does.
                Get<SpinEdit>(view, "spnZoomLensPosition").EditValue = 1200;
                Assert.Equal(1200, lens.GetPosition());
                Assert.Equal(1200, Get<TrackBarControl>(view, "trkbZoomLensPosition").Value);
                Get<SimpleButton>(view, "btnZoomLensGoHome").PerformClick();
                // GoHome has to bring the lens to 0, the lowest position of SimulatedZoomLens, and
                // set the spin to match.
                Assert.Equal(0, lens.GetPosition());
                Assert.Equal(0m, Get<SpinEdit>(view, "spnZoomLensPosition").Value);
            });
        }

        [Fact]
        public void LengthPerPixelIsMeasuredFromAGrabbedDotGrid()
        {
            // The grid goes first into the folder of CCD1's local file camera.
            var camera = (LocalFileCamera)ProjectManager.CurrentProject.GetImageProcessFlow(0).Camera;
            // Saved as 000.bmp in that camera's BaseDir.
            var file = Path.Combine(camera.BaseDir, "000.bmp");
            // Dark 3x3 dots every 20 pixels on white: 1 unit per 20 pixels.
            using (var grid = new Bitmap(200, 200, PixelFormat.Format24bppRgb))
            {
                using (var g = Graphics.FromImage(grid))
                {
                    g.Clear(Color.White);
                    // Dot centres run over 10, 30 … 190 on both axes, 10 × 10 dots, and each 3 × 3
                    // square covers its centre ±1 pixel.
                    for (var y = 10; y < 200; y += 20)
                        for (var x = 10; x < 200; x += 20)
                            g.FillRectangle(Brushes.Black, x - 1, y - 1, 3, 3);
                }
                grid.Save(file, ImageFormat.Bmp);
            }
            try
            {
                OpenOnCcd1(form =>
                {
                    var view = FocusedView(form);
                    Get<SimpleButton>(view, "btnLengthPerPixelDetection").PerformClick();
                    // A pitch of 20 pixels per unit gives 1 / 20 = 0.05; precision 6 compares both
                    // values rounded to six decimals.
                    Assert.Equal(0.05, double.Parse(Get<TextEdit>(view, "txtLengthPerPixel").Text), 6);
                    Get<SimpleButton>(form, "btnOK").PerformClick();
                });
                Assert.Equal(0.05f, ProjectManager.CurrentProject.GetImageProcessFlow(0).CameraConfigs[0].LengthPerPixel);
                var json = File.ReadAllText(Path.Combine(ProjectManager.CurrentProject.ProjectDir, "Project.json"));
                // The text "0.05" relies on the float being written in that short form in
                // Project.json.
                Assert.Contains("\"LengthPerPixel\": 0.05", json);
            }
            finally
            {
                // Restores length per pixel 1 and saves, deletes the grid and starts CCD1's camera
                // again.
                ProjectManager.CurrentProject.GetImageProcessFlow(0).CameraConfigs[0].LengthPerPixel = 1;
                ProjectManager.CurrentProject.SaveProcessFlows();
                File.Delete(file);
                camera.Start();
            }
        }

        [Fact]
        public void ContinuousGrabFillsTheCanvasUntilToggledOff()
        {
            OpenFromMainWindow<FrmCameraConfig>("ambiCameraSetup", form =>
            {
                // The button toggles continuous grabbing; while it is on, the single grab button
                // is expected to be disabled.
                var button = Get<SimpleButton>(form, "btnContinuousFeth");
                button.PerformClick();
                Assert.False(Get<SimpleButton>(form, "btnFetch").Enabled);
                // Pumps messages for up to about one second until the first frame reaches the
                // canvas.
                for (var i = 0; i < 100 && Get<Canvas>(form, "_canvas").Image == null; i++)
                {
                    Application.DoEvents();
                    Thread.Sleep(10);
                }
                button.PerformClick();
                Assert.Equal(640, Get<Canvas>(form, "_canvas").Image.Width);
                // The second click has to clear the private _isContinueCapture flag.
                Assert.False(Get<bool>(form, "_isContinueCapture"));
            });
        }
    }
}
