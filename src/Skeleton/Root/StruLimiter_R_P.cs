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
    public struct StruLimiter_R_P
    {
        public double LimterLoad;
        public int peak_Bypass;
        public double peak_Keep;
        public double peak_Release;
        public double peak_Threshold;
        public double RMS_Attack;
        public int RMS_Auto;
        public int RMS_Bypass;
        public double RMS_Release;
        public double RMS_Threshold;
    }
}
