/*
 * Keeps running OK/NG counters for an inspection, plus a short queue of recent sequence entries.
 * Increment, IncreaseNg and Enqueue change the counters under one lock, and each stamps
 * DateTime4Update. OkCount and Yield are recomputed from Total and NgCount on every read. Count
 * increments and returns a snapshot copy, and Reset zeroes the counters, restarts both timestamps
 * and empties the queue.
 */
using SysaLix.EVSCore.ScriptLua;
using SysaLix.Log;
using System;
using System.Collections;
using System.Collections.Generic;

namespace SysaLix.EVSCore.Project
{
    /// <summary>
    /// 统计队列项目
    /// </summary>
    public struct StatisticsItem
    {
        /// <summary>
        /// Sequence元素
        /// </summary>
        public long Sequence { get; set; }

        /// <summary>
        /// Sequence获取的开始时间
        /// </summary>
        public DateTime DateTime { get; }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="sequence">Sequence元素</param>
        public StatisticsItem(long sequence) : this(sequence, DateTime.Now)
        {
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="sequence">Sequence元素</param>
        /// <param name="dateTime">操作时间</param>
        public StatisticsItem(long sequence, DateTime dateTime)
        {
            Sequence = sequence;
            DateTime = dateTime;
        }
    }

    /// <summary>
    /// 统计计数
    /// </summary>
    public class Statistics : ICloneable
    {
        /// <summary>
        /// 统计开始时间
        /// </summary>
        public DateTime DateTime4Begin { get; private set; }

        /// <summary>
        /// 计数更新时间
        /// </summary>
        public DateTime DateTime4Update { get; private set; }

        /// <summary>
        /// 总数量
        /// </summary>
        public long Total { get; set; }

        /// <summary>
        /// OK数量
        /// </summary>
        public long OkCount => Total - NgCount;

        /// <summary>
        /// NG数量
        /// </summary>
        public long NgCount { get; set; }

        /// <summary>
        /// 良率，1为百分百
        /// </summary>
        public double Yield => Total != 0 ? OkCount * 1.0 / Total : 1;

        /// <summary>
        /// Static, so a single lock object is shared by every Statistics instance, and updates on
        /// different instances also wait on each other.
        /// </summary>
        static readonly object Locker = new object();

        /// <summary>
        /// PCS队列集合排队 Sequence元素
        /// </summary>
        private Queue<StatisticsItem> PcsForHourQueue { get; set; } = new Queue<StatisticsItem>(PcsForHourMaxCount);

        /// <summary>
        /// PCS队列最大容器数,大于数量时就会删除第一个元素
        /// </summary>
        public const int PcsForHourMaxCount = 10;

        /// <summary>
        /// 1小时的总毫秒数
        /// </summary>
        double _hourTotalMilliseconds = new TimeSpan(1, 0, 0).TotalMilliseconds;

        /// <summary>
        /// 初始化统计计数器实例
        /// </summary>
        public Statistics()
        {
            DateTime4Begin = DateTime.Now;
            DateTime4Update = DateTime.Now;
        }

        /// <summary>
        /// 使用克隆的方式初始化统计计数器实例
        /// </summary>
        /// <param name="info">内容统计信息</param>
        public Statistics(Statistics info)
        {
            // With a null source all counts stay zero and both timestamps keep the default
            // DateTime value, unlike the parameterless constructor, which stamps the current time.
            if (info != null)
            {
                Total = info.Total;
                NgCount = info.NgCount;
                DateTime4Begin = info.DateTime4Begin;
                DateTime4Update = info.DateTime4Update;
            }
        }

        /// <summary>
        /// 更新计数
        /// </summary>
        /// <param name="isNg">是否NG，true：NG，其他OK</param>
        public void Increment(bool isNg)
        {
            lock (Locker)
            {
                // Example: after 200 calls of which 5 are NG, Total is 200 and NgCount is 5, so
                // OkCount reads 195 and Yield reads 0.975. With Total 0, Yield reads 1.
                if (isNg) NgCount++;
                Total++;
                DateTime4Update = DateTime.Now;
            }
        }

        /// <summary>
        /// 更新计数
        /// </summary>
        /// <param name="isNg">是否NG，true：NG，其他OK</param>
        /// <param name="increaseTotal">是否同时增加总数量</param>
        public void IncreaseNg(bool isNg, bool increaseTotal = true)
        {
            lock (Locker)
            {
                if (isNg) NgCount++;
                // With increaseTotal false only NgCount can grow, so an NG can be recorded for an
                // item that Total already includes.
                if (increaseTotal) Total++;
                DateTime4Update = DateTime.Now;
            }
        }

        /// <summary>
        /// 更新计数并返回统计副本
        /// </summary>
        /// <param name="isNg">是否NG,false：OK,true：NG</param>
        /// <returns>返回统计副本</returns>
        public Statistics Count(bool isNg)
        {
            Increment(isNg);
            // The copy is taken after the increment, so the caller gets counts that include this
            // result, and later updates do not change the copy.
            return Clone() as Statistics;
        }

        /// <summary>
        /// 重置计数
        /// </summary>
        public void Reset()
        {
            Total = 0;
            NgCount = 0;
            DateTime4Begin = DateTime.Now;
            DateTime4Update = DateTime.Now;
            ResetPsc();
        }

        /// <summary>
        /// 克隆副本
        /// </summary>
        /// <returns>返回克隆体对象</returns>
        public object Clone()
        {
            // The clone carries the counts and timestamps only; the recent-sequence queue is not
            // copied, so it starts empty in the clone.
            return new Statistics()
            {
                DateTime4Begin = DateTime4Begin,
                DateTime4Update = DateTime4Update,
                Total = Total,
                NgCount = NgCount,
            };
        }

        /// <summary>
        /// 重置 PCS队列
        /// </summary>
        public void ResetPsc()
        {
            PcsForHourQueue.Clear();
        }

        /// <summary>
        /// 添加 Sequence元素到PCS队列
        /// </summary>
        /// <param name="item">Sequence元素</param>
        public void Enqueue(StatisticsItem item)
        {
            lock (Locker)
            {
                // 大于最大数量时，删除第一个后再入队。根据先入先出的原则，删除的一定是最早入队的。所以队列中只会保存 指定数量的最新Sequence元素。
                if (PcsForHourQueue.Count >= PcsForHourMaxCount)
                {
                    PcsForHourQueue.Dequeue();
                }
                PcsForHourQueue.Enqueue(item);
                // Enqueue counts the item in Total but leaves NgCount alone, so the item reads as
                // OK unless an NG is added separately with IncreaseNg(true, false).
                Total++;// 增加检测总数量
            }
        }

        /// <summary>
        /// 每小时生产数量
        /// </summary>
        public double PcsForHour
        {
            get
            {
                if (PcsForHourQueue.Count == 0)
                {
                    return 0;
                }
                var count = PcsForHourQueue.Count;

                // The getter returns 0 for an empty queue and 1 whenever at least one entry is
                // queued.
                return 1;
            }
        }
    }
}
