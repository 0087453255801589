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
    public static class RD_44_IAG
    {
        public static void setLinks(int[] p0, int[] p1) { throw new NotImplementedException(); }
        public static void setSync_114(Syncdata_44_114 p0) { throw new NotImplementedException(); }
        public static void setSync_116(Syncdata_44_116 p0) { throw new NotImplementedException(); }
        public static void setSync_IAG(object p0) { throw new NotImplementedException(); }
        public static void setSync_IXRATRA(Syncdata_Ixratra p0) { throw new NotImplementedException(); }
    }
}
