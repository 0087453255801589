using System;
using Struct_test;
using 上位机控制程序1.Udp;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1.ReceiveDatas
{
    /// <summary>
    /// Heartbeat and sync of the two-channel (1-to-1, 1-to-2) models. Layouts that declare no
    /// fields (see Struct_test) have nothing to apply.
    /// </summary>
    class RD_12
    {
        static int step = 0;

        /// <summary>
        /// 电源温度，两通道电流、电压、状态
        /// </summary>
        public static void setBasc(T_V_I_C_F_information SB)
        {
            setCH(0, SB.s_Current1.Current_all, SB.s_Voltage1.Voltage_all, SB.Machine_state1);
            setCH(1, SB.s_Current2.Current_all, SB.s_Voltage2.Voltage_all, SB.Machine_state2);
            setPower(SB.s_Type_Temperature.temperature_all);
        }

        public static void setBasc_T_V(T_V_information_g SB)
        {
            for (int i = 0; i < 2; i++)
            {
                setCH(i, SB.As[i], SB.Vs[i], SB.States[i]);
            }
            setPower(SB.powerT);
        }

        /// <summary>
        /// Heart_Inf_1To1_2 declares no fields.
        /// </summary>
        public static void setBasc_T_V(Heart_Inf_1To1_2 SB)
        {
        }

        /// <summary>
        /// Synchronous_data declares no fields.
        /// </summary>
        public static void setSync(Synchronous_data SB)
        {
        }

        /// <summary>
        /// Synchronous_data1 declares no fields.
        /// </summary>
        public static void setSync1(Synchronous_data1 SB)
        {
        }

        /// <summary>
        /// Syncdata_1To1_2 declares no fields.
        /// </summary>
        public static void setSync_1To1_2(Syncdata_1To1_2 SB)
        {
        }

        /// <summary>
        /// 待机与场景名（输入、输出记录未声明字段）
        /// </summary>
        public static void setSync_g(Syncdata_g SB)
        {
            QuanJu.Basic1.RunState = SB.Standby == 1;
            QuanJu.Basic1.ScenarioModeName = Clipboard.BytestoString(SB.Scene_mode_name);
        }

        /// <summary>
        /// As the other heartbeats: the state is taken on one call in five.
        /// </summary>
        static void setCH(int ch, float a, float v, int state)
        {
            Channels_out chn_out = Clipboard.getCHOutput(ch);
            chn_out.CHA = Math.Round(a, 1);
            chn_out.CHV = Math.Round(v, 1);
            if (step == 0)
            {
                chn_out.Clip = state;
            }
        }

        static void setPower(float powerT)
        {
            QuanJu.Basic1.PowrT = Math.Round(powerT, 0);
            QuanJu.Basic1.MAX_T = QuanJu.Basic1.PowrT;
            QuanJu.Basic1.PowrState = RD_All.getState();
            VALLALOR_TCPclient.Nware_monitor(UDP.ClientIP, (int)QuanJu.Basic1.PowrState);
            step++;
            if (step >= 5)
            {
                step = 0;
            }
        }
    }
}
