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
    public class SerialNumber_Table
    {
        public global::上位机控制程序1.Variable.SerialNumber_Info getItemData(global::上位机控制程序1.Variable.Device_Info p0) { throw new NotImplementedException(); }
        public global::上位机控制程序1.Variable.SerialNumber_Info getItemData(string p0) { throw new NotImplementedException(); }
        public void setItemData(global::上位机控制程序1.Remote_server_struct p0) { throw new NotImplementedException(); }
    }
}
