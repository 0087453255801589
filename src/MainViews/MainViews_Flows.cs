// Joined views: each overview below is the present Main_GainView, which lays out 1 to 4 inputs and
// 1 to 4 outputs from the device's channel counts (flow P uses it with the same input and output
// flows as G and N).
namespace 上位机控制程序1.MainViews
{
    public class Main_Flow_k : Main_GainView { }

    public class Main_Flow_o : Main_GainView { }

    public class Main_GainView_NoInput : Main_GainView { }

    public class Main_LT110C_A : Main_GainView { }

    public class Main_M_One : Main_GainView { }

    public class Main_Q12F : Main_GainView { }

    public class Main_UniversalActive : Main_GainView { }

    public class Main_Whole_TY : Main_GainView { }

    public class Main_Whole_TY_Gain : Main_GainView { }

    public class Main_XC44 : Main_GainView { }
}
