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

namespace Struct_test
{
    public struct Syncdata_ch_IAG
    {
        public global::Struct_test.gain_matching_data Ana_gain_matching;
        public global::Struct_test.delay_data delay_out;
        public global::Struct_test.gain_matching_data Dig_gain_matching;
        public global::Struct_test.DZ_DY dzdy;
        public global::Struct_test.input_filter_data filter_in;
        public global::Struct_test.out_filter_data filter_out;
        public global::Struct_test.FIR_Bypass fir_bypass;
        public global::Struct_test.Inverted_data Inverted_data_out;
        public global::Struct_test.mute_data mute_out;
        public global::Struct_test.peak_Limiter_data peak_data_out;
        public global::Struct_test.RMS_Limiter_data RMS_Limiter_out;
        public global::Struct_test.matrix_ch_data routing_mixing;
        public global::Struct_test.Source_data Source;
        public global::Struct_test.vol_data vol_In;
        public global::Struct_test.vol_data vol_out;
    }
}
