/*
 * Holds a byte-packed volume and mute pair for group control, plus an enum naming linkable
 * parameters with explicit values 0 to 4.
 */
using System.Runtime.InteropServices;
using 上位机控制程序1.Designer;

namespace 上位机控制程序1.Variable
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct BasicGroup_ControlInfo
    {
        public float vol;
        /// <summary>
        /// With no MarshalAs, a bool field marshals as a 4-byte Win32 BOOL, so this struct marshals
        /// to 8 bytes even with Pack = 1.
        /// </summary>
        public bool mute;
    }
    /// <summary>
    /// The values are set explicitly, so reordering the members does not change the integers they
    /// map to.
    /// </summary>
    public enum LinkDataName
    {
        Mute = 0,
        Vol = 1,
        Delay = 2,
        Polarity = 3,
        EQ = 4
    }
}
