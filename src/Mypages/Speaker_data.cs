/*
 * Describes a speaker record as a byte-packed, fixed-size block: five fixed-length byte text
 * fields followed by a 32-bit count. Marshaled, it comes to 254 bytes (40+40+40+50+80+4).
 */
using System;
using System.Runtime.InteropServices;

namespace 上位机控制程序1.Mypages {
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Speaker_data {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 40)]
        public byte[] Brand;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 40)]
        public byte[] Family;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 40)]
        public byte[] Model;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 50)]
        public byte[] Ways;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 80)]
        public byte[] Notes;
        /// <summary>
        /// The five text fields total 250 bytes, so TDNum sits at offset 250.
        /// </summary>
        public Int32 TDNum;
    }
}
