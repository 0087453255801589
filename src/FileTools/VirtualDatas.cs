using Struct_test;
using 上位机控制程序1.Udp;

namespace 上位机控制程序1.FileTools
{
    /// <summary>
    /// Default data images: the data of a new virtual device, and the fields that an older file
    /// lacks when it is raised to a newer layout.
    /// </summary>
    public static class VirtualDatas
    {
        // Declared before the images, which are built from it when the class is first used.
        static readonly float[] EQ_Hz = { 20, 50, 100, 200, 500, 1000, 2000, 5000, 10000, 20000 };

        /// <summary>
        /// Ten-band EQ: HP and LP bypassed at 20 Hz and 20 kHz, eight flat peaking bands.
        /// </summary>
        public static byte[] VirtualEQ10 = UDP_tool.StructToBytes(getEQ10());

        /// <summary>
        /// Whole device of flow "n".
        /// </summary>
        public static byte[] VirtualSyncData_n = UDP_tool.StructToBytes(getSynData_n());

        public static filter_data getFilter(sbyte type, float hz, float boost, float q)
        {
            filter_data f = new filter_data();
            f.f_Type.type_datas = type;
            f.f_freq.freq_datas = hz;
            f.f_boost.boost_datas = boost;
            f.f_Q.Q_datas = q;
            return f;
        }

        public static input_filter_data getEQ10()
        {
            input_filter_data eq = new input_filter_data();
            eq.f_CH_bypass.bypass_datas = 0;
            eq.input = new filter_data[10];
            for (int i = 0; i < 10; i++)
            {
                // A negative type is a bypassed band (type -t-1), so -1 is type 0 bypassed.
                sbyte type = (sbyte)((i == 0 || i == 9) ? -1 : 0);
                eq.input[i] = getFilter(type, EQ_Hz[i], 0, 1.41f);
            }
            return eq;
        }

        /// <summary>
        /// Four-band dynamic EQ, bypassed.
        /// </summary>
        public static SynDEQ_Data getSynDEQ()
        {
            SynDEQ_Data deq = new SynDEQ_Data();
            deq.bypass = 1;
            deq.Frequencys = new float[] { 250, 2000, 8000 };
            deq.Attack_Times = new short[] { 10, 10, 10, 10 };
            deq.Hold_Times = new short[] { 10, 10, 10, 10 };
            deq.Release_Times = new short[] { 100, 100, 100, 100 };
            deq.Knees = new byte[4];
            deq.BandPoints = new SynDEQ_Band[4];
            for (int i = 0; i < 4; i++)
            {
                deq.BandPoints[i].Points = new float[4];
            }
            return deq;
        }

        /// <summary>
        /// One channel record: input ch routed to it, 0 dB, no delay, limiters at the channel
        /// maxima of Channels_out, 8 Ω load.
        /// </summary>
        public static Synch_Fentetro118 getSynch(int ch)
        {
            Synch_Fentetro118 s = new Synch_Fentetro118();
            s.routing_mixing.matrixs = new routing_matrix[4];
            for (int i = 0; i < 4; i++)
            {
                s.routing_mixing.matrixs[i].mute_matrix.mute = (byte)(i == ch ? 0 : 1);
            }
            s.mute_out = 1;
            s.Source = 0;
            s.RMS_Limiter_out.f_RMS_Limiter_Threshold.RMS_Limiter_Thresholds = 50.1f;
            s.RMS_Limiter_out.f_RMS_Limiter_Attack.RMS_Limiter_Attacks = 10;
            s.RMS_Limiter_out.f_RMS_Limiter_Release.RMS_Limiter_Releases = 500;
            s.RMS_Limiter_out.f_RMS_Limiter_Auto.RMS_Limiter_auto = 1;
            s.RMS_Limiter_out.RMS_Limiter_max = 50.1f;
            s.peak_data_out.f_peak_Limiter_Threshold.peak_Limiter_Thresholds = 70.8f;
            s.peak_data_out.f_peak_Limiter_hold.peak_Limiter_holds = 10;
            s.peak_data_out.f_peak_Limiter_Decay.peak_Limiter_Decays = 100;
            s.peak_data_out.peak_Limiter_max = 70.8f;
            s.filter_in = getEQ10();
            s.filter_out = getEQ10();
            s.fir_bypass = 1;
            s.Noise_out = 1;
            s.load_data = 8;
            s.Source_name = new byte[16];
            s.speaker_name = new byte[16];
            s.deqData = getSynDEQ();
            return s;
        }

        /// <summary>
        /// Whole device of the 118 layout (flow "B").
        /// </summary>
        public static SynData_Fentetro118 getSynData118()
        {
            SynData_Fentetro118 syn = new SynData_Fentetro118();
            syn.Machine_Dname = new byte[32];
            syn.bridges = new Bridge_data[2];
            syn.Syncs = new Synch_Fentetro118[4];
            for (int i = 0; i < 4; i++)
            {
                syn.Syncs[i] = getSynch(i);
            }
            syn.link_input = new int[8];
            syn.link_output = new int[8];
            syn.Scene_mode_name = new byte[32];
            syn.Mutes_in = new byte[] { 1, 1, 1, 1 };
            syn.AnalogMatrix = new byte[] { 0, 1, 2, 3 };
            syn.Gains = new float[4];
            syn.SourcePrioritys = new StruPriority[4];
            return syn;
        }

        /// <summary>
        /// Whole device of the 119 layout: the 118 data with noise gates at -70 dB.
        /// </summary>
        public static SynData_Whole119 getSynData119()
        {
            SynData_Whole119 syn = new SynData_Whole119();
            syn.SynData118 = getSynData118();
            syn.NoiseGates = new sbyte[] { -70, -70, -70, -70 };
            syn.AutoStandbyGate = -80;
            syn.pending = new byte[451];
            return syn;
        }

        public static SynData_Flow_n getSynData_n()
        {
            SynData_Fentetro118 syn118 = getSynData118();
            SynData_Flow_n syn = new SynData_Flow_n();
            syn.Machine_Dname = syn118.Machine_Dname;
            syn.bridges = syn118.bridges;
            syn.Syncs = syn118.Syncs;
            syn.link_input = syn118.link_input;
            syn.link_output = syn118.link_output;
            syn.Scene_mode_name = syn118.Scene_mode_name;
            syn.Mutes_in = syn118.Mutes_in;
            syn.AnalogMatrix = syn118.AnalogMatrix;
            syn.Gains = syn118.Gains;
            syn.SourcePrioritys = syn118.SourcePrioritys;
            syn.NoiseGates = new sbyte[] { -70, -70, -70, -70 };
            syn.AutoStandbyGate = -80;
            syn.InputPolarityS = new byte[4];
            syn.VolumeKnobvols = new float[4];
            return syn;
        }
    }
}
