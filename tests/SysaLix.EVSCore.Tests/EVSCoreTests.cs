/*
 * Tests the core library through its plug-in factories and static services: each test builds its
 * own input (events, a temporary folder, bitmaps, raw pixel arrays) and checks the result by
 * reading it back. Peripherals come from Plugins.Get factories and are looked up by model id, so
 * the IO test and the light test both reach the virtual IO card by the same id. Several tests
 * touch process-wide state: the notification centre's subscriptions, the local file camera folder
 * on disk, and the data tree keyed by tool sequence. The tests that write files delete them in
 * finally blocks.
 */
using SysaLix.EVSCore.AlgorithmTools;
using SysaLix.EVSCore.Camera;
using SysaLix.EVSCore.Camera.Default;
using SysaLix.EVSCore.Common;
using SysaLix.EVSCore.GraspRoi;
using SysaLix.EVSCore.IOController;
using SysaLix.EVSCore.Light;
using SysaLix.EVSCore.Notification;
using SysaLix.EVSCore.Notification.Data;
using SysaLix.EVSCore.Peripheral;
using SysaLix.EVSCore.Project;
using SysaLix.EVSCore.ScriptLua;
using SysaLix.EVSCore.Storage;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using Xunit;

namespace SysaLix.EVSCore.Tests
{
    public class EVSCoreTests
    {
        [Fact]
        public void NotificationCentreDeliversToSubscribersUntilUnsubscribed()
        {
            var received = new List<long>();
            var published = new ManualResetEventSlim();
            // The handler records every sequence it sees and signals the event only for sequence
            // 2, because the published message is checked through that wait rather than at once.
            var response = EventNotificationCenter.Subcribe<CCDDetectionEventNotificationData>(d =>
            {
                lock (received) received.Add(d.Sequence);
                if (d.Sequence == 2) published.Set();
            });

            // Checked as soon as Send returns, so Send has to deliver to the handler before it
            // returns.
            EventNotificationCenter.Send(new CCDDetectionEventNotificationData(1, 0, CCDDetectionEventNotificationType.CCDDetectionFinished));
            Assert.Equal(new long[] { 1 }, received);
            // Publish may deliver later, so the test waits up to five seconds for the handler to
            // see sequence 2.
            EventNotificationCenter.Publish(new CCDDetectionEventNotificationData(2, 0, CCDDetectionEventNotificationType.CCDDetectionFinished));
            Assert.True(published.Wait(5000));

            // The response returned by Subcribe is the handle for unsubscribing; once it is used,
            // sequence 3 must not reach the list, which stays {1, 2}.
            EventNotificationCenter.UnSubscribe(response);
            EventNotificationCenter.Send(new CCDDetectionEventNotificationData(3, 0, CCDDetectionEventNotificationType.CCDDetectionFinished));
            Assert.Equal(new long[] { 1, 2 }, received);
        }

        [Fact]
        public void JsonStorageRestoresASettingByItsClassId()
        {
            // The returned factory is discarded; only the effects of the call are used here.
            Plugins.Get<IIOControllerFactory>();
            // A random folder under the temp path keeps runs from sharing files; it is removed in
            // the finally block.
            var dir = Path.Combine(Path.GetTempPath(), "evscore-storage-" + Path.GetRandomFileName());
            var storage = new JsonStorage(dir);
            try
            {
                // Saved under the interface type with the key "io", which becomes the file io.json
                // in the folder.
                storage.Save<IPeripheralSetting>("io", new IOControlSetting
                {
                    Model = new PeripheralModel("SysaLix 示例科技", "Virtual IO 虚拟IO"),
                    SignalDurationInMs = 35
                });
                // The saved JSON carries a $ClassId marker, which is what lets Load of the
                // interface type give back the concrete IOControlSetting.
                Assert.Contains("$ClassId", File.ReadAllText(Path.Combine(dir, "io.json")));

                var loaded = Assert.IsType<IOControlSetting>(storage.Load<IPeripheralSetting>("io"));
                Assert.Equal(35, loaded.SignalDurationInMs);
                // A model built from this maker and name has the same Id as Plugins.VirtualIoId,
                // and that Id survives the round trip.
                Assert.Equal(Plugins.VirtualIoId, loaded.Model.Id);
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void LocalFileCameraControllerHasACameraPerFolderThatDeliversItsImage()
        {
            // The folder is shared by every local file camera, and the whole of it is deleted at
            // the end.
            var root = CameraConstants.LocalFileCameraFolder;
            // Each subfolder gets its own image size, so every camera's frame can be matched to
            // the folder it reads from.
            var sizes = new Dictionary<string, Size> { ["A"] = new Size(6, 4), ["B"] = new Size(5, 3) };
            try
            {
                foreach (var folder in sizes)
                {
                    Directory.CreateDirectory(Path.Combine(root, folder.Key));
                    using (var bitmap = new Bitmap(folder.Value.Width, folder.Value.Height, PixelFormat.Format24bppRgb))
                    {
                        // One non-default pixel shows that the red, green and blue channels come
                        // back in the right order.
                        bitmap.SetPixel(1, 1, Color.FromArgb(200, 100, 50));
                        bitmap.Save(Path.Combine(root, folder.Key, "1.bmp"), ImageFormat.Bmp);
                    }
                }

                var factory = Plugins.Get<ICameraControllerFactory>();
                // The 3D variant of the local file controller reports a 3D camera model.
                Assert.True(factory.GetController("LocalFile3D - Generic").Model.Is3DCamera);
                // One camera is expected for each subfolder, so two here.
                var cameras = factory.GetController("LocalFile - Generic").GetConnectedCameras();

                Assert.Equal(2, cameras.Length);
                // Numbered in name order (TrivalId-001 is A), whatever order the folders are listed in.
                Assert.Equal(new[] { "A", "B" }, cameras.OrderBy(x => x.Id).Select(x => Path.GetFileName(((LocalFileCamera)x).BaseDir)));
                foreach (LocalFileCamera camera in cameras)
                {
                    // Each camera is initialised, triggered in software and given up to 2000 ms to
                    // deliver its folder's image.
                    Assert.True(camera.Init().Success);
                    Assert.True(camera.SoftTrigger());
                    var result = camera.FetchImage(2000);

                    Assert.True(result.Success, result.Message);
                    Assert.Equal(sizes[Path.GetFileName(camera.BaseDir)], result.Data.Size);
                    Assert.Equal(Color.FromArgb(200, 100, 50).ToArgb(), result.Data.GetPixel(1, 1).ToArgb());
                    camera.Uninit();
                }
            }
            finally
            {
                // Removes the whole local file camera folder, including anything else that was in
                // it.
                Directory.Delete(root, true);
            }
        }

        [Fact]
        public void VirtualIoReadsBackThePortItWrote()
        {
            // The virtual IO card is found by its model id and has to be initialised before reads
            // and writes.
            var io = Plugins.Get<IIOControllerFactory>().GetController(Plugins.VirtualIoId);
            Assert.True(io.Init());

            // Write returns 0 when it succeeds.
            Assert.Equal(0, io.Write(3, 0));

            // Output 3 reads back the 0 just written, while output 4, never written in this test,
            // reads 1.
            Assert.Equal(0, io.ReadOutput(3));
            Assert.Equal(1, io.ReadOutput(4));

            // Input 0 is the first port; port 32 is one past the 32 channels.
            Assert.Equal(io.DefaultVoltIsHighVolt, io.IsHighVolt(0));
            // A port outside the 32 input channels reads as not high.
            Assert.False(io.IsHighVolt(32));
        }

        [Fact]
        public void IoLightControllerSwitchesItsChannelOnTheConfiguredIoCard()
        {
            var io = Plugins.Get<IIOControllerFactory>().GetController(Plugins.VirtualIoId);
            // The light controller is looked up by the model id of a new IOLightController.
            var light = Plugins.Get<ILightControllerFactory>().GetController(new IOLightController().Model.Id);
            // The setting names the IO card by the virtual IO maker and name, so the light
            // switches outputs on that card.
            light.Config(new LightControllerSetting { IOModel = new PeripheralModel("SysaLix 示例科技", "Virtual IO 虚拟IO") });
            Assert.True(light.Init());
            // The idle output level is 1 when the card defaults to high voltage, otherwise 0.
            var idle = io.DefaultVoltIsHighVolt ? 1 : 0;

            // Opening channel 6 drives output 6 to the non-idle level; with a high default that is
            // 0, and closing returns it to 1.
            Assert.True(light.OpenLight(6, 100));
            Assert.Equal(1 - idle, io.ReadOutput(6));
            Assert.True(light.CloseLight(6));
            Assert.Equal(idle, io.ReadOutput(6));
        }

        [Fact]
        public void AlgorithmToolFromThePluginsRunsItsPreprocessorChain()
        {
            // A dark 20x20 workpiece (100) with a lighter 6x8 notch (150) in its left side on a
            // back light (220): only a threshold between 100 and 150 shows the notch.
            var pixels = Enumerable.Repeat((byte)220, 40 * 40).ToArray();
            // Pixel (x, y) sits at index y * 40 + x; for example (15, 20) is index 815, inside the
            // notch, and (16, 20) is index 816, just outside it.
            for (int y = 10; y < 30; y++)
                for (int x = 10; x < 30; x++)
                    pixels[y * 40 + x] = (byte)(x < 16 && y >= 16 && y < 24 ? 150 : 100);
            var factory = Plugins.Get<IAlgorithmControllerFactory>();
            // The plug-in factory gives an AreaAnalysisAlgorithmTool for the name "AreaAnalysis".
            var tool = Assert.IsType<AreaAnalysisAlgorithmTool>(factory.GetAlgorithm("AreaAnalysis"));
            // Id and Sequence decide where the NG flag is published; the last assert reads it as
            // "T101.NG" under "7".
            tool.Id = "101";
            tool.Sequence = 7;
            // A run skipped by the execution condition does not hide the NG of a later run.
            tool.ExecutionCondition.Type = ExecutionType.AlwaysNoExecution;
            // A run skipped by its condition still reports success, even though no image has been
            // set yet.
            Assert.True(tool.Run().Success);
            tool.ExecutionCondition.Type = ExecutionType.AlwaysExecution;
            tool.SetImage(Images.Gray8(40, 40, pixels));
            Assert.True(tool.Run().Success);
            // Without a threshold, the raw image is not judged NG.
            Assert.False(tool.IsNg);

            var threshold = factory.GetPreprocessor("GrayThreshold");
            // A threshold of 128 lies between the workpiece (100) and the notch (150).
            threshold.InputProperties[Preprocessor.GrayThresholdPreprocessor.Threshold].Value = 128;
            // The threshold is added to the tool's preprocessor chain and applied before analysis,
            // and tool.Image afterwards holds the thresholded image.
            tool.Preprocessors.AddPreprocessors(new List<Preprocessor.IPreprocessor> { threshold });
            tool.SetImage(Images.Gray8(40, 40, pixels));
            var result = tool.Run();

            Assert.True(result.Success, result.Message);
            // Indices 815 and 816 are (15, 20) and (16, 20): the notch pixel 150 becomes 255 and
            // the workpiece pixel 100 becomes 0.
            Assert.Equal(new byte[] { 255, 0 }, Images.Pixels(tool.Image).Skip(20 * 40 + 15).Take(2));
            Assert.True(tool.IsNg);
            // Only the thresholded run counts as NG, so the count is 1 after three runs.
            Assert.Equal(1, tool.YieldStatistics.NgCount);
            Assert.Equal(true, EVSDataMgr.GetLuaNode("T101.NG", "7").Value);
        }

        [Fact]
        public void DataTreeKeepsToolOutputsUnderTheToolSequence()
        {
            // The sequence becomes the first part of the node path, as the last assert reads
            // 424242.201.FillRatio.Value.
            var tool = new AreaAnalysisAlgorithmTool { Id = "201", Sequence = 424242 };
            var fill = tool.OutputProperties[AreaAnalysisAlgorithmTool.FillRatio];
            fill.Value = 0.5;
            fill.LowerLimit = 0.98;

            // Stores the value 0.5 and the lower limit 0.98 in the tree; the outputs are then
            // reset and the limit nulled, so the restore below has to bring both back.
            EVSData.SetAlgorithmToolPropertyValues(tool);
            tool.ResetOutputPropertyValues();
            fill.LowerLimit = null;
            // Reads the values back from the tree into the tool's output properties.
            EVSData.GetAlgorithmToolPropertyValues(tool);

            Assert.Equal(0.5, fill.Value);
            Assert.Equal(0.98, fill.LowerLimit);
            Assert.Equal(0.5, EVSData.GetNodeByPath(EVSData.ProcessVariable, "424242.201.FillRatio.Value").Data);
        }

        [Fact]
        public void PositionCorrectionMovesAndTurnsARegion()
        {
            // Turned 90 degrees, then shifted by (10, 20).
            var correction = new PositionCorrectionInfo { TransformMatrix = new float[] { 0, 1, 0, -1, 0, 0, 10, 20, 1 } };
            // Read as the row vector [x y 1] times the matrix in row order, (100, 50) goes to
            // (100*0 + 50*(-1) + 10, 100*1 + 50*0 + 20) = (-40, 120), and the 90-degree turn
            // raises the angle from 10 to 100.
            var roi = new SetRectRoi { Location = new PointF(100, 50), Width = 40, Height = 10, Angle = 10 };

            var moved = roi.Transform(correction);

            Assert.Equal(90, correction.Angle, 3);
            Assert.Equal(-40, moved.Location.X, 3);
            Assert.Equal(120, moved.Location.Y, 3);
            Assert.Equal(100, moved.Angle, 3);
            Assert.Equal(new Point(-32, 101), RoiExtentions.GetRoiPoints(moved)[0]);
        }

        [Fact]
        public void ImageUtilityCropsPastesConvertsAndScales()
        {
            using (var color = new Bitmap(8, 6, PixelFormat.Format24bppRgb))
            {
                color.SetPixel(3, 2, Color.FromArgb(255, 0, 0));

                // Cropping at (2, 1) moves the red pixel from (3, 2) to (1, 1) of the 4x4 result,
                // which keeps the 24-bit format.
                var sub = ImageUtility.GetSubBitmap(color, new Rectangle(2, 1, 4, 4));
                Assert.Equal(PixelFormat.Format24bppRgb, sub.PixelFormat);
                Assert.Equal(Color.FromArgb(255, 0, 0).ToArgb(), sub.GetPixel(1, 1).ToArgb());

                var gray = ImageUtility.ConvertToGray8(sub);
                Assert.Equal(PixelFormat.Format8bppIndexed, gray.PixelFormat);
                // Pure red gives 76, about 0.299 × 255; the index 1 * 4 + 1 is row 1, column 1 of
                // the 4-wide image.
                Assert.Equal(76, Images.Pixels(gray)[1 * 4 + 1]);

                // Pasting the 8-bit image at (4, 2) puts its pixel (1, 1) at (5, 3) of the colour
                // image as equal grey channels.
                Assert.True(ImageUtility.SetSubBitmap(color, gray, 4, 2));
                Assert.Equal(Color.FromArgb(76, 76, 76).ToArgb(), color.GetPixel(5, 3).ToArgb());

                var half = ImageUtility.ScaleBitmap(gray, 0.5f);
                // Half of 4x4 is 2x2, and scaling keeps the 8-bit indexed format.
                Assert.Equal(new Size(2, 2), half.Size);
                Assert.Equal(PixelFormat.Format8bppIndexed, half.PixelFormat);
            }
        }

        [Fact]
        public void GrayConversionReadsOneBitAndColourPaletteImagesThroughTheirColours()
        {
            var bits = new Bitmap(8, 1, PixelFormat.Format1bppIndexed);
            var data = bits.LockBits(new Rectangle(0, 0, 8, 1), ImageLockMode.WriteOnly, bits.PixelFormat);
            // 0xF0 sets the top four bits, which in a 1bpp row are the first four pixels, so they
            // read as white (255) and the other four as black (0).
            Marshal.WriteByte(data.Scan0, 0xF0);
            bits.UnlockBits(data);
            Assert.Equal(new byte[] { 255, 255, 255, 255, 0, 0, 0, 0 }, Images.Pixels(ImageUtility.ConvertToGray8(bits)));

            var colours = Images.Gray8(2, 1, new byte[] { 1, 2 });
            var palette = colours.Palette;
            // Palette entries are read, changed and assigned back, because changes to the returned
            // palette take effect only when it is set again.
            palette.Entries[1] = Color.FromArgb(255, 0, 0);
            colours.Palette = palette;
            // Conversion goes through the palette: index 1 now maps to red and gives 76, while
            // index 2 still gives 2.
            Assert.Equal(new byte[] { 76, 2 }, Images.Pixels(ImageUtility.ConvertToGray8(colours)));
        }
    }
}
