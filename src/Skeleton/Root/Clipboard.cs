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
    public class Clipboard
    {
        public static RoutedCommand UserCommands;
        public static RoutedCommand tabItemCommands;
        public static RoutedCommand Tab_preset;
        public static RoutedCommand OpenController;
        public static RoutedCommand updateModel;
        public static RoutedCommand Remote_down;
        public static string BytestoString(byte[] p0) { throw new NotImplementedException(); }
        public static bool compare_byteArr(byte[] p0, byte[] p1) { throw new NotImplementedException(); }
        public static T0 DeserializeWithByte<T0>(byte[] p0) { throw new NotImplementedException(); }
        public static void EQinvalidate(global::上位机控制程序1.Page.Page_Input_Tongdao_one p0, int p1) { throw new NotImplementedException(); }
        public static void EQinvalidate_XC44Output(global::上位机控制程序1.Page.Page_Output_Tongdao_one_10 p0, int p1) { throw new NotImplementedException(); }
        public static byte[] getBytes4Str(string p0, int p1) { throw new NotImplementedException(); }
        public static void getCH_RMS_Auto(int p0) { throw new NotImplementedException(); }
        public static global::上位机控制程序1.Variable.Channels getCHInput(int p0) { throw new NotImplementedException(); }
        public static global::上位机控制程序1.Variable.Channels_out getCHOutput(int p0) { throw new NotImplementedException(); }
        public static global::上位机控制程序1.Page.Page_Input_Tongdao_one getCHOutput_EQ(byte p0) { throw new NotImplementedException(); }
        public static object getObject_XmlString(string p0) { throw new NotImplementedException(); }
        public static T0 GetParentObject<T0>(FrameworkElement p0) { throw new NotImplementedException(); }
        public static dynamic GetPYString(string p0) { throw new NotImplementedException(); }
        public static Thickness getTaskbarThickness() { throw new NotImplementedException(); }
        public static global::上位机控制程序1.Page.Page_Output_Tongdao_one_10 getXC44CHOutput_EQ(byte p0) { throw new NotImplementedException(); }
        public static byte[] ObjectToBytes(object p0) { throw new NotImplementedException(); }
        public static byte[] Opendata_Stream(string p0) { throw new NotImplementedException(); }
        public static byte[] ReadData_DefaultPath(string p0) { throw new NotImplementedException(); }
        public static void refrashDependencyProperty(global::上位机控制程序1.Variable.Channels p0, DependencyProperty p1) { throw new NotImplementedException(); }
        public static bool Savedata_Stream(byte[] p0, string p1, string p2) { throw new NotImplementedException(); }
        public static void WriteData_DefaultPath(string p0, object p1) { throw new NotImplementedException(); }
        public void ReadConfig() { throw new NotImplementedException(); }
        public void SendStruct(global::Struct_test.Gongneng p0, global::Struct_test.Responsed p1, int p2, int p3, object p4) { throw new NotImplementedException(); }
        public void WriteConfig() { throw new NotImplementedException(); }
    }
}
