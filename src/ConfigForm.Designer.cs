namespace GPUTemp
{
    partial class ConfigForm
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
            this.cmdOK = new System.Windows.Forms.Button();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.picTopMost = new System.Windows.Forms.PictureBox();
            this.lblTopMost = new System.Windows.Forms.Label();
            this.lblInterval = new System.Windows.Forms.Label();
            this.nudIntervalValue = new System.Windows.Forms.NumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this.picTopMost)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudIntervalValue)).BeginInit();
            this.SuspendLayout();
            // 
            // cmdOK
            // 
            this.cmdOK.BackColor = System.Drawing.Color.Transparent;
            this.cmdOK.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdOK.FlatAppearance.BorderSize = 0;
            this.cmdOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdOK.ForeColor = System.Drawing.Color.Green;
            this.cmdOK.Location = new System.Drawing.Point(139, 65);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Size = new System.Drawing.Size(32, 23);
            this.cmdOK.TabIndex = 3;
            this.cmdOK.Text = "OK";
            this.cmdOK.UseVisualStyleBackColor = false;
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            // 
            // cmdCancel
            // 
            this.cmdCancel.BackColor = System.Drawing.Color.Transparent;
            this.cmdCancel.FlatAppearance.BorderSize = 0;
            this.cmdCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdCancel.ForeColor = System.Drawing.Color.Firebrick;
            this.cmdCancel.Location = new System.Drawing.Point(177, 65);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(60, 23);
            this.cmdCancel.TabIndex = 4;
            this.cmdCancel.Text = "Cancel";
            this.cmdCancel.UseVisualStyleBackColor = false;
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            // 
            // picTopMost
            // 
            this.picTopMost.BackColor = System.Drawing.Color.Transparent;
            this.picTopMost.Image = global::GPUTemp.Properties.Resources.off;
            this.picTopMost.Location = new System.Drawing.Point(182, 41);
            this.picTopMost.Name = "picTopMost";
            this.picTopMost.Size = new System.Drawing.Size(16, 16);
            this.picTopMost.TabIndex = 2;
            this.picTopMost.TabStop = false;
            this.picTopMost.Click += new System.EventHandler(this.picTopMost_Click);
            // 
            // lblTopMost
            // 
            this.lblTopMost.AutoSize = true;
            this.lblTopMost.BackColor = System.Drawing.Color.Transparent;
            this.lblTopMost.Location = new System.Drawing.Point(54, 42);
            this.lblTopMost.Name = "lblTopMost";
            this.lblTopMost.Size = new System.Drawing.Size(129, 13);
            this.lblTopMost.TabIndex = 2;
            this.lblTopMost.Text = "Main Form Always on Top";
            this.lblTopMost.Click += new System.EventHandler(this.lblTopMost_Click);
            // 
            // lblInterval
            // 
            this.lblInterval.AutoSize = true;
            this.lblInterval.BackColor = System.Drawing.Color.Transparent;
            this.lblInterval.Location = new System.Drawing.Point(54, 20);
            this.lblInterval.Name = "lblInterval";
            this.lblInterval.Size = new System.Drawing.Size(105, 13);
            this.lblInterval.TabIndex = 5;
            this.lblInterval.Text = "Update Interval (ms):";
            // 
            // nudIntervalValue
            // 
            this.nudIntervalValue.Increment = new decimal(new int[] {
            250,
            0,
            0,
            0});
            this.nudIntervalValue.Location = new System.Drawing.Point(165, 17);
            this.nudIntervalValue.Maximum = new decimal(new int[] {
            25000,
            0,
            0,
            0});
            this.nudIntervalValue.Minimum = new decimal(new int[] {
            250,
            0,
            0,
            0});
            this.nudIntervalValue.Name = "nudIntervalValue";
            this.nudIntervalValue.Size = new System.Drawing.Size(63, 20);
            this.nudIntervalValue.TabIndex = 7;
            this.nudIntervalValue.Value = new decimal(new int[] {
            250,
            0,
            0,
            0});
            this.nudIntervalValue.ValueChanged += new System.EventHandler(this.nudIntervalValue_ValueChanged);
            // 
            // ConfigForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Gainsboro;
            this.BackgroundImage = global::GPUTemp.Properties.Resources.carbon;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(292, 100);
            this.Controls.Add(this.nudIntervalValue);
            this.Controls.Add(this.lblInterval);
            this.Controls.Add(this.lblTopMost);
            this.Controls.Add(this.picTopMost);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdOK);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "ConfigForm";
            this.Opacity = 0.95D;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "GPU Temperature configuration";
            this.TopMost = true;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ConfigForm_FormClosed);
            ((System.ComponentModel.ISupportInitialize)(this.picTopMost)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudIntervalValue)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button cmdOK;
        private System.Windows.Forms.Button cmdCancel;
        private System.Windows.Forms.PictureBox picTopMost;
        private System.Windows.Forms.Label lblTopMost;
        private System.Windows.Forms.Label lblInterval;
        private System.Windows.Forms.NumericUpDown nudIntervalValue;
    }
}
