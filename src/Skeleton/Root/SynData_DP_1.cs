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
    public struct SynData_DP_1
    {
        public int AutoStandby;
        public byte AutoStandbyTime;
        public double delay_in;
        public double[] delay_outs;
        public int DisplayLock;
        public global::Struct_test.input_filter_data filter_in;
        public global::Struct_test.out_filter_data[] filter_outs;
        public int fir_bypass;
        public int firstStandby;
        public double gain_set;
        public int[] Inverted_data_out;
        public double[] limiterLoads;
        public int mute_in;
        public int[] mutes_out;
        public dynamic[] peakLimiters;
        public dynamic[] RMSLimiters;
        public byte[] Scene_mode_name;
        public byte[] Source_name;
        public byte[] Speaker_name1;
        public byte[] Speaker_name2;
        public int Standby;
        public double vol_in;
        public double[] vol_Trims;
    }
}
