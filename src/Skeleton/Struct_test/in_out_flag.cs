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

namespace Struct_test
{
    public enum in_out_flag
    {
        In, Input, OUT, Out, Output, READ, TD, broadcast, input, @out, out_flag, output, 写入, 只读, 输入, 输出, 输出通道名称
    }
}
