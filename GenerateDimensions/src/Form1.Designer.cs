namespace GenerateDimensions
{
    partial class Form1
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
            this.btnGenerate = new MaterialSkin.Controls.MaterialButton();
            this.btnQuit = new MaterialSkin.Controls.MaterialButton();
            this.lblStatus = new MaterialSkin.Controls.MaterialLabel();
            this.txtLog = new MaterialSkin.Controls.MaterialMultiLineTextBox();
            this.progressBar1 = new MaterialSkin.Controls.MaterialProgressBar();
            this.cmbDimensionType = new MaterialSkin.Controls.MaterialComboBox();
            this.label1 = new MaterialSkin.Controls.MaterialLabel();
            this.SuspendLayout();
            // 
            // btnGenerate
            // 
            this.btnGenerate.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnGenerate.Density = MaterialSkin.Controls.MaterialButton.MaterialButtonDensity.Default;
            this.btnGenerate.Depth = 0;
            this.btnGenerate.HighEmphasis = true;
            this.btnGenerate.Icon = null;
            this.btnGenerate.Location = new System.Drawing.Point(52, 323);
            this.btnGenerate.Margin = new System.Windows.Forms.Padding(4, 6, 4, 6);
            this.btnGenerate.MouseState = MaterialSkin.MouseState.HOVER;
            this.btnGenerate.Name = "btnGenerate";
            this.btnGenerate.NoAccentTextColor = System.Drawing.Color.Empty;
            this.btnGenerate.Size = new System.Drawing.Size(187, 36);
            this.btnGenerate.TabIndex = 0;
            this.btnGenerate.Text = "GENERATE DIMENSIONS";
            this.btnGenerate.Type = MaterialSkin.Controls.MaterialButton.MaterialButtonType.Contained;
            this.btnGenerate.UseAccentColor = false;
            this.btnGenerate.Click += new System.EventHandler(this.btnGenerate_Click);
            // 
            // btnQuit
            // 
            this.btnQuit.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnQuit.Density = MaterialSkin.Controls.MaterialButton.MaterialButtonDensity.Default;
            this.btnQuit.Depth = 0;
            this.btnQuit.HighEmphasis = true;
            this.btnQuit.Icon = null;
            this.btnQuit.Location = new System.Drawing.Point(378, 323);
            this.btnQuit.Margin = new System.Windows.Forms.Padding(4, 6, 4, 6);
            this.btnQuit.MouseState = MaterialSkin.MouseState.HOVER;
            this.btnQuit.Name = "btnQuit";
            this.btnQuit.NoAccentTextColor = System.Drawing.Color.Empty;
            this.btnQuit.Size = new System.Drawing.Size(64, 36);
            this.btnQuit.TabIndex = 1;
            this.btnQuit.Text = "QUIT";
            this.btnQuit.Type = MaterialSkin.Controls.MaterialButton.MaterialButtonType.Contained;
            this.btnQuit.UseAccentColor = false;
            this.btnQuit.Click += new System.EventHandler(this.btnQuit_Click);
            // 
            // lblStatus
            // 
            this.lblStatus.AutoSize = true;
            this.lblStatus.Depth = 0;
            this.lblStatus.Font = new System.Drawing.Font("Roboto", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lblStatus.Location = new System.Drawing.Point(20, 80);
            this.lblStatus.MouseState = MaterialSkin.MouseState.HOVER;
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(99, 19);
            this.lblStatus.TabIndex = 2;
            this.lblStatus.Text = "Status: Ready";
            // 
            // txtLog
            // 
            this.txtLog.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.txtLog.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtLog.Depth = 0;
            this.txtLog.Font = new System.Drawing.Font("Roboto", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.txtLog.ForeColor = System.Drawing.Color.FromArgb(222, 0, 0, 0);
            this.txtLog.Location = new System.Drawing.Point(20, 174);
            this.txtLog.MouseState = MaterialSkin.MouseState.HOVER;
            this.txtLog.Name = "txtLog";
            this.txtLog.ReadOnly = true;
            this.txtLog.Size = new System.Drawing.Size(479, 140);
            this.txtLog.TabIndex = 3;
            this.txtLog.Text = "[Log Output]";
            // 
            // progressBar1
            // 
            this.progressBar1.Depth = 0;
            this.progressBar1.Location = new System.Drawing.Point(20, 163);
            this.progressBar1.MouseState = MaterialSkin.MouseState.HOVER;
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(479, 5);
            this.progressBar1.TabIndex = 4;
            // 
            // cmbDimensionType
            // 
            this.cmbDimensionType.AutoResize = false;
            this.cmbDimensionType.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.cmbDimensionType.Depth = 0;
            this.cmbDimensionType.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.cmbDimensionType.DropDownHeight = 174;
            this.cmbDimensionType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDimensionType.DropDownWidth = 121;
            this.cmbDimensionType.Font = new System.Drawing.Font("Roboto Medium", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.cmbDimensionType.ForeColor = System.Drawing.Color.FromArgb(222, 0, 0, 0);
            this.cmbDimensionType.IntegralHeight = false;
            this.cmbDimensionType.ItemHeight = 43;
            this.cmbDimensionType.Items.AddRange(new object[] {
            "Model Dimensions",
            "Edge Dimensions",
            "Both"});
            this.cmbDimensionType.Location = new System.Drawing.Point(200, 108);
            this.cmbDimensionType.MaxDropDownItems = 4;
            this.cmbDimensionType.MouseState = MaterialSkin.MouseState.OUT;
            this.cmbDimensionType.Name = "cmbDimensionType";
            this.cmbDimensionType.Size = new System.Drawing.Size(220, 49);
            this.cmbDimensionType.StartIndex = 1;
            this.cmbDimensionType.TabIndex = 5;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Depth = 0;
            this.label1.Font = new System.Drawing.Font("Roboto", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.label1.Location = new System.Drawing.Point(20, 120);
            this.label1.MouseState = MaterialSkin.MouseState.HOVER;
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(163, 19);
            this.label1.TabIndex = 6;
            this.label1.Text = "Select Dimension Type";
            // 
            // Form1
            // 
            this.ClientSize = new System.Drawing.Size(518, 373);
            this.Controls.Add(this.btnGenerate);
            this.Controls.Add(this.btnQuit);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.txtLog);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.cmbDimensionType);
            this.Controls.Add(this.label1);
            this.Name = "Form1";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "SolidWorks Dimension Generator v1.0";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private MaterialSkin.Controls.MaterialButton btnGenerate;
        private MaterialSkin.Controls.MaterialButton btnQuit;
        private MaterialSkin.Controls.MaterialLabel lblStatus;
        private MaterialSkin.Controls.MaterialMultiLineTextBox txtLog;
        private MaterialSkin.Controls.MaterialProgressBar progressBar1;
        private MaterialSkin.Controls.MaterialComboBox cmbDimensionType;
        private MaterialSkin.Controls.MaterialLabel label1;
    }
}
