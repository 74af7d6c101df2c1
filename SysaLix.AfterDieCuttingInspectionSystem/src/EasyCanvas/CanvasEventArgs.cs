using System;
using System.Windows.Forms;

namespace SysaLix.EasyCanvas
{
    public class CanvasKeyEventArgs : EventArgs
    {
        public CanvasKeyEventArgs(Keys keyData)
        {
            KeyData = keyData;
        }

        /// <summary>
        /// 按键及修饰键
        /// </summary>
        public Keys KeyData { get; }
    }

    /// <summary>
    /// 缩放比例变化，新比例见 Canvas.Scale
    /// </summary>
    public class ScaleChangedEventArgs : EventArgs
    {
    }

    /// <summary>
    /// 缩放时保持不动的位置
    /// </summary>
    public enum PositionType
    {
        /// <summary>
        /// 视图中心
        /// </summary>
        Center,
    }
}
