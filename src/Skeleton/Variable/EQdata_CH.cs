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

namespace 上位机控制程序1.Variable
{
    public class EQdata_CH : DependencyObject
    {
        public EQdata_CH(byte p0, global::Struct_test.in_out_flag p1, int p2) { throw new NotImplementedException(); }
        public int Index { get; set; }
        public bool IsEnabled { get; set; }
        public bool IsRefresh { get; set; }
        public global::上位机控制程序1.Variable.EQDotData_CH getEQDotData(int p0) { throw new NotImplementedException(); }
        public void setIsEnabled(bool p0) { throw new NotImplementedException(); }
    }
}
