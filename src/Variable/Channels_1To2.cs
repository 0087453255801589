/*
 * A plain data holder: public fields with no logic, so every value starts at zero or false until
 * other code assigns it, and changing a field checks or sends nothing.
 */
namespace 上位机控制程序1.Variable
{
    /// <summary>
    /// 旧1分2机型的数据：一个输入，高音（High）与低音（Bass）两路输出的限幅器。
    /// 设备回读时由 RD_All 写入。
    /// </summary>
    public class Channels_1To2
    {
        public int SignalInput;
        public int GainInput;
        public double DelayInput;
        public double VolumeInput;
        public bool muteInput;
        public bool HighMute;
        public bool BassMute;

        //峰值限幅器
        public double HighClip;
        /// <summary>
        /// Each limiter setting comes as a High and a Bass copy with the same suffix; peak1_max and
        /// RMS1_max sit with the High group, peak2_max and RMS2_max with the Bass group.
        /// </summary>
        public double HighClip_KeepTime;
        public double HighClip_endTime;
        public bool High_peakPass;
        public double peak1_max;
        public double BassClip;
        public double BassClip_KeepTime;
        public double BassClip_endTime;
        public bool Bass_peakPass;
        public double peak2_max;

        //有效值限幅器
        public double HighPowerlimit;
        public double HighPowerlimit_StartTime;
        public double HighPowerlimit_endTime;
        public bool High_RMSPass;
        public bool HighRMS_Auto;
        public double RMS1_max;
        public double BassPowerlimit;
        public double BassPowerlimit_StartTime;
        public double BassPowerlimit_endTime;
        public bool Bass_RMSPass;
        public bool BassRMS_Auto;
        public double RMS2_max;
    }
}
