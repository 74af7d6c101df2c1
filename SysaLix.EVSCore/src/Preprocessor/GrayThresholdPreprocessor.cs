/*
 * Binarises an image: takes an 8-bit gray copy via CloneAsGray8Bitmap and sets each pixel to 255
 * if at or above the configured threshold, else 0, returning that gray bitmap as the result's
 * data.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using SysaLix.EVSCore.AlgorithmTools;
using SysaLix.EVSCore.Common;
using SysaLix.EVSCore.Common.Property;
using SysaLix.PluginCore.Json;

namespace SysaLix.EVSCore.Preprocessor
{
    /// <summary>
    /// 灰度阈值(二值化)：灰度不低于阈值的像素为255，其余为0，结果为8位灰度图
    /// </summary>
    [Preprocessor("GrayThreshold", "灰度阈值")]
    [JsonSerializeFlag("0c6e2f4a-8d1b-4e57-a3c9-7b5d2e91f064")]
    public class GrayThresholdPreprocessor : AbstractPreprocessor
    {
        /// <summary>
        /// Property code under which the threshold is declared and read back.
        /// </summary>
        public const string Threshold = "Threshold";

        public override InputProperty[] GetInputProperties()
        {
            return new[]
            {
                new InputProperty { Code = Threshold, Name = "阈值", ValueType = PropertyValueType.Int, DefaultValue = 128, MinValue = 0, MaxValue = 255 },
            };
        }

        public override OperationResult<Bitmap> Run(Bitmap image, DetectionRegion detectionRegion = null)
        {
            if (image == null)
            {
                return new OperationResult<Bitmap> { Success = false, Message = "没有图像" };
            }

            // 128 is passed as the fallback, matching the declared default; at 128 a level of 128
            // becomes 255 and 127 becomes 0.
            var threshold = InputProperties[Threshold].Value.ParseInt(128);
            var gray = image.CloneAsGray8Bitmap();

            var data = gray.LockBits(new Rectangle(0, 0, gray.Width, gray.Height), ImageLockMode.ReadWrite, gray.PixelFormat);
            // Each row is copied into a managed buffer of Width bytes, so stride padding is left
            // as it was.
            var row = new byte[gray.Width];
            for (int y = 0; y < gray.Height; y++)
            {
                var line = data.Scan0 + y * data.Stride;
                Marshal.Copy(line, row, 0, row.Length);
                for (int x = 0; x < row.Length; x++)
                {
                    row[x] = row[x] >= threshold ? (byte)255 : (byte)0;
                }
                Marshal.Copy(row, 0, line, row.Length);
            }
            gray.UnlockBits(data);
            return new OperationResult<Bitmap> { Success = true, Data = gray };
        }
    }
}
