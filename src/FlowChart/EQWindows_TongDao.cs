// Joined views: the channel EQ test windows are the present input and output EQ windows.
using 上位机控制程序1.MyWindows;
using 上位机控制程序1.MyWindows1;

namespace 上位机控制程序1.FlowChart
{
    public class EQWindow_Input_TongDao : EQWindow44 { }

    public class EQWindow_Output_TongDao : OutEQ10Window { }
}
