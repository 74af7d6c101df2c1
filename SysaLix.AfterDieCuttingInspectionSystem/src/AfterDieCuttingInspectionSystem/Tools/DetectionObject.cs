/*
 * Holds the state of one inspection pass: a sequence number, start and end times, the captured
 * image and a map of per-workpiece verdicts in which null means pending, true means a defect (NG)
 * and false means it passed. IsNg and Finished work out the overall state from that map. The
 * constructor adds one null entry per workpiece, so later verdicts are written by index. Dispose
 * releases only the bitmap.
 */
using static AnalyseArea.Environment;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace SysaLix.AfterDieCuttingInspectionSystem.Tools
{
    public class DetectionObject : IDisposable
    {
        /// <summary>
        /// 检测对象序列号
        /// </summary>
        public long Sequence { get; set; }

        /// <summary>
        /// 开始检测时间
        /// </summary>
        public DateTime StartTime { get; set; }

        /// <summary>
        /// 结束检测时间
        /// </summary>
        public DateTime EndTime { get; set; }

        /// <summary>
        /// 经过的时间
        /// </summary>
        public long ElapsedTime => (long)(EndTime - StartTime).TotalMilliseconds;

        /// <summary>
        /// 已经完成了几个工件的处理
        /// </summary>
        public Dictionary<int, bool?> WorkpieceNgResult { get; set; } = new Dictionary<int, bool?>();

        /// <summary>
        /// 是否已经检测到缺陷
        /// </summary>
        public bool IsNg
        {
            get
            {
                // An empty map reports not NG.
                if (WorkpieceNgResult.Count > 0)
                {
                    // One true entry makes the whole object NG, even while other entries are still
                    // null.
                    return WorkpieceNgResult.Any(x => x.Value == true);
                }
                return false;
            }
        }

        public bool Finished
        {
            get
            {
                // All() on an empty map would return true, so this guard makes zero workpieces
                // count as unfinished.
                if (WorkpieceNgResult.Count > 0)
                {
                    // For example, {0:false, 1:true} is finished and {0:false, 1:null} is not.
                    return WorkpieceNgResult.All(x => x.Value != null);
                }
                return false;
            }
        }

        /// <summary>
        /// 被检测到的图像
        /// </summary>
        public Bitmap Image { get; set; }

        /// <summary>
        /// 保存的图片名(不含工件序号和格式)：本次检测的开始时间\[条码_]物料序号
        /// </summary>
        public string ImageName { get; set; }

        /// <summary>
        /// 分析区域列表
        /// 用于显示
        /// </summary>
        public List<AreaInfo> AreaInfos { get; set; }

        public DetectionObject(long sequence, int count)
        {
            Sequence = sequence;
            StartTime = DateTime.Now;
            // EndTime starts equal to StartTime, so ElapsedTime reads 0 until EndTime is set.
            EndTime = StartTime;
            for (int i = 0; i < count; i++)
            {
                // The keys run from 0 to count-1, so count 3 gives {0, 1, 2}, all null. A count of
                // 0 or less leaves the map empty, so Finished stays false.
                WorkpieceNgResult[i] = null;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // The disposing flag is not consulted; only the image is released.
            Image?.Dispose();
        }
    }
}
