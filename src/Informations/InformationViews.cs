// Joined views: each overview below is the present Main_GainView, which lays out 1 to 4 inputs and
// 1 to 4 outputs from the device's channel counts.
using 上位机控制程序1.MainViews;

namespace 上位机控制程序1.Informations
{
    public class IF1To1_2 : Main_GainView { }

    public class IF1To3 : Main_GainView { }

    public class IFT1To2 : Main_GainView { }

    public class IFT2To3 : Main_GainView { }

    public class IFT44 : Main_GainView { }

    public class IFT44_IAG : Main_GainView { }
}
