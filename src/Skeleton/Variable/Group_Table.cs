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
    public class Group_Table
    {
        public List<global::上位机控制程序1.Variable.DeviceGroup_Info> deiveDatas;
        public List<global::上位机控制程序1.Variable.Group_Info> groupData;
        public void addGroupItem(global::上位机控制程序1.Variable.SaveGroup_Info p0) { throw new NotImplementedException(); }
        public void addToBasicItem(global::上位机控制程序1.Variable.BasicGroup_Table p0, List<global::上位机控制程序1.Variable.SaveGroup_Info> p1) { throw new NotImplementedException(); }
        public void addToEQItem(object p0, List<global::上位机控制程序1.Variable.SaveGroup_Info> p1) { throw new NotImplementedException(); }
        public void CancelAllLink() { throw new NotImplementedException(); }
        public global::上位机控制程序1.Variable.DeviceGroup_Info getDeviceGroup_Info(string p0) { throw new NotImplementedException(); }
        public void InitDeiveDatas_4_GroupData() { throw new NotImplementedException(); }
        public void initGroup_Table(ObservableCollection<global::上位机控制程序1.Variable.Device_Info> p0) { throw new NotImplementedException(); }
        public void requestGroupData() { throw new NotImplementedException(); }
        public void requestHeartInfo2() { throw new NotImplementedException(); }
        public void requestSynData() { throw new NotImplementedException(); }
    }
}
