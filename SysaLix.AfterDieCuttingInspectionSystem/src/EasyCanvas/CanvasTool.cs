/*
 * Base for canvas tools, whose empty mouse and cancel hooks Canvas calls for the selected tool.
 * PanTool drags the view by the mouse movement between successive move events.
 */
using System.Windows.Forms;

namespace SysaLix.EasyCanvas
{
    /// <summary>
    /// 画布工具，选中后接收画布的鼠标操作
    /// </summary>
    public abstract class CanvasTool
    {
        protected CanvasTool(Canvas canvas)
        {
            Canvas = canvas;
        }

        protected Canvas Canvas { get; }

        public virtual void OnMouseDown(MouseEventArgs e)
        {
        }

        public virtual void OnMouseMove(MouseEventArgs e)
        {
        }

        public virtual void OnMouseUp(MouseEventArgs e)
        {
        }

        /// <summary>
        /// 取消选中时结束正在进行的操作
        /// </summary>
        public virtual void Cancel()
        {
        }
    }

    /// <summary>
    /// 平移工具：按住鼠标拖动视图
    /// </summary>
    public class PanTool : CanvasTool
    {
        /// <summary>
        /// Set by a press of any button, so dragging pans the view with the left, right or middle
        /// button alike.
        /// </summary>
        private bool _isDragging;
        private System.Drawing.Point _lastPoint;

        public PanTool(Canvas canvas) : base(canvas)
        {
        }

        public override void OnMouseDown(MouseEventArgs e)
        {
            _isDragging = true;
            _lastPoint = e.Location;
        }

        public override void OnMouseMove(MouseEventArgs e)
        {
            if (!_isDragging) return;
            // Moves by the change since the last event and then stores the point, so the steps add
            // up; for example, moving from (10,5) to (14,9) pans by (4,4).
            Canvas.MoveView(e.X - _lastPoint.X, e.Y - _lastPoint.Y);
            _lastPoint = e.Location;
        }

        public override void OnMouseUp(MouseEventArgs e)
        {
            _isDragging = false;
        }

        public override void Cancel()
        {
            // Only stops the drag; the view keeps the pan done so far.
            _isDragging = false;
        }
    }
}
