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

namespace 上位机控制程序1.Udp
{
    public static class UDP
    {
        public static object BROADCAST_IP;
        public static string ClientIP;
        public static bool Is_Remote;
        public static bool isRefresh;
        public static bool IsResponse;
        public static bool isRetry;
        public static bool isSendSuccess;
        public static bool isUpdateSend;
        public static List<string> refresh_IP_List;
        public static int retryStep;
        public static dynamic Rs485;
        public static dynamic SEND_IP;
        public static dynamic UDP_Receive;
        public static string Version;
        public static IPEndPoint getLocalIp() { throw new NotImplementedException(); }
        public static string getUDPIp() { throw new NotImplementedException(); }
        public static void initUDP() { throw new NotImplementedException(); }
        public static void intoCW(bool p0, string p1) { throw new NotImplementedException(); }
        public static void refrash() { throw new NotImplementedException(); }
        public static void send(global::Struct_test.structHeader p0, object p1) { throw new NotImplementedException(); }
        public static void SendBinFile(byte[] p0, int p1) { throw new NotImplementedException(); }
        public static void SendData4AnyIP(byte[] p0, string p1, int p2) { throw new NotImplementedException(); }
        public static void Sendrefrash() { throw new NotImplementedException(); }
        public static void sendSpecifyIP(global::Struct_test.structHeader p0, StruUserPWD? p1, string p2) { throw new NotImplementedException(); }
        public static void sendSpecifyIP(global::Struct_test.Gongneng p0, global::Struct_test.Responsed p1, int p2, object p3, object p4, IPEndPoint p5) { throw new NotImplementedException(); }
        public static void SendStruct(global::Struct_test.Gongneng p0, int p1, object p2) { throw new NotImplementedException(); }
        public static void SendStruct(global::Struct_test.Gongneng p0, object p1, object p2, object p3) { throw new NotImplementedException(); }
        public static void SendStruct(global::Struct_test.Gongneng p0, int p1, global::Struct_test.in_out_flag p2, int p3, object p4) { throw new NotImplementedException(); }
        public static void SendStruct(global::Struct_test.Gongneng p0, global::Struct_test.Responsed p1, int p2, object p3, int p4, object p5) { throw new NotImplementedException(); }
        public static void sendSync() { throw new NotImplementedException(); }
        public static void sendSync_1() { throw new NotImplementedException(); }
        public static void sendUpdateDanteIP(string p0, bool p1, string p2, string p3, string p4) { throw new NotImplementedException(); }
        public static void SendWifiBinFile(byte[] p0, int p1) { throw new NotImplementedException(); }
        public static void setIsBroadcast(bool p0) { throw new NotImplementedException(); }
        public static void setSendIP(string p0) { throw new NotImplementedException(); }
    }
}
