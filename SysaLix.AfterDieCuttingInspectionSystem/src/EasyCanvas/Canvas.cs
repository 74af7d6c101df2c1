/*
 * Draws a Bitmap on a WinForms control through a ViewPort of scale and offset, where screen point
 * = offset + image point × scale. The constructor hooks the host's paint, resize, mouse and key
 * events, and Dispose unhooks them. Mouse and key input is forwarded to the canvas's own events
 * and to the selected tool. Tools come from a fixed table by name. Zooming goes through ApplyView,
 * which repaints and raises ScaleChanged only on an actual scale change; panning through MoveView
 * changes only the offset.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.Windows.Forms;

namespace SysaLix.EasyCanvas
{
    /// <summary>
    /// 图像画布：在宿主控件上显示图像，支持缩放、平移及屏幕与图像坐标的转换
    /// </summary>
    public class Canvas : IDisposable
    {
        private readonly Control _host;
        /// <summary>
        /// Tools keyed by type name; the only entry is a PanTool created in the constructor.
        /// </summary>
        private readonly Dictionary<string, CanvasTool> _tools;
        private CanvasTool _currentTool;

        public Canvas(Control host)
        {
            _host = host;
            // The colour is copied once, so later changes to the host's BackColor are not
            // followed.
            BackColor = host.BackColor;
            _tools = new Dictionary<string, CanvasTool>
            {
                { nameof(PanTool), new PanTool(this) },
            };

            // DoubleBuffered is protected, so it is set through reflection to stop the host flickering.
            typeof(Control).GetProperty("DoubleBuffered", BindingFlags.Instance | BindingFlags.NonPublic)?.SetValue(host, true);

            _host.Paint += Host_Paint;
            _host.Resize += Host_Resize;
            _host.MouseDown += Host_MouseDown;
            _host.MouseMove += Host_MouseMove;
            _host.MouseUp += Host_MouseUp;
            _host.KeyDown += Host_KeyDown;
            _host.KeyUp += Host_KeyUp;
        }

        public event MouseEventHandler MouseDown;
        public event MouseEventHandler MouseMove;
        public event MouseEventHandler MouseUp;
        public event EventHandler<CanvasKeyEventArgs> KeyDown;
        public event EventHandler<CanvasKeyEventArgs> KeyUp;
        public event EventHandler<ScaleChangedEventArgs> ScaleChanged;

        public string Name { get; set; }

        public Color BackColor { get; set; }

        /// <summary>
        /// 显示的图像，由调用者持有和释放
        /// </summary>
        public Bitmap Image { get; set; }

        public ViewPort ViewPort { get; } = new ViewPort();

        public float Scale => ViewPort.Scale;

        /// <summary>
        /// 设置显示的图像，保持当前的缩放和位置
        /// </summary>
        public void SetInitBitmap(Bitmap bitmap)
        {
            // Only the reference changes and the host is not invalidated, so the new image appears
            // on the next paint unless Invalidate or FitView is called.
            Image = bitmap;
        }

        /// <summary>
        /// 缩放并居中，使整幅图像显示在宿主控件内
        /// </summary>
        public void FitView()
        {
            var size = _host.ClientSize;
            // Does nothing without an image or while the host has no client area, for example
            // while it is minimized.
            if (Image == null || size.Width <= 0 || size.Height <= 0) return;
            // Example: host 1000×600 and image 1600×1200 give scale min(0.625, 0.5) = 0.5, so the
            // image is drawn at 800×600 and the offset is ((1000−800)/2, 0) = (100, 0). The offset
            // uses the clamped scale, so the image stays centred even when ScaleLevel limits the
            // scale.
            var scale = ScaleLevel.Clamp(Math.Min((float)size.Width / Image.Width, (float)size.Height / Image.Height));
            var offset = new PointF((size.Width - Image.Width * scale) / 2f, (size.Height - Image.Height * scale) / 2f);
            ApplyView(scale, offset);
        }

        /// <summary>
        /// 以屏幕上的一点为中心缩放，该点下的图像位置保持不动
        /// </summary>
        public void SetScale(float scale, Point center)
        {
            scale = ScaleLevel.Clamp(scale);
            var real = ViewPort.ToRealPoint(center);
            // The offset is solved so that center = offset + real × scale under the new scale. For
            // example, real (100,100) under center (100,100) at new scale 2 gives offset
            // (−100,−100).
            ApplyView(scale, new PointF(center.X - real.X * scale, center.Y - real.Y * scale));
        }

        public void SetScale(float scale, PositionType positionType)
        {
            // PositionType.Center is the only position: the centre of the host's client area.
            var size = _host.ClientSize;
            SetScale(scale, new Point(size.Width / 2, size.Height / 2));
        }

        public void Invalidate()
        {
            _host.Invalidate();
        }

        /// <summary>
        /// 选中工具，工具名为工具类型名，如 nameof(PanTool)
        /// </summary>
        public void SelectTool(string toolName)
        {
            // The previous tool is cancelled first so that a drag in progress does not carry over.
            // An unknown name throws KeyNotFoundException and leaves the old tool selected but
            // cancelled.
            _currentTool?.Cancel();
            _currentTool = _tools[toolName];
        }

        public void CancelSelectTool()
        {
            _currentTool?.Cancel();
            _currentTool = null;
        }

        /// <summary>
        /// 平移视图（屏幕像素）
        /// </summary>
        internal void MoveView(float dx, float dy)
        {
            // The offset is in screen pixels, so a pan follows the mouse one-to-one at any scale,
            // and ScaleChanged is not raised.
            ViewPort.Offset = new PointF(ViewPort.Offset.X + dx, ViewPort.Offset.Y + dy);
            _host.Invalidate();
        }

        private void ApplyView(float scale, PointF offset)
        {
            // Exact float comparison taken before assignment, so refitting to the same scale
            // raises nothing.
            var changed = scale != ViewPort.Scale;
            ViewPort.Scale = scale;
            ViewPort.Offset = offset;
            _host.Invalidate();
            if (changed)
            {
                ScaleChanged?.Invoke(this, new ScaleChangedEventArgs());
            }
        }

        private void Host_Paint(object sender, PaintEventArgs e)
        {
            var g = e.Graphics;
            g.Clear(BackColor);
            // Read once into a local so that the null check and the draw use the same bitmap.
            var image = Image;
            if (image == null) return;
            // Enlarged images show their pixels as blocks, so single pixels stay visible.
            g.InterpolationMode = ViewPort.Scale >= 1f ? InterpolationMode.NearestNeighbor : InterpolationMode.Bilinear;
            // Half pixel offset lines the enlarged pixel blocks up with the image pixel
            // boundaries.
            g.PixelOffsetMode = PixelOffsetMode.Half;
            // Translating and then scaling maps image point p to offset + p × scale, so DrawImage
            // below works in image pixels.
            g.TranslateTransform(ViewPort.Offset.X, ViewPort.Offset.Y);
            g.ScaleTransform(ViewPort.Scale, ViewPort.Scale);
            g.DrawImage(image, 0, 0, image.Width, image.Height);
            g.ResetTransform();
        }

        private void Host_Resize(object sender, EventArgs e)
        {
            // Resizing only repaints; the view is not refitted, so scale and offset stay as they
            // were.
            _host.Invalidate();
        }

        private void Host_MouseDown(object sender, MouseEventArgs e)
        {
            // The host takes the focus so that it receives the key events.
            _host.Focus();
            // Subscribers run first, so a tool they select receives this same press.
            MouseDown?.Invoke(this, e);
            _currentTool?.OnMouseDown(e);
        }

        private void Host_MouseMove(object sender, MouseEventArgs e)
        {
            // The tool moves first, so subscribers already see the view after this pan step.
            _currentTool?.OnMouseMove(e);
            MouseMove?.Invoke(this, e);
        }

        private void Host_MouseUp(object sender, MouseEventArgs e)
        {
            // The tool finishes before subscribers, which may cancel it.
            _currentTool?.OnMouseUp(e);
            MouseUp?.Invoke(this, e);
        }

        private void Host_KeyDown(object sender, KeyEventArgs e)
        {
            KeyDown?.Invoke(this, new CanvasKeyEventArgs(e.KeyData));
        }

        private void Host_KeyUp(object sender, KeyEventArgs e)
        {
            KeyUp?.Invoke(this, new CanvasKeyEventArgs(e.KeyData));
        }

        public void Dispose()
        {
            _host.Paint -= Host_Paint;
            _host.Resize -= Host_Resize;
            _host.MouseDown -= Host_MouseDown;
            _host.MouseMove -= Host_MouseMove;
            _host.MouseUp -= Host_MouseUp;
            _host.KeyDown -= Host_KeyDown;
            _host.KeyUp -= Host_KeyUp;
            // Neither the image, which the caller owns, nor the host is disposed here.
            _currentTool = null;
        }
    }
}
