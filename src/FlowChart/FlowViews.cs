// Joined views: each flow below is the present flow whose channel layout fits it. GL212A lays out
// 1 to 4 channels (including 2 in with 3 or 4 out) for the non-whole devices; the Ixratra flows
// lay out the 4 channels of the whole devices.
using 上位机控制程序1.FlowChart.Flow118;
using 上位机控制程序1.FlowChart.IXRATRA;

namespace 上位机控制程序1.FlowChart
{
    public class CH1To2_input : GL212A_Flow_in { }

    public class CH1To2_output : GL212A_Flow_out { }

    public class CH1To3_input : GL212A_Flow_in { }

    public class CH1To3_output : GL212A_Flow_out { }

    public class CH2To3_input : GL212A_Flow_in { }

    public class CH2To3_output : GL212A_Flow_out { }

    public class Charge400_100_input : GL212A_Flow_in { }

    public class Charge400_100_output : GL212A_Flow_out { }

    public class Q12D_input : GL212A_Flow_in { }

    public class BetaThree13_in : GL212A_Flow_in { }

    public class BetaThree13_out : GL212A_Flow_out { }

    public class Device_g_Input : GL212A_Flow_in { }

    public class LT110C_A_Input : GL212A_Flow_in { }

    public class LT110C_A_Output : GL212A_Flow_out { }

    public class AT1800D_Input : GL212A_Flow_in { }

    public class AT1800D_Output : GL212A_Flow_out { }

    public class Q12F_Input : GL212A_Flow_in { }

    public class Q12F_Output : GL212A_Flow_out { }

    public class DP1_Flow_In : GL212A_Flow_in { }

    public class DP1_Flow_Out : GL212A_Flow_out { }

    // Mode 80 (8 in, 8 out): no present flow has more than 4 channel rows.
    public class CH8To8_User : GL212A_Flow_in { }

    public class Ch8To8 : GL212A_Flow_out { }

    public class CH4To4_input : IxratraInput_117 { }

    public class CH4To4_output : IxratraOutput_117 { }

    public class CH4To4_input_IAG : IxratraInput_117 { }

    public class CH4To4_output_IAG : IxratraOutput_117 { }

    public class Device_DK_Input : IxratraInput_117 { }

    public class Device_DK_Output : IxratraOutput_117 { }

    public class Device_ADK_Input : IxratraInput_117 { }

    public class Device_ADK_Output : IxratraOutput_117 { }

    public class GALVEMEX_Flow_in : IxratraInput_117 { }

    public class GALVEMEX_Flow_out : IxratraOutput_117 { }
}
