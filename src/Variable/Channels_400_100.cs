/*
 * Only public fields with no logic: values start at zero or false, and assigning one checks or
 * sends nothing.
 */
namespace 上位机控制程序1.Variable
{
    /// <summary>
    /// T430 机型的数据：总输出与 7 路的音量、静音，反馈与混响延时。
    /// 设备回读时由 RD_All 写入。
    /// </summary>
    public class Channels_400_100
    {
        public int SignalType;
        public double FeedBack;
        public bool FeedBack_ByPass;
        public double Reverb_delay1;
        public double Reverb_delay2;

        public bool muteOut;
        /// <summary>
        /// The numbered mute flags pair by index with Volume1 to Volume7, and muteOut pairs with
        /// VolumeOut.
        /// </summary>
        public bool mute1;
        public bool mute2;
        public bool mute3;
        public bool mute4;
        public bool mute5;
        public bool mute6;
        public bool mute7;

        public double VolumeOut;
        public double Volume1;
        public double Volume2;
        public double Volume3;
        public double Volume4;
        public double Volume5;
        public double Volume6;
        public double Volume7;
    }
}
