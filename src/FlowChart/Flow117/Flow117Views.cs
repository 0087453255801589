// Joined views: each flow below is the present flow whose channel layout fits it (GL212A lays out
// 1 to 4 channels for the non-whole devices, Ixratra 4 for the whole ones).
using 上位机控制程序1.FlowChart.Flow118;
using 上位机控制程序1.FlowChart.IXRATRA;

namespace 上位机控制程序1.FlowChart.Flow117
{
    public class UniversalActive_Input_117 : GL212A_Flow_in { }

    public class UniversalActive_Output117 : GL212A_Flow_out { }

    public class Whole1701_Input_117 : IxratraInput_117 { }

    public class Whole1701_Output_117 : IxratraOutput_117 { }
}
