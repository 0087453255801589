/*
 * Declares the fixed byte layouts of the amplifier models' sync frames, heartbeats, settings and
 * speaker records. Every struct is Sequential with Pack = 1, so the fields follow one another with
 * no padding and their order is the byte order of the frame. The ByValArray attributes place each
 * array inline at its SizeConst length, and only the Marshal class honours them. Larger layouts
 * nest smaller ones: channel records inside the sync layouts, SynData_Fentetro118 inside
 * SynData_Whole119, Heart_Inf_Whole118 inside RTA_StruData, and FIR_DATA inside the speaker
 * records. Types from Struct_test are reached through the Worke_Place alias. There are no methods,
 * and every field's offset follows from the sizes of the fields before it.
 */
using System.Runtime.InteropServices;
using 上位机控制程序1.Variable;
using Worke_Place = Struct_test;

namespace 上位机控制程序1
{
    // Device data laid out like the structs of AMP_All_pls.cs: Pack = 1, fixed-size arrays. The
    // four-channel layouts share one head (names, standby, lock, bridge pairs, four channel
    // records, eight input and eight output link masks); names of sources and speakers are 16
    // bytes, device and scene names 32.

    #region 通道记录

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Back_SW_Filter
    {
        /// <summary>
        /// The struct is four bytes. Pack = 1 means a struct that contains it places it right after
        /// the previous field, with no alignment gap.
        /// </summary>
        public float filterHz;
    }

    /// <summary>
    /// Source priority of one input.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct StruPriority
    {
        /// <summary>
        /// StruPriority is four bytes, one per field in this order: First at offset 0, Second at 1,
        /// Backup at 2 and Threshold at 3. Four of them make the 16-byte SourcePrioritys arrays.
        /// </summary>
        public byte First;
        public byte Second;
        public byte Backup;
        /// <summary>
        /// Threshold is signed, so its byte reads as -128 to 127, unlike the three unsigned source
        /// bytes before it.
        /// </summary>
        public sbyte Threshold;
    }

    /// <summary>
    /// The four curve points of one DEQ band.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SynDEQ_Band
    {
        /// <summary>
        /// Each band is 16 bytes. When the enclosing struct is marshalled back to bytes, every band
        /// needs its own Points array of exactly four floats, or the Marshal call throws.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public float[] Points;
    }

    /// <summary>
    /// Four-band dynamic EQ of one output, 105 bytes (the DEQ block after a 117 speaker record).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SynDEQ_Data
    {
        /// <summary>
        /// Offsets inside this record are bypass 0, Frequencys 1-12, Attack_Times 13-20, Hold_Times
        /// 21-28, Release_Times 29-36, Knees 37-40 and BandPoints 41-104. The sum 1+12+8+8+8+4+64
        /// gives the 105 bytes.
        /// </summary>
        public byte bypass;
        /// <summary>
        /// The three crossover frequencies: low, mid and high.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public float[] Frequencys;
        /// <summary>
        /// Each time array has one short per band, two bytes each, so it takes 8 bytes. Frequencys
        /// has only three entries against four bands.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public short[] Attack_Times;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public short[] Hold_Times;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public short[] Release_Times;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] Knees;
        /// <summary>
        /// The four 16-byte SynDEQ_Band records are laid inline with band 0 first, 64 bytes in all.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public SynDEQ_Band[] BandPoints;
    }

    /// <summary>
    /// Single-band dynamic EQ.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SynDEQ_Data1701
    {
        /// <summary>
        /// The record is 18 bytes: bypass at 0, Knee at 1, then the four point floats at 2-17.
        /// Because Pack = 1 adds no padding, these floats are unaligned.
        /// </summary>
        public byte bypass;
        public byte Knee;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public float[] Points;
    }

    #endregion

    #region 同步数据

    /// <summary>
    /// 114 layout: the 115 layout without the scene name and with the 114 channel record.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Syncdata_44_114
    {
        /// <summary>
        /// The head shared by the four-channel layouts begins here. Machine_Dname fills offsets
        /// 0-31 and Standbys starts at 32.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Machine_Dname;
        /// <summary>
        /// Standbys, encoder_to_lock and the two Bridge_data entries are Struct_test records nested
        /// inline. Their marshalled sizes decide where Syncs begins.
        /// </summary>
        public Worke_Place.Standby_data Standbys;
        public Worke_Place.Rotary_encoder_to_lock encoder_to_lock;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public Worke_Place.Bridge_data[] bridges;
        /// <summary>
        /// The four channel records sit with channel 1 first. A different record type shifts every
        /// offset after this field, which is why each version declares its own whole layout.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public Syncdata_ch_114[] Syncs;
        /// <summary>
        /// Each mask array is eight ints, 32 bytes, so the pair takes 64 bytes. The ints are read
        /// in the host's byte order because Marshal copies the raw memory.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public int[] link_input;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public int[] link_output;
    }

    /// <summary>
    /// 115 layout: Struct_test.Syncdata_44_IAG followed by the 32-byte scene name.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Syncdata_44_115
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Machine_Dname;
        public Worke_Place.Standby_data Standbys;
        public Worke_Place.Rotary_encoder_to_lock encoder_to_lock;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public Worke_Place.Bridge_data[] bridges;
        /// <summary>
        /// Syncs uses the Struct_test record Syncdata_ch_IAG through the alias rather than a record
        /// declared in this namespace.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public Worke_Place.Syncdata_ch_IAG[] Syncs;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public int[] link_input;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public int[] link_output;
        /// <summary>
        /// Scene_mode_name is the last field, so the scene name fills the final 32 bytes of a 115
        /// frame.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Scene_mode_name;
    }

    /// <summary>
    /// 116 layout: the 115 layout with the 116 channel record.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Syncdata_44_116
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Machine_Dname;
        public Worke_Place.Standby_data Standbys;
        public Worke_Place.Rotary_encoder_to_lock encoder_to_lock;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public Worke_Place.Bridge_data[] bridges;
        /// <summary>
        /// Only the record type differs from the 115 layout. Any size change in Syncdata_ch_116
        /// moves link_input, link_output and Scene_mode_name.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public Syncdata_ch_116[] Syncs;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public int[] link_input;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public int[] link_output;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Scene_mode_name;
    }

    /// <summary>
    /// 117 layout, padded by 256 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SynData_Ixratra117
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Machine_Dname;
        public Worke_Place.Standby_data Standbys;
        public Worke_Place.Rotary_encoder_to_lock encoder_to_lock;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public Worke_Place.Bridge_data[] bridges;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public Synch_Ixratra117[] Syncs;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public int[] link_input;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public int[] link_output;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Scene_mode_name;
        /// <summary>
        /// After the scene name the 117 layout appends one byte per channel: Mutes_in, then
        /// AnalogMatrix, four bytes each.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] Mutes_in;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] AnalogMatrix;
        /// <summary>
        /// Padding_Data still has to be allocated with all 256 elements before the struct is
        /// marshalled back to bytes.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
        public byte[] Padding_Data;
    }

    /// <summary>
    /// 118 layout. The four bytes of Gains[0] also carry the Dante output source number of each
    /// channel.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SynData_Fentetro118
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Machine_Dname;
        public Worke_Place.Standby_data Standbys;
        public Worke_Place.Rotary_encoder_to_lock encoder_to_lock;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public Worke_Place.Bridge_data[] bridges;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public Synch_Fentetro118[] Syncs;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public int[] link_input;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public int[] link_output;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Scene_mode_name;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] Mutes_in;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] AnalogMatrix;
        /// <summary>
        /// Gains is four floats, 16 bytes. It follows the byte arrays directly, with no alignment.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public float[] Gains;
        /// <summary>
        /// The four 4-byte StruPriority entries close the 118 layout. SynData_Whole119 therefore
        /// finds its NoiseGates right after them.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public StruPriority[] SourcePrioritys;
    }

    /// <summary>
    /// 119 layout: the 118 data, then noise gates, standby settings and 451 bytes of padding.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SynData_Whole119
    {
        /// <summary>
        /// The whole 118 layout is nested first. A 119 frame therefore begins byte for byte like a
        /// 118 frame, and its additions start at the marshalled size of SynData_Fentetro118.
        /// </summary>
        public SynData_Fentetro118 SynData118;
        /// <summary>
        /// NoiseGates holds four signed bytes, one per channel.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public sbyte[] NoiseGates;
        /// <summary>
        /// The four standby bytes sit at offsets 4-7 counted from the start of NoiseGates:
        /// AutoStandby, AutoStandbyTime, the signed AutoStandbyGate, then TriggerStandby.
        /// </summary>
        public byte AutoStandby;
        public byte AutoStandbyTime;
        public sbyte AutoStandbyGate;
        public byte TriggerStandby;
        /// <summary>
        /// The 119 additions take 4 + 4 + 451 = 459 bytes after the 118 data.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 451)]
        public byte[] pending;
    }

    /// <summary>
    /// Flow "n": the 118 channel records with the input settings of the whole device.
    /// InputBypass holds one bit per input.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SynData_Flow_n
    {
        /// <summary>
        /// Flow n repeats the 118 fields inline instead of nesting SynData_Fentetro118. Its offsets
        /// match the 118 layout through SourcePrioritys only while both declarations are kept in
        /// step.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Machine_Dname;
        public Worke_Place.Standby_data Standbys;
        public Worke_Place.Rotary_encoder_to_lock encoder_to_lock;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public Worke_Place.Bridge_data[] bridges;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public Synch_Fentetro118[] Syncs;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public int[] link_input;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public int[] link_output;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Scene_mode_name;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] Mutes_in;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] AnalogMatrix;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public float[] Gains;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public StruPriority[] SourcePrioritys;
        /// <summary>
        /// The order from NoiseGates to AutoStandbyGate matches SynData_Whole119, but the fourth
        /// byte here is InputBypass, where 119 has TriggerStandby.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public sbyte[] NoiseGates;
        public byte AutoStandby;
        public byte AutoStandbyTime;
        public sbyte AutoStandbyGate;
        public byte InputBypass;
        /// <summary>
        /// Per-input polarity bytes and volume knob floats close the frame. No padding array
        /// follows them.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] InputPolarityS;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public float[] VolumeKnobvols;
    }

    /// <summary>
    /// This is a four-channel layout with the shared head and the scene name, followed by limiter
    /// and gain data and two auto-standby bytes at the very end.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SynData_GALVEMEX
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Machine_Dname;
        public Worke_Place.Standby_data Standbys;
        public Worke_Place.Rotary_encoder_to_lock encoder_to_lock;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public Worke_Place.Bridge_data[] bridges;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public Synch_GALVEMEX[] Syncs;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public int[] link_input;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public int[] link_output;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Scene_mode_name;
        /// <summary>
        /// Four peak limiter records follow the scene name, then GainSet with four floats, one per
        /// channel.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public Worke_Place.peak_Limiter_data[] peak_datas;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public float[] GainSet;
        public byte AutoStandby;
        public byte AutoStandbyTime;
    }

    /// <summary>
    /// This layout has no Machine_Dname, so Standbys sits at offset 0. Otherwise its field order
    /// equals SynData_GALVEMEX, with Synch_DA1701 records.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SynData_DA1701
    {
        public Worke_Place.Standby_data Standbys;
        public Worke_Place.Rotary_encoder_to_lock encoder_to_lock;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public Worke_Place.Bridge_data[] bridges;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public Synch_DA1701[] Syncs;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public int[] link_input;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public int[] link_output;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Scene_mode_name;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public Worke_Place.peak_Limiter_data[] peak_datas;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public float[] GainSet;
        public byte AutoStandby;
        public byte AutoStandbyTime;
    }

    /// <summary>
    /// Like SynData_DA1701 it starts at Standbys. After the peak limiters come source bytes, the
    /// analog and Dante matrices, their gains and the PriorityDD entries, and then the auto-standby
    /// bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SynData_DD
    {
        public Worke_Place.Standby_data Standbys;
        public Worke_Place.Rotary_encoder_to_lock encoder_to_lock;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public Worke_Place.Bridge_data[] bridges;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public Synch_DD[] Syncs;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public int[] link_input;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public int[] link_output;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Scene_mode_name;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public Worke_Place.peak_Limiter_data[] peak_datas;
        /// <summary>
        /// SourceType and SourceAutoType are four bytes each, and so are the two matrices that
        /// follow.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] SourceType;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] SourceAutoType;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] AnalogMatrix;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] DanteMatrix;
        /// <summary>
        /// Ana_gains and Dante_gains are four floats each, 16 bytes, analog first.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public float[] Ana_gains;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public float[] Dante_gains;
        /// <summary>
        /// PriorityDD is declared elsewhere. Its four entries are laid inline, so its marshalled
        /// size fixes the offset of AutoStandby.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public PriorityDD[] Prioritys;
        public byte AutoStandby;
        public byte AutoStandbyTime;
    }

    /// <summary>
    /// The layout is the shared head without a device name, four Synch_Active records, the masks
    /// and the scene name.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SynData_Active
    {
        public Worke_Place.Standby_data Standbys;
        public Worke_Place.Rotary_encoder_to_lock encoder_to_lock;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public Worke_Place.Bridge_data[] bridges;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public Synch_Active[] Syncs;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public int[] link_input;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public int[] link_output;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Scene_mode_name;
        /// <summary>
        /// mono_mode is the last byte of the frame.
        /// </summary>
        public byte mono_mode;
    }

    /// <summary>
    /// Two channels; the reverb settings belong to input 3.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SynData_LT110C_A
    {
        /// <summary>
        /// There are only two channel records and no bridge array, but the link masks still hold
        /// eight ints each.
        /// </summary>
        public Worke_Place.Standby_data Standbys;
        public Worke_Place.Rotary_encoder_to_lock encoder_to_lock;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public Synch_LT110C_A[] Syncs;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public int[] link_input;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public int[] link_output;
        /// <summary>
        /// The reverb block is 13 bytes: reverb_vol 4, reverb_mute 1, reverb_delay 4 and feedback
        /// 4. It sits between the masks and the scene name.
        /// </summary>
        public float reverb_vol;
        public byte reverb_mute;
        public float reverb_delay;
        public float feedback;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Scene_mode_name;
    }

    /// <summary>
    /// Four outputs with seven-band EQs; volume, mute and phase also for a fifth channel.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SynData_LND118
    {
        /// <summary>
        /// There is no encoder lock field, so bridges follow Standbys directly, then a single
        /// Source byte.
        /// </summary>
        public Worke_Place.Standby_data Standbys;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public Worke_Place.Bridge_data[] bridges;
        public byte Source;
        /// <summary>
        /// vols, mutes and Phases hold five entries, while delays and the per-output arrays below
        /// hold four. Index 4 exists only in the first three.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
        public float[] vols;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
        public byte[] mutes;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
        public byte[] Phases;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public float[] delays;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public Worke_Place.peak_Limiter_data[] peak_datas;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] Noises;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public float[] load_datas;
        /// <summary>
        /// There are four seven-band filter records, one per output, in output order.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public Worke_Place.filter_data_7[] Filters;
        /// <summary>
        /// Two 16-byte source names and four 16-byte speaker names, 96 bytes in all, come before
        /// the 32-byte scene name that ends the frame.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] Source1_name;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] Source2_name;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] speaker1_name;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] speaker2_name;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] speaker3_name;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] speaker4_name;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Scene_mode_name;
    }

    /// <summary>
    /// One input, three outputs.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SynData_AT1800D
    {
        /// <summary>
        /// The input block comes first: Standbys, volIn, muteIn and the input filter. Every output
        /// array after it has three entries in output order.
        /// </summary>
        public Worke_Place.Standby_data Standbys;
        public float volIn;
        public byte muteIn;
        public Worke_Place.input_filter_data filter_in;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public float[] vols_Out;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public byte[] mutes_Out;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public byte[] Phases;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public float[] delays;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public byte[] Noises;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public float[] load_datas;
        /// <summary>
        /// Each output has both an RMS and a peak limiter record, with the RMS array first.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public Worke_Place.RMS_Limiter_data[] RMS_datas;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public Worke_Place.peak_Limiter_data[] peak_datas;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public Worke_Place.out_filter_data[] Filters;
        /// <summary>
        /// One 16-byte source name and three 16-byte speaker names precede the scene name.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] Source_name;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] speaker1_name;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] speaker2_name;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] speaker3_name;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Scene_mode_name;
    }

    /// <summary>
    /// One input, two outputs.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SynData_DP_1
    {
        /// <summary>
        /// The head offsets are Standby 0, DisplayLock 1, firstStandby 2, AutoStandby 3,
        /// AutoStandbyTime 4, gain_set 5, vol_in 9, mute_in 13, delay_in 14, fir_bypass 18 and
        /// filter_in 19. The floats sit at odd offsets because Pack = 1 adds no padding.
        /// </summary>
        public byte Standby;
        public byte DisplayLock;
        public byte firstStandby;
        public byte AutoStandby;
        public byte AutoStandbyTime;
        public float gain_set;
        public float vol_in;
        public byte mute_in;
        public float delay_in;
        public byte fir_bypass;
        public Worke_Place.input_filter_data filter_in;
        /// <summary>
        /// From here on every array has two entries, output 1 first, and must hold exactly two when
        /// marshalled.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public float[] vol_Trims;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public float[] delay_outs;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public byte[] mutes_out;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public byte[] Inverted_data_out;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public float[] limiterLoads;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public Worke_Place.RMS_Limiter_data[] RMSLimiters;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public Worke_Place.peak_Limiter_data[] peakLimiters;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public Worke_Place.out_filter_data[] filter_outs;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] Source_name;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] Speaker_name1;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] Speaker_name2;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Scene_mode_name;
    }

    /// <summary>
    /// Two outputs behind one main input with a five-band EQ.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SynData_FDBLC
    {
        /// <summary>
        /// The offsets are Standby 0, Rotary_lock 1, AutoStandby 2, AutoStandbyTime 3, gain 4,
        /// vol_Main 8, delay_main 12, DelaySwitch 16 and filter_input 17.
        /// </summary>
        public byte Standby;
        public byte Rotary_lock;
        public byte AutoStandby;
        public byte AutoStandbyTime;
        public float gain;
        public float vol_Main;
        public float delay_main;
        public byte DelaySwitch;
        public Worke_Place.filter_data_5 filter_input;
        /// <summary>
        /// Two Synch_FDBLC output records come first, then two trim floats in the same output
        /// order.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public Synch_FDBLC[] Syncs;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public float[] vol_Trims;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Scene_mode_name;
    }

    /// <summary>
    /// Flow "s": one input, two outputs.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SynData_Flow_s
    {
        /// <summary>
        /// Standbys and encoder_to_lock are single bytes here, not the Struct_test records of the
        /// four-channel layouts. The five head bytes fill offsets 0-4, so Synch_in starts at 5.
        /// </summary>
        public byte Standbys;
        public byte encoder_to_lock;
        public byte AutoStandby;
        public byte AutoStandbyTime;
        public sbyte AutoStandbyGate;
        public Synch_FlowIn_s Synch_in;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public Synch_FlowOut_s[] Synch_outs;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Scene_mode_name;
    }

    /// <summary>
    /// Flow "R": four inputs and four outputs in separate records; bridge and stereo modes per
    /// channel pair.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SynData_Flow_R4
    {
        /// <summary>
        /// The head offsets are StandbyNum 0, Rotary_lock 1, BridgeModes 2-3 and SteroModes 4-5.
        /// The mode arrays hold one entry per channel pair.
        /// </summary>
        public byte StandbyNum;
        public byte Rotary_lock;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public byte[] BridgeModes;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public byte[] SteroModes;
        /// <summary>
        /// Inputs and outputs are separate arrays of four, inputs first. Synch_outs therefore
        /// begins at 6 plus four times the size of Synch_FlowIn_R.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public Synch_FlowIn_R[] Synch_ins;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public Synch_FlowOut_R[] Synch_outs;
        /// <summary>
        /// The per-channel KnobVols floats come first, then the DzDyModes and MuteAutoS bytes, all
        /// after the records.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public float[] KnobVols;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] DzDyModes;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] MuteAutoS;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Scene_mode_name;
    }

    /// <summary>
    /// Three five-band EQ records sit back to back, with no volume or mute fields.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SynInput_Q12D
    {
        public Worke_Place.filter_data_5 EQ5_xianlu;
        public Worke_Place.filter_data_5 EQ5_huatong1;
        public Worke_Place.filter_data_5 EQ5_huatong2;
    }

    /// <summary>
    /// The output record offsets are vol_out 0, mute_out 4, delay_out 5, Inverted_data_out 9 and
    /// the EQ from 10, then the peak limiter and the maxV float last.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SynOutput_Q12D
    {
        public float vol_out;
        public byte mute_out;
        public float delay_out;
        public byte Inverted_data_out;
        public Worke_Place.filter_data_5 EQ5_out;
        public Worke_Place.peak_Limiter_data peak_data_out;
        public float maxV;
    }

    /// <summary>
    /// Three inputs and the reverb.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SynInput_Q12F
    {
        /// <summary>
        /// vols has four floats while mutes has three; each array is sized on its own.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public float[] vols;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public byte[] mutes;
        /// <summary>
        /// With vols at 0-15 and mutes at 16-18, usbSignalType is at 19. Then come reverb_vol 20,
        /// reverb_mute 24, reverb_delay 25 and feedback 29, for 33 bytes in all.
        /// </summary>
        public byte usbSignalType;
        public float reverb_vol;
        public byte reverb_mute;
        public float reverb_delay;
        public float feedback;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SynOutput_Q12F
    {
        /// <summary>
        /// Every array holds two entries, output 1 first. Two source names and two speaker names of
        /// 16 bytes each end the record.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public float[] vol_outs;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public byte[] mute_outs;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public byte[] polaritys;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public float[] delay_outs;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public byte[] Noises;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public float[] load_datas;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public Worke_Place.RMS_Limiter_data[] RMS_datas;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public Worke_Place.peak_Limiter_data[] peak_datas;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] Source1_name;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] Source2_name;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] speaker1_name;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] speaker2_name;
    }

    // The layouts below are only handed whole to the receive handlers of their models (or sized
    // for a length check); no code here reads a field of them, so they declare none.

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SynInput_g
    {
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SynOutput_g
    {
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SynData_ADK
    {
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SynData_DK
    {
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Syncdata_M_One
    {
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Syncdata_1To1_2
    {
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Heart_Inf_1To1_2
    {
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Heart_Inf_M_One
    {
    }

    /// <summary>
    /// The struct is 26 bytes: Local_mac_address at 0-5, Identifier at 6-21 and RunTime at 22.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    /// <summary>
    /// 序列号应答 (disp_to_data_serial_number): 设备 MAC, 识别码和运行时间 (秒)
    /// </summary>
    public struct Remote_server_struct
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
        public byte[] Local_mac_address;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] Identifier;
        /// <summary>
        /// RunTime is a signed four-byte int, read in the host's byte order.
        /// </summary>
        public int RunTime;
    }

    #endregion

    #region 心跳数据

    /// <summary>
    /// 72-byte heartbeat: four channel temperatures and the power temperature last, voltage,
    /// current and state per output, then the input signal levels (the 56-byte form lacks them).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Heart_Inf_Whole117
    {
        /// <summary>
        /// The offsets are Ts 0-19, Vs 20-35, As 36-51, States 52-55 and Vs_In 56-71. Ts[4] is the
        /// power temperature.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
        public float[] Ts;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public float[] Vs;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public float[] As;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] States;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public float[] Vs_In;
    }

    /// <summary>
    /// 76 bytes: the 72-byte heartbeat and the input signal states.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Heart_Inf_Active
    {
        /// <summary>
        /// The first 72 bytes match Heart_Inf_Whole117, so one set of offsets reads either frame up
        /// to Vs_In. States_In fills 72-75.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
        public float[] Ts;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public float[] Vs;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public float[] As;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] States;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public float[] Vs_In;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] States_In;
    }

    /// <summary>
    /// 92 bytes: the 72-byte heartbeat, the limiter levels and the input signal states last (an
    /// 88-byte frame without them is padded with 0xFF).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Heart_Inf_Whole118
    {
        /// <summary>
        /// limiters occupies 72-87 and InStates 88-91. The InStates bytes are the part an 88-byte
        /// frame lacks.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
        public float[] Ts;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public float[] Vs;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public float[] As;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] States;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public float[] Vs_In;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public float[] limiters;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] InStates;
    }

    /// <summary>
    /// The 118 heartbeat and the fan level.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Heart_Inf_118Plus
    {
        /// <summary>
        /// The first 92 bytes are identical to Heart_Inf_Whole118. FanV adds a float at 92-95, for
        /// 96 bytes in all.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
        public float[] Ts;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public float[] Vs;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public float[] As;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] States;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public float[] Vs_In;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public float[] limiters;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] InStates;
        public float FanV;
    }

    /// <summary>
    /// Real-time analyser levels with the heartbeat of the same moment.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct RTA_StruData
    {
        /// <summary>
        /// Thirty-one analyser floats take 124 bytes, and the 92-byte Heart_Inf_Whole118 starts at
        /// offset 124, for 216 bytes in all.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 31)]
        public float[] rta_data;
        public Heart_Inf_Whole118 heartInfo;
    }

    #endregion

    #region 设置数据

    /// <summary>
    /// Power allotment of the four outputs.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Power_Allot
    {
        /// <summary>
        /// The struct is 40 bytes. DZDY_Mode 0-3 and SEN 4-7 hold one byte per output, and Load
        /// 8-23 and Voltage 24-39 hold one float per output.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] DZDY_Mode;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] SEN;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public float[] Load;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public float[] Voltage;
    }

    /// <summary>
    /// RMS and peak limiter of one output.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct StruLimiter_R_P
    {
        /// <summary>
        /// The struct is 23 bytes. The RMS block fills 0-9 (threshold float, attack and release
        /// shorts, bypass and auto bytes), the peak block fills 10-18, and LimterLoad is the float
        /// at 19.
        /// </summary>
        public float RMS_Threshold;
        /// <summary>
        /// Attack, release and keep times are 16-bit signed, so they range from -32768 to 32767.
        /// </summary>
        public short RMS_Attack;
        public short RMS_Release;
        public byte RMS_Bypass;
        public byte RMS_Auto;
        public float peak_Threshold;
        public short peak_Keep;
        public short peak_Release;
        public byte peak_Bypass;
        public float LimterLoad;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct NetworkConfig_stru
    {
        /// <summary>
        /// The struct is 19 bytes: MACaddress 0-5, IPmode 6, IPaddress 7-10, Netmask 11-14 and
        /// Gateway 15-18. Each address is stored as separate bytes.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
        public byte[] MACaddress;
        public byte IPmode;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] IPaddress;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] Netmask;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] Gateway;
    }

    /// <summary>
    /// Dante master and slave addresses; Slave_State 0 means no slave.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DanteNetworkConfig_stru
    {
        /// <summary>
        /// The struct is 9 bytes: Master_IP 0-3, Slave_State 4 and Slave_IP 5-8. Slave_IP is
        /// present whatever Slave_State holds, so it still needs four allocated bytes.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] Master_IP;
        public byte Slave_State;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] Slave_IP;
    }

    /// <summary>
    /// Lock data of one user: a 6-character password, run count and run time.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct StruUserPWD
    {
        /// <summary>
        /// The struct is 15 bytes: UserID 0, PWD 1-6, RunCount 7-10 and RunTime 11-14. A
        /// six-character password fills PWD completely.
        /// </summary>
        public byte UserID;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
        public byte[] PWD;
        public int RunCount;
        public int RunTime;
    }

    /// <summary>
    /// 512 FIR coefficients and a 32-byte name, 2080 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct FIR_DATA
    {
        /// <summary>
        /// fir_data covers offsets 0-2047 (512 × 4) and fir_name 2048-2079.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
        public float[] fir_data;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] fir_name;
    }

    /// <summary>
    /// The FIR of the speaker EQ and the EQ point it was made from.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Stru_LDC_Data
    {
        /// <summary>
        /// The struct is 2061 bytes. The 2048-byte coefficient block comes first, EQ_Type is a
        /// signed byte at 2048, and EQ_Hz, EQ_Gain and EQ_Q are floats at 2049, 2053 and 2057.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
        public float[] fir_data;
        public sbyte EQ_Type;
        public float EQ_Hz;
        public float EQ_Gain;
        public float EQ_Q;
    }

    /// <summary>
    /// Names of presets 1-40.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Save_Recall_NameS_40
    {
        /// <summary>
        /// Forty Save_Recall_Name records sit inline, so the total is forty times that record's
        /// size. Index 0 holds preset 1.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 40)]
        public Worke_Place.Save_Recall_Name[] Names;
    }

    /// <summary>
    /// One speaker preset record, 97 bytes: flag, name, speaker name and note.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SpeakerPreNameStru1
    {
        /// <summary>
        /// The offsets are flag 0, name 1-16, speakerName 17-32 and note 33-96.
        /// </summary>
        public byte flag;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] name;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] speakerName;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
        public byte[] note;
    }

    /// <summary>
    /// The struct is 96 bytes: three 32-byte names back to back at 0, 32 and 64.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Stru_Spaeaker3Name
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Name1;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Name2;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Name3;
    }

    #endregion

    #region 音箱数据

    /// <summary>
    /// Speaker record of version 116: the 115 record with its 32-byte name widened to 64 bytes
    /// and the load threshold appended.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SpeakerData_116
    {
        /// <summary>
        /// Machine_Dname takes 64 bytes, so fir512_data spans 64-2143 and the wrapped fields start
        /// at 2144.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
        public byte[] Machine_Dname;
        public FIR_DATA fir512_data;
        public Worke_Place.FIR_Bypass fir_bypass;
        public Worke_Place.out_filter_data filter_out;
        public Worke_Place.vol_data vol_out;
        public Worke_Place.delay_data delay_out;
        public Worke_Place.Inverted_data Inverted_data_out;
        public Worke_Place.mute_data mute_out;
        public Worke_Place.RMS_Limiter_data RMS_Limiter_out;
        public Worke_Place.peak_Limiter_data peak_data_out;
        /// <summary>
        /// load_data closes this record. In SpeakerData_117 the same float is followed by the
        /// 16-byte SpeakerName.
        /// </summary>
        public float load_data;
    }

    /// <summary>
    /// Speaker record of version 117: ten-band EQ and the way name.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SpeakerData_117
    {
        /// <summary>
        /// The record starts like SpeakerData_116, with the 64-byte name and the 2080-byte FIR.
        /// fir_bypass is therefore the single byte at 2144, and filter_out starts at 2145.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
        public byte[] Machine_Dname;
        public FIR_DATA fir512_data;
        /// <summary>
        /// From fir_bypass to mute_out the fields are plain bytes and floats, where SpeakerData_116
        /// uses Struct_test wrapper types. filter_out is an input_filter_data record, not
        /// out_filter_data.
        /// </summary>
        public byte fir_bypass;
        public Worke_Place.input_filter_data filter_out;
        public float vol_out;
        public float delay_out;
        public byte Inverted_data_out;
        public byte mute_out;
        public Worke_Place.RMS_Limiter_data RMS_Limiter_out;
        public Worke_Place.peak_Limiter_data peak_data_out;
        public float load_data;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] SpeakerName;
    }

    #endregion
}
