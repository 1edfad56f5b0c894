/*
 * Shows the bundled about HTML in a browser that fills the window, closes on Escape, and clears
 * and disposes the browser when the form closes.
 */
using System.Windows.Forms;
using GPUTemp.Properties;

namespace GPUTemp
{
    public partial class About : Form
    {
        public About()
        {
            InitializeComponent();
            StartPosition = FormStartPosition.CenterScreen;
            webAboutContent.DocumentText = Resources.aboutHtml;
        }

        private void About_FormClosed(object sender, FormClosedEventArgs e)
        {
            this.Hide();
            webAboutContent.DocumentText = null;
            webAboutContent.Dispose();
            base.Dispose();
            Close();
        }

        /// <summary>
        /// The browser fills the form and takes the keys, so Escape is caught from it here.
        /// </summary>
        private void webAboutContent_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                Close();
            }
        }
    }
}
