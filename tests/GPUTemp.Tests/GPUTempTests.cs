/*
 * Runs the whole tray program against the stub card file. Start writes the card lines and points
 * GPUTEMP_STUB_GPUS at them before constructing GPUTemp. The tests then click tray menu items and
 * read the program's private fields through Get. Pump spins the message loop until an asynchronous
 * change, such as a refreshed reading, appears.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace GPUTempTests
{
    // Each test starts the program as Program.Main does, over a card file that it writes,
    // and uses it through the tray menu; the program's own private parts are read by reflection.
    public class GPUTempTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so every test gets its own temp file.
        /// </summary>
        private readonly string gpuFile = Path.GetTempFileName();
        private GPUTemp.GPUTemp app;
        /// <summary>
        /// Counts the message boxes that the closer timer dismissed during Start; zero means
        /// startup reported nothing.
        /// </summary>
        private int messageBoxes;

        /// <summary>
        /// Reads a private instance field declared on the object's runtime type; a wrong name makes
        /// GetField return null, so the call throws a NullReferenceException.
        /// </summary>
        private static T Get<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        /// <summary>
        /// Pumps messages every 20 ms until the condition holds or 20 seconds pass, then asserts
        /// the condition so that a timeout fails the test.
        /// </summary>
        private static void Pump(Func<bool> until)
        {
            for (DateTime end = DateTime.Now.AddSeconds(20); !until() && DateTime.Now < end; Thread.Sleep(20))
            {
                Application.DoEvents();
            }
            Assert.True(until());
        }

        private void Start(params string[] cards)
        {
            File.WriteAllLines(gpuFile, cards);
            Environment.SetEnvironmentVariable("GPUTEMP_STUB_GPUS", gpuFile);
            // A message box shown during construction runs its own modal loop, which still
            // dispatches this timer, so the timer can close the box and let the constructor
            // return.
            System.Windows.Forms.Timer closer = new System.Windows.Forms.Timer { Interval = 100 };
            closer.Tick += (s, e) =>
            {
                // ToList copies the matches first because closing a form changes OpenForms during
                // the loop.
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name.Contains("MessageBox")).ToList())
                {
                    messageBoxes++;
                    box.Close();
                }
            };
            closer.Start();
            app = new GPUTemp.GPUTemp();
            closer.Dispose();
        }

        private List<NotifyIcon> Icons
        {
            get { return Get<List<NotifyIcon>>(app, "gpuTrayIconList"); }
        }

        private ToolStripItem MenuItem(string text)
        {
            // Reads only the first icon's menu; Single fails the test if the text is missing or
            // repeated.
            return Icons[0].ContextMenuStrip.Items.Cast<ToolStripItem>().Single(i => i.Text == text);
        }

        private T OpenForm<T>() where T : Form
        {
            return Application.OpenForms.OfType<T>().SingleOrDefault(f => f.Visible);
        }

        public void Dispose()
        {
            // ExitRemovesTheIcons has already emptied the list, so Exit is not clicked a second
            // time.
            if (Icons.Count > 0)
            {
                MenuItem("Exit").PerformClick();
            }
            // Exit's Application.Exit leaves a quit message that would end the next test's first message box
            Application.DoEvents();
            File.Delete(gpuFile);
        }

        [Fact]
        public void StartMakesATrayIconPerCardLine()
        {
            Start("GeForce GTX 1080;54;97;31", "GeForce RTX 3060;71;93;29");

            Assert.Equal(0, messageBoxes);
            Assert.Equal(new[] { "GeForce GTX 1080", "GeForce RTX 3060" },
                Icons.Select(i => i.ContextMenuStrip.Items[0].Text));
            Assert.All(Icons, i => Assert.True(i.Visible));
        }

        [Fact]
        public void IconShowsTheReadingInTheColourOfItsLevelAndFollowsTheFile()
        {
            // The three cards read under their maximum, over their maximum, and against a maximum
            // of zero; each case is checked by the colour of the icon pixel at (8, 0).
            Start("GTX 1080;54;97;31", "RTX 3060;99;90;29", "GT 710;40;0;25");

            Assert.Equal("Card: GTX 1080\nTemperature: 54\nMax Temp: 97", Icons[0].Text);
            Assert.Equal(Color.GreenYellow.ToArgb(), Icons[0].Icon.ToBitmap().GetPixel(8, 0).ToArgb());
            Assert.Equal(Color.Red.ToArgb(), Icons[1].Icon.ToBitmap().GetPixel(8, 0).ToArgb());
            Assert.Equal(Color.SteelBlue.ToArgb(), Icons[2].Icon.ToBitmap().GetPixel(8, 0).ToArgb());
            Icon drawn = Icons[0].Icon;

            // The stub rereads the file at every call, so the program's next refresh picks up 66.
            File.WriteAllLines(gpuFile, new[] { "GTX 1080;66;97;31", "RTX 3060;99;90;29", "GT 710;40;0;25" });
            Pump(() => Icons[0].Text == "Card: GTX 1080\nTemperature: 66\nMax Temp: 97");
            Assert.Throws<ObjectDisposedException>(() => drawn.ToBitmap());
        }

        [Fact]
        public void MainDisplayOpensFromTheMenuDrawsAndClosesFromEitherSide()
        {
            Start("GTX 1080;54;97;31");
            ToolStripItem show = MenuItem("Show Main Display");
            Image on = Get<Image>(app, "imgOn"), off = Get<Image>(app, "imgOff");

            show.PerformClick();
            GPUTemp.MainWindow window = OpenForm<GPUTemp.MainWindow>();
            Assert.NotNull(window);
            Assert.Same(on, show.Image);
            Bitmap drawn = new Bitmap(window.Width, window.Height);
            window.DrawToBitmap(drawn, new Rectangle(Point.Empty, drawn.Size));
            // Lime is the digit colour MainWindow gives CDigits, so finding any lime pixel shows
            // that a reading was drawn.
            Assert.Contains(Enumerable.Range(0, drawn.Width * drawn.Height),
                p => drawn.GetPixel(p % drawn.Width, p / drawn.Width).ToArgb() == Color.Lime.ToArgb());

            window.Close();
            Assert.Null(Get<Form>(app, "mainform"));
            Assert.Same(off, show.Image);

            show.PerformClick();
            Assert.NotNull(OpenForm<GPUTemp.MainWindow>());
            // A second click on Show closes the window instead of opening another.
            show.PerformClick();
            Assert.Null(Get<Form>(app, "mainform"));
            Assert.Null(OpenForm<GPUTemp.MainWindow>());
            Assert.Same(off, show.Image);
        }

        [Fact]
        public void ConfigurationOkStoresIntervalAndTopMostCancelChangesNothing()
        {
            Start("GTX 1080;54;97;31");
            MenuItem("Show Main Display").PerformClick();
            // Both values are chosen to differ from the current ones, so a passing check cannot
            // come from leftover state.
            int interval = GPUTemp.GPUTempConfig.UpdateInterval + 250;
            bool topMost = !GPUTemp.GPUTempConfig.TopMost;

            MenuItem("Configuration").PerformClick();
            GPUTemp.ConfigForm config = OpenForm<GPUTemp.ConfigForm>();
            Get<NumericUpDown>(config, "nudIntervalValue").Value = interval;
            // PictureBox has no PerformClick, so the protected OnClick is invoked to raise Click
            // as a user's click would.
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(Get<PictureBox>(config, "picTopMost"), new object[] { EventArgs.Empty });
            Get<Button>(config, "cmdOK").PerformClick();

            Assert.Null(OpenForm<GPUTemp.ConfigForm>());
            Assert.Equal(interval, GPUTemp.GPUTempConfig.UpdateInterval);
            Assert.Equal(topMost, GPUTemp.GPUTempConfig.TopMost);
            Assert.Equal(interval, Get<System.Windows.Forms.Timer>(app, "clock").Interval);
            Assert.Equal(topMost, Get<Form>(app, "mainform").TopMost);

            MenuItem("Configuration").PerformClick();
            config = OpenForm<GPUTemp.ConfigForm>();
            // Cancel must discard this edit and keep the interval saved by the first dialog.
            Get<NumericUpDown>(config, "nudIntervalValue").Value = interval + 250;
            Get<Button>(config, "cmdCancel").PerformClick();

            Assert.Null(OpenForm<GPUTemp.ConfigForm>());
            Assert.Equal(interval, GPUTemp.GPUTempConfig.UpdateInterval);
        }

        [Fact]
        public void AboutOpensItsWindow()
        {
            Start("GTX 1080;54;97;31");

            MenuItem("About").PerformClick();
            GPUTemp.About about = OpenForm<GPUTemp.About>();
            Assert.NotNull(about);

            about.Close();
            Assert.Null(Get<Form>(app, "aboutForm"));
        }

        [Fact]
        public void ExitRemovesTheIcons()
        {
            Start("GTX 1080;54;97;31", "RTX 3060;71;93;29");
            // Copied first because Exit empties the app's list, and these references are needed to
            // show that each icon was hidden.
            List<NotifyIcon> icons = Icons.ToList();

            MenuItem("Exit").PerformClick();

            Assert.Empty(Icons);
            Assert.All(icons, i => Assert.False(i.Visible));
        }
    }
}
