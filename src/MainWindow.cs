/*
 * Draws one 64-pixel row per card of the shared GPUInfo: the card name in white, with its core
 * temperature in CDigits digits below it. The client height is fitted to the card count once, in
 * the constructor. A WinForms timer repaints the window, rereading UpdateInterval at each tick so
 * that a configuration change takes effect from the next tick.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace GPUTemp
{
    public partial class MainWindow : Form
    {
        private GPUInfo gpuList;
        private CDigits digits;

        public MainWindow(ref GPUInfo gpuList)
        {
            InitializeComponent();
            this.gpuList = gpuList;
            digits = new CDigits(1050, Color.Lime, Color.FromArgb(120, 120, 120));
            // For example, two cards give 8 + 64 * 2 = 136 pixels of client height.
            ClientSize = new Size(ClientSize.Width, 8 + 64 * gpuList.cardList.Count);
            clock.Interval = GPUTempConfig.UpdateInterval;
            clock.Start();
        }

        private void MainWindow_Paint(object sender, PaintEventArgs e)
        {
            for (int pos = 0; pos < gpuList.cardList.Count; pos++)
            {
                CCard card = gpuList.cardList[pos];
                e.Graphics.DrawString(card.CardName, Font, Brushes.White, 8, 8 + 64 * pos);
                // The digit box starts 16 pixels below the name and stays inside its 64-pixel row.
                digits.DisplayNumber(e.Graphics, card.CoreTemp, new RectangleF(8, 24 + 64 * pos, 150, 39));
            }
        }

        private void clock_Tick(object sender, EventArgs e)
        {
            clock.Interval = GPUTempConfig.UpdateInterval;
            Invalidate();
        }
    }
}
