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
    public class VirtualDevice_Table
    {
        public List<global::上位机控制程序1.Variable.VirtualDevice_Info> VDInfoS;
        public global::上位机控制程序1.Variable.VirtualDevice_Info addVirtualDevice(global::上位机控制程序1.Variable.Device_Info p0) { throw new NotImplementedException(); }
        public global::上位机控制程序1.Variable.VirtualDevice_Info addVirtualDevice(string p0, string p1, string p2, int p3, int p4, int p5, int p6) { throw new NotImplementedException(); }
        public void DeleteVDInfo(global::上位机控制程序1.Variable.Device_Info[] p0) { throw new NotImplementedException(); }
        public void DeleteVDInfo(global::上位机控制程序1.Variable.VirtualDevice_Info[] p0, global::上位机控制程序1.Variable.Main_Table p1) { throw new NotImplementedException(); }
    }
}
