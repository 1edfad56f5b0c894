/*
 * Starts the tray program by constructing GPUTemp, then runs a message loop tied to no form, which
 * lasts until Application.Exit.
 */
using System;
using System.Windows.Forms;

namespace GPUTemp
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            new GPUTemp();
            Application.Run();
        }
    }
}
