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

namespace 上位机控制程序1.MyTool
{
    public static class SoftwareTool
    {
        public static bool IsNoACK10;
        public static bool IsShowRTA;
        public static int SubRank;
        public static void AmendBridge_VN120(SynData_Fentetro118 p0) { throw new NotImplementedException(); }
        public static int getDataFlag() { throw new NotImplementedException(); }
        public static int getFIRLen_flag() { throw new NotImplementedException(); }
        public static double getMinGain() { throw new NotImplementedException(); }
        public static int getSoftwareMode() { throw new NotImplementedException(); }
        public static bool IsEQLinkTip() { throw new NotImplementedException(); }
        public static bool IsFixedMainSort() { throw new NotImplementedException(); }
        public static bool IsFixedMinGain() { throw new NotImplementedException(); }
        public static bool IsHasFind(global::上位机控制程序1.Variable.Device_Info p0) { throw new NotImplementedException(); }
        public static bool IsNo_DownIncompatible(string p0, int p1) { throw new NotImplementedException(); }
        public static bool IsNoLink() { throw new NotImplementedException(); }
        public static bool IsOnlySameModelData() { throw new NotImplementedException(); }
        public static bool VerifyDFlag(int p0) { throw new NotImplementedException(); }
    }
}
