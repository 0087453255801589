using System;
using System.Linq;

namespace 上位机控制程序1.Variable
{
    /// <summary>
    /// The FIR filter of one channel as read from the device. Follows the private FIRInfo of
    /// Mypages/FIRPage, with isHasName for packets that carry a 32-byte name.
    /// </summary>
    public class FIRInfo
    {
        public int Order;
        public int Index;
        public string Name = "";
        public float[] Data;
        public double TimeZero;
        public bool isEnable;
        public bool isHasName;

        public FIRInfo(int index)
        {
            Index = index;
        }

        public void setFIRData(float[] data, string name, bool hasName)
        {
            isHasName = hasName;
            setFIRData(data, name);
        }

        /// <summary>
        /// Name is only taken when data is non-null; an empty name becomes "---".
        /// </summary>
        public void setFIRData(float[] data, string name)
        {
            setFIRData(data);
            if (isEnable)
            {
                Name = name;
            }
            if (name == "")
            {
                Name = "---";
            }
        }

        /// <summary>
        /// Null data marks the channel disabled and leaves Data, Order and TimeZero unchanged.
        /// Order counts taps up to the last non-zero one.
        /// </summary>
        public void setFIRData(float[] data)
        {
            isEnable = data != null;
            if (!isEnable)
                return;
            setFIRTimeZero(data);
            Order = data.Length;
            for (int i = Order - 1; i >= 0; i--)
            {
                if (data[i] != 0)
                    break;
                Order -= 1;
            }
            Data = data;
        }

        /// <summary>
        /// The position of the largest coefficient in milliseconds, at 48 samples per ms.
        /// </summary>
        public void setFIRTimeZero(float[] fir)
        {
            float maxDB = Math.Abs(fir.Min()) > Math.Abs(fir.Max()) ? fir.Min() : fir.Max();
            int index = fir.ToList().IndexOf(maxDB);
            TimeZero = Math.Round(index / 48.0, 3);
        }
    }
}
