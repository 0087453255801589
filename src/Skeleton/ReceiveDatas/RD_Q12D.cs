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

namespace 上位机控制程序1.ReceiveDatas
{
    public static class RD_Q12D
    {
        public static void setBasc(global::Struct_test.T_Inf_400_100 p0) { throw new NotImplementedException(); }
        public static bool setHeartInf_Q12F(byte[] p0) { throw new NotImplementedException(); }
        public static void setQ12FSynEQ(Syncdata_Q12F p0) { throw new NotImplementedException(); }
        public static void setSync_400_100(global::Struct_test.Syncdata_400_100 p0) { throw new NotImplementedException(); }
        public static void setSync_Q12D(byte[] p0) { throw new NotImplementedException(); }
    }
}
