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
    public struct SynData_LND118
    {
        public global::Struct_test.Bridge_data[] bridges;
        public double[] delays;
        public global::Struct_test.filter_data_7[] Filters;
        public double[] load_datas;
        public int[] mutes;
        public int[] Noises;
        public dynamic[] peak_datas;
        public int[] Phases;
        public byte[] Scene_mode_name;
        public int Source;
        public byte[] Source1_name;
        public byte[] Source2_name;
        public byte[] speaker1_name;
        public byte[] speaker2_name;
        public byte[] speaker3_name;
        public byte[] speaker4_name;
        public global::Struct_test.Standby_data Standbys;
        public double[] vols;
    }
}
