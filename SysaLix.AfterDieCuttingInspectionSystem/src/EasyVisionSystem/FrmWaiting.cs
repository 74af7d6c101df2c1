/*
 * Builds a fixed 300 × 90 white DevExpress wait form holding one label that fills it and is
 * centred. Unlike the splash screen, the label keeps the form's default font.
 */
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraWaitForm;

namespace SysaLix.EasyVisionSystem
{
    /// <summary>
    /// 等待窗口
    /// </summary>
    public class FrmWaiting : WaitForm
    {
        public FrmWaiting()
        {
            Size = new Size(300, 90);
            BackColor = Color.White;
            Controls.Add(new Label { Text = "请稍候……", Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter });
        }
    }
}
