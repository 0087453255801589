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
    partial class Information
    {
        public void InitializeComponent() { throw new NotImplementedException(); }
        public UIElement boder_CH3;
        public UIElement boder_CH5;
        public UIElement boder_CH7;
        public global::上位机控制程序1.Page.TongDaos CH1;
        public global::上位机控制程序1.Page.TongDaos CH2;
        public global::上位机控制程序1.Page.TongDaos CH3;
        public global::上位机控制程序1.Page.TongDaos CH4;
        public global::上位机控制程序1.Page.TongDaos CH5;
        public global::上位机控制程序1.Page.TongDaos CH6;
        public global::上位机控制程序1.Page.TongDaos CH7;
        public global::上位机控制程序1.Page.TongDaos CH8;
        public global::上位机控制程序1.Page.Page_Gian gain12;
        public global::上位机控制程序1.Page.Page_Gian gain34;
        public global::上位机控制程序1.Page.Page_Gian gain56;
        public global::上位机控制程序1.Page.Page_Gian gain78;
        public Grid grid_row1;
    }
}
