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
    public class EQDotData_CH
    {
        public double BW;
        public double Gain;
        public double HZ;
        public bool IsEnabled;
        public int Type;
        public void SendHZ_Gain(double p0, double p1) { throw new NotImplementedException(); }
        public void setBW(double p0) { throw new NotImplementedException(); }
        public void setGain(double p0) { throw new NotImplementedException(); }
        public void setHZ(double p0) { throw new NotImplementedException(); }
        public void setIsEnabled(bool p0) { throw new NotImplementedException(); }
        public void setReviceType(sbyte p0) { throw new NotImplementedException(); }
        public void setType(int p0) { throw new NotImplementedException(); }
    }
}
