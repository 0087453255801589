// Joined view: Flow_R_In4 is laid out as the GL212A input flow, so its output flow is the GL212A
// output flow.
using 上位机控制程序1.FlowChart.Flow118;

namespace 上位机控制程序1.FlowChart.Dalralor
{
    public class Flow_R_Out4 : GL212A_Flow_out { }
}
