/*
 * Turns device messages, given either as decoded values or as raw byte bodies, into the program's
 * shared channel state and its EQ pages. Most setters pick a target by channel index through fixed
 * switch blocks. The targets are QuanJu's per-channel objects or the objects that
 * Clipboard.getCHInput and getCHOutput return, and the Uesr.IsOld1to2 and Q12D layouts are checked
 * first. Raw bodies are identified by comparing their length with Marshal.SizeOf of candidate
 * structs and then converted with UDP_tool.BytesToStuct. setSync, setWholeSyn, set102Syn and
 * setBasc try their candidates in a fixed order and hand the body on to a matching parser. The EQ
 * methods write the stored band values and the on-screen controls, then rebuild the curves in a
 * set order. Several QuanJu copy buffers are filled only while they still hold a particular value
 * or are null.
 */
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Controls;
using 上位机控制程序1.FileTools;
using 上位机控制程序1.Udp;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1.ReceiveDatas
{
    /// <summary>
    /// The class has only static methods and no fields of its own. Apart from getState, which
    /// returns a number, every method works by changing shared objects: QuanJu members, channel
    /// objects from Clipboard, EQ page controls, or state reached through other RD_ classes.
    /// </summary>
    class RD_All
    {
        /// <summary>
        /// 读取待机
        /// </summary>
        /// <param name="isStandby"></param>
        public static void setRunState(bool isStandby)
        {
            // The flag is stored as received. getState reads it before anything else and reports 2
            // whenever it is true, so a true value hides every per-channel clip condition.
            QuanJu.Basic1.RunState = isStandby;
        }

        /// <summary>
        /// 模拟类型
        /// </summary>
        /// <param name="td"></param>
        public static void setAnalogType(byte data, byte ch)
        {
            // The byte is stored unchanged on whichever input channel object Clipboard.getCHInput
            // returns for ch. This method does no range check of its own and no layout branch.
            Clipboard.getCHInput(ch).AnalogType = data;
        }

        /// <summary>
        ///  读取输入信号类型
        /// </summary>
        /// <param name="data"></param>
        /// <param name="ch"></param>
        public static void setSigna(byte data, byte ch)
        {
            // This check comes first. On the old one-to-two layout the value goes to the shared
            // CH1To2s object, ch is ignored and the later branches never run.
            if (Uesr.IsOld1to2())
            {
                QuanJu.CH1To2s.SignalInput = data;
                return;
            }
            // In T430 mode one signal type is kept for the whole device on CH400_100s, so ch is
            // ignored here as well and the per-channel fields below stay unchanged.
            if (QuanJu.Basic1.ModeNumber == (short)E_MODEL.T430)
            {
                QuanJu.CH400_100s.SignalType = data;
                return;
            }
            // SignalAutoType takes the remainder of the raw byte divided by 3. So 3 gives 0, 4
            // gives 1 and 5 gives 2, while 0, 1 and 2 map to themselves.
            Clipboard.getCHInput(ch).SignalAutoType = data % 3;
            // Any value above 3 is shown as type 3, so 4 and 5 both end up as SignalType 3 and
            // differ only in SignalAutoType. Values 0 to 3 are copied straight into SignalType by
            // the last line.
            if (data > 3)
            {
                Clipboard.getCHInput(ch).SignalType = 3;
                return;
            }
            Clipboard.getCHInput(ch).SignalType = data;
        }
        /// <summary>
        /// 读取接线方式
        /// </summary>
        /// <param name="data"></param>
        /// <param name="ch"></param>
        public static void setRouting(byte data, byte ch)
        {
            // On the old one-to-two layout the routing byte goes into SignalInput of CH1To2s. That
            // is the same field setSigna writes on this layout, so the later of the two messages
            // decides its value.
            if (Uesr.IsOld1to2()) 
            {
                QuanJu.CH1To2s.SignalInput = data;
                return;
            }
            // Channel indexes 0 to 7 select CH1 to CH8. Any other index falls to the default
            // branch and changes nothing.
            switch(ch)
            {
                default:
                    break;
                case 0:
                    QuanJu.CH1.SignalInput = data;
                    break;
                case 1:
                    QuanJu.CH2.SignalInput = data;
                    break;
                case 2:
                    QuanJu.CH3.SignalInput = data;
                    break;
                case 3:
                    QuanJu.CH4.SignalInput = data;
                    break;
                case 4:
                    QuanJu.CH5.SignalInput = data;
                    break;
                case 5:
                    QuanJu.CH6.SignalInput = data;
                    break;
                case 6:
                    QuanJu.CH7.SignalInput = data;
                    break;
                case 7:
                    QuanJu.CH8.SignalInput = data;
                    break;
            }

        }
        /// <summary>
        /// 读取输入增益
        /// </summary>
        /// <param name="data"></param>
        /// <param name="ch"></param>
        public static void setGain(sbyte data, byte ch)
        {
            // The signed gain goes to the shared CH1To2s object on the old one-to-two layout.
            // Otherwise an index of 0 to 7 picks CH1 to CH8 and any other index is ignored.
            if (Uesr.IsOld1to2())
            {
                QuanJu.CH1To2s.GainInput = data;
                return;
            }
            switch(ch)
            {
                default:
                    break;
                case 0:
                    QuanJu.CH1.GainInput = data;
                    break;
                case 1:
                    QuanJu.CH2.GainInput = data;
                    break;
                case 2:
                    QuanJu.CH3.GainInput = data;
                    break;
                case 3:
                    QuanJu.CH4.GainInput = data;
                    break;
                case 4:
                    QuanJu.CH5.GainInput = data;
                    break;
                case 5:
                    QuanJu.CH6.GainInput = data;
                    break;
                case 6:
                    QuanJu.CH7.GainInput = data;
                    break;
                case 7:
                    QuanJu.CH8.GainInput = data;
                    break;
                
            }
        }
        /// <summary>
        /// 读取增减
        /// </summary>
        /// <param name="data"></param>
        /// <param name="ch"></param>
        public static void setGainset(float data, byte ch)
        {
            // Only indexes 0 to 3 are handled; 4 to 7 fall to the default branch. The float is
            // widened to double and rounded to one decimal, so 2.34f is stored as 2.3 and 2.36f as
            // 2.4.
            switch (ch)
            {
                default:
                    break;
                case 0:
                    QuanJu.CH1.GainSet = Math.Round(data, 1);
                    break;
                case 1:
                    QuanJu.CH2.GainSet = Math.Round(data, 1);
                    break;
                case 2:
                    QuanJu.CH3.GainSet = Math.Round(data, 1);
                    break;
                case 3:
                    QuanJu.CH4.GainSet = Math.Round(data, 1);
                    break;
            }
        }
        /// <summary>
        /// 读取静音
        /// </summary>
        /// <param name="data"></param>
        /// <param name="ch"></param>
        public static void setMute(byte data, byte ch, byte input_flag)
        {
            // A data byte of 0 means muted and any other value means unmuted. An input_flag of 0
            // selects the input side and any other flag the output side.
            bool mute = data == 0 ? true : false;
            bool isInput = input_flag == 0 ? true : false;
            // On the old one-to-two layout an input mute goes to muteInput. An output mute goes to
            // HighMute for ch 0 and to BassMute for every other ch, including values above 1.
            if (Uesr.IsOld1to2())
            {
                if (isInput)
                {
                    QuanJu.CH1To2s.muteInput = mute;
                    return;
                }
                if (ch == 0)
                {
                    QuanJu.CH1To2s.HighMute = mute;
                    return;
                }
                QuanJu.CH1To2s.BassMute = mute;
                return;
            }

            // On Q12D only input-side messages are used; output-side ones return with nothing
            // changed. Input ch 0 lands on muteOut and ch 1 to 7 on mute1 to mute7 of CH400_100s.
            if (Uesr.IsQ12D())
            {
                if (!isInput)
                {
                    return;
                }
                switch (ch)
                {
                    default:
                        break;
                    case 0:
                        QuanJu.CH400_100s.muteOut = mute;
                        break;
                    case 1:
                        QuanJu.CH400_100s.mute1 = mute;
                        break;
                    case 2:
                        QuanJu.CH400_100s.mute2 = mute;
                        break;
                    case 3:
                        QuanJu.CH400_100s.mute3 = mute;
                        break;
                    case 4:
                        QuanJu.CH400_100s.mute4 = mute;
                        break;
                    case 5:
                        QuanJu.CH400_100s.mute5 = mute;
                        break;
                    case 6:
                        QuanJu.CH400_100s.mute6 = mute;
                        break;
                    case 7:
                        QuanJu.CH400_100s.mute7 = mute;
                        break;
                }
                return;
            }

            // On the default layout input mutes go to CH1 to CH8.muteInput and output mutes to
            // CH_out1 to CH_out8.muteOut, indexed 0 to 7. Other indexes are ignored.
            if (isInput)
            {
                switch (ch)
                {
                    default:
                        break;
                    case 0:
                        QuanJu.CH1.muteInput = mute;
                        break;
                    case 1:
                        QuanJu.CH2.muteInput = mute;
                        break;
                    case 2:
                        QuanJu.CH3.muteInput = mute;
                        break;
                    case 3:
                        QuanJu.CH4.muteInput = mute;
                        break;
                    case 4:
                        QuanJu.CH5.muteInput = mute;
                        break;
                    case 5:
                        QuanJu.CH6.muteInput = mute;
                        break;
                    case 6:
                        QuanJu.CH7.muteInput = mute;
                        break;
                    case 7:
                        QuanJu.CH8.muteInput = mute;
                        break;
                }
            }
            else
            {
                switch (ch)
                {
                    default:
                        break;
                    case 0:
                        QuanJu.CH_out1.muteOut = mute;
                        break;
                    case 1:
                        QuanJu.CH_out2.muteOut = mute;
                        break;
                    case 2:
                        QuanJu.CH_out3.muteOut = mute;
                        break;
                    case 3:
                        QuanJu.CH_out4.muteOut = mute;
                        break;
                    case 4:
                        QuanJu.CH_out5.muteOut = mute;
                        break;
                    case 5:
                        QuanJu.CH_out6.muteOut = mute;
                        break;
                    case 6:
                        QuanJu.CH_out7.muteOut = mute;
                        break;
                    case 7:
                        QuanJu.CH_out8.muteOut = mute;
                        break;
                }
            }
        }

        /// <summary>
        /// 输入限幅器
        /// </summary>
        /// <param name="RMS_In"></param>
        /// <param name="td"></param>
        public static void setInputRMSLimiter(Struct_test.RMS_Limiter_data RMS_In,int td)
        {
            // The limiter object is fetched once and all fields below are written onto that same
            // object, so the channel's other limiter fields stay as they were.
            Limiters limiter = Clipboard.getCHInput(td).Limiter;
            limiter.RMS_Value = RMS_In.f_RMS_Limiter_Threshold.RMS_Limiter_Thresholds;
            limiter.RMS_endTime = RMS_In.f_RMS_Limiter_Release.RMS_Limiter_Releases;
            limiter.RMS_StartTime = RMS_In.f_RMS_Limiter_Attack.RMS_Limiter_Attacks;
            // Bypass is on when the device sends 1, while Auto is on when it sends 0. The two
            // flags read opposite byte values.
            limiter.RMS_Bypass = RMS_In.f_RMS_Limiter_Bypass.RMS_Limiter_bypass == 1 ? true : false;
            limiter.RMS_Auto = RMS_In.f_RMS_Limiter_Auto.RMS_Limiter_auto == 0 ? true : false;
            // The maximum is rounded to one decimal and kept only when it is above 10. A received
            // 10.04 rounds to 10.0 and leaves the old RMS_max in place, while 10.06 rounds to 10.1
            // and is stored.
            float max = (float)Math.Round(RMS_In.RMS_Limiter_max, 1);
            if (max > 10)
            {
                limiter.RMS_max = max;
            }
        }

        /// <summary>
        /// This is the peak-stage counterpart of setInputRMSLimiter for the same input channel.
        /// Threshold, decay, hold and bypass are copied, and peak_max changes only when the
        /// maximum, rounded to one decimal, is above 10.
        /// </summary>
        public static void setInputPeakLimiter(Struct_test.peak_Limiter_data Peak_In, int td)
        {
           Limiters limiter = Clipboard.getCHInput(td).Limiter;
            limiter.Peak_Value = Peak_In.f_peak_Limiter_Threshold.peak_Limiter_Thresholds;
            limiter.Peak_endTime = Peak_In.f_peak_Limiter_Decay.peak_Limiter_Decays;
            limiter.Peak_KeepTime = Peak_In.f_peak_Limiter_hold.peak_Limiter_holds;
            // Peak bypass treats 1 as on, the same sense as the RMS bypass in setInputRMSLimiter.
            limiter.Peak_Bypass = Peak_In.f_peak_Limiter_Bypass.peak_Limiter_bypass == 1 ? true : false;
            float max = (float)Math.Round(Peak_In.peak_Limiter_max, 1);
            if (max > 10)
            {
                limiter.peak_max = max;
            }
        }

        /// <summary>
        /// 读取反馈抑制
        /// </summary>
        /// <param name="data"></param>
        /// <param name="td"></param>
        public static void setFeedBack(sbyte data, int td)
        {
            // When Uesr.IsFlow returns true for "a", the value goes to the device-wide CH400_100s
            // object and td is ignored. Otherwise it goes to input channel td through Clipboard.
            if (Uesr.IsFlow("a"))
            {
                QuanJu.CH400_100s.FeedBack = data;
                return;
            }
            Clipboard.getCHInput(td).FeedBack = data;
        }

        /// <summary>
        /// This flag exists only on the device-wide CH400_100s object, so no channel index is
        /// taken.
        /// </summary>
        public static void setFeedBack_ByPass(byte data)
        {
            // A received 0 sets FeedBack_ByPass to true. This is the opposite of the limiter
            // bypass bytes, which treat 1 as on.
            bool bypass = data == 0 ? true : false;
            QuanJu.CH400_100s.FeedBack_ByPass = bypass;
        }

        /// <summary>
        /// 读取延时
        /// </summary>
        /// <param name="data"></param>
        /// <param name="ch"></param>
        /// <param name="input_flag"></param>
        public static void setDealy(float data, byte ch, byte input_flag)
        {
            // The float is widened to double first. 1.23f becomes 1.2300000190734863, which
            // differs from its two-decimal rounding, so DValue becomes 1.23. When the rounding
            // equals the widened value, DValue already holds it, so in both cases DValue ends up
            // as the value rounded to two decimals.
            double DValue = data;
            bool isInput = input_flag == 0 ? true : false;
            if (Math.Round(data, 2) != data)
            {
                DValue = Math.Round(data, 2);
            }
            // On the old one-to-two layout the received float is stored in CH1To2s.DelayInput,
            // whatever ch and input_flag are, and nothing else is touched.
            if (Uesr.IsOld1to2())
            {
                QuanJu.CH1To2s.DelayInput = data;
                return;
            }
            if (isInput)
            {
                // On Q12D, input ch 0 and 1 feed the two reverb delays, rounded again to a whole
                // number. Math.Round rounds halves to even by default, so 12.5 gives 12 and 13.5
                // gives 14. Other input channels are ignored on this layout.
                if (Uesr.IsQ12D())
                {
                    switch (ch)
                    {
                        default:
                            break;
                        case 0:
                            QuanJu.CH400_100s.Reverb_delay1 = Math.Round(DValue, 0);
                            break;
                        case 1:
                            QuanJu.CH400_100s.Reverb_delay2 = Math.Round(DValue, 0);
                            break;
                    }
                    return;
                }
                // On the default layout, input delays for channels 0 to 7 go to CH1 to CH8. Any
                // other channel index is ignored.
                switch (ch)
                {
                    default:
                        break;
                    case 0:
                        QuanJu.CH1.DelayInput = DValue;
                        break;
                    case 1:
                        QuanJu.CH2.DelayInput = DValue;
                        break;
                    case 2:
                        QuanJu.CH3.DelayInput = DValue;
                        break;
                    case 3:
                        QuanJu.CH4.DelayInput = DValue;
                        break;
                    case 4:
                        QuanJu.CH5.DelayInput = DValue;
                        break;
                    case 5:
                        QuanJu.CH6.DelayInput = DValue;
                        break;
                    case 6:
                        QuanJu.CH7.DelayInput = DValue;
                        break;
                    case 7:
                        QuanJu.CH8.DelayInput = DValue;
                        break;
                }
            }
            else
            {
                // Output delays go to CH_out1 to CH_out8 on every layout except the old one-to-two
                // one. This includes Q12D, because the Q12D check sits only on the input side.
                switch (ch)
                {
                    default:
                        break;
                    case 0:
                        QuanJu.CH_out1.DelayOut = DValue;
                        break;
                    case 1:
                        QuanJu.CH_out2.DelayOut = DValue;
                        break;
                    case 2:
                        QuanJu.CH_out3.DelayOut = DValue;
                        break;
                    case 3:
                        QuanJu.CH_out4.DelayOut = DValue;
                        break;
                    case 4:
                        QuanJu.CH_out5.DelayOut = DValue;
                        break;
                    case 5:
                        QuanJu.CH_out6.DelayOut = DValue;
                        break;
                    case 6:
                        QuanJu.CH_out7.DelayOut = DValue;
                        break;
                    case 7:
                        QuanJu.CH_out8.DelayOut = DValue;
                        break;
                }
            }
        }

        /// <summary>
        /// Receives a volume for an input or output channel and rounds it to two decimals, exactly
        /// as setDealy does, before routing it by layout and channel.
        /// </summary>
        public static void setVol(float data, byte ch, byte input_flag)
        {
            double vValue = data;
            if (Math.Round(data, 2) != data)
            {
                vValue = Math.Round(data, 2);
            }
            // On the old one-to-two layout the received float is stored in CH1To2s.VolumeInput for
            // every ch and flag value, and the method ends.
            if (Uesr.IsOld1to2())
            {
                QuanJu.CH1To2s.VolumeInput = data;
                return;
            }
            // Q12D ignores input_flag: ch 0 sets VolumeOut and ch 1 to 7 set Volume1 to Volume7 on
            // CH400_100s. Other channels change nothing.
            if (Uesr.IsQ12D())
            {
                switch (ch)
                {
                    default:
                        break;
                    case 0:
                        QuanJu.CH400_100s.VolumeOut = vValue;
                        break;
                    case 1:
                        QuanJu.CH400_100s.Volume1 = vValue;
                        break;
                    case 2:
                        QuanJu.CH400_100s.Volume2 = vValue;
                        break;
                    case 3:
                        QuanJu.CH400_100s.Volume3 = vValue;
                        break;
                    case 4:
                        QuanJu.CH400_100s.Volume4 = vValue;
                        break;
                    case 5:
                        QuanJu.CH400_100s.Volume5 = vValue;
                        break;
                    case 6:
                        QuanJu.CH400_100s.Volume6 = vValue;
                        break;
                    case 7:
                        QuanJu.CH400_100s.Volume7 = vValue;
                        break;
                }
                return; 
            }
            // input_flag is decoded only here because the two branches above do not use it. 0
            // means input and any other value means output.
            bool isInput = input_flag == 0 ? true : false;
            if (isInput)
            {
                switch (ch)
                {
                    default:
                        break;
                    case 0:
                        QuanJu.CH1.VolumeInput = vValue;
                        break;
                    case 1:
                        QuanJu.CH2.VolumeInput = vValue;
                        break;
                    case 2:
                        QuanJu.CH3.VolumeInput = vValue;
                        break;
                    case 3:
                        QuanJu.CH4.VolumeInput = vValue;
                        break;
                    case 4:
                        QuanJu.CH5.VolumeInput = vValue;
                        break;
                    case 5:
                        QuanJu.CH6.VolumeInput = vValue;
                        break;
                    case 6:
                        QuanJu.CH7.VolumeInput = vValue;
                        break;
                    case 7:
                        QuanJu.CH8.VolumeInput = vValue;
                        break;
                }
            }
            else
            {
                switch (ch)
                {
                    default:
                        break;
                    case 0:
                        QuanJu.CH_out1.VolumeOut = vValue;
                        break;
                    case 1:
                        QuanJu.CH_out2.VolumeOut = vValue;
                        break;
                    case 2:
                        QuanJu.CH_out3.VolumeOut = vValue;
                        break;
                    case 3:
                        QuanJu.CH_out4.VolumeOut = vValue;
                        break;
                    case 4:
                        QuanJu.CH_out5.VolumeOut = vValue;
                        break;
                    case 5:
                        QuanJu.CH_out6.VolumeOut = vValue;
                        break;
                    case 6:
                        QuanJu.CH_out7.VolumeOut = vValue;
                        break;
                    case 7:
                        QuanJu.CH_out8.VolumeOut = vValue;
                        break;
                }
            }
        }
        /// <summary>
        /// 读取电阻电压
        /// </summary>
        /// <param name="data"></param>
        /// <param name="ch"></param>
        public static void setDzDy(byte data, byte ch)
        {
            // CPCR is stored per output channel for indexes 0 to 7, with no layout check. There is
            // no old one-to-two branch here, unlike most of the setters above.
            switch (ch)
            {
                default:
                    break;
                case 0:
                    QuanJu.CH_out1.CPCR = data;
                    break;
                case 1:
                    QuanJu.CH_out2.CPCR = data;
                    break;
                case 2:
                    QuanJu.CH_out3.CPCR = data;
                    break;
                case 3:
                    QuanJu.CH_out4.CPCR = data;
                    break;
                case 4:
                    QuanJu.CH_out5.CPCR = data;
                    break;
                case 5:
                    QuanJu.CH_out6.CPCR = data;
                    break;
                case 6:
                    QuanJu.CH_out7.CPCR = data;
                    break;
                case 7:
                    QuanJu.CH_out8.CPCR = data;
                    break;
            }
        }
        /// <summary>
        /// 读取相位反转
        /// </summary>
        /// <param name="data"></param>
        /// <param name="ch"></param>
        /// <param name="input_flag"></param>
        public static void setPhase(bool data, byte ch, byte input_flag)
        {
            // Input phase is set through Clipboard.getCHInput(ch). Output polarity is set on
            // CH_out1 to CH_out8 for ch 0 to 7 and is ignored for other values.
            bool isInput = input_flag == 0 ? true : false;
            if (isInput)
            {
                Clipboard.getCHInput(ch).Phase = data; 
            }
            else
            {
                switch (ch)
                {
                    default:
                        break;
                    case 0:
                        QuanJu.CH_out1.Polarity = data;
                        break;
                    case 1:
                        QuanJu.CH_out2.Polarity = data;
                        break;
                    case 2:
                        QuanJu.CH_out3.Polarity = data;
                        break;
                    case 3:
                        QuanJu.CH_out4.Polarity = data;
                        break;
                    case 4:
                        QuanJu.CH_out5.Polarity = data;
                        break;
                    case 5:
                        QuanJu.CH_out6.Polarity = data;
                        break;
                    case 6:
                        QuanJu.CH_out7.Polarity = data;
                        break;
                    case 7:
                        QuanJu.CH_out8.Polarity = data;
                        break;
                }
            }
        }
        /// <summary>
        /// 读取旋钮增益
        /// </summary>
        /// <param name="data"></param>
        /// <param name="ch"></param>
        public static void setKnobVol(float data, byte ch)
        {
            // Uses the same rounding as setVol: the widened float is reduced to two decimals, so
            // 3.456f is stored as 3.46.
            double vValue = data;
            if (Math.Round(data, 2) != data)
            {
                vValue = Math.Round(data, 2);
            }
            // Only the knob volume of input channels CH1 to CH8 is set here. No layout branch
            // applies, and indexes outside 0 to 7 are ignored.
            switch (ch)
            {
                default:
                    break;
                case 0:
                    QuanJu.CH1.VolumeKnob = vValue;
                    break;
                case 1:
                    QuanJu.CH2.VolumeKnob = vValue;
                    break;
                case 2:
                    QuanJu.CH3.VolumeKnob = vValue;
                    break;
                case 3:
                    QuanJu.CH4.VolumeKnob = vValue;
                    break;
                case 4:
                    QuanJu.CH5.VolumeKnob = vValue;
                    break;
                case 5:
                    QuanJu.CH6.VolumeKnob = vValue;
                    break;
                case 6:
                    QuanJu.CH7.VolumeKnob = vValue;
                    break;
                case 7:
                    QuanJu.CH8.VolumeKnob = vValue;
                    break;
            }
        }

        /// <summary>
        /// Sets the hold time of the output peak stage. On the old one-to-two layout ch 0 means the
        /// high path and any other ch the bass path.
        /// </summary>
        public static void setPeak_Hold(short data, byte ch)
        {
            if (Uesr.IsOld1to2())
            {
                if (ch == 0)
                {
                    QuanJu.CH1To2s.HighClip_KeepTime = data;
                }
                else
                {
                    QuanJu.CH1To2s.BassClip_KeepTime = data;
                }
                return;
            }

            switch (ch)
            {
                default:
                    break;
                case 0:
                    QuanJu.CH_out1.Peak_KeepTime = data;
                    break;
                case 1:
                    QuanJu.CH_out2.Peak_KeepTime = data;
                    break;
                case 2:
                    QuanJu.CH_out3.Peak_KeepTime = data;
                    break;
                case 3:
                    QuanJu.CH_out4.Peak_KeepTime = data;
                    break;
                case 4:
                    QuanJu.CH_out5.Peak_KeepTime = data;
                    break;
                case 5:
                    QuanJu.CH_out6.Peak_KeepTime = data;
                    break;
                case 6:
                    QuanJu.CH_out7.Peak_KeepTime = data;
                    break;
                case 7:
                    QuanJu.CH_out8.Peak_KeepTime = data;
                    break;
            }
        }

        /// <summary>
        /// Release time uses the same routing as setPeak_Hold: High or Bass fields on the old
        /// layout, otherwise CH_out1 to CH_out8.Peak_endTime for indexes 0 to 7.
        /// </summary>
        public static void setPeak_Release(short data, byte ch)
        {
            if (Uesr.IsOld1to2())
            {
                if (ch == 0)
                {
                    QuanJu.CH1To2s.HighClip_endTime = data;
                }
                else
                {
                    QuanJu.CH1To2s.BassClip_endTime = data;
                }
                return;
            }

            switch (ch)
            {
                default:
                    break;
                case 0:
                    QuanJu.CH_out1.Peak_endTime = data;
                    break;
                case 1:
                    QuanJu.CH_out2.Peak_endTime = data;
                    break;
                case 2:
                    QuanJu.CH_out3.Peak_endTime = data;
                    break;
                case 3:
                    QuanJu.CH_out4.Peak_endTime = data;
                    break;
                case 4:
                    QuanJu.CH_out5.Peak_endTime = data;
                    break;
                case 5:
                    QuanJu.CH_out6.Peak_endTime = data;
                    break;
                case 6:
                    QuanJu.CH_out7.Peak_endTime = data;
                    break;
                case 7:
                    QuanJu.CH_out8.Peak_endTime = data;
                    break;
            }
        }
        /// <summary>
        /// The threshold uses the same routing. On the old layout it writes HighClip or BassClip,
        /// the same fields that setPeak fills there.
        /// </summary>
        public static void setPeak_Threshold(float data, byte ch)
        {
            if (Uesr.IsOld1to2())
            {
                if (ch == 0)
                {
                    QuanJu.CH1To2s.HighClip = data;
                }
                else
                {
                    QuanJu.CH1To2s.BassClip = data;
                }
                return;
            }

            switch (ch)
            {
                default:
                    break;
                case 0:
                    QuanJu.CH_out1.Peak_Value = data;
                    break;
                case 1:
                    QuanJu.CH_out2.Peak_Value = data;
                    break;
                case 2:
                    QuanJu.CH_out3.Peak_Value = data;
                    break;
                case 3:
                    QuanJu.CH_out4.Peak_Value = data;
                    break;
                case 4:
                    QuanJu.CH_out5.Peak_Value = data;
                    break;
                case 5:
                    QuanJu.CH_out6.Peak_Value = data;
                    break;
                case 6:
                    QuanJu.CH_out7.Peak_Value = data;
                    break;
                case 7:
                    QuanJu.CH_out8.Peak_Value = data;
                    break;
            }
        }
        /// <summary>
        /// Bypass uses the same routing. The flag arrives already decoded as a bool, so no byte
        /// sense has to be applied here.
        /// </summary>
        public static void setPeak_Bypass(bool data, byte ch)
        {
            if (Uesr.IsOld1to2())
            {
                if (ch == 0)
                {
                    QuanJu.CH1To2s.High_peakPass = data;
                }
                else
                {
                    QuanJu.CH1To2s.Bass_peakPass = data;
                }
                return;
            }

            switch (ch)
            {
                default:
                    break;
                case 0:
                    QuanJu.CH_out1.Peak_Bypass = data;
                    break;
                case 1:
                    QuanJu.CH_out2.Peak_Bypass = data;
                    break;
                case 2:
                    QuanJu.CH_out3.Peak_Bypass = data;
                    break;
                case 3:
                    QuanJu.CH_out4.Peak_Bypass = data;
                    break;
                case 4:
                    QuanJu.CH_out5.Peak_Bypass = data;
                    break;
                case 5:
                    QuanJu.CH_out6.Peak_Bypass = data;
                    break;
                case 6:
                    QuanJu.CH_out7.Peak_Bypass = data;
                    break;
                case 7:
                    QuanJu.CH_out8.Peak_Bypass = data;
                    break;
            }
        }

        /// <summary>
        /// Sets the RMS threshold for output channels 0 to 7. There is no layout branch and no
        /// rounding, whereas setRMS rounds to one or three decimals.
        /// </summary>
        public static void setRMS_Threshold(float data, byte ch)
        {
            switch (ch)
            {
                default:
                    break;
                case 0:
                    QuanJu.CH_out1.RMS_Value = data;
                    break;
                case 1:
                    QuanJu.CH_out2.RMS_Value = data;
                    break;
                case 2:
                    QuanJu.CH_out3.RMS_Value = data;
                    break;
                case 3:
                    QuanJu.CH_out4.RMS_Value = data;
                    break;
                case 4:
                    QuanJu.CH_out5.RMS_Value = data;
                    break;
                case 5:
                    QuanJu.CH_out6.RMS_Value = data;
                    break;
                case 6:
                    QuanJu.CH_out7.RMS_Value = data;
                    break;
                case 7:
                    QuanJu.CH_out8.RMS_Value = data;
                    break;
            }
        }

        /// <summary>
        /// The raw body must be exactly one byte; null bodies and other lengths are dropped before
        /// the channel is looked up. A value of 1 turns RMS bypass on, and any other value turns it
        /// off.
        /// </summary>
        public static void setRMS_Bypass(byte[] data, byte ch)
        {
            if (data == null || data.Length != 1)
            {
                return;
            }
            Channels_out zhnel = Clipboard.getCHOutput(ch);
            zhnel.RMS_Bypass = data[0] == 1;
        }

        /// <summary>
        /// The attack time arrives as two bytes, low byte first. For example {0x2C, 0x01} gives 44
        /// + 256 = 300. Any other body length is dropped.
        /// </summary>
        public static void setRMS_Attack(byte[] data, byte ch)
        {
            if (data == null || data.Length != 2)
            {
                return;
            }
            int Attack = data[0] + (data[1] << 8);
            Channels_out zhnel = Clipboard.getCHOutput(ch);
            zhnel.RMS_StartTime = Attack;
        }

        /// <summary>
        /// The release time is a single unsigned byte, so stored values stay between 0 and 255.
        /// </summary>
        public static void setRMS_Release(byte[] data, byte ch)
        {
            if (data == null || data.Length != 1)
            {
                return;
            }
            Channels_out zhnel = Clipboard.getCHOutput(ch);
            zhnel.RMS_endTime = data[0];
        }

        /// <summary>
        /// Auto is on when the byte is 0, which is the opposite sense of setRMS_Bypass.
        /// </summary>
        public static void setRMS_Auto(byte[] data, byte ch)
        {
            if (data == null || data.Length != 1)
            {
                return;
            }
            Channels_out zhnel = Clipboard.getCHOutput(ch);
            zhnel.RMS_Auto = data[0] == 0;
        }

        /// <summary>
        /// Sets the noise gate switch for output channels 0 to 7; other ch values change nothing.
        /// </summary>
        public static void setNoiseGate(bool data, byte ch)
        {
            switch (ch)
            {
                default:
                    break;
                case 0:
                    QuanJu.CH_out1.NoiseSwitch = data;
                    break;
                case 1:
                    QuanJu.CH_out2.NoiseSwitch = data;
                    break;
                case 2:
                    QuanJu.CH_out3.NoiseSwitch = data;
                    break;
                case 3:
                    QuanJu.CH_out4.NoiseSwitch = data;
                    break;
                case 4:
                    QuanJu.CH_out5.NoiseSwitch = data;
                    break;
                case 5:
                    QuanJu.CH_out6.NoiseSwitch = data;
                    break;
                case 6:
                    QuanJu.CH_out7.NoiseSwitch = data;
                    break;
                case 7:
                    QuanJu.CH_out8.NoiseSwitch = data;
                    break;
            }
        }

        /// <summary>
        /// ch 0 to 3 map to CH_out1, CH_out3, CH_out5 and CH_out7. CH_out2, CH_out4, CH_out6 and
        /// CH_out8 are never touched here, and ch values above 3 change nothing in either switch.
        /// </summary>
        public static void setBridge(byte Bridge, byte ch)
        {
            switch (ch)
            {
                case 0:
                    QuanJu.CH_out1.BridgeType = Bridge;
                    break;
                case 1:
                    QuanJu.CH_out3.BridgeType = Bridge;
                    break;
                case 2:
                    QuanJu.CH_out5.BridgeType = Bridge;
                    break;
                case 3:
                    QuanJu.CH_out7.BridgeType = Bridge;
                    break;
            }
            // bridgeOut is true only when Bridge is 0. For example Bridge 2 on ch 1 sets
            // CH_out3.BridgeType to 2 and CH_out3.bridgeOut to false.
            bool data = Bridge == 0 ? true : false; ;

            switch (ch)
            {
                default:
                    break;
                case 0:
                    QuanJu.CH_out1.bridgeOut = data;
                    break;
                case 1:
                    QuanJu.CH_out3.bridgeOut = data;
                    break;
                case 2:
                    QuanJu.CH_out5.bridgeOut = data;
                    break;
                case 3:
                    QuanJu.CH_out7.bridgeOut = data;
                    break;
            }
        }

        /// <summary>
        /// Stores the filter type byte unchanged for output channels 0 to 7.
        /// </summary>
        public static void setFilter(byte type, byte ch)
        {
            switch (ch)
            {
                default:
                    break;
                case 0:
                    QuanJu.CH_out1.FilterType  = type;
                    break;
                case 1:
                    QuanJu.CH_out2.FilterType = type;
                    break;
                case 2:
                    QuanJu.CH_out3.FilterType = type;
                    break;
                case 3:
                    QuanJu.CH_out4.FilterType = type;
                    break;
                case 4:
                    QuanJu.CH_out5.FilterType = type;
                    break;
                case 5:
                    QuanJu.CH_out6.FilterType = type;
                    break;
                case 6:
                    QuanJu.CH_out7.FilterType = type;
                    break;
                case 7:
                    QuanJu.CH_out8.FilterType = type;
                    break;
            }
        }

        /// <summary>
        /// 读取输入信号EQ
        /// </summary>
        /// <param name="data"></param>
        /// <param name="ch"></param>
        public static void Input_eq(Struct_test.input_filter_data data,byte ch)
        {
            // On the old one-to-two layout the message is dropped before any page or stored model
            // is touched.
            if (Uesr.IsOld1to2())
{
                return;
            }
            Page.Page_Input_Tongdao_one inputtd = null;
            // An index of 0 to 7 picks one of the eight input pages on QuanJu.inputWindow. Any
            // other index returns before inputtd is used.
            switch (ch)
            {
                default:
                    return ;
                case 0:
                    inputtd = QuanJu.inputWindow.input_tongdao1;
                    break;
                case 1:
                    inputtd = QuanJu.inputWindow.input_tongdao2;
                    break;
                case 2:
                    inputtd = QuanJu.inputWindow.input_tongdao3;
                    break;
                case 3:
                    inputtd = QuanJu.inputWindow.input_tongdao4;
                    break;
                case 4:
                    inputtd = QuanJu.inputWindow.input_tongdao5;
                    break;
                case 5:
                    inputtd = QuanJu.inputWindow.input_tongdao6;
                    break;
                case 6:
                    inputtd = QuanJu.inputWindow.input_tongdao7;
                    break;
                case 7:
                    inputtd = QuanJu.inputWindow.input_tongdao8;
                    break;
            }
            // senddata_flag stays at 1 from here until the last statement of the method, so it
            // covers every model and control change below.
            inputtd.senddata_flag = (byte)1;
            // The stored EQ model is enabled when the bypass byte is 0. The page checkbox set next
            // is checked when the byte is 1.
            Clipboard.getCHInput(ch).EQdata.setIsEnabled(data.f_CH_bypass.bypass_datas == 0);
            inputtd.tongdaoBypass.IsChecked = new bool?(data.f_CH_bypass.bypass_datas == 1);
            // When bypass is checked, canvas1 is disabled so it takes no mouse input. Unchecked
            // bypass enables it again.
            if (inputtd.tongdaoBypass.IsChecked == true)
            {
                inputtd.canvas1.IsEnabled = false;
            }
            else
            {
                inputtd.canvas1.IsEnabled = true;
            }
            // All ten bands are copied. Each band gets its canvas coordinates from dBForY and
            // HzForX, its boost text from the raw value and its frequency text rounded to whole
            // hertz.
            for (int i = 0; i < 10; i++)
            {
               inputtd.eq_math.EQ_duan_list[i].EQduan_Boost = inputtd.eq_math.dBForY(data.input[i].f_boost.boost_datas);
                inputtd.eq_math.EQ_duan_list[i].EQduan_Hz = inputtd.eq_math.HzForX(data.input[i].f_freq.freq_datas);
                inputtd.eq_math.EQ_duan_list[i].EQduan_Q = data.input[i].f_Q.Q_datas;
                inputtd.eq_math.EQ_duan_list[i].EQduan_type = data.input[i].f_Type.type_datas;
                inputtd.eq_math.My_EQs[i].Boost.Text = data.input[i].f_boost.boost_datas.ToString();
                inputtd.eq_math.My_EQs[i].Fre.Text = ((int)Math.Round(data.input[i].f_freq.freq_datas, 0)).ToString();
                // With QType 1 the Q box shows bandwidth in octaves instead of Q, computed as
                // log2((2Q²+1+√(4Q²+1))/(2Q²)). For Q = √2 the ratio is (5+3)/4 = 2, giving 1.00
                // octave. The ratio is cast to float before the logarithm is taken.
                if (QuanJu.Basic1.QType == 1)
                {
                    double Qfac = data.input[i].f_Q.Q_datas;
                    double Qvalue = Math.Pow(data.input[i].f_Q.Q_datas, 2);
                    Qfac = (float)((2 * Qvalue + 1 + Math.Sqrt(4 * Qvalue + 1)) / (2 * Qvalue));
                    Qfac = Math.Log(Qfac, 2);
                    inputtd.eq_math.My_EQs[i].Q.Text = Math.Round(Qfac, 2).ToString();
                }
                else
                {
                    inputtd.eq_math.My_EQs[i].Q.Text = Math.Round(data.input[i].f_Q.Q_datas, 2).ToString();
                }
                // The thumb is centred on its band point, and the vertical coordinate is shifted
                // down by half the canvas height. A Y of -40 with a 20-high thumb on a 300-high
                // canvas puts the thumb top at -40 - 10 + 150 = 100. Left is the X coordinate
                // minus half the thumb width.
                Canvas.SetTop(inputtd.thumbs[i], inputtd.eq_math.EQ_duan_list[i].EQduan_Boost - (inputtd.thumbs[i].Height / 2.0) + (inputtd.eq_math.canvas_ActualHeight / 2.0));
                Canvas.SetLeft(inputtd.thumbs[i], inputtd.eq_math.EQ_duan_list[i].EQduan_Hz - (inputtd.thumbs[i].Width / 2.0));
            }

            // Curves are rebuilt only after all ten bands are set, in this order: types, both
            // ten-band polylines, the single-band line for band 0, the combined polyline refresh
            // and then the band-0 refresh.
            inputtd.Init_Type();
            inputtd.eq_math.setPloyLine2(10);
            inputtd.eq_math.setPloyLine(10);
            inputtd.eq_math.setPloyLine_one2(0);
            inputtd.eq_math.ChangePolyline();
            inputtd.eq_math.ChangePloy_one(0);
            // The shared input copy buffer is replaced only while its bypass byte reads 110. Once
            // it holds data with another value there, later messages leave it unchanged.
            if (QuanJu.inEQ_Copydata.f_CH_bypass.bypass_datas == (byte)110)
            {
                QuanJu.inEQ_Copydata = data;
            }
            // Bypass drawing is applied on all ten bands after the curves are rebuilt.
            if (inputtd.tongdaoBypass.IsChecked == true)
            {
                inputtd.eq_math.CH_bypass_ON(10);
            }
            else
            {
                inputtd.eq_math.CH_bypass_OFF(10);
            }
            inputtd.senddata_flag = (byte)0;
        }

        /// <summary>
        /// Stores an input EQ message into QuanJu.All_eq_math_input[ch] without touching any page.
        /// The ch index is used directly on that collection.
        /// </summary>
        public static void page_Input_eq(Struct_test.input_filter_data data, int ch)         //模式保存显示数据
        {
            QuanJu.All_eq_math_input[ch].CH_bypass = (data.f_CH_bypass.bypass_datas == 1);
            // Both limits are 10, so the last-band branch and the earlier-band branch read the
            // same index. Band 9 reads input[9] and bands 0 to 8 read input[i].
            int total_int = 10;
            int in_total_int = 10;
            for (int i = 0; i < total_int; i++)
            {
                if (i == (total_int - 1))
                {
                    {
                        QuanJu.All_eq_math_input[ch].EQ_duan_list[i].EQduan_Boost_value = data.input[in_total_int - 1].f_boost.boost_datas;
                        // The frequency is truncated by the int cast, not rounded, so 999.9 Hz is
                        // stored as 999.
                        QuanJu.All_eq_math_input[ch].EQ_duan_list[i].EQduan_Hz_value = (int)data.input[in_total_int - 1].f_freq.freq_datas;
                        QuanJu.All_eq_math_input[ch].EQ_duan_list[i].EQduan_Q = Math.Round(data.input[in_total_int - 1].f_Q.Q_datas, 2);
                        // A negative type marks the band as bypassed and encodes type n as -(n+1).
                        // So -1 gives type 0 and -3 gives type 2, both with bypass set;
                        // non-negative types are stored as sent with bypass cleared.
                        if (data.input[in_total_int - 1].f_Type.type_datas < 0)
                        {
                            QuanJu.All_eq_math_input[ch].EQ_duan_list[i].EQduan_type = data.input[in_total_int - 1].f_Type.type_datas * (-1) - 1;
                            QuanJu.All_eq_math_input[ch].EQ_duan_list[i].bypass = true;
                        }
                        else
                        {
                            QuanJu.All_eq_math_input[ch].EQ_duan_list[i].EQduan_type = data.input[in_total_int - 1].f_Type.type_datas;
                            QuanJu.All_eq_math_input[ch].EQ_duan_list[i].bypass = false;
                        }
                    }
                }
                else if (i < (in_total_int - 1))
                {
                    {
                        // Bands 0 to 8 use the same decoding as the last band: boost as sent,
                        // frequency truncated, Q rounded to two decimals.
                        QuanJu.All_eq_math_input[ch].EQ_duan_list[i].EQduan_Boost_value = data.input[i].f_boost.boost_datas;
                        QuanJu.All_eq_math_input[ch].EQ_duan_list[i].EQduan_Hz_value = (int)data.input[i].f_freq.freq_datas;
                        QuanJu.All_eq_math_input[ch].EQ_duan_list[i].EQduan_Q = Math.Round(data.input[i].f_Q.Q_datas, 2);
                        if (data.input[i].f_Type.type_datas < 0)
                        {
                            QuanJu.All_eq_math_input[ch].EQ_duan_list[i].EQduan_type = data.input[i].f_Type.type_datas * (-1) - 1;
                            QuanJu.All_eq_math_input[ch].EQ_duan_list[i].bypass = true;
                        }
                        else
                        {
                            QuanJu.All_eq_math_input[ch].EQ_duan_list[i].EQduan_type = data.input[i].f_Type.type_datas;
                            QuanJu.All_eq_math_input[ch].EQ_duan_list[i].bypass = false;
                        }
                    }
                }
            }
        }

		/// <summary>
        /// 保存读取输出
        /// </summary>
        /// <param name="data"></param>
        /// <param name="ch"></param>
        public static void page_Output_eq(Struct_test.input_filter_data data, int ch)
        {
            // This is the output counterpart of page_Input_eq. The band decoding is the same, the
            // target is QuanJu.All_eq_math_output[ch], and CH_bypass is set when the channel byte
            // is 1.
            QuanJu.All_eq_math_output[ch].CH_bypass = (data.f_CH_bypass.bypass_datas == 1);
            int total_int = 10;
            int in_total_int = 10;
            for (int i = 0; i < total_int; i++)
            {
                if (i == (total_int - 1))
                {
                    {
                        QuanJu.All_eq_math_output[ch].EQ_duan_list[i].EQduan_Boost_value = data.input[in_total_int - 1].f_boost.boost_datas;
                        QuanJu.All_eq_math_output[ch].EQ_duan_list[i].EQduan_Hz_value = (int)data.input[in_total_int - 1].f_freq.freq_datas;
                        QuanJu.All_eq_math_output[ch].EQ_duan_list[i].EQduan_Q = Math.Round(data.input[in_total_int - 1].f_Q.Q_datas, 2);
                        // A type of -2 decodes to type 1 with bypass on. Non-negative types are
                        // stored as sent with bypass off.
                        if (data.input[in_total_int - 1].f_Type.type_datas < 0)
                        {
                            QuanJu.All_eq_math_output[ch].EQ_duan_list[i].EQduan_type = data.input[in_total_int - 1].f_Type.type_datas * (-1) - 1;
                            QuanJu.All_eq_math_output[ch].EQ_duan_list[i].bypass = true;
                        }
                        else
                        {
                            QuanJu.All_eq_math_output[ch].EQ_duan_list[i].EQduan_type = data.input[in_total_int - 1].f_Type.type_datas;
                            QuanJu.All_eq_math_output[ch].EQ_duan_list[i].bypass = false;
                        }
                    }
                }
                else if (i < (in_total_int - 1))
                {
                    {
                        QuanJu.All_eq_math_output[ch].EQ_duan_list[i].EQduan_Boost_value = data.input[i].f_boost.boost_datas;
                        QuanJu.All_eq_math_output[ch].EQ_duan_list[i].EQduan_Hz_value = (int)data.input[i].f_freq.freq_datas;
                        QuanJu.All_eq_math_output[ch].EQ_duan_list[i].EQduan_Q = Math.Round(data.input[i].f_Q.Q_datas, 2);
                        if (data.input[i].f_Type.type_datas < 0)
                        {
                            QuanJu.All_eq_math_output[ch].EQ_duan_list[i].EQduan_type = data.input[i].f_Type.type_datas * (-1) - 1;
                            QuanJu.All_eq_math_output[ch].EQ_duan_list[i].bypass = true;
                        }
                        else
                        {
                            QuanJu.All_eq_math_output[ch].EQ_duan_list[i].EQduan_type = data.input[i].f_Type.type_datas;
                            QuanJu.All_eq_math_output[ch].EQ_duan_list[i].bypass = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 读取输出2，3路EQ
        /// </summary>
        /// <param name="data"></param>
        /// <param name="ch"></param>
        public static void Output23_eq(Struct_test.input_filter_data data, byte ch)
        {
            // Targets the eight pages of outputWindow_YW, which are input-style pages. The old
            // one-to-two layout drops the message first.
            if (Uesr.IsOld1to2())
            {
                return;
            }

            Page.Page_Input_Tongdao_one inputtd = null;
            switch (ch)
            {
                default:
                    return;
                case 0:
                    inputtd = QuanJu.outputWindow_YW.input_tongdao1;
                    break;
                case 1:
                    inputtd = QuanJu.outputWindow_YW.input_tongdao2;
                    break;
                case 2:
                    inputtd = QuanJu.outputWindow_YW.input_tongdao3;
                    break;
                case 3:
                    inputtd = QuanJu.outputWindow_YW.input_tongdao4;
                    break;
                case 4:
                    inputtd = QuanJu.outputWindow_YW.input_tongdao5;
                    break;
                case 5:
                    inputtd = QuanJu.outputWindow_YW.input_tongdao6;
                    break;
                case 6:
                    inputtd = QuanJu.outputWindow_YW.input_tongdao7;
                    break;
                case 7:
                    inputtd = QuanJu.outputWindow_YW.input_tongdao8;
                    break;
            }
            // Unlike Input_eq, no senddata_flag bracket and no stored EQ model update surround
            // these control changes.
            inputtd.tongdaoBypass.IsChecked = new bool?(data.f_CH_bypass.bypass_datas == 1);
            if (inputtd.tongdaoBypass.IsChecked == true)
            {
                inputtd.canvas1.IsEnabled = false;
            }
            else
            {
                inputtd.canvas1.IsEnabled = true;
            }
            for (int i = 0; i < 10; i++)
            {
                inputtd.eq_math.EQ_duan_list[i].EQduan_Boost = inputtd.eq_math.dBForY(data.input[i].f_boost.boost_datas);
                inputtd.eq_math.EQ_duan_list[i].EQduan_Hz = inputtd.eq_math.HzForX(data.input[i].f_freq.freq_datas);
                // Q is rounded to two decimals for the model but shown unrounded in the text box.
                // No octave conversion is applied here, whatever QType is.
                inputtd.eq_math.EQ_duan_list[i].EQduan_Q = Math.Round(data.input[i].f_Q.Q_datas, 2);
                inputtd.eq_math.EQ_duan_list[i].EQduan_type = data.input[i].f_Type.type_datas;
                inputtd.eq_math.My_EQs[i].Boost.Text = data.input[i].f_boost.boost_datas.ToString();
                inputtd.eq_math.My_EQs[i].Fre.Text = ((int)Math.Round(data.input[i].f_freq.freq_datas, 0)).ToString();
                inputtd.eq_math.My_EQs[i].Q.Text = data.input[i].f_Q.Q_datas.ToString();
                Canvas.SetTop(inputtd.thumbs[i], inputtd.eq_math.EQ_duan_list[i].EQduan_Boost - (inputtd.thumbs[i].Height / 2.0) + (inputtd.eq_math.canvas_ActualHeight / 2.0));
                Canvas.SetLeft(inputtd.thumbs[i], inputtd.eq_math.EQ_duan_list[i].EQduan_Hz - (inputtd.thumbs[i].Width / 2.0));
            }

            inputtd.Init_Type();
            inputtd.eq_math.setPloyLine2(10);
            inputtd.eq_math.setPloyLine(10);
            inputtd.eq_math.setPloyLine_one2(0);
            inputtd.eq_math.ChangePolyline();
            inputtd.eq_math.ChangePloy_one(0);
            // Writes to the same input copy buffer as Input_eq, under the same check for 110.
            if (QuanJu.inEQ_Copydata.f_CH_bypass.bypass_datas == (byte)110)
            {
                QuanJu.inEQ_Copydata = data;
            }
            if (inputtd.tongdaoBypass.IsChecked == true)
            {
                inputtd.eq_math.CH_bypass_ON(10);
            }
            else
            {
                inputtd.eq_math.CH_bypass_OFF(10);
            }
        }

        /// <summary>
        /// 读取输出EQ
        /// </summary>
        /// <param name="data"></param>
        /// <param name="ch"></param>
        public static void Output_eq(Struct_test.out_filter_data data,byte ch)
        {
            // The old one-to-two layout drops the message before any branch below.
            if (Uesr.IsOld1to2())
            {
                return;
               
            }
            // With mode number 203 the message is kept only when Uesr.IsFlow returns true for "h".
            if (QuanJu.Basic1.ModeNumber == 203 && (!Uesr.IsFlow("h")))
            {
                return;
            }

            // For IsEQ7_NoHL no page is touched. The output copy buffer is filled under the 110
            // check, and the struct is serialised and read back as filter_data_7, reinterpreting
            // the same bytes. The result goes to RD_Active.setCH_EQLND for channel ch.
            if (Uesr.IsEQ7_NoHL())
            {
                if (QuanJu.outEQ_Copydata.f_CH_bypass.bypass_datas == (byte)110)
                {
                    QuanJu.outEQ_Copydata = data;
                }
                Struct_test.filter_data_7 CopyData = (Struct_test.filter_data_7)UDP_tool.BytesToStuct(UDP_tool.StructToBytes(data),typeof(Struct_test.filter_data_7));
                RD_Active.setCH_EQLND(ch, CopyData);
                return;
            }
            // Otherwise an index of 0 to 7 selects one of the out_tongdao pages on outputWindow,
            // and any other index returns.
            Page.Page_Output_Tongdao_one outputtd = null;
            switch (ch)
            {
                default:
                    return;
                case 0:
                    outputtd = QuanJu.outputWindow.out_tongdao1;
                    break;
                case 1:
                    outputtd = QuanJu.outputWindow.out_tongdao2;
                    break;
                case 2:
                    outputtd = QuanJu.outputWindow.out_tongdao3;
                    break;
                case 3:
                    outputtd = QuanJu.outputWindow.out_tongdao4;
                    break;
                case 4:
                    outputtd = QuanJu.outputWindow.out_tongdao5;
                    break;
                case 5:
                    outputtd = QuanJu.outputWindow.out_tongdao6;
                    break;
                case 6:
                    outputtd = QuanJu.outputWindow.out_tongdao7;
                    break;
                case 7:
                    outputtd = QuanJu.outputWindow.out_tongdao8;
                    break;
            }

            outputtd.H.tongdaoBypass.IsChecked = new bool?(data.f_CH_bypass.bypass_datas == 1);
            if (outputtd.H.tongdaoBypass.IsChecked == true)
            {
                outputtd.canvas1.IsEnabled = false;
            }
            else
            {
                outputtd.canvas1.IsEnabled = true;
            }
            // Seven bands are read from data.output, and every curve and bypass call below is
            // passed 7 to match.
            for (int i = 0; i < 7; i++)
            {
                outputtd.EqMath_H.EQ_duan_list[i].EQduan_Boost = outputtd.EqMath_H.dBForY(data.output[i].f_boost.boost_datas);
                outputtd.EqMath_H.EQ_duan_list[i].EQduan_Hz = outputtd.EqMath_H.HzForX(data.output[i].f_freq.freq_datas);
                outputtd.EqMath_H.EQ_duan_list[i].EQduan_Q = Math.Round(data.output[i].f_Q.Q_datas, 2);
                outputtd.EqMath_H.EQ_duan_list[i].EQduan_type = data.output[i].f_Type.type_datas;
                outputtd.EqMath_H.My_EQs[i].Boost.Text = data.output[i].f_boost.boost_datas.ToString();
                outputtd.EqMath_H.My_EQs[i].Fre.Text = ((int)Math.Round(data.output[i].f_freq.freq_datas, 0)).ToString();
                outputtd.EqMath_H.My_EQs[i].Q.Text = data.output[i].f_Q.Q_datas.ToString();
                Canvas.SetTop(outputtd.thumbs_H[i], outputtd.EqMath_H.EQ_duan_list[i].EQduan_Boost - (outputtd.thumbs_H[i].Height / 2.0) + (outputtd.EqMath_H.canvas_ActualHeight / 2.0));
                Canvas.SetLeft(outputtd.thumbs_H[i], outputtd.EqMath_H.EQ_duan_list[i].EQduan_Hz - (outputtd.thumbs_H[i].Width / 2.0));
            }
            outputtd.Init_TypeH();
            outputtd.EqMath_H.setPloyLine2(7);
            outputtd.EqMath_H.setPloyLine(7);
            outputtd.EqMath_H.setPloyLine_one2(0);
            outputtd.EqMath_H.ChangePolyline();
            outputtd.EqMath_H.ChangePloy_one(0);
            // Uses outEQ_Copydata, the output copy buffer, under the same 110 check as the input
            // buffer.
            if (QuanJu.outEQ_Copydata.f_CH_bypass.bypass_datas == (byte)110)
            {
                QuanJu.outEQ_Copydata = data;
            }
            if (outputtd.H.tongdaoBypass.IsChecked == true)
            {
                outputtd.EqMath_H.CH_bypass_ON(7);
            }
            else
            {
                outputtd.EqMath_H.CH_bypass_OFF(7);
            }
        }

        /// <summary>
        /// 读取输出10段EQ
        /// </summary>
        /// <param name="data"></param>
        /// <param name="ch"></param>
        public static void Output10_eq(Struct_test.input_filter_data data, byte ch)
        {
            // The stored output model and the EQ enablement are updated before the layout check
            // and the page lookup. On the old one-to-two layout, and for indexes outside 0 to 7,
            // they still change while no page is touched.
            page_Output_eq(data, ch);
            Clipboard.getCHOutput(ch).EQdata.setIsEnabled(data.f_CH_bypass.bypass_datas == 0);
            if(Uesr.IsOld1to2())
            {
                return;
            }
            Page.Page_Output_Tongdao_one_10 outputtd = null;
            // An index of 0 to 7 picks a page on outputWindow10; other indexes return after the
            // model update above.
            switch (ch)
            {
                default:
                    return;
                case 0:
                    outputtd = QuanJu.outputWindow10.out_tongdao1;
                    break;
                case 1:
                    outputtd = QuanJu.outputWindow10.out_tongdao2;
                    break;
                case 2:
                    outputtd = QuanJu.outputWindow10.out_tongdao3;
                    break;
                case 3:
                    outputtd = QuanJu.outputWindow10.out_tongdao4;
                    break;
                case 4:
                    outputtd = QuanJu.outputWindow10.out_tongdao5;
                    break;
                case 5:
                    outputtd = QuanJu.outputWindow10.out_tongdao6;
                    break;
                case 6:
                    outputtd = QuanJu.outputWindow10.out_tongdao7;
                    break;
                case 7:
                    outputtd = QuanJu.outputWindow10.out_tongdao8;
                    break;
            }
            outputtd.H.tongdaoBypass.IsChecked = new bool?(data.f_CH_bypass.bypass_datas == 1);
            if (outputtd.H.tongdaoBypass.IsChecked == true)
            {
                outputtd.canvas1.IsEnabled = false;
            }
            else
            {
                outputtd.canvas1.IsEnabled = true;
            }
            // senddata_flag is raised after the bypass controls are set and stays at 1 until the
            // last statement.
            outputtd.senddata_flag = (byte)1;
            for (int i = 0; i < 10; i++)
            {
                outputtd.EqMath_H.EQ_duan_list[i].EQduan_Boost = outputtd.EqMath_H.dBForY(data.input[i].f_boost.boost_datas);
                outputtd.EqMath_H.EQ_duan_list[i].EQduan_Hz = outputtd.EqMath_H.HzForX(data.input[i].f_freq.freq_datas);
                outputtd.EqMath_H.EQ_duan_list[i].EQduan_Q = data.input[i].f_Q.Q_datas;
                outputtd.EqMath_H.EQ_duan_list[i].EQduan_type = data.input[i].f_Type.type_datas;
                outputtd.EqMath_H.My_EQs[i].Boost.Text = data.input[i].f_boost.boost_datas.ToString();
                outputtd.EqMath_H.My_EQs[i].Fre.Text = ((int)Math.Round(data.input[i].f_freq.freq_datas, 0)).ToString();
                // With QType 1, Q is shown in octaves using the same conversion as Input_eq, so a
                // Q of √2 is shown as 1.
                if (QuanJu.Basic1.QType == 1)
                {
                    double Qfac = data.input[i].f_Q.Q_datas;
                    double Qvalue = Math.Pow(data.input[i].f_Q.Q_datas, 2);
                    Qfac = (float)((2 * Qvalue + 1 + Math.Sqrt(4 * Qvalue + 1)) / (2 * Qvalue));
                    Qfac = Math.Log(Qfac, 2);
                    outputtd.EqMath_H.My_EQs[i].Q.Text = Math.Round(Qfac, 2).ToString();
                }
                else
                {
                    outputtd.EqMath_H.My_EQs[i].Q.Text = Math.Round(data.input[i].f_Q.Q_datas, 2).ToString();
                }
                Canvas.SetTop(outputtd.thumbs_H[i], outputtd.EqMath_H.EQ_duan_list[i].EQduan_Boost - (outputtd.thumbs_H[i].Height / 2.0) + (outputtd.EqMath_H.canvas_ActualHeight / 2.0));
                Canvas.SetLeft(outputtd.thumbs_H[i], outputtd.EqMath_H.EQ_duan_list[i].EQduan_Hz - (outputtd.thumbs_H[i].Width / 2.0));
            }
            outputtd.Init_TypeH();
            outputtd.EqMath_H.setPloyLine2(10);
            outputtd.EqMath_H.setPloyLine(10);
            outputtd.EqMath_H.setPloyLine_one2(0);
            outputtd.EqMath_H.ChangePolyline();
            outputtd.EqMath_H.ChangePloy_one(0);
            if (QuanJu.inEQ_Copydata.f_CH_bypass.bypass_datas == (byte)110)
            {
                QuanJu.inEQ_Copydata = data;
            }
            // Bypass drawing is applied to ten bands, matching the ten-band curves rebuilt above.
            if (outputtd.H.tongdaoBypass.IsChecked == true)
            {
                outputtd.EqMath_H.CH_bypass_ON(10);
            }
            else
            {
                outputtd.EqMath_H.CH_bypass_OFF(10);
            }
            outputtd.senddata_flag = (byte)0;
        }
        /// <summary>
        /// Sets the FIR bypass on input channels CH1 to CH8 for indexes 0 to 7; other values change
        /// nothing.
        /// </summary>
        public static void setFIR_Bypass(bool data, byte ch)
        {
            switch (ch)
            {
                default:
                    break;
                case 0:
                    QuanJu.CH1.fir_Bypass = data;
                    break;
                case 1:
                    QuanJu.CH2.fir_Bypass = data;
                    break;
                case 2:
                    QuanJu.CH3.fir_Bypass = data;
                    break;
                case 3:
                    QuanJu.CH4.fir_Bypass = data;
                    break;
                case 4:
                    QuanJu.CH5.fir_Bypass = data;
                    break;
                case 5:
                    QuanJu.CH6.fir_Bypass = data;
                    break;
                case 6:
                    QuanJu.CH7.fir_Bypass = data;
                    break;
                case 7:
                    QuanJu.CH8.fir_Bypass = data;
                    break;
            }
        }

        /// <summary>
        /// 设置DEQ
        /// </summary>
        /// <param name="sdpf">消调</param>
        /// <param name="ch">通道号</param>
        public static void setDEQ(Struct_test.Dynamics_Processors_filter_compressor sdpf,int ch)
        {
            // An index of 0 to 7 picks CH1_DEQ to CH8_DEQ. Any other index returns before anything
            // is written.
            DEQ_CH DEQC = null;

            switch(ch)
            {
                default:
                    return;
                case 0:
                    DEQC = QuanJu.CH1_DEQ;
                    break;
                case 1:
                    DEQC = QuanJu.CH2_DEQ;
                    break;
                case 2:
                    DEQC = QuanJu.CH3_DEQ;
                    break;
                case 3:
                    DEQC = QuanJu.CH4_DEQ;
                    break;
                case 4:
                    DEQC = QuanJu.CH5_DEQ;
                    break;
                case 5:
                    DEQC = QuanJu.CH6_DEQ;
                    break;
                case 6:
                    DEQC = QuanJu.CH7_DEQ;
                    break;
                case 7:
                    DEQC = QuanJu.CH8_DEQ;
                    break;
            }
            // YN's current value is saved first. YN is held false while the DEQ fields are
            // written, and the saved value is restored as the last write to the DEQ object.
            bool isRun = DEQC.YN;
            DEQC.YN = false;
            DEQC.AttackTime = sdpf.filter_Attack.filter_Attacks;
            DEQC.HoldTime = sdpf.filter_hold.filter_hold;
            DEQC.ReleaseTime = sdpf.filter_Release.filter_Release;
            DEQC.Knee = sdpf.filter_Knee.filter_Knee;
            // The threshold is the second of the three curve points, the same value used as p2
            // below.
            DEQC.Threshold = sdpf.filter_Point.filter_Point[1];
            //P1
            float p1Value = sdpf.filter_Point.filter_Point[0];
            //P2
            float p2Value = sdpf.filter_Point.filter_Point[1];
            //P3
            float p3Value = sdpf.filter_Point.filter_Point[2];
            // The expander ratio compares point 2's height above -135 with the gap between points
            // 1 and 2. With p1 = -100 and p2 = -40 it is (-40 + 135) / (-40 + 100) = 95 / 60,
            // rounded to 1.58. When the points are equal, 100 is stored instead of dividing by
            // zero.
            if (p2Value != p1Value)
            {
                DEQC.Expander = Math.Round((p2Value + 135) / (p2Value - p1Value), 2);
            }
            else
            {
                DEQC.Expander = 100;
            }
            // Point 3 is capped at 21 before the compressor ratio is taken, so values above 21 act
            // as 21.
            if (p3Value > 21)
            {
                p3Value = 21;
            }
            // The compressor ratio is (21 - p2) / (p3 - p2). With p2 = -40 and p3 = -10 this is 61
            // / 30, rounded to 2.03. Because of the cap, p2 = 21 with p3 = 30 counts as equal
            // points and stores 100.
            if (p2Value != p3Value)
            {
                DEQC.compressor = Math.Round((21 - p2Value) / (p3Value - p2Value), 2);
            }
            else
            {
                DEQC.compressor = 100;
            }            
            DEQC.isByPass = (sdpf.filter_bypass.bypass_datas == 1);
            DEQC.YN = isRun;
            // The DEQ copy buffer takes this data only while its knee byte reads 120.
            if (QuanJu.DEQ_Copydata.filter_Knee.filter_Knee == (byte)120)
            {
                QuanJu.DEQ_Copydata = sdpf;
            }
        }


        /// <summary>
        /// Writes output DEQ settings for channel ch: three frequencies, a bypass flag, and for
        /// each of four bands the attack, hold, release, knee and four curve points.
        /// </summary>
        public static void setDEQ(SynDEQ_Data deqData,int ch)
        {
            // A null Attack_Times array stops the method before any write. The other arrays are
            // read up to index 3 (Frequencys up to index 2) with no length test, so they need at
            // least that many entries.
            if(deqData.Attack_Times == null)
            {
                return;
            }
            DEQ_Out xvdaos = Clipboard.getCHOutput(ch).DEQData;
            xvdaos.LowHz = deqData.Frequencys[0];
            xvdaos.MidHz = deqData.Frequencys[1];
            xvdaos.HighHz = deqData.Frequencys[2];
            // ByPass is true when the byte is 0.
            xvdaos.ByPass = (deqData.bypass == (byte)0);

            // Each array is indexed by band: entry 0 goes to DEQ_Band1, and so on up to entry 3
            // for DEQ_Band4.
            xvdaos.DEQ_Band1.AttackTime = deqData.Attack_Times[0];
            xvdaos.DEQ_Band2.AttackTime = deqData.Attack_Times[1];
            xvdaos.DEQ_Band3.AttackTime = deqData.Attack_Times[2];
            xvdaos.DEQ_Band4.AttackTime = deqData.Attack_Times[3];

            xvdaos.DEQ_Band1.HoldTime = deqData.Hold_Times[0];
            xvdaos.DEQ_Band2.HoldTime = deqData.Hold_Times[1];
            xvdaos.DEQ_Band3.HoldTime = deqData.Hold_Times[2];
            xvdaos.DEQ_Band4.HoldTime = deqData.Hold_Times[3];

            xvdaos.DEQ_Band1.ReleaseTime = deqData.Release_Times[0];
            xvdaos.DEQ_Band2.ReleaseTime = deqData.Release_Times[1];
            xvdaos.DEQ_Band3.ReleaseTime = deqData.Release_Times[2];
            xvdaos.DEQ_Band4.ReleaseTime = deqData.Release_Times[3];

            xvdaos.DEQ_Band1.Knee = deqData.Knees[0];
            xvdaos.DEQ_Band2.Knee = deqData.Knees[1];
            xvdaos.DEQ_Band3.Knee = deqData.Knees[2];
            xvdaos.DEQ_Band4.Knee = deqData.Knees[3];

            //band1
            xvdaos.DEQ_Band1.P1Value = deqData.BandPoints[0].Points[0];
            xvdaos.DEQ_Band1.P2Value = deqData.BandPoints[0].Points[1];
            xvdaos.DEQ_Band1.P3Value = deqData.BandPoints[0].Points[2];
            xvdaos.DEQ_Band1.P4Value = deqData.BandPoints[0].Points[3];

            //band2
            xvdaos.DEQ_Band2.P1Value = deqData.BandPoints[1].Points[0];
            xvdaos.DEQ_Band2.P2Value = deqData.BandPoints[1].Points[1];
            xvdaos.DEQ_Band2.P3Value = deqData.BandPoints[1].Points[2];
            xvdaos.DEQ_Band2.P4Value = deqData.BandPoints[1].Points[3];

            //band3
            xvdaos.DEQ_Band3.P1Value = deqData.BandPoints[2].Points[0];
            xvdaos.DEQ_Band3.P2Value = deqData.BandPoints[2].Points[1];
            xvdaos.DEQ_Band3.P3Value = deqData.BandPoints[2].Points[2];
            xvdaos.DEQ_Band3.P4Value = deqData.BandPoints[2].Points[3];

            //band4
            xvdaos.DEQ_Band4.P1Value = deqData.BandPoints[3].Points[0];
            xvdaos.DEQ_Band4.P2Value = deqData.BandPoints[3].Points[1];
            xvdaos.DEQ_Band4.P3Value = deqData.BandPoints[3].Points[2];
            xvdaos.DEQ_Band4.P4Value = deqData.BandPoints[3].Points[3];
        }

        /// <summary>
        /// In this single-band form only the bypass flag and DEQ_Band1's knee and four points are
        /// written. Bands 2 to 4 and the frequencies keep their earlier values.
        /// </summary>
        public static void setDEQ(SynDEQ_Data1701 deqData, int ch)
        {
            DEQ_Out xvdaos = Clipboard.getCHOutput(ch).DEQData;
            xvdaos.ByPass = (deqData.bypass == (byte)0);
            xvdaos.DEQ_Band1.Knee = deqData.Knee;
            //band1
            xvdaos.DEQ_Band1.P1Value = deqData.Points[0];
            xvdaos.DEQ_Band1.P2Value = deqData.Points[1];
            xvdaos.DEQ_Band1.P3Value = deqData.Points[2];
            xvdaos.DEQ_Band1.P4Value = deqData.Points[3];
        }

        /// <summary>
        /// 设置同步
        /// </summary>
        /// <param name="body"></param>
        /// <param name="modeNum"></param>
        public static void setSync(byte[] body, short modeNum)
        {
            // Null bodies and bodies shorter than 100 bytes are ignored before any state changes,
            // including the RS485 call below.
            if (body == null || body.Length < 100)
            {
                return;
            }
            // When RS485 is not in use, UDP.sendSync_1 is called before the body is parsed.
            if (!UDP.Rs485.isUse)
            {
                UDP.sendSync_1();
            }
            // Writes the body length and the size of SynData_Flow_R4 to the console, next to each
            // other, so they can be compared.
            Console.WriteLine(body.Length + " 同步数据 " + System.Runtime.InteropServices.Marshal.SizeOf(typeof(SynData_Flow_R4)));

            // The scenario name is reset to "---" on every sync. setSave_Recall sets it again when
            // a 34-byte name message with mode 4 arrives.
            QuanJu.Basic1.ScenarioModeName = "---";
            // Each parser in this chain returns true when it has taken the body. The first one
            // that does ends the chain and sets modeNum to 0, so the switch below is chosen by 0
            // rather than by the caller's mode number.
            if (RD_Active.setSynData_Flow_s(body))
            {
                modeNum = 0;
            }
            else if (RD_Active.setSynData_Active(body))
            {
                modeNum = 0;
            }
            else if (RD_Active.setSynData_Flow_n(body))
            {
                modeNum = 0;
            }
            else if (RD_CS.setSynData_DA8300(body))
            {
                modeNum = 0;
            }
            else if (RD_Active.setSynData_DP_1(body))
            {
                modeNum = 0;
            }

            // Bodies are routed by modeNum and then by struct size; a mode number with no case
            // here skips parsing but still reaches the common steps after the switch.
            switch (modeNum)
            {
                case (short)E_MODEL.T1To1:
                case (short)E_MODEL.TM800:
                    {
                        // One-to-one and TM800 modes try the 102 family first and then the
                        // whole-device family. Both match on exact struct size, so a body that
                        // fits neither changes nothing in these two calls.
                        set102Syn(body);
                        setWholeSyn(body);
                        break;
                    }
                case (short)E_MODEL.T430:
                    {
                        // T430 tries the 400_100 struct first and then the hs13 struct, by exact
                        // size. After that, RD_Q12D.setSync_Q12D, RD_Active.setSynData_AT1800D and
                        // setWholeSyn run whether or not either struct matched.
                        int B103_len = System.Runtime.InteropServices.Marshal.SizeOf(typeof(Struct_test.Syncdata_400_100));
                        if (B103_len == body.Length)
                        {
                            Struct_test.Syncdata_400_100 SYD103 = (Struct_test.Syncdata_400_100)UDP_tool.BytesToStuct(body, typeof(Struct_test.Syncdata_400_100));
                            RD_Q12D.setSync_400_100(SYD103);
                        }
                        else
                        {
                            int CS_len = System.Runtime.InteropServices.Marshal.SizeOf(typeof(Struct_test.Synchronous_data_hs13));
                            if (CS_len == body.Length)
                            {
                                Struct_test.Synchronous_data_hs13 CS_data = (Struct_test.Synchronous_data_hs13)UDP_tool.BytesToStuct(body, typeof(Struct_test.Synchronous_data_hs13));
                                RD_13.setSync(CS_data);
                            }
                        }
                        RD_Q12D.setSync_Q12D(body);
                        RD_Active.setSynData_AT1800D(body);
                        setWholeSyn(body);
                        break;
                    }
                // Modes 104, 204 and 404 go straight to setWholeSyn, with no other parser tried.
                case 104:
                    {
                        setWholeSyn(body);
                        break;
                    }
                case (short)E_MODEL.X44:
                    {
                        // X44 tries two RD_Active parsers, then the DK, ADK and M_One structs by
                        // size, and falls back to setWholeSyn only when none of them fit.
                        if (RD_Active.setSynData_LT110C_A(body) || RD_Active.setSynData_FDBLC(body))
                        {
                            break;
                        }
                        int xc44_len = System.Runtime.InteropServices.Marshal.SizeOf(typeof(SynData_DK));
                        if (xc44_len == body.Length)
                        {
                            SynData_DK sdata_dk = (SynData_DK)UDP_tool.BytesToStuct(body, typeof(SynData_DK));
                            RD_DK.setSync(sdata_dk);
                            break;
                        }
                        int adk_len = System.Runtime.InteropServices.Marshal.SizeOf(typeof(SynData_ADK));
                        if (adk_len == body.Length)
                        {
                            SynData_ADK s_adk = (SynData_ADK)UDP_tool.BytesToStuct(body, typeof(SynData_ADK));
                            RD_DK.setADKSynData(s_adk);
                            break;
                        }
                        int hs_len = System.Runtime.InteropServices.Marshal.SizeOf(typeof(Syncdata_M_One));
                        if (hs_len == body.Length)
                        {
                            Syncdata_M_One synH = (Syncdata_M_One)UDP_tool.BytesToStuct(body, typeof(Syncdata_M_One));
                            RD_HS.setSync_M_One(synH);
                            break;
                        }
                        setWholeSyn(body);
                        break;
                    }
                case (short)E_MODEL.T44:
                    {
                        // T44 tries three struct sizes in turn. A body that matches none is
                        // dropped, with no fallback to setWholeSyn.
                        int len = System.Runtime.InteropServices.Marshal.SizeOf(typeof(Struct_test.Syncdata_44));
                        if (len == body.Length)
                        {
                            Struct_test.Syncdata_44 syd = (Struct_test.Syncdata_44)UDP_tool.BytesToStuct(body, typeof(Struct_test.Syncdata_44));
                            RD_44.setSync(syd);
                            break;
                        }

                        int len_9 = System.Runtime.InteropServices.Marshal.SizeOf(typeof(Struct_test.Syncdata_YW23));
                        if (len_9 == body.Length)
                        {
                            Struct_test.Syncdata_YW23 yw_9 = (Struct_test.Syncdata_YW23)UDP_tool.BytesToStuct(body, typeof(Struct_test.Syncdata_YW23));
                            RD_YW23.setSync(yw_9);
                            break;
                        }

                        int len_new = System.Runtime.InteropServices.Marshal.SizeOf(typeof(Struct_test.YW_Syn23));
                        if (len_new == body.Length)
                        {
                            Struct_test.YW_Syn23 yw_new = (Struct_test.YW_Syn23)UDP_tool.BytesToStuct(body, typeof(Struct_test.YW_Syn23));
                            RD_YW23.setSync_new(yw_new);
                            break;
                        }
                        break;
                    }
                case 204:
                    {
                        setWholeSyn(body);
                        break;
                    }
                case 206:
                    {
                        // Modes 206 and 302 hand the raw body to their own parser, with no size
                        // check at this level.
                        RD_Active.setSynData_LND118(body);
                        break;
                    }
                case 302:
                    {
                        RD_Active.setSynData_Q12F(body);
                        break;
                    }
                case 404:
                    {
                        setWholeSyn(body);
                        break;
                    }
            }

            //----------------------绑定---------------------
            if (QuanJu.Initial_Sync == null)
            {
                // Initial_Sync and Last_Sync are each set only while null, so the first sync body
                // stays in them. When both are null at the same call, they receive the same array.
                QuanJu.Initial_Sync = body;
            }
            if (QuanJu.Last_Sync == null)
            {
                QuanJu.Last_Sync = body;
            }

            // setCopyData sets UDP_tool.isReceiveSyn, so while that flag stays true later syncs no
            // longer replace BsTongbu.
            if (!UDP_tool.isReceiveSyn)
            {
                setCopyData(body);
            }
            // IsRD_SynData is set even when no branch above matched the body.
            QuanJu.IsRD_SynData = true;
            //切换设备
            QuanJu.Basic1.IsRefresh = !(QuanJu.Basic1.IsRefresh);
        }

        /// <summary>
        /// 设置7种整机模式同步
        /// </summary>
        /// <param name="body"></param>
        private static void setWholeSyn(byte[] body)
        {
            // Tries struct layouts one at a time, each identified only by Marshal.SizeOf equal to
            // body.Length, and hands the body to the first match. If two structs share a size, the
            // earlier test wins. A body that matches none leaves everything unchanged.
            int len_44 = System.Runtime.InteropServices.Marshal.SizeOf(typeof(Struct_test.Syncdata_44));
            if (len_44 == body.Length)//T44
            {
                Struct_test.Syncdata_44 syd = (Struct_test.Syncdata_44)UDP_tool.BytesToStuct(body, typeof(Struct_test.Syncdata_44));
                RD_44.setSync(syd);
                return;
            }
            int len_114 = System.Runtime.InteropServices.Marshal.SizeOf(typeof(Syncdata_44_114));
            if (len_114 == body.Length)
            {
                Syncdata_44_114 syd = (Syncdata_44_114)UDP_tool.BytesToStuct(body, typeof(Syncdata_44_114));
                RD_44_IAG.setSync_114(syd);
                return;
            }
            int len_IAG = System.Runtime.InteropServices.Marshal.SizeOf(typeof(Struct_test.Syncdata_44_IAG));
            if (len_IAG == body.Length)
            {
                Struct_test.Syncdata_44_IAG syd = (Struct_test.Syncdata_44_IAG)UDP_tool.BytesToStuct(body, typeof(Struct_test.Syncdata_44_IAG));
                RD_44_IAG.setSync_IAG(syd);
                return;
            }
            int len_115 = System.Runtime.InteropServices.Marshal.SizeOf(typeof(Syncdata_44_115));
            if (len_115 == body.Length)
            {
                Syncdata_44_115 syd = (Syncdata_44_115)UDP_tool.BytesToStuct(body, typeof(Syncdata_44_115));
                // Syncdata_44_115 goes to an overload of RD_44_IAG.setSync_IAG rather than to a
                // method named for 115.
                RD_44_IAG.setSync_IAG(syd);
                return;
            }
            int len_116 = System.Runtime.InteropServices.Marshal.SizeOf(typeof(Syncdata_44_116));
            if (len_116 == body.Length)
            {
                Syncdata_44_116 syd = (Syncdata_44_116)UDP_tool.BytesToStuct(body, typeof(Syncdata_44_116));
                RD_44_IAG.setSync_116(syd);
                return;
            }
            int len_Ixratra = System.Runtime.InteropServices.Marshal.SizeOf(typeof(Syncdata_Ixratra));
            if (len_Ixratra == body.Length)
            {
                Syncdata_Ixratra syd = (Syncdata_Ixratra)UDP_tool.BytesToStuct(body, typeof(Syncdata_Ixratra));
                RD_44_IAG.setSync_IXRATRA(syd);
                return;
            }
            int len_117 = System.Runtime.InteropServices.Marshal.SizeOf(typeof(SynData_Ixratra117));
            if (len_117 == body.Length)
            {
                SynData_Ixratra117 syd = (SynData_Ixratra117)UDP_tool.BytesToStuct(body, typeof(SynData_Ixratra117));
                RD_44.setSynData_IXRATRA117(syd);
                return;
            }
            int len_118 = System.Runtime.InteropServices.Marshal.SizeOf(typeof(SynData_Fentetro118));
            if (len_118 == body.Length)
            {
                SynData_Fentetro118 syd = (SynData_Fentetro118)UDP_tool.BytesToStuct(body, typeof(SynData_Fentetro118));
                RD_44.setSynData_Fentetro118(syd);
                return;
            }
            int len_Galvemex = System.Runtime.InteropServices.Marshal.SizeOf(typeof(SynData_GALVEMEX));
            if (len_Galvemex == body.Length)
            {
                SynData_GALVEMEX syd = (SynData_GALVEMEX)UDP_tool.BytesToStuct(body, typeof(SynData_GALVEMEX));
                RD_44.setSynData_GALVEMEX(syd);
                return;
            }
            int len_DA1701 = System.Runtime.InteropServices.Marshal.SizeOf(typeof(SynData_DA1701));
            if (len_DA1701 == body.Length)
            {
                SynData_DA1701 syd = (SynData_DA1701)UDP_tool.BytesToStuct(body, typeof(SynData_DA1701));
                RD_44.setSynData_DA1701(syd);
                return;
            }
            int len_DD = System.Runtime.InteropServices.Marshal.SizeOf(typeof(SynData_DD));
            if (len_DD == body.Length)
            {
                SynData_DD syd = (SynData_DD)UDP_tool.BytesToStuct(body, typeof(SynData_DD));
                RD_44.setSynData_DD(syd);
                return;
            }
            int len_119 = System.Runtime.InteropServices.Marshal.SizeOf(typeof(SynData_Whole119));
            if (len_119 == body.Length)
            {
                SynData_Whole119 syd = (SynData_Whole119)UDP_tool.BytesToStuct(body, typeof(SynData_Whole119));
                RD_44.setSynData_Whole119(syd);
                return;
            }
            int len_0806 = System.Runtime.InteropServices.Marshal.SizeOf(typeof(SynData_Flow_R4));
            if (len_0806 == body.Length)
            {
                SynData_Flow_R4 syd = (SynData_Flow_R4)UDP_tool.BytesToStuct(body, typeof(SynData_Flow_R4));
                RD_44.setSynData_Dalralor4(syd);
            }
        }

        /// <summary>
        /// 设置102模式的同步
        /// </summary>
        /// <param name="body"></param>
        private static void set102Syn(byte[] body)
        {
            // Uses the same size-matching scheme for the 102 family: five layouts in a fixed
            // order, the first match wins, and no match does nothing.
            int len_1To1_2 = System.Runtime.InteropServices.Marshal.SizeOf(typeof(Syncdata_1To1_2));
            if (len_1To1_2 == body.Length)//1_2
            {
                Syncdata_1To1_2 syd = (Syncdata_1To1_2)UDP_tool.BytesToStuct(body, typeof(Syncdata_1To1_2));
                RD_12.setSync_1To1_2(syd);
                return;
            }
            int len_g = System.Runtime.InteropServices.Marshal.SizeOf(typeof(Syncdata_g));
            if (len_g == body.Length)//1_2 g
            {
                Syncdata_g syd = (Syncdata_g)UDP_tool.BytesToStuct(body, typeof(Syncdata_g));
                RD_12.setSync_g(syd);
                return;
            }
            int len_1To1 = System.Runtime.InteropServices.Marshal.SizeOf(typeof(Struct_test.Synchronous_data));
            if (len_1To1 == body.Length)//1.1
            {
                Struct_test.Synchronous_data syd = (Struct_test.Synchronous_data)UDP_tool.BytesToStuct(body, typeof(Struct_test.Synchronous_data));
                RD_12.setSync(syd);
                return;
            }
            int len_1To1_1 = System.Runtime.InteropServices.Marshal.SizeOf(typeof(Struct_test.Synchronous_data1));
            if (len_1To1_1 == body.Length)//1.1
            {
                Struct_test.Synchronous_data1 syd = (Struct_test.Synchronous_data1)UDP_tool.BytesToStuct(body, typeof(Struct_test.Synchronous_data1));
                RD_12.setSync1(syd);
                return;
            }
            int len13 = System.Runtime.InteropServices.Marshal.SizeOf(typeof(Struct_test.Synchronous_data_hs13));
            if (len13 == body.Length)
            {
                Struct_test.Synchronous_data_hs13 syd = (Struct_test.Synchronous_data_hs13)UDP_tool.BytesToStuct(body, typeof(Struct_test.Synchronous_data_hs13));
                RD_13.setSync(syd);
                return;
            }
        }
        /// <summary>
        /// 设置基本数据
        /// </summary>
        /// <param name="body"></param>
        public static void setBasc(byte[] body, short modeNum)
        {
            // Heartbeat parsers that recognise the body return true and end the method. They run
            // in this fixed order before any size test below.
            if (RD_Active.setHeart_Inf(body))
            {
                return;
            }
            if (RD_44.setHeart_Inf117(body))
            {
                return;
            }
            if (RD_44.setHeart_Inf118(body))
            {
                return;
            }
            if (RD_44.setHeart_Inf118Plus(body))
            {
                return;
            }
            if (RD_CS.setHeart_InfDA8300(body))
            {
                return;
            }
            if (RD_Q12D.setHeartInf_Q12F(body))
            {
                return;
            }
            // A body the size of the T44 heartbeat is read as T44 whatever modeNum says.
            int len_44 = System.Runtime.InteropServices.Marshal.SizeOf(typeof(Struct_test.T_V_I_C_F_information_44));
            if (len_44 == body.Length)//T44
            {
                Struct_test.T_V_I_C_F_information_44 basc = (Struct_test.T_V_I_C_F_information_44)UDP_tool.BytesToStuct(body, typeof(Struct_test.T_V_I_C_F_information_44));
                RD_44.setBasc(basc);
            }
            else//T_1_T_2
            {
                // Bodies of other sizes are routed by modeNum. Mode numbers with no case here
                // leave everything unchanged.
                switch (modeNum)
                {
                    default:
                        break;
                    case (short)E_MODEL.T1To1:
                    case (short)E_MODEL.TM800:
                        {
                            // One-to-one and TM800 try four heartbeat layouts by size in this
                            // order and stop at the first match. A body that fits none is ignored.
                            int len_1To1_2 = System.Runtime.InteropServices.Marshal.SizeOf(typeof(Heart_Inf_1To1_2));
                            if (len_1To1_2 == body.Length)
                            {
                                Heart_Inf_1To1_2 bascT_V = (Heart_Inf_1To1_2)UDP_tool.BytesToStuct(body, typeof(Heart_Inf_1To1_2));
                                RD_12.setBasc_T_V(bascT_V);
                                break;
                            }

                            int len_1To1 = System.Runtime.InteropServices.Marshal.SizeOf(typeof(T_V_information_g));
                            if (len_1To1 == body.Length)
                            {
                                T_V_information_g bascT_V = (T_V_information_g)UDP_tool.BytesToStuct(body, typeof(T_V_information_g));
                                RD_12.setBasc_T_V(bascT_V);
                                break;
                            }
                            int len_102 = System.Runtime.InteropServices.Marshal.SizeOf(typeof(Struct_test.T_V_I_C_F_information));
                            if (len_102 == body.Length)
                            {
                                Struct_test.T_V_I_C_F_information basc_g = (Struct_test.T_V_I_C_F_information)UDP_tool.BytesToStuct(body, typeof(Struct_test.T_V_I_C_F_information));
                                RD_12.setBasc(basc_g);
                                break;
                            }
                            int len_13 = System.Runtime.InteropServices.Marshal.SizeOf(typeof(Struct_test.T_Inf_400_100));
                            if (len_13 == body.Length)
                            {
                                Struct_test.T_Inf_400_100 basc_13 = (Struct_test.T_Inf_400_100)UDP_tool.BytesToStuct(body, typeof(Struct_test.T_Inf_400_100));
                                RD_Q12D.setBasc(basc_13);
                                break;
                            }
                            break;
                        }
                    case (short)E_MODEL.T430:
                        {
                            // T430 casts the body to T_Inf_400_100 without comparing sizes first.
                            Struct_test.T_Inf_400_100 basc = (Struct_test.T_Inf_400_100)UDP_tool.BytesToStuct(body, typeof(Struct_test.T_Inf_400_100));
                            RD_Q12D.setBasc(basc);
                            break;
                        }
                    case (short)E_MODEL.X44:
                        {
                            // X44 accepts only the M_One heartbeat layout; other sizes are
                            // dropped.
                            int len = System.Runtime.InteropServices.Marshal.SizeOf(typeof(Heart_Inf_M_One));
                            if (len == body.Length)
                            {
                                Heart_Inf_M_One bascT_V = (Heart_Inf_M_One)UDP_tool.BytesToStuct(body, typeof(Heart_Inf_M_One));
                                RD_HS.setBasc_T_V(bascT_V);
                            }
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// 获得输出状态
        /// </summary>
        /// <returns></returns>
        public static int getState()
        {
            // A true RunState returns 2 before any output channel is looked at.
            if (QuanJu.Basic1.RunState)
                return 2;
            int num = 0;
            //60V,30V,Z
            for (int i = 0; i < QuanJu.Basic1.OutTDNum; i++)
            {
                // In the first pass over the OutTDNum output channels, Clip 2, 6 or 7 on any
                // channel returns 1 at once. Clip 3, 4 or 5 only records 3 and the scan goes on.
                switch (Clipboard.getCHOutput(i).Clip)
                {
                    case 2://60V
                    case 6://30V
                    case 7://16Z
                        return 1;
                    case 3://Temp
                    case 4://Load
                    case 5://Loss
                        num = 3; break;
                }
            }
            // The second pass runs in channel order, and the first channel with Clip 9, 11 or 1
            // decides the result, giving 4, 5 or 2. For example, channel 0 with Clip 4 and channel
            // 1 with Clip 9 leave num at 3 after the first pass, then 4 is returned here. If no
            // channel has one of these values, the result is 3 or 0.
            for (int i = 0; i < QuanJu.Basic1.OutTDNum; i++)
            {
                if (Clipboard.getCHOutput(i).Clip == 9)
                {
                    return 4;
                }
                if (Clipboard.getCHOutput(i).Clip == 11)
                {
                    return 5;
                }
                // The three checks run on each channel before moving on, so Clip 1 on channel 0
                // returns 2 even when channel 1 has Clip 9.
                if (Clipboard.getCHOutput(i).Clip == 1)
                {
                    return 2;
                }
            }
            return num;
        }

        /// <summary>
        /// 保存同步数据
        /// </summary>
        /// <param name="body"></param>
        public static void setCopyData(byte[] body)
        {
            // Setting isReceiveSyn here keeps setSync from calling this method again until the
            // flag is set back to false.
            UDP_tool.isReceiveSyn = true;
            // BsTongbu gets a new list built from the bytes, so later changes to the body array do
            // not show up in it.
            QuanJu.BsTongbu = body.ToList();
        }

        /// <summary>
        /// 保存1,2,3,回读名称
        /// </summary>
        /// <param name="body"></param>
        public static void setSave_Recall(byte[] body)
        {
            // A 34-byte body is read as Save_Recall_data. With mode 4 it supplies the scenario
            // name and the method ends; other modes fall through to the size checks below.
            if (body.Length == 34)
            {
                Struct_test.Save_Recall_data srd = (Struct_test.Save_Recall_data)UDP_tool.BytesToStuct(body, typeof(Struct_test.Save_Recall_data));
                if (srd.mode == 4)
                {
                    QuanJu.Basic1.ScenarioModeName = Clipboard.BytestoString(srd.buffers);
                    return;
                }
            }
            else if (body.Length == 97)
            {
                // A 97-byte body carries three speaker names. The list is cleared and refilled in
                // order, and the size checks below still run.
                Stru_Spaeaker3Name srd = (Stru_Spaeaker3Name)UDP_tool.BytesToStuct(body, typeof(Stru_Spaeaker3Name));
                QuanJu.SaveNames.preSpeakerNameLs.Clear();
                QuanJu.SaveNames.preSpeakerNameLs.Add(Clipboard.BytestoString(srd.Name1));
                QuanJu.SaveNames.preSpeakerNameLs.Add(Clipboard.BytestoString(srd.Name2));
                QuanJu.SaveNames.preSpeakerNameLs.Add(Clipboard.BytestoString(srd.Name3));
            }

            // The name-list layout is chosen by exact size among three structs. If none matches,
            // srdlist stays null and the method returns.
            Struct_test.Save_Recall_Name[] srdlist = null;
            int data_7 = System.Runtime.InteropServices.Marshal.SizeOf(typeof(Struct_test.Save_Recall_NameS));
            if (data_7 == body.Length)
            {
                Struct_test.Save_Recall_NameS srds_7 = (Struct_test.Save_Recall_NameS)UDP_tool.BytesToStuct(body, typeof(Struct_test.Save_Recall_NameS));
                srdlist = srds_7.Names;
            }
            else
            {
                int data_4 = System.Runtime.InteropServices.Marshal.SizeOf(typeof(Struct_test.Save_Recall_NameS_24));
                if (data_4 == body.Length)
                {
                    Struct_test.Save_Recall_NameS_24 srds = (Struct_test.Save_Recall_NameS_24)UDP_tool.BytesToStuct(body, typeof(Struct_test.Save_Recall_NameS_24));
                    srdlist = srds.Names;
                }
                else
                {
                    int data_n = System.Runtime.InteropServices.Marshal.SizeOf(typeof(Save_Recall_NameS_40));
                    if (data_n == body.Length)
                    {
                        Save_Recall_NameS_40 srds = (Save_Recall_NameS_40)UDP_tool.BytesToStuct(body, typeof(Save_Recall_NameS_40));
                        srdlist = srds.Names;
                    }
                }
            }

            if (srdlist == null)
            {
                return;
            }
            for (int i = 0; i < srdlist.Length; i++)
            {
                // Each name is decoded with the platform's default encoding, and trailing NUL
                // characters are trimmed. The slot numbers passed on start at 1.
                string str = System.Text.Encoding.Default.GetString(srdlist[i].name);
                string s = str.TrimEnd(new char[1]);
                QuanJu.SaveNames.setSaveName(i + 1, s);
            }
        }

        /// <summary>
        /// 设置RMS
        /// </summary>
        /// <param name="RMS_data"></param>
        /// <param name="ch"></param>
        public static void setRMS(Struct_test.RMS_Limiter_data RMS_data, int ch)
        {
            // On the old one-to-two layout ch 0 fills the high-path RMS fields, any other ch fills
            // the bass-path fields, and the method returns.
            if (Uesr.IsOld1to2())
            {
                if (ch == 0)
                {
                    QuanJu.CH1To2s.HighPowerlimit = RMS_data.f_RMS_Limiter_Threshold.RMS_Limiter_Thresholds;//in
                    QuanJu.CH1To2s.HighPowerlimit_endTime = RMS_data.f_RMS_Limiter_Release.RMS_Limiter_Releases;
                    QuanJu.CH1To2s.HighPowerlimit_StartTime = RMS_data.f_RMS_Limiter_Attack.RMS_Limiter_Attacks;
                    // Bypass is on for 1 and Auto is on for 0, as in the other limiter setters.
                    QuanJu.CH1To2s.High_RMSPass = RMS_data.f_RMS_Limiter_Bypass.RMS_Limiter_bypass == 1 ? true : false;
                    QuanJu.CH1To2s.HighRMS_Auto = RMS_data.f_RMS_Limiter_Auto.RMS_Limiter_auto == 0 ? true : false;
                    QuanJu.CH1To2s.RMS1_max = RMS_data.RMS_Limiter_max;
                }
                else
                {
                    QuanJu.CH1To2s.BassPowerlimit = RMS_data.f_RMS_Limiter_Threshold.RMS_Limiter_Thresholds;//in
                    QuanJu.CH1To2s.BassPowerlimit_endTime = RMS_data.f_RMS_Limiter_Release.RMS_Limiter_Releases;
                    QuanJu.CH1To2s.BassPowerlimit_StartTime = RMS_data.f_RMS_Limiter_Attack.RMS_Limiter_Attacks;
                    QuanJu.CH1To2s.Bass_RMSPass = RMS_data.f_RMS_Limiter_Bypass.RMS_Limiter_bypass == 1 ? true : false;
                    QuanJu.CH1To2s.BassRMS_Auto = RMS_data.f_RMS_Limiter_Auto.RMS_Limiter_auto == 0 ? true : false;
                    QuanJu.CH1To2s.RMS2_max = RMS_data.RMS_Limiter_max;
                }

                return;
            }
            Channels_out zhnel = Clipboard.getCHOutput(ch);
            // The threshold keeps three decimals when Uesr.IsFlow returns true for "M", and one
            // decimal otherwise. A widened 12.345f becomes 12.345 in the first case and 12.3 in
            // the second.
            if (Uesr.IsFlow("M"))
            {
                zhnel.RMS_Value = (float)Math.Round(RMS_data.f_RMS_Limiter_Threshold.RMS_Limiter_Thresholds, 3);
            }
            else
            {
                zhnel.RMS_Value = (float)Math.Round(RMS_data.f_RMS_Limiter_Threshold.RMS_Limiter_Thresholds, 1);
            }

            zhnel.RMS_endTime = RMS_data.f_RMS_Limiter_Release.RMS_Limiter_Releases;
            zhnel.RMS_StartTime = RMS_data.f_RMS_Limiter_Attack.RMS_Limiter_Attacks;
            zhnel.RMS_Bypass = RMS_data.f_RMS_Limiter_Bypass.RMS_Limiter_bypass == 1 ? true : false;
            zhnel.RMS_Auto = RMS_data.f_RMS_Limiter_Auto.RMS_Limiter_auto == 0 ? true : false;
            // The RMS copy buffer is replaced only while its threshold reads 12345.
            if (QuanJu.RMS_Copydata.f_RMS_Limiter_Threshold.RMS_Limiter_Thresholds == 12345)
            {
                QuanJu.RMS_Copydata = RMS_data;
            }

        }

        /// <summary>
        /// 设置Peak
        /// </summary>
        /// <param name="Peak_data"></param>
        /// <param name="ch"></param>
        public static void setPeak(Struct_test.peak_Limiter_data Peak_data, int ch)
        {
            // On the old one-to-two layout ch 0 fills the high-path peak fields and any other ch
            // the bass-path fields.
            if (Uesr.IsOld1to2())
            {
                if (ch == 0)
                {
                    QuanJu.CH1To2s.HighClip = Peak_data.f_peak_Limiter_Threshold.peak_Limiter_Thresholds;
                    QuanJu.CH1To2s.HighClip_endTime = Peak_data.f_peak_Limiter_Decay.peak_Limiter_Decays;
                    QuanJu.CH1To2s.HighClip_KeepTime = Peak_data.f_peak_Limiter_hold.peak_Limiter_holds;
                    QuanJu.CH1To2s.High_peakPass = Peak_data.f_peak_Limiter_Bypass.peak_Limiter_bypass == 1 ? true : false;
                    QuanJu.CH1To2s.peak1_max = Peak_data.peak_Limiter_max;
                }
                else
                {
                    QuanJu.CH1To2s.BassClip = Peak_data.f_peak_Limiter_Threshold.peak_Limiter_Thresholds;
                    QuanJu.CH1To2s.BassClip_endTime = Peak_data.f_peak_Limiter_Decay.peak_Limiter_Decays;
                    QuanJu.CH1To2s.BassClip_KeepTime = Peak_data.f_peak_Limiter_hold.peak_Limiter_holds;
                    QuanJu.CH1To2s.Bass_peakPass = Peak_data.f_peak_Limiter_Bypass.peak_Limiter_bypass == 1 ? true : false;
                    QuanJu.CH1To2s.peak2_max = Peak_data.peak_Limiter_max;
                }
            }
            // The output channel's peak threshold is rounded with the same "M" rule as setRMS.
            // Decay, hold and bypass are copied as sent, with bypass on for 1.
            Channels_out zhnel = Clipboard.getCHOutput(ch);
            if (Uesr.IsFlow("M"))
            {
                zhnel.Peak_Value = (float)Math.Round(Peak_data.f_peak_Limiter_Threshold.peak_Limiter_Thresholds, 3);
            }
            else
            {
                zhnel.Peak_Value = (float)Math.Round(Peak_data.f_peak_Limiter_Threshold.peak_Limiter_Thresholds, 1);
            }

            zhnel.Peak_endTime = Peak_data.f_peak_Limiter_Decay.peak_Limiter_Decays;
            zhnel.Peak_KeepTime = Peak_data.f_peak_Limiter_hold.peak_Limiter_holds;
            zhnel.Peak_Bypass = Peak_data.f_peak_Limiter_Bypass.peak_Limiter_bypass == 1 ? true : false;
            // The peak copy buffer is replaced only while its threshold reads 12345.
            if (QuanJu.Peak_Copydata.f_peak_Limiter_Threshold.peak_Limiter_Thresholds == 12345)
            {
                QuanJu.Peak_Copydata = Peak_data;
            }
        }

        /// <summary>
        /// 读取通道信息
        /// </summary>
        /// <param name="body"></param>
        public static void setCH_data(byte[] body)
        {
            // A body the size of Syncdata_ch is stored as a struct, and one the size of
            // Syncdata_ch_IAG is kept as raw bytes. Other sizes are ignored.
            int Data_32 = System.Runtime.InteropServices.Marshal.SizeOf(typeof(Struct_test.Syncdata_ch));
            if (Data_32 == body.Length)
            {
                Struct_test.Syncdata_ch re = (Struct_test.Syncdata_ch)UDP_tool.BytesToStuct(body, typeof(Struct_test.Syncdata_ch));
                QuanJu.synch_Copydata = re;
                return;
            }
            int Data_34 = System.Runtime.InteropServices.Marshal.SizeOf(typeof(Struct_test.Syncdata_ch_IAG));
            if (Data_34 == body.Length)
            {
                QuanJu.synch_Copydata_bs = body;
            }
        }

        /// <summary>
        /// 读取IOS文件
        /// </summary>
        /// <param name="body"></param>
        public static void setIOS_data(byte[] body)
        {
            // Assembles a file from numbered packets. Packet 1 starts the buffer and records the
            // packet count, and later packets are appended in the order they arrive.
            Struct_test.IOS_send_data Upgrade = (Struct_test.IOS_send_data)UDP_tool.BytesToStuct(body, typeof(Struct_test.IOS_send_data));
            if(Upgrade.step_count == 1)
            {
                QuanJu.IOS_MaxStep = Upgrade.sum_packets_count;
                QuanJu.IOS_Data = Upgrade.send_data;
            }
            else
            {
                byte[] dats = Upgrade.send_data;
                // Only the final packet is cut to packets_lenth; earlier packets are appended
                // whole.
                if (Upgrade.step_count == Upgrade.sum_packets_count)//最后一条
                {
                    dats = UDP_tool.byteCut(dats, 0, Upgrade.packets_lenth);
                }
                QuanJu.IOS_Data = UDP_tool.byteMerger(QuanJu.IOS_Data, dats);
            }
            QuanJu.IOS_Step = Upgrade.step_count;
            //最后一条
            if (Upgrade.step_count == Upgrade.sum_packets_count)
            {
                // Every packet except the last counts as 2048 bytes. For example, 3 packets with a
                // last length of 100 must add up to 2 × 2048 + 100 = 4196 bytes.
                int total_lenth = (Upgrade.sum_packets_count - 1) * 2048 + Upgrade.packets_lenth;
                // On a length match IOS_Step is set to the completion value. Otherwise the buffer
                // is replaced by a one-byte array and IOS_Step keeps the last step number.
                if(QuanJu.IOS_Data.Length == total_lenth)
                {
                    QuanJu.IOS_Step = 4804435;//传输完成，极大值
                }
                else
                {
                    //文件接收错误
                    QuanJu.IOS_Data = new byte[1];
                }
            }
        }

        /// <summary>
        /// 读取SN表
        /// </summary>
        /// <param name="body"></param>
        public static void setSN_table(byte[] body)
        {
            // The body is padded through byteMerger with a zero-filled array, or cut with byteCut,
            // to exactly the Remote_server_struct size before it is read.
            int len = System.Runtime.InteropServices.Marshal.SizeOf(typeof(Remote_server_struct));
            if (len > body.Length)
            {
                body = UDP_tool.byteMerger(body, new byte[len - body.Length]);
            }
            else if (len < body.Length)
            {
                body = UDP_tool.byteCut(body, 0, len);
            }
            if (len == body.Length)
            {
                Remote_server_struct bascT_V = (Remote_server_struct)UDP_tool.BytesToStuct(body, typeof(Remote_server_struct));
                QuanJu.SNumber_table.setItemData(bascT_V);
            }
        }

        /// <summary>
        /// 读取FIR文件
        /// </summary>
        /// <param name="body"></param>
        public static void setFirData(byte[] body)
        {
            // A 2048-byte body carries FIR coefficients only, and a 2080-byte body adds a name.
            // Copy_FIR_bs keeps the raw body for every length, including lengths that match
            // neither.
            if (body.Length == 2048)
            {
                QuanJu.Copy_FIR = ((Struct_test.FIR_DATA512)UDP_tool.BytesToStuct(body, typeof(Struct_test.FIR_DATA512))).fir_data;
            }
            else if (body.Length == 2080)
            {
                FIR_DATA FIR = (FIR_DATA)UDP_tool.BytesToStuct(body, typeof(FIR_DATA));
                QuanJu.Copy_FIR = FIR.fir_data;
                QuanJu.Copy_FIRName = Clipboard.BytestoString(FIR.fir_name);
            }
            QuanJu.Copy_FIR_bs = body;
        }

        /// <summary>
        /// 读取粘贴扬声器数据
        /// </summary>
        /// <param name="body"></param>
        public static void setSpeakerData(byte[] body)
        {
            // The body is kept only when its length equals one of six known speaker block sizes;
            // otherwise ChOut_Copydata is left as it was.
            if (QuanJu.Speakerlenth_117 == body.Length || QuanJu.Speakerlenth_116 == body.Length || QuanJu.Speakerlenth_115 == body.Length || QuanJu.Speakerlenth_Ixratra == body.Length || QuanJu.Speakerlenth_Fentetro == body.Length || QuanJu.Speakerlenth_GALVEMEX == body.Length)
            {
                QuanJu.ChOut_Copydata = body;
            }
        }

        /// <summary>
        /// 读取混音数据
        /// </summary>
        /// <param name="rmatrixData"></param>
        /// <param name="ch"></param>
        /// <param name="duan"></param>
        public static void setSound_MixData(Struct_test.routing_matrix rmatrixData, int ch, int duan)
        {
            // duan 0 to 3 selects mix send 1 to 4 of the input channel. Mute treats 1 as on,
            // volume is rounded to one decimal, and other duan values change nothing.
            Sound_Mixing sMix = Clipboard.getCHInput(ch).sound_Mix;
            switch(duan)
            {
                default:
                    break;
                case 0:
                    sMix.Mute_Mix1 = rmatrixData.mute_matrix.mute == 1;
                    sMix.Vol_Mix1 = Math.Round(rmatrixData.vol_matrix.vol, 1);
                    break;
                case 1:
                    sMix.Mute_Mix2= rmatrixData.mute_matrix.mute == 1;
                    sMix.Vol_Mix2 = Math.Round(rmatrixData.vol_matrix.vol, 1);
                    break;
                case 2:
                    sMix.Mute_Mix3= rmatrixData.mute_matrix.mute == 1;
                    sMix.Vol_Mix3 = Math.Round(rmatrixData.vol_matrix.vol, 1);
                    break;
                case 3:
                    sMix.Mute_Mix4= rmatrixData.mute_matrix.mute == 1;
                    sMix.Vol_Mix4 = Math.Round(rmatrixData.vol_matrix.vol, 1);
                    break;

            }
        }

        /// <summary>
        /// 读取分配比
        /// </summary>
        /// <param name="data"></param>
        public static void setPowerAllot(byte[] data)
        {
            // The body must match the size of Power_Allot exactly. Its four arrays are then spread
            // over output channels 0 to 3, one entry per channel.
            if (data == null || data.Length != Marshal.SizeOf(typeof(Power_Allot)))
            {
                return;
            }
            Power_Allot mpower = (Power_Allot)UDP_tool.BytesToStuct(data, typeof(Power_Allot));
            for (int i = 0; i < 4; i++)//输出4路
            {
                Channels_out zhnel = Clipboard.getCHOutput(i);
                zhnel.AllotDzDy = mpower.DZDY_Mode[i];
                zhnel.AllotLoad = mpower.Load[i];
                zhnel.AllotVoltage = mpower.Voltage[i];
                zhnel.AllotSEN = mpower.SEN[i];
            }
        }

        /// <summary>
        /// 设置输入优先级
        /// </summary>
        /// <param name="header"></param>
        /// <param name="data"></param>
        public static void setInputPriority(Struct_test.structHeader header, byte[] data)
        {
            // Only input-side headers (in_out_flag 0) with a body of exactly StruPriority size are
            // applied, to input channel header.chx.
            if (header.in_out_flag != 0)
            {
                return;
            }
            if (data == null || data.Length != Marshal.SizeOf(typeof(StruPriority)))
            {
                return;
            }
            StruPriority pri = (StruPriority)UDP_tool.BytesToStuct(data, typeof(StruPriority));
            int ch = header.chx;
            // Backup is on only when the byte is 1. The two priorities and the threshold are
            // copied as sent.
            Clipboard.getCHInput(ch).IsBackup = pri.Backup == 1;
            Clipboard.getCHInput(ch).AutoPriority1 = pri.First;
            Clipboard.getCHInput(ch).AutoPriority2 = pri.Second;
            Clipboard.getCHInput(ch).AutoThreshold = pri.Threshold;
        }

        /// <summary>
        /// 读取模拟增益
        /// </summary>
        /// <param name="header"></param>
        /// <param name="data"></param>
        public static void setSource_Delay_Gain(Struct_test.structHeader header, byte[] data)
        {
            // This setter is input-side only and checks the body size, like setInputPriority.
            if (header.in_out_flag != 0)
            {
                return;
            }
            if (data == null || data.Length != Marshal.SizeOf(typeof(Struct_test.gain_matching_data)))
            {
                return;
            }
            Struct_test.gain_matching_data g_d_g = (Struct_test.gain_matching_data)UDP_tool.BytesToStuct(data, typeof(Struct_test.gain_matching_data));
            Channels zhnel = Clipboard.getCHInput(header.chx);
            // Segment 0 writes the analog pair, 1 the digital pair and 2 the AES pair. Delay is
            // rounded to two decimals and gain to one; any other segment returns without a write.
            switch(header.Segment)
            {
                default:
                    return;
                case (byte)0x00:
                    {
                        zhnel.Delay_Ana = Math.Round(g_d_g.delay_matching.delay,2);
                        zhnel.Gain_Ana = Math.Round(g_d_g.vol_matching.vol,1);
                        break;
                    }
                case (byte)0x01:
                    {
                        zhnel.Delay_Dig = Math.Round(g_d_g.delay_matching.delay, 2);
                        zhnel.Gain_Dig = Math.Round(g_d_g.vol_matching.vol, 1);
                        break;
                    }
                case (byte)0x2:
                    {
                        zhnel.Delay_AES = Math.Round(g_d_g.delay_matching.delay, 2);
                        zhnel.Gain_AES = Math.Round(g_d_g.vol_matching.vol, 1);
                        break;
                    }
            }
        }

        /// <summary>
        /// 设置类型
        /// </summary>
        /// <param name="header"></param>
        /// <param name="body"></param>
        public static void setType(Struct_test.structHeader header, byte[] body)
        {
            // in_out_flag 0 targets the input-style EQ page for header.chx, and 1 targets the
            // ten-band output page; other flags change nothing. header.Segment indexes the band.
            if(header.in_out_flag == 0)//输入输出判定
            {
                Page.Page_Input_Tongdao_one data = Clipboard.getCHOutput_EQ(header.chx);
                Struct_test.type_data type = (Struct_test.type_data)UDP_tool.BytesToStuct(body, typeof(Struct_test.type_data));
                data.eq_math.EQ_duan_list[header.Segment].EQduan_type = type.type_datas;
                // Set_Type redraws band Segment after its type has been stored in the model.
                data.Set_Type(header.Segment);
                return;
            }
            if(header.in_out_flag == 1)
            {
                Page.Page_Output_Tongdao_one_10 data = Clipboard.getXC44CHOutput_EQ(header.chx);
                Struct_test.type_data type = (Struct_test.type_data)UDP_tool.BytesToStuct(body, typeof(Struct_test.type_data));
                data.EqMath_H.EQ_duan_list[header.Segment].EQduan_type = type.type_datas;
                data.Set_Type(header.Segment);
                return;
            }
        }

        /// <summary>
        /// 设置Q值
        /// </summary>
        /// <param name="header"></param>
        /// <param name="body"></param>
        public static void setQ(Struct_test.structHeader header, byte[] body)
        {
            if (header.in_out_flag == 0)
            {
                Page.Page_Input_Tongdao_one data = Clipboard.getCHOutput_EQ(header.chx);
                Struct_test.Q_data q = (Struct_test.Q_data)UDP_tool.BytesToStuct(body, typeof(Struct_test.Q_data));
                // Q is rounded to two decimals for both the model and the text box, with no octave
                // conversion. Clipboard.EQinvalidate then redraws the band.
                data.eq_math.EQ_duan_list[header.Segment].EQduan_Q = Math.Round(q.Q_datas,2);
                data.eq_math.My_EQs[header.Segment].Q.Text = Math.Round(q.Q_datas, 2).ToString();
                Clipboard.EQinvalidate(data,header.Segment);
                return;
            }
            if (header.in_out_flag == 1)
            {
                Page.Page_Output_Tongdao_one_10 data = Clipboard.getXC44CHOutput_EQ(header.chx);
                Struct_test.Q_data q = (Struct_test.Q_data)UDP_tool.BytesToStuct(body, typeof(Struct_test.Q_data));
                data.EqMath_H.EQ_duan_list[header.Segment].EQduan_Q = Math.Round(q.Q_datas,2);
                data.EqMath_H.My_EQs[header.Segment].Q.Text = Math.Round(q.Q_datas, 2).ToString();
                Clipboard.EQinvalidate_XC44Output(data,header.Segment);
                return ;
            }
        }

        /// <summary>
        /// 设置频率
        /// </summary>
        /// <param name="header"></param>
        /// <param name="body"></param>
        public static void setFreq(Struct_test.structHeader header, byte[] body)
        {
            if (header.in_out_flag == 0)
            {
                Page.Page_Input_Tongdao_one data = Clipboard.getCHOutput_EQ(header.chx);
                Struct_test.freq_data f = (Struct_test.freq_data)UDP_tool.BytesToStuct(body, typeof(Struct_test.freq_data));
                // The frequency goes through HzForX for the canvas coordinate and is shown rounded
                // to whole hertz.
                data.eq_math.EQ_duan_list[header.Segment].EQduan_Hz = data.eq_math.HzForX(f.freq_datas);
                data.eq_math.My_EQs[header.Segment].Fre.Text = ((int)Math.Round(f.freq_datas,0)).ToString();
                Clipboard.EQinvalidate(data,header.Segment);
                return;
            }
            if (header.in_out_flag == 1)
            {
                Page.Page_Output_Tongdao_one_10 data = Clipboard.getXC44CHOutput_EQ(header.chx);
                Struct_test.freq_data f = (Struct_test.freq_data)UDP_tool.BytesToStuct(body, typeof(Struct_test.freq_data));
                data.EqMath_H.EQ_duan_list[header.Segment].EQduan_Hz = data.EqMath_H.HzForX(f.freq_datas);
                data.EqMath_H.My_EQs[header.Segment].Fre.Text = ((int)Math.Round(f.freq_datas,0)).ToString();
                Clipboard.EQinvalidate_XC44Output(data,header.Segment);
                return ;
            }
        }

        /// <summary>
        /// 设置增益
        /// </summary>
        /// <param name="header"></param>
        /// <param name="body"></param>
        public static void setBoost(Struct_test.structHeader header, byte[] body)
        {
            if (header.in_out_flag == 0)
            {
                Page.Page_Input_Tongdao_one data = Clipboard.getCHOutput_EQ(header.chx);
                Struct_test.boost_data b = (Struct_test.boost_data)UDP_tool.BytesToStuct(body, typeof(Struct_test.boost_data));
                // The boost goes through dBForY for the canvas coordinate and is shown rounded to
                // one decimal.
                data.eq_math.EQ_duan_list[header.Segment].EQduan_Boost = data.eq_math.dBForY(b.boost_datas);
                data.eq_math.My_EQs[header.Segment].Boost.Text = Math.Round(b.boost_datas, 1).ToString();
                Clipboard.EQinvalidate(data,header.Segment);
                return;
            }
            if (header.in_out_flag == 1)
            {
                Page.Page_Output_Tongdao_one_10 data = Clipboard.getXC44CHOutput_EQ(header.chx);
                Struct_test.boost_data b = (Struct_test.boost_data)UDP_tool.BytesToStuct(body, typeof(Struct_test.boost_data));
                data.EqMath_H.EQ_duan_list[header.Segment].EQduan_Boost = data.EqMath_H.dBForY(b.boost_datas);
                data.EqMath_H.My_EQs[header.Segment].Boost.Text = Math.Round(b.boost_datas, 1).ToString();
                Clipboard.EQinvalidate_XC44Output(data,header.Segment);
                return ;
            }
        }

        /// <summary>
        /// 设置频率还有增益
        /// </summary>
        /// <param name="header"></param>
        /// <param name="body"></param>
        public static void setFreq_and_Boost(Struct_test.structHeader header, byte[] body)
        {
            if (header.in_out_flag == 0)
            {
                Page.Page_Input_Tongdao_one data = Clipboard.getCHOutput_EQ(header.chx);
                Struct_test.filter_freq_and_boost_data fb = (Struct_test.filter_freq_and_boost_data)UDP_tool.BytesToStuct(body, typeof(Struct_test.filter_freq_and_boost_data));
                // The boost is rounded to two decimals before dBForY here and shown with two
                // decimals. setBoost passes the raw value and shows one decimal.
                data.eq_math.EQ_duan_list[header.Segment].EQduan_Boost = data.eq_math.dBForY(Math.Round(fb.f_boost.boost_datas,2));
                data.eq_math.EQ_duan_list[header.Segment].EQduan_Hz = data.eq_math.HzForX(fb.f_freq.freq_datas);
                data.eq_math.My_EQs[header.Segment].Boost.Text = Math.Round(fb.f_boost.boost_datas,2).ToString();
                data.eq_math.My_EQs[header.Segment].Fre.Text = ((int)Math.Round(fb.f_freq.freq_datas,0)).ToString();
                Clipboard.EQinvalidate(data,header.Segment);
                return;
            }
            if (header.in_out_flag == 1)
            {
                Page.Page_Output_Tongdao_one_10 data = Clipboard.getXC44CHOutput_EQ(header.chx);
                Struct_test.filter_freq_and_boost_data fb = (Struct_test.filter_freq_and_boost_data)UDP_tool.BytesToStuct(body, typeof(Struct_test.filter_freq_and_boost_data));
                data.EqMath_H.EQ_duan_list[header.Segment].EQduan_Boost = data.EqMath_H.dBForY(Math.Round(fb.f_boost.boost_datas, 2));
                data.EqMath_H.EQ_duan_list[header.Segment].EQduan_Hz = data.EqMath_H.HzForX(fb.f_freq.freq_datas);
                data.EqMath_H.My_EQs[header.Segment].Boost.Text = Math.Round(fb.f_boost.boost_datas,2).ToString();
                data.EqMath_H.My_EQs[header.Segment].Fre.Text = ((int)Math.Round(fb.f_freq.freq_datas,0)).ToString();
                Clipboard.EQinvalidate_XC44Output(data,header.Segment);
                return ;
            }
        }

        /// <summary>
        /// 设置单路EQ_bypass
        /// </summary>
        /// <param name="header"></param>
        /// <param name="body"></param>
        public static void setCH_bypass(Struct_test.structHeader header, byte[] body)
        {
            // A bypass byte of 1 checks the box, disables canvas1 and redraws the ten bands as
            // bypassed. Any other byte does the reverse.
            if (header.in_out_flag == 0)
            {
                Page.Page_Input_Tongdao_one data = Clipboard.getCHOutput_EQ(header.chx);
                Struct_test.CH_bypass_data b = (Struct_test.CH_bypass_data)UDP_tool.BytesToStuct(body, typeof(Struct_test.CH_bypass_data));
                data.tongdaoBypass.IsChecked = new bool?(b.bypass_datas == 1);
                if (data.tongdaoBypass.IsChecked == true)
                {
                    data.canvas1.IsEnabled = false;
                    data.eq_math.CH_bypass_ON(10);
                }
                else
                {
                    data.canvas1.IsEnabled = true;
                    data.eq_math.CH_bypass_OFF(10);
                }
                return;
            }
            if (header.in_out_flag == 1)
            {
                Page.Page_Output_Tongdao_one_10 data = Clipboard.getXC44CHOutput_EQ(header.chx);
                Struct_test.CH_bypass_data b = (Struct_test.CH_bypass_data)UDP_tool.BytesToStuct(body, typeof(Struct_test.CH_bypass_data));
                data.H.tongdaoBypass.IsChecked = new bool?(b.bypass_datas == 1);
                if (data.H.tongdaoBypass.IsChecked == true)
                {
                    data.canvas1.IsEnabled = false;
                    data.EqMath_H.CH_bypass_ON(10);
                }
                else
                {
                    data.canvas1.IsEnabled = true;
                    data.EqMath_H.CH_bypass_OFF(10);
                }
                return;
            }
        }

        /// <summary>
        /// 设置FM频段
        /// </summary>
        /// <param name="data"></param>
        public static void setFm_Hz(byte[] data)
        {
            // Exactly four bytes are read as one float and passed to setFM_Hz; other lengths are
            // dropped.
            if (data == null || data.Length != 4)
            {
                return;
            }
            float fm = (float)UDP_tool.BytesToStuct(data, typeof(float));
            QuanJu.Basic1.setFM_Hz(fm);
        }

        /// <summary>
        /// danet路由配置
        /// </summary>
        /// <param name="header"></param>
        /// <param name="body"></param>
        public static void setNetConfig(Struct_test.structHeader header, byte[] body)
        {
            // Only output-side headers with a body of exactly the config struct size are used. The
            // text built here replaces IPString as a whole.
            if (body == null)
            {
                return;
            }
            if (header.in_out_flag == 1)
            {
                if (Marshal.SizeOf(typeof(DanteNetworkConfig_stru)) == body.Length)
                {
                    DanteNetworkConfig_stru stru_net = (DanteNetworkConfig_stru)UDP_tool.BytesToStuct(body, typeof(DanteNetworkConfig_stru));
                    // Each address is written as its four bytes joined by dots. With Slave_State 0
                    // the slave part reads "---" instead.
                    string strins = "Master:"+ stru_net.Master_IP[0] + "." + stru_net.Master_IP[1] + "." + stru_net.Master_IP[2] + "." + stru_net.Master_IP[3];
                    if (stru_net.Slave_State == 0)
                    {
                        strins += "   Slave:---";
                    }
                    else
                    {
                        strins += "   Slave:" + stru_net.Slave_IP[0] + "." + stru_net.Slave_IP[1] + "." + stru_net.Slave_IP[2] + "." + stru_net.Slave_IP[3];
                    }
                    QuanJu.Basic1.IPString = strins;
                }
            }
        }

        /// <summary>
        /// 设置Dante每个通道来源的编号
        /// </summary>
        /// <param name="header"></param>
        /// <param name="body"></param>
        public static void setDanteSourcenum(Struct_test.structHeader header, byte[] body)
        {
            // Channels 0 to 3 store body[0] on CH1 to CH4; other channels return without a write.
            byte ch = header.chx;
            //body [0]：dante编号
            //ch：通道号：1-4，转换为数组中的下标 0-3
            switch(ch)
            {
                default:
                    return;
                case 0:
                    QuanJu.CH1.DanteOutSourceNum = body[0];
                    break;
                case 1:
                    QuanJu.CH2.DanteOutSourceNum = body[0];
                    break;
                case 2:
                    QuanJu.CH3.DanteOutSourceNum = body[0];
                    break;
                case 3:
                    QuanJu.CH4.DanteOutSourceNum = body[0];
                    break;
            }
        }


        /// <summary>
        /// 设置限幅器参数
        /// </summary>
        /// <param name="td"></param>
        /// <param name="body"></param>
        public static void setLimiterData(int td, byte[] body)
        {
            // Bodies that do not match the size of StruLimiter_R_P are dropped before the copy
            // buffer is touched.
            int len = System.Runtime.InteropServices.Marshal.SizeOf(typeof(StruLimiter_R_P));
            if (len != body.Length)
            {
                return;
            }
            #region 保存读取到的原始数据
            // The raw body is saved only while the buffer is null, so the first accepted limiter
            // message stays in it.
            if (QuanJu.Limiter_ConpyData == null)
            { QuanJu.Limiter_ConpyData = body; }
            #endregion

            StruLimiter_R_P limiter = (StruLimiter_R_P)UDP_tool.BytesToStuct(body, typeof(StruLimiter_R_P));
            Channels_out zhnel = Clipboard.getCHOutput(td);
            zhnel.RMS_Value = limiter.RMS_Threshold;
            zhnel.RMS_endTime = limiter.RMS_Release;
            zhnel.RMS_StartTime = limiter.RMS_Attack;
            zhnel.RMS_Bypass = limiter.RMS_Bypass == 1 ? true : false;
            zhnel.RMS_Auto = limiter.RMS_Auto == 0 ? true : false;
            // Thresholds above the channel's stored maximum are clamped. With RMS_max 50 and a
            // received 60, 50 is stored.
            if (zhnel.RMS_Value > zhnel.RMS_max)
            {
                zhnel.RMS_Value = zhnel.RMS_max;
            }
            zhnel.Peak_Value = limiter.peak_Threshold;
            zhnel.Peak_endTime = limiter.peak_Release;
            zhnel.Peak_KeepTime = limiter.peak_Keep;
            zhnel.Peak_Bypass = limiter.peak_Bypass == 1 ? true : false;
            // The peak threshold is clamped to peak_max in the same way.
            if (zhnel.Peak_Value > zhnel.peak_max)
            {
                zhnel.Peak_Value = zhnel.peak_max;
            }
            // The load is rounded to one decimal.
            zhnel.LoadData = Math.Round(limiter.LimterLoad, 1);
        }

        /// <summary>
        /// 设置EQlcd的数据
        /// </summary>
        /// <param name="data"></param>
        /// <param name="ch"></param>
        public static void setEQ_LDCData(Struct_test.input_filter_data data, byte ch)
        {
            // IsRefresh is true for the whole of the ten dot updates and false again at the end.
            EQdata_CH eqd = Clipboard.getCHInput(ch).EQdata;
            eqd.IsRefresh = true;
            eqd.setIsEnabled(data.f_CH_bypass.bypass_datas == 0);
            for (int i = 0;i < 10; i++)
            {
                EQDotData_CH dot = eqd.getEQDotData(i);
                Struct_test.filter_data din = data.input[i];
                dot.setReviceType(din.f_Type.type_datas);
                dot.setBW(Math.Round(din.f_Q.Q_datas,2));
                dot.setGain(Math.Round(din.f_boost.boost_datas, 1));
                // The frequency is rounded to whole hertz with halves going to even, so 100.5
                // becomes 100 and 101.5 becomes 102.
                dot.setHZ(Math.Round(din.f_freq.freq_datas));
            }
            eqd.IsRefresh = false;
        }

        /// <summary>
        /// 设置延时开关状态
        /// </summary>
        /// <param name="data"></param>
        /// <param name="ch"></param>
        public static void setDelaySwitch(byte data, byte ch)
        {
            // The switch byte is stored unchanged on input channel ch.
            Clipboard.getCHInput(ch).DelaySwitch = data;
        }

        /// <summary>
        /// 设置示教的扬声器组合
        /// </summary>
        /// <param name="body"></param>
        /// <param name="index"></param>
        public static void setDemoSpeakerData(byte[] body, int index)
        {
            // Only speaker blocks of the 117 or Fentetro length are accepted. The Fentetro form
            // carries 105 bytes of DEQ data right after the 117 speaker struct; this is decoded first
            // and then cut off before the speaker struct is cast.
            if (QuanJu.Speakerlenth_117 != body.Length && QuanJu.Speakerlenth_Fentetro != body.Length)
            {
                return;
            }
            if (QuanJu.Speakerlenth_Fentetro == body.Length)
            {
                byte[] bs_deqData = UDP_tool.byteCut(body, QuanJu.Speakerlenth_117, 105);
                SynDEQ_Data bsDEQ = (SynDEQ_Data)UDP_tool.BytesToStuct(bs_deqData, typeof(SynDEQ_Data));
                // The DEQ part is applied through setDEQ to output channel index before the
                // speaker struct is read.
                setDEQ(bsDEQ, index);
                body = UDP_tool.byteCut(body, 0, QuanJu.Speakerlenth_117);
            }

            //获取数据,并存储--->SpeakerData_117
            SpeakerData_117 SPD = (SpeakerData_117)UDP_tool.BytesToStuct(body, typeof(SpeakerData_117));
            //fir数据
            DemoData.setDemo_FIR(index, SPD.fir512_data.fir_data);
            // The same index is used for the demo FIR slot, the input channel's FIR bypass (on for
            // 1) and the output channel below.
            DemoData.setDemo_FIRName(index, SPD.fir512_data.fir_name);
            //fir_bypass
            Clipboard.getCHInput(index).fir_Bypass = (SPD.fir_bypass == 1);
            //输出EQ
            Output10_eq(SPD.filter_out, (byte)index);
            // Output10_eq above has already stored and drawn the speaker's output EQ. The
            // remaining fields go straight onto output channel index: mute on for a byte of 0,
            // Polarity true for 1, and limiters through setRMS and setPeak.
            Channels_out zhnel = Clipboard.getCHOutput(index);
            //增益 volume_out
            zhnel.VolumeOut = SPD.vol_out;
            //延时 delay_out
            zhnel.DelayOut = SPD.delay_out;
            //极性 Inverted_data_out
            zhnel.Polarity = SPD.Inverted_data_out == 1;
            //静音 mute_out
            zhnel.muteOut = SPD.mute_out == 0;
            //负载 load_data
            zhnel.LoadData = SPD.load_data;
            //输出限幅器 RMS_Limiter_out
            setRMS(SPD.RMS_Limiter_out, index);
            //输出轰鸣器 peak_data_out
            setPeak(SPD.peak_data_out, index);
            //输出扬声器名称 SpeakerName
            QuanJu.OutNames.setOutName(index, Clipboard.BytestoString(SPD.SpeakerName));
        }

        /// <summary>
        /// Group volume is stored only for input-side messages, rounded to one decimal. Output-side
        /// flags change nothing.
        /// </summary>
        public static void setGroupVol(float vol, byte ch, byte input_flag)
        {
            if (input_flag == 0)
            {
                Clipboard.getCHInput(ch).VolumeGroup = Math.Round(vol, 1);
            }
        }

        public static void setMonitorDatas(byte[] body)
        {
            if (body == null || body.Length != System.Runtime.InteropServices.Marshal.SizeOf(typeof(monitor_datas)))
            {
                return;
            }
            // The first four group volumes go to input channels 0 to 3, one decimal each. A body
            // of any other size is dropped above.
            monitor_datas md = (monitor_datas)UDP_tool.BytesToStuct(body, typeof(monitor_datas));
            Clipboard.getCHInput(0).VolumeGroup = Math.Round(md.GroupVol[0], 1);
            Clipboard.getCHInput(1).VolumeGroup = Math.Round(md.GroupVol[1], 1);
            Clipboard.getCHInput(2).VolumeGroup = Math.Round(md.GroupVol[2], 1);
            Clipboard.getCHInput(3).VolumeGroup = Math.Round(md.GroupVol[3], 1);
        }

        public static void setRTAData(byte[] bs)
        {
            if (bs == null || bs.Length != Marshal.SizeOf(typeof(RTA_StruData)))
            {
                return;
            }
            // The RTA values go to QuanJu.rtaData. The embedded heartbeat is turned back into
            // bytes and passed to setBasc with modeNum 0, so it goes through the same parser chain
            // as a standalone heartbeat.
            RTA_StruData rtaData = (RTA_StruData)UDP_tool.BytesToStuct(bs, typeof(RTA_StruData));
            QuanJu.rtaData.setRTANums(rtaData.rta_data);
            setBasc(UDP_tool.StructToBytes(rtaData.heartInfo),0);
        }

        /// <summary>
        /// Changes the gain of one EQ dot on an input channel (flag 0) or an output channel (flag
        /// 1). Other flags, and bodies that are not exactly four bytes, are dropped.
        /// </summary>
        public static void setEqDotGain(byte[] bs, byte ch, byte duan, byte input_flag)
        {
            if (bs == null || bs.Length != 4)
            {
                return;
            }
            Struct_test.boost_data boost = (Struct_test.boost_data)UDP_tool.BytesToStuct(bs, typeof(Struct_test.boost_data));
            EQdata_CH eq;
            switch (input_flag)
            {
                default:
                    return;
                case 0:
                    eq = Clipboard.getCHInput(ch).EQdata;
                    break;
                case 1:
                    eq = Clipboard.getCHOutput(ch).EQdata;
                    break;
            }
            eq.IsRefresh = true;
            // duan selects the dot, and the gain is rounded to one decimal inside the IsRefresh
            // bracket.
            EQDotData_CH dot = eq.getEQDotData(duan);
            dot.setGain(Math.Round(boost.boost_datas,1));
            eq.IsRefresh = false;
        }

        /// <summary>
        /// Uses the same scheme for the dot frequency, rounded to whole hertz.
        /// </summary>
        public static void setEqDotHz(byte[] bs, byte ch, byte duan, byte input_flag)
        {
            if (bs == null || bs.Length != 4)
            {
                return;
            }
            Struct_test.freq_data hz = (Struct_test.freq_data)UDP_tool.BytesToStuct(bs, typeof(Struct_test.freq_data));
            EQdata_CH eq;
            switch(input_flag)
            {
                default:
                    return ;
                case 0:
                    eq = Clipboard.getCHInput(ch).EQdata;
                    break;
                case 1:
                    eq = Clipboard.getCHOutput(ch).EQdata;
                    break;
            }
            eq.IsRefresh = true;
            EQDotData_CH dot = eq.getEQDotData(duan);
            dot.setHZ(Math.Round(hz.freq_datas, 0));
            eq.IsRefresh = false;
        }

        /// <summary>
        /// Uses the same scheme for the dot bandwidth value, rounded to two decimals.
        /// </summary>
        public static void setEqDotQ(byte[] bs, byte ch, byte duan, byte input_flag)
        {
            if (bs == null || bs.Length != 4)
            {
                return;
            }
            Struct_test.Q_data q = (Struct_test.Q_data)UDP_tool.BytesToStuct(bs, typeof(Struct_test.Q_data));
            EQdata_CH eq;
            switch (input_flag)
            {
                default:
                    return;
                case 0:
                    eq = Clipboard.getCHInput(ch).EQdata;
                    break;
                case 1:
                    eq = Clipboard.getCHOutput(ch).EQdata;
                    break;
            }
            eq.IsRefresh = true;
            EQDotData_CH dot = eq.getEQDotData(duan);
            
            dot.setBW(Math.Round(q.Q_datas, 2));
            eq.IsRefresh = false;
        }

        public static void setEqDotType(byte[] bs, byte ch, byte duan, byte input_flag)
        {
            if (bs == null || bs.Length != 1)
            {
                return;
            }
            EQdata_CH eq;         
            switch (input_flag)
            {
                default:
                    return;
                case 0:
                    eq = Clipboard.getCHInput(ch).EQdata;
                    break;
                case 1:
                    eq = Clipboard.getCHOutput(ch).EQdata;
                    break;
            }
            eq.IsRefresh = true;
            EQDotData_CH dot = eq.getEQDotData(duan);
            // The type arrives as one byte and is read as signed, so 0xFF is passed on as -1 and
            // 0x7F as 127.
            dot.setReviceType((sbyte)bs[0]);
            eq.IsRefresh = false;
        }

        public static void setFindAmp(byte num)
        {
            if (QuanJu.Basic1.BasicDevice != null)
            {
                // Location is true only for 1. When BasicDevice is null the call does nothing.
                QuanJu.Basic1.BasicDevice.Location = num == 1;
            }
        }

        /// <summary>
        /// 设置通道负载
        /// </summary>
        /// <param name="bs"></param>
        /// <param name="ch"></param>
        public static void setChLoad(byte[] bs,byte ch)
        {
            // Exactly four bytes are read as one float load value for output channel ch; other
            // lengths are dropped.
            if (bs == null || bs.Length!=4)
            {
                return;
            }
            float load= (float)UDP_tool.BytesToStuct(bs, typeof(float));
            Clipboard.getCHOutput(ch).LoadData= load;
        }

        public static void setPreSpeakerData(byte[] data)
        {
            if(data == null)
            {
                return;
            }
            // Each 97-byte record is cut out in turn and numbered from 1. The list is cleared
            // first, so it ends with exactly 40 entries. Bodies of other lengths leave the list as
            // it was.
            if(data.Length == 3880)//97*40
            {
                FalseSpeaker.PreSpeakerInfos.Clear();
                for (int i= 0; i < 40; i++)
                {
                    byte[] preSpk = UDP_tool.byteCut(data, i * 97, 97);
                    SpeakerPreNameStru1 preDatas = (SpeakerPreNameStru1)UDP_tool.BytesToStuct(preSpk, typeof(SpeakerPreNameStru1));
                    PreSpeakerInfo preSpeakerInfo = new PreSpeakerInfo();
                    preSpeakerInfo.Flag = preDatas.flag;
                    preSpeakerInfo.Number = (i + 1);
                    preSpeakerInfo.Name= Clipboard.BytestoString(preDatas.name);
                    preSpeakerInfo.Notes = Clipboard.BytestoString(preDatas.note);
                    preSpeakerInfo.SpeakerName= Clipboard.BytestoString(preDatas.speakerName);
                    FalseSpeaker.PreSpeakerInfos.Add(preSpeakerInfo);
                }
            }
            
        }
    }
}
