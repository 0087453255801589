// Joined view: the one-input flow is the present GL212A input flow, which lays out 1 to 4 inputs.
using 上位机控制程序1.FlowChart.Flow118;

namespace 上位机控制程序1.FlowChart.HS
{
    public class HSM_One_Input : GL212A_Flow_in { }
}
