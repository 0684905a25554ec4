namespace Autotext
{
    partial class Autotext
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.TextLabel = new System.Windows.Forms.Label();
            this.DropPanel = new System.Windows.Forms.Panel();
            this.DropPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // TextLabel
            // 
            this.TextLabel.AutoSize = true;
            this.TextLabel.Location = new System.Drawing.Point(79, 114);
            this.TextLabel.Name = "TextLabel";
            this.TextLabel.Size = new System.Drawing.Size(111, 13);
            this.TextLabel.TabIndex = 0;
            this.TextLabel.Text = "Drag autotext file here";

            // 
            // DropPanel
            // 
            this.DropPanel.AllowDrop = true;
            this.DropPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.DropPanel.Controls.Add(this.TextLabel);
            this.DropPanel.Location = new System.Drawing.Point(2, 2);
            this.DropPanel.Name = "DropPanel";
            this.DropPanel.Size = new System.Drawing.Size(280, 258);
            this.DropPanel.TabIndex = 1;
            this.DropPanel.DragDrop += new System.Windows.Forms.DragEventHandler(this.DropPanel_DragDrop);
            this.DropPanel.DragEnter += new System.Windows.Forms.DragEventHandler(this.DropPanel_DragEnter);
            // 
            // Autotext
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 262);
            this.Controls.Add(this.DropPanel);
            this.Name = "Autotext";
            this.Text = "Autotext";
            this.DropPanel.ResumeLayout(false);
            this.DropPanel.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label TextLabel;
        private System.Windows.Forms.Panel DropPanel;

        #endregion
    }
}
