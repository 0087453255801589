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

namespace 上位机控制程序1.MyControls1
{
    public partial class SoundSoureBox : System.Windows.Controls.UserControl
    {
        public static readonly DependencyProperty AnalogTypeProperty = DependencyProperty.Register("AnalogType_", typeof(object), typeof(SoundSoureBox));
        public static readonly DependencyProperty CustomNameProperty = DependencyProperty.Register("CustomName_", typeof(object), typeof(SoundSoureBox));
        public static readonly DependencyProperty MuteProperty = DependencyProperty.Register("Mute_", typeof(object), typeof(SoundSoureBox));
        public static readonly DependencyProperty SignalTypeProperty = DependencyProperty.Register("SignalType_", typeof(object), typeof(SoundSoureBox));
        public dynamic Ra_auto { get; set; }
        public string Str_AES3 { get; set; }
        public string Str_Auto { get; set; }
        public void CollapsedSoureMute() { throw new NotImplementedException(); }
        public void setAESStr(string p0) { throw new NotImplementedException(); }
    }
}
