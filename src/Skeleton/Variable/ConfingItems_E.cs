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
    public class ConfingItems_E
    {
        public string C_chNum;
        public string C_flowNum;
        public int C_Input;
        public string C_IP;
        public string C_mac;
        public int C_Maxgain;
        public string C_mode;
        public string C_name;
        public int C_Output;
        public DateTime C_Time;
        public string C_V;
        public int C_V_num;
        public int C_V_Tag;
        public string C_version;
    }
}
