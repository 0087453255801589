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
    public class EQ_Math
    {
        public EQ_Math(int p0) { throw new NotImplementedException(); }
        public double canvas_ActualHeight;
        public bool CH_bypass;
        public double canvas_ActualWidth;
        public dynamic[] EQ_duan_list;
        public Color LineColor;
        public List<global::上位机控制程序1.Page.My_EQ> My_EQs;
        public UIElement path;
        public Polyline polyline;
        public dynamic polyline_XiangWei;
        public void CH_bypass_OFF(int p0) { throw new NotImplementedException(); }
        public void CH_bypass_ON(int p0) { throw new NotImplementedException(); }
        public void ChangePloy_one(int p0) { throw new NotImplementedException(); }
        public void ChangePolyline() { throw new NotImplementedException(); }
        public int dBForY(double p0) { throw new NotImplementedException(); }
        public T0 GetChildObject<T0>(DependencyObject p0, string p1) { throw new NotImplementedException(); }
        public int HzForX(double p0) { throw new NotImplementedException(); }
        public void setPloyLine(int p0) { throw new NotImplementedException(); }
        public void setPloyLine2(int p0) { throw new NotImplementedException(); }
        public void setPloyLine_one(int p0) { throw new NotImplementedException(); }
        public void setPloyLine_one2(int p0) { throw new NotImplementedException(); }
        public float XForHZ(int p0) { throw new NotImplementedException(); }
        public float YFordb(int p0) { throw new NotImplementedException(); }
    }
}
