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
    public struct SynData_AT1800D
    {
        public double[] delays;
        public global::Struct_test.input_filter_data filter_in;
        public global::Struct_test.out_filter_data[] Filters;
        public double[] load_datas;
        public int muteIn;
        public int[] mutes_Out;
        public int[] Noises;
        public dynamic[] peak_datas;
        public int[] Phases;
        public dynamic[] RMS_datas;
        public byte[] Scene_mode_name;
        public byte[] Source_name;
        public byte[] speaker1_name;
        public byte[] speaker2_name;
        public byte[] speaker3_name;
        public global::Struct_test.Standby_data Standbys;
        public double volIn;
        public double[] vols_Out;
    }
}
