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
    public static class LinkFunction
    {
        public enum LinkName { link_FIR, link_InEQ, link_Indelay, link_Ingain, link_Inmute, link_Involume, link_OutCPCR, link_OutEQ, link_OutRMS, link_Outdelay, link_Outgain, link_Outinvert, link_Outmute, link_Outpeak, link_source }
        public static void Clear_Link() { throw new NotImplementedException(); }
        public static void FchooseAll(global::上位机控制程序1.Variable.Lingks p0) { throw new NotImplementedException(); }
        public static int getLinkNum(object p0) { throw new NotImplementedException(); }
        public static int getLinkNum(object p0, int p1) { throw new NotImplementedException(); }
        public static int[] getLinkTD(int p0) { throw new NotImplementedException(); }
        public static void isSendLinks(bool p0) { throw new NotImplementedException(); }
        public static void sendSwitch(bool p0) { throw new NotImplementedException(); }
        public static void setLinkAll_InVol(bool p0) { throw new NotImplementedException(); }
        public static void setLinkAll_OutMute(bool p0) { throw new NotImplementedException(); }
    }
}
