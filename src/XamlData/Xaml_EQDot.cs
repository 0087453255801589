/*
 * Serializable data holder for one EQ point: its type, frequency, gain and Q.
 */
using System;

namespace 上位机控制程序1.XamlData {
    [Serializable]
    public class Xaml_EQDot {
        public int Type { get; set; }
        public double Hz { get; set; }
        public double Gain { get; set; }
        public double Q { get; set; }
    }
}
