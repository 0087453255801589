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

namespace 上位机控制程序1.Desiger_Control
{
    public partial class DC_GroupItem : System.Windows.Controls.UserControl
    {
        public global::上位机控制程序1.Variable.EQGroup_Table EQG_Table { get; set; }
        public int GroupID { get; set; }
        public global::上位机控制程序1.Designer.PageItem PItem { get; set; }
        public event RoutedEventHandler DeleteClick;
        public event RoutedEventHandler EQDetailClick;
        public event RoutedEventHandler ListSetClick;
        public void setGroupID(int p0) { throw new NotImplementedException(); }
        public void setGroupName(string p0) { throw new NotImplementedException(); }
    }
}
