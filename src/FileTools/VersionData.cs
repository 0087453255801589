/*
 * Converts stored sync-area and speaker byte images from one layout version to another, upward and
 * in places downward. Each method works out the layout of a byte array by comparing its length
 * with Marshal.SizeOf of candidate structs. It decodes the array with UDP_tool.BytesToStuct,
 * copies the fields one by one into the target struct, and encodes the result again with
 * UDP_tool.StructToBytes. B_Device_Compatible splits a buffer into a leading sync block and the
 * rest, converts the block according to the device's V_devcie code, and joins the two again.
 * Speaker conversions keep a 254-byte header and rewrite each fixed-size record after it. Inputs
 * that can't be identified usually give null, though some methods hand the input back unchanged.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using 上位机控制程序1.Mypages;
using 上位机控制程序1.Udp;
using 上位机控制程序1.Variable;
using 上位机控制程序1.Virtuals;
namespace 上位机控制程序1.FileTools
{
    /// <summary>
    /// 将文件数据版本升级
    /// </summary>
    internal class VersionData
    {
        internal static void Q12D_old2new()
        {
            // Reads the first byte image through Clipboard.Opendata_Stream. A length equal to the
            // Syncdata_400_100 struct size is the only check of its layout, and any other length
            // ends the method with nothing saved.
            byte[] bs4_4 = Clipboard.Opendata_Stream("(*.sd)|*.sd|(*.txt)|*.txt");
            if (Marshal.SizeOf(typeof(Struct_test.Syncdata_400_100)) == bs4_4.Length)
            {
                var download = ((Struct_test.Syncdata_400_100)UDP_tool.BytesToStuct(bs4_4, typeof(Struct_test.Syncdata_400_100)));
                // The second image is read only after the first has passed its size check. It
                // supplies the Syncdata_Q12D struct that receives the copied values, so all of its
                // other fields are kept.
                byte[] bsQ12D = Clipboard.Opendata_Stream("(*.sd)|*.sd|(*.txt)|*.txt");
                if (Marshal.SizeOf(typeof(Syncdata_Q12D)) == bsQ12D.Length)
                {
                    var Q12D = ((Syncdata_Q12D)UDP_tool.BytesToStuct(bsQ12D, typeof(Syncdata_Q12D)));
                    Q12D.Input.EQ5_xianlu = download.Input.EQ5_xianlu;
                    Q12D.Input.EQ5_huatong1 = download.Input.EQ5_huatong1;
                    Q12D.Input.EQ5_huatong2 = download.Input.EQ5_huatong2;
                    // Only output indexes 0 to 2 are copied from the first image. Any other
                    // outputs in the Q12D image keep the values read from its file.
                    for (int i = 0; i < 3; i++)
                    {
                        Q12D.Outs[i].EQ5_out = download.Outs[i].EQ5_out;
                        Q12D.Outs[i].vol_out = download.Outs[i].vol_out;
                        Q12D.Outs[i].Inverted_data_out = download.Outs[i].Inverted_data_out;
                        Q12D.Outs[i].delay_out = download.Outs[i].delay_out;
                        Q12D.Outs[i].maxV = download.Outs[i].maxV;
                        Q12D.Outs[i].peak_data_out = download.Outs[i].peak_data_out;
                        Q12D.Outs[i].mute_out = download.Outs[i].mute_out;
                    }
                    // The patched struct is encoded again and passed to Clipboard.Savedata_Stream
                    // with the .sd filter. The first file is only read and never written.
                    bsQ12D = UDP_tool.StructToBytes(Q12D);
                    Clipboard.Savedata_Stream(bsQ12D, "sd", "(*.sd)|*.sd");
                }
            }
        }

        /// <summary>
        /// 将B接口的数据进行兼容
        /// </summary>
        /// <param name="BDevi"></param>
        /// <param name="len"></param>
        /// <param name="size"></param>
        /// <param name="bs"></param>
        /// <returns></returns>
        public static Byte[] B_Device_Compatible(Device_Info BDevi, int len, out int size, Byte[] bs)
        {
            // size stays -1 on every null return. On success it holds the byte length of the
            // converted leading block, so the caller can split the returned buffer into block and
            // remainder again.
            size = -1;
            // Only devices whose FlowNum is "B" are handled. Any other flow returns null at once,
            // before the buffer is split.
            if (BDevi.FlowNum.Equals("B") == false)
            {
                return null;
            }
            // Splits the buffer at len. For example, bs of 1000 bytes and len 600 give b_d with
            // bytes 0 to 599 and bs with the 400 bytes after them. The remainder is appended again
            // unchanged on every successful path.
            var b_d = UDP_tool.byteCut(bs, 0, len);
            bs = UDP_tool.byteCut(bs, len, bs.Length - len);

            //增加一个历史数据版本,适配
            if (len == Marshal.SizeOf(typeof(Struct_test.Syncdata_44_IAG)))
            {
                var ss = new byte[32];
                for (int i = 0; i < 32; i++)
                {
                    ss[i] = 0;
                }
                b_d = UDP_tool.byteMerger(b_d, ss);
                len += 32;

            }
            else if (len == Marshal.SizeOf(typeof(Syncdata_44_114)))
            {
                b_d = UDP_tool.StructToBytes(B_Data114To115(b_d));
                len = b_d.Length;
            }
            // Chooses the conversion by the device version code. A code not listed, or a block
            // size that its case doesn't accept, falls through to the final null with size still
            // -1.
            switch (BDevi.V_devcie)
            {
                //升级音箱文件
                case "000":
                    // Code "000" accepts only a 115-sized block, counting any padding or 114
                    // conversion done above. The block is passed on without further change.
                    if (len == Marshal.SizeOf(typeof(Syncdata_44_115)))
                    {
                        bs = UDP_tool.byteMerger(b_d, bs);
                        size = b_d.Length;
                        return bs;
                    }
                    break;
                //增加一个历史数据版本,适配
                case "002":
                    // Code "002" always ends with a 116 block. A 115 block is upgraded here, and a
                    // 117 block is converted down in the next branch.
                    if (len == Marshal.SizeOf(typeof(Syncdata_44_115)))
                    {
                        var syn44_115 = (Syncdata_44_115)UDP_tool.BytesToStuct(b_d, typeof(Syncdata_44_115));
                        var ccs = B_Data115To116(syn44_115);
                        b_d = UDP_tool.StructToBytes(ccs);
                        bs = UDP_tool.byteMerger(b_d, bs);
                        size = b_d.Length;
                        return bs;
                    }
                    else if (len == Marshal.SizeOf(typeof(SynData_Ixratra117)))
                    {
                        // A 117 block is converted down to the 116 layout. The fields that exist
                        // only in 117, such as names, delay_in and the extra filter bands, are
                        // dropped.
                        SynData_Ixratra117 syn_Fentetro = (SynData_Ixratra117)UDP_tool.BytesToStuct(b_d, typeof(SynData_Ixratra117));
                        var syn44_115 = B_Data117To116(syn_Fentetro);
                        b_d = UDP_tool.StructToBytes(syn44_115);
                        bs = UDP_tool.byteMerger(b_d, bs);
                        size = b_d.Length;
                        return bs;
                    }
                    break;
                case "004":

                    {
                        // Code "004" takes any block that oldSynDatatTo117 can identify (115, 116
                        // or 117 size). A null result breaks out, so the method returns null.
                        var dati = oldSynDatatTo117(b_d, BDevi.MaxGain);
                        if (dati == null)
                        {
                            break;
                        }
                        size = dati.Length;
                        bs = UDP_tool.byteMerger(dati, bs);
                        return bs;
                    }
                // These codes all go through oldSynDatatToFentetro, which accepts 115, 116, 117 or
                // Fentetro-sized blocks. A null result breaks to the final null in the same way as
                // "004".
                case "005":
                case "015":
                case "105":
                case "115":
                case "006":
                case "016":
                case "106":
                    {
                        var dati = oldSynDatatToFentetro(b_d, BDevi.MaxGain);
                        if (dati == null)
                        {
                            break;
                        }
                        size = dati.Length;
                        bs = UDP_tool.byteMerger(dati, bs);
                        return bs;
                    }
            }
            return null;
        }

        #region 同步区数据式样进行版本升级

        /// <summary>
        /// Builds a new Syncdata_44_116 from the 115 header and channels, mostly by direct
        /// assignment. The source must hold at least four channels in Syncs. Noise bypass and
        /// load_data have no 115 source, so they get fixed starting values.
        /// </summary>
        public static Syncdata_44_116 B_Data115To116(Syncdata_44_115 syn44_115)
        {
            var ccs = new Syncdata_44_116();
            ccs.Machine_Dname = syn44_115.Machine_Dname;
            ccs.Scene_mode_name = syn44_115.Scene_mode_name;
            ccs.Standbys.Standby = syn44_115.Standbys.Standby;
            ccs.encoder_to_lock.Rotary_lock = syn44_115.encoder_to_lock.Rotary_lock;
            ccs.bridges = syn44_115.bridges;

            ccs.link_input = syn44_115.link_input;
            ccs.link_output = syn44_115.link_output;

            // Four channel slots are always created and filled from indexes 0 to 3 of the source.
            ccs.Syncs = new Syncdata_ch_116[4];
            for (int i = 0; i < 4; i++)
            {
                var CH116 = new Syncdata_ch_116();
                var CH115 = syn44_115.Syncs[i];
                CH116.Ana_gain_matching = CH115.Ana_gain_matching;
                CH116.Dig_gain_matching = CH115.Dig_gain_matching;
                CH116.routing_mixing = CH115.routing_mixing;
                CH116.vol_out = CH115.vol_out;
                CH116.mute_out = CH115.mute_out;
                CH116.Source = CH115.Source;
                CH116.delay_out = CH115.delay_out;
                CH116.Inverted_data_out = CH115.Inverted_data_out;
                CH116.RMS_Limiter_out = CH115.RMS_Limiter_out;
                CH116.peak_data_out = CH115.peak_data_out;
                CH116.filter_in = CH115.filter_in;
                CH116.filter_out = CH115.filter_out;
                CH116.dzdy = CH115.dzdy;
                CH116.fir_bypass = CH115.fir_bypass;
                CH116.vol_In = CH115.vol_In;
                // Noise bypass starts at 0 for every channel.
                CH116.Noise_out.bypass_datas = 0;
                CH116.load_data = 8f;//大功率阀值
                ccs.Syncs[i] = CH116;
            }
            return ccs;
        }

        /// <summary>
        /// Flattens the 116 wrapper fields, such as vol_out.vol and mute_out.mute, into the plain
        /// 117 fields. Dig_gain_matching becomes Dante_gain_matching. delay_in starts at 0 and
        /// Padding_Data at 256 zero bytes. RedressSynData117 must still be applied afterwards to
        /// clamp values and set the limiter maxima.
        /// </summary>
        private static SynData_Ixratra117 B_Data116To117(Syncdata_44_116 syn44_116)
        {
            SynData_Ixratra117 syn_Ixratra = new SynData_Ixratra117();
            syn_Ixratra.Machine_Dname = syn44_116.Machine_Dname;
            syn_Ixratra.Scene_mode_name = syn44_116.Scene_mode_name;
            syn_Ixratra.Standbys.Standby = syn44_116.Standbys.Standby;
            syn_Ixratra.encoder_to_lock.Rotary_lock = syn44_116.encoder_to_lock.Rotary_lock;
            syn_Ixratra.bridges = syn44_116.bridges;

            syn_Ixratra.link_input = syn44_116.link_input;
            syn_Ixratra.link_output = syn44_116.link_output;
            syn_Ixratra.Padding_Data = new byte[256];
            syn_Ixratra.Syncs = new Synch_Ixratra117[4];

            for (int i = 0; i < 4; i++)
            {
                var cg117 = new Synch_Ixratra117();
                var cg116 = syn44_116.Syncs[i];
                cg117.Ana_gain_matching = cg116.Ana_gain_matching;
                cg117.Dante_gain_matching = cg116.Dig_gain_matching;
                cg117.routing_mixing = cg116.routing_mixing;
                cg117.vol_out = cg116.vol_out.vol;
                cg117.mute_out = cg116.mute_out.mute;
                cg117.Source = cg116.Source.Source;
                cg117.delay_out = cg116.delay_out.delay;
                cg117.Inverted_data_out = cg116.Inverted_data_out.Inverted;
                cg117.RMS_Limiter_out = cg116.RMS_Limiter_out;
                cg117.peak_data_out = cg116.peak_data_out;
                cg117.filter_in = cg116.filter_in;
                cg117.dzdy = cg116.dzdy.CPCR;
                cg117.fir_bypass = cg116.fir_bypass.fir_bypass;
                cg117.vol_In = cg116.vol_In.vol;
                cg117.Noise_out = cg116.Noise_out.bypass_datas;
                cg117.load_data = cg116.load_data;
                cg117.delay_in = 0;
                #region 通道滤波器数据TE3.8升级
                // The output filter starts from DemoData.getOutput10_eq(i), so bands the 116 data
                // doesn't have keep those defaults. The seven 116 bands then land as follows:
                // bands 0 to 5 go to input positions 0 to 5, band 6 goes to position 9, and
                // positions 6 to 8 stay as they were.
                cg117.filter_out = DemoData.getOutput10_eq(i);
                cg117.filter_out.f_CH_bypass = cg116.filter_out.f_CH_bypass;
                for (int j = 0; j < 6; j++)
                {
                    cg117.filter_out.input[j] = cg116.filter_out.output[j];
                }
                cg117.filter_out.input[9] = cg116.filter_out.output[6];
                // Channel names come from the global QuanJu name tables for index i, not from the
                // converted file, because 116 data has no name fields.
                cg117.Source_name = QuanJu.SourceNames.getSourceNameBytes(i);
                cg117.speaker_name = QuanJu.OutNames.getOutNameBytes(i);
                #endregion
                syn_Ixratra.Syncs[i] = cg117;
            }
            return syn_Ixratra;
        }

        /// <summary>
        /// Reverse of B_Data116To117, used by the "002" case. Values are wrapped back into the 116
        /// single-field structs. Fields with no 116 counterpart are not carried over, so converting
        /// up and back down loses them.
        /// </summary>
        private static Syncdata_44_116 B_Data117To116(SynData_Ixratra117 syn_Ixratra)
        {
            var ccs = new Syncdata_44_116();
            ccs.Machine_Dname = syn_Ixratra.Machine_Dname;
            ccs.Scene_mode_name = syn_Ixratra.Scene_mode_name;
            ccs.Standbys.Standby = syn_Ixratra.Standbys.Standby;
            ccs.encoder_to_lock.Rotary_lock = syn_Ixratra.encoder_to_lock.Rotary_lock;
            ccs.bridges = syn_Ixratra.bridges;

            ccs.link_input = syn_Ixratra.link_input;
            ccs.link_output = syn_Ixratra.link_output;

            ccs.Syncs = new Syncdata_ch_116[4];
            for (int i = 0; i < 4; i++)
            {
                var cg117 = syn_Ixratra.Syncs[i];
                var cg116 = new Syncdata_ch_116();
                cg116.Ana_gain_matching = cg117.Ana_gain_matching;
                cg116.Dig_gain_matching = cg117.Dante_gain_matching;
                cg116.routing_mixing = cg117.routing_mixing;
                cg116.vol_out.vol = cg117.vol_out;
                cg116.mute_out.mute = cg117.mute_out;
                cg116.Source.Source = cg117.Source;
                cg116.delay_out.delay = cg117.delay_out;
                cg116.Inverted_data_out.Inverted = cg117.Inverted_data_out;
                cg116.RMS_Limiter_out = cg117.RMS_Limiter_out;
                cg116.peak_data_out = cg117.peak_data_out;
                cg116.filter_in = cg117.filter_in;
                cg116.dzdy.CPCR = cg117.dzdy;
                cg116.fir_bypass.fir_bypass = cg117.fir_bypass;
                cg116.vol_In.vol = cg117.vol_In;
                cg116.Noise_out.bypass_datas = cg117.Noise_out;
                cg116.load_data = cg117.load_data;
                #region 通道滤波器数据TE3.8升级
                // A fresh out_filter_data with a seven-band output array is built. Input bands 0
                // to 5 and band 9 fill its seven slots, and bands 6 to 8 of the 117 data are
                // discarded.
                cg116.filter_out = new Struct_test.out_filter_data();
                cg116.filter_out.f_CH_bypass = cg117.filter_out.f_CH_bypass;
                cg116.filter_out.output = new Struct_test.filter_data[7];
                for (int j = 0; j < 6; j++)
                {
                    cg116.filter_out.output[j] = cg117.filter_out.input[j];
                }
                cg116.filter_out.output[6] = cg117.filter_out.input[9];
                #endregion
                ccs.Syncs[i] = cg116;
            }
            return ccs;
        }

        /// <summary>
        /// 版本升级或降级时,将限幅进行修正
        /// </summary>
        /// <param name="syn_Ixratra"></param>
        /// <param name="maxGain"></param>
        private static void RedressSynData117(SynData_Ixratra117 syn_Ixratra, int maxGain)
        {
            // RedressSynData117 assigns to the array slots of syn_Ixratra.Syncs, so the changes
            // reach the caller through the shared array even though the struct holding it is
            // passed by value. Each channel is copied out, clamped and written back, because
            // changing the copy alone would be lost.
            for (int i = 0; i < 4; i++)
            {
                var tempSynch = syn_Ixratra.Syncs[i];
                // Gain-matching delays above 10f are clamped to 10f, while smaller values are
                // kept. Both the analog and the Dante matching are checked.
                if (tempSynch.Ana_gain_matching.delay_matching.delay > 10f)
                {
                    tempSynch.Ana_gain_matching.delay_matching.delay = 10f;
                }
                if (tempSynch.Dante_gain_matching.delay_matching.delay > 10f)
                {
                    tempSynch.Dante_gain_matching.delay_matching.delay = 10f;
                }
                // A Source value of 2 is remapped to 3, and every other source value stays as it
                // is.
                if (tempSynch.Source == 2)
                {
                    tempSynch.Source = 3;
                }
                // For bands 6 to 8, a non-negative type t becomes -1 - t, so 0 becomes -1 and 3
                // becomes -4. Negative values are left alone, so running this a second time
                // doesn't flip them back. The sbyte cast fits even at 127, which gives -128.
                if (tempSynch.filter_out.input[6].f_Type.type_datas > -1)
                {
                    tempSynch.filter_out.input[6].f_Type.type_datas = (sbyte)(-1 - tempSynch.filter_out.input[6].f_Type.type_datas);
                }
                if (tempSynch.filter_out.input[7].f_Type.type_datas > -1)
                {
                    tempSynch.filter_out.input[7].f_Type.type_datas = (sbyte)(-1 - tempSynch.filter_out.input[7].f_Type.type_datas);
                }
                if (tempSynch.filter_out.input[8].f_Type.type_datas > -1)
                {
                    tempSynch.filter_out.input[8].f_Type.type_datas = (sbyte)(-1 - tempSynch.filter_out.input[8].f_Type.type_datas);
                }
                // The float cast avoids integer division: maxGain 3 gives 3/20 = 0.15, not 0. With
                // maxGain 20 the RMS maximum is 10^1 = 10 and the peak maximum is 10^(23/20),
                // about 14.13. Any limits already in the data are overwritten.
                tempSynch.RMS_Limiter_out.RMS_Limiter_max = (float)Math.Pow(10, (float)maxGain / 20);
                tempSynch.peak_data_out.peak_Limiter_max = (float)Math.Pow(10, (float)(maxGain + 3) / 20);
                syn_Ixratra.Syncs[i] = tempSynch;
            }
            return;
        }

        /// <summary>
        /// Returns a default, unfilled Syncdata_44_115 when bs is null or not 114-sized. Only an
        /// exact-size array is decoded and mapped onto the 115 layout.
        /// </summary>
        public static Syncdata_44_115 B_Data114To115(byte[] bs)
        {
            var syn44_115 = new Syncdata_44_115();
            if (bs != null && (bs.Length == Marshal.SizeOf(typeof(Syncdata_44_114))))
            {

                var b_syn44_114 = (Syncdata_44_114)UDP_tool.BytesToStuct(bs, typeof(Syncdata_44_114));
                syn44_115.Machine_Dname = b_syn44_114.Machine_Dname;
                // The 114 layout has no scene name, so the 115 scene name starts as 32 zero bytes.
                syn44_115.Scene_mode_name = Enumerable.Repeat((Byte)0, 32).ToArray();
                syn44_115.Standbys.Standby = b_syn44_114.Standbys.Standby;
                syn44_115.encoder_to_lock.Rotary_lock = b_syn44_114.encoder_to_lock.Rotary_lock;
                syn44_115.bridges = b_syn44_114.bridges;

                syn44_115.link_input = b_syn44_114.link_input;
                syn44_115.link_output = b_syn44_114.link_output;

                syn44_115.Syncs = new Struct_test.Syncdata_ch_IAG[4];

                for (int i = 0; i < 4; i++)
                {
                    var ch_IAG = new Struct_test.Syncdata_ch_IAG();
                    var ch_114 = b_syn44_114.Syncs[i];

                    ch_IAG.Ana_gain_matching = ch_114.Ana_gain_matching;
                    ch_IAG.Dig_gain_matching = ch_114.Dig_gain_matching;
                    ch_IAG.routing_mixing = ch_114.routing_mixing;

                    // The new output volume starts at 0, and vol_In takes the 114 channel's
                    // vol_out value, as the last assignment in this loop shows.
                    ch_IAG.vol_out.vol = 0;
                    ch_IAG.mute_out = ch_114.mute_out;
                    ch_IAG.Source = ch_114.Source;
                    ch_IAG.delay_out = ch_114.delay_out;
                    ch_IAG.Inverted_data_out = ch_114.Inverted_data_out;
                    ch_IAG.RMS_Limiter_out = ch_114.RMS_Limiter_out;
                    ch_IAG.peak_data_out = ch_114.peak_data_out;
                    ch_IAG.filter_in = ch_114.filter_in;
                    ch_IAG.filter_out = ch_114.filter_out;
                    ch_IAG.dzdy = ch_114.dzdy;
                    ch_IAG.fir_bypass = ch_114.fir_bypass;
                    ch_IAG.vol_In = ch_114.vol_out;
                    syn44_115.Syncs[i] = ch_IAG;
                }
            }
            return syn44_115;
        }


        /// <summary>
        /// Copies the 117 header, including Mutes_in and AnalogMatrix, and every channel field one
        /// to one. It then adds the parts that exist only in Fentetro: a DEQ block per channel and
        /// the source-priority array.
        /// </summary>
        public static SynData_Fentetro118 B_Data117ToFentetro(SynData_Ixratra117 syn_Ixratra)
        {
            SynData_Fentetro118 Tec = new SynData_Fentetro118();

            Tec.Machine_Dname = syn_Ixratra.Machine_Dname;
            Tec.Scene_mode_name = syn_Ixratra.Scene_mode_name;
            Tec.Standbys.Standby = syn_Ixratra.Standbys.Standby;
            Tec.encoder_to_lock.Rotary_lock = syn_Ixratra.encoder_to_lock.Rotary_lock;
            Tec.bridges = syn_Ixratra.bridges;

            Tec.link_input = syn_Ixratra.link_input;
            Tec.link_output = syn_Ixratra.link_output;

            Tec.Mutes_in = syn_Ixratra.Mutes_in;
            Tec.AnalogMatrix = syn_Ixratra.AnalogMatrix;

            Tec.Syncs = new Synch_Fentetro118[4];
            // The default DEQ image VirtualTool.Virtual_SynDEQ is decoded once, outside the loop.
            // That one value is then assigned as deqData to all four channels.
            SynDEQ_Data eq10 = (SynDEQ_Data)UDP_tool.BytesToStuct(VirtualTool.Virtual_SynDEQ, typeof(SynDEQ_Data));
            for (int i = 0; i < 4; i++)
            {
                var cg116 = syn_Ixratra.Syncs[i];
                Synch_Fentetro118 cgTec = new Synch_Fentetro118();
                #region 拷贝通道信息

                cgTec.Ana_gain_matching = cg116.Ana_gain_matching;
                cgTec.AES_gain_matching = cg116.AES_gain_matching;
                cgTec.Dante_gain_matching = cg116.Dante_gain_matching;
                cgTec.routing_mixing = cg116.routing_mixing;
                cgTec.vol_out = cg116.vol_out;
                cgTec.mute_out = cg116.mute_out;
                cgTec.Source = cg116.Source;
                cgTec.delay_in = cg116.delay_in;
                cgTec.delay_out = cg116.delay_out;
                cgTec.Inverted_data_out = cg116.Inverted_data_out;
                cgTec.RMS_Limiter_out = cg116.RMS_Limiter_out;
                cgTec.peak_data_out = cg116.peak_data_out;
                cgTec.filter_in = cg116.filter_in;
                cgTec.filter_out = cg116.filter_out;
                cgTec.dzdy = cg116.dzdy;
                cgTec.fir_bypass = cg116.fir_bypass;
                cgTec.vol_In = cg116.vol_In;
                cgTec.Noise_out = cg116.Noise_out;
                cgTec.load_data = cg116.load_data;
                cgTec.Source_name = cg116.Source_name;
                cgTec.speaker_name = cg116.speaker_name;
                #endregion

                cgTec.deqData = eq10;


                Tec.Syncs[i] = cgTec;
            }
            // SourcePrioritys gets four default-valued entries, because the 117 data has nothing
            // to fill them from.
            Tec.SourcePrioritys = new StruPriority[4];
            return Tec;
        }
        #endregion

        /// <summary>
        /// Returns null for null input or any size other than 115, 116 or 117. A body already of
        /// 117 size comes back as the same array, without the redress step. 115 data passes through
        /// 116 before 117, so both older layouts share the same mapping to 117.
        /// </summary>
        public static byte[] oldSynDatatTo117(byte[] body, int maxGain)
        {
            if (body == null)
            {
                return body;
            }

            if (body.Length == Marshal.SizeOf(typeof(SynData_Ixratra117)))
            {
                return body;
            }
            byte[] pdata = null;
            if (body.Length == Marshal.SizeOf(typeof(Syncdata_44_115)))
            {
                Syncdata_44_115 syncdata115 = (Syncdata_44_115)UDP_tool.BytesToStuct(body, typeof(Syncdata_44_115));

                var syndata116 = VersionData.B_Data115To116(syncdata115);

                var sybdata117 = VersionData.B_Data116To117(syndata116);

                // The redress is applied only to freshly converted data, and before encoding. Its
                // changes to the Syncs array are what StructToBytes then writes out.
                VersionData.RedressSynData117(sybdata117, maxGain);

                pdata = UDP_tool.StructToBytes(sybdata117);

            }
            else if (body.Length == Marshal.SizeOf(typeof(Syncdata_44_116)))
            {
                var syncdata116 = (Syncdata_44_116)UDP_tool.BytesToStuct(body, typeof(Syncdata_44_116));

                var sybdata117 = VersionData.B_Data116To117(syncdata116);

                VersionData.RedressSynData117(sybdata117, maxGain);

                // 116 data skips the 115 step but gets the same conversion to 117 and the same
                // redress as 115 data.
                pdata = UDP_tool.StructToBytes(sybdata117);

            }
            return pdata;
        }


        /// <summary>
        /// Null input returns null, and a Fentetro-sized body comes back unchanged. Any other size
        /// first goes through oldSynDatatTo117, so an unknown size ends as null and a 117 body is
        /// converted without redress.
        /// </summary>
        public static byte[] oldSynDatatToFentetro(byte[] body, int maxGain)
        {
            if (body == null)
            {
                return body;
            }
            if (body.Length == Marshal.SizeOf(typeof(SynData_Fentetro118)))
            {
                return body;
            }
            byte[] pdata = oldSynDatatTo117(body, maxGain);
            if (pdata != null)
            {
                // The 117 bytes are decoded again so that B_Data117ToFentetro can add the DEQ
                // blocks and the priority array before the result is encoded once more.
                var syncdata117 = (SynData_Ixratra117)UDP_tool.BytesToStuct(pdata, typeof(SynData_Ixratra117));
                pdata = UDP_tool.StructToBytes(VersionData.B_Data117ToFentetro(syncdata117));
            }
            return pdata;
        }

        /// <summary>
        /// Only a buffer of exactly Fentetro118 size is processed, and anything else is returned as
        /// is. fileVn picks the direction. Below 120, bridge flags set dzdy. From 120 on, dzdy sets
        /// the bridge flags. Bridge 0 is paired with channel 0 and bridge 1 with channel 2, and
        /// channels 1 and 3 are never touched.
        /// </summary>
        public static byte[] get118ToIAG120(byte[] body, int fileVn)
        {
            if (body == null || body.Length != Marshal.SizeOf(typeof(SynData_Fentetro118)))
            {
                return body;
            }

            SynData_Fentetro118 syncdata118 = (SynData_Fentetro118)UDP_tool.BytesToStuct(body, typeof(SynData_Fentetro118));
            if (fileVn < 120)
            {
                // For older files, a bridge flag of 0 forces the paired channel's dzdy to 3. A
                // non-zero flag leaves dzdy unchanged.
                if (syncdata118.bridges[0].Bridge == 0)
                {
                    syncdata118.Syncs[0].dzdy = 3;
                }
                if (syncdata118.bridges[1].Bridge == 0)
                {
                    syncdata118.Syncs[2].dzdy = 3;
                }
            }
            else {

                // For newer files, the flag is derived from dzdy: dzdy 3 gives Bridge 0, and dzdy
                // 2 or less gives Bridge 1.
                syncdata118.bridges[0].Bridge = (byte)((syncdata118.Syncs[0].dzdy > 2) ? 0 : 1);
                syncdata118.bridges[1].Bridge = (byte)((syncdata118.Syncs[2].dzdy > 2) ? 0 : 1);

            }

            return UDP_tool.StructToBytes(syncdata118);
        }


        /// <summary>
        /// Wraps a 118 image in SynData_Whole119, setting all four noise gates to -70 and adding
        /// 451 zero pending bytes. Any other length, or null, is returned unchanged.
        /// </summary>
        public static byte[] get118To119(byte[] body)
        {
            if (body == null || body.Length != Marshal.SizeOf(typeof(SynData_Fentetro118)))
            {
                return body;
            }
            var syncdata118 = (SynData_Fentetro118)UDP_tool.BytesToStuct(body, typeof(SynData_Fentetro118));

            return UDP_tool.StructToBytes(new SynData_Whole119() { SynData118 = syncdata118, NoiseGates = new sbyte[4] { -70, -70, -70, -70, }, pending = new byte[451] });



        }
        /// <summary>
        /// The input is a 254-byte header followed by fixed Speakerlenth_115 records. It must be
        /// longer than the header, and its remainder must divide exactly by the record size, or the
        /// method returns null. Only the first TDNum records from the header are converted. Each
        /// record becomes [32-byte name][32 zero bytes][rest of record][float 8f].
        /// </summary>
        public static byte[] SpeakData115To116(byte[] bs)
        {
            if (bs == null || bs.Length <= 254)
            {
                return null;
            }
            var bCuts = UDP_tool.byteCut(bs, 0, 254);
            if ((bs.Length - 254) % QuanJu.Speakerlenth_115 != 0)
            {
                return null;
            }
            Speaker_data sd = (Speaker_data)UDP_tool.BytesToStuct(bCuts, typeof(Speaker_data));
            for (int i = 0; i < sd.TDNum; i++)
            {
                var b_Speaker = UDP_tool.byteCut(bs, i * QuanJu.Speakerlenth_115 + 254, QuanJu.Speakerlenth_115);
                var b_name = UDP_tool.byteCut(b_Speaker, 0, 32);
                b_Speaker = UDP_tool.byteCut(b_Speaker, 32, b_Speaker.Length - 32);
                // Appending 32 zero bytes to the 32-byte name widens the name area to 64 bytes
                // before the rest of the record follows.
                b_name = UDP_tool.byteMerger(b_name, new byte[32]);
                b_Speaker = UDP_tool.byteMerger(b_name, b_Speaker);
                b_Speaker = UDP_tool.byteMerger(b_Speaker, UDP_tool.StructToBytes(8f));
                bCuts = UDP_tool.byteMerger(bCuts, b_Speaker);
            }
            // If TDNum is 0, no record is appended and only the header remains, so null is
            // returned.
            if (bCuts.Length > 254)
            {
                return bCuts;
            }
            return null;
        }

        /// <summary>
        /// Needs the header's Ways text, split on '|', to yield exactly TDNum entries. For example,
        /// "L|R" with TDNum 2 passes, while TDNum 3 returns null. Each entry becomes the record's
        /// 16-byte SpeakerName.
        /// </summary>
        public static byte[] SpeakData116To117(byte[] bs)
        {
            if (bs == null || bs.Length <= 254)
            {
                return null;
            }
            if ((bs.Length - 254) % QuanJu.Speakerlenth_116 != 0)
            {
                return null;
            }
            var bCuts = UDP_tool.byteCut(bs, 0, 254);
            Speaker_data sd = (Speaker_data)UDP_tool.BytesToStuct(bCuts, typeof(Speaker_data));
            var wayStr = Clipboard.BytestoString(sd.Ways).Split('|');
            if (wayStr == null || wayStr.Length != sd.TDNum)
            {
                return null;
            }
            for (int i = 0; i < sd.TDNum; i++)
            {
                var SouName = Clipboard.getBytes4Str(wayStr[i], 16);
                var b_Speaker = UDP_tool.byteCut(bs, i * QuanJu.Speakerlenth_116 + 254, QuanJu.Speakerlenth_116);
                // Each 116 record is decoded on its own from its slice at offset 254 + i *
                // Speakerlenth_116.
                var speaker116 = (SpeakerData_116)UDP_tool.BytesToStuct(b_Speaker, typeof(SpeakerData_116));

                var speaker117 = new SpeakerData_117();

                speaker117.Machine_Dname = speaker116.Machine_Dname;
                speaker117.fir512_data = speaker116.fir512_data;
                speaker117.fir_bypass = speaker116.fir_bypass.fir_bypass;
                speaker117.vol_out = speaker116.vol_out.vol;
                speaker117.delay_out = speaker116.delay_out.delay;
                speaker117.Inverted_data_out = speaker116.Inverted_data_out.Inverted;
                speaker117.RMS_Limiter_out = speaker116.RMS_Limiter_out;
                speaker117.peak_data_out = speaker116.peak_data_out;
                speaker117.mute_out = speaker116.mute_out.mute;
                speaker117.load_data = speaker116.load_data;
                speaker117.SpeakerName = SouName;

                // The filter base is decoded from VirtualDatas.VirtualEQ10, so 117 bands that have
                // no 116 source keep those default values. The band mapping then follows the sync
                // conversion: 0 to 5 stay in place, and 6 goes to 9.
                var _o = (Struct_test.input_filter_data)UDP_tool.BytesToStuct(VirtualDatas.VirtualEQ10, typeof(Struct_test.input_filter_data));
                speaker117.filter_out = _o;

                speaker117.filter_out.f_CH_bypass = speaker116.filter_out.f_CH_bypass;
                for (int ii = 0; ii < 6; ii++)
                {
                    speaker117.filter_out.input[ii] = speaker116.filter_out.output[ii];
                }
                speaker117.filter_out.input[9] = speaker116.filter_out.output[6];

                // Bands 6 to 8 get the same -1 - t type flip as RedressSynData117 applies to sync
                // data.
                if (speaker117.filter_out.input[6].f_Type.type_datas > -1)
                {
                    speaker117.filter_out.input[6].f_Type.type_datas = (sbyte)(-1 - speaker117.filter_out.input[6].f_Type.type_datas);
                }
                if (speaker117.filter_out.input[7].f_Type.type_datas > -1)
                {
                    speaker117.filter_out.input[7].f_Type.type_datas = (sbyte)(-1 - speaker117.filter_out.input[7].f_Type.type_datas);
                }
                if (speaker117.filter_out.input[8].f_Type.type_datas > -1)
                {
                    speaker117.filter_out.input[8].f_Type.type_datas = (sbyte)(-1 - speaker117.filter_out.input[8].f_Type.type_datas);
                }

                bCuts = UDP_tool.byteMerger(bCuts, UDP_tool.StructToBytes(speaker117));
            }
            if (bCuts.Length > 254)
            {
                return bCuts;
            }
            return null;
        }
        /// <summary>
        /// Chains the two speaker steps. A null result from the first step makes SpeakData116To117
        /// return null too.
        /// </summary>
        public static byte[] SpeakData115To117(byte[] bs)
        {
            var cgs = SpeakData115To116(bs);
            cgs = SpeakData116To117(cgs);
            return cgs;
        }

        /// <summary>
        /// Turns 117 speaker records into Fentetro records by appending default DEQ bytes to each
        /// one. The header and the order of records are kept, and null input or input no longer
        /// than the header gives null.
        /// </summary>
        public static byte[] SpeakData117ToFentetro(byte[] bs)
        {
            if (bs == null || bs.Length <= 254)
            {
                return null;
            }
            // A body that already divides by the Fentetro record size is returned as it is. That
            // length test comes first, so a body that divides by both sizes is treated as already
            // converted.
            if ((bs.Length - 254) % QuanJu.Speakerlenth_Fentetro == 0)
            {
                return bs;
            }
            // Only after the Fentetro check fails must the remainder divide by Speakerlenth_117.
            // Otherwise the method returns null.
            if ((bs.Length - 254) % QuanJu.Speakerlenth_117 != 0)
            {
                return null;
            }
            var bCuts = UDP_tool.byteCut(bs, 0, 254);
            Speaker_data sd = (Speaker_data)UDP_tool.BytesToStuct(bCuts, typeof(Speaker_data));
            // The Ways list must again have exactly TDNum entries. The names are only counted here
            // and are not written into the records.
            var wayStr = Clipboard.BytestoString(sd.Ways).Split('|');
            if (wayStr == null || wayStr.Length != sd.TDNum)
            {
                return null;
            }
            for (int i = 0; i < sd.TDNum; i++)
            {
                var b_Speaker = UDP_tool.byteCut(bs, i * QuanJu.Speakerlenth_117 + 254, QuanJu.Speakerlenth_117);
                // Each 117 record is extended by the default DEQ bytes to give the Fentetro
                // record.
                b_Speaker = UDP_tool.byteMerger(b_Speaker, VirtualTool.Virtual_SynDEQ);
                bCuts = UDP_tool.byteMerger(bCuts, b_Speaker);
            }
            if (bCuts.Length > 254)
            {
                return bCuts;
            }
            return null;
        }

        /// <summary>
        /// Reverse of SpeakData117ToFentetro. A body whose remainder divides by Speakerlenth_117 is
        /// treated as already converted and returned as is. That check runs before the Fentetro
        /// size check.
        /// </summary>
        public static byte[] FentetroToSpeakData117(byte[] bs)
        {
            if (bs == null || bs.Length <= 254)
            {
                return null;
            }
            if ((bs.Length - 254) % QuanJu.Speakerlenth_117 == 0)
            {
                return bs;
            }
            if ((bs.Length - 254) % QuanJu.Speakerlenth_Fentetro != 0)
            {
                return null;
            }
            var bCuts = UDP_tool.byteCut(bs, 0, 254);
            Speaker_data sd = (Speaker_data)UDP_tool.BytesToStuct(bCuts, typeof(Speaker_data));
            var wayStr = Clipboard.BytestoString(sd.Ways).Split('|');
            // The same Ways-count check as in the other speaker methods applies. A mismatch
            // returns null before any record is cut.
            if (wayStr == null || wayStr.Length != sd.TDNum)
            {
                return null;
            }
            for (int i = 0; i < sd.TDNum; i++)
            {
                // Each record keeps only its first Speakerlenth_117 bytes, and the trailing DEQ
                // part is dropped. The stride is still the Fentetro record size.
                var b_Speaker = UDP_tool.byteCut(bs, i * QuanJu.Speakerlenth_Fentetro + 254, QuanJu.Speakerlenth_117);
                bCuts = UDP_tool.byteMerger(bCuts, b_Speaker);
            }
            if (bCuts.Length > 254)
            {
                return bCuts;
            }
            return null;
        }

        /// <summary>
        /// Converts 117 speaker records back to 116. Names and filter bands 6 to 8 have no place in
        /// 116 and are not carried over. The length and Ways-count checks match those of
        /// SpeakData116To117.
        /// </summary>
        public static byte[] SpeakData117To116(byte[] bs)
        {
            if (bs == null || bs.Length <= 254)
            {
                return null;
            }
            if ((bs.Length - 254) % QuanJu.Speakerlenth_117 != 0)
            {
                return null;
            }
            var bCuts = UDP_tool.byteCut(bs, 0, 254);
            Speaker_data sd = (Speaker_data)UDP_tool.BytesToStuct(bCuts, typeof(Speaker_data));
            var wayStr = Clipboard.BytestoString(sd.Ways).Split('|');
            if (wayStr == null || wayStr.Length != sd.TDNum)
            {
                return null;
            }
            for (int i = 0; i < sd.TDNum; i++)
            {
                var SouName = Clipboard.getBytes4Str(wayStr[i], 16);
                var b_Speaker = UDP_tool.byteCut(bs, i * QuanJu.Speakerlenth_117 + 254, QuanJu.Speakerlenth_117);
                var speaker117 = (SpeakerData_117)UDP_tool.BytesToStuct(b_Speaker, typeof(SpeakerData_117));

                var speaker116 = new SpeakerData_116();

                speaker116.Machine_Dname = speaker117.Machine_Dname;
                speaker116.fir512_data = speaker117.fir512_data;
                speaker116.fir_bypass.fir_bypass = speaker117.fir_bypass;
                speaker116.vol_out.vol = speaker117.vol_out;
                speaker116.delay_out.delay = speaker117.delay_out;
                speaker116.Inverted_data_out.Inverted = speaker117.Inverted_data_out;
                speaker116.RMS_Limiter_out = speaker117.RMS_Limiter_out;
                speaker116.peak_data_out = speaker117.peak_data_out;
                speaker116.mute_out.mute = speaker117.mute_out;
                speaker116.load_data = speaker117.load_data;

                // The base output filter is decoded from VirtualDatas.VirtualEQ10 as
                // out_filter_data. Its seven slots are then overwritten from 117 bands 0 to 5 and
                // 9.
                var _o = (Struct_test.out_filter_data)UDP_tool.BytesToStuct(VirtualDatas.VirtualEQ10, typeof(Struct_test.out_filter_data));
                speaker116.filter_out = _o;
                speaker116.filter_out.f_CH_bypass = speaker117.filter_out.f_CH_bypass;
                for (int ii = 0; ii < 6; ii++)
                {
                    speaker116.filter_out.output[ii] = speaker117.filter_out.input[ii];
                }
                speaker116.filter_out.output[6] = speaker117.filter_out.input[9];

                bCuts = UDP_tool.byteMerger(bCuts, UDP_tool.StructToBytes(speaker116));
            }
            if (bCuts.Length > 254)
            {
                return bCuts;
            }
            return null;
        }
        /// <summary>
        /// Chains the Fentetro-to-117 step and the 117-to-116 step, and stops with null if the
        /// first step fails.
        /// </summary>
        public static byte[] FentetroToSpeakData116(byte[] bs)
        {
            var cgs = FentetroToSpeakData117(bs);
            if (cgs != null)
            {
                cgs = SpeakData117To116(cgs);
            }
            return cgs;
        }


        public static byte[] SynDataGALVEMEX2SynDataFlow_n(byte[] bs)
        {
            // Any input that is not exactly the GALVEMEX size is returned unchanged. A null input
            // throws on Length.
            if (Marshal.SizeOf(typeof(SynData_GALVEMEX)) == bs.Length)
            {
                const int _size = 4;
                SynData_GALVEMEX galvemex = (SynData_GALVEMEX)UDP_tool.BytesToStuct(bs, typeof(SynData_GALVEMEX));
                // Starting from the default Flow_n image means that fields with no GALVEMEX source
                // keep their defaults.
                SynData_Flow_n flow_n = (SynData_Flow_n)UDP_tool.BytesToStuct(VirtualDatas.VirtualSyncData_n, typeof(SynData_Flow_n));

                // Maps each of the four GALVEMEX channels onto the default Flow_n channel at the
                // same index. Input mute, peak data and the noise gate are stored in arrays beside
                // Syncs, not in the channel itself.
                for (int i = 0; i < _size; i++)
                {
                    var scg = galvemex.Syncs[i];
                    var fcg = flow_n.Syncs[i];

                    fcg.vol_In = scg.vol_In;
                    flow_n.Mutes_in[i] = scg.mute_In;
                    fcg.routing_mixing = scg.routing_mixing;
                    fcg.filter_out.f_CH_bypass = scg.filter_out.f_CH_bypass;
                    // j 0 to 5 go to the same input index, and j 6 goes to index 9. Flow_n bands 6
                    // to 8 therefore keep their default values.
                    for (int j = 0; j < 7; j++)
                    {
                        if (j == 6)
                        {
                            fcg.filter_out.input[9] = scg.filter_out.output[j];
                        }
                        else
                        {
                            fcg.filter_out.input[j] = scg.filter_out.output[j];
                        }

                    }
                    fcg.vol_out = scg.vol_out;
                    fcg.mute_out = scg.mute_out;
                    fcg.delay_out = scg.delay_out;
                    fcg.Inverted_data_out = scg.Inverted_data_out;
                    fcg.RMS_Limiter_out = scg.RMS_Limiter_out;

                    // After the whole RMS limiter struct is copied, its threshold is overwritten
                    // with the source's RMS_Limiter_max value.
                    fcg.RMS_Limiter_out.f_RMS_Limiter_Threshold.RMS_Limiter_Thresholds = scg.RMS_Limiter_out.RMS_Limiter_max;

                    fcg.peak_data_out = galvemex.peak_datas[i];

                    fcg.Noise_out = scg.Noise_out;
                    // Every channel's noise gate is set to -70, whatever the GALVEMEX data held.
                    flow_n.NoiseGates[i] = -70;

                    fcg.dzdy = scg.AllotDZDY;
                    fcg.load_data = scg.AllotLoad;

                    fcg.Source_name = scg.Source_name;
                    fcg.speaker_name = scg.speaker_name;
                    // fcg is written back into its slot only after all its fields are set.
                    flow_n.Syncs[i] = fcg;
                }
                flow_n.Machine_Dname = galvemex.Machine_Dname;
                // Machine_Dname takes the source name array, and then its bytes at index 5 and 11
                // are replaced with 'J' and '5'. The array must be at least 12 bytes long.
                flow_n.Machine_Dname[5] = (byte)'J';
                flow_n.Machine_Dname[5 + 6] = (byte)'5';
                flow_n.Standbys = galvemex.Standbys;
                flow_n.encoder_to_lock = galvemex.encoder_to_lock;
                flow_n.bridges = galvemex.bridges;
                flow_n.link_input = galvemex.link_input;
                flow_n.link_output = galvemex.link_output;
                flow_n.Scene_mode_name = galvemex.Scene_mode_name;
                flow_n.AutoStandby = galvemex.AutoStandby;
                flow_n.AutoStandbyTime = galvemex.AutoStandbyTime;
                // Flow_n Gains comes from the GALVEMEX GainSet field.
                flow_n.Gains = galvemex.GainSet;



                bs = UDP_tool.StructToBytes(flow_n);
            }
            return bs;
        }

        /// <summary>
        /// Post-processes loaded sync bytes by file and device version. Nothing happens unless the
        /// file flow is "B" and the device version V_num is above 118. In every other case bs is
        /// returned unchanged.
        /// </summary>
        public static byte[] SynDataVersioning(byte[] bs, Device_Info di, string FileFlow, int file_Vpc, string file_Vdevice)
        {
            //旧版音箱文件兼容
            if (FileFlow == "B"
                && di.V_num > 118)
            {
                // When Uesr.IsIAG_Software() is true, the bridge and dzdy rework in get118ToIAG120
                // is applied, with the file version deciding the direction. Its result is returned
                // directly.
                if (Uesr.IsIAG_Software())
                {
                    return VersionData.get118ToIAG120(bs, file_Vpc);
                }
                else
                {
                    // Without IAG software, only files whose version is exactly 118 are wrapped
                    // into the 119 layout. Other file versions pass through unchanged.
                    if (file_Vpc == 118)
                    {
                        bs = VersionData.get118To119(bs);
                    }
                }
            }
            return bs;
        }

    }
}
