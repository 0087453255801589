/*
 * Applies a received four-channel sync record to the channel models. Each setSync_ variant first
 * empties the input and output filter lists, then applies the four channel records in order 0 to 3
 * through setCH, so list entry i belongs to channel i. It then applies the shared head: standby,
 * encoder lock, bridges and links. The 114 and Ixratra records are converted to the IAG layout and
 * skip the input volume. The 115, 116 and Ixratra variants also set the scene name, and 116 also
 * sets each output's noise switch and load.
 */
using System;
using System.Runtime.InteropServices;
using Struct_test;
using 上位机控制程序1.Udp;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1.ReceiveDatas
{
    /// <summary>
    /// Sync layouts of the four-channel 114/115/116 and Ixratra models. Their channel records
    /// share the fields of Syncdata_ch_114 (115 adds the input volume, 116 also noise and load),
    /// applied to the channel models as RD_44 applies its own layout.
    /// </summary>
    class RD_44_IAG
    {
        /// <summary>
        /// 八个输入、八个输出的联动掩码
        /// </summary>
        public static void setLinks(int[] link_input, int[] link_output)
        {
            // Only the link arrays are filled in the Syncdata_44 passed on; its other fields keep
            // their default values.
            RD_44.setLinks(new Syncdata_44 { link_input = link_input, link_output = link_output });
        }

        public static void setSync_114(Syncdata_44_114 SB)
        {
            clearEQData();
            for (int i = 0; i < 4; i++)
            {
                setCH(i, toIAG(SB.Syncs[i]), false);
            }
            setHead(SB.Standbys, SB.encoder_to_lock, SB.bridges, SB.link_input, SB.link_output);
        }

        public static void setSync_IAG(Syncdata_44_IAG SB)
        {
            clearEQData();
            for (int i = 0; i < 4; i++)
            {
                setCH(i, SB.Syncs[i], true);
            }
            setHead(SB.Standbys, SB.encoder_to_lock, SB.bridges, SB.link_input, SB.link_output);
        }

        /// <summary>
        /// 115：IAG 的数据加场景名
        /// </summary>
        public static void setSync_IAG(Syncdata_44_115 SB)
        {
            clearEQData();
            for (int i = 0; i < 4; i++)
            {
                setCH(i, SB.Syncs[i], true);
            }
            setHead(SB.Standbys, SB.encoder_to_lock, SB.bridges, SB.link_input, SB.link_output);
            QuanJu.Basic1.ScenarioModeName = Clipboard.BytestoString(SB.Scene_mode_name);
        }

        public static void setSync_116(Syncdata_44_116 SB)
        {
            clearEQData();
            for (int i = 0; i < 4; i++)
            {
                Syncdata_ch_116 ch = SB.Syncs[i];
                setCH(i, toIAG(ch), true);
                Channels_out chnOut = Clipboard.getCHOutput(i);
                // The noise switch is on only when bypass_datas is 0. The load is rounded to one
                // decimal, so 12.46 becomes 12.5.
                chnOut.NoiseSwitch = ch.Noise_out.bypass_datas == 0;
                chnOut.LoadData = Math.Round(ch.load_data, 1);
            }
            setHead(SB.Standbys, SB.encoder_to_lock, SB.bridges, SB.link_input, SB.link_output);
            QuanJu.Basic1.ScenarioModeName = Clipboard.BytestoString(SB.Scene_mode_name);
        }

        public static void setSync_IXRATRA(Syncdata_Ixratra SB)
        {
            clearEQData();
            for (int i = 0; i < 4; i++)
            {
                setCH(i, toIAG(SB.Syncs[i]), false);
            }
            setHead(SB.Standbys, SB.encoder_to_lock, SB.bridges, SB.link_input, SB.link_output);
            QuanJu.Basic1.ScenarioModeName = Clipboard.BytestoString(SB.Scene_mode_name);
        }

        /// <summary>
        /// The channel records begin with the same fields, so any of them reads as the IAG record;
        /// a shorter record (114) leaves vol_In at zero, which setCH then skips.
        /// </summary>
        static Syncdata_ch_IAG toIAG(object ch)
        {
            // The record is marshalled to bytes and read back as the IAG struct. When the record
            // is short, len minus its length zero bytes are appended, so every missing trailing
            // field reads as zero.
            int len = Marshal.SizeOf(typeof(Syncdata_ch_IAG));
            byte[] bs = UDP_tool.StructToBytes(ch);
            if (bs.Length < len)
            {
                bs = UDP_tool.byteMerger(bs, new byte[len - bs.Length]);
            }
            return (Syncdata_ch_IAG)UDP_tool.BytesToStuct(bs, typeof(Syncdata_ch_IAG));
        }

        static void clearEQData()
        {
            // The lists are cleared first because setCH only appends; without this, entries from
            // the previous sync would shift channel 0 away from index 0.
            QuanJu.input_Data.Clear();
            QuanJu.output_Data.Clear();
        }

        static void setCH(int i, Syncdata_ch_IAG sch, bool hasVolIn)
        {
            Channels chn = Clipboard.getCHInput(i);
            Channels_out chnOut = Clipboard.getCHOutput(i);
            // Adding in call order is what keeps list index equal to channel index.
            QuanJu.input_Data.Add(sch.filter_in);
            QuanJu.output_Data.Add(sch.filter_out);

            RD_All.setRMS(sch.RMS_Limiter_out, i);
            RD_All.setPeak(sch.peak_data_out, i);

            chn.SignalType = sch.Source.Source;
            if (hasVolIn)
            {
                chn.VolumeInput = Math.Round(sch.vol_In.vol, 1);
            }
            // Values are rounded before they reach the models: delays to two decimals and gains or
            // volumes to one. A delay of 1.256, for example, becomes 1.26.
            chn.Delay_Ana = Math.Round(sch.Ana_gain_matching.delay_matching.delay, 2);
            chn.Gain_Ana = Math.Round(sch.Ana_gain_matching.vol_matching.vol, 1);
            chn.Delay_Dig = Math.Round(sch.Dig_gain_matching.delay_matching.delay, 2);
            chn.Gain_Dig = Math.Round(sch.Dig_gain_matching.vol_matching.vol, 1);
            // fir_Bypass is true only for a stored 1, and any other value counts as off.
            chn.fir_Bypass = sch.fir_bypass.fir_bypass == 1;
            // The high-pass frequency shown is taken from the first input filter band.
            chn.EQ_HP_Fre = sch.filter_in.input[0].f_freq.freq_datas;
            // Each channel has four routing entries, j from 0 to 3, and each is passed on with
            // both the channel and the entry index.
            for (int j = 0; j < 4; j++)
            {
                RD_All.setSound_MixData(sch.routing_mixing.matrixs[j], i, j);
            }

            chnOut.VolumeOut = Math.Round(sch.vol_out.vol, 1);
            chnOut.Polarity = sch.Inverted_data_out.Inverted == 1;
            chnOut.DelayOut = Math.Round(sch.delay_out.delay, 2);
            // muteOut is true when the record's mute field is 0, the opposite sense to the
            // polarity and fir bypass flags.
            chnOut.muteOut = sch.mute_out.mute == 0;
            chnOut.CPCR = sch.dzdy.CPCR;

            // The EQ pages are updated last, after the filter lists already hold this channel's
            // entry.
            RD_All.page_Input_eq(sch.filter_in, i);
            RD_All.Output_eq(sch.filter_out, (byte)i);
        }

        /// <summary>
        /// 待机、旋钮锁、桥接与联动
        /// </summary>
        static void setHead(Standby_data standby, Rotary_encoder_to_lock encoder, Bridge_data[] bridges, int[] link_input, int[] link_output)
        {
            // The head reaches RD_44.setSyn with only standby, encoder lock and bridges filled in;
            // the links then go separately through setLinks.
            RD_44.setSyn(new Syncdata_44 { Standbys = standby, encoder_to_lock = encoder, bridges = bridges });
            setLinks(link_input, link_output);
        }
    }
}
