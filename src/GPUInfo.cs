/*
 * Draws numbers as seven-segment digits and reads per-display temperatures through NVIDIA
 * libraries. CDigits formats a value to three integer and two decimal places, walks its characters
 * left to right and paints each digit as seven polygons: first all of them in the outline colour,
 * then the lit ones in the line colour. GPUInfo builds its card list once, in the constructor,
 * from the desktop-attached display devices. updateInfo then refreshes each card's core, ambient
 * and maximum temperatures through nvcpl.dll, and ToString lists the cards one per line.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using NvAPIWrapper;

namespace GPUTemp
{
    /// <summary>
    /// Holds only a scale width and two colours and keeps no per-call state, so one instance can
    /// draw any number of values.
    /// </summary>
    public class CDigits
    {
        private Color outline;
        private Color line;
        /// <summary>
        /// Scales the horizontal step between characters, not the digit size, which DrawDigit
        /// derives from the rectangle height.
        /// </summary>
        private int width = 255;
        public CDigits(int width, Color line, Color outline)
        {
            this.width = width;
            this.line = line;
            this.outline = outline;
        }

        public void DisplayNumber(Graphics g, float number, RectangleF drect)
        {
            try
            {
                // The fixed format gives at least three integer digits and exactly two decimals,
                // e.g. 45.5 becomes "045.50" and -3.2 becomes "-003.20". The invariant culture
                // keeps the separator a '.', which the loop looks for.
                string sfCurrent = number.ToString("000.00", CultureInfo.InvariantCulture);
                sfCurrent.PadLeft(3, '0');

                float iMove = 0;
                // A negative value adds a leading '-' character, so the start shifts left by
                // width/17 (15 for width 255) to make room for the sign.
                if (number < 0)
                {
                    iMove -= width / 17;
                }
                bool bDP;
                char[] cNumbers = sfCurrent.ToCharArray();
                for (int i = 0; i < cNumbers.Length; i++)
                {
                    char c = cNumbers[i];
                    // A digit followed by '.' draws the decimal point itself at its lower right,
                    // and the '.' character is never drawn on its own; in "045.50" the '5' before
                    // the point carries it.
                    if (i < (cNumbers.Length - 1) && cNumbers[i + 1] == '.')
                    {
                        bDP = true;
                    }
                    else
                    {
                        bDP = false;
                    }
                    if (c != '.')
                    {
                        // '-' is passed as -1, which lights only the middle segment; any other
                        // non-digit makes short.Parse throw, which ends the drawing through the
                        // catch below.
                        if (c == '-')
                            DrawDigit(g, -1, new PointF(drect.X + iMove, drect.Y), bDP, drect.Height);
                        else
                            DrawDigit(g, short.Parse(c.ToString()), new PointF(drect.X + iMove, drect.Y), bDP, drect.Height);
                        // Integer arithmetic: with width 255 each digit advances 3825/525 = 7
                        // units, while a point advances only 510/250 = 2.
                        iMove += 15 * width / 525;
                    }
                    else
                    {
                        iMove += 2 * width / 250;
                    }
                }
            }
            catch(Exception)
            {

            }
        }
        /// <summary>
        /// Paints one character at position; number is a digit 0–9 or -1 for a minus sign, and dp
        /// adds the decimal point.
        /// </summary>
        private void DrawDigit(Graphics g, int number, PointF position, bool dp, float height)
        {
            // This local width shadows the field and is 10/13 of the height, so height 26 gives
            // width 20; GetX and GetY map a 12 by 15 grid onto that box.
            float width = 10.0f * height / 13.0f;
            Pen drOutlineColor = new Pen(outline);
            Pen drLineColor = new Pen(line);

            //a
            PointF[] pointsA = {
                          new PointF(position.X + GetX(2.8f, width), position.Y + GetY(1.0f, height)),
                          new PointF(position.X + GetX(10.0f, width), position.Y + GetY(1.0f, height)),
                          new PointF(position.X + GetX(8.8f, width), position.Y + GetY(2.0f, height)),
                          new PointF(position.X + GetX(3.8f, width), position.Y + GetY(2.0f, height)),
                          new PointF(position.X + GetX(2.8f, width), position.Y + GetY(1.0f, height))};
            //b
            PointF[] pointsB = {
                          new PointF(position.X + GetX(10.0f, width), position.Y + GetY(1.4f, height)),
                          new PointF(position.X + GetX(9.3f, width), position.Y + GetY(6.8f, height)),
                          new PointF(position.X + GetX(8.4f, width), position.Y + GetY(6.4f, height)),
                          new PointF(position.X + GetX(9f, width), position.Y + GetY(2.2f, height)),
                          new PointF(position.X + GetX(10.0f, width), position.Y + GetY(1.4f, height))};
            //c
            PointF[] pointsC = {
                          new PointF(position.X + GetX(9.2f, width), position.Y + GetY(7.2f, height)),
                          new PointF(position.X + GetX(8.7f, width), position.Y + GetY(12.7f, height)),
                          new PointF(position.X + GetX(7.6f, width), position.Y + GetY(11.9f, height)),
                          new PointF(position.X + GetX(8.2f, width), position.Y + GetY(7.7f, height)),
                          new PointF(position.X + GetX(9.2f, width), position.Y + GetY(7.2f, height))};
            //d
            PointF[] pointsD = {
                          new PointF(position.X + GetX(7.4f, width), position.Y + GetY(12.1f, height)),
                          new PointF(position.X + GetX(8.4f, width), position.Y + GetY(13.0f, height)),
                          new PointF(position.X + GetX(1.3f, width), position.Y + GetY(13.0f, height)),
                          new PointF(position.X + GetX(2.2f, width), position.Y + GetY(12.1f, height)),
                          new PointF(position.X + GetX(7.4f, width), position.Y + GetY(12.1f, height))};
            //e
            PointF[] pointsE = {
                          new PointF(position.X + GetX(2.2f, width), position.Y + GetY(11.8f, height)),
                          new PointF(position.X + GetX(1.0f, width), position.Y + GetY(12.7f, height)),
                          new PointF(position.X + GetX(1.7f, width), position.Y + GetY(7.2f, height)),
                          new PointF(position.X + GetX(2.8f, width), position.Y + GetY(7.7f, height)),
                          new PointF(position.X + GetX(2.2f, width), position.Y + GetY(11.8f, height))};
            //f
            PointF[] pointsF = {
                          new PointF(position.X + GetX(3.0f, width), position.Y + GetY(6.4f, height)),
                          new PointF(position.X + GetX(1.8f, width), position.Y + GetY(6.8f, height)),
                          new PointF(position.X + GetX(2.6f, width), position.Y + GetY(1.3f, height)),
                          new PointF(position.X + GetX(3.6f, width), position.Y + GetY(2.2f, height)),
                          new PointF(position.X + GetX(3.0f, width), position.Y + GetY(6.4f, height))};
            //g
            PointF[] pointsG = {
                          new PointF(position.X + GetX(2.0f, width), position.Y + GetY(7.0f, height)),
                          new PointF(position.X + GetX(3.1f, width), position.Y + GetY(6.5f, height)),
                          new PointF(position.X + GetX(8.3f, width), position.Y + GetY(6.5f, height)),
                          new PointF(position.X + GetX(9.0f, width), position.Y + GetY(7.0f, height)),
                          new PointF(position.X + GetX(8.2f, width), position.Y + GetY(7.5f, height)),
                          new PointF(position.X + GetX(2.9f, width), position.Y + GetY(7.5f, height)),
                          new PointF(position.X + GetX(2.0f, width), position.Y + GetY(7.0f, height))};

            // Every segment is filled in the outline colour first, so unlit segments still show in
            // that colour before the lit ones are painted over them.
            g.FillPolygon(drOutlineColor.Brush, pointsA);
            g.FillPolygon(drOutlineColor.Brush, pointsB);
            g.FillPolygon(drOutlineColor.Brush, pointsC);
            g.FillPolygon(drOutlineColor.Brush, pointsD);
            g.FillPolygon(drOutlineColor.Brush, pointsE);
            g.FillPolygon(drOutlineColor.Brush, pointsF);
            g.FillPolygon(drOutlineColor.Brush, pointsG);

            // Each list names the values that light that segment, e.g. 1 appears only for b and c,
            // and -1 only for g; a value in no list leaves just the outline fill.
            if (IsNumberAvailable(number, 0, 2, 3, 5, 6, 7, 8, 9)) g.FillPolygon(drLineColor.Brush, pointsA);
            if (IsNumberAvailable(number, 0, 1, 2, 3, 4, 7, 8, 9)) g.FillPolygon(drLineColor.Brush, pointsB);
            if (IsNumberAvailable(number, 0, 1, 3, 4, 5, 6, 7, 8, 9)) g.FillPolygon(drLineColor.Brush, pointsC);
            if (IsNumberAvailable(number, 0, 2, 3, 5, 6, 8, 9)) g.FillPolygon(drLineColor.Brush, pointsD);
            if (IsNumberAvailable(number, 0, 2, 6, 8)) g.FillPolygon(drLineColor.Brush, pointsE);
            if (IsNumberAvailable(number, 0, 4, 5, 6, 7, 8, 9)) g.FillPolygon(drLineColor.Brush, pointsF);
            if (IsNumberAvailable(number, 2, 3, 4, 5, 6, 8, 9, -1)) g.FillPolygon(drLineColor.Brush, pointsG);

            // The point is a circle of diameter width/7 at grid position (10, 12), to the right of
            // segment c near the bottom.
            if (dp) g.FillEllipse(drLineColor.Brush, new RectangleF(position.X + GetX(10f, width), position.Y + GetY(12f, height), width / 7f, width / 7f));
        }       

        /// <summary>
        /// Maps a grid column on a 12-unit scale to pixels, e.g. 6 with width 20 gives 10.
        /// </summary>
        private float GetX(float x, float width)
        {
            return x * width / 12.0f;
        }
        /// <summary>
        /// Maps a grid row on a 15-unit scale to pixels, e.g. 7.5 with height 30 gives 15.
        /// </summary>
        private float GetY(float y, float height)
        {
            return y * height / 15.0f;
        }

        /// <summary>
        /// Linear membership test; an empty list returns false, and duplicates in the list have no
        /// effect.
        /// </summary>
        private bool IsNumberAvailable(int number, params int[] listOfNumbers)
        {
            if (listOfNumbers.Length > 0)
            {
                foreach (int i in listOfNumbers)
                {
                    if (i == number) return true;
                }
            }
            return false;
        }
    }

    public class GPUInfo
    {
        /// <summary>
        /// Bit flags tested against DISPLAY_DEVICE.StateFlags; the constructor checks only the
        /// attached-to-desktop bit.
        /// </summary>
        public const uint DISPLAY_DEVICE_ATTACHED_TO_DESKTOP = 1;
        public const uint DISPLAY_DEVICE_MULTI_DRIVER = 2;
        public const uint DISPLAY_DEVICE_PRIMARY_DEVICE = 4;
        public const uint DISPLAY_DEVICE_MIRRORING_DRIVER = 8;
        public const uint DISPLAY_DEVICE_VGA_COMPATIBLE = 16;
        public const uint DISPLAY_DEVICE_REMOVABLE = 0x20;
        public const uint DISPLAY_DEVICE_MODESPRUNED = 0x8000000;
        public const uint DISPLAY_DEVICE_REMOTE = 0x4000000;
        public const uint DISPLAY_DEVICE_DISCONNECT = 0x2000000;
        public const int NVCPL_API_AGP_BUS_MODE = 1;
        public const int NVCPL_API_VIDEO_RAM_SIZE = 2;
        public const int NVCPL_API_NUMBER_OF_GPUS = 7;
        public const int NVCPL_API_NUMBER_OF_SLI_GPUS = 8;
        /// <summary>
        /// Filled once by the constructor with IDs numbered from 1; updateInfo writes temperatures
        /// into these entries.
        /// </summary>
        public List<CCard> cardList;

        /// <summary>
        /// Fills the three ref values when it returns true; updateInfo passes a card's CardID as
        /// the first argument.
        /// </summary>
        [DllImport("nvcpl.dll")]
        private static extern bool NvCplGetThermalSettings(int nWindowsMonitor, ref int pdwCoreTemp, ref int pdwAmbientTemp, ref int pdwUpperLimit);
        [DllImport("nvcpl.dll")]
        private static extern bool NvCplGetDataInt(int dwSettingIndex, ref int pdwValueint);
        /// <summary>
        /// Win32 call that fills the struct for device index iDevNum and returns false once the
        /// index passes the last device, which ends the constructor's loop.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern bool EnumDisplayDevices(string lpDevice, uint iDevNum, ref DISPLAY_DEVICE lpDisplayDevice, uint dwFlags);
        [DllImport("nvsulib.dll")]
        public static extern int GetCPUTemperatureDll();
        [DllImport("nvsulib.dll")]
        public static extern int GetSystemTemperatureDll();
        [DllImport("nvsulib.dll")]
        private static extern bool GetGpuTemperatureDll(ref int temp);

        public GPUInfo()
        {
            // The NvAPI readings here go only to debug output; cardList is built from the Windows
            // display devices below.
            NvAPI.WF_NvAPI_Init();
            NvAPI.WF_NvAPI_GetGPUCount();
            List<uint> gpus = NvAPI.WF_NvAPI_EnumPhysicalGPUs();

            foreach (UInt32 gpu in gpus)
            {
                string name = NvAPI.WF_NvAPI_GetGpuName(gpu);
                // The debug line reads entries 0 and 1 of this list as the current and maximum
                // temperature.
                List<int> temps = NvAPI.WF_NvAPI_GetGpuTemp(gpu);

                string str = "Card Name: " + name +
                            " (" + gpu.ToString("X") + ") -> Temp: " +
                            temps[0] + ", Max Temp: " +
                            temps[1];
                System.Diagnostics.Debug.WriteLine(str);
            }

            DISPLAY_DEVICE displayDevice = new DISPLAY_DEVICE();

            // EnumDisplayDevices needs cb set to the structure size before the first call; the
            // same struct is reused for every index.
            displayDevice.cb = Marshal.SizeOf(displayDevice);
            uint deviceInt = 0;
            cardList = new List<CCard>();
            // deviceInt walks every device index, while currentCardID counts only attached ones:
            // if devices 0 and 2 are attached and 1 is not, the cards get IDs 1 and 2.
            for (int currentCardID = 1; EnumDisplayDevices(null, deviceInt, ref displayDevice, 0); deviceInt++)
            {
                if ((displayDevice.StateFlags & DISPLAY_DEVICE_ATTACHED_TO_DESKTOP) == DISPLAY_DEVICE_ATTACHED_TO_DESKTOP)
                {
                    cardList.Add(new CCard(currentCardID, displayDevice.DeviceString));
                    currentCardID++;
                }
            }
        }

        /// <summary>
        /// Refreshes each card in list order; a failed thermal query leaves that card's previous
        /// values unchanged.
        /// </summary>
        public void updateInfo()
        {
            for (int i = 0; i < cardList.Count; i++)
            {
                try
                {
                    CCard c = cardList[i];
                    int iCoreTemp = 0, iAmbTemp = 0, iMaxTemp = 0;
                    // CardID is passed as the Windows monitor number, so the IDs assigned at
                    // construction decide which monitor each entry reads.
                    if (NvCplGetThermalSettings(c.CardID, ref iCoreTemp, ref iAmbTemp, ref iMaxTemp))
                    {
                        c.CoreTemp = iCoreTemp;
                        c.AmbTemp = iAmbTemp;
                        c.MaxTemp = iMaxTemp;
                    }
                    cardList[i] = c;
                    c = null;
                }
                catch (DllNotFoundException)
                {
                    // A missing DLL is rethrown so the caller learns the library is absent, while
                    // any other exception skips only that card.
                    throw;
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Writes one line per card using each card's ToString, each line ending in '\n'; an empty
        /// list gives an empty string.
        /// </summary>
        public override string ToString()
        {
            string sOut = "";
            for (int i = 0; i < cardList.Count; i++)
            {
                sOut += cardList[i].ToString() + "\n";
            }
            return sOut;
        }
    }
}
