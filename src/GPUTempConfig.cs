/*
 * Holds the process-wide update interval in milliseconds (default 1000) and the always-on-top
 * flag. updateValues replaces both values and then notifies subscribers through OnChange.
 */
namespace GPUTemp
{
    public static class GPUTempConfig
    {
        private static int updateInterval = 1000;
        private static bool topMost = false;

        public static event OnConfigChangeEventHandler OnChange;

        public static int UpdateInterval
        {
            get
            {
                return updateInterval;
            }
        }

        public static bool TopMost
        {
            get
            {
                return topMost;
            }

            // Assigning here raises no OnChange, so listeners learn of the change only through
            // updateValues.
            set
            {
                topMost = value;
            }
        }

        public static void updateValues(int interval, bool topMost)
        {
            updateInterval = interval;
            GPUTempConfig.topMost = topMost;
            // Skipped when nobody has subscribed, and GTCI_ALL is passed whichever of the two
            // values actually changed.
            if (OnChange != null)
            {
                OnChange(GPUTempConfigItem.GTCI_ALL);
            }
        }
    }
}
