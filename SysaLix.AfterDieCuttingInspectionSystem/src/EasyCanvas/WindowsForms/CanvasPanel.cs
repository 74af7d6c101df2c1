/*
 * Hosts a Canvas that is created with this control as its owner. Each wheel notch moves the canvas
 * one scale level, anchored at the cursor, and the pan tool is selected only while the right mouse
 * button is held.
 */
using System.Windows.Forms;

namespace SysaLix.EasyCanvas.WindowsForms
{
    /// <summary>
    /// 画布控件：承载一个 Canvas，滚轮以鼠标位置为中心缩放，按住右键拖动平移
    /// </summary>
    public class CanvasPanel : Control
    {
        public CanvasPanel()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.OptimizedDoubleBuffer
                     | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
            Canvas = new Canvas(this);
            Canvas.MouseDown += Canvas_MouseDown;
            Canvas.MouseUp += Canvas_MouseUp;
        }

        public Canvas Canvas { get; }

        private void Canvas_MouseDown(object sender, MouseEventArgs e)
        {
            // A right-button press selects the pan tool by its type name, and the matching release
            // in Canvas_MouseUp cancels it.
            if (e.Button == MouseButtons.Right)
            {
                Canvas.SelectTool(nameof(PanTool));
            }
        }

        private void Canvas_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                Canvas.CancelSelectTool();
            }
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            // A negative wheel delta zooms out; any other value, including 0, zooms in.
            var zoom = e.Delta < 0 ? ScaleLevel.Zoom.ZoomOut : ScaleLevel.Zoom.ZoomIn;
            Canvas.SetScale(ScaleLevel.GetNextScale(Canvas.Scale, zoom), e.Location);
            base.OnMouseWheel(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The panel created the Canvas in its constructor, so the panel also disposes it.
                Canvas.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
