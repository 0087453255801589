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
    public struct SpeakerData_117
    {
        public double delay_out;
        public global::Struct_test.input_filter_data filter_out;
        public FIR_DATA fir512_data;
        public byte fir_bypass;
        public int Inverted_data_out;
        public double load_data;
        public byte[] Machine_Dname;
        public int mute_out;
        public global::Struct_test.peak_Limiter_data peak_data_out;
        public global::Struct_test.RMS_Limiter_data RMS_Limiter_out;
        public byte[] SpeakerName;
        public double vol_out;
    }
}
