// Compile-only declaration of a type still to be written (see shared/PLAN.md: src/Skeleton).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Windows.Shapes;

namespace 上位机控制程序1
{
    class QuanJu
    {
        public static dynamic[] All_eq_math_input;
        public static dynamic[] All_eq_math_output;
        public static global::上位机控制程序1.Page.Page_Input_Tongdao_one allInput_tongdao_one;
        public static global::上位机控制程序1.Variable.Basic Basic1;
        public static int Boost_flag;
        public static List<byte> BsTongbu;
        public static global::上位机控制程序1.Variable.Channels CH1;
        public static global::上位机控制程序1.Variable.DEQ_CH CH1_DEQ;
        public static dynamic CH1To2s;
        public static global::上位机控制程序1.Variable.Channels CH2;
        public static global::上位机控制程序1.Variable.DEQ_CH CH2_DEQ;
        public static global::上位机控制程序1.Variable.Channels CH3;
        public static global::上位机控制程序1.Variable.DEQ_CH CH3_DEQ;
        public static global::上位机控制程序1.Variable.Channels CH4;
        public static dynamic CH400_100s;
        public static global::上位机控制程序1.Variable.DEQ_CH CH4_DEQ;
        public static global::上位机控制程序1.Variable.Channels CH5;
        public static global::上位机控制程序1.Variable.DEQ_CH CH5_DEQ;
        public static global::上位机控制程序1.Variable.Channels CH6;
        public static global::上位机控制程序1.Variable.DEQ_CH CH6_DEQ;
        public static global::上位机控制程序1.Variable.Channels CH7;
        public static global::上位机控制程序1.Variable.DEQ_CH CH7_DEQ;
        public static global::上位机控制程序1.Variable.Channels CH8;
        public static global::上位机控制程序1.Variable.DEQ_CH CH8_DEQ;
        public static global::上位机控制程序1.Variable.Channels_out CH_out1;
        public static global::上位机控制程序1.Variable.Channels_out CH_out2;
        public static global::上位机控制程序1.Variable.Channels_out CH_out3;
        public static global::上位机控制程序1.Variable.Channels_out CH_out4;
        public static global::上位机控制程序1.Variable.Channels_out CH_out5;
        public static global::上位机控制程序1.Variable.Channels_out CH_out6;
        public static global::上位机控制程序1.Variable.Channels_out CH_out7;
        public static global::上位机控制程序1.Variable.Channels_out CH_out8;
        public static byte[] ChOut_Copydata;
        public static float[] Copy_FIR;
        public static byte[] Copy_FIR_bs;
        public static string Copy_FIRName;
        public static global::Struct_test.Dynamics_Processors_filter_compressor DEQ_Copydata;
        public static dynamic EqMath_H;
        public static dynamic EqMath_L;
        public static dynamic EQW_LND;
        public static global::Struct_test.input_filter_data inEQ_Copydata;
        public static byte[] Initial_Sync;
        public static List<global::Struct_test.input_filter_data> input_Data;
        public static global::上位机控制程序1.MyWindows.EQWindow44 inputWindow;
        public static byte[] IOS_Data;
        public static double IOS_MaxStep;
        public static int IOS_Step;
        public static bool is_LoadedData;
        public static bool is_OnReset;
        public static bool IsRD_SynData;
        public static byte[] Last_Sync;
        public static byte[] Limiter_ConpyData;
        public static dynamic[] LinkArray;
        public static object MyRankS;
        public static int onlyone_flag;
        public static int onlyone_flag2;
        public static global::Struct_test.out_filter_data outEQ_Copydata;
        public static dynamic OutNames;
        public static List<global::Struct_test.input_filter_data> output10_Data;
        public static List<global::Struct_test.out_filter_data> output_Data;
        public static dynamic Output_tongdao;
        public static dynamic outputWindow;
        public static dynamic outputWindow10;
        public static global::上位机控制程序1.MyWindows.EQWindow44 outputWindow_YW;
        public static global::Struct_test.peak_Limiter_data Peak_Copydata;
        public static int Q_flag;
        public static global::Struct_test.RMS_Limiter_data RMS_Copydata;
        public static dynamic rtaData;
        public static dynamic SaveNames;
        public static dynamic SNumber_table;
        public static dynamic SourceNames;
        public static byte[] SpeakerFlowCopydata;
        public static int Speakerlenth_115;
        public static int Speakerlenth_116;
        public static int Speakerlenth_117;
        public static int Speakerlenth_Fentetro;
        public static int Speakerlenth_GALVEMEX;
        public static int Speakerlenth_Ixratra;
        public static global::Struct_test.Syncdata_ch synch_Copydata;
        public static byte[] synch_Copydata_bs;
        public static bool TestFalge;
        public static int This_DUAN;
        public static int This_TONGDAO;
        public static int TongDaoNum;
        public static dynamic VALLALOR_tcpSever;
        public global::上位机控制程序1.Variable.Basic Basic;
        public dynamic ch1;
        public dynamic ch2;
        public dynamic ch3;
        public dynamic ch4;
        public global::上位机控制程序1.Variable.Channels_out ch_out1;
        public dynamic ch_out2;
        public global::上位机控制程序1.Variable.Channels_out ch_out3;
        public dynamic ch_out4;
        public global::上位机控制程序1.Variable.Lingks link1;
        public global::上位机控制程序1.Variable.Lingks link2;
        public global::上位机控制程序1.Variable.Lingks link3;
        public global::上位机控制程序1.Variable.Lingks link4;
        public global::上位机控制程序1.Variable.Lingks link5;
        public global::上位机控制程序1.Variable.Lingks link6;
        public global::上位机控制程序1.Variable.Lingks link7;
        public global::上位机控制程序1.Variable.Lingks link8;
        public object myRankS;
        public dynamic outNames;
        public dynamic saveNames;
        public dynamic sourceNames;
        public static void InitData() { throw new NotImplementedException(); }
        public static void InitEQData() { throw new NotImplementedException(); }
        public static void ResetInputGroupVol() { throw new NotImplementedException(); }
        public static void ResetInputState() { throw new NotImplementedException(); }
        public static void setBasicDevice(global::上位机控制程序1.Variable.Device_Info p0) { throw new NotImplementedException(); }
        public static List<dynamic> dic_clients;
        public static int Mute_CopyData;
        public static global::上位机控制程序1.Variable.receive_Info ReInfo;
        public static int Vol_CopyData;
    }
}
