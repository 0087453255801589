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

namespace 上位机控制程序1.GroupFolder
{
    public class NGroupData
    {
        public object DeleteNGDInfo(global::上位机控制程序1.GroupFolder.NGroupDeviceInfo p0) { throw new NotImplementedException(); }
        public object DeleteNGroupInfo(global::上位机控制程序1.GroupFolder.NGroupInfo p0) { throw new NotImplementedException(); }
        public object RefreshCanvasNDID() { throw new NotImplementedException(); }
        public List<global::上位机控制程序1.GroupFolder.NGroupDeviceInfo> ListBoxNGDInfos;
        public void SeparateVirtual_RealInfo(global::上位机控制程序1.GroupFolder.NGroupDeviceInfo p0) { throw new NotImplementedException(); }
        public void MergeVirtual_RealInfo(string p0, string p1) { throw new NotImplementedException(); }
        public void MergeVir2RealData(string p0, string p1) { throw new NotImplementedException(); }
    }
}
