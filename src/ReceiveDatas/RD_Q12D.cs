using System;
using System.Runtime.InteropServices;
using Struct_test;
using 上位机控制程序1.Udp;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1.ReceiveDatas
{
    /// <summary>
    /// The Q12D / 400-100 models: one line and two microphone inputs with a five-band EQ each, and
    /// three outputs, applied to the shared EQ models (QuanJu.All_eq_math_input/output) and the
    /// channel models; the Q12F sync itself is applied by RD_Active.setSynData_Q12F.
    /// </summary>
    class RD_Q12D
    {
        /// <summary>
        /// T_Inf_400_100 declares no fields (see Struct_test), so there is nothing to apply.
        /// </summary>
        public static void setBasc(T_Inf_400_100 SB)
        {
        }

        /// <summary>
        /// No Q12F heartbeat layout is declared, so no body is recognised.
        /// </summary>
        public static bool setHeartInf_Q12F(byte[] body)
        {
            return false;
        }

        /// <summary>
        /// Syncdata_Q12F declares no EQ field (its 252 Padding_Data bytes are not laid out); its
        /// names, levels and limiters are applied by RD_Active.setSynData_Q12F.
        /// </summary>
        public static void setQ12FSynEQ(Syncdata_Q12F SB)
        {
        }

        public static void setSync_400_100(Syncdata_400_100 SB)
        {
            setData(SB.Input, SB.Outs);
        }

        /// <summary>
        /// Runs for every T430 sync body and takes only the Syncdata_Q12D size.
        /// </summary>
        public static void setSync_Q12D(byte[] body)
        {
            if (Marshal.SizeOf(typeof(Syncdata_Q12D)) != body.Length)
            {
                return;
            }
            Syncdata_Q12D SB = (Syncdata_Q12D)UDP_tool.BytesToStuct(body, typeof(Syncdata_Q12D));
            QuanJu.Basic1.RunState = SB.Standbys.Standby == 1;
            QuanJu.Basic1.ScenarioModeName = Clipboard.BytestoString(SB.Scene_mode_name);
            setData(SB.Input, SB.Outs);
        }

        static void setData(SynInput_Q12D input, SynOutput_Q12D[] outs)
        {
            QuanJu.is_LoadedData = false;
            setEQ5(false, 0, input.EQ5_xianlu);
            setEQ5(false, 1, input.EQ5_huatong1);
            setEQ5(false, 2, input.EQ5_huatong2);
            for (int i = 0; i < 3; i++)
            {
                Channels_out chnOut = Clipboard.getCHOutput(i);
                chnOut.VolumeOut = Math.Round(outs[i].vol_out, 1);
                chnOut.muteOut = outs[i].mute_out == 0;
                chnOut.DelayOut = Math.Round(outs[i].delay_out, 2);
                chnOut.Polarity = outs[i].Inverted_data_out == 1;
                RD_All.setPeak(outs[i].peak_data_out, i);
                setEQ5(true, i, outs[i].EQ5_out);
            }
            QuanJu.is_OnReset = false;
            QuanJu.is_LoadedData = true;
        }

        /// <summary>
        /// As RD_Active does for its five-band input: a negative type is a bypassed band holding
        /// -(type + 1).
        /// </summary>
        static void setEQ5(bool isOutput, int index, filter_data_5 data)
        {
            var eq = isOutput ? QuanJu.All_eq_math_output[index] : QuanJu.All_eq_math_input[index];
            eq.CH_bypass = data.f_CH_bypass.bypass_datas == 1;
            for (int i = 0; i < 5; i++)
            {
                eq.EQ_duan_list[i].EQduan_Boost_value = data.filter[i].f_boost.boost_datas;
                eq.EQ_duan_list[i].EQduan_Hz_value = data.filter[i].f_freq.freq_datas;
                eq.EQ_duan_list[i].EQduan_Q = data.filter[i].f_Q.Q_datas;
                if (data.filter[i].f_Type.type_datas < 0)
                {
                    eq.EQ_duan_list[i].EQduan_type = data.filter[i].f_Type.type_datas * -1 - 1;
                    eq.EQ_duan_list[i].bypass = true;
                }
                else
                {
                    eq.EQ_duan_list[i].EQduan_type = data.filter[i].f_Type.type_datas;
                    eq.EQ_duan_list[i].bypass = false;
                }
            }
        }
    }
}
