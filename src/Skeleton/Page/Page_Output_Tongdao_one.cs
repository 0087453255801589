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

namespace 上位机控制程序1.Page
{
    public partial class Page_Output_Tongdao_one : System.Windows.Controls.UserControl
    {
        public Canvas canvas1 { get; set; }
        public dynamic EqMath_H { get; set; }
        public dynamic H { get; set; }
        public dynamic L { get; set; }
        public int senddata_flag { get; set; }
        public dynamic[] thumbs_H { get; set; }
        public void Init_TypeH() { throw new NotImplementedException(); }
        public void UserControl_Loaded(object p0, object p1) { throw new NotImplementedException(); }
    }
}
