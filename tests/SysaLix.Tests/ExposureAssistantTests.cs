/*
 * Checks the exposure assistant's histogram routines on synthetic bitmaps whose halves are flat
 * grey levels, so the expected bins and differences are known beforehand: one image has both
 * halves at 100, the other has halves at 100 and 200.
 */
using System.Drawing;
using SysaLix.CameraAdjustAssistant;
using Xunit;

namespace SysaLix.Tests
{
    public class ExposureAssistantTests
    {
        /// <summary>
        /// Builds a 40x20 bitmap whose left 20x20 half is grey level left and whose right half is
        /// grey level right; passing equal values gives a single-level image.
        /// </summary>
        static Bitmap Fill(int left, int right)
        {
            var bmp = new Bitmap(40, 20);
            using var g = Graphics.FromImage(bmp);
            using var b1 = new SolidBrush(Color.FromArgb(left, left, left));
            using var b2 = new SolidBrush(Color.FromArgb(right, right, right));
            g.FillRectangle(b1, 0, 0, 20, 20);
            g.FillRectangle(b2, 20, 0, 20, 20);
            return bmp;
        }

        [Fact]
        public void HistogramDifferenceOfTwoImages()
        {
            using var dark = Fill(100, 100);
            using var half = Fill(100, 200);
            var env = Environment.Instance;
            float[] dst = env.countHisttogram(dark), src = env.countHisttogram(half);
            Assert.Equal(256, src.Length);
            Assert.Equal(1f, src[100]);
            Assert.Equal(1f, src[200]);
            // The two-level image against the flat image is expected to give 50, while any
            // histogram against itself gives 0.
            Assert.Equal(50f, env.compareHistogram(src, dst), 2);
            Assert.Equal(0f, env.compareHistogram(dst, dst), 2);
        }
    }
}
