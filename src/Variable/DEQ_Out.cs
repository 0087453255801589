/*
 * Builds and sends the rear-board DEQ settings of one output channel. The constructor creates four
 * bands and gives each one the private BandChanged method, so a change to any band property ends
 * in sendDEQData, just as a change to LowHz, MidHz, HighHz or ByPass does. That method sends
 * nothing while YN is false. Otherwise it packs the whole block through getDEQBytes and sends it
 * in one write addressed to TDNums, so every single change resends all four bands.
 */
using System.Windows;
using System.Windows.Data;

namespace 上位机控制程序1.Variable
{
    /// <summary>
    /// The rear-board DEQ of one output channel: three crossover frequencies, bypass and four
    /// bands. While YN is true, a change not pushed in through a binding sends the whole DEQ block.
    /// </summary>
    public class DEQ_Out : DependencyObject
    {
        public DEQ_OutBand DEQ_Band1;
        public DEQ_OutBand DEQ_Band2;
        public DEQ_OutBand DEQ_Band3;
        public DEQ_OutBand DEQ_Band4;

        public DEQ_Out(int td)
        {
            // The cast keeps only the low eight bits, so a td of 256 gives channel 0 and 258 gives
            // 2.
            TDNums = (byte)td;
            // The bands are created after TDNums is set, and their default values raise no change
            // callbacks, so construction sends nothing.
            DEQ_Band1 = new DEQ_OutBand(BandChanged);
            DEQ_Band2 = new DEQ_OutBand(BandChanged);
            DEQ_Band3 = new DEQ_OutBand(BandChanged);
            DEQ_Band4 = new DEQ_OutBand(BandChanged);
        }

        public static readonly DependencyProperty YNProperty = DependencyProperty.Register(
"YN", typeof(bool), typeof(DEQ_Out), new PropertyMetadata(true));
        public bool YN
        {
            get { return (bool)GetValue(YNProperty); }
            set { SetValue(YNProperty, value); }
        }
        public static readonly DependencyProperty TDNumsProperty = DependencyProperty.Register(
"TDNums", typeof(byte), typeof(DEQ_Out), new PropertyMetadata((byte)0));
        public byte TDNums
        {
            get { return (byte)GetValue(TDNumsProperty); }
            set { SetValue(TDNumsProperty, value); }
        }
        public static readonly DependencyProperty LowHzProperty = DependencyProperty.Register(
"LowHz", typeof(double), typeof(DEQ_Out), new PropertyMetadata(112.5, DEQPropertyChanged));
        public double LowHz
        {
            get { return (double)GetValue(LowHzProperty); }
            set { SetValue(LowHzProperty, value); }
        }
        public static readonly DependencyProperty MidHzProperty = DependencyProperty.Register(
"MidHz", typeof(double), typeof(DEQ_Out), new PropertyMetadata(1000.0, DEQPropertyChanged));
        public double MidHz
        {
            get { return (double)GetValue(MidHzProperty); }
            set { SetValue(MidHzProperty, value); }
        }
        public static readonly DependencyProperty HighHzProperty = DependencyProperty.Register(
"HighHz", typeof(double), typeof(DEQ_Out), new PropertyMetadata(10000.0, DEQPropertyChanged));
        public double HighHz
        {
            get { return (double)GetValue(HighHzProperty); }
            set { SetValue(HighHzProperty, value); }
        }
        public static readonly DependencyProperty ByPassProperty = DependencyProperty.Register(
"ByPass", typeof(bool), typeof(DEQ_Out), new PropertyMetadata(false, DEQPropertyChanged));
        public bool ByPass
        {
            get { return (bool)GetValue(ByPassProperty); }
            set { SetValue(ByPassProperty, value); }
        }

        private static void DEQPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // This tests whether the property carries a binding, not where the new value came
            // from, so once a property is bound, even a direct assignment to it sends nothing.
            if (BindingOperations.IsDataBound(obj, e.Property))
            {
                return;
            }
            ((DEQ_Out)obj).sendDEQData();
        }

        private void BandChanged(DEQ_OutBand band)
        {
            sendDEQData();
        }

        public void sendDEQData()
        {
            // Clearing YN before writing many values and setting it again afterwards avoids one
            // send per value; setting YN back to true sends nothing by itself, since YN has no
            // callback.
            if (!YN)
            {
                return;
            }
            // The same flag as the reset request of DEQPage.
            上位机控制程序1.Udp.UDP.SendStruct(Struct_test.Gongneng.DEQParame, Struct_test.Responsed.Write, TDNums,
                Struct_test.in_out_flag.In, 0, getDEQBytes());
        }

        /// <summary>
        /// The 105-byte DEQ block (SynDEQ_Data) of this channel, in the form the device reports it.
        /// </summary>
        public byte[] getDEQBytes()
        {
            // Band i of the block is DEQ_Band(i+1), so the order of this array fixes the order of
            // the bands in the packed bytes.
            DEQ_OutBand[] bands = { DEQ_Band1, DEQ_Band2, DEQ_Band3, DEQ_Band4 };
            SynDEQ_Data data = new SynDEQ_Data();
            // The flag is inverted: ByPass true packs 0, and false packs 1.
            data.bypass = (byte)(ByPass ? 0 : 1);
            data.Frequencys = new float[] { (float)LowHz, (float)MidHz, (float)HighHz };
            data.Attack_Times = new short[4];
            data.Hold_Times = new short[4];
            data.Release_Times = new short[4];
            data.Knees = new byte[4];
            data.BandPoints = new SynDEQ_Band[4];
            for (int i = 0; i < 4; i++)
            {
                // These casts drop fractions toward zero, so an attack time of 12.7 packs as 12
                // and a knee of 3.9 packs as 3.
                data.Attack_Times[i] = (short)bands[i].AttackTime;
                data.Hold_Times[i] = (short)bands[i].HoldTime;
                data.Release_Times[i] = (short)bands[i].ReleaseTime;
                data.Knees[i] = (byte)bands[i].Knee;
                data.BandPoints[i].Points = new float[] { (float)bands[i].P1Value, (float)bands[i].P2Value, (float)bands[i].P3Value, (float)bands[i].P4Value };
            }
            return 上位机控制程序1.Udp.UDP_tool.StructToBytes(data);
        }
    }
}
