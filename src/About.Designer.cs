namespace GPUTemp
{
    partial class About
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
            this.webAboutContent = new System.Windows.Forms.WebBrowser();
            this.SuspendLayout();
            // 
            // webAboutContent
            // 
            this.webAboutContent.AllowNavigation = false;
            this.webAboutContent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webAboutContent.Location = new System.Drawing.Point(0, 0);
            this.webAboutContent.MinimumSize = new System.Drawing.Size(20, 20);
            this.webAboutContent.Name = "webAboutContent";
            this.webAboutContent.ScriptErrorsSuppressed = true;
            this.webAboutContent.Size = new System.Drawing.Size(400, 270);
            this.webAboutContent.TabIndex = 0;
            this.webAboutContent.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.webAboutContent_PreviewKeyDown);
            // 
            // About
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(400, 270);
            this.Controls.Add(this.webAboutContent);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "About";
            this.Text = "About";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.About_FormClosed);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.WebBrowser webAboutContent;
    }
}
