/*
 * Tests the area-analysis and stitching engines on small synthetic gray images. Gray builds an
 * 8-bit image from a function of (x, y), writing byte by byte at Stride offsets, and Px reads one
 * byte back the same way. The area tests cover finding dark blobs, template-relative cropping,
 * rotated cropping and seeded segmentation. The stitch tests calibrate on a dot grid and paste
 * frames onto a canvas by physical position. Every expected number traces back to the shape that
 * was drawn.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Runtime.InteropServices;
using StitchCaller;
using Xunit;
using AreaEnv = AnalyseArea.Environment;

namespace SysaLix.Tests
{
    public class AnalyseAreaStitchTests
    {
        private static Bitmap Gray(int w, int h, Func<int, int, int> f)
        {
            // No palette is set here. The checks read raw index bytes through Px, so the values
            // compare without one.
            var bmp = new Bitmap(w, h, PixelFormat.Format8bppIndexed);
            var data = bmp.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.WriteOnly, bmp.PixelFormat);
            for (var y = 0; y < h; y++)
            {
                for (var x = 0; x < w; x++)
                {
                    Marshal.WriteByte(data.Scan0, y * data.Stride + x, (byte)f(x, y));
                }
            }
            bmp.UnlockBits(data);
            return bmp;
        }

        private static int Px(Bitmap bmp, int x, int y)
        {
            var data = bmp.LockBits(new Rectangle(0, 0, bmp.Width, bmp.Height), ImageLockMode.ReadOnly, bmp.PixelFormat);
            // Each call locks and unlocks the whole image just to read one byte.
            int v = Marshal.ReadByte(data.Scan0, y * data.Stride + x);
            bmp.UnlockBits(data);
            return v;
        }

        private static bool In(int x, int y, int x0, int y0, int x1, int y1)
        {
            // Bounds are inclusive, so In(x,y,10,10,39,29) covers 30x20 pixels.
            return x >= x0 && x <= x1 && y >= y0 && y <= y1;
        }

        // Dots of 3x3 pixels every 20 px; 2 mm apart gives 0.1 mm per pixel.
        private static Bitmap Grid()
        {
            // Dark columns are x 19-21, 39-41, 59-61, 79-81 and 99, since x > 10 cuts 0-1. Dark
            // rows are y 14-16, 34-36, 54-56 and 74-76. Dot centres therefore sit 20 px apart.
            return Gray(100, 80, (x, y) => (x + 1) % 20 <= 2 && (y + 6) % 20 <= 2 && x > 10 && y > 5 ? 20 : 230);
        }

        [Fact]
        public void WhiteBackFindsDarkRectanglesAndDropsSmallSpecks()
        {
            // The image holds two dark rectangles of 30x20 = 600 and 40x30 = 1200 pixels, plus a
            // 3x3 speck of 9 pixels.
            var bmp = Gray(120, 80, (x, y) => In(x, y, 10, 10, 39, 29) || In(x, y, 60, 40, 99, 69) || In(x, y, 5, 60, 7, 62) ? 50 : 220);
            Assert.True(AreaEnv.Instance.analyseAreaWithWhiteBack(bmp, 40, 50, out var max, out var min, 0.8f, 100, 2, 2, 0, out var areas, null));
            // max and min report the largest and smallest area found. The speck is not among them,
            // so these arguments drop it.
            Assert.Equal(new[] { 1200, 600 }, new[] { max, min });
            var a = areas.OrderBy(r => r.center.X).ToArray();
            Assert.Equal(2, a.Length);
            // The centre is the mean of the inclusive bounds: (10+39)/2 = 24.5 and (10+29)/2 =
            // 19.5. Width and height count pixels.
            Assert.Equal(new PointF(24.5f, 19.5f), a[0].center);
            Assert.Equal(new[] { 30f, 20f, 0f }, new[] { a[0].width, a[0].height, a[0].angle });
            Assert.Equal(new PointF(79.5f, 54.5f), a[1].center);
            Assert.Equal(new[] { 40f, 30f }, new[] { a[1].width, a[1].height });
        }

        [Fact]
        public void TemplateCropAndRotatedAreaComeFromTheImage()
        {
            // The registered 40x30 picture sits 3 px right of and 2 px above the centre of the 60x50 image.
            Func<int, int, int> reg = (x, y) => In(x, y, 10, 8, 17, 15) ? 10 : x + 3 * y;
            // Image pixel (x,y) shows reg(x-13,y-8), so reg's 40x30 picture starts at image
            // (13,8). Its centre (33,23) is therefore (3,-2) from the image centre (30,25).
            var image = Gray(60, 50, (x, y) => reg(x - 13, y - 8));
            // The template is reg's 12x12 patch from (8,6), which holds the dark square at reg
            // (10-17, 8-15).
            var template = Gray(12, 12, (x, y) => reg(x + 8, y + 6));
            Assert.True(AreaEnv.Instance.loadTemplate(template));
            Assert.True(AreaEnv.Instance.getByTemplate(image, new Point(14, 12), 0, new Size(40, 30), out var sub));
            // The crop must be exactly the registered picture. (0,0) is reg(0,0), (12,10) lies in
            // the dark square, and (39,29) is reg(39,29).
            Assert.Equal(new Size(40, 30), sub.Size);
            Assert.Equal(reg(0, 0), Px(sub, 0, 0));
            Assert.Equal(10, Px(sub, 12, 10));
            Assert.Equal(reg(39, 29), Px(sub, 39, 29));

            // Turned by 90 degrees, the 10x6 area covers image x 18-23 and y 6-15. Crop x runs
            // down the image rows and crop y runs leftward, so crop (0,0) is image (23,6) and crop
            // (9,5) is image (18,15).
            var area = new AreaEnv.AreaInfo { center = new PointF(20.5f, 10.5f), width = 10, height = 6, angle = 90 };
            Assert.True(AreaEnv.Instance.getArea(image, area, out var crop, new PointF(0, 0)));
            Assert.Equal(Px(image, 23, 6), Px(crop, 0, 0));
            Assert.Equal(Px(image, 18, 15), Px(crop, 9, 5));
        }

        [Fact]
        public void SegmentGrowsEachSeedOverItsOwnRegion()
        {
            // Values are 50-52 left of x 15 and 198-200 from x 15 on. The small row ripple stays
            // inside each side, so each seed fills its whole half.
            var bmp = Gray(40, 20, (x, y) => x < 15 ? 50 + y % 3 : 200 - y % 3);
            var seeds = new[] { new AreaEnv.Seed { x = 2, y = 2, flag = 1 }, new AreaEnv.Seed { x = 35, y = 15, flag = 2 } };
            Assert.True(AreaEnv.Instance.segment(bmp, out var flags, seeds, 0));
            // Each pixel of flags holds the flag of the seed whose region reached it, up to the
            // border between columns 14 and 15.
            Assert.Equal(new[] { 1, 1, 2, 2 }, new[] { Px(flags, 0, 19), Px(flags, 14, 0), Px(flags, 15, 19), Px(flags, 39, 0) });
            Assert.True(AreaEnv.Instance.getSegmentPart(flags, out var mask, 2));
            // The mask for flag 2 is 255 where flags hold 2 and 0 elsewhere, as the columns on
            // either side of the border show.
            Assert.Equal(new[] { 0, 255 }, new[] { Px(mask, 14, 5), Px(mask, 15, 5) });
        }

        [Fact]
        public void CalibrationFromGridMapsDotsAtTheirSpacingBothWays()
        {
            // With 2 mm between dots and 20 px between dot centres, the resolution is 0.1 mm per
            // pixel.
            Assert.True(StitchArithm.Instance.getCalibrationString(Grid(), out var calib, 2));
            Assert.True(StitchArithm.Instance.getResolution(calib, out var res));
            Assert.Equal(0.1, res, 6);
            double x1 = 40, y1 = 35, x2 = 60, y2 = 55;
            Assert.True(StitchArithm.Instance.Pix2Physical(calib, ref x1, ref y1));
            Assert.True(StitchArithm.Instance.Pix2Physical(calib, ref x2, ref y2));
            // 20 px right and 20 px down become +2 mm in x and -2 mm in y, so physical y runs
            // opposite to image rows.
            Assert.Equal(2, x2 - x1, 6);
            Assert.Equal(-2, y2 - y1, 6);
            // Physical2Pix undoes Pix2Physical and returns the point to (60,55).
            Assert.True(StitchArithm.Instance.Physical2Pix(calib, ref x2, ref y2));
            Assert.Equal(60, x2, 6);
            Assert.Equal(55, y2, 6);
            // Text that is not a calibration makes the conversion fail and leaves a message in
            // LastError.
            Assert.False(StitchArithm.Instance.Pix2Physical("no calibration", ref x1, ref y1));
            Assert.NotEmpty(StitchArithm.Instance.LastError);
        }

        [Fact]
        public void StitchPastesFramesAtTheirPhysicalPlace()
        {
            var grid = Grid();
            var other = Gray(100, 80, (x, y) => x + y);
            Assert.True(StitchArithm.Instance.getCalibrationString(grid, out var calib, 2));
            // Only top and left are used, as the physical position of the first frame.
            Assert.True(StitchArithm.Instance.getPhysicalViewRange(calib, out var top, out _, out var left, out _));
            var canvas = Gray(200, 80, (x, y) => 0);
            // Cleared before the first paste, so nothing from an earlier stitch stays in the
            // buffer.
            StitchArithm.Instance.clearStitchBuffer();
            // The second frame was taken after the stage moved 10 mm (100 px) to the left.
            Assert.True(StitchArithm.Instance.stitchGray2GlobalGray(canvas, left, top, 0.1, true, grid, calib));
            // left - 10 mm at 0.1 mm per pixel places the second frame 100 px further right, over
            // canvas columns 100-199.
            Assert.True(StitchArithm.Instance.stitchGray2GlobalGray(canvas, left - 10, top, 0.1, true, other, calib));
            // Canvas (20,15) and (80,75) are grid dot centres, and (30,15) is the background
            // between dots.
            Assert.Equal(new[] { 20, 230, 20 }, new[] { Px(canvas, 20, 15), Px(canvas, 30, 15), Px(canvas, 80, 75) });
            // Canvas (110,10) is the second frame's (10,10) = 20, and (199,79) is its far corner,
            // 99+79.
            Assert.Equal(new[] { 20, 99 + 79 }, new[] { Px(canvas, 110, 10), Px(canvas, 199, 79) });
        }
    }
}
