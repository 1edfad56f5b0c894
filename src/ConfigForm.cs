/*
 * Edits the update interval and the main form's always-on-top setting as pending values that reach
 * GPUTempConfig only when OK is pressed. The constructor loads the current settings. The spinner
 * and the on/off picture or its label change the pending fields, and Cancel, Escape or closing the
 * window discard them.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using GPUTemp.Properties;

namespace GPUTemp
{
    public partial class ConfigForm : Form
    {
        /// <summary>
        /// Pending choices, kept apart from GPUTempConfig until OK commits them.
        /// </summary>
        int intervalValue;
        bool alwaysOnTop;

        public ConfigForm()
        {
            InitializeComponent();
            intervalValue = GPUTempConfig.UpdateInterval;
            // The value must lie in the spinner's 250–25000 range, or the assignment throws.
            nudIntervalValue.Value = intervalValue;
            alwaysOnTop = GPUTempConfig.TopMost;
            setAlwaysOnTopImage();
            CancelButton = cmdCancel;
        }

        private void cmdOK_Click(object sender, EventArgs e)
        {
            GPUTempConfig.updateValues(intervalValue, alwaysOnTop);
            Close();
        }

        private void cmdCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void ConfigForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            this.Hide();
            base.Dispose();
        }

        private void setAlwaysOnTopImage()
        {
            picTopMost.Image = alwaysOnTop ? Resources.on : Resources.off;
        }

        private void picTopMost_Click(object sender, EventArgs e)
        {
            alwaysOnTop = !alwaysOnTop;
            setAlwaysOnTopImage();
        }

        private void lblTopMost_Click(object sender, EventArgs e)
        {
            // The label forwards to the picture handler, so clicking either one toggles the
            // setting.
            picTopMost_Click(sender, e);
        }

        private void nudIntervalValue_ValueChanged(object sender, EventArgs e)
        {
            intervalValue = (int)nudIntervalValue.Value;
        }
    }
}
