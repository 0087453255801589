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

namespace 上位机控制程序1.F400_100
{
    public partial class Page_Tongdao_7 : System.Windows.Controls.UserControl
    {
        public Canvas canvas1 { get; set; }
        public global::上位机控制程序1.MyTool.EQ_Math eq_math { get; set; }
        public int senddata_flag { get; set; }
        public dynamic[] thumbs { get; set; }
        public dynamic tongdaoBypass { get; set; }
        public void Init_Type() { throw new NotImplementedException(); }
    }
}
