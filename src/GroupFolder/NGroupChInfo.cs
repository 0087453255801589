using System;

namespace 上位机控制程序1.GroupFolder
{
    [Serializable()]
    public class NGroupInChInfo : NGroupChInfo
    {
        private double inSignal;

        public NGroupInChInfo() { }
        public NGroupInChInfo(int index, string mac,string ip)//测试板通道编号,MAC
        {
            Index = index;
            IsInput = true;//输入通道测试板编号
            MAC = mac;
            IP = ip;
        }

        #region 模拟输入属性
        /// <summary>
        /// 输入信号大小折合到测试板内部的电压
        /// </summary>
        public double InSignal
        {
            get { return inSignal; }
            set
            {
                // The change event is raised only when the value actually differs, so repeated
                // equal readings stay silent.
                if (inSignal != value)
                {
                    inSignal = value;
                    // No floor here: 0 gives negative infinity and a negative value gives NaN; 10
                    // gives 20 dB.
                    SigdB = Math.Log10(value) * 20;
                    OnPropertyChanged("InSignal");
                }
            }
        }
        #endregion
    }

    [Serializable()]
    public class NGroupOutChInfo : NGroupChInfo
    {
        private double outSignal;

        public NGroupOutChInfo() { }
        public NGroupOutChInfo(int index, double maxGain, string mac, string ip)//测试板通道编号
        {
            Index = index;
            MaxGain = maxGain;
            MAC = mac;
            IP = ip;

            // Index 0 is named "A", 1 is "B", and so on.
            Name = ((char)('A' + index)).ToString();
        }

        #region 模拟输出属性
        /// <summary>
        /// 最大增益
        /// </summary>
        public double MaxGain { get; set; }

        /// <summary>
        /// 输出信号大小折合到测试板内部的电压
        /// </summary>
        public double OutSignal
        {
            get { return outSignal; }
            set
            {
                if (outSignal != value)
                {
                    outSignal = value;
                    // Values below 1 skip the logarithm and fix SigdB at −40, so zero or negative
                    // levels never reach Log10.
                    if (outSignal < 1)
                    {
                        SigdB = -40;
                    }
                    else
                    {
                        // Above 1 the level is 20·log10(value) minus MaxGain, so with MaxGain 20
                        // an OutSignal of 100 gives 40 − 20 = 20 dB.
                        SigdB = Math.Log10(value) * 20-MaxGain;
                    }
                    OnPropertyChanged("OutSignal");
                }
            }
        }
        #endregion
    }
}
