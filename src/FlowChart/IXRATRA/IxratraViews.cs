// Joined views: the 4-channel whole-device flows below are the present Ixratra flows.
namespace 上位机控制程序1.FlowChart.IXRATRA
{
    public class Ixratra44Input : IxratraInput_117 { }

    public class Ixratra44Output : IxratraOutput_117 { }

    public class XC44Output : IxratraOutput_117 { }
}
