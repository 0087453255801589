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
    public class DEQ_Out : DependencyObject
    {
        public DEQ_Out(int p0) { throw new NotImplementedException(); }
        public static readonly DependencyProperty YNProperty = DependencyProperty.Register("YN_", typeof(object), typeof(DEQ_Out));
        public bool ByPass { get; set; }
        public dynamic DEQ_Band1 { get; set; }
        public dynamic DEQ_Band2 { get; set; }
        public dynamic DEQ_Band3 { get; set; }
        public dynamic DEQ_Band4 { get; set; }
        public dynamic HighHz { get; set; }
        public dynamic LowHz { get; set; }
        public dynamic MidHz { get; set; }
        public byte TDNums { get; set; }
    }
}
