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
    public static class DemoData
    {
        public static void EQ_Reset(byte p0, bool p1) { throw new NotImplementedException(); }
        public static void ExportData(global::上位机控制程序1.Variable.Device_Info p0) { throw new NotImplementedException(); }
        public static byte[] getAllChOut_bs(int p0) { throw new NotImplementedException(); }
        public static float[] getDemo_FIR(int p0) { throw new NotImplementedException(); }
        public static byte[] getDemo_FIRName(int p0) { throw new NotImplementedException(); }
        public static global::Struct_test.input_filter_data getInput_eq(int p0) { throw new NotImplementedException(); }
        public static object getLimiterStruct(byte p0) { throw new NotImplementedException(); }
        public static global::Struct_test.input_filter_data getOutput10_eq(int p0) { throw new NotImplementedException(); }
        public static global::Struct_test.out_filter_data getOutput_eq(int p0) { throw new NotImplementedException(); }
        public static global::Struct_test.input_filter_data getOutput_EQ_YW(int p0) { throw new NotImplementedException(); }
        public static void Importdata(global::上位机控制程序1.Variable.Device_Info p0) { throw new NotImplementedException(); }
        public static void setDemo() { throw new NotImplementedException(); }
        public static void setDemo_FIR(int p0, float[] p1) { throw new NotImplementedException(); }
        public static void setDemo_FIR(int p0, float[] p1, string p2) { throw new NotImplementedException(); }
        public static void setDemo_FIRName(int p0, object p1) { throw new NotImplementedException(); }
    }
}
