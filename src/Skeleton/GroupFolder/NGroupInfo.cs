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

namespace 上位机控制程序1.GroupFolder
{
    public class NGroupInfo
    {
        public float Delay;
        public bool EQEnable;
        public int Index;
        public double Local_X;
        public double Local_Y;
        public bool Mute;
        public string Name;
        public bool Polarity;
        public float Vol;
        public global::Struct_test.input_filter_data getEQStruData() { throw new NotImplementedException(); }
        public global::Struct_test.input_filter_data resetEQData() { throw new NotImplementedException(); }
        public void sendEQData(global::Struct_test.input_filter_data p0) { throw new NotImplementedException(); }
        public void setEQStruData(global::Struct_test.input_filter_data p0) { throw new NotImplementedException(); }
    }
}
