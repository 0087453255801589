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
    public class SmaartTool
    {
        public SmaartTool(Canvas p0) { throw new NotImplementedException(); }
        public ObservableCollection<string> newremoteIPs;
        public Polyline polyline;
        public dynamic polyline_phase;
        public string SmaartAPI_versions;
        public List<dynamic> SmaartListBoxs;
        public void ClearSmaartListBoxs() { throw new NotImplementedException(); }
        public void ConnectSmaart(ComboBox p0) { throw new NotImplementedException(); }
        public void DisconnectSmaart() { throw new NotImplementedException(); }
        public void remove_ploylines(Canvas p0) { throw new NotImplementedException(); }
        public void SearchIPList(ComboBox p0) { throw new NotImplementedException(); }
        public void SetCanvas(Canvas p0) { throw new NotImplementedException(); }
    }
}
