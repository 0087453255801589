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

namespace 上位机控制程序1.Page
{
    public partial class TongDaos : System.Windows.Controls.UserControl
    {
        public static readonly DependencyProperty AProperty = DependencyProperty.Register("A_", typeof(object), typeof(TongDaos));
        public static readonly DependencyProperty isMuteProperty = DependencyProperty.Register("isMute_", typeof(object), typeof(TongDaos));
        public static readonly DependencyProperty TProperty = DependencyProperty.Register("T_", typeof(object), typeof(TongDaos));
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value_", typeof(object), typeof(TongDaos));
        public static readonly DependencyProperty VProperty = DependencyProperty.Register("V_", typeof(object), typeof(TongDaos));
        public string text { get; set; }
    }
}
