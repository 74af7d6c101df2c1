/*
 * Builds a fixed 420 × 160 white startup splash screen on the DevExpress SplashScreen base. It
 * holds one label that fills the form, centres its text and keeps the form's font family at 14
 * points.
 */
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraSplashScreen;

namespace SysaLix.EasyVisionSystem
{
    /// <summary>
    /// 启动画面
    /// </summary>
    public class FrmSplashScreen : SplashScreen
    {
        public FrmSplashScreen()
        {
            Size = new Size(420, 160);
            BackColor = Color.White;
            Controls.Add(new Label { Text = "模切后检测系统\r\n正在启动，请稍候……", Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter, Font = new Font(Font.FontFamily, 14) });
        }
    }
}
