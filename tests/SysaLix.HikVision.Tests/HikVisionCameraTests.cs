/*
 * Tests the HikVision camera plug-in end to end, reaching its cameras only through the factory
 * that Startup.Init sets up, which a Lazy value does once for the whole class. Each image test
 * writes a scene image of the sensor's size into the folder named after a camera's serial, sets
 * the camera's config, and initialises the camera before the check runs. It then stops the camera
 * and deletes the scene. Frames are taken by a software trigger followed by a fetch. Checks cover
 * ROI, exposure, trigger settings, gain limits, pixel formats and IP info, and compare pixel
 * values with the scene drawn for the ROI.
 */
using SysaLix.EVSCore.Camera;
using SysaLix.Plugin.Cameras.HikVisionCamera;
using SysaLix.PluginCore;
using SysaLix.PluginCore.Plugin;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Xunit;

namespace SysaLix.HikVision.Tests
{
    /// <summary>
    /// The HikVision plug-in as the program reaches it: through the camera factory after Startup.Init, on the
    /// simulated cameras of the MvCamCtrl.Net stand-in (scenes from MvCameraImages/&lt;serial&gt;/).
    /// </summary>
    public class HikVisionCameraTests
    {
        /// <summary>
        /// Serials of the mono and the colour camera used by these tests.
        /// </summary>
        private const string Mono = "DA1280M01", Colour = "DA1280C02";

        /// <summary>
        /// Lazy makes Startup.Init run once, on first use, however many tests touch the factory.
        /// </summary>
        private static readonly Lazy<ICameraControllerFactory> Factory = new Lazy<ICameraControllerFactory>(() =>
        {
            Startup.Init(new[] { typeof(ICameraController), typeof(ICameraControllerFactory) });
            return PluginManager.Instance.GetFactory<ICameraControllerFactory>();
        });

        /// <summary>
        /// Looked up again on every use by the id of the HikVision Generic model.
        /// </summary>
        private static ICameraController Controller => Factory.Value.GetController(new CameraModel("HikVision", "Generic").Id);

        /// <summary>
        /// First throws if no connected camera has that serial.
        /// </summary>
        private static ICamera Camera(string id) => Controller.GetConnectedCameras().First(c => c.Id == id);

        [Fact]
        public void FactoryOffersHikVisionAndAGigECameraHasAnAddress()
        {
            Assert.Contains("HikVision", Factory.Value.SupportedBrands);
            var gige = Camera(Colour);
            // The colour camera starts with this address, subnet mask and gateway.
            Assert.Equal(new[] { "192.168.1.11", "255.255.255.0", "192.168.1.1" }, new[] { gige.GetCameraIpInfo().Ip, gige.GetCameraIpInfo().SubnetMask, gige.GetCameraIpInfo().Gateway });
            // Only Ip is set in the new info, and only Ip is read back.
            Assert.True(gige.SetCameraIpInfo(new CameraIpInfo { Ip = "192.168.1.21" }));
            Assert.Equal("192.168.1.21", gige.GetCameraIpInfo().Ip);
            Assert.True(gige.SetCameraIpInfo(new CameraIpInfo { Ip = "192.168.1.200" }));
            Assert.Equal("192.168.1.200", gige.GetCameraIpInfo().Ip);
            // This camera gives null rather than an address.
            Assert.Null(Camera("DB1440C03").GetCameraIpInfo());
        }

        [Fact]
        public void InitConnectsAppliesTheConfigAndStarts()
        {
            var config = new CameraConfig();
            config.CameraParamInfo.ROI = new Rectangle(100, 50, 200, 100);
            WithCamera(Mono, 1280, 1024, (x, y) => Color.Gray, config, camera =>
            {
                // The ROI from the config is applied by Init and reported back.
                Assert.Equal(new Rectangle(100, 50, 200, 100), camera.GetROI());
                // Exposure was not set in this config, and the camera reports 33333.
                Assert.Equal(33333, camera.GetExposure());
                Assert.True(camera.IsTriggerMode());
                Assert.Equal("Software", camera.GetTriggerSource());
                // A frame has the size of the ROI, not of the 1280x1024 sensor.
                Assert.Equal(new Size(200, 100), Grab(camera).Size);
            });
            // After WithCamera has stopped it, the camera is no longer connected.
            Assert.False(Camera(Mono).Connected);
            var missing = new HikVisionCamera(new CameraModel("HikVision", "Generic"), "XX0000000").Connect();
            // Connecting to a serial that no camera has fails with a message naming that serial.
            Assert.Equal("未找到相机:XX0000000", missing.Message);
        }

        [Fact]
        public void GainIsKeptWithinTheLimitsAndAFormatTheCameraLacksIsRefused()
        {
            WithCamera(Mono, 1280, 1024, (x, y) => Color.FromArgb(100, 100, 100), new CameraConfig(), camera =>
            {
                Assert.True(camera.SetGain(99));
                // A gain of 99 is clamped to the camera's maximum of 20.
                Assert.Equal(20f, camera.GetGain());
                Assert.Equal(new[] { "Mono8", "Mono10", "Mono12" }, camera.GetSupportedPixelFormats());
                Assert.False(camera.SetPixelFormat("BayerRG8"));
                // The refused Bayer format leaves the pixel format at Mono8.
                Assert.Equal("Mono8", camera.GetPixelFormat());
            });
        }

        [Fact]
        public void Mono8FrameOfAWidthOffTheFourByteGridKeepsItsRows()
        {
            var config = new CameraConfig();
            config.CameraParamInfo.ExposureInUs = 50000;
            config.CameraParamInfo.Gain = 0;
            // A width of 102 is not a multiple of 4, so each row of the 8-bit bitmap is padded to
            // a stride of 104; the comparison strips that padding.
            config.CameraParamInfo.ROI = new Rectangle(10, 20, 102, 60);
            // Each pixel's value depends on its position, so a row shifted by padding would show
            // up as wrong values.
            Func<int, int, int> value = (x, y) => (x + 3 * y) % 256;
            WithCamera(Mono, 1280, 1024, (x, y) => Color.FromArgb(value(x, y), value(x, y), value(x, y)), config, camera =>
            {
                var frame = Grab(camera);
                Assert.Equal(PixelFormat.Format8bppIndexed, frame.PixelFormat);
                // Frame pixel (x, y) is expected to equal the scene at (10 + x, 20 + y), the ROI
                // offset.
                var expected = Enumerable.Range(0, 60).SelectMany(y => Enumerable.Range(0, 102).Select(x => (byte)value(10 + x, 20 + y)));
                Assert.Equal(expected, Gray(frame));
            });
        }

        [Fact]
        public void BayerFrameBecomesColourOrTheChosenChannelsMean()
        {
            var config = new CameraConfig();
            config.CameraParamInfo.PixelFormat = "BayerRG8";
            config.CameraParamInfo.ExposureInUs = 50000;
            config.CameraParamInfo.Gain = 0;
            // The ROI spans scene columns 560 to 719 across the colour change at 640: frame x 20
            // is scene x 580 and frame x 140 is scene x 700.
            config.CameraParamInfo.ROI = new Rectangle(560, 100, 160, 40);
            WithCamera(Colour, 1280, 960, Halves, config, camera =>
            {
                var frame = Grab(camera);
                Assert.Equal(PixelFormat.Format24bppRgb, frame.PixelFormat);
                Assert.Equal(Color.FromArgb(200, 40, 0).ToArgb(), frame.GetPixel(20, 20).ToArgb());
                Assert.Equal(Color.FromArgb(0, 40, 200).ToArgb(), frame.GetPixel(140, 20).ToArgb());

                // Averaging R and G gives (200 + 40) / 2 = 120 on the left and (0 + 40) / 2 = 20
                // on the right.
                camera.Config.Bayer2GrayConfig = new Bayer2GrayConfig { ApplyBayer2Gray = true, UseChannelR = true, UseChannelG = true, Type = Bayer2GrayConfig.ChannelMixType.Average };
                var gray = Gray(Grab(camera));
                Assert.Equal(new byte[] { 120, 20 }, new[] { gray[20 * 160 + 20], gray[20 * 160 + 140] });
            });
        }

        [Fact]
        public void YuyvFrameKeepsItsColoursEvenWithBayerToGrayOn()
        {
            var config = new CameraConfig();
            // Bayer-to-gray is switched on, yet the YUYV frame is asserted below to stay in
            // colour.
            config.Bayer2GrayConfig.ApplyBayer2Gray = true;
            config.CameraParamInfo.PixelFormat = "YUV422_YUYV_Packed";
            config.CameraParamInfo.ExposureInUs = 50000;
            config.CameraParamInfo.Gain = 0;
            config.CameraParamInfo.ROI = new Rectangle(560, 100, 160, 40);
            WithCamera(Colour, 1280, 960, Halves, config, camera =>
            {
                var frame = Grab(camera);
                foreach (var (x, colour) in new[] { (20, Color.FromArgb(200, 40, 0)), (140, Color.FromArgb(0, 40, 200)) })
                {
                    var pixel = frame.GetPixel(x, 20);
                    // YUV422 shares colour between neighbouring pixels and rounds values, so a
                    // total difference of up to 9 over the three channels is accepted.
                    Assert.InRange(Math.Abs(pixel.R - colour.R) + Math.Abs(pixel.G - colour.G) + Math.Abs(pixel.B - colour.B), 0, 9);
                }
            });
        }

        /// <summary>
        /// The scene is one colour left of x 640 and another from there on.
        /// </summary>
        private static Color Halves(int x, int y) => x < 640 ? Color.FromArgb(200, 40, 0) : Color.FromArgb(0, 40, 200);

        /// <summary>
        /// Puts a scene of the sensor's size before the camera, runs the test on the started camera, then
        /// stops it and takes the scene away.
        /// </summary>
        private static void WithCamera(string id, int width, int height, Func<int, int, Color> scene, CameraConfig config, Action<ICamera> test)
        {
            // The scene goes into MvCameraImages/<serial> beside the test binary.
            var dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MvCameraImages", id);
            Directory.CreateDirectory(dir);
            // Bytes are stored blue, green, red, the order that Format24bppRgb keeps in memory.
            var bytes = new byte[width * height * 3];
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    var c = scene(x, y);
                    bytes[(y * width + x) * 3] = c.B;
                    bytes[(y * width + x) * 3 + 1] = c.G;
                    bytes[(y * width + x) * 3 + 2] = c.R;
                }
            }
            using (var image = new Bitmap(width, height, PixelFormat.Format24bppRgb))
            {
                var data = image.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, image.PixelFormat);
                // Copied one row at a time because the bitmap's Stride can exceed width * 3.
                for (int y = 0; y < height; y++)
                    Marshal.Copy(bytes, y * width * 3, data.Scan0 + y * data.Stride, width * 3);
                image.UnlockBits(data);
                image.Save(Path.Combine(dir, "scene.png"), ImageFormat.Png);
            }
            var camera = Camera(id);
            // The config is set before Init, because Init is what applies it.
            camera.Config = config;
            try
            {
                Assert.True(camera.Init().Success);
                test(camera);
            }
            finally
            {
                // Runs even when an assertion fails, so the camera is stopped and the scene
                // removed for the next test.
                camera.Uninit();
                Directory.Delete(dir, true);
            }
        }

        private static Bitmap Grab(ICamera camera)
        {
            // A software trigger, then up to 3000 ms for the frame to arrive.
            Assert.True(camera.SoftTrigger());
            var result = camera.FetchImage(3000);
            Assert.True(result.Success, result.Message);
            return result.Data;
        }

        /// <summary>
        /// Values of an 8-bit image, row by row without padding.
        /// </summary>
        private static byte[] Gray(Bitmap bitmap)
        {
            var data = bitmap.LockBits(new Rectangle(0, 0, bitmap.Width, bitmap.Height), ImageLockMode.ReadOnly, bitmap.PixelFormat);
            var result = new byte[bitmap.Width * bitmap.Height];
            for (int y = 0; y < bitmap.Height; y++)
                Marshal.Copy(data.Scan0 + y * data.Stride, result, y * bitmap.Width, bitmap.Width);
            bitmap.UnlockBits(data);
            return result;
        }
    }
}
