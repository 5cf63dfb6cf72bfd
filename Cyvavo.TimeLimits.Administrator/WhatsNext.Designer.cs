using System;
using System.Text;

namespace Cyvavo.TimeLimits.Administrator
{
    partial class WhatsNext
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WhatsNext));
            this.doneButton = new System.Windows.Forms.Button();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.explanation = new System.Windows.Forms.LinkLabel();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // doneButton
            // 
            this.doneButton.AutoSize = true;
            this.doneButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.doneButton.Location = new System.Drawing.Point(3, 219);
            this.doneButton.Margin = new System.Windows.Forms.Padding(3, 26, 3, 3);
            this.doneButton.MinimumSize = new System.Drawing.Size(90, 0);
            this.doneButton.Name = "doneButton";
            this.doneButton.Size = new System.Drawing.Size(90, 26);
            this.doneButton.TabIndex = 2;
            this.doneButton.Text = "Continue";
            this.doneButton.UseVisualStyleBackColor = true;
            this.doneButton.Click += new System.EventHandler(this.DoneButton_Click);
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.AutoSize = true;
            this.flowLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanel1.Controls.Add(this.explanation);
            this.flowLayoutPanel1.Controls.Add(this.doneButton);
            this.flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(11, 46);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(506, 248);
            this.flowLayoutPanel1.TabIndex = 23;
            this.flowLayoutPanel1.WrapContents = false;
            // 
            // explanation
            // 
            this.explanation.AutoSize = true;
            this.explanation.LinkArea = new System.Windows.Forms.LinkArea(107, 44);
            this.explanation.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            this.explanation.Location = new System.Drawing.Point(3, 0);
            this.explanation.MaximumSize = new System.Drawing.Size(500, 0);
            this.explanation.Name = "explanation";
            this.explanation.Size = new System.Drawing.Size(500, 193);
            this.explanation.TabIndex = 23;
            this.explanation.TabStop = true;
            this.explanation.Text = resources.GetString("explanation.Text");
            this.explanation.UseCompatibleTextRendering = true;
            this.explanation.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.Explanation_LinkClicked);
            // 
            // WhatsNext
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
            this.Controls.Add(this.flowLayoutPanel1);
            this.Name = "WhatsNext";
            this.Size = new System.Drawing.Size(537, 313);
            this.Title = "What happens next?";
            this.Controls.SetChildIndex(this.flowLayoutPanel1, 0);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button doneButton;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.LinkLabel explanation;
    }
}
