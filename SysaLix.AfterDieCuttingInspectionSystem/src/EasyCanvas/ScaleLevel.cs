/*
 * Turns one mouse-wheel step into the next entry of a fixed ladder of 24 zoom factors, from 0.02
 * to 64. Clamp limits any other scale to that same range.
 */
using System.Linq;

namespace SysaLix.EasyCanvas
{
    /// <summary>
    /// 缩放级别：滚轮缩放按固定的级别逐级变化
    /// </summary>
    public static class ScaleLevel
    {
        public enum Zoom
        {
            ZoomIn,
            ZoomOut,
        }

        public const float MinScale = 0.02f;
        public const float MaxScale = 64f;

        private static readonly float[] Levels =
        {
            MinScale, 0.03f, 0.05f, 0.0625f, 0.08f, 0.125f, 0.16f, 0.25f, 0.33f, 0.5f, 0.67f,
            1f, 1.5f, 2f, 3f, 4f, 6f, 8f, 12f, 16f, 24f, 32f, 48f, MaxScale,
        };

        /// <summary>
        /// 取当前比例的下一个级别，超出范围时停在最小或最大级别
        /// </summary>
        public static float GetNextScale(float scale, Zoom zoom)
        {
            // A small tolerance keeps a scale that is already on a level from repeating it.
            const float tolerance = 0.0001f;
            if (zoom == Zoom.ZoomIn)
            {
                // Example: at 1, zooming in returns 1.5; at 0.9, which is off the ladder, it
                // returns 1; at 64 no level is larger, so it stays at 64.
                return Levels.Where(x => x > scale + tolerance).DefaultIfEmpty(MaxScale).First();
            }
            // Zooming out takes the largest level below the current scale: 1 gives 0.67, and 0.02
            // stays at 0.02.
            return Levels.Where(x => x < scale - tolerance).DefaultIfEmpty(MinScale).Last();
        }

        internal static float Clamp(float scale)
        {
            return scale < MinScale ? MinScale : scale > MaxScale ? MaxScale : scale;
        }
    }
}
