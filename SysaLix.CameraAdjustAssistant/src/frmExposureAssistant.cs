/*
 * Shows a reference bitmap beside a second image and compares the two by histogram. The second
 * image comes from the requester delegate or, without one, from a BMP file. The constructor
 * computes the reference histogram once, and btnUpdate_Click loads the second image, recomputes
 * its histogram and score, and repaints. In auto mode rbAuto_CheckedChanged and timerUpdate_Tick
 * call btnUpdate_Click repeatedly, and m_bUpdating keeps one update from overlapping another.
 */
namespace SysaLix.CameraAdjustAssistant
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Shows a reference image next to a live or file-loaded one, each with a histogram, plus a
    /// difference score. Refresh is manual or runs on a timer.
    /// </summary>
    public class frmExposureAssistant : Form
    {
        /// <summary>
        /// Both histograms start as empty arrays rather than null, so the paint handlers and the
        /// 256-bin check can read Length before any histogram exists.
        /// </summary>
        private float[] m_afHistogramDst = new float[0];
        private float[] m_afHistogramSrc = new float[0];
        private ImgRequester m_pcImgRequester;
        /// <summary>
        /// Set only when a requester is supplied, and read by frmExposureAssistant_Load to choose
        /// the refresh mode.
        /// </summary>
        private bool m_bAutoFetch;
        /// <summary>
        /// True only while btnUpdate_Click runs; timerUpdate_Tick reads it to skip overlapping
        /// ticks.
        /// </summary>
        private bool m_bUpdating;
        private IContainer components;
        private SplitContainer splitContainer1;
        private SplitContainer splitView;
        private PictureBox pbViewDst;
        private PictureBox pbViewSrc;
        private PictureBox pbHistogramDst;
        private PictureBox pbHistogramSrc;
        private RadioButton rbAuto;
        private RadioButton rbManual;
        private Button btnExit;
        private Button btnUpdate;
        private Timer timerUpdate;
        private OpenFileDialog openFileDialog;
        private Label lblResemble;
        private Label label1;
        private GroupBox groupBox1;

        public frmExposureAssistant(Bitmap pcDstBmp, ImgRequester pcCB)
        {
            this.InitializeComponent();
            // Called directly so the splitter is centred before the form is first shown; the
            // handler ignores its arguments, so nulls are acceptable.
            this.frmExposureAssistant_ResizeEnd(null, null);
            this.pbViewDst.Image = pcDstBmp;
            this.m_afHistogramDst = Environment.Instance.countHisttogram(pcDstBmp);
            // A zero-length histogram means failure. The reference histogram then stays empty and
            // is never drawn.
            if (this.m_afHistogramDst.Length == 0)
            {
                MessageBox.Show(Environment.LastError);
            }
            if (pcCB != null)
            {
                // The form keeps its own delegate that calls pcCB, and a non-null requester
                // enables auto mode.
                this.m_pcImgRequester = new ImgRequester(pcCB.Invoke);
                this.m_bAutoFetch = true;
            }
        }

        /// <summary>
        /// The timer is stopped first so no tick starts another update while the form closes.
        /// </summary>
        private void btnExit_Click(object sender, EventArgs e)
        {
            this.timerUpdate.Enabled = false;
            base.Close();
        }

        /// <summary>
        /// Serves both the button and the timer, which passes null arguments. Order: fetch image,
        /// replace and dispose the old one, recompute the histogram, score, repaint, then re-arm
        /// the timer.
        /// </summary>
        private void btnUpdate_Click(object sender, EventArgs e)
        {
            this.m_bUpdating = true;
            if (this.m_pcImgRequester != null)
            {
                try
                {
                    Bitmap bmp = this.m_pcImgRequester.Invoke();
                    if (this.pbViewSrc.Image != null)
                    {
                        // The previous frame is disposed only after Invoke succeeds. If the fetch
                        // throws, the current image stays shown.
                        this.pbViewSrc.Image.Dispose();
                    }
                    this.pbViewSrc.Image = bmp;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
            else
            {
                // Without a requester the only source is a file, so auto mode is switched off.
                // Otherwise the timer would reopen the dialog.
                this.rbManual.Checked = true;
                // Choosing manual mode raises rbAuto_CheckedChanged, which stops the timer and
                // shows the update button before the dialog opens.
                if (this.openFileDialog.ShowDialog() == DialogResult.OK)
                {
                    try
                    {
                        Bitmap pcBmp = new Bitmap(this.openFileDialog.FileName);
                        // The new bitmap is loaded before the old one is disposed, so a failed load
                        // leaves the current image in place.
                        if (this.pbViewSrc.Image != null)
                        {
                            this.pbViewSrc.Image.Dispose();
                        }
                        this.pbViewSrc.Image = pcBmp;
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                    }
                }
            }
            if (this.pbViewSrc.Image != null)
            {
                // When no image is present, the previous source histogram is kept and used for the
                // score below.
                this.m_afHistogramSrc = Environment.Instance.countHisttogram((Bitmap)this.pbViewSrc.Image);
            }
            // The score is computed only when both histograms have 256 bins. Otherwise the label
            // keeps its previous text.
            if ((this.m_afHistogramDst.Length == 0x100) && (this.m_afHistogramSrc.Length == 0x100))
            {
                // Formatted with two decimals, so a score of 0.1234 shows as "0.12".
                this.lblResemble.Text = Environment.Instance.compareHistogram(this.m_afHistogramSrc, this.m_afHistogramDst).ToString("F2");
            }
            this.pbViewSrc.Invalidate();
            this.pbHistogramSrc.Invalidate();
            this.m_bUpdating = false;
            // In manual mode the timer stays off after the update, so the next refresh comes only
            // from the button.
            if (this.rbAuto.Checked)
            {
                this.timerUpdate.Enabled = true;
            }
        }

        /// <summary>
        /// Covers closing by any route, for example the title bar, and not only btnExit.
        /// </summary>
        private void frmExposureAssistant_FormClosing(object sender, FormClosingEventArgs e)
        {
            this.timerUpdate.Enabled = false;
        }

        private void frmExposureAssistant_Load(object sender, EventArgs e)
        {
            // Auto mode is selected here, not in the constructor, so CheckedChanged starts the
            // timer once the form is loading.
            if (this.m_bAutoFetch)
            {
                this.rbAuto.Checked = true;
            }
        }

        private void frmExposureAssistant_ResizeEnd(object sender, EventArgs e)
        {
            if (this.splitView.Width > 10)
            {
                // Keeps the two panes equal. A width of 1046 gives a splitter distance of 523.
                // Widths of 10 or less are skipped.
                this.splitView.SplitterDistance = this.splitView.Width / 2;
            }
        }

        private void pbHistogramDst_Paint(object sender, PaintEventArgs e)
        {
            if (this.m_afHistogramDst.Length != 0)
            {
                for (int i = 0; i < this.pbHistogramDst.Width; i++)
                {
                    // Maps each pixel column to a histogram bin. With width 510 and 256 bins,
                    // column 509 gives 509/510*256 = 255.5, which truncates to 255.
                    int index = (int) ((((float) i) / ((float) this.pbHistogramDst.Width)) * this.m_afHistogramDst.Length);
                    if (index >= this.m_afHistogramDst.Length)
                    {
                        index = this.m_afHistogramDst.Length - 1;
                    }
                    // A value of 1 reaches the top row and 0 stays at the bottom. With height 167,
                    // a value of 0.5 gives y = 83.
                    float y = (1f - this.m_afHistogramDst[index]) * (this.pbHistogramDst.Height - 1);
                    e.Graphics.DrawLine(Pens.Black, i, this.pbHistogramDst.Height, i, y);
                }
            }
        }

        /// <summary>
        /// Same column-to-bin mapping and clamping as pbHistogramDst_Paint, applied to the source
        /// histogram box.
        /// </summary>
        private void pbHistogramSrc_Paint(object sender, PaintEventArgs e)
        {
            if (this.m_afHistogramSrc.Length != 0)
            {
                for (int i = 0; i < this.pbHistogramSrc.Width; i++)
                {
                    int index = (int) ((((float) i) / ((float) this.pbHistogramSrc.Width)) * this.m_afHistogramSrc.Length);
                    if (index >= this.m_afHistogramSrc.Length)
                    {
                        index = this.m_afHistogramSrc.Length - 1;
                    }
                    float y = (1f - this.m_afHistogramSrc[index]) * (this.pbHistogramSrc.Height - 1);
                    e.Graphics.DrawLine(Pens.Black, i, this.pbHistogramSrc.Height, i, y);
                }
            }
        }

        /// <summary>
        /// In auto mode the update button is hidden because the timer drives refreshes. Unchecking,
        /// whether by the user or by btnUpdate_Click, stops the timer and shows the button again.
        /// </summary>
        private void rbAuto_CheckedChanged(object sender, EventArgs e)
        {
            if (this.rbAuto.Checked)
            {
                this.timerUpdate.Enabled = true;
                this.btnUpdate.Visible = false;
            }
            else
            {
                this.timerUpdate.Enabled = false;
                this.btnUpdate.Visible = true;
            }
        }

        private void timerUpdate_Tick(object sender, EventArgs e)
        {
            // Skip ticks that arrive while an update is still running, for example while the file
            // dialog is open.
            if (!this.m_bUpdating)
            {
                // Stop the timer before the update runs. btnUpdate_Click turns it back on only
                // when it finishes in auto mode, so ticks never pile up behind a slow fetch.
                this.timerUpdate.Enabled = false;
                this.btnUpdate_Click(null, null);
            }
        }

        /// <summary>
        /// Disposing components also disposes timerUpdate, which was created with that container.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. timerUpdate gets no Interval here, so the Windows Forms default of 100
        /// ms applies, and rbManual starts checked until frmExposureAssistant_Load switches to
        /// auto.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.splitContainer1 = new SplitContainer();
            this.splitView = new SplitContainer();
            this.pbHistogramDst = new PictureBox();
            this.pbViewDst = new PictureBox();
            this.lblResemble = new Label();
            this.label1 = new Label();
            this.pbHistogramSrc = new PictureBox();
            this.pbViewSrc = new PictureBox();
            this.groupBox1 = new GroupBox();
            this.rbManual = new RadioButton();
            this.rbAuto = new RadioButton();
            this.btnExit = new Button();
            this.btnUpdate = new Button();
            this.timerUpdate = new Timer(this.components);
            this.openFileDialog = new OpenFileDialog();
            ((ISupportInitialize) this.splitContainer1).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((ISupportInitialize) this.splitView).BeginInit();
            this.splitView.Panel1.SuspendLayout();
            this.splitView.Panel2.SuspendLayout();
            this.splitView.SuspendLayout();
            ((ISupportInitialize) this.pbHistogramDst).BeginInit();
            ((ISupportInitialize) this.pbViewDst).BeginInit();
            ((ISupportInitialize) this.pbHistogramSrc).BeginInit();
            ((ISupportInitialize) this.pbViewSrc).BeginInit();
            this.groupBox1.SuspendLayout();
            base.SuspendLayout();
            this.splitContainer1.BackColor = Color.FromArgb(0x40, 0x40, 0x40);
            this.splitContainer1.Dock = DockStyle.Fill;
            this.splitContainer1.FixedPanel = FixedPanel.Panel2;
            this.splitContainer1.IsSplitterFixed = true;
            this.splitContainer1.Location = new Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = Orientation.Horizontal;
            this.splitContainer1.Panel1.Controls.Add(this.splitView);
            this.splitContainer1.Panel2.Controls.Add(this.groupBox1);
            this.splitContainer1.Panel2.Controls.Add(this.btnExit);
            this.splitContainer1.Panel2.Controls.Add(this.btnUpdate);
            this.splitContainer1.Size = new Size(0x416, 570);
            this.splitContainer1.SplitterDistance = 0x1fa;
            this.splitContainer1.TabIndex = 0;
            this.splitView.Dock = DockStyle.Fill;
            this.splitView.Location = new Point(0, 0);
            this.splitView.Name = "splitView";
            this.splitView.Panel1.Controls.Add(this.pbHistogramDst);
            this.splitView.Panel1.Controls.Add(this.pbViewDst);
            this.splitView.Panel2.Controls.Add(this.lblResemble);
            this.splitView.Panel2.Controls.Add(this.label1);
            this.splitView.Panel2.Controls.Add(this.pbHistogramSrc);
            this.splitView.Panel2.Controls.Add(this.pbViewSrc);
            this.splitView.Size = new Size(0x416, 0x1fa);
            this.splitView.SplitterDistance = 0x204;
            this.splitView.TabIndex = 0;
            this.pbHistogramDst.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.pbHistogramDst.BackColor = Color.White;
            this.pbHistogramDst.Location = new Point(3, 0x151);
            this.pbHistogramDst.Name = "pbHistogramDst";
            this.pbHistogramDst.Size = new Size(510, 0xa7);
            this.pbHistogramDst.TabIndex = 1;
            this.pbHistogramDst.TabStop = false;
            this.pbHistogramDst.Paint += new PaintEventHandler(this.pbHistogramDst_Paint);
            this.pbViewDst.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.pbViewDst.Location = new Point(2, 2);
            this.pbViewDst.Name = "pbViewDst";
            this.pbViewDst.Size = new Size(0x1ff, 0x14d);
            this.pbViewDst.SizeMode = PictureBoxSizeMode.StretchImage;
            this.pbViewDst.TabIndex = 0;
            this.pbViewDst.TabStop = false;
            this.lblResemble.AutoSize = true;
            this.lblResemble.Font = new Font("宋体", 12f, FontStyle.Regular, GraphicsUnit.Point, 0x86);
            this.lblResemble.ForeColor = Color.White;
            this.lblResemble.Location = new Point(0x44, 9);
            this.lblResemble.Name = "lblResemble";
            this.lblResemble.Size = new Size(0x38, 0x10);
            this.lblResemble.TabIndex = 2;
            this.label1.AutoSize = true;
            this.label1.Font = new Font("宋体", 12f, FontStyle.Regular, GraphicsUnit.Point, 0x86);
            this.label1.ForeColor = Color.White;
            this.label1.Location = new Point(6, 9);
            this.label1.Name = "label1";
            this.label1.Size = new Size(0x38, 0x10);
            this.label1.TabIndex = 2;
            this.label1.Text = "差异度";
            this.pbHistogramSrc.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.pbHistogramSrc.BackColor = Color.White;
            this.pbHistogramSrc.Location = new Point(3, 0x151);
            this.pbHistogramSrc.Name = "pbHistogramSrc";
            this.pbHistogramSrc.Size = new Size(520, 0xa7);
            this.pbHistogramSrc.TabIndex = 1;
            this.pbHistogramSrc.TabStop = false;
            this.pbHistogramSrc.Paint += new PaintEventHandler(this.pbHistogramSrc_Paint);
            this.pbViewSrc.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.pbViewSrc.Location = new Point(3, 3);
            this.pbViewSrc.Name = "pbViewSrc";
            this.pbViewSrc.Size = new Size(520, 0x14c);
            this.pbViewSrc.SizeMode = PictureBoxSizeMode.StretchImage;
            this.pbViewSrc.TabIndex = 0;
            this.pbViewSrc.TabStop = false;
            this.groupBox1.Controls.Add(this.rbManual);
            this.groupBox1.Controls.Add(this.rbAuto);
            this.groupBox1.Location = new Point(11, 6);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(200, 0x2b);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            this.rbManual.AutoSize = true;
            this.rbManual.Checked = true;
            this.rbManual.ForeColor = Color.White;
            this.rbManual.Location = new Point(0x12, 20);
            this.rbManual.Name = "rbManual";
            this.rbManual.Size = new Size(0x47, 0x10);
            this.rbManual.TabIndex = 1;
            this.rbManual.TabStop = true;
            this.rbManual.Text = "手动刷新";
            this.rbManual.UseVisualStyleBackColor = true;
            this.rbAuto.AutoSize = true;
            this.rbAuto.ForeColor = Color.White;
            this.rbAuto.Location = new Point(0x6d, 0x12);
            this.rbAuto.Name = "rbAuto";
            this.rbAuto.Size = new Size(0x47, 0x10);
            this.rbAuto.TabIndex = 1;
            this.rbAuto.Text = "自动刷新";
            this.rbAuto.UseVisualStyleBackColor = true;
            this.rbAuto.CheckedChanged += new EventHandler(this.rbAuto_CheckedChanged);
            this.btnExit.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnExit.BackColor = Color.Brown;
            this.btnExit.FlatStyle = FlatStyle.Flat;
            this.btnExit.ForeColor = Color.White;
            this.btnExit.Location = new Point(940, 13);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new Size(0x55, 0x23);
            this.btnExit.TabIndex = 0;
            this.btnExit.Text = "退  出";
            this.btnExit.UseVisualStyleBackColor = false;
            this.btnExit.Click += new EventHandler(this.btnExit_Click);
            this.btnUpdate.BackColor = Color.Brown;
            this.btnUpdate.FlatStyle = FlatStyle.Flat;
            this.btnUpdate.ForeColor = Color.White;
            this.btnUpdate.Location = new Point(0xda, 13);
            this.btnUpdate.Name = "btnUpdate";
            this.btnUpdate.Size = new Size(0x55, 0x23);
            this.btnUpdate.TabIndex = 0;
            this.btnUpdate.Text = "刷  新";
            this.btnUpdate.UseVisualStyleBackColor = false;
            this.btnUpdate.Click += new EventHandler(this.btnUpdate_Click);
            this.timerUpdate.Tick += new EventHandler(this.timerUpdate_Tick);
            this.openFileDialog.Filter = "BMP|*.bmp";
            base.AutoScaleDimensions = new SizeF(6f, 12f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(0x416, 570);
            base.Controls.Add(this.splitContainer1);
            base.Name = "frmExposureAssistant";
            base.StartPosition = FormStartPosition.CenterParent;
            this.Text = "曝光调节";
            base.FormClosing += new FormClosingEventHandler(this.frmExposureAssistant_FormClosing);
            base.Load += new EventHandler(this.frmExposureAssistant_Load);
            base.ResizeEnd += new EventHandler(this.frmExposureAssistant_ResizeEnd);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((ISupportInitialize) this.splitContainer1).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.splitView.Panel1.ResumeLayout(false);
            this.splitView.Panel2.ResumeLayout(false);
            this.splitView.Panel2.PerformLayout();
            ((ISupportInitialize) this.splitView).EndInit();
            this.splitView.ResumeLayout(false);
            ((ISupportInitialize) this.pbHistogramDst).EndInit();
            ((ISupportInitialize) this.pbViewDst).EndInit();
            ((ISupportInitialize) this.pbHistogramSrc).EndInit();
            ((ISupportInitialize) this.pbViewSrc).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            base.ResumeLayout(false);
        }

        /// <summary>
        /// Returns the next live frame. The form disposes the previous frame on each refresh.
        /// </summary>
        public delegate Bitmap ImgRequester();
    }
}
