// Joined views: each flow below is the present flow whose channel layout fits it (GL212A lays out
// 1 to 4 channels, Ixratra 4).
using 上位机控制程序1.FlowChart.Flow118;
using 上位机控制程序1.FlowChart.IXRATRA;

namespace 上位机控制程序1.FlowChart.Flow116
{
    public class CH1To2_input_116 : GL212A_Flow_in { }

    public class CH1To2_output_116 : GL212A_Flow_out { }

    public class CH4To4_output_116 : IxratraOutput_117 { }
}
