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
    public class EQGroup_Table
    {
        public static double[] InitFres;
        public object EQData;
        public List<global::上位机控制程序1.Variable.EQGroup_Info> groupData;
        public int Id;
        public string Name;
        public Func<EQGroup_Table, EQGroup_Info, int, bool> CheckChangedFunc;
        public void DeleteEQGroupTable() { throw new NotImplementedException(); }
        public bool IsEnabled;
        public bool IsNoDelay;
        public bool Mute;
        public bool Phase;
        public global::上位机控制程序1.Variable.SaveGroup_Table SaveGroup;
        public static void SendEQCH_info(List<global::上位机控制程序1.Variable.EQGroup_Info> p0) { throw new NotImplementedException(); }
        public byte[] getEQData() { throw new NotImplementedException(); }
        public double getMaxDelay() { throw new NotImplementedException(); }
        public List<global::上位机控制程序1.Variable.EQGroup_Info> RecoverAllCHData() { throw new NotImplementedException(); }
        public void refreshState() { throw new NotImplementedException(); }
        public void resetEQDataView() { throw new NotImplementedException(); }
        public void SaveAction() { throw new NotImplementedException(); }
        public void sendEQData() { throw new NotImplementedException(); }
        public void sendReset_In() { throw new NotImplementedException(); }
        public void setEQData(object p0) { throw new NotImplementedException(); }
        public List<global::上位机控制程序1.Variable.EQGroup_Info> SyncAllCHData() { throw new NotImplementedException(); }
    }
}
