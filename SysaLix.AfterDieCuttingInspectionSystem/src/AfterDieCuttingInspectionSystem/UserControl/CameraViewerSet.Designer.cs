namespace SysaLix.AfterDieCuttingInspectionSystem.UserControl
{
    partial class CameraViewerSet
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnFetchImage = new System.Windows.Forms.Button();
            this.seExposure = new DevExpress.XtraEditors.SpinEdit();
            this.labelControl11 = new DevExpress.XtraEditors.LabelControl();
            this.seGain = new DevExpress.XtraEditors.SpinEdit();
            this.labelControl15 = new DevExpress.XtraEditors.LabelControl();
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.seExposure.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.seGain.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnFetchImage);
            this.panel1.Controls.Add(this.seExposure);
            this.panel1.Controls.Add(this.labelControl11);
            this.panel1.Controls.Add(this.seGain);
            this.panel1.Controls.Add(this.labelControl15);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 439);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(542, 47);
            this.panel1.TabIndex = 0;
            // 
            // btnFetchImage
            // 
            this.btnFetchImage.Image = global::SysaLix.AfterDieCuttingInspectionSystem.Properties.Resources.单张取图;
            this.btnFetchImage.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnFetchImage.Location = new System.Drawing.Point(308, 10);
            this.btnFetchImage.Name = "btnFetchImage";
            this.btnFetchImage.Size = new System.Drawing.Size(73, 28);
            this.btnFetchImage.TabIndex = 13;
            this.btnFetchImage.Text = "取图";
            this.btnFetchImage.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnFetchImage.UseVisualStyleBackColor = true;
            this.btnFetchImage.Click += new System.EventHandler(this.btnFetchImage_Click);
            // 
            // seExposure
            // 
            this.seExposure.EditValue = 300m;
            this.seExposure.Location = new System.Drawing.Point(40, 14);
            this.seExposure.Name = "seExposure";
            this.seExposure.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.seExposure.Properties.Increment = 100m;
            this.seExposure.Properties.IsFloatValue = false;
            this.seExposure.Properties.Mask.EditMask = "N00";
            this.seExposure.Properties.MaxValue = 10000000m;
            this.seExposure.Size = new System.Drawing.Size(64, 20);
            this.seExposure.TabIndex = 9;
            this.seExposure.ToolTip = "单位：us";
            this.seExposure.EditValueChanged += new System.EventHandler(this.seExposure_EditValueChanged);
            // 
            // labelControl11
            // 
            this.labelControl11.Location = new System.Drawing.Point(10, 17);
            this.labelControl11.Name = "labelControl11";
            this.labelControl11.Size = new System.Drawing.Size(24, 14);
            this.labelControl11.TabIndex = 10;
            this.labelControl11.Text = "曝光";
            this.labelControl11.ToolTip = "单位：us";
            // 
            // seGain
            // 
            this.seGain.EditValue = 0m;
            this.seGain.Location = new System.Drawing.Point(174, 14);
            this.seGain.Name = "seGain";
            this.seGain.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.seGain.Properties.IsFloatValue = false;
            this.seGain.Properties.Mask.EditMask = "N00";
            this.seGain.Size = new System.Drawing.Size(64, 20);
            this.seGain.TabIndex = 11;
            this.seGain.EditValueChanged += new System.EventHandler(this.seGain_EditValueChanged);
            // 
            // labelControl15
            // 
            this.labelControl15.Location = new System.Drawing.Point(145, 17);
            this.labelControl15.Name = "labelControl15";
            this.labelControl15.Size = new System.Drawing.Size(23, 14);
            this.labelControl15.TabIndex = 12;
            this.labelControl15.Text = "Gain";
            // 
            // tableLayoutPanel
            // 
            this.tableLayoutPanel.ColumnCount = 2;
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            this.tableLayoutPanel.RowCount = 3;
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel.Size = new System.Drawing.Size(542, 439);
            this.tableLayoutPanel.TabIndex = 1;
            // 
            // CameraViewerSet
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel);
            this.Controls.Add(this.panel1);
            this.Name = "CameraViewerSet";
            this.Size = new System.Drawing.Size(542, 486);
            this.Load += new System.EventHandler(this.CameraViewerSet_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.seExposure.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.seGain.Properties)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btnFetchImage;
        private DevExpress.XtraEditors.SpinEdit seExposure;
        private DevExpress.XtraEditors.LabelControl labelControl11;
        private DevExpress.XtraEditors.SpinEdit seGain;
        private DevExpress.XtraEditors.LabelControl labelControl15;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
    }
}
