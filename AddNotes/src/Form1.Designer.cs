namespace AddNotes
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
            this.btnAddnotes = new MaterialSkin.Controls.MaterialButton();
            this.lblTitle = new MaterialSkin.Controls.MaterialLabel();
            this.SuspendLayout();
            // 
            // btnAddnotes
            // 
            this.btnAddnotes.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnAddnotes.Density = MaterialSkin.Controls.MaterialButton.MaterialButtonDensity.Default;
            this.btnAddnotes.Depth = 0;
            this.btnAddnotes.HighEmphasis = true;
            this.btnAddnotes.Icon = null;
            this.btnAddnotes.Location = new System.Drawing.Point(82, 112);
            this.btnAddnotes.Margin = new System.Windows.Forms.Padding(4, 6, 4, 6);
            this.btnAddnotes.MouseState = MaterialSkin.MouseState.HOVER;
            this.btnAddnotes.Name = "btnAddnotes";
            this.btnAddnotes.NoAccentTextColor = System.Drawing.Color.Empty;
            this.btnAddnotes.Size = new System.Drawing.Size(101, 36);
            this.btnAddnotes.TabIndex = 0;
            this.btnAddnotes.Text = "ADD NOTES";
            this.btnAddnotes.Type = MaterialSkin.Controls.MaterialButton.MaterialButtonType.Contained;
            this.btnAddnotes.UseAccentColor = false;
            this.btnAddnotes.UseVisualStyleBackColor = true;
            this.btnAddnotes.Click += new System.EventHandler(this.btnAddnotes_Click);
            // 
            // lblTitle
            // 
            this.lblTitle.AutoSize = true;
            this.lblTitle.Depth = 0;
            this.lblTitle.Font = new System.Drawing.Font("Roboto", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lblTitle.Location = new System.Drawing.Point(67, 76);
            this.lblTitle.MouseState = MaterialSkin.MouseState.HOVER;
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(137, 19);
            this.lblTitle.TabIndex = 0;
            this.lblTitle.Text = "Add Drawing Notes";
            // 
            // Form1
            // 
            this.ClientSize = new System.Drawing.Size(293, 173);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.btnAddnotes);
            this.Name = "Form1";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "SolidWorks Notes Generator";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private MaterialSkin.Controls.MaterialButton btnAddnotes;
        private MaterialSkin.Controls.MaterialLabel lblTitle;
    }
}
