/*
 * Holds serializable per-device settings and derives capability checks from them. A number parsed
 * from DeviceVN decides IsGroupVol, Flow decides IsHasEQ, and Flow and DeviceVN together match one
 * exact case in IsWhole006120.
 */
using System;

namespace 上位机控制程序1.Variable
{
    [Serializable]
    public class SaveGroup_Info
    {
        public string MAC { get; set; }
        public string VirtualMAC { get; set; }

        public string Name { get; set; }

        public string Model { get; set; }
        public int MaxGain { get; set; }
        public int OutTD { get; set; }

        public int CH { get; set; }
        public string CHString { get; set; }
        public string IP { get; set; }

        public float MaxDelay { get; set; }       //最大延时


        public string Flow
        {
            get; set;
        }

       


        public string DeviceVN
        {
            get; set;
        }

        /// <summary>
        /// Reads characters 3 to 5 of DeviceVN, so "006120" gives "120" and returns 120; null,
        /// shorter than six characters or non-numeric text returns 0.
        /// </summary>
        public int getPC_VNumber()
        {
            if(DeviceVN != null && DeviceVN.Length >= 6)
            {
                string temp = DeviceVN.Substring(3, 3);
                if (int.TryParse(temp, out int value)) {
                    return value;
                }
            }
            return 0;
        }


        public bool IsGroupVol()
        {
            // Any DeviceVN that yields 0 from getPC_VNumber counts as false here.
            return getPC_VNumber() > 119;
        }

        public bool IsHasEQ()
        {
            // A null Flow also returns true, since only the exact string "s" returns false.
            if (Flow != "s")
            {
                return true;
            }
            return false;
        }

        public bool IsWhole006120()
        {
            if (Flow == "B" && DeviceVN == "006120")
            {
                return true;
            }

            return false;
        }

        public double getChMaxGain()
        {
            // For example, MaxGain 60 gives 30, while 50 itself is returned unchanged.
            if (MaxGain > 50)
            {
                return MaxGain - 30;
            }
            return MaxGain;
        }
    }
}
