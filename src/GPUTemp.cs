/*
 * Shows one system-tray icon per detected GPU and redraws each icon on a timer as a 16x16 bitmap
 * of the core temperature, coloured by how close it is to the card's maximum. The constructor
 * builds the card list, creates the icons, starts the timer and draws once, then subscribes to
 * configuration changes. Timer ticks go to updateInfo, while config changes and the menu handlers
 * go to updateTrayIcons. Tray icons and cardList entries are paired by index, so both must keep
 * the same count and order. Whether mainform is null decides the on/off image of each menu's
 * display entry.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Forms;

namespace GPUTemp
{
	public class GPUTemp
	{
		private GPUInfo gpuList;
		private List<NotifyIcon> gpuTrayIconList;
		private MainWindow mainform;
		private ConfigForm cfgform;
		private About aboutForm;

		private Color[] colorMap;
		/// <summary>
		/// Must not exceed colorMap's length, because updateInfo clamps the colour index to
		/// nColorLevels - 1 and then indexes colorMap with it.
		/// </summary>
		private int nColorLevels;
		private System.Windows.Forms.Timer clock;

		private Image imgOn = Properties.Resources.on;
		private Image imgOff = Properties.Resources.off;

		[DllImport("user32.dll")]
		private static extern bool DestroyIcon(IntPtr handle);

		public GPUTemp()
		{
			gpuList = new GPUInfo();
			initTrayIcons();

			nColorLevels = 5;
			colorMap = new Color[] { Color.SteelBlue, Color.ForestGreen,
				Color.GreenYellow, Color.Gold, Color.Red, };

			// The timer must exist before the first updateInfo call, because updateInfo's failure
			// path calls clock.Stop.
			setUpdateTimer();
			updateInfo(null, null);

			GPUTempConfig.OnChange += new OnConfigChangeEventHandler(GPUTempConfig_OnChange);
		}


		private void GPUTempConfig_OnChange(GPUTempConfigItem what)
		{
			if (clock != null)
			{
				clock.Interval = GPUTempConfig.UpdateInterval;
			}
			if (mainform != null)
			{
				mainform.TopMost = GPUTempConfig.TopMost;
			}
			updateTrayIcons();
		}

		/// <summary>
		/// Creates the timer on the first call; on later calls it stops the existing timer and then
		/// restarts it with the configured interval.
		/// </summary>
		private void setUpdateTimer()
		{
			if (clock == null)
			{
				clock = new System.Windows.Forms.Timer();
			}
			else
			{
				clock.Stop();
			}

			clock.Interval = GPUTempConfig.UpdateInterval;
			clock.Start();
			clock.Tick += new EventHandler(updateInfo);
		}

		private void initTrayIcons()
		{
			gpuTrayIconList = new List<NotifyIcon>();

			// Builds one icon and menu per card, in cardList order, so that updateInfo can pair
			// them by position.
			for (int pos = 0; pos < gpuList.cardList.Count; pos++)
			{
				// Main context menu
				ContextMenuStrip menu = new ContextMenuStrip();
				menu.DropShadowEnabled = true;
				menu.Items.Add(gpuList.cardList[pos].CardName);
				// Item 0 is a greyed-out heading that only shows the card name.
				menu.Items[0].Enabled = false;
				menu.Items.Add("-");
				// This must stay at index 2, because updateTrayIcons sets the on/off image through
				// Items[2].
				menu.Items.Add("Show Main Display",
					((mainform == null) ? imgOff : imgOn), setDisplayState);
				menu.Items.Add("Configuration", null, ShowConfig);
				menu.Items.Add("About", null, ShowAbout);
				menu.Items.Add("-");
				menu.Items.Add("Exit", null, ExitApp);

				// Tray Icon
				NotifyIcon gpuTrayIcon = new NotifyIcon();
				gpuTrayIcon.Icon = Properties.Resources.nvidia;
				gpuTrayIcon.Visible = true;
				gpuTrayIcon.BalloonTipIcon = ToolTipIcon.Info;
				gpuTrayIcon.ContextMenuStrip = menu;
				gpuTrayIcon.ContextMenuStrip.TopLevel = true;
				gpuTrayIcon.MouseClick += new MouseEventHandler(trayIcon_Click);

				// Add to list
				gpuTrayIconList.Add(gpuTrayIcon);
				gpuTrayIcon = null;
			}

		}

		private void updateTrayIcons()
		{
			for (int pos = 0; pos < gpuTrayIconList.Count; pos++)
			{
				gpuTrayIconList[pos].ContextMenuStrip.Items[2].Image = ((mainform == null) ? imgOff : imgOn);
			}
		}

		private void deinitTrayIcons()
		{
			for (int pos = 0; pos < gpuTrayIconList.Count; pos++)
			{
				gpuTrayIconList[pos].ContextMenuStrip = null;
				gpuTrayIconList[pos].Visible = false;
			}
			gpuTrayIconList.Clear();
		}

		private void updateInfo(object myObject, EventArgs myEventArgs)
		{
			try
			{
				gpuList.updateInfo();
			}
			catch
			{
				// Stopping the timer keeps the message from reappearing on every tick. The loop
				// below still redraws with whatever readings the cards last held.
				clock.Stop();
				MessageBox.Show("The library 'nvcpl.dll' was not found.\n\nIf you have a nVidia card, you MUST install the nVidia drivers for your card.\nThe drivers can be obtained at: www.nvidia.com ");
			}

			Color color;
			CCard card;
			NotifyIcon trayIcon;

			for (int pos = 0; pos < gpuTrayIconList.Count; pos++)
			{
				// Default color
				color = Color.Black;
				card = gpuList.cardList[pos];
				trayIcon = gpuTrayIconList[pos];

				int cIndex = 0;
				// Maps the temperature to a share of MaxTemp in nColorLevels steps. For example,
				// 60 of 100 gives 60*5/100 = 3 (Gold), and 100 or more gives 5, which is clamped
				// to 4 (Red). A MaxTemp of 0 falls back to SteelBlue.
				if (card.MaxTemp > 0)
				{
					cIndex = card.CoreTemp * nColorLevels / card.MaxTemp;
				}
				else
				{
					cIndex = 0;
				}

				if (cIndex > nColorLevels - 1) { cIndex = nColorLevels - 1; }

				color = colorMap[cIndex];

				try
				{
					if (trayIcon.Icon != null)
					{
						Pen myPen = new Pen(color);
						SolidBrush myBrush = new SolidBrush(color);
						Font myFont = new Font("Tahoma", 8);

						Bitmap bmp = new Bitmap(16, 16);
						Graphics g = Graphics.FromImage(bmp);
						g.DrawLine(myPen, 0, 15, 15, 15);
						g.DrawLine(myPen, 0, 0, 15, 0);
						// Three-digit temperatures start further left so that they fit in the
						// 16-pixel width.
						PointF p = new PointF((card.CoreTemp > 99) ? -3 : -1, 1);

						g.DrawString(card.CoreTemp + "", myFont, myBrush, p);

						// GetHicon returns an unmanaged handle. The icon is cloned before the
						// handle is destroyed, so the tray keeps its own copy, and the previous
						// icon is disposed only after it has been replaced.
						IntPtr hIcon = bmp.GetHicon();
						Icon oldIcon = trayIcon.Icon;
						trayIcon.Icon = (Icon)Icon.FromHandle(hIcon).Clone();
						DestroyIcon(hIcon);
						trayIcon.Text = "Card: " + card.CardName +
							"\nTemperature: " + card.CoreTemp +
							"\nMax Temp: " + card.MaxTemp;

						myPen.Dispose();
						myBrush.Dispose();
						myFont.Dispose();
						bmp.Dispose();
						g.Dispose();
						oldIcon.Dispose();

					}
				}
				catch { }
			}


			card = null;
			trayIcon = null;
		}

		private void trayIcon_Click(Object sender, EventArgs e)
		{
			//check to see if the user ctrl + left clicked on the notify icon
			NotifyIcon myNotifyIcon = (NotifyIcon)sender;
			MouseEventArgs myMouseEvent = (MouseEventArgs)e;
			// Ctrl+left-click opens the context menu. A plain left-click only activates the main
			// window, and only when it is open and not minimized or maximized.
			if ((myMouseEvent.Button == MouseButtons.Left) &&
				(Control.ModifierKeys == Keys.Control))
			{
				myNotifyIcon.ContextMenuStrip.Show(Control.MousePosition);
				myNotifyIcon.ContextMenuStrip.BringToFront();
			}
			else
			{
				//show the form when the user left clicks on the notify icon
				if ((myMouseEvent.Button == MouseButtons.Left)&&
					(mainform != null)&&
					(mainform.WindowState == FormWindowState.Normal))
				{
					mainform.Activate();
				}
			}

			myNotifyIcon = null;
		}

		private void setTopMost(object sender, System.EventArgs e)
		{
			// Flips the shared TopMost setting and applies it to the main window if one is open.
			GPUTempConfig.TopMost = !GPUTempConfig.TopMost;
			updateTrayIcons();

			if (mainform != null)
			{
				mainform.TopMost = GPUTempConfig.TopMost;
			}
		}

		private void setDisplayState(object sender, System.EventArgs e)
		{
			if (mainform == null)
			{
				// Passes gpuList by reference so the window reads the same card objects that the
				// timer updates.
				mainform = new MainWindow(ref gpuList);
				mainform.TopMost = GPUTempConfig.TopMost;
				mainform.FormClosed += new FormClosedEventHandler(mainform_FormClosed);
				mainform.Show();
				updateTrayIcons();
			}
			else
			{
				mainform.Dispose();
				mainform.Close();
				// Clearing the reference makes the next menu click create a new window and makes
				// updateTrayIcons show the off image.
				mainform = null;
				updateTrayIcons();
			}
		}

		void mainform_FormClosed(object sender, FormClosedEventArgs e)
		{
			// Runs when the user closes the window itself. Clearing mainform keeps the menu state
			// matching the window.
			mainform.Dispose(); mainform = null;
			updateTrayIcons();
		}

		private void ShowAbout(object sender, System.EventArgs e)
		{
			// Each click opens a new About window, and the field keeps only the latest one.
			aboutForm = new About();
			aboutForm.FormClosed += new FormClosedEventHandler(aboutForm_FormClosed);
			aboutForm.Show();
		}

		void aboutForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			if (aboutForm != null)
			{
				aboutForm.Dispose();
				aboutForm = null;
			}
		}

		private void ShowConfig(object sender, System.EventArgs e)
		{
			cfgform = new ConfigForm();
			cfgform.Show();
		}

		private void ExitApp(object sender, System.EventArgs e)
		{
			// The timer is stopped first so that no tick redraws icons that are being hidden.
			clock.Stop();
			clock.Dispose();

			deinitTrayIcons();
			Application.Exit();
		}
	}

	/// <summary>
	/// Holds one card's readings, which all start at zero until updated. A MaxTemp of zero makes
	/// updateInfo use the lowest colour.
	/// </summary>
	public class CCard
	{
		private int cardID;
		private int coreTemp;
		private int maxTemp;
		private int ambTemp;
		private string cardName;

		public CCard(int id, string name)
		{
			cardID = id;
			coreTemp = 0;
			maxTemp = 0;
			ambTemp = 0;
			cardName = name;
		}

		public int CardID
		{
			get
			{
				return cardID;
			}
		}

		public string CardName
		{
			get
			{
				return cardName;
			}
		}

		public int CoreTemp
		{
			get
			{
				return coreTemp;
			}

			set
			{
				coreTemp = value;
			}
		}

		public int MaxTemp
		{
			get
			{
				return maxTemp;
			}

			set
			{
				maxTemp = value;
			}
		}

		public int AmbTemp
		{
			get
			{
				return ambTemp;
			}

			set
			{
				ambTemp = value;
			}
		}

		public override string ToString()
		{
			return "(" + CardID + ")" + CardName + " - " + CoreTemp;
		}
	}

	/// <summary>
	/// Represents a Win32 display device (monitor, video card, etc)
	/// Corresponds to DISPLAY_DEVICE structure
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	public struct DISPLAY_DEVICE
	{
		/// <summary>
		/// The SizeConst values are the fixed ANSI character-array lengths of the Win32
		/// DISPLAY_DEVICE. cb holds the structure's byte size, which Win32 expects callers to fill
		/// in.
		/// </summary>
		[MarshalAs(UnmanagedType.U4)]
		public int cb;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
		public string DeviceName;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
		public string DeviceString;
		[MarshalAs(UnmanagedType.U4)]
		public uint StateFlags;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
		public string DeviceID;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
		public string DeviceKey;
	}

	/// <summary>
	/// Names the setting that changed in an OnChange event. GPUTempConfig_OnChange ignores this
	/// value and reapplies both the interval and TopMost.
	/// </summary>
	public enum GPUTempConfigItem
	{
		GTCI_ALL,
		GTCI_UPDATEINTERVAL,
		GTCI_TOPMOST
	};

	/// <summary>
	/// An opaque 32-bit handle passed through interop as a single sequential field.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct NvPhysicalGpuHandle
	{
		[MarshalAs(UnmanagedType.U4)]
		public Int32 unused;
	}

	/// <summary>
	/// Signature of GPUTempConfig.OnChange, which the GPUTemp constructor subscribes to.
	/// </summary>
	public delegate void OnConfigChangeEventHandler(GPUTempConfigItem what);
}
