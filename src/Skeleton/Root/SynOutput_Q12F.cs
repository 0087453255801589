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
    public struct SynOutput_Q12F
    {
        public double[] delay_outs;
        public double[] load_datas;
        public int[] mute_outs;
        public int[] Noises;
        public dynamic[] peak_datas;
        public int[] polaritys;
        public dynamic[] RMS_datas;
        public byte[] Source1_name;
        public byte[] Source2_name;
        public byte[] speaker1_name;
        public byte[] speaker2_name;
        public double[] vol_outs;
    }
}
