/*
 * Tests the code-reading engines on codes that ZXing encodes and Draw renders as 8-bit images. It
 * covers a QR code read with its corner points, a Code 128 barcode with and without a format name
 * and scaling, a DataMatrix read as a direct part mark, and a blank image. Draw scales each module
 * to kx by ky pixels, offsets it by the margin and writes whole padded rows into the locked
 * bitmap.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Runtime.InteropServices;
using BarCodeCaller;
using ValvaLio;
using Xunit;
using ZXing;
using ZXing.Common;

namespace SysaLix.Tests
{
    public class CodeScanTests
    {
        // Draws an encoded code as an 8-bit gray image: kx by ky pixels per module, plus a white margin.
        static Bitmap Draw(BarcodeFormat format, string text, int kx, int ky, int margin)
        {
            // A size of 0 by 0 lets the writer pick its minimum size, one matrix cell per module
            // plus the quiet zone it adds.
            BitMatrix m = new MultiFormatWriter().encode(text, format, 0, 0);
            var bmp = new Bitmap(m.Width * kx + 2 * margin, m.Height * ky + 2 * margin, PixelFormat.Format8bppIndexed);
            var dat = bmp.LockBits(new Rectangle(0, 0, bmp.Width, bmp.Height), ImageLockMode.WriteOnly, bmp.PixelFormat);
            // row spans the full Stride, so the padding bytes past Width stay 0 and are copied
            // along with each row.
            var row = new byte[dat.Stride];
            for (int y = 0; y < bmp.Height; y++)
            {
                for (int x = 0; x < bmp.Width; x++)
                {
                    // Integer division truncates toward zero, so a pixel just inside the margin
                    // would give mx 0. The x >= margin and y >= margin tests keep such pixels
                    // white.
                    int mx = (x - margin) / kx, my = (y - margin) / ky;
                    bool dark = x >= margin && y >= margin && mx < m.Width && my < m.Height && m[mx, my];
                    row[x] = dark ? (byte)0 : (byte)255;
                }
                Marshal.Copy(row, 0, dat.Scan0 + y * dat.Stride, row.Length);
            }
            bmp.UnlockBits(dat);
            return bmp;
        }

        [Fact]
        public void QrCodeIsDecodedWithItsCorners()
        {
            using var bmp = Draw(BarcodeFormat.QR_CODE, "SysaLix-QR-01", 4, 4, 0);
            Caller.buildEnv();
            Assert.True(Caller.scan(bmp, out var codes));
            var code = Assert.Single(codes);
            Assert.Equal("SysaLix-QR-01", code.Content);
            Assert.Equal(4, code.Verts.Length);
            // The code lies inside the 4-module quiet zone (16 px) on every side.
            Assert.All(code.Verts, p => Assert.InRange(p.X, 14, bmp.Width - 14));
            // The corners span in y the image size less two 16 px quiet zones, with 2 px slack
            // either way. Width is used because the image is square.
            Assert.InRange(code.Verts.Max(p => p.Y) - code.Verts.Min(p => p.Y), bmp.Width - 34, bmp.Width - 30);
        }

        [Fact]
        public void Code128IsDecodedWithoutFormatAndWhenScaled()
        {
            using var bmp = Draw(BarcodeFormat.CODE_128, "ABC-12345", 3, 60, 0);
            Assert.True(BarCodeArithm.scan(bmp, false, false, null, out var text));
            Assert.Equal("ABC-12345", text);
            // Naming Code128 and scaling by 0.7 still decodes the same text.
            Assert.True(BarCodeArithm.scan(bmp, false, false, "Code128", out text, 0.7f));
            Assert.Equal("ABC-12345", text);
        }

        [Fact]
        public void DpmDataMatrixIsDecodedFromPaddedRows()
        {
            using var bmp = Draw(BarcodeFormat.DATA_MATRIX, "DPM-0042", 6, 6, 21);
            // Width is modules*6 + 42, which is off the four-byte grid here, so each row carries
            // stride padding.
            Assert.NotEqual(0, bmp.Width % 4);
            Assert.True(BarCodeArithm.scanDPM(bmp, false, true, out var text));
            Assert.Equal("DPM-0042", text);
        }

        [Fact]
        public void ImageWithoutCodeFails()
        {
            using var bmp = new Bitmap(120, 80, PixelFormat.Format8bppIndexed);
            // On failure scan returns false with an empty string, and Caller.scan gives an empty,
            // non-null list.
            Assert.False(BarCodeArithm.scan(bmp, true, true, "", out var text));
            Assert.Equal("", text);
            Assert.False(BarCodeArithm.scanDPM(bmp, true, true, out text));
            Assert.False(Caller.scan(bmp, out var codes));
            Assert.Empty(codes);
        }
    }
}
