/*
 * Converts scan data between bitmap and file form and derives plane geometry from it. Height maps
 * are 16-bit grayscale bitmaps whose rows may be padded to Stride, so the loaders and savers copy
 * row by row or index through Stride, while files hold packed rows after a width and height
 * header. GetZ2DImage stretches a height range onto 0..255 and produces an 8-bit paletted bitmap,
 * either directly or through GetGrayImage. ReadData and SaveData store int arrays in a big-endian
 * sign-magnitude format, and Get3D fits a least-squares plane whose coefficients GetHeight and
 * GetDistance then evaluate.
 */
using SysaLix.AppUtils;
using SysaLix.EVSCore.Common;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;

namespace SysaLix.EVSCore.Camera
{
    public static class Image3DHelper
    {
        /// <summary>
        /// 加载 DAHENG 格式的3D图片文件。
        /// </summary>
        /// <param name="filename">DAHENG 格式的3D图片文件名</param>
        /// <returns>3D数据（16bit灰度图）</returns>
        public static unsafe Bitmap Load3DImage(string filename)
        {
            Bitmap bmp3D = null;

            // File layout: width and height as two little-endian Int32 values, then width*height
            // 16-bit samples packed row after row, the same layout Save3DImage writes;
            // FileMode.Open throws if the file is missing.
            using (FileStream fs = new FileStream(filename, FileMode.Open))
            using (System.IO.BinaryReader br = new System.IO.BinaryReader(fs))
            {
                int width = br.ReadInt32();
                int height = br.ReadInt32();

                // Everything after the 8-byte header is read; the copies below need at least
                // width*height*2 bytes of it, or Marshal.Copy throws.
                byte[] dataBuffer = new byte[fs.Length - sizeof(int) * 2];
                br.Read(dataBuffer, 0, dataBuffer.Length);

                bmp3D = new Bitmap(width, height, PixelFormat.Format16bppGrayScale);
                var bitmapData = bmp3D.LockBits(new Rectangle(0, 0, bmp3D.Width, bmp3D.Height), ImageLockMode.ReadWrite, bmp3D.PixelFormat);

                // Without row padding the whole block goes in one copy; otherwise, e.g. width 3
                // gives 6 data bytes per row but a 4-byte-aligned Stride of 8, so each row is
                // copied separately and the destination advances by Stride.
                if (bitmapData.Stride == bitmapData.Width * 2)
                {
                    Marshal.Copy(dataBuffer, 0, bitmapData.Scan0, bitmapData.Stride * bitmapData.Height);
                }
                else
                {
                    var srcPtrFirstPixel = (byte*)bitmapData.Scan0.ToPointer();
                    IntPtr desPtrBuf = (IntPtr)srcPtrFirstPixel;
                    for (int i = 0; i < bitmapData.Height; i++)
                    {
                        Marshal.Copy(dataBuffer, i * bitmapData.Width * 2, desPtrBuf, bitmapData.Width * 2);
                        desPtrBuf = IntPtr.Add(desPtrBuf, bitmapData.Stride);
                    }
                }

                bmp3D.UnlockBits(bitmapData);
            }

            return bmp3D;
        }

        /// <summary>
        /// 保存为 DAHENG 格式的3D数据。
        /// </summary>
        /// <param name="filename">保存到的文件名</param>
        /// <param name="bmp3D">3D数据（16bit灰度图）</param>
        /// <returns>true:保存成功，false：保存失败</returns>
        public static bool Save3DImage(string filename, Bitmap bmp3D)
        {
            // Null arguments, and any exception while opening or writing, give false instead of
            // throwing.
            if (filename == null
                || bmp3D == null)
            {
                return false;
            }

            try
            {
                using (System.IO.BinaryWriter bw = new System.IO.BinaryWriter(new FileStream(filename, FileMode.OpenOrCreate)))
                {
                    // 写3D图像的宽高
                    bw.Write(bmp3D.Width);
                    bw.Write(bmp3D.Height);

                    // 写3D图像数据
                    var rectBmp = new Rectangle(0, 0, bmp3D.Width, bmp3D.Height);
                    // The bitmap's own PixelFormat is used for the lock, so the
                    // two-bytes-per-pixel row length below assumes a 16-bit format.
                    var bitmapData = bmp3D.LockBits(rectBmp, ImageLockMode.ReadOnly, bmp3D.PixelFormat);
                    // Rows are written packed, width*2 bytes each, without the stride padding,
                    // as Load3DImage expects.
                    byte[] rgbValues = new byte[bitmapData.Width * 2 * bitmapData.Height];
                    for (int i = 0; i < bitmapData.Height; i++)
                    {
                        Marshal.Copy(IntPtr.Add(bitmapData.Scan0, i * bitmapData.Stride), rgbValues, i * bitmapData.Width * 2, bitmapData.Width * 2);
                    }
                    bw.Write(rgbValues, 0, rgbValues.Length);

                    bmp3D.UnlockBits(bitmapData);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Bitmap类型的3D数据略过“空数据”，因此整个数据区不一定是连续的。
        /// 由于这一问题，导致其他方法方法无法使用。
        /// </summary>
        /// <param name="bmp3D"></param>
        /// <returns></returns>
        public static Bitmap Clone3DImage(Bitmap bmp3D)
        {
            Bitmap bmp3D_Clone = null;
            // Null input returns null.
            if (bmp3D != null)
            {
                bmp3D_Clone = new Bitmap(bmp3D.Width, bmp3D.Height, bmp3D.PixelFormat);
                var srcBitmapData = bmp3D.LockBits(new Rectangle(0, 0, bmp3D.Width, bmp3D.Height), ImageLockMode.ReadWrite, bmp3D.PixelFormat);
                var dstBitmapData = bmp3D_Clone.LockBits(new Rectangle(0, 0, bmp3D_Clone.Width, bmp3D_Clone.Height), ImageLockMode.ReadWrite, bmp3D_Clone.PixelFormat);

                // A single copy of Stride*Height bytes, padding included, moves the whole buffer;
                // the length comes from the clone, so the source is assumed to have the same
                // Stride as a new bitmap of equal size and format.
                NativeMethod.CopyMemory(dstBitmapData.Scan0, srcBitmapData.Scan0, (uint)(dstBitmapData.Stride * dstBitmapData.Height));

                bmp3D.UnlockBits(srcBitmapData);
                bmp3D_Clone.UnlockBits(dstBitmapData);
            }
            return bmp3D_Clone;
        }

        /// <summary>
        /// 加载日志数据.
        /// </summary>
        /// <param name="savePath">The save path.</param>
        /// <param name="data">The data.</param>
        /// <returns>返回加载结果（bool）.</returns>
        public static bool ReadData(string savePath, ref int[] data, ref int width, ref int height)
        {
            // A missing file returns false before the ref arguments are touched; any later failure
            // leaves data null and width and height unchanged.
            if (!File.Exists(savePath))
            {
                return false;
            }
            if (data != null)
            {
                data = null;
            }
            using (FileStream fileWriter = new FileStream(savePath, FileMode.Open))
            {
                int buffLen = (int)fileWriter.Length;
                if (buffLen <= 2)
                {
                    return false;
                }

                byte[] buff = new byte[buffLen];
                fileWriter.Read(buff, 0, buff.Length);
                int offset = 0;
                byte[] temp = new byte[4];
                Array.Copy(buff, offset, temp, 0, 4);
                offset += 4;
                // Header ints are big-endian: bytes 00 00 02 80 give 640.
                int recvwidth = (temp[0] << 24) + (temp[1] << 16) + (temp[2] << 8) + temp[3];
                Array.Copy(buff, offset, temp, 0, 4);
                offset += 4;
                int recvheight = (temp[0] << 24) + (temp[1] << 16) + (temp[2] << 8) + temp[3];
                // The file must be exactly two header ints plus one int per cell; for 2x3 that is
                // (6 + 2) * 4 = 32 bytes, and any other length fails.
                if (buffLen != (recvwidth * recvheight + 2) * 4)
                {
                    return false;
                }
                data = new int[recvwidth * recvheight];
                for (int i = 0; i < recvwidth * recvheight; i++)
                {
                    Array.Copy(buff, offset, temp, 0, 4);
                    offset += 4;
                    bool negativeNumber = false;
                    // Values are sign-magnitude: bit 7 of the first byte is the sign and is
                    // cleared before the magnitude is assembled, so 80 00 00 05 reads as -5,
                    // mirroring SaveData.
                    if (temp[0] / 128 >= 1)
                    {
                        temp[0] -= 128;
                        negativeNumber = true;
                    }
                    data[i] = (temp[0] << 24) + (temp[1] << 16) + (temp[2] << 8) + temp[3];
                    if (negativeNumber)
                    {
                        data[i] = 0 - data[i];
                    }
                }
                // width and height are assigned only after every cell has decoded.
                width = recvwidth;
                height = recvheight;
            }
            return true;
        }

        /// <summary>
        /// Saves the 3D data.  保存日志数据.
        /// </summary>
        /// <param name="savePath">The save path.</param>
        /// <param name="data">The data.</param>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        /// <returns>返回保存结果（bool）.</returns>
        public static bool SaveData(string savePath, int[] data, int width, int height)
        {
            // Only a null array is rejected; data must hold at least width*height values.
            if (data == null)
            {
                return false;
            }
            // Two header ints plus one int per cell, e.g. 2x3 needs 32 bytes, which is the exact
            // size ReadData checks for.
            byte[] buff = new byte[4 * (height * width + 2)];
            byte[] temp = new byte[4];
            // Header bytes are written most significant first, matching ReadData.
            temp[0] = Convert.ToByte((width & 0xFF000000) >> 24);
            temp[1] = Convert.ToByte((width & 0x00FF0000) >> 16);
            temp[2] = Convert.ToByte((width & 0x0000FF00) >> 8);
            temp[3] = Convert.ToByte((width & 0x000000FF));
            int offset = 0;
            Array.Copy(temp, 0, buff, offset, 4);
            offset += 4;
            temp[0] = Convert.ToByte((height & 0xFF000000) >> 24);
            temp[1] = Convert.ToByte((height & 0x00FF0000) >> 16);
            temp[2] = Convert.ToByte((height & 0x0000FF00) >> 8);
            temp[3] = Convert.ToByte((height & 0x000000FF));
            Array.Copy(temp, 0, buff, offset, 4);
            offset += 4;

            for (int i = 0; i < width * height; i++)
            {
                int num = data[i];
                // Clamping to -536870912..536870911 keeps the magnitude at or below 0x20000000, so
                // its top byte stays under 128 and bit 7 is free for the sign; e.g. 600000000 is
                // saved as 536870911.
                if (num > 536870911)
                {
                    num = 536870911;
                }
                if (num < -536870912)
                {
                    num = -536870912;
                }
                bool isNegativeNumber = false;
                if (num < 0)
                {
                    num = Math.Abs(num);
                    isNegativeNumber = true;
                }

                temp[0] = Convert.ToByte((num & 0xFF000000) >> 24);
                temp[1] = Convert.ToByte((num & 0x00FF0000) >> 16);
                temp[2] = Convert.ToByte((num & 0x0000FF00) >> 8);
                temp[3] = Convert.ToByte((num & 0x000000FF));
                // Negative values set bit 7 of the first byte: -5 becomes 80 00 00 05.
                if (isNegativeNumber)
                {
                    temp[0] += 128;
                }

                Array.Copy(temp, 0, buff, offset, 4);
                offset += 4;
            }

            // Missing parent directories are created; a bare file name has an empty directory part
            // and skips this.
            var saveDir = Path.GetDirectoryName(savePath);
            if (!string.IsNullOrEmpty(saveDir) && !Directory.Exists(saveDir))
            {
                Directory.CreateDirectory(saveDir);
            }

            // FileMode.Create replaces any existing file entirely.
            using (FileStream fileWriter = new FileStream(savePath, FileMode.Create, FileAccess.Write))
            {
                fileWriter.Write(buff, 0, buff.Length);
            }
            temp = null;
            return true;
        }

        /// <summary>
        /// 将3D数据（灰度表示的）转化为2D数据（灰度表示的）。
        /// 取得高度（灰度值）的最大值和最小值，最小值为黑（灰度值0），最大值为白（灰度值255），
        /// 其中间根据 （最大值-最小值）/255  * 灰度值 作为该点最终的灰度值。
        /// 该方法通过 Bitmap 实现
        /// </summary>
        /// <param name="image">3D数据（灰度表示的）</param>
        /// <returns>2D数据（灰度表示的）</returns>
        public static unsafe Bitmap GetZ2DImage(Bitmap image)
        {
            // Only 16-bit grayscale input is converted; any other format yields null, which
            // Image3D.Z2DImage passes on.
            if (image.PixelFormat != PixelFormat.Format16bppGrayScale)
            {
                return null;
            }

            // Min starts at the largest short and max at the smallest, so the first sample sets
            // both.
            short minGray = Int16.MaxValue;
            short maxGray = Int16.MinValue;

            // 取得高度（灰度值）的最大值和最小值
            var srcBitmapData = image.LockBits(new Rectangle(0, 0, image.Width, image.Height), ImageLockMode.ReadWrite, image.PixelFormat);
            var size = image.Width * image.Height;
            // Samples are read as signed 16-bit; pixel i maps to row i / Width and column i %
            // Width, with Stride halved because it counts bytes and each sample takes two.
            var srcPtrFirstPixel = (short*)srcBitmapData.Scan0.ToPointer();
            // Rows are addressed by Stride, which may include padding.
            for (int i = 0; i < size; i++)
            {
                short srcValue = srcPtrFirstPixel[(i / image.Width) * (srcBitmapData.Stride / 2) + i % image.Width];
                if (srcValue < minGray)
                {
                    minGray = srcValue;
                }
                if (srcValue > maxGray)
                {
                    maxGray = srcValue;
                }
            }
            // Height span per gray step: min 100 and max 610 give ratio 2, so a sample of 300 maps
            // to (300 - 100) / 2 = 100, and min maps to 0.
            var ratio = (maxGray - minGray) / 255f;

            Bitmap bmp = new Bitmap(image.Width, image.Height, PixelFormat.Format8bppIndexed);
            var destBitmapData = bmp.LockBits(new Rectangle(0, 0, bmp.Width, bmp.Height), ImageLockMode.ReadWrite, bmp.PixelFormat);
            srcPtrFirstPixel = (short*)srcBitmapData.Scan0.ToPointer();
            var destPtrFirstPixel = (byte*)destBitmapData.Scan0.ToPointer();

            for (int i = 0; i < size; i++)
            {
                // 最小值为黑（灰度值0），最大值为白（灰度值255），其中间根据 （最大值-最小值）/255  * 灰度值 作为该点最终的灰度值。
                int grayValue = (int)((srcPtrFirstPixel[(i / image.Width) * (srcBitmapData.Stride / 2) + i % image.Width] - minGray) / ratio);
                grayValue = grayValue > 255 ? 0 : grayValue < 0 ? 0 : grayValue;
                // The 8-bit destination has one byte per pixel, so its Stride is used unhalved.
                destPtrFirstPixel[(i / image.Width) * destBitmapData.Stride + i % image.Width] = (byte)grayValue;
            }
            image.UnlockBits(srcBitmapData);
            bmp.UnlockBits(destBitmapData);

            ImageUtility.SetGray8Palette(bmp);

            return bmp;
        }

        /// <summary>
        /// 将3D数据（灰度表示的）转化为2D数据（灰度表示的）。
        /// 取得高度（灰度值）的最大值和最小值，最小值为黑（灰度值0），最大值为白（灰度值255），
        /// 其中间根据 （最大值-最小值）/255  * 灰度值 作为该点最终的灰度值。
        /// </summary>
        /// <param name="data">3D数据（灰度表示的）</param>
        /// <param name="width">3D数据宽</param>
        /// <param name="height">3D数据高</param>
        /// <param name="maxZ">最大值</param>
        /// <param name="minZ">最小值</param>
        /// <param name="fResolution">单位</param>
        /// <returns>灰度图（高度值）</returns>
        public static Bitmap GetZ2DImage(short[] data, int width, int height, float maxZ, float minZ, float fResolution)
        {
            // maxZ and minZ are divided by fResolution to put them in raw sample units: maxZ 2.55,
            // minZ 0 and fResolution 0.01 give max 255, min 0 and ratio 1, so a sample of 128
            // stays 128.
            float max = maxZ / fResolution;
            float min = minZ / fResolution;
            float ratio = (max - min) / 255;
            // data is read as packed rows of width samples and must hold width*height values;
            // unlike the Bitmap overload, the range is given rather than measured.
            byte[] grayvalue = new byte[width * height];
            for (int i = 0; i < height; i++)
            {
                var offset = i * width;
                for (int j = 0; j < width; j++)
                {
                    int value = (int)((data[offset + j] - min) / ratio);      //获取y 图像
                    if (value > 255)
                    {
                        value = 0;
                    }
                    // Samples below min give negative values and are set to 0.
                    if (value < 0)
                    {
                        value = 0;
                    }
                    grayvalue[offset + j] = (byte)value;
                }
            }
            return GetGrayImage(grayvalue, width, height);
        }

        public static Bitmap GetGrayImage(byte[] grayValue, int width, int height)
        {
            // Null or empty input returns null; otherwise grayValue needs width*height bytes in
            // packed rows, copied row by row into the padded bitmap.
            if (grayValue == null
                || grayValue.Length == 0)
            {
                return null;
            }

            Bitmap image = new Bitmap(width, height, PixelFormat.Format8bppIndexed);
            var destBitmapData = image.LockBits(new Rectangle(0, 0, image.Width, image.Height), ImageLockMode.ReadWrite, image.PixelFormat);
            // Copied row by row, since Stride may be padded beyond width.
            for (int i = 0; i < height; i++)
            {
                Marshal.Copy(grayValue, i * width, IntPtr.Add(destBitmapData.Scan0, i * destBitmapData.Stride), width);
            }
            image.UnlockBits(destBitmapData);

            ImageUtility.SetGray8Palette(image);

            return image;
        }

        /// <summary>
        /// value holds x, y, z triples back to back, and one or two trailing floats are ignored.
        /// Fits z = A*x + B*y + D by least squares with C fixed at -1, so the result also reads as
        /// A*x + B*y - z + D = 0.
        /// </summary>
        public static DatumPlane Get3D(float[] value)
        {
            float ZSUM = 0;
            float x2 = 0;
            float xy = 0;
            float x1 = 0;
            float xz = 0;
            float yx = 0;
            float y2 = 0;
            float y1 = 0;
            float yz = 0;
            float zx = 0;
            float zy = 0;
            float z = 0;
            float z1 = 0;
            double s1 = 0;
            double s2 = 0;
            double s3 = 0;
            double s4 = 0;
            double s5 = 0;
            double s6 = 0;
            Point3D[] point = new Point3D[value.Length / 3];
            for (int i = 0; i < value.Length / 3; i++)
            {
                point[i].X = value[i * 3 + 0];
                point[i].Y = value[i * 3 + 1];
                point[i].Z = value[i * 3 + 2];
                ZSUM = ZSUM + point[i].Z;
            }
            // Collects the sums of the normal equations: x2 = Σx², xy and yx = Σxy, x1 and zx =
            // Σx, y2 = Σy², y1 and zy = Σy, xz = Σxz, yz = Σyz, z1 = Σz and z = point count.
            for (int j = 0; j < point.Length; j++)
            {
                x2 = x2 + point[j].X * point[j].X;
                xy = xy + point[j].X * point[j].Y;
                x1 = x1 + point[j].X;
                xz = xz + point[j].X * point[j].Z;
                yx = yx + point[j].X * point[j].Y;

                y2 = y2 + point[j].Y * point[j].Y;
                y1 = y1 + point[j].Y;
                yz = yz + point[j].Y * point[j].Z;

                zx = zx + point[j].X;
                zy = zy + point[j].Y;
                z = point.Length;
                z1 = z1 + point[j].Z;
            }
            // s1..s3 and s4..s6 eliminate A from the second and third normal equations, leaving s3
            // = B*s2 + D*s1 and s4 = B*s5 + D*s6; these are solved for D (BN) and then B (BM), and
            // A (BO) comes back from the first equation. All divisors are nonzero only when the
            // points' xy positions do not all lie on one line.
            s3 = yz * x2 - xz * yx;
            s1 = x2 * y1 - x1 * yx;
            s2 = x2 * y2 - xy * yx;

            s4 = z1 * x2 - xz * zx;
            s6 = x2 * z - x1 * zx;
            s5 = x2 * zy - xy * zx;

            float BN = Convert.ToSingle(((s2 * s4) - (s3 * s5)) / ((s2 * s6) - (s1 * s5)));
            float BM = Convert.ToSingle((s3 - (s1 * BN)) / s2);
            float BO = Convert.ToSingle((xz - (BM * xy) - (BN * x1)) / (x2));
            // Example: points (0,0,1), (1,0,3) and (0,1,2) give A = 2, B = 1, C = -1 and D = 1,
            // i.e. z = 2x + y + 1.
            return new DatumPlane()
            {
                A = BO,
                B = BM,
                C = -1,
                D = BN
            };
        }

        /// <summary>
        /// Gets the distance.
        /// 计算点到基准面的距离
        /// </summary>
        /// <param name="ABCD">ABCD数组.</param>
        /// <param name="x">x.</param>
        /// <param name="y">y.</param>
        /// <param name="z">The z.</param>
        /// <returns>System.Single.</returns>
        public static float GetDistance(float[] ABCD, float x, float y, float z)
        {
            // ABCD must hold at least four values in A, B, C, D order; for example, A = 2, B = 1,
            // C = -1, D = 1 and point (0, 0, 3) give |-3 + 1| / sqrt(6) ≈ 0.816.
            float A = ABCD[0];
            float B = ABCD[1];
            float C = ABCD[2];
            float D = ABCD[3];
            float Numerator = Math.Abs(A * x + B * y + C * z + D);
            float Denominator = Convert.ToSingle(Math.Sqrt((double)(A * A + B * B + C * C)));
            return Numerator / Denominator;
        }

        /// <summary>
        /// Gets the height.
        /// 根据基准面坐标获取3d高度值
        /// </summary>
        /// <param name="planeFactor">平面因子</param>
        /// <param name="x">x.</param>
        /// <param name="y">y.</param>
        /// <returns>System.Single.</returns>
        public static float GetHeight(DatumPlane planeFactor, float x, float y )
        {
            float A = planeFactor.A;
            float B = planeFactor.B;
            float C = planeFactor.C;
            float D = planeFactor.D;
            // Solves Ax + By + Cz + D = 0 for z, so C must be nonzero; for a Get3D plane C is -1
            // and this reduces to A*x + B*y + D, e.g. 2*2 + 1*3 + 1 = 8 at (2, 3).
            return -A / C * x - B / C * y - D / C;
        }

       
    }

    public struct Point3D
    {
        public float X { get; set; }
        public float Y { get; set; }
        public float Z { get; set; }
    }
}
