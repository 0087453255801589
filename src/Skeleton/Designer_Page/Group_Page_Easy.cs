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

namespace 上位机控制程序1.Designer_Page
{
    public partial class Group_Page_Easy : System.Windows.Controls.Page
    {
        public void InitGroup_Page(global::上位机控制程序1.Designer.DesignerWindow p0, global::上位机控制程序1.Variable.Group_Table p1) { throw new NotImplementedException(); }
        public void SaveGroupData() { throw new NotImplementedException(); }
    }
}
