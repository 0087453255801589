// Joined views: each flow below is the present flow whose channel layout fits it (GL212A_Flow_out
// already handles flow "s"; the whole-device output is the Ixratra output flow).
using 上位机控制程序1.FlowChart.Flow118;
using 上位机控制程序1.FlowChart.IXRATRA;

namespace 上位机控制程序1.FlowChart.Fentetro
{
    public class FentetroActive_In : GL212A_Flow_in { }

    public class FentetroActive_Out : GL212A_Flow_out { }

    public class FentetroOutput_118 : IxratraOutput_117 { }
}
