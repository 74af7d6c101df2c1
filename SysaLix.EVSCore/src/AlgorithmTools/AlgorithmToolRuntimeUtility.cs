/*
 * Collects per-tool execution statistics across runs: each Record call appends the tool's elapsed
 * time to a queue keyed by tool Id and updates its NG count. Min, max and percentile queries read
 * sorted copies rebuilt lazily: Record marks the cache stale, and the next query re-sorts every
 * queue. Clear resets all data, and the shared Instance is the only way to reach it.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace SysaLix.EVSCore.AlgorithmTools
{
    public class AlgorithmToolRuntimeUtility
    {
        /// <summary>
        /// 保存工具的临时执行结果
        /// </summary>
        public ConcurrentDictionary<string, int> NgCountMap { get; } = new ConcurrentDictionary<string, int>();

        /// <summary>
        /// Set false by Record and Clear; queries re-sort only while it is false.
        /// </summary>
        private bool _sorted = false;
        private readonly ConcurrentDictionary<string, ConcurrentQueue<int>> _ellapsedTimeMap = new ConcurrentDictionary<string, ConcurrentQueue<int>>();
        private readonly ConcurrentDictionary<string, int[]> _sortedEllapsedTimeMap = new ConcurrentDictionary<string, int[]>();

        private AlgorithmToolRuntimeUtility()
        {

        }

        /// <summary>
        /// Sample count of the tool recorded most often, or 0 when nothing has been recorded.
        /// </summary>
        public int Total
        {
            get
            {
                if (!_ellapsedTimeMap.Any())
                {
                    return 0;
                }
                else
                {
                    return _ellapsedTimeMap.Values.Select(x => x.Count).Max();
                }
            }
        }

        public void Clear()
        {
            _ellapsedTimeMap.Clear();
            _sortedEllapsedTimeMap.Clear();
            _sorted = false;
            NgCountMap.Clear();
        }

        public void Record(IAlgorithmTool tool)
        {
            // Tools without an Id are not tracked at all.
            if (tool.Id == null)
            {
                return;
            }

            // If two threads race here, one TryAdd loses, but TryGetValue then returns the
            // winner's queue, so both record into the same one.
            if (!_ellapsedTimeMap.ContainsKey(tool.Id))
            {
                _ellapsedTimeMap.TryAdd(tool.Id, new ConcurrentQueue<int>());
            }
            _ellapsedTimeMap.TryGetValue(tool.Id, out ConcurrentQueue<int> times);
            // Locking the tool's own queue keeps the NG initialization and the non-atomic ++
            // consistent between concurrent records of the same tool.
            lock (times)
            {
                times.Enqueue(tool.TimeElapsed);

                if (!NgCountMap.ContainsKey(tool.Id))
                {
                    NgCountMap[tool.Id] = 0;
                }

                if (tool.IsNg)
                {
                    NgCountMap[tool.Id]++;
                }
            }
            _sorted = false;
        }

        private void SortElapsedTime()
        {
            if (_sorted)
            {
                return;
            }

            foreach (KeyValuePair<string, ConcurrentQueue<int>> item in _ellapsedTimeMap)
            {
                // ToArray snapshots each queue, so sorting never touches the live queue.
                _sortedEllapsedTimeMap[item.Key] = item.Value.ToArray();
                Array.Sort(_sortedEllapsedTimeMap[item.Key]);
            }

            _sorted = true;
        }

        /// <summary>
        /// 工具最小耗时（单位：毫秒）
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public int MinTime(string id)
        {
            SortElapsedTime();

            // Unknown ids and empty sample sets both report 0.
            if (_sortedEllapsedTimeMap.ContainsKey(id))
            {
                if (_sortedEllapsedTimeMap[id].Length == 0)
                {
                    return 0;
                }
                else
                {
                    return _sortedEllapsedTimeMap[id].Min();
                }
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// 工具最大耗时（单位：毫秒）
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public int MaxTime(string id)
        {
            SortElapsedTime();
            if (_sortedEllapsedTimeMap.ContainsKey(id))
            {
                if (_sortedEllapsedTimeMap[id].Length == 0)
                {
                    return 0;
                }
                else
                {
                    return _sortedEllapsedTimeMap[id].Max();
                }
            }
            else
            {
                return 0;
            }
        }

        public int PercentageTime(string id, float percentage)
        {
            SortElapsedTime();
            if (_sortedEllapsedTimeMap.ContainsKey(id))
            {
                // Nearest-rank percentile: 10 samples at 0.99 give ceil(9.9) - 1 = 9, the largest
                // value.
                int index = (int)Math.Ceiling(_sortedEllapsedTimeMap[id].Length * percentage) - 1;
                // Checked after the index is computed, so an empty set with index -1 still returns
                // 0.
                if (_sortedEllapsedTimeMap[id].Length == 0)
                {
                    return 0;
                }
                else
                {
                    return _sortedEllapsedTimeMap[id][index];
                }
            }
            else
            {
                return 0;
            }
        }

        public int P99Time(string id)
        {
            return PercentageTime(id, 0.99f);
        }

        public int P999Time(string id)
        {
            return PercentageTime(id, 0.999f);
        }

        public int GetNgCount(string id)
        {
            if (NgCountMap.ContainsKey(id))
            {
                return NgCountMap[id];
            }

            // -1 means the id was never recorded, as opposed to 0 for a recorded tool with no NG
            // results.
            return -1;
        }

        public static AlgorithmToolRuntimeUtility Instance { get; } = new AlgorithmToolRuntimeUtility();
    }
}
