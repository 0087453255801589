/*
 * Each struct here is a fixed byte layout for the device protocol. LayoutKind.Sequential with Pack
 * = 1 lays fields out in declaration order with no padding. ByValArray with SizeConst places
 * exactly that many array elements inline, so Marshal.SizeOf gives the byte count on the wire. A
 * packet is a networkData block, then a structHeader, then a payload built from these types. Small
 * one-field wrappers nest into band, limiter and channel structs, which in turn nest into
 * whole-device sync layouts, so moving, adding or retyping any field shifts every later offset.
 * Multi-byte numbers are marshalled in the host's byte order, which is little-endian on x86 and
 * x64.
 */
using System.Runtime.InteropServices;

namespace Struct_test
{
    /// <summary>
    /// Packet header, 10 bytes after the networkData block. The device search packet
    /// (UDP_tool.SearchDeviceCode) fixes the size: Head 0x55, Function_code, Status_code, then
    /// seven zero bytes for the rest.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct structHeader
    {
        public byte Head;
        /// <summary>
        /// A single byte, so any enum code stored here must lie in 0-255; Gongneng's largest
        /// member, setLinks = 200, still fits.
        /// </summary>
        public byte Function_code;
        public byte Status_code;
        public byte chx;
        /// <summary>
        /// Carries the in_out_flag enum's values as a byte: 0 and 1 for the two directions, and 2
        /// and above for READ and the members after it.
        /// </summary>
        public byte in_out_flag;
        public byte Segment;
        /// <summary>
        /// Two bytes on the wire at offset 6, between Segment and packet; the public int property
        /// below converts to and from this short.
        /// </summary>
        private short link;
        public byte packet;
        public byte data_count;

        /// <summary>
        /// Link mask of the channels that take the same value; two bytes on the wire, set from
        /// the int masks of LinkFunction.
        /// </summary>
        public int Link
        {
            // Sign-extends on the way out: a stored 0x8001 reads back as -32767, not 32769, so a
            // mask that uses bit 15 does not compare equal to the int it was set from.
            get { return link; }
            // In the default unchecked context only the low 16 bits are kept: setting 0x18001
            // stores 0x8001, so a mask survives a round trip unchanged only if it fits in 15 bits.
            set { link = (short)value; }
        }
    }

    /// <summary>
    /// Transport block before the header: 10 bytes, data_flag 55555, packet count, length of the
    /// last packet and packet number.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct networkData
    {
        /// <summary>
        /// Four bytes at offset 0 in host byte order; 55555 needs more than a short, so the int
        /// width matters.
        /// </summary>
        public int data_flag;
        /// <summary>
        /// One byte, so one transfer counts at most 255 packets, and packets_stepcount at offset 7
        /// numbers 0-255 in the same way.
        /// </summary>
        public byte packets_count;
        /// <summary>
        /// Signed short at offsets 5-6, so a last-packet length above 32767 cannot be carried.
        /// </summary>
        public short packets_lastlenth;
        public byte packets_stepcount;
        public byte machine_mode;
        public byte data_state;
    }

    /// <summary>
    /// 74 bytes: a 32-byte name, a 6-byte MAC, four one-byte fields, then a second 32-byte name at
    /// offset 42.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Basic_information
    {
        /// <summary>
        /// Marshalling copies exactly SizeConst elements, so allocate these arrays with that length
        /// (32 here) before filling a struct.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Machine_name;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
        public byte[] Local_mac_address;
        public byte Analog_signal_Input_chx;
        public byte Output_chx;
        public byte Gain_max;
        public byte Machine_state;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Auto_name;
    }

    /// <summary>
    /// Each one-field wrapper from here on takes exactly one byte, and nesting it in a larger
    /// struct adds no padding under Pack = 1.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Bridge_data
    {
        public byte Bridge;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Standby_data
    {
        public byte Standby;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Rotary_encoder_to_lock
    {
        public byte Rotary_lock;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Source_data
    {
        public byte Source;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Input_signal_routing
    {
        public byte Routing;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct mute_data
    {
        public byte mute;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Inverted_data
    {
        public byte Inverted;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DZ_DY
    {
        public byte CPCR;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct FIR_Bypass
    {
        public byte fir_bypass;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct CH_bypass_data
    {
        public byte bypass_datas;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct CH_reset_data
    {
        public byte reset_datas;
    }

    /// <summary>
    /// The float wrappers that follow are 4 bytes each in IEEE 754 single precision, so a value
    /// such as 0.1 arrives as the nearest float and not exactly.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct vol_data
    {
        public float vol;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct delay_data
    {
        public float delay;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct gain_data
    {
        public float gain;
    }

    /// <summary>
    /// 8 bytes, with the delay float first and the volume float at offset 4.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct gain_matching_data
    {
        public delay_data delay_matching;
        public vol_data vol_matching;
    }

    /// <summary>
    /// 5 bytes: the mute byte and then a 4-byte volume that starts at an odd offset, which Pack = 1
    /// allows.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct routing_matrix
    {
        public mute_data mute_matrix;
        public vol_data vol_matrix;
    }

    /// <summary>
    /// Mix of the four inputs into one channel (Mix1..Mix4).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct matrix_ch_data
    {
        /// <summary>
        /// 20 bytes inline, made of four 5-byte entries.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public routing_matrix[] matrixs;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct type_data
    {
        /// <summary>
        /// Signed, so a received 0xFF reads as -1 and the range is -128 to 127.
        /// </summary>
        public sbyte type_datas;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct freq_data
    {
        public float freq_datas;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct boost_data
    {
        public float boost_datas;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Q_data
    {
        public float Q_datas;
    }

    /// <summary>
    /// One EQ band.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct filter_data
    {
        /// <summary>
        /// 13 bytes (1 + 4 + 4 + 4), so consecutive bands sit 13 bytes apart inside the band arrays
        /// below.
        /// </summary>
        public type_data f_Type;
        public freq_data f_freq;
        public boost_data f_boost;
        public Q_data f_Q;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct filter_freq_and_boost_data
    {
        public freq_data f_freq;
        public boost_data f_boost;
    }

    /// <summary>
    /// Ten-band EQ (HP, EQ1-8, LP); the 10-band output EQ uses it too.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct input_filter_data
    {
        /// <summary>
        /// 131 bytes: the one-byte bypass and then 10 × 13 bytes of bands, starting at offset 1.
        /// </summary>
        public CH_bypass_data f_CH_bypass;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
        public filter_data[] input;
    }

    /// <summary>
    /// Seven-band output EQ of the older layouts.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct out_filter_data
    {
        /// <summary>
        /// 92 bytes: 1 + 7 × 13.
        /// </summary>
        public CH_bypass_data f_CH_bypass;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 7)]
        public filter_data[] output;
    }

    /// <summary>
    /// Same 92-byte layout as out_filter_data, so the same bytes can be marshalled as either type.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct filter_data_7
    {
        public CH_bypass_data f_CH_bypass;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 7)]
        public filter_data[] filter;
    }

    /// <summary>
    /// Five-band EQ (the EQ5_* fields of the 400/100 and Q12D layouts).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct filter_data_5
    {
        /// <summary>
        /// 66 bytes: 1 + 5 × 13.
        /// </summary>
        public CH_bypass_data f_CH_bypass;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
        public filter_data[] filter;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct RMS_Limiter_Threshold
    {
        public float RMS_Limiter_Thresholds;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct RMS_Limiter_Attack
    {
        public short RMS_Limiter_Attacks;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct RMS_Limiter_Release
    {
        public short RMS_Limiter_Releases;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct RMS_Limiter_Bypass
    {
        public byte RMS_Limiter_bypass;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct RMS_Limiter_Auto
    {
        public byte RMS_Limiter_auto;
    }

    /// <summary>
    /// 14 bytes: threshold 4, attack 2, release 2, bypass 1, auto 1, and then the max float at
    /// offset 10.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct RMS_Limiter_data
    {
        public RMS_Limiter_Threshold f_RMS_Limiter_Threshold;
        public RMS_Limiter_Attack f_RMS_Limiter_Attack;
        public RMS_Limiter_Release f_RMS_Limiter_Release;
        public RMS_Limiter_Bypass f_RMS_Limiter_Bypass;
        public RMS_Limiter_Auto f_RMS_Limiter_Auto;
        public float RMS_Limiter_max;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct peak_Limiter_Threshold
    {
        public float peak_Limiter_Thresholds;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct peak_Limiter_hold
    {
        public short peak_Limiter_holds;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct peak_Limiter_Decay
    {
        public short peak_Limiter_Decays;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct peak_Limiter_Bypass
    {
        public byte peak_Limiter_bypass;
    }

    /// <summary>
    /// 13 bytes: threshold 4, hold 2, decay 2, bypass 1, and then the max float at offset 9.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct peak_Limiter_data
    {
        public peak_Limiter_Threshold f_peak_Limiter_Threshold;
        public peak_Limiter_hold f_peak_Limiter_hold;
        public peak_Limiter_Decay f_peak_Limiter_Decay;
        public peak_Limiter_Bypass f_peak_Limiter_Bypass;
        public float peak_Limiter_max;
    }

    /// <summary>
    /// Three points of the dynamics curve (expander floor, threshold, top).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct filter_Point_data
    {
        /// <summary>
        /// 12 bytes: three floats inline.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public float[] filter_Point;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct filter_Knee_data
    {
        public byte filter_Knee;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct filter_Attack_data
    {
        public short filter_Attacks;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct filter_hold_data
    {
        public short filter_hold;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct filter_Release_data
    {
        public short filter_Release;
    }

    /// <summary>
    /// 20 bytes: bypass 1, points 12, knee 1, and then attack, hold and release at 2 bytes each.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Dynamics_Processors_filter_compressor
    {
        public CH_bypass_data filter_bypass;
        public filter_Point_data filter_Point;
        public filter_Knee_data filter_Knee;
        public filter_Attack_data filter_Attack;
        public filter_hold_data filter_hold;
        public filter_Release_data filter_Release;
    }

    /// <summary>
    /// 512 FIR coefficients, 2048 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct FIR_DATA512
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
        public float[] fir_data;
    }

    /// <summary>
    /// One packet of a firmware image: 2048 data bytes, the last packet holding packets_lenth.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct IOS_send_data
    {
        /// <summary>
        /// 2056 bytes: two shorts and an int ahead of the data. WebCode_send_data uses a short for
        /// the length, so the two layouts differ by two bytes and cannot stand in for each other.
        /// </summary>
        public short sum_packets_count;
        public short step_count;
        public int packets_lenth;
        /// <summary>
        /// Always marshalled at its full 2048 bytes, however much of it a packet uses.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2048)]
        public byte[] send_data;
    }

    /// <summary>
    /// One packet of the web page code: 2048 data bytes, the last packet holding packets_lenth.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct WebCode_send_data
    {
        public short sum_packets_count;
        public short step_count;
        /// <summary>
        /// 2054 bytes in all; a short length still covers the 2048-byte data block.
        /// </summary>
        public short packets_lenth;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2048)]
        public byte[] send_data;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Receive_zhenma
    {
        /// <summary>
        /// 4 bytes: two signed shorts.
        /// </summary>
        public short re_zhenma_max_length;
        public short re_zhenma_lastbyt_lenth;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct usart_baudatrs
    {
        /// <summary>
        /// An int because common baud rates such as 115200 exceed a short's 32767.
        /// </summary>
        public int usart_baudatr;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Save_Recall_Name
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] name;
    }

    /// <summary>
    /// Names of presets 1-16.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Save_Recall_NameS
    {
        /// <summary>
        /// 512 bytes: 16 names of 32 bytes each, inline.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public Save_Recall_Name[] Names;
    }

    /// <summary>
    /// Names of presets 1-24.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Save_Recall_NameS_24
    {
        /// <summary>
        /// 768 bytes: 24 × 32.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 24)]
        public Save_Recall_Name[] Names;
    }

    /// <summary>
    /// Save/recall command, 34 bytes: mode, channel and a 32-byte name.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Save_Recall_data
    {
        /// <summary>
        /// mode and ch_x take one byte each, so the name starts at offset 2.
        /// </summary>
        public byte mode;
        public byte ch_x;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] buffers;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Current_information
    {
        public float Current_all;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Voltage_information
    {
        public float Voltage_all;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Temperature_information
    {
        public float temperature_all;
    }

    /// <summary>
    /// Heartbeat of the two-channel models: power temperature, then current, voltage and state
    /// of each channel. The int states keep it apart from the 22-byte T_V_information_g that
    /// the same models send.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct T_V_I_C_F_information
    {
        /// <summary>
        /// 28 bytes: a 4-byte temperature, then for each of the two channels a current, a voltage
        /// and a 4-byte state.
        /// </summary>
        public Temperature_information s_Type_Temperature;
        public Current_information s_Current1;
        public Voltage_information s_Voltage1;
        public int Machine_state1;
        public Current_information s_Current2;
        public Voltage_information s_Voltage2;
        public int Machine_state2;
    }

    /// <summary>
    /// Heartbeat of the four-channel models, 56 bytes: four channel temperatures and the power
    /// temperature last, then voltage, current and state per channel; the first 56 bytes of
    /// Heart_Inf_Whole117.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct T_V_I_C_F_information_44
    {
        /// <summary>
        /// Offsets: temperatures 0-19, with the fifth one (index 4) at offset 16; voltages 20-35;
        /// currents 36-51; states 52-55.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
        public Temperature_information[] Ts;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public Voltage_information[] Vs;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public Current_information[] As;
        /// <summary>
        /// One byte per channel, unlike the 4-byte int states of the two-channel heartbeat.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] States;
    }

    /// <summary>
    /// One channel of the four-channel sync layout.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Syncdata_ch
    {
        /// <summary>
        /// 293 bytes per channel: input source, routing, volume, mute and delay (11 bytes), input
        /// EQ 131, dynamics 20, FIR bypass 1, output gain, mute, delay and invert (10), output EQ
        /// 92, RMS limiter 14, peak limiter 13, and the mode byte 1.
        /// </summary>
        public Source_data Source;
        public Input_signal_routing signal_routing;
        public vol_data vol_in;
        public mute_data mute_in;
        public delay_data delay_in;
        public input_filter_data filter_in;
        public Dynamics_Processors_filter_compressor Dynamics_Processors_compressor;
        public FIR_Bypass fir_bypass;
        public gain_data gain_out;
        public mute_data mute_out;
        public delay_data delay_out;
        public Inverted_data Inverted_data_out;
        public out_filter_data filter_out;
        public RMS_Limiter_data RMS_Limiter_out;
        public peak_Limiter_data peak_data_out;
        public DZ_DY dzdy;
    }

    /// <summary>
    /// Sync layout of the four-channel models: eight input and eight output link masks.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Syncdata_44
    {
        /// <summary>
        /// 1240 bytes: four bytes of standby, lock and two bridges, then 4 × 293 bytes of channels,
        /// then two 32-byte mask arrays.
        /// </summary>
        public Standby_data Standbys;
        public Rotary_encoder_to_lock encoder_to_lock;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public Bridge_data[] bridges;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public Syncdata_ch[] Syncs;
        /// <summary>
        /// Each mask is 4 bytes here, while structHeader.Link carries only 16 bits of one.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public int[] link_input;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public int[] link_output;
    }

    /// <summary>
    /// One channel of the 115 layout: the first fifteen fields of Syncdata_ch_116.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Syncdata_ch_IAG
    {
        /// <summary>
        /// 303 bytes per channel. It uses the same blocks as Syncdata_ch in a different order, so
        /// the bytes of one layout cannot be marshalled as the other.
        /// </summary>
        public gain_matching_data Ana_gain_matching;
        public gain_matching_data Dig_gain_matching;
        public matrix_ch_data routing_mixing;
        public vol_data vol_out;
        public mute_data mute_out;
        public Source_data Source;
        public delay_data delay_out;
        public Inverted_data Inverted_data_out;
        public RMS_Limiter_data RMS_Limiter_out;
        public peak_Limiter_data peak_data_out;
        public input_filter_data filter_in;
        public out_filter_data filter_out;
        public DZ_DY dzdy;
        public FIR_Bypass fir_bypass;
        public vol_data vol_In;
    }

    /// <summary>
    /// The 115 layout (Syncdata_44_115) without its trailing 32-byte scene name.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Syncdata_44_IAG
    {
        /// <summary>
        /// 1312 bytes: the 32-byte name, 4 bytes of standby, lock and bridges, 4 × 303 bytes of
        /// channels, and 64 bytes of masks.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Machine_Dname;
        public Standby_data Standbys;
        public Rotary_encoder_to_lock encoder_to_lock;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public Bridge_data[] bridges;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public Syncdata_ch_IAG[] Syncs;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public int[] link_input;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public int[] link_output;
    }

    /// <summary>
    /// Old 400/100 layout, converted to Syncdata_Q12D field by field.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Syncdata_400_100
    {
        /// <summary>
        /// Both field types come from the 上位机控制程序1 namespace, so this layout's size follows theirs;
        /// Outs must hold three elements when marshalled.
        /// </summary>
        public 上位机控制程序1.SynInput_Q12D Input;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public 上位机控制程序1.SynOutput_Q12D[] Outs;
    }

    // The layouts below are only handed whole to the receive handlers of their models; no code
    // here reads a field of them, so they declare none.

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct T_Inf_400_100
    {
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Synchronous_data
    {
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Synchronous_data1
    {
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Synchronous_data_hs13
    {
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Syncdata_YW23
    {
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct YW_Syn23
    {
    }
}
