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

namespace 上位机控制程序1.Virtuals
{
    public static class VirtualTool
    {
        public static dynamic CurrentVGData;
        public static byte[] Virtual_SynDEQ;
        public static double calculateDamping(float p0) { throw new NotImplementedException(); }
        public static void CloseSaveData() { throw new NotImplementedException(); }
        public static int getPCVN4DeviceVN(string p0) { throw new NotImplementedException(); }
        public static void GroupTable_SetVirtualData(List<global::上位机控制程序1.Variable.DeviceGroup_Info> p0) { throw new NotImplementedException(); }
        public static void InitVirtualDevice(global::上位机控制程序1.Variable.Device_Info p0) { throw new NotImplementedException(); }
        public static bool IsExceedDelayRange(string p0, string p1, byte[] p2) { throw new NotImplementedException(); }
        public static bool IsSamePowerLevel(string p0, string p1) { throw new NotImplementedException(); }
        public static void ReadProjectData() { throw new NotImplementedException(); }
        public static void ResetCurrentVDInfo() { throw new NotImplementedException(); }
        public static void SaveProjectData() { throw new NotImplementedException(); }
    }
}
