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
    public class Lingks
    {
        public bool input_All;
        public bool isSend;
        public bool out_All;
        public bool input_DEQ;
        public bool input_Delay;
        public bool input_EQ;
        public bool input_FIR;
        public bool input_Gain;
        public bool input_Vol;
        public bool input_mute;
        public bool input_value;
        public bool out_CPCR;
        public bool out_Delay;
        public bool out_Gain;
        public bool out_OEQ;
        public bool out_Peak;
        public bool out_Polarity;
        public bool out_RMS;
        public bool out_mute;
    }
}
