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
    public class Sound_Mixing : DependencyObject
    {
        public static readonly DependencyProperty YNProperty = DependencyProperty.Register("YN_", typeof(object), typeof(Sound_Mixing));
        public bool Mute_Mix1 { get; set; }
        public bool Mute_Mix2 { get; set; }
        public bool Mute_Mix3 { get; set; }
        public bool Mute_Mix4 { get; set; }
        public int TDNums { get; set; }
        public double Vol_Mix1 { get; set; }
        public double Vol_Mix2 { get; set; }
        public double Vol_Mix3 { get; set; }
        public double Vol_Mix4 { get; set; }
    }
}
