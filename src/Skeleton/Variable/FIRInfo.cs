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
    public class FIRInfo
    {
        public FIRInfo(int p0) { throw new NotImplementedException(); }
        public float[] Data;
        public bool isEnable;
        public bool isHasName;
        public string Name;
        public int Order;
        public void setFIRData(float[] p0, string p1) { throw new NotImplementedException(); }
        public void setFIRData(float[] p0, string p1, bool p2) { throw new NotImplementedException(); }
    }
}
