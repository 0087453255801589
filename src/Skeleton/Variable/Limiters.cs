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
    public class Limiters : DependencyObject
    {
        public Limiters(int p0) { throw new NotImplementedException(); }
        public static readonly DependencyProperty YNProperty = DependencyProperty.Register("YN_", typeof(object), typeof(Limiters));
        public bool Peak_Bypass { get; set; }
        public double Peak_endTime { get; set; }
        public double Peak_KeepTime { get; set; }
        public float peak_max { get; set; }
        public double Peak_Value { get; set; }
        public bool RMS_Auto { get; set; }
        public bool RMS_Bypass { get; set; }
        public double RMS_endTime { get; set; }
        public float RMS_max { get; set; }
        public double RMS_StartTime { get; set; }
        public double RMS_Value { get; set; }
        public void setTD(int p0) { throw new NotImplementedException(); }
    }
}
