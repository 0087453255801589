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
    public static class RD_12
    {
        public static void setBasc(global::Struct_test.T_V_I_C_F_information p0) { throw new NotImplementedException(); }
        public static void setBasc_T_V(object p0) { throw new NotImplementedException(); }
        public static void setSync(global::Struct_test.Synchronous_data p0) { throw new NotImplementedException(); }
        public static void setSync1(global::Struct_test.Synchronous_data1 p0) { throw new NotImplementedException(); }
        public static void setSync_1To1_2(Syncdata_1To1_2 p0) { throw new NotImplementedException(); }
        public static void setSync_g(Syncdata_g p0) { throw new NotImplementedException(); }
    }
}
