using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace SW_CreateSectionAndDetailViews_V2
{
    partial class InputUI
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form 

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.label_Version = new System.Windows.Forms.Label();
            this.button_Exit = new System.Windows.Forms.Button();
            this.button_Create = new System.Windows.Forms.Button();
            this.radioButton_SectionView = new System.Windows.Forms.RadioButton();
            this.radioButton_DetailView = new System.Windows.Forms.RadioButton();
            this.label_Scale = new System.Windows.Forms.Label();
            this.comboBox_Scale = new System.Windows.Forms.ComboBox();
            this.textBox_ScaleN = new System.Windows.Forms.TextBox();
            this.textBox_ScaleD = new System.Windows.Forms.TextBox();
            this.label_ScaleC = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label_Version
            // 
            this.label_Version.AutoSize = true;
            this.label_Version.Location = new System.Drawing.Point(9, 167);
            this.label_Version.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label_Version.Name = "label_Version";
            this.label_Version.Size = new System.Drawing.Size(35, 14);
            this.label_Version.TabIndex = 0;
            this.label_Version.Text = "V1.0";
            // 
            // button_Exit
            // 
            this.button_Exit.Location = new System.Drawing.Point(193, 155);
            this.button_Exit.Name = "button_Exit";
            this.button_Exit.Size = new System.Drawing.Size(57, 32);
            this.button_Exit.TabIndex = 2;
            this.button_Exit.Text = "Exit";
            this.button_Exit.UseVisualStyleBackColor = true;
            this.button_Exit.Click += new System.EventHandler(this.button_Exit_Click);
            // 
            // button_Create
            // 
            this.button_Create.Location = new System.Drawing.Point(99, 155);
            this.button_Create.Name = "button_Create";
            this.button_Create.Size = new System.Drawing.Size(88, 32);
            this.button_Create.TabIndex = 3;
            this.button_Create.Text = "Create View";
            this.button_Create.UseVisualStyleBackColor = true;
            this.button_Create.Click += new System.EventHandler(this.button_Create_Click);
            // 
            // radioButton_SectionView
            // 
            this.radioButton_SectionView.AutoSize = true;
            this.radioButton_SectionView.Location = new System.Drawing.Point(12, 72);
            this.radioButton_SectionView.Name = "radioButton_SectionView";
            this.radioButton_SectionView.Size = new System.Drawing.Size(104, 18);
            this.radioButton_SectionView.TabIndex = 6;
            this.radioButton_SectionView.TabStop = true;
            this.radioButton_SectionView.Text = "Section View";
            this.radioButton_SectionView.UseVisualStyleBackColor = true;
            // 
            // radioButton_DetailView
            // 
            this.radioButton_DetailView.AutoSize = true;
            this.radioButton_DetailView.Location = new System.Drawing.Point(156, 72);
            this.radioButton_DetailView.Name = "radioButton_DetailView";
            this.radioButton_DetailView.Size = new System.Drawing.Size(93, 18);
            this.radioButton_DetailView.TabIndex = 7;
            this.radioButton_DetailView.TabStop = true;
            this.radioButton_DetailView.Text = "Detail View";
            this.radioButton_DetailView.UseVisualStyleBackColor = true;
            // 
            // label_Scale
            // 
            this.label_Scale.AutoSize = true;
            this.label_Scale.Location = new System.Drawing.Point(12, 102);
            this.label_Scale.Name = "label_Scale";
            this.label_Scale.Size = new System.Drawing.Size(38, 14);
            this.label_Scale.TabIndex = 8;
            this.label_Scale.Text = "Scale";
            // 
            // comboBox_Scale
            // 
            this.comboBox_Scale.FormattingEnabled = true;
            this.comboBox_Scale.Location = new System.Drawing.Point(99, 99);
            this.comboBox_Scale.Name = "comboBox_Scale";
            this.comboBox_Scale.Size = new System.Drawing.Size(150, 22);
            this.comboBox_Scale.TabIndex = 9;
            this.comboBox_Scale.SelectedIndexChanged += new System.EventHandler(this.comboBox_Scale_SelectedIndexChanged);
            // 
            // textBox_ScaleN
            // 
            this.textBox_ScaleN.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBox_ScaleN.Location = new System.Drawing.Point(99, 127);
            this.textBox_ScaleN.Name = "textBox_ScaleN";
            this.textBox_ScaleN.Size = new System.Drawing.Size(58, 22);
            this.textBox_ScaleN.TabIndex = 10;
            // 
            // textBox_ScaleD
            // 
            this.textBox_ScaleD.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBox_ScaleD.Location = new System.Drawing.Point(193, 127);
            this.textBox_ScaleD.Name = "textBox_ScaleD";
            this.textBox_ScaleD.Size = new System.Drawing.Size(56, 22);
            this.textBox_ScaleD.TabIndex = 11;
            // 
            // label_ScaleC
            // 
            this.label_ScaleC.AutoSize = true;
            this.label_ScaleC.Location = new System.Drawing.Point(168, 129);
            this.label_ScaleC.Name = "label_ScaleC";
            this.label_ScaleC.Size = new System.Drawing.Size(11, 14);
            this.label_ScaleC.TabIndex = 12;
            this.label_ScaleC.Text = ":";
            // 
            // InputUI
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(261, 201);
            this.ControlBox = false;
            this.Controls.Add(this.button_Create);
            this.Controls.Add(this.button_Exit);
            this.Controls.Add(this.label_Version);
            this.Controls.Add(this.label_ScaleC);
            this.Controls.Add(this.textBox_ScaleD);
            this.Controls.Add(this.textBox_ScaleN);
            this.Controls.Add(this.comboBox_Scale);
            this.Controls.Add(this.label_Scale);
            this.Controls.Add(this.radioButton_DetailView);
            this.Controls.Add(this.radioButton_SectionView);
            this.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.Name = "InputUI";
            this.Text = "Create Section and Detail Views";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.InputUI_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        private Label label_Version;
        private Button button_Exit;
        private Button button_Create;
        private Label label_Scale;
        private RadioButton radioButton_SectionView;
        private RadioButton radioButton_DetailView;
        private ComboBox comboBox_Scale;
        private TextBox textBox_ScaleN;
        private TextBox textBox_ScaleD;
        private Label label_ScaleC;
    }
}
