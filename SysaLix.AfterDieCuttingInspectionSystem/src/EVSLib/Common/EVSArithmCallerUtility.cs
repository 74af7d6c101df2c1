/*
 * Measures the length of one pixel from a calibration-board image by running the StitchArithm
 * calibration and resolution calls on a gray copy inside a pool task, then waits for that task up
 * to a timeout. Every outcome, including a thrown exception, comes back as a tuple instead of an
 * exception.
 */
using System;
using System.Drawing;
using System.Threading.Tasks;
using StitchCaller;
using SysaLix.EVSCore.Common;
using SysaLix.Log;

namespace SysaLix.EVSLib.Common
{
    /// <summary>
    /// 算法库调用辅助
    /// </summary>
    public static class EVSArithmCallerUtility
    {
        /// <summary>
        /// 由标定板图像(浅色背景上等间距的深色圆点，间距1个长度单位)测量单位像素长度
        /// </summary>
        /// <param name="image">标定板图像</param>
        /// <param name="timeoutInMs">超时(毫秒)，-1为不限</param>
        /// <returns>是否成功、单位像素长度、出错信息</returns>
        public static (bool sucess, double pixelLength, string message) GetPixelLenAsync(Bitmap image, int timeoutInMs)
        {
            if (image == null)
            {
                return (false, 0, "没有图像");
            }

            // The measurement works on its own gray copy, so the caller's bitmap can be used
            // meanwhile.
            var gray = image.CloneAsGray8Bitmap();
            if (gray == null)
            {
                return (false, 0, "图像转换为灰度图失败");
            }

            var task = Task.Run(() =>
            {
                using (gray)
                {
                    // Two steps in order: the calibration string found in the image feeds
                    // getResolution, and a failure at either step returns the library's LastError.
                    if (!StitchArithm.Instance.getCalibrationString(gray, out var calibration))
                    {
                        return (false, 0d, StitchArithm.Instance.LastError);
                    }

                    return StitchArithm.Instance.getResolution(calibration, out var length)
                        ? (true, length, string.Empty)
                        : (false, 0d, StitchArithm.Instance.LastError);
                }
            });

            try
            {
                // A timeout does not stop the task, which goes on and still disposes its gray copy
                // when it ends; the caller only gets a failure. A timeout of -1 waits without
                // limit.
                if (!task.Wait(timeoutInMs))
                {
                    return (false, 0, $"检测超时({timeoutInMs}ms)");
                }
                // If the task faulted, Wait or Result throws an AggregateException, and the catch
                // below turns it into a failure tuple.
                return task.Result;
            }
            catch (Exception ex)
            {
                LoggerHelper.Error("单位像素长度检测出错", ex);
                return (false, 0, ex.Message);
            }
        }
    }
}
