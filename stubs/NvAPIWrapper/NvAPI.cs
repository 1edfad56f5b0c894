// Stand-in for the NvAPIWrapper library over NVIDIA's driver API (NvAPI).
// The physical GPUs are the lines of the plain text file named by the environment
// variable GPUTEMP_STUB_GPUS, one card a line "name;core;max;ambient", read afresh at every call.
// A GPU's handle is its line number, from 1.
using System;
using System.Collections.Generic;
using System.IO;

namespace NvAPIWrapper
{
    public class NvAPI
    {
        private static string[] Card(uint gpu)
        {
            return Cards()[(int)gpu - 1].Split(';');
        }

        private static List<string> Cards()
        {
            string file = Environment.GetEnvironmentVariable("GPUTEMP_STUB_GPUS");
            List<string> cards = new List<string>();
            if (file != null && File.Exists(file))
            {
                foreach (string line in File.ReadAllLines(file))
                {
                    if (line.Trim().Length > 0)
                    {
                        cards.Add(line);
                    }
                }
            }
            return cards;
        }

        public static void WF_NvAPI_Init()
        {
        }

        public static int WF_NvAPI_GetGPUCount()
        {
            return Cards().Count;
        }

        public static List<uint> WF_NvAPI_EnumPhysicalGPUs()
        {
            List<uint> gpus = new List<uint>();
            int count = WF_NvAPI_GetGPUCount();
            for (uint gpu = 1; gpu <= count; gpu++)
            {
                gpus.Add(gpu);
            }
            return gpus;
        }

        public static string WF_NvAPI_GetGpuName(uint gpu)
        {
            return Card(gpu)[0];
        }

        public static List<int> WF_NvAPI_GetGpuTemp(uint gpu)
        {
            string[] card = Card(gpu);
            return new List<int> { int.Parse(card[1]), int.Parse(card[2]) };
        }
    }
}
