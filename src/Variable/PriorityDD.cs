using System.Runtime.InteropServices;

namespace 上位机控制程序1.Variable
{
    /// <summary>
    /// Input priority in the layout of flow "K" devices (see Channels.getPriorityDD).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct PriorityDD
    {
        public byte mode;
        public byte sourceIden;
        public sbyte threshold;
    }
}
