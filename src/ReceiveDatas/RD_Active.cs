/*
 * Decodes fixed-size binary sync and heartbeat packets from several device models and writes their
 * contents into shared channel objects, name tables, basic-state fields and EQ editor pages. Every
 * public entry point first compares the byte count with the marshalled size of its struct and
 * returns false on a mismatch before touching any state; otherwise it converts the bytes with
 * UDP_tool.BytesToStuct. The sync methods then walk a fixed number of channels, copying limiter,
 * volume, delay, mute, polarity and filter values. For each EQ page they set the band types, call
 * the page's type initialiser, place every band thumb on the canvas and redraw the curves. Each
 * setSynData method calls SaveDeviceFNames after the names are written. setHeart_Inf is the
 * periodic status path and keeps a five-step counter and a running maximum temperature in static
 * fields across calls.
 */
using System;
using 上位机控制程序1.Variable;
using 上位机控制程序1.Page;
using System.Runtime.InteropServices;
using 上位机控制程序1.Udp;
using System.Windows.Controls;
using 上位机控制程序1.F400_100;

namespace 上位机控制程序1.ReceiveDatas
{
    /// <summary>
    /// Holds only static members. Every method writes into objects reached through QuanJu and
    /// Clipboard, so those objects (channels, name tables, input and output pages) must already
    /// exist; a null page or channel would raise NullReferenceException part-way through, leaving
    /// earlier channels already updated.
    /// </summary>
    class RD_Active
    {
        /// <summary>
        /// Heartbeat counter shared by all setHeart_Inf calls. It cycles 0,1,2,3,4,0,… and the
        /// output Clip state is copied only when it is 0, so clip flags refresh on one heartbeat in
        /// five.
        /// </summary>
        static int step;
        /// <summary>
        /// Highest rounded channel temperature (CHT) in the current heartbeat. It is reset to 0 at
        /// the start of each setHeart_Inf call, so if every channel reads below zero it stays 0.
        /// </summary>
        static double maxT;//最大温度
        /// <summary>
        /// Applies a full four-channel sync packet. For each channel index 0..3 it picks the
        /// matching input channel, output channel, input EQ page and 10-band output EQ page, copies
        /// limiter, routing, gain-matching and name data, then rebuilds both EQ displays;
        /// device-wide link, bridge, standby and lock fields follow after the loop.
        /// </summary>
        public static bool setSynData_Active(byte[] data)
        {
            // A length that differs from the marshalled struct size means the packet is for
            // another layout; returning false here leaves all shared state unchanged.
            if (Marshal.SizeOf(typeof(SynData_Active)) != data.Length)
            {
                return false;
            }
            SynData_Active syn = (SynData_Active)UDP_tool.BytesToStuct(data, typeof(SynData_Active));
            // The three filter lists are emptied before refilling. Only input_Data and
            // output10_Data are added to below, so after a successful call each holds four entries
            // in channel order (index 0 = channel 1) and output_Data stays empty.
            QuanJu.input_Data.Clear();
            QuanJu.output_Data.Clear();//清除数据
            QuanJu.output10_Data.Clear();
            // The switch maps the loop index to one fixed set of four objects; index 0 uses CH1,
            // CH_out1, input_tongdao1 and out_tongdao1, and so on up to index 3.
            for (int i = 0; i < 4; i++)
            {
                Channels ch = null;
                Channels_out channel_out = null;
                Page_Input_Tongdao_one input_Tongdao_One = null;
                Page_Output_Tongdao_one_10 output_Tongdao_One_10 = null;
                switch (i)
                {
                    case 0:
                        ch = QuanJu.CH1;
                        channel_out = QuanJu.CH_out1;
                        input_Tongdao_One = QuanJu.inputWindow.input_tongdao1;
                        output_Tongdao_One_10 = QuanJu.outputWindow10.out_tongdao1;
                        break;
                    case 1:
                        ch = QuanJu.CH2;
                        channel_out = QuanJu.CH_out2;
                        input_Tongdao_One = QuanJu.inputWindow.input_tongdao2;
                        output_Tongdao_One_10 = QuanJu.outputWindow10.out_tongdao2;
                        break;
                    case 2:
                        ch = QuanJu.CH3;
                        channel_out = QuanJu.CH_out3;
                        input_Tongdao_One = QuanJu.inputWindow.input_tongdao3;
                        output_Tongdao_One_10 = QuanJu.outputWindow10.out_tongdao3;
                        break;
                    case 3:
                        ch = QuanJu.CH4;
                        channel_out = QuanJu.CH_out4;
                        input_Tongdao_One = QuanJu.inputWindow.input_tongdao4;
                        output_Tongdao_One_10 = QuanJu.outputWindow10.out_tongdao4;
                        break;
                    default:
                        return false;
                }
                Synch_Active synch_Active = syn.Syncs[i];
                // The raw filter structs are kept in channel order so that later code can read
                // them by the same index i.
                QuanJu.input_Data.Add(synch_Active.filter_in);
                QuanJu.output10_Data.Add(synch_Active.filter_out);
                channel_out.RMS_Value = synch_Active.RMS_Limiter_out.f_RMS_Limiter_Threshold.RMS_Limiter_Thresholds;
                channel_out.RMS_endTime = synch_Active.RMS_Limiter_out.f_RMS_Limiter_Release.RMS_Limiter_Releases;
                channel_out.RMS_StartTime = synch_Active.RMS_Limiter_out.f_RMS_Limiter_Attack.RMS_Limiter_Attacks;
                // Bypass and auto flags use opposite encodings: RMS_Bypass is true when the byte
                // is 1, while RMS_Auto is true when the byte is 0.
                channel_out.RMS_Bypass = synch_Active.RMS_Limiter_out.f_RMS_Limiter_Bypass.RMS_Limiter_bypass == 1;
                channel_out.RMS_Auto = synch_Active.RMS_Limiter_out.f_RMS_Limiter_Auto.RMS_Limiter_auto == 0;
                // The device maximum is rounded to one decimal and only accepted when above 10;
                // otherwise RMS_max keeps whatever an earlier sync left. Example: 9.96 rounds to
                // 10.0, which is not above 10, so it is ignored; 10.06 rounds to 10.1 and is
                // stored.
                float rms_max = (float)Math.Round(synch_Active.RMS_Limiter_out.RMS_Limiter_max, 1);
                if (rms_max > 10)
                {
                    channel_out.RMS_max = rms_max;
                }
                channel_out.Peak_Value = synch_Active.peak_data_out.f_peak_Limiter_Threshold.peak_Limiter_Thresholds;
                channel_out.Peak_endTime = synch_Active.peak_data_out.f_peak_Limiter_Decay.peak_Limiter_Decays;
                channel_out.Peak_KeepTime = synch_Active.peak_data_out.f_peak_Limiter_hold.peak_Limiter_holds;
                channel_out.Peak_Bypass = synch_Active.peak_data_out.f_peak_Limiter_Bypass.peak_Limiter_bypass == 1;
                // Same rule as the RMS maximum: a rounded peak maximum of 10 or less leaves
                // peak_max unchanged.
                float peak_max = (float)Math.Round(synch_Active.peak_data_out.peak_Limiter_max, 1);
                if (peak_max > 10)
                {
                    channel_out.peak_max = peak_max;
                }
                ch.SignalType = synch_Active.Source;//输入源
                // Mute bytes are inverted: muteInput becomes true when the byte is 0 and false for
                // any other value. The same convention is used for muteOut and NoiseSwitch below.
                ch.muteInput = synch_Active.mute_in == 0;
                // Volumes and gains are rounded to one decimal and delays to two, so values shown
                // never carry more digits than that.
                ch.VolumeInput = Math.Round(synch_Active.vol_In, 1);
                ch.DelayInput = Math.Round(synch_Active.delay_in, 2);
                ch.Delay_Ana = Math.Round(synch_Active.Ana_gain_matching.delay_matching.delay, 2);
                ch.Gain_Ana = Math.Round(synch_Active.Ana_gain_matching.vol_matching.vol, 1);
                ch.Delay_Dig = Math.Round(synch_Active.Dante_gain_matching.delay_matching.delay, 2);
                ch.Gain_Dig = Math.Round(synch_Active.Dante_gain_matching.vol_matching.vol, 1);
                ch.Delay_AES = Math.Round(synch_Active.AES_gain_matching.delay_matching.delay, 2);
                ch.Gain_AES = Math.Round(synch_Active.AES_gain_matching.vol_matching.vol, 1);
                ch.fir_Bypass = synch_Active.fir_bypass == 1;
                // The high-pass frequency shown for the channel is taken from band 0 of the input
                // filter, the same band that the EQ page below draws first.
                ch.EQ_HP_Fre = synch_Active.filter_in.input[0].f_freq.freq_datas;
                ch.sound_Mix.Mute_Mix1 = synch_Active.routing_mixing.matrixs[0].mute_matrix.mute == 1;
                ch.sound_Mix.Mute_Mix2 = synch_Active.routing_mixing.matrixs[1].mute_matrix.mute == 1;
                ch.sound_Mix.Mute_Mix3 = synch_Active.routing_mixing.matrixs[2].mute_matrix.mute == 1;
                ch.sound_Mix.Mute_Mix4 = synch_Active.routing_mixing.matrixs[3].mute_matrix.mute == 1;
                ch.sound_Mix.Vol_Mix1 = Math.Round(synch_Active.routing_mixing.matrixs[0].vol_matrix.vol, 1);
                ch.sound_Mix.Vol_Mix2 = Math.Round(synch_Active.routing_mixing.matrixs[1].vol_matrix.vol, 1);
                ch.sound_Mix.Vol_Mix3 = Math.Round(synch_Active.routing_mixing.matrixs[2].vol_matrix.vol, 1);
                ch.sound_Mix.Vol_Mix4 = Math.Round(synch_Active.routing_mixing.matrixs[3].vol_matrix.vol, 1);
                // Names arrive as fixed byte arrays and are turned into strings with
                // Clipboard.BytestoString before being stored under channel index i.
                QuanJu.SourceNames.setSourceName(i, Clipboard.BytestoString(synch_Active.Source_name));
                QuanJu.OutNames.setOutName(i, Clipboard.BytestoString(synch_Active.speaker_name));
                channel_out.VolumeOut = Math.Round(synch_Active.vol_out, 1);
                channel_out.Polarity = synch_Active.Inverted_data_out == 1;
                channel_out.DelayOut = Math.Round(synch_Active.delay_out, 2);
                channel_out.muteOut = synch_Active.mute_out == 0;
                channel_out.CPCR = synch_Active.dzdy;
                channel_out.NoiseSwitch = synch_Active.Noise_out == 0;//噪声开关
                channel_out.LoadData = Math.Round(synch_Active.load_data, 1);
                // Dynamic EQ data is handed to RD_All together with the channel index, so RD_All
                // must accept indexes 0..3.
                RD_All.setDEQ(synch_Active.deqData, i);
                // The checkbox state decides the canvas state: a bypassed filter disables its
                // drawing canvas so its thumbs cannot be dragged.
                input_Tongdao_One.tongdaoBypass.IsChecked = synch_Active.filter_in.f_CH_bypass.bypass_datas == 1;
                if (input_Tongdao_One.tongdaoBypass.IsChecked == true)
                {
                    input_Tongdao_One.canvas1.IsEnabled = false;
                }
                else
                {
                    input_Tongdao_One.canvas1.IsEnabled = true;
                }
                output_Tongdao_One_10.H.tongdaoBypass.IsChecked = synch_Active.filter_out.f_CH_bypass.bypass_datas == 1;
                if (output_Tongdao_One_10.H.tongdaoBypass.IsChecked == true)
                {
                    output_Tongdao_One_10.canvas1.IsEnabled = false;
                }
                else
                {
                    output_Tongdao_One_10.canvas1.IsEnabled = true;
                }
                // senddata_flag is set to 1 for the whole time the page's band values, text boxes
                // and thumbs are being written, and reset to 0 just before the curves are redrawn.
                input_Tongdao_One.senddata_flag = 1;
                // All ten band types are written before Init_Type runs, so the page's type
                // initialisation sees the new types; the boost, frequency and Q writes come only
                // afterwards.
                for (int j = 0; j < 10; j++)
                {
                    input_Tongdao_One.eq_math.EQ_duan_list[j].EQduan_type = synch_Active.filter_in.input[j].f_Type.type_datas;
                }
                input_Tongdao_One.Init_Type();
                for (int j = 0; j < 10; j++)
                {
                    // dBForY converts the boost in dB to a vertical canvas coordinate, which the
                    // SetTop call below uses to place the thumb.
                    input_Tongdao_One.eq_math.EQ_duan_list[j].EQduan_Boost = input_Tongdao_One.eq_math.dBForY(synch_Active.filter_in.input[j].f_boost.boost_datas);
                    // A stored frequency of 0 is drawn at the 20 Hz position instead of being
                    // passed to HzForX, while the Fre text box still shows 0.
                    if (synch_Active.filter_in.input[j].f_freq.freq_datas == 0)
                    {
                        input_Tongdao_One.eq_math.EQ_duan_list[j].EQduan_Hz = input_Tongdao_One.eq_math.HzForX(20);
                    }
                    else
                    {
                        input_Tongdao_One.eq_math.EQ_duan_list[j].EQduan_Hz = input_Tongdao_One.eq_math.HzForX(synch_Active.filter_in.input[j].f_freq.freq_datas);
                    }
                    input_Tongdao_One.eq_math.EQ_duan_list[j].EQduan_Q = Math.Round(synch_Active.filter_in.input[j].f_Q.Q_datas, 2);
                    // The text boxes show the raw device values, not the rounded ones: EQduan_Q is
                    // rounded to two decimals but the Q box shows the full value, and the
                    // frequency box truncates by the int cast, so 99.9 Hz shows as 99.
                    input_Tongdao_One.eq_math.My_EQs[j].Boost.Text = synch_Active.filter_in.input[j].f_boost.boost_datas.ToString();
                    input_Tongdao_One.eq_math.My_EQs[j].Fre.Text = ((int)synch_Active.filter_in.input[j].f_freq.freq_datas).ToString();
                    input_Tongdao_One.eq_math.My_EQs[j].Q.Text = synch_Active.filter_in.input[j].f_Q.Q_datas.ToString();
                    // Centres the thumb vertically on the band's boost point, with the canvas
                    // mid-height as zero. Example: EQduan_Boost -40, thumb height 20, canvas
                    // height 300 gives top = -40 - 10 + 150 = 100.
                    Canvas.SetTop(input_Tongdao_One.thumbs[j], input_Tongdao_One.eq_math.EQ_duan_list[j].EQduan_Boost - input_Tongdao_One.thumbs[j].Height / 2 + input_Tongdao_One.eq_math.canvas_ActualHeight / 2);
                    // Centres the thumb horizontally on the frequency position; a 20-pixel-wide
                    // thumb at x = 200 gets left = 190.
                    Canvas.SetLeft(input_Tongdao_One.thumbs[j], input_Tongdao_One.eq_math.EQ_duan_list[j].EQduan_Hz - input_Tongdao_One.thumbs[j].Width / 2);
                }
                input_Tongdao_One.senddata_flag = 0;
                // Curves are rebuilt only after every band has its final values, first across all
                // ten bands and then for band 0 alone.
                input_Tongdao_One.eq_math.setPloyLine2(10);
                input_Tongdao_One.eq_math.setPloyLine(10);
                input_Tongdao_One.eq_math.setPloyLine_one2(0);
                input_Tongdao_One.eq_math.ChangePolyline();
                input_Tongdao_One.eq_math.ChangePloy_one(0);


                // The output page's bypass checkbox and canvas state are applied again from the
                // same byte before its bands are loaded.
                output_Tongdao_One_10.H.tongdaoBypass.IsChecked = synch_Active.filter_out.f_CH_bypass.bypass_datas == 1;
                if (output_Tongdao_One_10.H.tongdaoBypass.IsChecked == true)
                {
                    output_Tongdao_One_10.canvas1.IsEnabled = false;
                }
                else
                {
                    output_Tongdao_One_10.canvas1.IsEnabled = true;
                }
                // The output page follows the same order as the input page: flag raised, ten
                // types, Init_TypeH, then boost, frequency, Q, text and thumb positions, flag
                // lowered and curves redrawn.
                output_Tongdao_One_10.senddata_flag = 1;
                for (int j = 0; j < 10; j++)
                {
                    output_Tongdao_One_10.EqMath_H.EQ_duan_list[j].EQduan_type = synch_Active.filter_out.input[j].f_Type.type_datas;
                }
                output_Tongdao_One_10.Init_TypeH();
                for (int j = 0; j < 10; j++)
                {
                    output_Tongdao_One_10.EqMath_H.EQ_duan_list[j].EQduan_Boost = output_Tongdao_One_10.EqMath_H.dBForY(synch_Active.filter_out.input[j].f_boost.boost_datas);
                    if (synch_Active.filter_out.input[j].f_freq.freq_datas == 0)
                    {
                        output_Tongdao_One_10.EqMath_H.EQ_duan_list[j].EQduan_Hz = output_Tongdao_One_10.EqMath_H.HzForX(20);
                    }
                    else
                    {
                        output_Tongdao_One_10.EqMath_H.EQ_duan_list[j].EQduan_Hz = output_Tongdao_One_10.EqMath_H.HzForX(synch_Active.filter_out.input[j].f_freq.freq_datas);
                    }
                    output_Tongdao_One_10.EqMath_H.EQ_duan_list[j].EQduan_Q = Math.Round(synch_Active.filter_out.input[j].f_Q.Q_datas, 2);
                    output_Tongdao_One_10.EqMath_H.My_EQs[j].Boost.Text = synch_Active.filter_out.input[j].f_boost.boost_datas.ToString();
                    output_Tongdao_One_10.EqMath_H.My_EQs[j].Fre.Text = ((int)synch_Active.filter_out.input[j].f_freq.freq_datas).ToString();
                    output_Tongdao_One_10.EqMath_H.My_EQs[j].Q.Text = synch_Active.filter_out.input[j].f_Q.Q_datas.ToString();
                    Canvas.SetTop(output_Tongdao_One_10.thumbs_H[j], output_Tongdao_One_10.EqMath_H.EQ_duan_list[j].EQduan_Boost - output_Tongdao_One_10.thumbs_H[j].Height / 2 + output_Tongdao_One_10.EqMath_H.canvas_ActualHeight / 2);
                    Canvas.SetLeft(output_Tongdao_One_10.thumbs_H[j], output_Tongdao_One_10.EqMath_H.EQ_duan_list[j].EQduan_Hz - output_Tongdao_One_10.thumbs_H[j].Width / 2);
                }
                output_Tongdao_One_10.senddata_flag = 0;
                output_Tongdao_One_10.EqMath_H.setPloyLine2(10);
                output_Tongdao_One_10.EqMath_H.setPloyLine(10);
                output_Tongdao_One_10.EqMath_H.setPloyLine_one2(0);
                output_Tongdao_One_10.EqMath_H.ChangePolyline();
                output_Tongdao_One_10.EqMath_H.ChangePloy_one(0);
            }
            // Link settings are applied once for the whole device after every channel has been
            // loaded.
            RD_44_IAG.setLinks(syn.link_input, syn.link_output);//44模式
            // A bridge byte of 0 sets bridgeOut true. Only CH_out1 and CH_out3 carry the flag, one
            // for each output pair.
            QuanJu.CH_out1.bridgeOut = syn.bridges[0].Bridge == 0;//通路1和2为一个桥接
            QuanJu.CH_out3.bridgeOut = syn.bridges[1].Bridge == 0;//通路3和4为一个桥接
            // RunState is true only for a standby byte of exactly 1, and RotaryLock likewise only
            // for a lock byte of 1.
            QuanJu.Basic1.RunState = syn.Standbys.Standby == 1;//运行状态
            QuanJu.Basic1.RotaryLock = syn.encoder_to_lock.Rotary_lock == 1;//旋钮锁定
            QuanJu.Basic1.ScenarioModeName = Clipboard.BytestoString(syn.Scene_mode_name);
            QuanJu.Basic1.MonoMode = syn.mono_mode;

            // This call runs after all channel names have been set in the loop.
            FileTools.FalseSpeaker.SaveDeviceFNames();//通过设备型号读取喇叭型号，在FileTools里面
            return true;
        }

        /// <summary>
        /// Handles the periodic status packet: per-channel input signal state and level, output
        /// temperature, current, voltage and clip, a derived impedance value, plus power-stage
        /// temperature and overall state, which is also reported through VALLALOR_TCPclient.
        /// </summary>
        public static bool setHeart_Inf(byte[] data)
        {
            if (Marshal.SizeOf(typeof(Heart_Inf_Active)) != data.Length)
            {
                return false;
            }
            Heart_Inf_Active syn = (Heart_Inf_Active)UDP_tool.BytesToStuct(data, typeof(Heart_Inf_Active));
            // The maximum is rebuilt from scratch each heartbeat, so a temperature that has
            // dropped is no longer reported as the maximum.
            maxT = 0;
            for (int i = 0; i < 4; i++)
            {
                // Each index i is read from the same position in the packet arrays; the arrays
                // must hold at least four entries or the loop throws IndexOutOfRangeException.
                Clipboard.getCHInput(i).SignalState = syn.States_In[i];
                Channels_out channels_Out = Clipboard.getCHOutput(i);
                // Temperature is rounded to whole degrees, and current and voltage to one decimal,
                // before anything is derived from them.
                channels_Out.CHT = Math.Round(syn.Ts[i], 0);
                channels_Out.CHA = Math.Round(syn.As[i], 1);
                double v = Math.Round(syn.Vs[i], 1);
                channels_Out.CHV = v;
                // Clip is copied only on the heartbeat where step is 0; on the other four the
                // previous clip state is kept on screen.
                if (step == 0)
                {
                    channels_Out.Clip = syn.States[i];
                }
                Clipboard.getCHInput(i).SignalValue = syn.Vs_In[i];
                // maxT is compared with the rounded CHT, so MAX_T below is always a whole number.
                if (channels_Out.CHT > maxT)
                {
                    maxT = channels_Out.CHT;
                }
                // The zero test uses the rounded current, so any current under 0.05 (which rounds
                // to 0.0) gives CHZ 0 instead of a division by zero or an infinite value.
                if (channels_Out.CHA == 0)
                {
                    channels_Out.CHZ = 0;
                }
                else
                {
                    // CHZ is the rounded voltage divided by the rounded current. Example: CHV 40.0
                    // and CHA 3.0 give 13.333…, stored as 13.3.
                    channels_Out.CHZ = Math.Round(channels_Out.CHV / channels_Out.CHA, 1);
                }

            }
            // PowrT comes from the last element of Ts; it is a separate reading only when Ts has
            // more than four entries, otherwise it repeats the fourth channel's temperature.
            QuanJu.Basic1.PowrT = Math.Round(syn.Ts[syn.Ts.Length - 1], 0);
            // MAX_T is the larger of the power temperature and the highest channel temperature.
            // Example: channels 45, 52, 48, 50 and PowrT 49 give 52.
            QuanJu.Basic1.MAX_T = QuanJu.Basic1.PowrT > maxT ? QuanJu.Basic1.PowrT : maxT;
            // The overall state is computed by RD_All.getState after the per-channel values above
            // are in place, and is sent as an int every heartbeat.
            QuanJu.Basic1.PowrState = RD_All.getState();
            VALLALOR_TCPclient.Nware_monitor(UDP.ClientIP, (int)QuanJu.Basic1.PowrState);
            // step counts 1,2,3,4 and on reaching 5 wraps to 0, so the Clip update above runs
            // every fifth call.
            step++;
            if (step >= 5)
            {
                step = 0;
            }
            return true;
        }

        /// <summary>
        /// Two-channel variant: 10-band input EQ pages, 7-band output EQ pages on outputWindow (not
        /// outputWindow10), and reverb settings copied into CH3 after the loop.
        /// </summary>
        public static bool setSynData_LT110C_A(byte[] data)
        {
            if (Marshal.SizeOf(typeof(SynData_LT110C_A)) != data.Length)
            {
                return false;
            }
            SynData_LT110C_A syn = (SynData_LT110C_A)UDP_tool.BytesToStuct(data, typeof(SynData_LT110C_A));
            // Only input_Data and output_Data are emptied and refilled here; output10_Data is left
            // as the previous sync set it.
            QuanJu.input_Data.Clear();
            QuanJu.output_Data.Clear();//清除数据
            // Any index other than 0 or 1 would return false, but the loop bound keeps i within
            // 0..1.
            for (int i = 0; i < 2; i++)
            {
                Channels ch = null;
                Channels_out channel_out = null;
                Page_Input_Tongdao_one input_Tongdao_One = null;
                Page_Output_Tongdao_one output_Tongdao_One = null;
                switch (i)
                {
                    case 0:
                        ch = QuanJu.CH1;
                        channel_out = QuanJu.CH_out1;
                        input_Tongdao_One = QuanJu.inputWindow.input_tongdao1;
                        output_Tongdao_One = QuanJu.outputWindow.out_tongdao1;
                        break;
                    case 1:
                        ch = QuanJu.CH2;
                        channel_out = QuanJu.CH_out2;
                        input_Tongdao_One = QuanJu.inputWindow.input_tongdao2;
                        output_Tongdao_One = QuanJu.outputWindow.out_tongdao2;
                        break;
                    default:
                        return false;
                }
                // The struct type differs from the four-channel variant, but the fields read below
                // share the same names and meanings.
                Synch_LT110C_A synch_Active = syn.Syncs[i];
                QuanJu.input_Data.Add(synch_Active.filter_in);
                QuanJu.output_Data.Add(synch_Active.filter_out);
                channel_out.RMS_Value = synch_Active.RMS_Limiter_out.f_RMS_Limiter_Threshold.RMS_Limiter_Thresholds;
                channel_out.RMS_endTime = synch_Active.RMS_Limiter_out.f_RMS_Limiter_Release.RMS_Limiter_Releases;
                channel_out.RMS_StartTime = synch_Active.RMS_Limiter_out.f_RMS_Limiter_Attack.RMS_Limiter_Attacks;
                channel_out.RMS_Bypass = synch_Active.RMS_Limiter_out.f_RMS_Limiter_Bypass.RMS_Limiter_bypass == 1;
                channel_out.RMS_Auto = synch_Active.RMS_Limiter_out.f_RMS_Limiter_Auto.RMS_Limiter_auto == 0;
                float rms_max = (float)Math.Round(synch_Active.RMS_Limiter_out.RMS_Limiter_max, 1);
                if (rms_max > 10)
                {
                    channel_out.RMS_max = rms_max;
                }
                channel_out.Peak_Value = synch_Active.peak_data_out.f_peak_Limiter_Threshold.peak_Limiter_Thresholds;
                channel_out.Peak_endTime = synch_Active.peak_data_out.f_peak_Limiter_Decay.peak_Limiter_Decays;
                channel_out.Peak_KeepTime = synch_Active.peak_data_out.f_peak_Limiter_hold.peak_Limiter_holds;
                channel_out.Peak_Bypass = synch_Active.peak_data_out.f_peak_Limiter_Bypass.peak_Limiter_bypass == 1;
                float peak_max = (float)Math.Round(synch_Active.peak_data_out.peak_Limiter_max, 1);
                if (peak_max > 10)
                {
                    channel_out.peak_max = peak_max;
                }
                // Unlike the four-channel path, no signal type, input delay, gain matching or mix
                // matrix is read for this model.
                ch.VolumeInput = Math.Round(synch_Active.vol_In, 1);
                ch.muteInput = synch_Active.mute_in == 0;
                ch.EQ_HP_Fre = synch_Active.filter_in.input[0].f_freq.freq_datas;
                QuanJu.SourceNames.setSourceName(i, Clipboard.BytestoString(synch_Active.Source_name));
                QuanJu.OutNames.setOutName(i, Clipboard.BytestoString(synch_Active.speaker_name));
                channel_out.VolumeOut = Math.Round(synch_Active.vol_out, 1);
                channel_out.Polarity = synch_Active.Inverted_data_out == 1;
                channel_out.DelayOut = Math.Round(synch_Active.delay_out, 2);
                channel_out.muteOut = synch_Active.mute_out == 0;
                channel_out.NoiseSwitch = synch_Active.Noise_out == 0;
                channel_out.LoadData = Math.Round(synch_Active.load_data, 1);
                input_Tongdao_One.tongdaoBypass.IsChecked = synch_Active.filter_in.f_CH_bypass.bypass_datas == 1;
                if (input_Tongdao_One.tongdaoBypass.IsChecked == true)
                {
                    input_Tongdao_One.canvas1.IsEnabled = false;
                }
                else
                {
                    input_Tongdao_One.canvas1.IsEnabled = true;
                }
                // The output bypass checkbox sits on the page's H part, while the canvas it
                // enables or disables belongs to the page itself.
                output_Tongdao_One.H.tongdaoBypass.IsChecked = synch_Active.filter_out.f_CH_bypass.bypass_datas == 1;
                if (output_Tongdao_One.H.tongdaoBypass.IsChecked == true)
                {
                    output_Tongdao_One.canvas1.IsEnabled = false;
                }
                else
                {
                    output_Tongdao_One.canvas1.IsEnabled = true;
                }
                input_Tongdao_One.senddata_flag = 1;
                for (int j = 0; j < 10; j++)
                {
                    input_Tongdao_One.eq_math.EQ_duan_list[j].EQduan_type = synch_Active.filter_in.input[j].f_Type.type_datas;
                }
                input_Tongdao_One.Init_Type();
                for (int j = 0; j < 10; j++)
                {
                    input_Tongdao_One.eq_math.EQ_duan_list[j].EQduan_Boost = input_Tongdao_One.eq_math.dBForY(synch_Active.filter_in.input[j].f_boost.boost_datas);
                    if (synch_Active.filter_in.input[j].f_freq.freq_datas == 0)
                    {
                        input_Tongdao_One.eq_math.EQ_duan_list[j].EQduan_Hz = input_Tongdao_One.eq_math.HzForX(20);
                    }
                    else
                    {
                        input_Tongdao_One.eq_math.EQ_duan_list[j].EQduan_Hz = input_Tongdao_One.eq_math.HzForX(synch_Active.filter_in.input[j].f_freq.freq_datas);
                    }
                    input_Tongdao_One.eq_math.EQ_duan_list[j].EQduan_Q = Math.Round(synch_Active.filter_in.input[j].f_Q.Q_datas, 2);
                    input_Tongdao_One.eq_math.My_EQs[j].Boost.Text = synch_Active.filter_in.input[j].f_boost.boost_datas.ToString();
                    input_Tongdao_One.eq_math.My_EQs[j].Fre.Text = ((int)synch_Active.filter_in.input[j].f_freq.freq_datas).ToString();
                    input_Tongdao_One.eq_math.My_EQs[j].Q.Text = synch_Active.filter_in.input[j].f_Q.Q_datas.ToString();
                    Canvas.SetTop(input_Tongdao_One.thumbs[j], input_Tongdao_One.eq_math.EQ_duan_list[j].EQduan_Boost - input_Tongdao_One.thumbs[j].Height / 2 + input_Tongdao_One.eq_math.canvas_ActualHeight / 2);
                    Canvas.SetLeft(input_Tongdao_One.thumbs[j], input_Tongdao_One.eq_math.EQ_duan_list[j].EQduan_Hz - input_Tongdao_One.thumbs[j].Width / 2);
                }
                input_Tongdao_One.senddata_flag = 0;
                input_Tongdao_One.eq_math.setPloyLine2(10);
                input_Tongdao_One.eq_math.setPloyLine(10);
                input_Tongdao_One.eq_math.setPloyLine_one2(0);
                input_Tongdao_One.eq_math.ChangePolyline();
                input_Tongdao_One.eq_math.ChangePloy_one(0);

                output_Tongdao_One.senddata_flag = 1;
                // Output bands come from filter_out.output and only seven are loaded, types first
                // and then Init_TypeH, matching the seven-band output page.
                for (int j = 0; j < 7; j++)
                {
                    output_Tongdao_One.EqMath_H.EQ_duan_list[j].EQduan_type = synch_Active.filter_out.output[j].f_Type.type_datas;
                }
                output_Tongdao_One.Init_TypeH();
                for (int j = 0; j < 7; j++)
                {
                    output_Tongdao_One.EqMath_H.EQ_duan_list[j].EQduan_Boost = output_Tongdao_One.EqMath_H.dBForY(synch_Active.filter_out.output[j].f_boost.boost_datas);
                    if (synch_Active.filter_out.output[j].f_freq.freq_datas == 0)
                    {
                        output_Tongdao_One.EqMath_H.EQ_duan_list[j].EQduan_Hz = output_Tongdao_One.EqMath_H.HzForX(20);
                    }
                    else
                    {
                        output_Tongdao_One.EqMath_H.EQ_duan_list[j].EQduan_Hz = output_Tongdao_One.EqMath_H.HzForX(synch_Active.filter_out.output[j].f_freq.freq_datas);
                    }

                    output_Tongdao_One.EqMath_H.EQ_duan_list[j].EQduan_Q = Math.Round(synch_Active.filter_out.output[j].f_Q.Q_datas, 2);

                    output_Tongdao_One.EqMath_H.My_EQs[j].Boost.Text = synch_Active.filter_out.output[j].f_boost.boost_datas.ToString();
                    output_Tongdao_One.EqMath_H.My_EQs[j].Fre.Text = ((int)synch_Active.filter_out.output[j].f_freq.freq_datas).ToString();
                    output_Tongdao_One.EqMath_H.My_EQs[j].Q.Text = synch_Active.filter_out.output[j].f_Q.Q_datas.ToString();
                    Canvas.SetTop(output_Tongdao_One.thumbs_H[j], output_Tongdao_One.EqMath_H.EQ_duan_list[j].EQduan_Boost - output_Tongdao_One.thumbs_H[j].Height / 2 + output_Tongdao_One.EqMath_H.canvas_ActualHeight / 2);
                    Canvas.SetLeft(output_Tongdao_One.thumbs_H[j], output_Tongdao_One.EqMath_H.EQ_duan_list[j].EQduan_Hz - output_Tongdao_One.thumbs_H[j].Width / 2);
                }
                output_Tongdao_One.senddata_flag = 0;
                // The band count passed to the redraw calls is 7 here so that the curve is drawn
                // only from the loaded bands.
                output_Tongdao_One.EqMath_H.setPloyLine2(7);
                output_Tongdao_One.EqMath_H.setPloyLine(7);
                output_Tongdao_One.EqMath_H.setPloyLine_one2(0);
                output_Tongdao_One.EqMath_H.ChangePolyline();
                output_Tongdao_One.EqMath_H.ChangePloy_one(0);
            }
            // Links, standby and rotary lock are device-wide and applied once after both channels.
            RD_44_IAG.setLinks(syn.link_input, syn.link_output);//44模式
            QuanJu.Basic1.RunState = syn.Standbys.Standby == 1;//运行状态
            QuanJu.Basic1.RotaryLock = syn.encoder_to_lock.Rotary_lock == 1;//旋钮锁定

            // CH3 has no EQ page in this model; its volume, mute, delay and feedback come from the
            // reverb fields, using the same mute-byte-0-is-true rule.
            QuanJu.CH3.VolumeInput = Math.Round(syn.reverb_vol, 1);
            QuanJu.CH3.muteInput = syn.reverb_mute == 0;
            QuanJu.CH3.DelayInput = Math.Round(syn.reverb_delay, 2);
            QuanJu.CH3.FeedBack = syn.feedback;
            QuanJu.Basic1.ScenarioModeName = Clipboard.BytestoString(syn.Scene_mode_name);
            FileTools.FalseSpeaker.SaveDeviceFNames();//通过设备型号读取喇叭型号，在FileTools里面
            return true;
        }

        /// <summary>
        /// Four-channel model whose per-channel arrays also carry a fifth entry at index 4. Channel
        /// values are written through Clipboard accessors, and each channel's seven-band filter is
        /// passed on to setCH_EQLND.
        /// </summary>
        public static bool setSynData_LND118(byte[] data)
        {
            if (Marshal.SizeOf(typeof(SynData_LND118)) != data.Length)
            {
                return false;
            }
            SynData_LND118 synData_LND118 = (SynData_LND118)UDP_tool.BytesToStuct(data, typeof(SynData_LND118));
            // Only input 0 receives a signal type; the other inputs keep their previous value.
            Clipboard.getCHInput(0).SignalType = synData_LND118.Source;
            // Index 4 is handled before the loop and gets only volume, output mute and polarity.
            Clipboard.getCHInput(4).VolumeInput = synData_LND118.vols[4];
            Clipboard.getCHOutput(4).muteOut = synData_LND118.mutes[4] == 0;
            Clipboard.getCHOutput(4).Polarity = synData_LND118.Phases[4] == 1;
            for (int i = 0; i < 4; i++)
            {
                Clipboard.getCHInput(i).VolumeInput = synData_LND118.vols[i];
                Clipboard.getCHOutput(i).muteOut = synData_LND118.mutes[i] == 0;
                Clipboard.getCHOutput(i).Polarity = synData_LND118.Phases[i] == 1;
                // Delays and volumes are stored as received, without the rounding used by the
                // other models.
                Clipboard.getCHOutput(i).DelayOut = synData_LND118.delays[i];
                Clipboard.getCHOutput(i).Peak_Value = synData_LND118.peak_datas[i].f_peak_Limiter_Threshold.peak_Limiter_Thresholds;
                Clipboard.getCHOutput(i).Peak_endTime = synData_LND118.peak_datas[i].f_peak_Limiter_Decay.peak_Limiter_Decays;
                Clipboard.getCHOutput(i).Peak_KeepTime = synData_LND118.peak_datas[i].f_peak_Limiter_hold.peak_Limiter_holds;
                Clipboard.getCHOutput(i).Peak_Bypass = synData_LND118.peak_datas[i].f_peak_Limiter_Bypass.peak_Limiter_bypass == 1;
                float peak_max = (float)Math.Round(synData_LND118.peak_datas[i].peak_Limiter_max, 1);
                if (peak_max > 10)
                {
                    Clipboard.getCHOutput(i).peak_max = peak_max;
                }
                Clipboard.getCHOutput(i).NoiseSwitch = synData_LND118.Noises[i] == 0;
                Clipboard.getCHOutput(i).LoadData = Math.Round(synData_LND118.load_datas[i], 1);
                // setCH_EQLND picks the LND page from i; passing i keeps channel 0 on
                // input_tongdao1 through channel 3 on input_tongdao4.
                setCH_EQLND(i, synData_LND118.Filters[i]);
            }
            // Bridge bytes use the same rule as elsewhere: 0 means bridged.
            QuanJu.CH_out1.bridgeOut = synData_LND118.bridges[0].Bridge == 0;//通路1和2为一个桥接
            QuanJu.CH_out3.bridgeOut = synData_LND118.bridges[1].Bridge == 0;//通路3和4为一个桥接
            // The packet carries two source names but four speaker names, so source names at
            // indexes 2 and 3 are not touched.
            QuanJu.SourceNames.setSourceName(0, Clipboard.BytestoString(synData_LND118.Source1_name));
            QuanJu.SourceNames.setSourceName(1, Clipboard.BytestoString(synData_LND118.Source2_name));
            QuanJu.OutNames.setOutName(0, Clipboard.BytestoString(synData_LND118.speaker1_name));
            QuanJu.OutNames.setOutName(1, Clipboard.BytestoString(synData_LND118.speaker2_name));
            QuanJu.OutNames.setOutName(2, Clipboard.BytestoString(synData_LND118.speaker3_name));
            QuanJu.OutNames.setOutName(3, Clipboard.BytestoString(synData_LND118.speaker4_name));
            QuanJu.Basic1.RunState = synData_LND118.Standbys.Standby == 1;//运行状态
            QuanJu.Basic1.ScenarioModeName = Clipboard.BytestoString(synData_LND118.Scene_mode_name);
            FileTools.FalseSpeaker.SaveDeviceFNames();//通过设备型号读取喇叭型号，在FileTools里面
            return true;
        }

        /// <summary>
        /// Loads one seven-band filter into one LND EQ page: bypass checkbox and canvas state, then
        /// each band's position, values and text, then type initialisation, curve redraw and the
        /// bypass overlay.
        /// </summary>
        public static void setCH_EQLND(int td, Struct_test.filter_data_7 filter7_data)
        {
            F400_100.Page_Tongdao_7 eQWindowTD = null;
            // Indexes 1, 2 and 3 select pages 2, 3 and 4; 0 and any other value, including
            // negatives or 4 and above, fall to page 1.
            switch (td)
            {
                case 1:
                    eQWindowTD = QuanJu.EQW_LND.input_tongdao2;
                    break;
                case 2:
                    eQWindowTD = QuanJu.EQW_LND.input_tongdao3;
                    break;
                case 3:
                    eQWindowTD = QuanJu.EQW_LND.input_tongdao4;
                    break;
                default:
                    eQWindowTD = QuanJu.EQW_LND.input_tongdao1;
                    break;
            }
            // IsChecked is assigned a plain bool here, so the .Value read on the next line cannot
            // hit a null.
            eQWindowTD.tongdaoBypass.IsChecked = filter7_data.f_CH_bypass.bypass_datas == 1;//旁路
            if (eQWindowTD.tongdaoBypass.IsChecked.Value)
            {
                eQWindowTD.canvas1.IsEnabled = false;
            }
            else
            {
                eQWindowTD.canvas1.IsEnabled = true;
            }
            // The flag stays at 1 until after Init_Type has run, which is later than in the other
            // EQ loaders.
            eQWindowTD.senddata_flag = 1;
            try
            {
                // The filter array and the page lists must each have at least seven entries; any
                // exception in this loop ends the program through the catch below.
                for (int i = 0; i < 7; i++)
                {
                    eQWindowTD.eq_math.EQ_duan_list[i].EQduan_Boost = eQWindowTD.eq_math.dBForY(filter7_data.filter[i].f_boost.boost_datas);
                    // Unlike the other EQ loaders, a frequency of 0 is passed straight to HzForX
                    // rather than being replaced by 20 Hz.
                    eQWindowTD.eq_math.EQ_duan_list[i].EQduan_Hz = eQWindowTD.eq_math.HzForX(filter7_data.filter[i].f_freq.freq_datas);
                    eQWindowTD.eq_math.EQ_duan_list[i].EQduan_Q = Math.Round(filter7_data.filter[i].f_Q.Q_datas, 2);
                    // Type is set in the same pass as boost, frequency and Q, and Init_Type runs
                    // only after the whole loop.
                    eQWindowTD.eq_math.EQ_duan_list[i].EQduan_type = filter7_data.filter[i].f_Type.type_datas;
                    eQWindowTD.eq_math.My_EQs[i].Boost.Text = filter7_data.filter[i].f_boost.boost_datas.ToString();
                    eQWindowTD.eq_math.My_EQs[i].Fre.Text = ((int)filter7_data.filter[i].f_freq.freq_datas).ToString();
                    eQWindowTD.eq_math.My_EQs[i].Q.Text = filter7_data.filter[i].f_Q.Q_datas.ToString();
                    Canvas.SetTop(eQWindowTD.thumbs[i], eQWindowTD.eq_math.EQ_duan_list[i].EQduan_Boost - eQWindowTD.thumbs[i].Height / 2 + eQWindowTD.eq_math.canvas_ActualHeight / 2);
                    Canvas.SetLeft(eQWindowTD.thumbs[i], eQWindowTD.eq_math.EQ_duan_list[i].EQduan_Hz - eQWindowTD.thumbs[i].Width / 2);
                }
            }
            catch (Exception e)
            {
                // The exception message is appended to a fixed English text and shown with
                // TipMessage before the process ends.
                MainWindow.TipMessage(1, "Data acceptance is abnormal. Please restart the software\r\n" + e.Message);
                // Environment.Exit(0) terminates the process with exit code 0, so nothing after
                // this line, and no later caller code, runs.
                Environment.Exit(0);
            }
            eQWindowTD.Init_Type();
            eQWindowTD.senddata_flag = 0;
            eQWindowTD.eq_math.setPloyLine2(7);
            eQWindowTD.eq_math.setPloyLine(7);
            eQWindowTD.eq_math.setPloyLine_one2(0);
            eQWindowTD.eq_math.ChangePolyline();
            eQWindowTD.eq_math.ChangePloy_one(0);
            // After the curves are drawn, the page's bypass overlay is applied for all seven bands
            // from the checkbox state set above.
            if (eQWindowTD.tongdaoBypass.IsChecked == true)
            {
                eQWindowTD.eq_math.CH_bypass_ON(7);
            }
            else
            {
                eQWindowTD.eq_math.CH_bypass_OFF(7);
            }
        }

        /// <summary>
        /// Single-input, three-output model. The input EQ is handed to RD_All.Input_eq and each
        /// output's filter to RD_All.Output_eq, with no per-band code in this class.
        /// </summary>
        public static bool setSynData_AT1800D(byte[] data)
        {
            if (Marshal.SizeOf(typeof(SynData_AT1800D)) != data.Length)
            {
                return false;
            }
            SynData_AT1800D synData_AT1800D = (SynData_AT1800D)UDP_tool.BytesToStuct(data, typeof(SynData_AT1800D));
            // Input volume is stored as received, without rounding.
            Clipboard.getCHInput(0).VolumeInput = synData_AT1800D.volIn;
            Clipboard.getCHInput(0).muteInput = synData_AT1800D.muteIn == 0;

            // The input filter is applied for channel 0 before any output is updated.
            RD_All.Input_eq(synData_AT1800D.filter_in, 0);
            // Exactly three outputs are read; output indexes from 3 up are left unchanged.
            for (int i = 0; i < 3; i++)
            {
                Clipboard.getCHOutput(i).Peak_Value = synData_AT1800D.peak_datas[i].f_peak_Limiter_Threshold.peak_Limiter_Thresholds;
                Clipboard.getCHOutput(i).Peak_endTime = synData_AT1800D.peak_datas[i].f_peak_Limiter_Decay.peak_Limiter_Decays;
                Clipboard.getCHOutput(i).Peak_KeepTime = synData_AT1800D.peak_datas[i].f_peak_Limiter_hold.peak_Limiter_holds;
                Clipboard.getCHOutput(i).Peak_Bypass = synData_AT1800D.peak_datas[i].f_peak_Limiter_Bypass.peak_Limiter_bypass == 1;
                float peak_max = (float)Math.Round(synData_AT1800D.peak_datas[i].peak_Limiter_max, 1);
                if (peak_max > 10)
                {
                    Clipboard.getCHOutput(i).peak_max = peak_max;
                }
                // For the RMS limiter only its maximum is read for this model; threshold, attack,
                // release, bypass and auto are not copied.
                float rms_max = (float)Math.Round(synData_AT1800D.RMS_datas[i].RMS_Limiter_max, 1);
                if (rms_max > 10)
                {
                    Clipboard.getCHOutput(i).RMS_max =rms_max;
                }

                Clipboard.getCHOutput(i).muteOut = synData_AT1800D.mutes_Out[i] == 0;
                Clipboard.getCHOutput(i).Polarity = synData_AT1800D.Phases[i] == 1;
                // Delay and volume on outputs are stored as received, without rounding, unlike
                // LoadData, which is rounded to one decimal.
                Clipboard.getCHOutput(i).DelayOut = synData_AT1800D.delays[i];
                Clipboard.getCHOutput(i).NoiseSwitch = synData_AT1800D.Noises[i] == 0;

                Clipboard.getCHOutput(i).VolumeOut = synData_AT1800D.vols_Out[i];
                Clipboard.getCHOutput(i).LoadData = Math.Round(synData_AT1800D.load_datas[i], 1);
                // The channel index is passed as a byte, so i in 0..2 maps to output EQs 0..2.
                RD_All.Output_eq(synData_AT1800D.Filters[i], (byte)i);
            }
            // One source name and three speaker names are stored, matching the single input and
            // three outputs.
            QuanJu.SourceNames.setSourceName(0, Clipboard.BytestoString(synData_AT1800D.Source_name));
            QuanJu.OutNames.setOutName(0, Clipboard.BytestoString(synData_AT1800D.speaker1_name));
            QuanJu.OutNames.setOutName(1, Clipboard.BytestoString(synData_AT1800D.speaker2_name));
            QuanJu.OutNames.setOutName(2, Clipboard.BytestoString(synData_AT1800D.speaker3_name));

            QuanJu.Basic1.RunState = synData_AT1800D.Standbys.Standby == 1;//运行状态
            QuanJu.Basic1.ScenarioModeName = Clipboard.BytestoString(synData_AT1800D.Scene_mode_name);
            FileTools.FalseSpeaker.SaveDeviceFNames();//通过设备型号读取喇叭型号，在FileTools里面

            return true;
        }

        /// <summary>
        /// Two-output model whose input section has several indexed entries plus reverb and
        /// feedback fields. Inputs, outputs, names and basic state are written here and the EQ data
        /// is passed on last to RD_Q12D.setQ12FSynEQ with the whole struct.
        /// </summary>
        public static bool setSynData_Q12F(byte[] Data)
        {
            if (Marshal.SizeOf(typeof(Syncdata_Q12F)) != Data.Length)
            {
                return false;
            }
            Syncdata_Q12F syncdata = (Syncdata_Q12F)UDP_tool.BytesToStuct(Data, typeof(Syncdata_Q12F));
            // CH1 here is whatever getCHInput(0) returns; the writes below mix this local with
            // getCHInput calls by index, and each targets a distinct property so their order does
            // not change the result.
            Channels CH1 = Clipboard.getCHInput(0);
            SynInput_Q12F synInputX = syncdata.data_in;
            // Input volumes for indexes 0 to 3 are rounded to one decimal, while the reverb volume
            // written to input 4 is stored unrounded.
            Clipboard.getCHInput(3).VolumeInput = Math.Round(synInputX.vols[3], 1);
            CH1.muteInput = synInputX.mutes[0] == 0;
            CH1.SignalType = synInputX.usbSignalType;
            Clipboard.getCHInput(1).VolumeInput = Math.Round(synInputX.vols[1], 1);
            Clipboard.getCHInput(2).muteInput = synInputX.mutes[2] == 0;
            CH1.VolumeInput = Math.Round(synInputX.vols[0], 1);
            Clipboard.getCHInput(1).muteInput = synInputX.mutes[1] == 0;
            // Input 0 carries the feedback setting and the reverb delay as its DelayInput; input
            // 3's mute comes from reverb_mute, as mutes[3] is not read.
            CH1.FeedBack = synInputX.feedback;
            CH1.DelayInput = synInputX.reverb_delay;
            Clipboard.getCHInput(4).VolumeInput = synInputX.reverb_vol;
            Clipboard.getCHInput(3).muteInput = synInputX.reverb_mute == 0;
            Clipboard.getCHInput(2).VolumeInput = Math.Round(synInputX.vols[2], 1);
            // The device gain setting is stored on input 2, rounded to one decimal.
            Clipboard.getCHInput(2).GainSet = Math.Round(syncdata.GainSet, 1);
            SynOutput_Q12F synOutputX = syncdata.data_out;
            // Only outputs 0 and 1 are updated; both limiter sections follow the same >10
            // acceptance rule for their maxima as the other models.
            for (int i = 0; i < 2; i++)
            {
                Channels_out channels_Out1 = Clipboard.getCHOutput(i);
                channels_Out1.VolumeOut = synOutputX.vol_outs[i];
                channels_Out1.muteOut = synOutputX.mute_outs[i] == 0;
                channels_Out1.Polarity = synOutputX.polaritys[i] == 1;
                channels_Out1.DelayOut = synOutputX.delay_outs[i];
                channels_Out1.NoiseSwitch = synOutputX.Noises[i] == 0;
                channels_Out1.LoadData = Math.Round(synOutputX.load_datas[i], 1);
                channels_Out1.RMS_Value = synOutputX.RMS_datas[i].f_RMS_Limiter_Threshold.RMS_Limiter_Thresholds;
                channels_Out1.RMS_endTime = synOutputX.RMS_datas[i].f_RMS_Limiter_Release.RMS_Limiter_Releases;
                channels_Out1.RMS_StartTime = synOutputX.RMS_datas[i].f_RMS_Limiter_Attack.RMS_Limiter_Attacks;
                channels_Out1.RMS_Bypass = synOutputX.RMS_datas[i].f_RMS_Limiter_Bypass.RMS_Limiter_bypass == 1;
                channels_Out1.RMS_Auto = synOutputX.RMS_datas[i].f_RMS_Limiter_Auto.RMS_Limiter_auto == 0;
                float rms_max = (float)Math.Round(synOutputX.RMS_datas[i].RMS_Limiter_max, 1);
                if (rms_max > 10)
                {
                    channels_Out1.RMS_max = rms_max;
                }
                channels_Out1.Peak_Value = synOutputX.peak_datas[i].f_peak_Limiter_Threshold.peak_Limiter_Thresholds;
                channels_Out1.Peak_endTime = synOutputX.peak_datas[i].f_peak_Limiter_Decay.peak_Limiter_Decays;
                channels_Out1.Peak_KeepTime = synOutputX.peak_datas[i].f_peak_Limiter_hold.peak_Limiter_holds;
                channels_Out1.Peak_Bypass = synOutputX.peak_datas[i].f_peak_Limiter_Bypass.peak_Limiter_bypass == 1;
                float peak_max = (float)Math.Round(synOutputX.peak_datas[i].peak_Limiter_max, 1);
                if (peak_max > 10)
                {
                    channels_Out1.peak_max = peak_max;
                }
            }
            // Names are stored after the output loop and before SaveDeviceFNames, which therefore
            // sees the new names.
            QuanJu.SourceNames.setSourceName(0, Clipboard.BytestoString(synOutputX.Source1_name));
            QuanJu.SourceNames.setSourceName(1, Clipboard.BytestoString(synOutputX.Source2_name));
            QuanJu.OutNames.setOutName(0, Clipboard.BytestoString(synOutputX.speaker1_name));
            QuanJu.OutNames.setOutName(1, Clipboard.BytestoString(synOutputX.speaker2_name));
            FileTools.FalseSpeaker.SaveDeviceFNames();

            // RunNum receives the raw standby byte instead of the true/false comparison used for
            // RunState in other models.
            QuanJu.Basic1.RunNum = syncdata.Standbys.Standby;
            QuanJu.Basic1.ScenarioModeName = Clipboard.BytestoString(syncdata.Scene_mode_name);
            // The FM value is handed to setFM_Hz unchanged.
            QuanJu.Basic1.setFM_Hz(syncdata.FM_MHz);
            // EQ data is applied last, after all channel and basic-state fields are in place.
            RD_Q12D.setQ12FSynEQ(syncdata);
            return true;
        }

        /// <summary>
        /// Two-channel model. Each channel's output filter goes to RD_All.Output10_eq; afterwards
        /// main volume, gain, delay, trims and standby settings are stored, and a five-band input
        /// EQ is written directly into All_eq_math_input[0].
        /// </summary>
        public static bool setSynData_FDBLC(byte[] Data)
        {
            if (Marshal.SizeOf(typeof(SynData_FDBLC)) != Data.Length)
            {
                return false;
            }
            SynData_FDBLC syncdata = (SynData_FDBLC)UDP_tool.BytesToStuct(Data, typeof(SynData_FDBLC));
            // Indexes 0 and 1 take input and output channels through Clipboard, so no page objects
            // are resolved here.
            for (int j = 0; j < 2; j++)
            {
                Channels ch = Clipboard.getCHInput(j);
                Channels_out co = Clipboard.getCHOutput(j);
                Synch_FDBLC synSingle = syncdata.Syncs[j];
                QuanJu.SourceNames.setSourceName(j, Clipboard.BytestoString(synSingle.Source_name));
                QuanJu.OutNames.setOutName(j, Clipboard.BytestoString(synSingle.speaker_name));
                // Input volume is stored unrounded, while LoadData is rounded to one decimal.
                ch.VolumeInput = synSingle.vol;
                co.muteOut = synSingle.mute_out == 0;
                co.Polarity = synSingle.Inverted_data_out == 1;
                co.NoiseSwitch = synSingle.Noise_out == 0;
                co.LoadData = Math.Round(synSingle.load_data, 1);

                co.RMS_Value = synSingle.RMS_Limiter.f_RMS_Limiter_Threshold.RMS_Limiter_Thresholds;
                co.RMS_endTime = synSingle.RMS_Limiter.f_RMS_Limiter_Release.RMS_Limiter_Releases;
                co.RMS_StartTime = synSingle.RMS_Limiter.f_RMS_Limiter_Attack.RMS_Limiter_Attacks;
                co.RMS_Bypass = synSingle.RMS_Limiter.f_RMS_Limiter_Bypass.RMS_Limiter_bypass == 1;
                co.RMS_Auto = synSingle.RMS_Limiter.f_RMS_Limiter_Auto.RMS_Limiter_auto == 0;
                float rms_max = (float)Math.Round(synSingle.RMS_Limiter.RMS_Limiter_max, 1);
                if (rms_max > 10)
                {
                    co.RMS_max = rms_max;
                }
                co.Peak_Value = synSingle.peak_Limiter.f_peak_Limiter_Threshold.peak_Limiter_Thresholds;
                co.Peak_endTime = synSingle.peak_Limiter.f_peak_Limiter_Decay.peak_Limiter_Decays;
                co.Peak_KeepTime = synSingle.peak_Limiter.f_peak_Limiter_hold.peak_Limiter_holds;
                co.Peak_Bypass = synSingle.peak_Limiter.f_peak_Limiter_Bypass.peak_Limiter_bypass == 1;
                float peak_max = (float)Math.Round(synSingle.peak_Limiter.peak_Limiter_max, 1);
                if (peak_max > 10)
                {
                    co.peak_max = peak_max;
                }
                // Output EQ per channel is applied inside the loop, before the device-wide fields
                // below.
                RD_All.Output10_eq(synSingle.filter_out, (byte)j);
            }
            FileTools.FalseSpeaker.SaveDeviceFNames();

            // Main volume and gain are placed on input 2 and the main delay and its switch on
            // input 0.
            Clipboard.getCHInput(2).VolumeInput = Math.Round(syncdata.vol_Main, 1);
            Clipboard.getCHInput(2).GainSet = Math.Round(syncdata.gain, 1);
            Clipboard.getCHInput(0).DelayInput = syncdata.delay_main;
            Clipboard.getCHInput(0).DelaySwitch = syncdata.DelaySwitch;
            Clipboard.getCHOutput(0).VolumeOut = Math.Round(syncdata.vol_Trims[0], 1);
            Clipboard.getCHOutput(1).VolumeOut = Math.Round(syncdata.vol_Trims[1], 1);
            // Standby is stored as a raw number in RunNum; RotaryLock is true only for a lock byte
            // of 1.
            QuanJu.Basic1.RunNum= syncdata.Standby;
            QuanJu.Basic1.RotaryLock = syncdata.Rotary_lock == 1;
            QuanJu.Basic1.ScenarioModeName = Clipboard.BytestoString(syncdata.Scene_mode_name);
            // Auto standby is enabled when the byte is 0, using the same inverted convention as
            // the mute bytes.
            QuanJu.Basic1.setAutoStandby(syncdata.AutoStandby == 0);
            QuanJu.Basic1.setAutoStandbyTime(syncdata.AutoStandbyTime);
            // is_LoadedData is false while the input EQ list is being rewritten and becomes true
            // again only after all five bands are set.
            QuanJu.is_LoadedData = false;
            // Channel bypass for the input EQ is true only for a byte of 1.
            QuanJu.All_eq_math_input[0].CH_bypass = syncdata.filter_input.f_CH_bypass.bypass_datas == 1;
            // Only five bands are read; the EQ_duan_list entries from index 5 up keep their
            // earlier values.
            for (int i = 0; i < 5; i++)
            {
                QuanJu.All_eq_math_input[0].EQ_duan_list[i].EQduan_Boost_value = syncdata.filter_input.filter[i].f_boost.boost_datas;
                QuanJu.All_eq_math_input[0].EQ_duan_list[i].EQduan_Hz_value = syncdata.filter_input.filter[i].f_freq.freq_datas;
                QuanJu.All_eq_math_input[0].EQ_duan_list[i].EQduan_Q = syncdata.filter_input.filter[i].f_Q.Q_datas;
                // A negative type marks a bypassed band, with the real type recovered as -t - 1.
                // Example: -3 gives type 2 with bypass true, and -1 gives type 0 with bypass true;
                // 0 and above are used unchanged with bypass false.
                if (syncdata.filter_input.filter[i].f_Type.type_datas < 0)
                {
                    QuanJu.All_eq_math_input[0].EQ_duan_list[i].EQduan_type = syncdata.filter_input.filter[i].f_Type.type_datas * -1 - 1;
                    QuanJu.All_eq_math_input[0].EQ_duan_list[i].bypass = true;
                }
                else
                {
                    QuanJu.All_eq_math_input[0].EQ_duan_list[i].EQduan_type = syncdata.filter_input.filter[i].f_Type.type_datas;
                    QuanJu.All_eq_math_input[0].EQ_duan_list[i].bypass = false;
                }

            }
            // is_OnReset is cleared before is_LoadedData is set back to true.
            QuanJu.is_OnReset = false;
            QuanJu.is_LoadedData = true;
            return true;
        }

        /// <summary>
        /// Four-channel model sharing the page layout of setSynData_Active. It also clamps limiter
        /// thresholds to the device maxima, works out the signal type from the source code and line
        /// mode, and under a "J" user with MaxGain above 50 replaces RMS maxima by CPCR and halves
        /// them for bridged pairs.
        /// </summary>
        public static bool setSynData_Flow_n(byte[] Data)
        {
            if (Marshal.SizeOf(typeof(SynData_Flow_n)) != Data.Length)
            {
                return false;
            }
            SynData_Flow_n synData_Flow = (SynData_Flow_n)UDP_tool.BytesToStuct(Data, typeof(SynData_Flow_n));
            // input_Data and output10_Data are emptied and refilled with four entries each;
            // output_Data is not touched here.
            QuanJu.input_Data.Clear();
            QuanJu.output10_Data.Clear();//清除数据
            for (int i = 0; i < 4; i++)
            {
                Channels ch = null;
                Channels_out channel_out = null;
                Page_Input_Tongdao_one input_Tongdao_One = null;
                Page_Output_Tongdao_one_10 output_Tongdao_One_10 = null;
                switch (i)
                {
                    case 0:
                        ch = QuanJu.CH1;
                        channel_out = QuanJu.CH_out1;
                        input_Tongdao_One = QuanJu.inputWindow.input_tongdao1;
                        output_Tongdao_One_10 = QuanJu.outputWindow10.out_tongdao1;
                        break;
                    case 1:
                        ch = QuanJu.CH2;
                        channel_out = QuanJu.CH_out2;
                        input_Tongdao_One = QuanJu.inputWindow.input_tongdao2;
                        output_Tongdao_One_10 = QuanJu.outputWindow10.out_tongdao2;
                        break;
                    case 2:
                        ch = QuanJu.CH3;
                        channel_out = QuanJu.CH_out3;
                        input_Tongdao_One = QuanJu.inputWindow.input_tongdao3;
                        output_Tongdao_One_10 = QuanJu.outputWindow10.out_tongdao3;
                        break;
                    case 3:
                        ch = QuanJu.CH4;
                        channel_out = QuanJu.CH_out4;
                        input_Tongdao_One = QuanJu.inputWindow.input_tongdao4;
                        output_Tongdao_One_10 = QuanJu.outputWindow10.out_tongdao4;
                        break;
                    default:
                        return false;
                }
                Synch_Fentetro118 synch_Active = synData_Flow.Syncs[i];
                QuanJu.input_Data.Add(synch_Active.filter_in);
                QuanJu.output10_Data.Add(synch_Active.filter_out);
                // Dynamic EQ and CPCR are set before the limiter values, so the CPCR switch
                // further down sees this packet's value.
                RD_All.setDEQ(synch_Active.deqData, i);
                channel_out.CPCR = synch_Active.dzdy;
                channel_out.RMS_Value = synch_Active.RMS_Limiter_out.f_RMS_Limiter_Threshold.RMS_Limiter_Thresholds;
                channel_out.RMS_endTime = synch_Active.RMS_Limiter_out.f_RMS_Limiter_Release.RMS_Limiter_Releases;
                channel_out.RMS_StartTime = synch_Active.RMS_Limiter_out.f_RMS_Limiter_Attack.RMS_Limiter_Attacks;
                channel_out.RMS_Bypass = synch_Active.RMS_Limiter_out.f_RMS_Limiter_Bypass.RMS_Limiter_bypass == 1;
                channel_out.RMS_Auto = synch_Active.RMS_Limiter_out.f_RMS_Limiter_Auto.RMS_Limiter_auto == 0;
                float rms_max = (float)Math.Round(synch_Active.RMS_Limiter_out.RMS_Limiter_max, 1);
                if (rms_max > 10)
                {
                    channel_out.RMS_max = rms_max;
                }
                // Unless the user is a "J" flow user, a threshold above the maximum is lowered to
                // the maximum. Example: threshold 120 with RMS_max 100 becomes 100. RMS_max may
                // still hold an earlier value if this packet's maximum was not above 10.
                if (channel_out.RMS_Value > channel_out.RMS_max&&!Uesr.IsFlow("J"))
                {
                    channel_out.RMS_Value = channel_out.RMS_max;
                }
                channel_out.Peak_Value = synch_Active.peak_data_out.f_peak_Limiter_Threshold.peak_Limiter_Thresholds;
                channel_out.Peak_endTime = synch_Active.peak_data_out.f_peak_Limiter_Decay.peak_Limiter_Decays;
                channel_out.Peak_KeepTime = synch_Active.peak_data_out.f_peak_Limiter_hold.peak_Limiter_holds;
                channel_out.Peak_Bypass = synch_Active.peak_data_out.f_peak_Limiter_Bypass.peak_Limiter_bypass == 1;
                float peak_max = (float)Math.Round(synch_Active.peak_data_out.peak_Limiter_max, 1);
                if (peak_max > 10)
                {
                    channel_out.peak_max = peak_max;
                }
                // The peak threshold is clamped the same way, against peak_max.
                if (channel_out.Peak_Value > channel_out.peak_max && !Uesr.IsFlow("J"))
                {
                    channel_out.Peak_Value = channel_out.peak_max;
                }

                // In line mode 6 a source code of 1 becomes signal type 2 and SignalAutoType is
                // left unchanged.
                if (QuanJu.Basic1.LineMode == 6 && synch_Active.Source == 1)
                {
                    ch.SignalType = 2;
                }
                else
                {
                    // Otherwise SignalAutoType is the source code modulo 3, and any code above 3
                    // gives signal type 3. Example: source 5 gives auto type 2 and signal type 3;
                    // source 2 gives auto type 2 and signal type 2.
                    ch.SignalAutoType = synch_Active.Source % 3;//输入源是自动
                    if (synch_Active.Source > 3)
                    {
                        ch.SignalType = 3;//主备状态
                    }
                    else
                    {
                        ch.SignalType = synch_Active.Source;
                    }
                }
                ch.VolumeInput = Math.Round(synch_Active.vol_In, 1);
                ch.DelayInput = Math.Round(synch_Active.delay_in, 2);
                ch.Delay_Ana = Math.Round(synch_Active.Ana_gain_matching.delay_matching.delay, 2);
                ch.Gain_Ana = Math.Round(synch_Active.Ana_gain_matching.vol_matching.vol, 1);
                ch.Delay_Dig = Math.Round(synch_Active.Dante_gain_matching.delay_matching.delay, 2);
                ch.Gain_Dig = Math.Round(synch_Active.Dante_gain_matching.vol_matching.vol, 1);
                ch.Delay_AES = Math.Round(synch_Active.AES_gain_matching.delay_matching.delay, 2);
                ch.Gain_AES = Math.Round(synch_Active.AES_gain_matching.vol_matching.vol, 1);
                ch.fir_Bypass = synch_Active.fir_bypass == 1;
                ch.EQ_HP_Fre = synch_Active.filter_in.input[0].f_freq.freq_datas;//first
                ch.sound_Mix.Mute_Mix1 = synch_Active.routing_mixing.matrixs[0].mute_matrix.mute == 1;
                ch.sound_Mix.Mute_Mix2 = synch_Active.routing_mixing.matrixs[1].mute_matrix.mute == 1;
                ch.sound_Mix.Mute_Mix3 = synch_Active.routing_mixing.matrixs[2].mute_matrix.mute == 1;
                ch.sound_Mix.Mute_Mix4 = synch_Active.routing_mixing.matrixs[3].mute_matrix.mute == 1;
                ch.sound_Mix.Vol_Mix1 = Math.Round(synch_Active.routing_mixing.matrixs[0].vol_matrix.vol, 1);
                ch.sound_Mix.Vol_Mix2 = Math.Round(synch_Active.routing_mixing.matrixs[1].vol_matrix.vol, 1);
                ch.sound_Mix.Vol_Mix3 = Math.Round(synch_Active.routing_mixing.matrixs[2].vol_matrix.vol, 1);
                ch.sound_Mix.Vol_Mix4 = Math.Round(synch_Active.routing_mixing.matrixs[3].vol_matrix.vol, 1);
                QuanJu.SourceNames.setSourceName(i, Clipboard.BytestoString(synch_Active.Source_name));
                QuanJu.OutNames.setOutName(i, Clipboard.BytestoString(synch_Active.speaker_name));
                channel_out.VolumeOut = Math.Round(synch_Active.vol_out, 1);
                channel_out.Polarity = synch_Active.Inverted_data_out == 1;
                channel_out.DelayOut = Math.Round(synch_Active.delay_out, 2);
                channel_out.muteOut = synch_Active.mute_out == 0;
                channel_out.NoiseSwitch = synch_Active.Noise_out == 0;//噪声开关
                channel_out.LoadData = Math.Round(synch_Active.load_data, 1);



                // For a "J" user with MaxGain above 50, RMS_max is replaced after the clamp above,
                // so that clamp was skipped anyway; CPCR 1 gives 70, CPCR 2 gives 100, and any
                // other value copies the current RMS_Value, which here is the unclamped threshold.
                if (Uesr.IsFlow("J") && QuanJu.Basic1.MaxGain > 50)
                {
                    switch (channel_out.CPCR)
                    {
                        case 1:
                            channel_out.RMS_max = 70;
                            break;
                        case 2:
                            channel_out.RMS_max = 100;
                            break;
                        default:
                            channel_out.RMS_max = (float)channel_out.RMS_Value;
                            break;
                    }
                }

                // The filters are handed to RD_All first; the page writes below then set the same
                // bands on the input and output EQ pages directly.
                RD_All.page_Input_eq(synch_Active.filter_in, i);
                RD_All.page_Output_eq(synch_Active.filter_out, i);
                // The channel's EQ data is enabled when the bypass byte is 0, the opposite of the
                // checkbox, which is checked when it is 1.
                ch.EQdata.setIsEnabled(synch_Active.filter_in.f_CH_bypass.bypass_datas == 0);
                input_Tongdao_One.tongdaoBypass.IsChecked = synch_Active.filter_in.f_CH_bypass.bypass_datas == 1;
                if (input_Tongdao_One.tongdaoBypass.IsChecked == true)
                {
                    input_Tongdao_One.canvas1.IsEnabled = false;
                }
                else
                {
                    input_Tongdao_One.canvas1.IsEnabled = true;
                }
                input_Tongdao_One.senddata_flag = 1;
                for (int j = 0; j < 10; j++)
                {
                    input_Tongdao_One.eq_math.EQ_duan_list[j].EQduan_type = synch_Active.filter_in.input[j].f_Type.type_datas;
                }
                input_Tongdao_One.Init_Type();
                for (int j = 0; j < 10; j++)
                {
                    input_Tongdao_One.eq_math.EQ_duan_list[j].EQduan_Boost = input_Tongdao_One.eq_math.dBForY(synch_Active.filter_in.input[j].f_boost.boost_datas);
                    if (synch_Active.filter_in.input[j].f_freq.freq_datas == 0)
                    {
                        input_Tongdao_One.eq_math.EQ_duan_list[j].EQduan_Hz = input_Tongdao_One.eq_math.HzForX(20);
                    }
                    else
                    {
                        input_Tongdao_One.eq_math.EQ_duan_list[j].EQduan_Hz = input_Tongdao_One.eq_math.HzForX(synch_Active.filter_in.input[j].f_freq.freq_datas);
                    }
                    input_Tongdao_One.eq_math.EQ_duan_list[j].EQduan_Q = Math.Round(synch_Active.filter_in.input[j].f_Q.Q_datas, 2);
                    input_Tongdao_One.eq_math.My_EQs[j].Boost.Text = synch_Active.filter_in.input[j].f_boost.boost_datas.ToString();
                    input_Tongdao_One.eq_math.My_EQs[j].Fre.Text = ((int)synch_Active.filter_in.input[j].f_freq.freq_datas).ToString();
                    input_Tongdao_One.eq_math.My_EQs[j].Q.Text = synch_Active.filter_in.input[j].f_Q.Q_datas.ToString();
                    Canvas.SetTop(input_Tongdao_One.thumbs[j], input_Tongdao_One.eq_math.EQ_duan_list[j].EQduan_Boost - input_Tongdao_One.thumbs[j].Height / 2 + input_Tongdao_One.eq_math.canvas_ActualHeight / 2);
                    Canvas.SetLeft(input_Tongdao_One.thumbs[j], input_Tongdao_One.eq_math.EQ_duan_list[j].EQduan_Hz - input_Tongdao_One.thumbs[j].Width / 2);
                }
                input_Tongdao_One.senddata_flag = 0;
                input_Tongdao_One.eq_math.setPloyLine2(10);
                input_Tongdao_One.eq_math.setPloyLine(10);
                input_Tongdao_One.eq_math.setPloyLine_one2(0);
                input_Tongdao_One.eq_math.ChangePolyline();
                input_Tongdao_One.eq_math.ChangePloy_one(0);
                // Output EQ enabled state follows the output filter's bypass byte in the same way.
                channel_out.EQdata.setIsEnabled(synch_Active.filter_out.f_CH_bypass.bypass_datas == 0);

                output_Tongdao_One_10.H.tongdaoBypass.IsChecked = synch_Active.filter_out.f_CH_bypass.bypass_datas == 1;
                if (output_Tongdao_One_10.H.tongdaoBypass.IsChecked == true)
                {
                    output_Tongdao_One_10.canvas1.IsEnabled = false;
                }
                else
                {
                    output_Tongdao_One_10.canvas1.IsEnabled = true;
                }
                output_Tongdao_One_10.senddata_flag = 1;
                for (int j = 0; j < 10; j++)
                {
                    output_Tongdao_One_10.EqMath_H.EQ_duan_list[j].EQduan_type = synch_Active.filter_out.input[j].f_Type.type_datas;
                }
                output_Tongdao_One_10.Init_TypeH();
                for (int j = 0; j < 10; j++)
                {
                    output_Tongdao_One_10.EqMath_H.EQ_duan_list[j].EQduan_Boost = output_Tongdao_One_10.EqMath_H.dBForY(synch_Active.filter_out.input[j].f_boost.boost_datas);
                    if (synch_Active.filter_out.input[j].f_freq.freq_datas == 0)
                    {
                        output_Tongdao_One_10.EqMath_H.EQ_duan_list[j].EQduan_Hz = output_Tongdao_One_10.EqMath_H.HzForX(20);
                    }
                    else
                    {
                        output_Tongdao_One_10.EqMath_H.EQ_duan_list[j].EQduan_Hz = output_Tongdao_One_10.EqMath_H.HzForX(synch_Active.filter_out.input[j].f_freq.freq_datas);
                    }
                    output_Tongdao_One_10.EqMath_H.EQ_duan_list[j].EQduan_Q = Math.Round(synch_Active.filter_out.input[j].f_Q.Q_datas, 2);
                    output_Tongdao_One_10.EqMath_H.My_EQs[j].Boost.Text = synch_Active.filter_out.input[j].f_boost.boost_datas.ToString();
                    output_Tongdao_One_10.EqMath_H.My_EQs[j].Fre.Text = ((int)synch_Active.filter_out.input[j].f_freq.freq_datas).ToString();
                    output_Tongdao_One_10.EqMath_H.My_EQs[j].Q.Text = synch_Active.filter_out.input[j].f_Q.Q_datas.ToString();
                    Canvas.SetTop(output_Tongdao_One_10.thumbs_H[j], output_Tongdao_One_10.EqMath_H.EQ_duan_list[j].EQduan_Boost - output_Tongdao_One_10.thumbs_H[j].Height / 2 + output_Tongdao_One_10.EqMath_H.canvas_ActualHeight / 2);
                    Canvas.SetLeft(output_Tongdao_One_10.thumbs_H[j], output_Tongdao_One_10.EqMath_H.EQ_duan_list[j].EQduan_Hz - output_Tongdao_One_10.thumbs_H[j].Width / 2);
                }
                output_Tongdao_One_10.senddata_flag = 0;
                output_Tongdao_One_10.EqMath_H.setPloyLine2(10);
                output_Tongdao_One_10.EqMath_H.setPloyLine(10);
                output_Tongdao_One_10.EqMath_H.setPloyLine_one2(0);
                output_Tongdao_One_10.EqMath_H.ChangePolyline();
                output_Tongdao_One_10.EqMath_H.ChangePloy_one(0);
            }
            // Device-wide links, bridges, standby, lock and auto-standby settings are applied once
            // after all four channels.
            RD_44_IAG.setLinks(synData_Flow.link_input, synData_Flow.link_output);//44模式
            QuanJu.CH_out1.bridgeOut = synData_Flow.bridges[0].Bridge == 0;//通路1和2为一个桥接
            QuanJu.CH_out3.bridgeOut = synData_Flow.bridges[1].Bridge == 0;//通路3和4为一个桥接
            // RunNum receives the raw standby value.
            QuanJu.Basic1.RunNum = synData_Flow.Standbys.Standby;//运行状态
            QuanJu.Basic1.RotaryLock = synData_Flow.encoder_to_lock.Rotary_lock == 1;//旋钮锁定
            QuanJu.Basic1.ScenarioModeName = Clipboard.BytestoString(synData_Flow.Scene_mode_name);
            QuanJu.Basic1.setAutoStandby(synData_Flow.AutoStandby == 0);
            QuanJu.Basic1.setAutoStandbyTime(synData_Flow.AutoStandbyTime);
            QuanJu.Basic1.setAutoStandbyGate(synData_Flow.AutoStandbyGate);

            // A second pass over the four inputs writes fields that the first loop did not; input
            // mute for this model is set only here.
            for (int i = 0; i < 4; i++)
            {
                Clipboard.getCHInput(i).VolumeKnob = synData_Flow.VolumeKnobvols[i];
                Clipboard.getCHInput(i).muteInput = synData_Flow.Mutes_in[i] == 0;
                Clipboard.getCHInput(i).AnalogType = synData_Flow.AnalogMatrix[i];
                Clipboard.getCHInput(i).Phase = synData_Flow.InputPolarityS[i] == 1;
                Clipboard.getCHInput(i).IsBackup = synData_Flow.SourcePrioritys[i].Backup == 1;
                Clipboard.getCHInput(i).AutoPriority1 = synData_Flow.SourcePrioritys[i].First;
                Clipboard.getCHInput(i).AutoPriority2 = synData_Flow.SourcePrioritys[i].Second;
                Clipboard.getCHInput(i).AutoThreshold = synData_Flow.SourcePrioritys[i].Threshold;
                // InputBypass is a bit mask with bit i for input i. Example: 5 (binary 101) marks
                // inputs 0 and 2 as bypassed and 1 and 3 as not.
                Clipboard.getCHInput(i).InputBypass = ((1 << i) & synData_Flow.InputBypass) != 0;
                // A gain of 0 leaves the existing GainSet in place, so zero cannot be used to set
                // the gain.
                if (synData_Flow.Gains[i] != 0)
                {
                    Clipboard.getCHInput(i).GainSet = synData_Flow.Gains[i];
                }
                Clipboard.getCHOutput(i).NoiseGate = synData_Flow.NoiseGates[i];
            }
            FileTools.FalseSpeaker.SaveDeviceFNames();//通过设备型号读取喇叭型号，在FileTools里面
            // This runs after the loop, so the values set by CPCR there are the ones halved.
            // Example: CH_out1 at 100 and bridged gives CH_out1 and CH_out2 both 50, whatever
            // CH_out2 held before.
            if (Uesr.IsFlow("J") && QuanJu.Basic1.MaxGain > 50)
            {
                if (QuanJu.CH_out1.bridgeOut)
                {
                    QuanJu.CH_out1.RMS_max = QuanJu.CH_out1.RMS_max / 2;
                    QuanJu.CH_out2.RMS_max = QuanJu.CH_out1.RMS_max;
                }
                if (QuanJu.CH_out3.bridgeOut)
                {
                    QuanJu.CH_out3.RMS_max = QuanJu.CH_out3.RMS_max / 2;
                    QuanJu.CH_out4.RMS_max = QuanJu.CH_out3.RMS_max;
                }
            }

            return true;
        }

        /// <summary>
        /// One input and two outputs. Basic state and names are written first, then the input
        /// channel and its EQ, then each output's trims, limiters and EQ.
        /// </summary>
        public static bool setSynData_DP_1(byte[] Data)
        {
            if (Marshal.SizeOf(typeof(SynData_DP_1)) != Data.Length)
            {
                return false;
            }
            SynData_DP_1 synData_DP_1 = (SynData_DP_1)UDP_tool.BytesToStuct(Data, typeof(SynData_DP_1));

            // Standby is stored raw in RunNum, the lock is true only for a byte of 1, and auto
            // standby is enabled for a byte of 0.
            QuanJu.Basic1.RunNum = synData_DP_1.Standby;//运行状态
            QuanJu.Basic1.RotaryLock = synData_DP_1.DisplayLock == 1;//旋钮锁定
            QuanJu.Basic1.ScenarioModeName = Clipboard.BytestoString(synData_DP_1.Scene_mode_name);
            QuanJu.Basic1.setAutoStandby(synData_DP_1.AutoStandby == 0);
            QuanJu.Basic1.setAutoStandbyTime(synData_DP_1.AutoStandbyTime);
            // StartupStandby is true only when the byte is exactly 1.
            QuanJu.Basic1.StartupStandby = synData_DP_1.firstStandby==1;
            QuanJu.SourceNames.setSourceName(0, Clipboard.BytestoString(synData_DP_1.Source_name));
            QuanJu.OutNames.setOutName(0, Clipboard.BytestoString(synData_DP_1.Speaker_name1));
            QuanJu.OutNames.setOutName(1, Clipboard.BytestoString(synData_DP_1.Speaker_name2));

            Channels ch1 = Clipboard.getCHInput(0);
            ch1.VolumeInput = Math.Round(synData_DP_1.vol_in, 1);
            ch1.GainSet= Math.Round(synData_DP_1.gain_set, 1);
            ch1.muteInput = synData_DP_1.mute_in == 0;
            ch1.DelayInput = synData_DP_1.delay_in;
            ch1.fir_Bypass = synData_DP_1.fir_bypass == 1;

            // The input EQ for channel 0 is handed to RD_All.Input_eq before the outputs are
            // processed.
            RD_All.Input_eq(synData_DP_1.filter_in, 0);
            // Only outputs 0 and 1 are updated.
            for (int i = 0; i < 2; i++)
            {
                Channels_out channels_Out= Clipboard.getCHOutput(i);
                channels_Out.VolumeOut = Math.Round(synData_DP_1.vol_Trims[i], 1);
                // Output delay is rounded to one decimal here, while the four-channel models round
                // it to two.
                channels_Out.DelayOut = Math.Round(synData_DP_1.delay_outs[i],1);
                channels_Out.muteOut = synData_DP_1.mutes_out[i] == 0;
                channels_Out.Polarity = synData_DP_1.Inverted_data_out[i] == 1;
                channels_Out.LoadData = Math.Round(synData_DP_1.limiterLoads[i], 1);

                channels_Out.RMS_Value = synData_DP_1.RMSLimiters[i].f_RMS_Limiter_Threshold.RMS_Limiter_Thresholds;
                channels_Out.RMS_endTime = synData_DP_1.RMSLimiters[i].f_RMS_Limiter_Release.RMS_Limiter_Releases;
                channels_Out.RMS_StartTime = synData_DP_1.RMSLimiters[i].f_RMS_Limiter_Attack.RMS_Limiter_Attacks;
                channels_Out.RMS_Bypass = synData_DP_1.RMSLimiters[i].f_RMS_Limiter_Bypass.RMS_Limiter_bypass == 1;
                channels_Out.RMS_Auto = synData_DP_1.RMSLimiters[i].f_RMS_Limiter_Auto.RMS_Limiter_auto == 0;
                float rms_max = (float)Math.Round(synData_DP_1.RMSLimiters[i].RMS_Limiter_max, 1);
                if (rms_max > 10)
                {
                    channels_Out.RMS_max = rms_max;
                }
                // The threshold is clamped against RMS_max as it stands after the >10 check, for
                // every user.
                if (channels_Out.RMS_Value > channels_Out.RMS_max)
                {
                    channels_Out.RMS_Value = channels_Out.RMS_max;
                }
                // RMS_max is then overwritten with the raw, unrounded device maximum, even when it
                // is 10 or less, so the >10 check above only affects the clamp.
                channels_Out.RMS_max = synData_DP_1.RMSLimiters[i].RMS_Limiter_max;

                channels_Out.Peak_Value = synData_DP_1.peakLimiters[i].f_peak_Limiter_Threshold.peak_Limiter_Thresholds;
                channels_Out.Peak_endTime = synData_DP_1.peakLimiters[i].f_peak_Limiter_Decay.peak_Limiter_Decays;
                channels_Out.Peak_KeepTime = synData_DP_1.peakLimiters[i].f_peak_Limiter_hold.peak_Limiter_holds;
                channels_Out.Peak_Bypass = synData_DP_1.peakLimiters[i].f_peak_Limiter_Bypass.peak_Limiter_bypass == 1;
                float peak_max = (float)Math.Round(synData_DP_1.peakLimiters[i].peak_Limiter_max, 1);
                if (peak_max > 10)
                {
                    channels_Out.peak_max = peak_max;
                }
                // The output filter for this index is applied after its limiters.
                RD_All.Output_eq(synData_DP_1.filter_outs[i], (byte)i);
            }

            FileTools.FalseSpeaker.SaveDeviceFNames();
            return true;
        }

        /// <summary>
        /// One input and two outputs, with the input's filter applied through RD_All.setEQ_LDCData
        /// and each output's dynamic EQ and 10-band filter through RD_All.
        /// </summary>
        public static bool setSynData_Flow_s(byte[] Data)
        {
            if (Marshal.SizeOf(typeof(SynData_Flow_s)) != Data.Length)
            {
                return false;
            }
            SynData_Flow_s synData_Flow = (SynData_Flow_s)UDP_tool.BytesToStuct(Data, typeof(SynData_Flow_s));
            // Standbys is a plain value in this struct and is stored raw in RunNum.
            QuanJu.Basic1.RunNum = synData_Flow.Standbys;//运行状态
            QuanJu.Basic1.ScenarioModeName = Clipboard.BytestoString(synData_Flow.Scene_mode_name);
            QuanJu.Basic1.setAutoStandby(synData_Flow.AutoStandby == 0);
            QuanJu.Basic1.setAutoStandbyTime(synData_Flow.AutoStandbyTime);
            QuanJu.Basic1.setAutoStandbyGate(synData_Flow.AutoStandbyGate);

            Channels ch1 = Clipboard.getCHInput(0);
            Synch_FlowIn_s synch_In = synData_Flow.Synch_in;
            QuanJu.SourceNames.setSourceName(0, Clipboard.BytestoString(synch_In.Source_name));
            ch1.VolumeInput = Math.Round(synch_In.vol, 1);
            ch1.GainSet = Math.Round(synch_In.gain, 1);
            ch1.muteInput = synch_In.mute == 0;
            ch1.Phase = synch_In.polarity == 1;
            ch1.DelayInput = Math.Round(synch_In.delay, 2);
            // The input filter is applied for index 0 after the input's volume, gain, mute,
            // polarity and delay are set.
            RD_All.setEQ_LDCData(synch_In.filter_LDC, 0);

            // The rotary lock is a plain byte in this struct; it is true only when equal to 1.
            QuanJu.Basic1.RotaryLock = synData_Flow.encoder_to_lock == 1;//旋钮锁定
            // Only outputs 0 and 1 are read; each carries its own name, trims, limiters and
            // filters.
            for (int i = 0; i < 2; i++)
            {
                Channels_out channels_Out = Clipboard.getCHOutput(i);
                Synch_FlowOut_s synch_Out = synData_Flow.Synch_outs[i];
                QuanJu.OutNames.setOutName(i, Clipboard.BytestoString(synch_Out.Speaker_Name));
                channels_Out.VolumeOut = Math.Round(synch_Out.vol_out, 1);
                channels_Out.DelayOut = Math.Round(synch_Out.delay_out, 1);
                channels_Out.muteOut = synch_Out.mute_out == 0;
                channels_Out.Polarity = synch_Out.Inverted_data_out == 1;
                channels_Out.LoadData = Math.Round(synch_Out.load_data, 1);
                // The FIR bypass from output i is stored on input channel i, so inputs 0 and 1
                // both receive it.
                Clipboard.getCHInput(i).fir_Bypass = synch_Out.firBypass == 1;
                channels_Out.RMS_Value = synch_Out.RMS_Limiter_out.f_RMS_Limiter_Threshold.RMS_Limiter_Thresholds;
                channels_Out.RMS_endTime = synch_Out.RMS_Limiter_out.f_RMS_Limiter_Release.RMS_Limiter_Releases;
                channels_Out.RMS_StartTime = synch_Out.RMS_Limiter_out.f_RMS_Limiter_Attack.RMS_Limiter_Attacks;
                channels_Out.RMS_Bypass = synch_Out.RMS_Limiter_out.f_RMS_Limiter_Bypass.RMS_Limiter_bypass == 1;
                channels_Out.RMS_Auto = synch_Out.RMS_Limiter_out.f_RMS_Limiter_Auto.RMS_Limiter_auto == 0;
                float rms_max = (float)Math.Round(synch_Out.RMS_Limiter_out.RMS_Limiter_max, 1);
                if (rms_max > 10)
                {
                    channels_Out.RMS_max = rms_max;
                }
                // The threshold is clamped to RMS_max for every user. Example: threshold 80 with
                // RMS_max 60 is lowered to 60.
                if (channels_Out.RMS_Value > channels_Out.RMS_max)
                {
                    channels_Out.RMS_Value = channels_Out.RMS_max;
                }
                channels_Out.Peak_Value = synch_Out.Peak_Limiter_out.f_peak_Limiter_Threshold.peak_Limiter_Thresholds;
                channels_Out.Peak_endTime = synch_Out.Peak_Limiter_out.f_peak_Limiter_Decay.peak_Limiter_Decays;
                channels_Out.Peak_KeepTime = synch_Out.Peak_Limiter_out.f_peak_Limiter_hold.peak_Limiter_holds;
                channels_Out.Peak_Bypass = synch_Out.Peak_Limiter_out.f_peak_Limiter_Bypass.peak_Limiter_bypass == 1;
                float peak_max = (float)Math.Round(synch_Out.Peak_Limiter_out.peak_Limiter_max, 1);
                if (peak_max > 10)
                {
                    channels_Out.peak_max = peak_max;
                }
                // Dynamic EQ is applied before the output filter, and both receive the output
                // index i.
                RD_All.setDEQ(synch_Out.deqData, i);
               
                RD_All.Output10_eq(synch_Out.filter_out, (byte)i);
            }
            FileTools.FalseSpeaker.SaveDeviceFNames();
            return true;
        }
    }

}
