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

namespace 上位机控制程序1.MyControls1
{
    public partial class OutSignalView : System.Windows.Controls.UserControl
    {
        public static readonly DependencyProperty AProperty = DependencyProperty.Register("A_", typeof(object), typeof(OutSignalView));
        public static readonly DependencyProperty CPCR_BridgeProperty = DependencyProperty.Register("CPCR_Bridge_", typeof(object), typeof(OutSignalView));
        public static readonly DependencyProperty CPCRProperty = DependencyProperty.Register("CPCR_", typeof(object), typeof(OutSignalView));
        public static readonly DependencyProperty CustomNameProperty = DependencyProperty.Register("CustomName_", typeof(object), typeof(OutSignalView));
        public static readonly DependencyProperty IsMuteLinkProperty = DependencyProperty.Register("IsMuteLink_", typeof(object), typeof(OutSignalView));
        public static readonly DependencyProperty isMuteProperty = DependencyProperty.Register("isMute_", typeof(object), typeof(OutSignalView));
        public static readonly DependencyProperty MuteEnabledProperty = DependencyProperty.Register("MuteEnabled_", typeof(object), typeof(OutSignalView));
        public static readonly DependencyProperty StateProperty = DependencyProperty.Register("State_", typeof(object), typeof(OutSignalView));
        public static readonly DependencyProperty TProperty = DependencyProperty.Register("T_", typeof(object), typeof(OutSignalView));
        public static readonly DependencyProperty VProperty = DependencyProperty.Register("V_", typeof(object), typeof(OutSignalView));
        public string CustomName { get; set; }
        public string OutName { get; set; }
        public void setHitTestVisible(bool p0) { throw new NotImplementedException(); }
        public void setMaxV(double p0) { throw new NotImplementedException(); }
    }
}
