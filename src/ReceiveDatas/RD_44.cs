/*
 * Copies parameter and status records received from the amplifier into the shared QuanJu channel
 * objects and the input/output EQ pages. Each sync method handles one record layout. It walks four
 * channels and writes limiter, dynamics, gain, delay, mute, name, mixing and EQ band values, then
 * applies link, bridge, standby and lock settings. setSync ends by calling setLinks and setSyn,
 * and setSynData_Whole119 runs setSynData_Fentetro118 first and then adds its own fields.
 * Heartbeat methods check a byte array's length against a marshalled struct size, convert it, and
 * update temperature, current, voltage, clip state and power state. The static counter step,
 * shared by setBasc and every heartbeat method, cycles 0 to 4, so clip states are copied only on
 * every fifth update.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Controls;
using Struct_test;
using 上位机控制程序1.Variable;
using 上位机控制程序1.Udp;
using 上位机控制程序1.FileTools;
using 上位机控制程序1.Page;
using 上位机控制程序1.MyTool;
using 上位机控制程序1.Virtuals;
namespace 上位机控制程序1.ReceiveDatas
{
    class RD_44
    {
        //设置同步数据
        static int step = 0;
        /// <summary>
        /// Loads a Syncdata_44 record. For each of four channels it binds the matching DEQ, input,
        /// output and page objects, fills them, and redraws the EQ curves. After the loop, setLinks
        /// and then setSyn apply the record-level settings. Ten input bands and seven output bands
        /// are handled per channel.
        /// </summary>
        public static void setSync(Syncdata_44 SB)
        {

            //进行输入结构体添加操作
            QuanJu.input_Data.Clear();
            QuanJu.output_Data.Clear();
            for(int i = 0; i < 4; i++)
            {
                DEQ_CH deq;
                Channels chn;
                Channels_out chnOut;
                Page_Input_Tongdao_one input_one;
                Page_Output_Tongdao_one output_one;
                // The switch binds the per-channel globals for index i. With the loop bound of 4
                // the default branch is never taken; if it were, the method would return before
                // setLinks and setSyn run.
                switch (i)
                {
                    case 0:
                        deq = QuanJu.CH1_DEQ;
                        chn = QuanJu.CH1;
                        chnOut = QuanJu.CH_out1;
                        input_one = QuanJu.inputWindow.input_tongdao1;
                        output_one = QuanJu.outputWindow.out_tongdao1;
                        break;
                    case 1:
                        deq = QuanJu.CH2_DEQ;
                        chn = QuanJu.CH2;
                        chnOut = QuanJu.CH_out2;
                        input_one = QuanJu.inputWindow.input_tongdao2;
                        output_one = QuanJu.outputWindow.out_tongdao2;
                        break;
                    case 2:
                        deq = QuanJu.CH3_DEQ;
                        chn = QuanJu.CH3;
                        chnOut = QuanJu.CH_out3;
                        input_one = QuanJu.inputWindow.input_tongdao3;
                        output_one = QuanJu.outputWindow.out_tongdao3;
                        break;
                    case 3:
                        deq = QuanJu.CH4_DEQ;
                        chn = QuanJu.CH4;
                        chnOut = QuanJu.CH_out4;
                        input_one = QuanJu.inputWindow.input_tongdao4;
                        output_one = QuanJu.outputWindow.out_tongdao4;
                        break;
                    default:
                        return;
                }
                // SB.Syncs is indexed 0 to 3 directly, so the record must carry at least four
                // channel entries.
                Syncdata_ch schdata = SB.Syncs[i];
                QuanJu.input_Data.Add(schdata.filter_in);
                QuanJu.output_Data.Add(schdata.filter_out);

                //动态处理（压缩/扩展）
                deq.AttackTime = schdata.Dynamics_Processors_compressor.filter_Attack.filter_Attacks;
                deq.HoldTime = schdata.Dynamics_Processors_compressor.filter_hold.filter_hold;
                deq.ReleaseTime = schdata.Dynamics_Processors_compressor.filter_Release.filter_Release;
                deq.Knee = schdata.Dynamics_Processors_compressor.filter_Knee.filter_Knee;
                // The threshold is the middle of three curve points; points 0 and 2 bound the
                // expander and compressor segments computed below.
                deq.Threshold = schdata.Dynamics_Processors_compressor.filter_Point.filter_Point[1];
                float point0 = schdata.Dynamics_Processors_compressor.filter_Point.filter_Point[0];
                float point1 = schdata.Dynamics_Processors_compressor.filter_Point.filter_Point[1];
                float point2 = schdata.Dynamics_Processors_compressor.filter_Point.filter_Point[2];
                // The expander ratio is (point1 + 135) / (point1 - point0), rounded to two places.
                // For example, point0 = -60 and point1 = -40 give 95 / 20 = 4.75. Equal points
                // would divide by zero, so 100 is stored instead.
                if (point1 != point0)
                {
                    deq.Expander = Math.Round((point1 + 135f) / (point1 - point0), 2);
                }
                else
                {
                    deq.Expander = 100;
                }
                // point2 is capped at 21 before the compressor ratio (21 - point1) / (point2 -
                // point1) is computed. With point1 = -20 and point2 = 0 this gives 41 / 20 = 2.05.
                // A point2 of 30 is first cut to 21 and gives 41 / 41 = 1. Equal points store 100
                // instead of dividing by zero.
                if (point2 > 21f)
                {
                    point2 = 21f;
                }
                if (point1 != point2)
                {
                    deq.compressor = Math.Round((21f - point1) / (point2 - point1), 2);
                }
                else
                {
                    deq.compressor = 100;
                }
                // Bypass is true only for a received 1; any other value leaves the dynamics
                // section active.
                deq.isByPass = schdata.Dynamics_Processors_compressor.filter_bypass.bypass_datas == 1;

                // Limiter thresholds and times are copied as received in this layout, with no
                // clamping against the maxima; only the two maxima are rounded to one decimal.
                chnOut.RMS_Value = schdata.RMS_Limiter_out.f_RMS_Limiter_Threshold.RMS_Limiter_Thresholds;
                chnOut.RMS_endTime = schdata.RMS_Limiter_out.f_RMS_Limiter_Release.RMS_Limiter_Releases;
                chnOut.RMS_StartTime = schdata.RMS_Limiter_out.f_RMS_Limiter_Attack.RMS_Limiter_Attacks;
                chnOut.RMS_Bypass = schdata.RMS_Limiter_out.f_RMS_Limiter_Bypass.RMS_Limiter_bypass == 1;
                // RMS_Auto uses the inverted sense: a received 0 means true and a 1 means false.
                chnOut.RMS_Auto = schdata.RMS_Limiter_out.f_RMS_Limiter_Auto.RMS_Limiter_auto == 0;
                chnOut.RMS_max = (float)Math.Round(schdata.RMS_Limiter_out.RMS_Limiter_max, 1);
                chnOut.Peak_Value = schdata.peak_data_out.f_peak_Limiter_Threshold.peak_Limiter_Thresholds;
                chnOut.Peak_endTime = schdata.peak_data_out.f_peak_Limiter_Decay.peak_Limiter_Decays;
                chnOut.Peak_KeepTime = schdata.peak_data_out.f_peak_Limiter_hold.peak_Limiter_holds;
                chnOut.Peak_Bypass = schdata.peak_data_out.f_peak_Limiter_Bypass.peak_Limiter_bypass == 1;
                chnOut.peak_max = (float)Math.Round(schdata.peak_data_out.peak_Limiter_max, 1);

                chn.SignalType = schdata.Source.Source;
                chn.SignalInput = schdata.signal_routing.Routing;
                chn.DelayInput = Math.Round(schdata.delay_in.delay, 2);
                chn.VolumeInput = Math.Round(schdata.vol_in.vol, 1);
                // muteInput and muteOut are true when the received mute field is 0, so a received
                // 1 leaves them false.
                chn.muteInput = schdata.mute_in.mute == 0;
                chn.fir_Bypass = schdata.fir_bypass.fir_bypass == 1;
                // The channel's high-pass frequency is read from input band 0's frequency, the
                // same value the band loop below writes into band 0's editor.
                chn.EQ_HP_Fre = schdata.filter_in.input[0].f_freq.freq_datas;

                chnOut.Polarity = schdata.Inverted_data_out.Inverted == 1;
                chnOut.GainOut = Math.Round(schdata.gain_out.gain, 1);
                chnOut.DelayOut = Math.Round(schdata.delay_out.delay, 2);
                chnOut.muteOut = schdata.mute_out.mute == 0;
                chnOut.CPCR = schdata.dzdy.CPCR;

                // IsChecked is a nullable bool, so comparing with true treats null as unchecked. A
                // bypassed channel disables its EQ canvas, which stops the thumbs on it from
                // taking input.
                input_one.tongdaoBypass.IsChecked = schdata.filter_in.f_CH_bypass.bypass_datas == 1;
                if (input_one.tongdaoBypass.IsChecked == true)
                {
                    input_one.canvas1.IsEnabled = false;
                }
                else
                {
                    input_one.canvas1.IsEnabled = true;
                }
                output_one.H.tongdaoBypass.IsChecked = schdata.filter_out.f_CH_bypass.bypass_datas == 1;
                if (output_one.H.tongdaoBypass.IsChecked == true)
                {
                    output_one.canvas1.IsEnabled = false;
                }
                else
                {
                    output_one.canvas1.IsEnabled = true;
                }

                // senddata_flag stays at 1 while band values, text boxes and thumb positions are
                // rewritten and while Init_Type runs; it drops to 0 only afterwards. Anything that
                // checks the flag while these controls change therefore sees 1.
                input_one.senddata_flag = 1;
                // Input bands 0 to 9 are read from filter_in.input, so that array and the page's
                // band, editor and thumb lists each need at least ten entries.
                for (int j = 0; j < 10; j++)
                {
                    // Each input band stores the pixel positions from dBForY and HzForX plus the
                    // raw boost and the truncated integer frequency. The frequency text is rounded
                    // instead, so 999.6 shows as 1000 while EQduan_Hz_value holds 999.
                    input_one.eq_math.EQ_duan_list[j].EQduan_Boost = input_one.eq_math.dBForY(schdata.filter_in.input[j].f_boost.boost_datas);
                    input_one.eq_math.EQ_duan_list[j].EQduan_Hz = input_one.eq_math.HzForX(schdata.filter_in.input[j].f_freq.freq_datas);
                    input_one.eq_math.EQ_duan_list[j].EQduan_Boost_value = schdata.filter_in.input[j].f_boost.boost_datas;
                    input_one.eq_math.EQ_duan_list[j].EQduan_Hz_value = (int)schdata.filter_in.input[j].f_freq.freq_datas;
                    input_one.eq_math.EQ_duan_list[j].EQduan_Q = Math.Round(schdata.filter_in.input[j].f_Q.Q_datas, 2);
                    input_one.eq_math.EQ_duan_list[j].EQduan_type = schdata.filter_in.input[j].f_Type.type_datas;
                    input_one.eq_math.My_EQs[j].Boost.Text = schdata.filter_in.input[j].f_boost.boost_datas.ToString();
                    input_one.eq_math.My_EQs[j].Fre.Text = ((int)Math.Round(schdata.filter_in.input[j].f_freq.freq_datas, 0)).ToString();
                    input_one.eq_math.My_EQs[j].Q.Text = schdata.filter_in.input[j].f_Q.Q_datas.ToString();
                    // Thumbs are centred on the band point. Top is the boost Y minus half the
                    // thumb height plus half the canvas height, so a Y of 0 lands at the canvas's
                    // vertical middle. Left is the frequency X minus half the thumb width.
                    Canvas.SetTop(input_one.thumbs[j], input_one.eq_math.EQ_duan_list[j].EQduan_Boost - input_one.thumbs[j].Height / 2 + input_one.eq_math.canvas_ActualHeight / 2);
                    Canvas.SetLeft(input_one.thumbs[j], input_one.eq_math.EQ_duan_list[j].EQduan_Hz - input_one.thumbs[j].Width / 2);
                }
                input_one.Init_Type();
                input_one.senddata_flag = 0;

                // The curves are redrawn only after every band is set: first the combined line
                // with the band count (10 here), then the single-band line for band 0.
                input_one.eq_math.setPloyLine2(10);
                input_one.eq_math.setPloyLine_one2(0);
                input_one.eq_math.ChangePolyline();
                input_one.eq_math.ChangePloy_one(0);

                output_one.senddata_flag = 1;
                // Output pages get seven bands here. Unlike the input side, the raw boost and
                // frequency values are not stored on the band objects.
                for (int j = 0; j < 7; j++)
                {
                    output_one.EqMath_H.EQ_duan_list[j].EQduan_Boost = output_one.EqMath_H.dBForY(schdata.filter_out.output[j].f_boost.boost_datas);
                    output_one.EqMath_H.EQ_duan_list[j].EQduan_Hz = output_one.EqMath_H.HzForX(schdata.filter_out.output[j].f_freq.freq_datas);
                    output_one.EqMath_H.EQ_duan_list[j].EQduan_Q = Math.Round(schdata.filter_out.output[j].f_Q.Q_datas, 2);
                    output_one.EqMath_H.EQ_duan_list[j].EQduan_type = schdata.filter_out.output[j].f_Type.type_datas;
                    output_one.EqMath_H.My_EQs[j].Boost.Text = schdata.filter_out.output[j].f_boost.boost_datas.ToString();
                    output_one.EqMath_H.My_EQs[j].Fre.Text = ((int)Math.Round(schdata.filter_out.output[j].f_freq.freq_datas, 0)).ToString();
                    output_one.EqMath_H.My_EQs[j].Q.Text = schdata.filter_out.output[j].f_Q.Q_datas.ToString();
                    Canvas.SetTop(output_one.thumbs_H[j], output_one.EqMath_H.EQ_duan_list[j].EQduan_Boost - output_one.thumbs_H[j].Height / 2 + output_one.EqMath_H.canvas_ActualHeight / 2);
                    Canvas.SetLeft(output_one.thumbs_H[j], output_one.EqMath_H.EQ_duan_list[j].EQduan_Hz - output_one.thumbs_H[j].Width / 2);
                }
                output_one.Init_TypeH();
                output_one.senddata_flag = 0;

                // The output curve refresh mirrors the input one but passes 7, the output band
                // count.
                output_one.EqMath_H.setPloyLine2(7);
                output_one.EqMath_H.setPloyLine_one2(0);
                output_one.EqMath_H.ChangePolyline();
                output_one.EqMath_H.ChangePloy_one(0);
            }
            // Links are applied after all four channels are filled, and before setSyn writes the
            // bridge, standby and lock flags.
            setLinks(SB);
            setSyn(SB);
        }
        /// <summary>
        /// Applies a periodic status record. It writes each channel's temperature, current and
        /// voltage, and on every fifth call its clip state. It then sets the power temperature, the
        /// overall maximum and the power state, which is also reported through Nware_monitor.
        /// </summary>
        public static void setBasc(T_V_I_C_F_information_44 SB)
        {
            //最大衰减的温度
            maxT = 0;
            for (int i = 0; i < 4; i++)
            {
                Channels_out SIO;
                switch (i)
                {
                    case 0:
                        SIO = QuanJu.CH_out1;
                        break;
                    case 1:
                        SIO = QuanJu.CH_out2;
                        break;
                    case 2:
                        SIO = QuanJu.CH_out3;
                        break;
                    case 3:
                        SIO = QuanJu.CH_out4;
                        break;
                    default:
                        return;
                }
                // Temperature is rounded to whole degrees, and current and voltage to one decimal,
                // before the state-3 check below compares them.
                SIO.CHT = Math.Round(SB.Ts[i].temperature_all, 0);
                SIO.CHA = Math.Round(SB.As[i].Current_all, 1);
                double vol = Math.Round(SB.Vs[i].Voltage_all, 1);
                SIO.CHV = vol;

                // Clip states are taken only when step is 0; with step cycling 0 to 4, one call in
                // five updates them.
                if (step == 0)
                {
                    // When state 3 is seen while the shared count is below 2, it survives only if
                    // current is exactly 0 and voltage is above 30; otherwise it is rewritten to 0
                    // in SB.States before being copied to Clip. Example: channels 0 and 1 both
                    // report 3 and openStep starts at 0. Channel 0 raises the count to 1 and is
                    // checked; channel 1 raises it to 2 and keeps 3 unchecked.
                    if (SB.States[i] == 3)
                    {
                        openStep++;
                        if (openStep < 2)
                        {
                            if (SIO.CHA != 0 || !(SIO.CHV > 30))
                            {
                                SB.States[i] = 0;
                            }
                        }
                    }
                    // Any channel whose state is not 3 resets the shared count, including a
                    // channel checked after one that incremented it.
                    if (SB.States[i] != 3)
                    {
                        openStep = 0;
                    }
                    SIO.Clip = SB.States[i];
                }


                //最高的声道温度
                if (SIO.CHT > maxT)
                {
                    maxT = SIO.CHT;
                }
            }
            // The last temperature entry is the power supply's. MAX_T is the larger of it and the
            // hottest channel: channels peaking at 52 with power at 55 give 55, while power at 50
            // gives 52.
            QuanJu.Basic1.PowrT = Math.Round(SB.Ts[SB.Ts.Length - 1].temperature_all, 0);
            if (QuanJu.Basic1.PowrT > maxT)
            {
                QuanJu.Basic1.MAX_T = QuanJu.Basic1.PowrT;
            }
            else
            {
                QuanJu.Basic1.MAX_T = maxT;
            }
            //设置电源的状态
            QuanJu.Basic1.PowrState = RD_All.getState();
            VALLALOR_TCPclient.Nware_monitor(UDP.ClientIP, (int)QuanJu.Basic1.PowrState);

            // step wraps from 4 back to 0. It is shared with the heartbeat methods, so calls from
            // either path advance the same five-step cycle.
            step++;
            if (step >= 5)
                step = 0;


        }

        /// <summary>
        /// Writes bridge, run and lock flags. Only outputs 1 and 3 carry a bridge flag, one per
        /// channel pair. Their YN flags are false while bridgeOut is written and are set true again
        /// afterwards.
        /// </summary>
        public static void setSyn(Syncdata_44 SB)
        {
            QuanJu.CH_out1.YN = false;
            QuanJu.CH_out3.YN = false;
            // bridgeOut is true when the received Bridge field is 0.
            QuanJu.CH_out1.bridgeOut = SB.bridges[0].Bridge == 0;
            QuanJu.CH_out3.bridgeOut = SB.bridges[1].Bridge == 0;

            // RunState is true only when Standby equals 1.
            QuanJu.Basic1.RunState = SB.Standbys.Standby == 1;

            QuanJu.Basic1.RotaryLock = SB.encoder_to_lock.Rotary_lock == 1;
            QuanJu.CH_out1.YN = true;
            QuanJu.CH_out3.YN = true;
        }
        /// <summary>
        /// Turns eight input and eight output link words into per-channel flags. Word i selects one
        /// flag pair, from input_value/out_OEQ at 0 to input_FIR/out_mute at 7.
        /// LinkFunction.getLinkTD supplies the LinkArray indexes to mark for each word.
        /// </summary>
        public static void setLinks(Syncdata_44 SB)
        {
            int[] linkin = SB.link_input;
            int[] linkout = SB.link_output;
            // Link sending is switched off while the flags are written and back on at the end, so
            // the whole batch is in place before sending resumes.
            LinkFunction.isSendLinks(false);
            for (int i = 0; i < 8; i++)
            {
                int[] input_arr = LinkFunction.getLinkTD(linkin[i]);
                int[] out_arr = LinkFunction.getLinkTD(linkout[i]);
                // Flags are only ever set to true here. A flag that is already true stays true
                // even if the new word no longer names that index.
                switch (i)
                {
                    case 0:
                        foreach (var index in input_arr)
                        {
                            QuanJu.LinkArray[index].input_value = true;
                        }
                        foreach (var index in out_arr)
                        {
                            QuanJu.LinkArray[index].out_OEQ = true;
                        }
                        break;
                    case 1:
                        foreach (var index in input_arr)
                        {
                            QuanJu.LinkArray[index].input_Gain = true;
                        }
                        foreach (var index in out_arr)
                        {
                            QuanJu.LinkArray[index].out_Gain = true;
                        }
                        break;
                    case 2:
                        foreach (var index in input_arr)
                        {
                            QuanJu.LinkArray[index].input_mute = true;
                        }
                        foreach (var index in out_arr)
                        {
                            QuanJu.LinkArray[index].out_Delay = true;
                        }
                        break;
                    case 3:
                        foreach (var index in input_arr)
                        {
                            QuanJu.LinkArray[index].input_Delay = true;
                        }
                        foreach (var index in out_arr)
                        {
                            QuanJu.LinkArray[index].out_Polarity = true;
                        }
                        break;
                    case 4:
                        foreach (var index in input_arr)
                        {
                            QuanJu.LinkArray[index].input_Vol = true;
                        }
                        foreach (var index in out_arr)
                        {
                            QuanJu.LinkArray[index].out_RMS = true;
                        }
                        break;
                    case 5:
                        foreach (var index in input_arr)
                        {
                            QuanJu.LinkArray[index].input_EQ = true;
                        }
                        foreach (var index in out_arr)
                        {
                            QuanJu.LinkArray[index].out_Peak = true;
                        }
                        break;
                    case 6:
                        foreach (var index in input_arr)
                        {
                            QuanJu.LinkArray[index].input_DEQ = true;
                        }
                        foreach (var index in out_arr)
                        {
                            QuanJu.LinkArray[index].out_CPCR = true;
                        }
                        break;
                    case 7:
                        foreach (var index in input_arr)
                        {
                            QuanJu.LinkArray[index].input_FIR = true;
                        }
                        foreach (var index in out_arr)
                        {
                            QuanJu.LinkArray[index].out_mute = true;
                        }
                        break;
                }
            }
            LinkFunction.isSendLinks(true);
        }
        /// <summary>
        /// Loads a SynData_Ixratra117 record into four channels using the ten-band output window.
        /// It then applies links, bridge, standby, lock, scene name, input mutes and analog
        /// selections, and finally saves the device names.
        /// </summary>
        public static void setSynData_IXRATRA117(SynData_Ixratra117 SDP)
        {
            //进行输入结构体添加操作
            QuanJu.input_Data.Clear();
            QuanJu.output10_Data.Clear();

            for (int i = 0; i < 4; i++)
            {
                Channels chn;
                Channels_out chnOut;
                Page_Input_Tongdao_one input_one;
                Page_Output_Tongdao_one_10 output_one;
                switch (i)
                {
                    case 0:
                        chn = QuanJu.CH1;
                        chnOut = QuanJu.CH_out1;
                        input_one = QuanJu.inputWindow.input_tongdao1;
                        output_one = QuanJu.outputWindow10.out_tongdao1;
                        break;
                    case 1:
                        chn = QuanJu.CH2;
                        chnOut = QuanJu.CH_out2;
                        input_one = QuanJu.inputWindow.input_tongdao2;
                        output_one = QuanJu.outputWindow10.out_tongdao2;
                        break;
                    case 2:
                        chn = QuanJu.CH3;
                        chnOut = QuanJu.CH_out3;
                        input_one = QuanJu.inputWindow.input_tongdao3;
                        output_one = QuanJu.outputWindow10.out_tongdao3;
                        break;
                    case 3:
                        chn = QuanJu.CH4;
                        chnOut = QuanJu.CH_out4;
                        input_one = QuanJu.inputWindow.input_tongdao4;
                        output_one = QuanJu.outputWindow10.out_tongdao4;
                        break;
                    default:
                        return;
                }
                Synch_Ixratra117 Sypho = SDP.Syncs[i];

                QuanJu.input_Data.Add(Sypho.filter_in);
                QuanJu.output10_Data.Add(Sypho.filter_out);

                chnOut.RMS_Value = Sypho.RMS_Limiter_out.f_RMS_Limiter_Threshold.RMS_Limiter_Thresholds;
                chnOut.RMS_endTime = Sypho.RMS_Limiter_out.f_RMS_Limiter_Release.RMS_Limiter_Releases;
                chnOut.RMS_StartTime = Sypho.RMS_Limiter_out.f_RMS_Limiter_Attack.RMS_Limiter_Attacks;
                chnOut.RMS_Bypass = Sypho.RMS_Limiter_out.f_RMS_Limiter_Bypass.RMS_Limiter_bypass == 1;
                chnOut.RMS_Auto = Sypho.RMS_Limiter_out.f_RMS_Limiter_Auto.RMS_Limiter_auto == 0;
                // A received maximum replaces the stored one only above 10, so 9.6 leaves the old
                // maximum. The threshold is then clamped to whichever maximum is in effect: a
                // threshold of 12 with a maximum of 11 becomes 11.
                float rms = (float)Math.Round(Sypho.RMS_Limiter_out.RMS_Limiter_max, 1);
                if (rms > 10)
                {
                    chnOut.RMS_max = rms;
                }
                if (chnOut.RMS_Value > chnOut.RMS_max)
                {
                    chnOut.RMS_Value = chnOut.RMS_max;
                }
                chnOut.Peak_Value = Sypho.peak_data_out.f_peak_Limiter_Threshold.peak_Limiter_Thresholds;
                chnOut.Peak_endTime = Sypho.peak_data_out.f_peak_Limiter_Decay.peak_Limiter_Decays;
                chnOut.Peak_KeepTime = Sypho.peak_data_out.f_peak_Limiter_hold.peak_Limiter_holds;
                chnOut.Peak_Bypass = Sypho.peak_data_out.f_peak_Limiter_Bypass.peak_Limiter_bypass == 1;
                float peak = (float)Math.Round(Sypho.peak_data_out.peak_Limiter_max, 1);
                if (peak > 10)
                {
                    chnOut.peak_max = peak;
                }
                if (chnOut.Peak_Value > chnOut.peak_max)
                {
                    chnOut.Peak_Value = chnOut.peak_max;
                }

                chn.SignalType = Sypho.Source;

                chn.VolumeInput = Math.Round(Sypho.vol_In, 1);
                chn.DelayInput = Math.Round(Sypho.delay_in, 2);
                // Matching gain and delay for the analog, Dante and AES sources are stored
                // separately from the main input volume and delay.
                chn.Delay_Ana = Math.Round(Sypho.Ana_gain_matching.delay_matching.delay, 2);
                chn.Gain_Ana = Math.Round(Sypho.Ana_gain_matching.vol_matching.vol, 1);
                chn.Delay_Dig = Math.Round(Sypho.Dante_gain_matching.delay_matching.delay, 2);
                chn.Gain_Dig = Math.Round(Sypho.Dante_gain_matching.vol_matching.vol, 1);
                chn.Delay_AES = Math.Round(Sypho.AES_gain_matching.delay_matching.delay, 2);
                chn.Gain_AES = Math.Round(Sypho.AES_gain_matching.vol_matching.vol, 1);
                chn.fir_Bypass = Sypho.fir_bypass == 1;
                chn.EQ_HP_Fre = Sypho.filter_in.input[0].f_freq.freq_datas;
                // Matrix mutes are true for a received 1, the opposite sense of the channel mutes,
                // which are true for 0.
                chn.sound_Mix.Mute_Mix1 = Sypho.routing_mixing.matrixs[0].mute_matrix.mute == 1;
                chn.sound_Mix.Mute_Mix2 = Sypho.routing_mixing.matrixs[1].mute_matrix.mute == 1;
                chn.sound_Mix.Mute_Mix3 = Sypho.routing_mixing.matrixs[2].mute_matrix.mute == 1;
                chn.sound_Mix.Mute_Mix4 = Sypho.routing_mixing.matrixs[3].mute_matrix.mute == 1;

                chn.sound_Mix.Vol_Mix1 = Math.Round(Sypho.routing_mixing.matrixs[0].vol_matrix.vol, 1);
                chn.sound_Mix.Vol_Mix2 = Math.Round(Sypho.routing_mixing.matrixs[1].vol_matrix.vol, 1);
                chn.sound_Mix.Vol_Mix3 = Math.Round(Sypho.routing_mixing.matrixs[2].vol_matrix.vol, 1);
                chn.sound_Mix.Vol_Mix4 = Math.Round(Sypho.routing_mixing.matrixs[3].vol_matrix.vol, 1);

                // Source and speaker names arrive as byte arrays and pass through
                // Clipboard.BytestoString before being stored by channel index.
                QuanJu.SourceNames.setSourceName(i, Clipboard.BytestoString(Sypho.Source_name));
                QuanJu.OutNames.setOutName(i, Clipboard.BytestoString(Sypho.speaker_name));
                chnOut.VolumeOut = Math.Round(Sypho.vol_out, 1);
                chnOut.Polarity = Sypho.Inverted_data_out == 1;
                chnOut.DelayOut = Math.Round(Sypho.delay_out, 2);
                chnOut.muteOut = Sypho.mute_out == 0;
                chnOut.CPCR = Sypho.dzdy;
                chnOut.NoiseSwitch = Sypho.Noise_out == 0;
                chnOut.LoadData = Math.Round(Sypho.load_data, 1);

                // RD_All.page_Input_eq and page_Output_eq run before the band loops below rewrite
                // band data on the same pages.
                RD_All.page_Input_eq(Sypho.filter_in, i);
                RD_All.page_Output_eq(Sypho.filter_out, i);

                // The EQ data object is enabled only when the bypass field is 0, and the checkbox
                // is checked only when it is 1. Any other value therefore disables the EQ data
                // object but leaves the checkbox clear and the canvas enabled.
                chn.EQdata.setIsEnabled(Sypho.filter_in.f_CH_bypass.bypass_datas == 0);
                input_one.tongdaoBypass.IsChecked = Sypho.filter_in.f_CH_bypass.bypass_datas == 1;

                if (input_one.tongdaoBypass.IsChecked == true)
                {
                    input_one.canvas1.IsEnabled = false;
                }
                else
                {
                    input_one.canvas1.IsEnabled = true;
                }


                input_one.senddata_flag = 1;
                // Band types are written, and Init_Type run, before the boost, frequency and Q
                // values are set. Init_Type therefore sees the new types with the old positions.
                for (int j = 0; j < 10; j++)
                {
                    input_one.eq_math.EQ_duan_list[j].EQduan_type = Sypho.filter_in.input[j].f_Type.type_datas;
                }
                input_one.Init_Type();
                for (int j = 0; j < 10; j++)
                {
                    input_one.eq_math.EQ_duan_list[j].EQduan_Boost = input_one.eq_math.dBForY(Sypho.filter_in.input[j].f_boost.boost_datas);
                    // A received frequency of 0 places the thumb at the 20 Hz position, while the
                    // text box still shows 0.
                    if (Sypho.filter_in.input[j].f_freq.freq_datas == 0)
                        input_one.eq_math.EQ_duan_list[j].EQduan_Hz = input_one.eq_math.HzForX(20.00);
                    else
                        input_one.eq_math.EQ_duan_list[j].EQduan_Hz = input_one.eq_math.HzForX(Sypho.filter_in.input[j].f_freq.freq_datas);
                    input_one.eq_math.EQ_duan_list[j].EQduan_Q = Math.Round(Sypho.filter_in.input[j].f_Q.Q_datas, 2);
                    input_one.eq_math.My_EQs[j].Boost.Text = Sypho.filter_in.input[j].f_boost.boost_datas.ToString();
                    input_one.eq_math.My_EQs[j].Fre.Text = ((int)Math.Round(Sypho.filter_in.input[j].f_freq.freq_datas, 0)).ToString();
                    input_one.eq_math.My_EQs[j].Q.Text = Sypho.filter_in.input[j].f_Q.Q_datas.ToString();
                    Canvas.SetTop(input_one.thumbs[j], input_one.eq_math.EQ_duan_list[j].EQduan_Boost - input_one.thumbs[j].Height / 2 + input_one.eq_math.canvas_ActualHeight / 2);
                    Canvas.SetLeft(input_one.thumbs[j], input_one.eq_math.EQ_duan_list[j].EQduan_Hz - input_one.thumbs[j].Width / 2);
                }
                input_one.senddata_flag = 0;

                // This layout calls both setPloyLine2 and setPloyLine with 10 before the
                // single-band refresh.
                input_one.eq_math.setPloyLine2(10);
                input_one.eq_math.setPloyLine(10);
                input_one.eq_math.setPloyLine_one2(0);
                input_one.eq_math.ChangePolyline();
                input_one.eq_math.ChangePloy_one(0);

                chnOut.EQdata.setIsEnabled(Sypho.filter_out.f_CH_bypass.bypass_datas == 0);
                output_one.H.tongdaoBypass.IsChecked = Sypho.filter_out.f_CH_bypass.bypass_datas == 1;
                if (output_one.H.tongdaoBypass.IsChecked == true)
                {
                    output_one.canvas1.IsEnabled = false;
                }
                else
                {
                    output_one.canvas1.IsEnabled = true;
                }

                // The output page in this layout has ten bands, read from filter_out.input.
                output_one.senddata_flag = 1;
                for (int j = 0; j < 10; j++)
                {
                    output_one.EqMath_H.EQ_duan_list[j].EQduan_type = Sypho.filter_out.input[j].f_Type.type_datas;
                }
                output_one.Init_TypeH();
                for (int j = 0; j < 10; j++)
                {
                    output_one.EqMath_H.EQ_duan_list[j].EQduan_Boost = output_one.EqMath_H.dBForY(Sypho.filter_out.input[j].f_boost.boost_datas);
                    if (Sypho.filter_out.input[j].f_freq.freq_datas == 0)
                        output_one.EqMath_H.EQ_duan_list[j].EQduan_Hz = output_one.EqMath_H.HzForX(20.00);
                    else
                        output_one.EqMath_H.EQ_duan_list[j].EQduan_Hz = output_one.EqMath_H.HzForX(Sypho.filter_out.input[j].f_freq.freq_datas);
                    output_one.EqMath_H.EQ_duan_list[j].EQduan_Q = Math.Round(Sypho.filter_out.input[j].f_Q.Q_datas, 2);
                    output_one.EqMath_H.My_EQs[j].Boost.Text = Sypho.filter_out.input[j].f_boost.boost_datas.ToString();
                    output_one.EqMath_H.My_EQs[j].Fre.Text = ((int)Math.Round(Sypho.filter_out.input[j].f_freq.freq_datas, 0)).ToString();
                    output_one.EqMath_H.My_EQs[j].Q.Text = Sypho.filter_out.input[j].f_Q.Q_datas.ToString();
                    Canvas.SetTop(output_one.thumbs_H[j], output_one.EqMath_H.EQ_duan_list[j].EQduan_Boost - output_one.thumbs_H[j].Height / 2 + output_one.EqMath_H.canvas_ActualHeight / 2);
                    Canvas.SetLeft(output_one.thumbs_H[j], output_one.EqMath_H.EQ_duan_list[j].EQduan_Hz - output_one.thumbs_H[j].Width / 2);
                }
                output_one.senddata_flag = 0;

                output_one.EqMath_H.setPloyLine2(10);
                output_one.EqMath_H.setPloyLine(10);
                output_one.EqMath_H.setPloyLine_one2(0);
                output_one.EqMath_H.ChangePolyline();
                output_one.EqMath_H.ChangePloy_one(0);
            }
            // RD_44_IAG.setLinks receives the two link arrays directly rather than the whole
            // record.
            RD_44_IAG.setLinks(SDP.link_input, SDP.link_output);
            QuanJu.CH_out1.bridgeOut = SDP.bridges[0].Bridge == 0;
            QuanJu.CH_out3.bridgeOut = SDP.bridges[1].Bridge == 0;
            QuanJu.Basic1.RunState = SDP.Standbys.Standby == 1;
            QuanJu.Basic1.RotaryLock = SDP.encoder_to_lock.Rotary_lock == 1;
            QuanJu.Basic1.ScenarioModeName = Clipboard.BytestoString(SDP.Scene_mode_name);

            // Input mutes and analog selections come from record-level arrays indexed by channel
            // and are applied after the per-channel loop; a mute value of 0 sets muteInput true.
            for (int i = 0; i < 4; i++)
            {
                Channels chn = Clipboard.getCHInput(i);
                chn.muteInput = SDP.Mutes_in[i] == 0;
                chn.AnalogType = SDP.AnalogMatrix[i];
            }
            // Device names are saved last, after every source and output name has been set.
            FalseSpeaker.SaveDeviceFNames();
        }

        /// <summary>
        /// Loads a SynData_Fentetro118 record in two passes. The first fills channel state, DEQ and
        /// limiter data; the second refreshes the input and ten-band output EQ pages. Afterwards it
        /// clears is_OnReset and applies links, bridge, run number, lock, scene name, source
        /// priorities, gains and Dante output sources.
        /// </summary>
        public static void setSynData_Fentetro118(SynData_Fentetro118 SDT)
        {
            

            // Both passes add each channel's filters. After the method, each list therefore holds
            // eight entries: channels 0 to 3, then 0 to 3 again.
            QuanJu.input_Data.Clear();
            QuanJu.output10_Data.Clear();

            for (int i = 0; i < 4; i++)
            {
                Channels chn;
                Channels_out chnOut;
                switch (i)
                {
                    case 0:
                        chn = QuanJu.CH1;
                        chnOut = QuanJu.CH_out1;
                        break;
                    case 1:
                        chn = QuanJu.CH2;
                        chnOut = QuanJu.CH_out2;
                        break;
                    case 2:
                        chn = QuanJu.CH3;
                        chnOut = QuanJu.CH_out3;
                        break;
                    case 3:
                        chn = QuanJu.CH4;
                        chnOut = QuanJu.CH_out4;
                        break;
                    default:
                        return;
                }
                Synch_Fentetro118 Sytec = SDT.Syncs[i];
                QuanJu.input_Data.Add(Sytec.filter_in);
                QuanJu.output10_Data.Add(Sytec.filter_out);
                RD_All.setDEQ(Sytec.deqData, i);
                chnOut.RMS_Value = Sytec.RMS_Limiter_out.f_RMS_Limiter_Threshold.RMS_Limiter_Thresholds;
                chnOut.RMS_endTime = Sytec.RMS_Limiter_out.f_RMS_Limiter_Release.RMS_Limiter_Releases;
                chnOut.RMS_StartTime = Sytec.RMS_Limiter_out.f_RMS_Limiter_Attack.RMS_Limiter_Attacks;
                chnOut.RMS_Bypass = Sytec.RMS_Limiter_out.f_RMS_Limiter_Bypass.RMS_Limiter_bypass == 1;
                chnOut.RMS_Auto = Sytec.RMS_Limiter_out.f_RMS_Limiter_Auto.RMS_Limiter_auto == 0;
                // In this layout the maxima are rounded to eight places and accepted only above 4
                // rather than 10: 4.5 replaces the stored maximum, 3.9 does not. Thresholds are
                // still clamped to the maximum in effect.
                float rms = (float)Math.Round(Sytec.RMS_Limiter_out.RMS_Limiter_max, 8);
                if (rms > 4)
                {
                    chnOut.RMS_max = rms;
                }
                if (chnOut.RMS_Value > chnOut.RMS_max)
                {
                    chnOut.RMS_Value = chnOut.RMS_max;
                }

                chnOut.Peak_Value = Sytec.peak_data_out.f_peak_Limiter_Threshold.peak_Limiter_Thresholds;
                chnOut.Peak_endTime = Sytec.peak_data_out.f_peak_Limiter_Decay.peak_Limiter_Decays;
                chnOut.Peak_KeepTime = Sytec.peak_data_out.f_peak_Limiter_hold.peak_Limiter_holds;
                chnOut.Peak_Bypass = Sytec.peak_data_out.f_peak_Limiter_Bypass.peak_Limiter_bypass == 1;
                float peak = (float)Math.Round(Sytec.peak_data_out.peak_Limiter_max, 8);
                if (peak > 4)
                {
                    chnOut.peak_max = peak;
                }
                if (chnOut.Peak_Value > chnOut.peak_max)
                {
                    chnOut.Peak_Value = chnOut.peak_max;
                }
                

                // In line mode 6, a source of 1 is shown as type 2 and SignalAutoType is left
                // unchanged. Otherwise SignalAutoType is Source modulo 3, and SignalType is Source
                // capped at 3. For example, Source 5 gives auto 2 and type 3, and Source 2 gives
                // auto 2 and type 2.
                if (QuanJu.Basic1.LineMode == 6 && Sytec.Source == 1)
                {
                    chn.SignalType = 2;
                }
                else
                {
                    chn.SignalAutoType = Sytec.Source % 3;
                    if (Sytec.Source > 3)
                    {
                        chn.SignalType = 3;
                    }
                    else
                    {
                        chn.SignalType = Sytec.Source;
                    }
                }

                chn.VolumeInput = Math.Round(Sytec.vol_In, 1);
                chn.DelayInput = Math.Round(Sytec.delay_in, 2);
                chn.Delay_Ana = Math.Round(Sytec.Ana_gain_matching.delay_matching.delay, 2);
                chn.Gain_Ana = Math.Round(Sytec.Ana_gain_matching.vol_matching.vol, 1);
                chn.Delay_Dig = Math.Round(Sytec.Dante_gain_matching.delay_matching.delay, 2);
                chn.Gain_Dig = Math.Round(Sytec.Dante_gain_matching.vol_matching.vol, 1);
                chn.Delay_AES = Math.Round(Sytec.AES_gain_matching.delay_matching.delay, 2);
                chn.Gain_AES = Math.Round(Sytec.AES_gain_matching.vol_matching.vol, 1);

                chn.fir_Bypass = Sytec.fir_bypass == 1;
                chn.EQ_HP_Fre = Sytec.filter_in.input[0].f_freq.freq_datas;
                chn.sound_Mix.Mute_Mix1 = Sytec.routing_mixing.matrixs[0].mute_matrix.mute == 1;
                chn.sound_Mix.Mute_Mix2 = Sytec.routing_mixing.matrixs[1].mute_matrix.mute == 1;
                chn.sound_Mix.Mute_Mix3 = Sytec.routing_mixing.matrixs[2].mute_matrix.mute == 1;
                chn.sound_Mix.Mute_Mix4 = Sytec.routing_mixing.matrixs[3].mute_matrix.mute == 1;

                chn.sound_Mix.Vol_Mix1 = Math.Round(Sytec.routing_mixing.matrixs[0].vol_matrix.vol, 1);
                chn.sound_Mix.Vol_Mix2 = Math.Round(Sytec.routing_mixing.matrixs[1].vol_matrix.vol, 1);
                chn.sound_Mix.Vol_Mix3 = Math.Round(Sytec.routing_mixing.matrixs[2].vol_matrix.vol, 1);
                chn.sound_Mix.Vol_Mix4 = Math.Round(Sytec.routing_mixing.matrixs[3].vol_matrix.vol, 1);

                QuanJu.SourceNames.setSourceName(i, Clipboard.BytestoString(Sytec.Source_name));
                QuanJu.OutNames.setOutName(i, Clipboard.BytestoString(Sytec.speaker_name));
                chnOut.VolumeOut = Math.Round(Sytec.vol_out, 1);
                chnOut.Polarity = Sytec.Inverted_data_out == 1;
                chnOut.DelayOut = Math.Round(Sytec.delay_out, 2);
                chnOut.muteOut = Sytec.mute_out == 0;
                chnOut.CPCR = Sytec.dzdy;
                chnOut.NoiseSwitch = Sytec.Noise_out == 0;
                chnOut.LoadData = Math.Round(Sytec.load_data, 1);

                //EQ曲线功能控制
                chn.EQdata.setIsEnabled(Sytec.filter_in.f_CH_bypass.bypass_datas == 0);
                chnOut.EQdata.setIsEnabled(Sytec.filter_out.f_CH_bypass.bypass_datas == 0);

                
            }
            // The second pass over the same four channels updates only the EQ pages and the filter
            // lists.
            for (int i = 0; i < 4; i++)
            {
                Page_Input_Tongdao_one input_one;
                Page_Output_Tongdao_one_10 output_one; 
                switch (i)
                {
                    case 0:
                        input_one = QuanJu.inputWindow.input_tongdao1;
                        output_one = QuanJu.outputWindow10.out_tongdao1;
                        break;
                    case 1:
                        input_one = QuanJu.inputWindow.input_tongdao2;
                        output_one = QuanJu.outputWindow10.out_tongdao2;
                        break;
                    case 2:
                        input_one = QuanJu.inputWindow.input_tongdao3;
                        output_one = QuanJu.outputWindow10.out_tongdao3;
                        break;
                    case 3:
                        input_one = QuanJu.inputWindow.input_tongdao4;
                        output_one = QuanJu.outputWindow10.out_tongdao4;
                        break;
                    default:
                        return;
                }
                Synch_Fentetro118 Sytec = SDT.Syncs[i];
                QuanJu.input_Data.Add(Sytec.filter_in);
                QuanJu.output10_Data.Add(Sytec.filter_out);

                RD_All.page_Input_eq(Sytec.filter_in, i);
                RD_All.page_Output_eq(Sytec.filter_out, i);

                input_one.tongdaoBypass.IsChecked = Sytec.filter_in.f_CH_bypass.bypass_datas == 1;

                if (input_one.tongdaoBypass.IsChecked == true)
                {
                    input_one.canvas1.IsEnabled = false;
                }
                else
                {
                    input_one.canvas1.IsEnabled = true;
                }


                input_one.senddata_flag = 1;
                for (int j = 0; j < 10; j++)
                {
                    input_one.eq_math.EQ_duan_list[j].EQduan_type = Sytec.filter_in.input[j].f_Type.type_datas;
                }
                input_one.Init_Type();
                for (int j = 0; j < 10; j++)
                {
                    input_one.eq_math.EQ_duan_list[j].EQduan_Boost = input_one.eq_math.dBForY(Sytec.filter_in.input[j].f_boost.boost_datas);
                    if (Sytec.filter_in.input[j].f_freq.freq_datas == 0)
                        input_one.eq_math.EQ_duan_list[j].EQduan_Hz = input_one.eq_math.HzForX(20.00);
                    else
                        input_one.eq_math.EQ_duan_list[j].EQduan_Hz = input_one.eq_math.HzForX(Sytec.filter_in.input[j].f_freq.freq_datas);
                    //判断Q值是否是118NU
                    if (QuanJu.Basic1.QType == 1)
                    {
                        // When QType is 1, the received Q becomes bandwidth in octaves, log2((2Q²
                        // + 1 + sqrt(4Q² + 1)) / (2Q²)). For Q = √2 this is (4 + 1 + 3) / 4 = 2,
                        // which gives 1 octave. The ratio passes through a float cast before the
                        // log, and a Q of 0 makes the divisor 0, giving an infinite result.
                        double qQ = Sytec.filter_in.input[j].f_Q.Q_datas;
                        double power2 = Math.Pow(Sytec.filter_in.input[j].f_Q.Q_datas, 2);
                        qQ = (float)((2 * power2 + 1 + Math.Sqrt(4 * power2 + 1)) / (2 * power2));
                        qQ = Math.Log(qQ, 2);
                        input_one.eq_math.EQ_duan_list[j].EQduan_Q = qQ;
                    }
                    else
                    {
                        input_one.eq_math.EQ_duan_list[j].EQduan_Q = Sytec.filter_in.input[j].f_Q.Q_datas;
                    }
                    
                    input_one.eq_math.My_EQs[j].Boost.Text = Sytec.filter_in.input[j].f_boost.boost_datas.ToString();
                    input_one.eq_math.My_EQs[j].Fre.Text = ((int)Math.Round(Sytec.filter_in.input[j].f_freq.freq_datas, 0)).ToString();
                    // The Q text is first set to the raw value and then immediately replaced by
                    // the rounded raw Q or rounded bandwidth, so only the second assignment stays
                    // visible.
                    input_one.eq_math.My_EQs[j].Q.Text = Sytec.filter_in.input[j].f_Q.Q_datas.ToString();
                    if (QuanJu.Basic1.QType == 1)
                    {
                        // This repeats the conversion above, rounded to two places for display. Q
                        // = 1 gives log2((3 + √5) / 2) ≈ log2(2.618) ≈ 1.39.
                        double q2Q = Sytec.filter_in.input[j].f_Q.Q_datas;
                        double power2 = Math.Pow(Sytec.filter_in.input[j].f_Q.Q_datas, 2);
                        q2Q = (float)((2 * power2 + 1 + Math.Sqrt(4 * power2 + 1)) / (2 * power2));
                        q2Q = Math.Log(q2Q, 2);
                        input_one.eq_math.My_EQs[j].Q.Text = Math.Round(q2Q, 2).ToString();
                    }
                    else
                    {
                        input_one.eq_math.My_EQs[j].Q.Text = Math.Round(Sytec.filter_in.input[j].f_Q.Q_datas, 2).ToString();
                    }
                    
                    Canvas.SetTop(input_one.thumbs[j], input_one.eq_math.EQ_duan_list[j].EQduan_Boost - input_one.thumbs[j].Height / 2 + input_one.eq_math.canvas_ActualHeight / 2);
                    Canvas.SetLeft(input_one.thumbs[j], input_one.eq_math.EQ_duan_list[j].EQduan_Hz - input_one.thumbs[j].Width / 2);
                }
                input_one.senddata_flag = 0;

                input_one.eq_math.setPloyLine2(10);
                input_one.eq_math.setPloyLine(10);
                input_one.eq_math.setPloyLine_one2(0);
                input_one.eq_math.ChangePolyline();
                input_one.eq_math.ChangePloy_one(0);

                // Output bypass uses the checkbox on the H tab, and the canvas is disabled when it
                // is checked.
                output_one.H.tongdaoBypass.IsChecked = Sytec.filter_out.f_CH_bypass.bypass_datas == 1;
                if (output_one.H.tongdaoBypass.IsChecked == true)
                {
                    output_one.canvas1.IsEnabled = false;
                }
                else
                {
                    output_one.canvas1.IsEnabled = true;
                }

                output_one.senddata_flag = 1;
                for (int j = 0; j < 10; j++)
                {
                    output_one.EqMath_H.EQ_duan_list[j].EQduan_type = Sytec.filter_out.input[j].f_Type.type_datas;
                }
                output_one.Init_TypeH();
                for (int j = 0; j < 10; j++)
                {
                    output_one.EqMath_H.EQ_duan_list[j].EQduan_Boost = output_one.EqMath_H.dBForY(Sytec.filter_out.input[j].f_boost.boost_datas);
                    if (Sytec.filter_out.input[j].f_freq.freq_datas == 0)
                        output_one.EqMath_H.EQ_duan_list[j].EQduan_Hz = output_one.EqMath_H.HzForX(20.00);
                    else
                        output_one.EqMath_H.EQ_duan_list[j].EQduan_Hz = output_one.EqMath_H.HzForX(Sytec.filter_out.input[j].f_freq.freq_datas);
                    if (QuanJu.Basic1.QType == 1)
                    {
                        // This is the same Q-to-octave conversion as on the input side, stored
                        // unrounded on the output band.
                        double qQ = Sytec.filter_out.input[j].f_Q.Q_datas;
                        double power2 = Math.Pow(Sytec.filter_out.input[j].f_Q.Q_datas, 2);
                        qQ = (float)((2 * power2 + 1 + Math.Sqrt(4 * power2 + 1)) / (2 * power2));
                        qQ = Math.Log(qQ, 2);
                        output_one.EqMath_H.EQ_duan_list[j].EQduan_Q = qQ;
                    }
                    else
                    {
                        output_one.EqMath_H.EQ_duan_list[j].EQduan_Q = Sytec.filter_out.input[j].f_Q.Q_datas;
                    }
                    output_one.EqMath_H.My_EQs[j].Boost.Text = Sytec.filter_out.input[j].f_boost.boost_datas.ToString();
                    output_one.EqMath_H.My_EQs[j].Fre.Text = ((int)Math.Round(Sytec.filter_out.input[j].f_freq.freq_datas, 0)).ToString();

                    //判断Q值是否是118NU
                    if (QuanJu.Basic1.QType == 1)
                    {
                        double q2Q = Sytec.filter_out.input[j].f_Q.Q_datas;
                        double power2 = Math.Pow(Sytec.filter_out.input[j].f_Q.Q_datas, 2);
                        q2Q = (float)((2 * power2 + 1 + Math.Sqrt(4 * power2 + 1)) / (2 * power2));
                        q2Q = Math.Log(q2Q, 2);
                        output_one.EqMath_H.My_EQs[j].Q.Text = Math.Round(q2Q, 2).ToString();
                    }
                    else
                    {
                        output_one.EqMath_H.My_EQs[j].Q.Text = Math.Round(Sytec.filter_out.input[j].f_Q.Q_datas, 2).ToString();
                    }
                    Canvas.SetTop(output_one.thumbs_H[j], output_one.EqMath_H.EQ_duan_list[j].EQduan_Boost - output_one.thumbs_H[j].Height / 2 + output_one.EqMath_H.canvas_ActualHeight / 2);
                    Canvas.SetLeft(output_one.thumbs_H[j], output_one.EqMath_H.EQ_duan_list[j].EQduan_Hz - output_one.thumbs_H[j].Width / 2);
                }
                output_one.senddata_flag = 0;

                output_one.EqMath_H.setPloyLine2(10);
                output_one.EqMath_H.setPloyLine(10);
                output_one.EqMath_H.setPloyLine_one2(0);
                output_one.EqMath_H.ChangePolyline();
                output_one.EqMath_H.ChangePloy_one(0);
            }
           
            // is_OnReset is cleared only after both passes have finished updating the pages.
            QuanJu.is_OnReset = false;

            RD_44_IAG.setLinks(SDT.link_input, SDT.link_output);
            QuanJu.CH_out1.bridgeOut = SDT.bridges[0].Bridge == 0;
            QuanJu.CH_out3.bridgeOut = SDT.bridges[1].Bridge == 0;
            // In this layout the standby field is stored as a number in RunNum rather than as the
            // boolean RunState.
            QuanJu.Basic1.RunNum = SDT.Standbys.Standby;
            QuanJu.Basic1.RotaryLock = SDT.encoder_to_lock.Rotary_lock == 1;
            QuanJu.Basic1.ScenarioModeName = Clipboard.BytestoString(SDT.Scene_mode_name);

            // Each channel's Dante output source number is byte i of the bytes
            // UDP_tool.StructToBytes makes from the first gain value. The loop therefore relies on
            // that conversion yielding at least four bytes.
            byte[] bytedata = UDP_tool.StructToBytes(SDT.Gains[0]);

            for (int i = 0; i < 4; i++)
            {
                Channels chn = Clipboard.getCHInput(i);
                chn.muteInput = SDT.Mutes_in[i] == 0;

                chn.AnalogType = SDT.AnalogMatrix[i];

                // Backup is true only for 1; the two priority choices and the threshold are copied
                // as received.
                chn.IsBackup = SDT.SourcePrioritys[i].Backup == 1;
                chn.AutoPriority1 = SDT.SourcePrioritys[i].First;
                chn.AutoPriority2 = SDT.SourcePrioritys[i].Second;
                chn.AutoThreshold = SDT.SourcePrioritys[i].Threshold;
                chn.DanteOutSourceNum = bytedata[i];
                    
                // A gain of 0 leaves the channel's existing GainSet untouched; any other value is
                // rounded to one decimal and stored.
                if (SDT.Gains[i] != 0)
                {
                    chn.GainSet = Math.Round(SDT.Gains[i], 1);        //存在不为0的初始化值
                }


            }
            // Names are saved before SoftwareTool.AmendBridge_VN120 receives the whole record as
            // the final step.
            FalseSpeaker.SaveDeviceFNames();


            //2024.12.05修改数据模型失调情况
            SoftwareTool.AmendBridge_VN120(SDT);

        }

        /// <summary>
        /// Loads a SynData_GALVEMEX record. Channel objects come from Clipboard.getCHInput and
        /// getCHOutput, peak limiter data from the record-level peak_datas array, and output EQ
        /// through RD_All.Output_eq. Input EQ pages and the filter lists are not touched.
        /// </summary>
        public static void setSynData_GALVEMEX(SynData_GALVEMEX SDY)
        {
            for (int i = 0; i < 4; i++)
            {
                Channels chn = Clipboard.getCHInput(i);
                Channels_out chnOut = Clipboard.getCHOutput(i);
                Synch_GALVEMEX SyYC = SDY.Syncs[i];
                chnOut.RMS_Value = SyYC.RMS_Limiter_out.f_RMS_Limiter_Threshold.RMS_Limiter_Thresholds;
                chnOut.RMS_endTime = SyYC.RMS_Limiter_out.f_RMS_Limiter_Release.RMS_Limiter_Releases;
                chnOut.RMS_StartTime = SyYC.RMS_Limiter_out.f_RMS_Limiter_Attack.RMS_Limiter_Attacks;
                chnOut.RMS_Bypass = SyYC.RMS_Limiter_out.f_RMS_Limiter_Bypass.RMS_Limiter_bypass == 1;
                chnOut.RMS_Auto = SyYC.RMS_Limiter_out.f_RMS_Limiter_Auto.RMS_Limiter_auto == 0;
                // The RMS maximum is accepted only above 10. Unlike the peak threshold below, the
                // RMS threshold is not clamped to it.
                float rms = (float)Math.Round(SyYC.RMS_Limiter_out.RMS_Limiter_max, 1);
                if (rms> 10)
                {
                    chnOut.RMS_max = rms;
                }

                chnOut.Peak_Value = SDY.peak_datas[i].f_peak_Limiter_Threshold.peak_Limiter_Thresholds;
                chnOut.Peak_endTime = SDY.peak_datas[i].f_peak_Limiter_Decay.peak_Limiter_Decays;
                chnOut.Peak_KeepTime = SDY.peak_datas[i].f_peak_Limiter_hold.peak_Limiter_holds;
                chnOut.Peak_Bypass = SDY.peak_datas[i].f_peak_Limiter_Bypass.peak_Limiter_bypass == 1;
                float peak = (float)Math.Round(SDY.peak_datas[i].peak_Limiter_max, 1);
                if (peak >10)
                {
                    chnOut.peak_max = peak;
                }
                if (chnOut.Peak_Value > chnOut.peak_max)
                {
                    chnOut.Peak_Value = chnOut.peak_max;
                }

                chn.VolumeInput = Math.Round(SyYC.vol_In, 1);
                chn.muteInput = SyYC.mute_In == 0;

                // GainSet is always overwritten here, including with 0.
                chn.GainSet = Math.Round(SDY.GainSet[i],1);

                chn.sound_Mix.Mute_Mix1 = SyYC.routing_mixing.matrixs[0].mute_matrix.mute == 1;
                chn.sound_Mix.Mute_Mix2 = SyYC.routing_mixing.matrixs[1].mute_matrix.mute == 1;
                chn.sound_Mix.Mute_Mix3 = SyYC.routing_mixing.matrixs[2].mute_matrix.mute == 1;
                chn.sound_Mix.Mute_Mix4 = SyYC.routing_mixing.matrixs[3].mute_matrix.mute == 1;

                chn.sound_Mix.Vol_Mix1 = Math.Round(SyYC.routing_mixing.matrixs[0].vol_matrix.vol, 1);
                chn.sound_Mix.Vol_Mix2 = Math.Round(SyYC.routing_mixing.matrixs[1].vol_matrix.vol, 1);
                chn.sound_Mix.Vol_Mix3 = Math.Round(SyYC.routing_mixing.matrixs[2].vol_matrix.vol, 1);
                chn.sound_Mix.Vol_Mix4 = Math.Round(SyYC.routing_mixing.matrixs[3].vol_matrix.vol, 1);

                QuanJu.SourceNames.setSourceName(i, Clipboard.BytestoString(SyYC.Source_name));
                QuanJu.OutNames.setOutName(i, Clipboard.BytestoString(SyYC.speaker_name));
                chnOut.VolumeOut = Math.Round(SyYC.vol_out, 1);
                chnOut.Polarity = SyYC.Inverted_data_out == 1;
                chnOut.DelayOut = Math.Round(SyYC.delay_out, 2);
                chnOut.muteOut = SyYC.mute_out == 0;
                chnOut.NoiseSwitch = SyYC.Noise_out == 0;

                // CPCR and AllotDzDy both take AllotDZDY. LoadData is AllotLoad rounded to one
                // decimal, while AllotLoad keeps the raw value.
                chnOut.AllotSEN = SyYC.AllotSEN;
                chnOut.AllotLoad = SyYC.AllotLoad;
                chnOut.AllotVoltage = SyYC.AllotPower;
                chnOut.AllotDzDy = SyYC.AllotDZDY;
                chnOut.CPCR = SyYC.AllotDZDY;
                chnOut.LoadData = Math.Round(SyYC.AllotLoad, 1);


                // The channel index is cast to byte for RD_All.Output_eq.
                RD_All.Output_eq(SyYC.filter_out, (byte)i);

                
            }
            RD_44_IAG.setLinks(SDY.link_input, SDY.link_output);
            QuanJu.CH_out1.bridgeOut = SDY.bridges[0].Bridge == 0;
            QuanJu.CH_out3.bridgeOut = SDY.bridges[1].Bridge == 0;
            QuanJu.Basic1.RunNum = SDY.Standbys.Standby;
            QuanJu.Basic1.RotaryLock = SDY.encoder_to_lock.Rotary_lock == 1;
            QuanJu.Basic1.ScenarioModeName = Clipboard.BytestoString(SDY.Scene_mode_name);
            // Auto standby is enabled when the received flag is 0; the time is passed on
            // unchanged.
            QuanJu.Basic1.setAutoStandby(SDY.AutoStandby == 0);
            QuanJu.Basic1.setAutoStandbyTime(SDY.AutoStandbyTime);

            FalseSpeaker.SaveDeviceFNames();
        }

        /// <summary>
        /// Maps a SynData_DA1701 record the same way as setSynData_GALVEMEX, except that output EQ
        /// goes through RD_All.Output10_eq.
        /// </summary>
        public static void setSynData_DA1701(SynData_DA1701 SDY)
        {
            for (int i = 0; i < 4; i++)
            {
                Channels chn = Clipboard.getCHInput(i);
                Channels_out chnOut = Clipboard.getCHOutput(i);
                Synch_DA1701 SyYC = SDY.Syncs[i];
                chnOut.RMS_Value = SyYC.RMS_Limiter_out.f_RMS_Limiter_Threshold.RMS_Limiter_Thresholds;
                chnOut.RMS_endTime = SyYC.RMS_Limiter_out.f_RMS_Limiter_Release.RMS_Limiter_Releases;
                chnOut.RMS_StartTime = SyYC.RMS_Limiter_out.f_RMS_Limiter_Attack.RMS_Limiter_Attacks;
                chnOut.RMS_Bypass = SyYC.RMS_Limiter_out.f_RMS_Limiter_Bypass.RMS_Limiter_bypass == 1;
                chnOut.RMS_Auto = SyYC.RMS_Limiter_out.f_RMS_Limiter_Auto.RMS_Limiter_auto == 0;
                // As in the GALVEMEX path, only the peak threshold is clamped to its maximum; the
                // RMS maximum is accepted only above 10.
                float rms = (float)Math.Round(SyYC.RMS_Limiter_out.RMS_Limiter_max, 1);
                if (rms > 10)
                {
                    chnOut.RMS_max = rms;
                }

                chnOut.Peak_Value = SDY.peak_datas[i].f_peak_Limiter_Threshold.peak_Limiter_Thresholds;
                chnOut.Peak_endTime = SDY.peak_datas[i].f_peak_Limiter_Decay.peak_Limiter_Decays;
                chnOut.Peak_KeepTime = SDY.peak_datas[i].f_peak_Limiter_hold.peak_Limiter_holds;
                chnOut.Peak_Bypass = SDY.peak_datas[i].f_peak_Limiter_Bypass.peak_Limiter_bypass == 1;
                float peak = (float)Math.Round(SDY.peak_datas[i].peak_Limiter_max, 1);
                if (peak > 10)
                {
                    chnOut.peak_max = peak;
                }

                if (chnOut.Peak_Value > chnOut.peak_max)
                {
                    chnOut.Peak_Value = chnOut.peak_max;
                }

                chn.VolumeInput = Math.Round(SyYC.vol_In, 1);
                chn.muteInput = SyYC.mute_In == 0;

                chn.GainSet = Math.Round(SDY.GainSet[i], 1);

                chn.sound_Mix.Mute_Mix1 = SyYC.routing_mixing.matrixs[0].mute_matrix.mute == 1;
                chn.sound_Mix.Mute_Mix2 = SyYC.routing_mixing.matrixs[1].mute_matrix.mute == 1;
                chn.sound_Mix.Mute_Mix3 = SyYC.routing_mixing.matrixs[2].mute_matrix.mute == 1;
                chn.sound_Mix.Mute_Mix4 = SyYC.routing_mixing.matrixs[3].mute_matrix.mute == 1;

                chn.sound_Mix.Vol_Mix1 = Math.Round(SyYC.routing_mixing.matrixs[0].vol_matrix.vol, 1);
                chn.sound_Mix.Vol_Mix2 = Math.Round(SyYC.routing_mixing.matrixs[1].vol_matrix.vol, 1);
                chn.sound_Mix.Vol_Mix3 = Math.Round(SyYC.routing_mixing.matrixs[2].vol_matrix.vol, 1);
                chn.sound_Mix.Vol_Mix4 = Math.Round(SyYC.routing_mixing.matrixs[3].vol_matrix.vol, 1);

                QuanJu.SourceNames.setSourceName(i, Clipboard.BytestoString(SyYC.Source_name));
                QuanJu.OutNames.setOutName(i, Clipboard.BytestoString(SyYC.speaker_name));
                chnOut.VolumeOut = Math.Round(SyYC.vol_out, 1);
                chnOut.Polarity = SyYC.Inverted_data_out == 1;
                chnOut.DelayOut = Math.Round(SyYC.delay_out, 2);
                chnOut.muteOut = SyYC.mute_out == 0;
                chnOut.NoiseSwitch = SyYC.Noise_out == 0;

                chnOut.AllotSEN = SyYC.AllotSEN;
                chnOut.AllotLoad = SyYC.AllotLoad;
                chnOut.AllotVoltage = SyYC.AllotPower;
                chnOut.AllotDzDy = SyYC.AllotDZDY;
                chnOut.CPCR = SyYC.AllotDZDY;
                chnOut.LoadData = Math.Round(SyYC.AllotLoad, 1);

                RD_All.Output10_eq(SyYC.filter_out, (byte)i);


            }
            RD_44_IAG.setLinks(SDY.link_input, SDY.link_output);
            QuanJu.CH_out1.bridgeOut = SDY.bridges[0].Bridge == 0;
            QuanJu.CH_out3.bridgeOut = SDY.bridges[1].Bridge == 0;
            QuanJu.Basic1.RunNum = SDY.Standbys.Standby;
            QuanJu.Basic1.RotaryLock = SDY.encoder_to_lock.Rotary_lock == 1;
            QuanJu.Basic1.ScenarioModeName = Clipboard.BytestoString(SDY.Scene_mode_name);
            QuanJu.Basic1.setAutoStandby(SDY.AutoStandby == 0);
            QuanJu.Basic1.setAutoStandbyTime(SDY.AutoStandbyTime);
            FalseSpeaker.SaveDeviceFNames();
        }
        //自定义数据接收办法的变量和方法
        //心跳信息中的最高温度
        static double maxT = 0;
        /// <summary>
        /// openStep counts state-3 readings in setBasc. It persists across calls and is reset by
        /// any channel whose state is not 3. maxT holds the highest rounded channel temperature
        /// found in the current status update.
        /// </summary>
        static int openStep = 0;
        /// <summary>
        /// Parses a heartbeat byte array as Heart_Inf_Whole117. If the length differs from the
        /// marshalled struct size it returns false and changes nothing. Otherwise it updates
        /// channel readings, input signal levels, temperatures and power state, and returns true.
        /// </summary>
        public static bool setHeart_Inf117(byte[] data)
        {
            if (Marshal.SizeOf(typeof(Heart_Inf_Whole117)) != data.Length)
                return false;
            // Conversion runs only after the length check, so BytesToStuct always receives exactly
            // one struct's worth of bytes.
            Heart_Inf_Whole117 ef_117 = (Heart_Inf_Whole117)UDP_tool.BytesToStuct(data, typeof(Heart_Inf_Whole117));
            maxT = 0;
            for (int i = 0; i < 4; i++)
            {
                Channels_out chn_out = Clipboard.getCHOutput(i);
                //ef的数据直接设置到变量结构体
                chn_out.CHT = Math.Round(ef_117.Ts[i], 0);
                chn_out.CHA = Math.Round(ef_117.As[i], 1);
                double vol = Math.Round(ef_117.Vs[i], 1);
                chn_out.CHV = vol;

                // Clip is refreshed only on step 0, and unlike setBasc no state-3 check is
                // applied.
                if (step == 0)
                {
                    chn_out.Clip = ef_117.States[i];
                }

                //接收输入信号电平
                Channels channel = Clipboard.getCHInput(i);
                // The input signal level is copied as received, without rounding.
                channel.SignalValue = ef_117.Vs_In[i];

                //最高的声道温度
                if (chn_out.CHT > maxT)
                {
                    maxT = chn_out.CHT;
                }
            }
            //读取电源的温度
            QuanJu.Basic1.PowrT = Math.Round(ef_117.Ts[ef_117.Ts.Length - 1], 0);

            // MAX_T is the larger of the power and channel temperatures; on a tie the else branch
            // stores maxT, which holds the same value.
            if (QuanJu.Basic1.PowrT > maxT)
            {
                QuanJu.Basic1.MAX_T = QuanJu.Basic1.PowrT;
            }
            else
            {
                QuanJu.Basic1.MAX_T = maxT;
            }
            //设置电源的状态
            QuanJu.Basic1.PowrState = RD_All.getState();
            VALLALOR_TCPclient.Nware_monitor(UDP.ClientIP, (int)QuanJu.Basic1.PowrState);

            // This advances the shared five-step cycle, so heartbeats and setBasc calls together
            // decide when clip states are next copied.
            step++;
            if (step >= 5)
                step = 0;
            return true;

        }
        /// <summary>
        /// Parses a Heart_Inf_Whole118 heartbeat, also accepting a frame exactly four bytes shorter
        /// than the struct. Beyond the 117 readings it adds impedance, damping, limiter reduction
        /// and input signal state. It returns false only when the length still differs after
        /// padding.
        /// </summary>
        public static bool setHeart_Inf118(byte[] data)
        {
            int dataSize = Marshal.SizeOf(typeof(Heart_Inf_Whole118));

            //处理118数据
            if (data.Length == dataSize - 4)
            {
                byte[] newData = new byte[4];
                for (int i = 0; i < 4; i++)
                {
                    newData[i] = 0xff;
                }
                data = UDP_tool.byteMerger(data, newData);
            }
            if(dataSize != data.Length)
                return false;



            // When TestFalge is set, step is forced to 0 before the loop, so every heartbeat
            // copies clip states; the increment at the end then leaves step at 1 each time.
            if (QuanJu.TestFalge)
            {
                step = 0;
            }
            Heart_Inf_Whole118 Hiw = (Heart_Inf_Whole118)UDP_tool.BytesToStuct(data, typeof(Heart_Inf_Whole118));
            maxT = 0;
            for (int i = 0; i < 4; i++)
            {
                Channels_out chn_out = Clipboard.getCHOutput(i);
                //ef的数据直接设置到变量结构体
                chn_out.CHT = Math.Round(Hiw.Ts[i], 0);
                chn_out.CHA = Math.Round(Hiw.As[i], 1);

                // Impedance is voltage divided by current, rounded to a whole number, so 40 and 5
                // give 8. Damping is computed from the unrounded ratio by
                // VirtualTool.calculateDamping. A current of 0 or below sets both to 0 instead of
                // dividing.
                if (Hiw.As[i] > 0)
                {
                    //添加阻抗和阻尼系数数据
                    chn_out.CHZ = Math.Round(Hiw.Vs[i] / Hiw.As[i], 0);
                    chn_out.CHdamp = VirtualTool.calculateDamping(Hiw.Vs[i] / Hiw.As[i]);
                }
                else
                {
                    chn_out.CHZ = 0;
                    chn_out.CHdamp = 0;
                }
                // The limiter value is negated before rounding to one decimal, so 3.46 is stored
                // as -3.5.
                chn_out.LimitdB = Math.Round(-Hiw.limiters[i], 1);

                double vol;
                // When Uesr.IsFlow("M") is true the voltage keeps full precision; otherwise it is
                // rounded to one decimal like the other readings.
                if (Uesr.IsFlow("M"))
                {
                    vol = Hiw.Vs[i];
                }
                else
                {
                    vol = Math.Round(Hiw.Vs[i], 1);
                }
                chn_out.CHV = vol;

                

                if (step == 0)
                {
                    chn_out.Clip = Hiw.States[i];
                }
                
               
                //接收输入信号电平
                Channels channel = Clipboard.getCHInput(i);
                // Input signal state and level are copied as received.
                channel.SignalState = Hiw.InStates[i];
                channel.SignalValue = Hiw.Vs_In[i];

                //最高的声道温度
                if (chn_out.CHT > maxT)
                {
                    maxT = chn_out.CHT;
                }
            }
            //读取电源的温度
            QuanJu.Basic1.PowrT = Math.Round(Hiw.Ts[Hiw.Ts.Length - 1], 0);

            if (QuanJu.Basic1.PowrT > maxT)
            {
                QuanJu.Basic1.MAX_T = QuanJu.Basic1.PowrT;
            }
            else
            {
                QuanJu.Basic1.MAX_T = maxT;
            }
            //设置电源的状态
            QuanJu.Basic1.PowrState = RD_All.getState();
            VALLALOR_TCPclient.Nware_monitor(UDP.ClientIP, (int)QuanJu.Basic1.PowrState);

            step++;
            if (step >= 5)
                step = 0;
            return true;
        }


        //滴滴新添加的数据接收办法合计
        public static void setSynData_DD(SynData_DD SDY)
        {
            // Fills four channels from a SynData_DD record: limiters, gain, mute, names, output
            // settings, and output EQ through RD_All.Output_eq. Source selection fields are
            // applied in a second loop after the links and standby settings.
            for (int i = 0; i < 4; i++)
            {
                Channels chn = Clipboard.getCHInput(i);
                Channels_out chnOut = Clipboard.getCHOutput(i);
                Synch_DD SyYC = SDY.Syncs[i];
                chnOut.RMS_Value = SyYC.RMS_Limiter_out.f_RMS_Limiter_Threshold.RMS_Limiter_Thresholds;
                chnOut.RMS_endTime = SyYC.RMS_Limiter_out.f_RMS_Limiter_Release.RMS_Limiter_Releases;
                chnOut.RMS_StartTime = SyYC.RMS_Limiter_out.f_RMS_Limiter_Attack.RMS_Limiter_Attacks;
                chnOut.RMS_Bypass = SyYC.RMS_Limiter_out.f_RMS_Limiter_Bypass.RMS_Limiter_bypass == 1;
                chnOut.RMS_Auto = SyYC.RMS_Limiter_out.f_RMS_Limiter_Auto.RMS_Limiter_auto == 0;
                // The RMS maximum is accepted only above 10, and only the peak threshold is
                // clamped to its maximum.
                float rms = (float)Math.Round(SyYC.RMS_Limiter_out.RMS_Limiter_max, 1);
                if (rms > 10)
                {
                    chnOut.RMS_max = rms;
                }

                chnOut.Peak_Value = SDY.peak_datas[i].f_peak_Limiter_Threshold.peak_Limiter_Thresholds;
                chnOut.Peak_endTime = SDY.peak_datas[i].f_peak_Limiter_Decay.peak_Limiter_Decays;
                chnOut.Peak_KeepTime = SDY.peak_datas[i].f_peak_Limiter_hold.peak_Limiter_holds;
                chnOut.Peak_Bypass = SDY.peak_datas[i].f_peak_Limiter_Bypass.peak_Limiter_bypass == 1;
                float peak = (float)Math.Round(SDY.peak_datas[i].peak_Limiter_max, 1);
                if (peak > 10)
                {
                    chnOut.peak_max = peak;
                }

                if (chnOut.Peak_Value > chnOut.peak_max)
                {
                    chnOut.Peak_Value = chnOut.peak_max;
                }

                chn.VolumeInput = Math.Round(SyYC.vol_In, 1);
                // GainSet comes from each channel's own gain field and is always overwritten.
                chn.GainSet = Math.Round(SyYC.gain, 1);
                chn.muteInput = SyYC.mute_In == 0;

                QuanJu.SourceNames.setSourceName(i, Clipboard.BytestoString(SyYC.Source_name));
                QuanJu.OutNames.setOutName(i, Clipboard.BytestoString(SyYC.speaker_name));
                chnOut.VolumeOut = Math.Round(SyYC.vol_out, 1);
                chnOut.Polarity = SyYC.Inverted_data_out == 1;
                chnOut.DelayOut = Math.Round(SyYC.delay_out, 2);
                chnOut.muteOut = SyYC.mute_out == 0;
                chnOut.NoiseSwitch = SyYC.Noise_out == 0;

                RD_All.Output_eq(SyYC.filter_out, (byte)i);


            }
            RD_44_IAG.setLinks(SDY.link_input, SDY.link_output);
            QuanJu.CH_out1.bridgeOut = SDY.bridges[0].Bridge == 0;
            QuanJu.CH_out3.bridgeOut = SDY.bridges[1].Bridge == 0;
            QuanJu.Basic1.RunNum = SDY.Standbys.Standby;
            QuanJu.Basic1.RotaryLock = SDY.encoder_to_lock.Rotary_lock == 1;
            QuanJu.Basic1.ScenarioModeName = Clipboard.BytestoString(SDY.Scene_mode_name);
            // Auto standby is enabled when the received flag is 0.
            QuanJu.Basic1.setAutoStandby(SDY.AutoStandby == 0);
            QuanJu.Basic1.setAutoStandbyTime(SDY.AutoStandbyTime);

            //信源数据刷新
            for (int i = 0; i < 4; i++)
            {
                Channels chn = Clipboard.getCHInput(i);
                //添加自动信源
                chn.SignalType = SDY.SourceType[i];
                // SignalAutoType is the received auto type modulo 3, so 4 gives 1. SignalType is
                // copied as received, without the cap at 3 used for Fentetro118 records.
                chn.SignalAutoType = SDY.SourceAutoType[i] % 3;
                chn.AnalogType = SDY.AnalogMatrix[i];
                chn.DanteType = SDY.DanteMatrix[i];
                chn.Gain_Ana = Math.Round(SDY.Ana_gains[i], 1);
                chn.Gain_Dig = Math.Round(SDY.Dante_gains[i], 1);
                // IsBackup is true only for mode 1. One priority source and the threshold are set;
                // AutoPriority2 is not written here.
                chn.IsBackup = SDY.Prioritys[i].mode == 1;
                chn.AutoPriority1 = SDY.Prioritys[i].sourceIden;
                chn.AutoThreshold = SDY.Prioritys[i].threshold;
            }

            FalseSpeaker.SaveDeviceFNames();
        }




        /// <summary>
        /// Parses a Heart_Inf_118Plus heartbeat with an exact-length check and no padding. Besides
        /// the channel readings it sets FanPercent from FanV. Unlike the 118 heartbeat, it writes
        /// no impedance or damping and always rounds voltage to one decimal.
        /// </summary>
        public static bool setHeart_Inf118Plus(byte[] data)
        {
            int dataSize = Marshal.SizeOf(typeof(Heart_Inf_118Plus));
            if (dataSize != data.Length)
                return false;
            Heart_Inf_118Plus Hi = (Heart_Inf_118Plus)UDP_tool.BytesToStuct(data, typeof(Heart_Inf_118Plus));
            maxT = 0;
            for (int i = 0; i < 4; i++)
            {
                Channels_out chn_out = Clipboard.getCHOutput(i);
                //ef的数据直接设置到变量结构体
                chn_out.CHT = Math.Round(Hi.Ts[i], 0);
                chn_out.CHA = Math.Round(Hi.As[i], 1);

                chn_out.LimitdB = Math.Round(-Hi.limiters[i], 1);
                double vol = Math.Round(Hi.Vs[i], 1);
                chn_out.CHV = vol;

                // As in the other heartbeats, clip states are copied only when the shared step is
                // 0.
                if (step == 0)
                {
                    chn_out.Clip = Hi.States[i];
                }
                
                //接收输入信号电平
                Channels channel = Clipboard.getCHInput(i);
                channel.SignalState = Hi.InStates[i];
                channel.SignalValue = Hi.Vs_In[i];


                //最高的声道温度
                if (chn_out.CHT > maxT)
                {
                    maxT = chn_out.CHT;
                }
            }
            //读取电源的温度
            QuanJu.Basic1.PowrT = Math.Round(Hi.Ts[Hi.Ts.Length - 1], 0);
            if (QuanJu.Basic1.PowrT > maxT)
            {
                QuanJu.Basic1.MAX_T = QuanJu.Basic1.PowrT;
            }
            else
            {
                QuanJu.Basic1.MAX_T = maxT;
            }
            //设置电源的状态
            QuanJu.Basic1.PowrState = RD_All.getState();
            // 设置风扇百分比
            QuanJu.Basic1.FanPercent = Math.Round(Hi.FanV);

            // FanPercent above is rounded to a whole number with halves going to the even
            // neighbour, so 42.5 becomes 42; the power state is then reported with the client IP.
            VALLALOR_TCPclient.Nware_monitor(UDP.ClientIP, (int)QuanJu.Basic1.PowrState);

            step++;
            if (step >= 5)
                step = 0;
            return true;
        }

        //设置数据
        public static void setSynData_Whole119(SynData_Whole119 synD)
        {
            // Runs the full Fentetro118 load first, then adds per-output noise gates and the
            // auto-standby, gate and trigger settings, which setSynData_Fentetro118 does not set.
            RD_44.setSynData_Fentetro118(synD.SynData118);
            for (int i = 0; i < 4; i++)
            {
                Channels_out chn_out = Clipboard.getCHOutput(i);

                chn_out.NoiseGate = synD.NoiseGates[i];

            }
            // Auto standby is enabled for a received 0; the time, gate and trigger values are
            // passed on unchanged.
            QuanJu.Basic1.setAutoStandby(synD.AutoStandby == 0);
            QuanJu.Basic1.setAutoStandbyTime(synD.AutoStandbyTime);
            QuanJu.Basic1.setAutoStandbyGate(synD.AutoStandbyGate);
            QuanJu.Basic1.setTriggerStandby(synD.TriggerStandby);

        }

        //设置数据ECLER4
        public static void setSynData_Dalralor4(SynData_Flow_R4 syndata)
        {
            // Fills four channels from a SynData_Flow_R4 record, taking input fields from
            // Synch_ins and output fields from Synch_outs at the same index. Limiter maxima follow
            // the eight-place, above-4 rule, and both thresholds are clamped to their maxima.
            for (int i = 0; i < 4; i++)
            {
                Channels chn = Clipboard.getCHInput(i);
                Channels_out chnOut = Clipboard.getCHOutput(i);
                Synch_FlowIn_R SyYC = syndata.Synch_ins[i];
                Synch_FlowOut_R SyOut = syndata.Synch_outs[i];
                chnOut.RMS_Value = SyOut.RMS_Limiter_out.f_RMS_Limiter_Threshold.RMS_Limiter_Thresholds;
                chnOut.RMS_endTime = SyOut.RMS_Limiter_out.f_RMS_Limiter_Release.RMS_Limiter_Releases;
                chnOut.RMS_StartTime = SyOut.RMS_Limiter_out.f_RMS_Limiter_Attack.RMS_Limiter_Attacks;
                chnOut.RMS_Bypass = SyOut.RMS_Limiter_out.f_RMS_Limiter_Bypass.RMS_Limiter_bypass == 1;
                chnOut.RMS_Auto = SyOut.RMS_Limiter_out.f_RMS_Limiter_Auto.RMS_Limiter_auto == 0;
                float rms = (float)Math.Round(SyOut.RMS_Limiter_out.RMS_Limiter_max, 8);
                if (rms > 4)
                {
                    chnOut.RMS_max = rms;
                }
                if (chnOut.RMS_Value > chnOut.RMS_max)
                {
                    chnOut.RMS_Value = chnOut.RMS_max;
                }
                chnOut.Peak_Value = SyOut.Peak_Limiter_out.f_peak_Limiter_Threshold.peak_Limiter_Thresholds;
                chnOut.Peak_endTime = SyOut.Peak_Limiter_out.f_peak_Limiter_Decay.peak_Limiter_Decays;
                chnOut.Peak_KeepTime = SyOut.Peak_Limiter_out.f_peak_Limiter_hold.peak_Limiter_holds;
                chnOut.Peak_Bypass = SyOut.Peak_Limiter_out.f_peak_Limiter_Bypass.peak_Limiter_bypass == 1;
                float peak = (float)Math.Round(SyOut.Peak_Limiter_out.peak_Limiter_max, 8);
                if (peak > 4)
                {
                    chnOut.peak_max = peak;
                }
                if (chnOut.Peak_Value > chnOut.peak_max)
                {
                    chnOut.Peak_Value = chnOut.peak_max;
                }

                chn.VolumeInput = Math.Round(SyYC.vol, 1);
                // VolumeKnob comes from the record-level KnobVols array, separate from the input
                // volume.
                chn.VolumeKnob = Math.Round(syndata.KnobVols[i], 1);
                chn.muteInput = SyYC.mute == 0;
                chn.AnalogType = SyYC.analogIndex;

                QuanJu.SourceNames.setSourceName(i, Clipboard.BytestoString( SyYC.inName));
                chn.sound_Mix.Mute_Mix1 = SyYC.routing_mixing.matrixs[0].mute_matrix.mute == 1;
                chn.sound_Mix.Mute_Mix2 = SyYC.routing_mixing.matrixs[1].mute_matrix.mute == 1;
                chn.sound_Mix.Mute_Mix3 = SyYC.routing_mixing.matrixs[2].mute_matrix.mute == 1;
                chn.sound_Mix.Mute_Mix4 = SyYC.routing_mixing.matrixs[3].mute_matrix.mute == 1;

                chn.sound_Mix.Vol_Mix1 = Math.Round(SyYC.routing_mixing.matrixs[0].vol_matrix.vol, 1);
                chn.sound_Mix.Vol_Mix2 = Math.Round(SyYC.routing_mixing.matrixs[1].vol_matrix.vol, 1);
                chn.sound_Mix.Vol_Mix3 = Math.Round(SyYC.routing_mixing.matrixs[2].vol_matrix.vol, 1);
                chn.sound_Mix.Vol_Mix4 = Math.Round(SyYC.routing_mixing.matrixs[3].vol_matrix.vol, 1);
                // Input EQ goes through RD_All.Input_eq and output EQ through Output10_eq. The
                // input channel's fir_Bypass is read from the output record's firBypass.
                RD_All.Input_eq(SyYC.eq, (byte)i);
                chn.fir_Bypass = SyOut.firBypass == 1;


                QuanJu.OutNames.setOutName(i, Clipboard.BytestoString(SyOut.speakerName));
                chnOut.VolumeOut = Math.Round(SyOut.vol, 1);
                chnOut.Polarity = SyOut.polarity == 1;
                chnOut.DelayOut = Math.Round(SyOut.delay, 2);
                chnOut.muteOut = SyOut.mute == 0;
                // CPCR comes from the record-level DzDyModes array, and LoadData is copied
                // unrounded in this layout.
                chnOut.CPCR = syndata.DzDyModes[i];
                chnOut.LoadData = SyOut.load_data;

                // AutoMute is true for a received 1, unlike the channel mutes, which are true for
                // 0.
                chnOut.AutoMute = syndata.MuteAutoS[i] == 1;

                RD_All.Output10_eq(SyOut.filter_out, (byte)i);


            }
            // bridgeOut on outputs 1 and 3 is true when the mode value is 0, while IsStereo on
            // inputs 1 and 3 is true when its value is 1.
            QuanJu.CH_out1.bridgeOut = syndata.BridgeModes[0] == 0;
            QuanJu.CH_out3.bridgeOut = syndata.BridgeModes[1] == 0;


            QuanJu.CH1.IsStereo = syndata.SteroModes[0] == 1;
            QuanJu.CH3.IsStereo = syndata.SteroModes[1] == 1;
            // Standby is stored as RunNum. This layout applies no link or auto-standby settings
            // before the names are saved.
            QuanJu.Basic1.RunNum = syndata.StandbyNum;
            QuanJu.Basic1.RotaryLock = syndata.Rotary_lock == 1;
            QuanJu.Basic1.ScenarioModeName = Clipboard.BytestoString(syndata.Scene_mode_name);

            

            FalseSpeaker.SaveDeviceFNames();
        }
    }
}
