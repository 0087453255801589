/*
 * Declares byte-packed, sequential structs whose marshaled byte layout is fixed by field order.
 * Syncdata_Ixratra, Syncdata_Q12D, Syncdata_Q12F and Syncdata_g nest the smaller Synch_*,
 * Syncdata_ch_* and Worke_Place records. The T_V_information_* and monitor_datas structs stand
 * alone and hold only floats and bytes. With Pack = 1 no padding goes between fields, so each
 * offset is the sum of the sizes before it, and reordering, inserting or retyping a field moves
 * every later offset. Each ByValArray is stored inline at its SizeConst length. Arrays are
 * reference types, so copying one of these structs shares the same array buffers between both
 * copies.
 */
using System.Runtime.InteropServices;
using Worke_Place=Struct_test;

namespace 上位机控制程序1
{
    /// <summary>
    /// Holds the name, standby block, encoder lock, two bridge records, four channel records, two
    /// link tables and then the scene name, so Scene_mode_name comes last here. Syncdata_Q12D and
    /// Syncdata_g put it second.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Syncdata_Ixratra
    {
        /// <summary>
        /// Machine and scene names are 32-byte raw buffers. The struct does no string conversion,
        /// so any reader has to choose an encoding to turn one into text.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Machine_Dname;
        public Worke_Place.Standby_data Standbys;
        public Worke_Place.Rotary_encoder_to_lock encoder_to_lock;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public Worke_Place.Bridge_data[] bridges;
        /// <summary>
        /// Four per-channel records sit inline, so this struct's size grows by four times the size
        /// of Syncdata_ch_114.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public Syncdata_ch_114[] Syncs;
        /// <summary>
        /// Each link table holds 8 ints, which is 32 bytes, so the two tables add 64 bytes after
        /// the four channel records.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public int[] link_input;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public int[] link_output;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Scene_mode_name;
    }

    /// <summary>
    /// The names come before the standby data here, unlike Syncdata_Ixratra, so the same fields sit
    /// at different offsets in each device layout.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Syncdata_Q12D
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Machine_Dname;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Scene_mode_name;
        public Worke_Place.Standby_data Standbys;
        /// <summary>
        /// One input record is followed by three output records. Syncdata_g uses the same name,
        /// name, standby, input, outputs order, but with two outputs and a one-byte standby.
        /// </summary>
        public SynInput_Q12D Input;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public SynOutput_Q12D[] Outs;
    }

    /// <summary>
    /// Holds single input and output records rather than arrays, then the scene name, two floats
    /// and 252 padding bytes that end the block.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Syncdata_Q12F
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Machine_Dname;
        public Worke_Place.Standby_data Standbys;
        public SynInput_Q12F data_in;
        public SynOutput_Q12F data_out;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Scene_mode_name;
        public float FM_MHz;
        public float GainSet;
        /// <summary>
        /// Nothing in the struct gives these bytes a meaning. Removing them would shrink the
        /// marshaled size by 252 bytes.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 252)]
        public byte[] Padding_Data;
    }

    /// <summary>
    /// Nested four times in Syncdata_Ixratra. All fourteen fields are Worke_Place types, so this
    /// record's size depends entirely on those definitions.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Syncdata_ch_114
    {
        /// <summary>
        /// Analog and digital gain matching share one type, so they take equal space back to back.
        /// </summary>
        public Worke_Place.gain_matching_data Ana_gain_matching;
        public Worke_Place.gain_matching_data Dig_gain_matching;
        public Worke_Place.matrix_ch_data routing_mixing;
        public Worke_Place.vol_data vol_out;
        public Worke_Place.mute_data mute_out;
        public Worke_Place.Source_data Source;
        public Worke_Place.delay_data delay_out;
        public Worke_Place.Inverted_data Inverted_data_out;
        public Worke_Place.RMS_Limiter_data RMS_Limiter_out;
        public Worke_Place.peak_Limiter_data peak_data_out;
        public Worke_Place.input_filter_data filter_in;
        public Worke_Place.out_filter_data filter_out;
        public Worke_Place.DZ_DY dzdy;
        public Worke_Place.FIR_Bypass fir_bypass;
    }

    /// <summary>
    /// Shares Syncdata_ch_114's fourteen fields in the same order and appends input volume,
    /// Noise_out and load_data. A ch_116 buffer therefore begins with the ch_114 layout.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Syncdata_ch_116
    {
        public Worke_Place.gain_matching_data Ana_gain_matching;
        public Worke_Place.gain_matching_data Dig_gain_matching;
        public Worke_Place.matrix_ch_data routing_mixing;
        public Worke_Place.vol_data vol_out;
        public Worke_Place.mute_data mute_out;
        public Worke_Place.Source_data Source;
        public Worke_Place.delay_data delay_out;
        public Worke_Place.Inverted_data Inverted_data_out;
        public Worke_Place.RMS_Limiter_data RMS_Limiter_out;
        public Worke_Place.peak_Limiter_data peak_data_out;
        public Worke_Place.input_filter_data filter_in;
        public Worke_Place.out_filter_data filter_out;
        public Worke_Place.DZ_DY dzdy;
        public Worke_Place.FIR_Bypass fir_bypass;
        public Worke_Place.vol_data vol_In;
        public Worke_Place.CH_bypass_data Noise_out;
        public float load_data;
    }

    /// <summary>
    /// Standby is a single byte here, where the other device structs use a Standby_data record.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Syncdata_g
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Machine_Dname;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Scene_mode_name;
        public byte Standby;//当机台正常在线时若要待机此参数置true，反之置false
        public SynInput_g Input;
        /// <summary>
        /// Two output records sit inline, against three in Syncdata_Q12D.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public SynOutput_g[] Outs;
    }

    /// <summary>
    /// Unlike Syncdata_ch_114, mute, source, polarity, dzdy and fir_bypass are plain bytes and
    /// volumes and delays are plain floats. Routing is split across two routing_matrix fields.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Synch_ADK
    {
        public Worke_Place.gain_matching_data Ana_gain_matching;
        public Worke_Place.gain_matching_data Dante_gain_matching;
        public Worke_Place.gain_matching_data AES_gain_matching;
        public Worke_Place.routing_matrix matrix1;
        public Worke_Place.routing_matrix matrix2;
        public float vol_In;
        public float vol_out;
        public byte mute_out;
        public byte Source;
        public float delay_in;
        public float delay_out;
        public byte Inverted_data_out;
        public Worke_Place.RMS_Limiter_data RMS_Limiter_out;
        public Worke_Place.peak_Limiter_data peak_data_out;
        public Worke_Place.input_filter_data filter_in;
        public Worke_Place.out_filter_data filter_out;
        /// <summary>
        /// swFilter follows the output filter; no other record in this file has it.
        /// </summary>
        public Back_SW_Filter swFilter;
        public byte dzdy;
        public byte fir_bypass;
        public byte Noise_out;
        public float load_data;
    }

    /// <summary>
    /// Matches Synch_Flow_n except for the mute_in byte after AES_gain_matching. Every later field
    /// therefore sits one byte further on, so buffers of the two types are not interchangeable.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Synch_Active
    {
        public Worke_Place.gain_matching_data Ana_gain_matching;
        public Worke_Place.gain_matching_data Dante_gain_matching;
        public Worke_Place.gain_matching_data AES_gain_matching;
        public byte mute_in;
        public Worke_Place.matrix_ch_data routing_mixing;
        public float vol_out;
        public byte mute_out;
        public byte Source;
        public float delay_in;
        public float delay_out;
        public byte Inverted_data_out;
        public Worke_Place.RMS_Limiter_data RMS_Limiter_out;
        public Worke_Place.peak_Limiter_data peak_data_out;
        public Worke_Place.input_filter_data filter_in;
        /// <summary>
        /// Here filter_out is input_filter_data, as in Synch_Flow_n, whereas Syncdata_ch_114 uses
        /// out_filter_data for its output filter.
        /// </summary>
        public Worke_Place.input_filter_data filter_out;
        public byte dzdy;
        public byte fir_bypass;
        public float vol_In;
        public byte Noise_out;
        public float load_data;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] Source_name;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] speaker_name;
        public SynDEQ_Data deqData;
    }

    /// <summary>
    /// Same field order as Synch_GALVEMEX except filter_out, which is input_filter_data here and
    /// out_filter_data there. The two sizes differ unless those types have the same size.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Synch_DA1701
    {
        public float vol_In;
        public byte mute_In;
        public Worke_Place.matrix_ch_data routing_mixing;
        public Worke_Place.input_filter_data filter_out;
        public float vol_out;
        public byte mute_out;
        public float delay_out;
        public byte Inverted_data_out;
        public Worke_Place.RMS_Limiter_data RMS_Limiter_out;
        public byte Noise_out;
        /// <summary>
        /// AllotDZDY and AllotSEN take one byte each and AllotLoad and AllotPower four each. That
        /// makes 10 bytes before the two 16-byte names.
        /// </summary>
        public byte AllotDZDY;
        public byte AllotSEN;
        public float AllotLoad;
        public float AllotPower;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] Source_name;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] speaker_name;
    }

    /// <summary>
    /// Same shape as Synch_GALVEMEX after the leading gain float, but it has no routing field.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Synch_DD
    {
        public float gain;
        public float vol_In;
        public byte mute_In;
        /// <summary>
        /// filter_out is out_filter_data, as in Synch_GALVEMEX, not the input_filter_data used by
        /// Synch_DA1701.
        /// </summary>
        public Worke_Place.out_filter_data filter_out;
        public float vol_out;
        public byte mute_out;
        public float delay_out;
        public byte Inverted_data_out;
        public Worke_Place.RMS_Limiter_data RMS_Limiter_out;
        public byte Noise_out;
        public byte AllotDZDY;
        public byte AllotSEN;
        public float AllotLoad;
        public float AllotPower;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] Source_name;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] speaker_name;
    }

    /// <summary>
    /// Has only one volume float and no delay or routing. Mute and polarity are single bytes right
    /// after the filter.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Synch_FDBLC
    {
        public float vol;
        public Worke_Place.input_filter_data filter_out;
        public byte mute_out;
        public byte Inverted_data_out;
        public Worke_Place.RMS_Limiter_data RMS_Limiter;
        public Worke_Place.peak_Limiter_data peak_Limiter;
        public byte Noise_out;
        /// <summary>
        /// load_data ends the leading part; the two 16-byte names that follow add 32 bytes.
        /// </summary>
        public float load_data;

        //后面是不属于硬件输出数据，属于自定义扩展属性信息
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] Source_name;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] speaker_name;
    }

    /// <summary>
    /// The name comes first, then a one-byte analogIndex at offset 16. That places vol at 17, mute
    /// at 21, delay at 22 and eq from 26.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Synch_FlowIn_R
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] inName;
        public byte analogIndex;
        public float vol;
        public byte mute;
        public float delay;
        public Worke_Place.input_filter_data eq;
        public Worke_Place.matrix_ch_data routing_mixing;
    }

    /// <summary>
    /// Offsets: gain at 16, vol at 20, delay at 24, mute at 28, polarity at 29, and filter_LDC
    /// starting at 30.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Synch_FlowIn_s
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] Source_name;
        public float gain;
        public float vol;
        public float delay;
        public byte mute;
        public byte polarity;
        public Worke_Place.input_filter_data filter_LDC;
    }

    /// <summary>
    /// Same field types in the same order as Synch_FlowOut_s, up to and including the 16-byte
    /// speaker name; FlowOut_s then adds deqData.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Synch_FlowOut_R
    {
        public byte firBypass;
        public Worke_Place.input_filter_data filter_out;
        public float vol;
        public float delay;
        public byte polarity;
        public Worke_Place.RMS_Limiter_data RMS_Limiter_out;
        public Worke_Place.peak_Limiter_data Peak_Limiter_out;
        public byte mute;
        public float load_data;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] speakerName;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Synch_FlowOut_s
    { 
        public byte firBypass;
        public Worke_Place.input_filter_data filter_out;//必须是因为带系数梯度发送
        public float vol_out;
        public float delay_out;
        public byte Inverted_data_out;
        public Worke_Place.RMS_Limiter_data RMS_Limiter_out;
        public Worke_Place.peak_Limiter_data Peak_Limiter_out;
        public byte mute_out;
        public float load_data;

        //后面是不属于硬件输出数据，属于自定义扩展属性信息
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] Speaker_Name;
        /// <summary>
        /// deqData comes after the name, so changing SynDEQ_Data's size moves no earlier field.
        /// </summary>
        public SynDEQ_Data deqData;
    }

    /// <summary>
    /// The field order up to load_data matches Synch_Ixratra117 and Synch_Fentetro118, so the
    /// hardware parts share offsets; only the tails differ.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Synch_Flow_n
    {
        public Worke_Place.gain_matching_data Ana_gain_matching;
        public Worke_Place.gain_matching_data Dante_gain_matching;
        public Worke_Place.gain_matching_data AES_gain_matching;
        public Worke_Place.matrix_ch_data routing_mixing;
        public float vol_out;
        public byte mute_out;
        public byte Source;
        public float delay_in;
        public float delay_out;
        public byte Inverted_data_out;
        public Worke_Place.RMS_Limiter_data RMS_Limiter_out;
        public Worke_Place.peak_Limiter_data peak_data_out;
        public Worke_Place.input_filter_data filter_in;
        public Worke_Place.input_filter_data filter_out;
        public byte dzdy;
        public byte fir_bypass;
        public float vol_In;
        public byte Noise_out;
        public float load_data;

        //后面是不属于输出数据，属于自定义扩展属性信息
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] Source_name;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] speaker_name;
        public SynDEQ_Data deqData;
    }

    /// <summary>
    /// Has an input filter (input_filter_data) and an output filter (out_filter_data), but no
    /// gain-matching, routing or delay-in fields.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Synch_LT110C_A
    {
        public float vol_In;
        public byte mute_in;
        public Worke_Place.input_filter_data filter_in;
        public Worke_Place.out_filter_data filter_out;
        public float vol_out;
        public byte mute_out;
        public float delay_out;
        public byte Inverted_data_out;
        public Worke_Place.RMS_Limiter_data RMS_Limiter_out;
        public Worke_Place.peak_Limiter_data peak_data_out;
        public byte Noise_out;
        public float load_data;

        //后面是不属于硬件输出数据，属于自定义扩展属性信息
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] Source_name;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] speaker_name;
    }

    /// <summary>
    /// Same fields as Synch_Fentetro118 but ends at speaker_name without deqData, so it is shorter
    /// by exactly SynDEQ_Data's size.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Synch_Ixratra117
    {
        public Worke_Place.gain_matching_data Ana_gain_matching;
        public Worke_Place.gain_matching_data Dante_gain_matching;
        public Worke_Place.gain_matching_data AES_gain_matching;
        public Worke_Place.matrix_ch_data routing_mixing;
        public float vol_out;
        public byte mute_out;
        public byte Source;
        public float delay_in;
        public float delay_out;
        public byte Inverted_data_out;
        public Worke_Place.RMS_Limiter_data RMS_Limiter_out;
        public Worke_Place.peak_Limiter_data peak_data_out;
        public Worke_Place.input_filter_data filter_in;
        public Worke_Place.input_filter_data filter_out;
        public byte dzdy;
        public byte fir_bypass;
        public float vol_In;
        public byte Noise_out;
        public float load_data;

        //后面是不属于硬件输出数据，属于自定义扩展属性信息
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] Source_name;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] speaker_name;
    }

    /// <summary>
    /// Identical field for field to Synch_Flow_n, including the trailing deqData, so the two share
    /// one marshaled layout.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Synch_Fentetro118
    {
        public Worke_Place.gain_matching_data Ana_gain_matching;
        public Worke_Place.gain_matching_data Dante_gain_matching;
        public Worke_Place.gain_matching_data AES_gain_matching;
        public Worke_Place.matrix_ch_data routing_mixing;
        public float vol_out;
        public byte mute_out;
        public byte Source;
        public float delay_in;
        public float delay_out;
        public byte Inverted_data_out;
        public Worke_Place.RMS_Limiter_data RMS_Limiter_out;
        public Worke_Place.peak_Limiter_data peak_data_out;
        public Worke_Place.input_filter_data filter_in;
        public Worke_Place.input_filter_data filter_out;
        public byte dzdy;
        public byte fir_bypass;
        public float vol_In;
        public byte Noise_out;
        public float load_data;

        //后面是不属于硬件输出数据，属于自定义扩展属性信息
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] Source_name;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] speaker_name;
        public SynDEQ_Data deqData;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Synch_GALVEMEX
    {
        public float vol_In;
        public byte mute_In;
        public Worke_Place.matrix_ch_data routing_mixing;
        public Worke_Place.out_filter_data filter_out;
        public float vol_out;
        public byte mute_out;
        public float delay_out;
        public byte Inverted_data_out;
        public Worke_Place.RMS_Limiter_data RMS_Limiter_out;
        public byte Noise_out;
        public byte AllotDZDY;
        public byte AllotSEN;
        public float AllotLoad;
        public float AllotPower;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] Source_name;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] speaker_name;
    }

    /// <summary>
    /// Marshals to 14 bytes: powerT at 0, Vs at 4 and 8, and States at 12 and 13.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]//全路TD_V
    public struct T_V_information_1To1_2
    {
        public float powerT;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public float[] Vs;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public byte[] States;
    }

    /// <summary>
    /// Adds the two As floats to the layout above, for 22 bytes: powerT 0, Vs 4–11, As 12–19,
    /// States 20–21.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]//全路TDV
    public struct T_V_information_g
    {
        public float powerT;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public float[] Vs;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public float[] As;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public byte[] States;
    }
    
    /// <summary>
    /// Holds five 4-element float arrays (16 bytes each) and three 4-element byte arrays (4 each),
    /// 92 bytes in all. The 36 padding bytes bring the block to 128.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]//监控数据
    public struct monitor_datas
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public float[] vols_in;//起始是输出通道的输入音量
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] mutes_out;		//静音量
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public float[] delays_in;//起始是输出通道的输入延时
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public float[] delays_out;//起始是输出通道的输出延时
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] phase_out;        //极性
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] EQbypass_in;	//均衡
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public float[] GroupVol;//起始是输出通道的组音量信息
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public float[] RMS_MaxV;
        /// <summary>
        /// If any array above changes length, the total no longer comes to 128 unless this
        /// SizeConst changes to match.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 36)]
        public byte[] paddingData;
    }

}
