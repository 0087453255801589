// Joined views: the 4-in/4-out flows of this version are the present whole-device flows.
using 上位机控制程序1.FlowChart.IXRATRA;

namespace 上位机控制程序1.FlowChart.Flow114
{
    public class CH4To4_input_114 : IxratraInput_117 { }

    public class CH4To4_output_114 : IxratraOutput_117 { }
}
