/*
 * Checks how the UDP structs are laid out and converted. Headers and bodies must read back
 * unchanged, each struct must have the marshalled size the program checks against, and version 114
 * sync data must convert to 115 and then to 116. Every field moved by a conversion must keep its
 * value.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using Xunit;
using 上位机控制程序1;
using 上位机控制程序1.FileTools;
using 上位机控制程序1.Udp;

namespace Tests
{
    public class StructTests
    {
        [Fact]
        public void Search_query_is_the_fixed_search_packet()
        {
            var h = new Struct_test.structHeader { Function_code = 0, Status_code = 2 };
            // A header with function 0, status 2 and no body must produce the same bytes as the
            // fixed search packet.
            Assert.Equal(UDP_tool.SearchDeviceCode, VALLALOR_Server.getHeader(h, null));
        }

        [Fact]
        public void Header_and_body_read_back_as_written()
        {
            var h = new Struct_test.structHeader { Head = 0x55, Function_code = 52, Status_code = 2, chx = 3, in_out_flag = 1, Segment = 9, Link = -1 };
            var back = (Struct_test.structHeader)UDP_tool.BytesToStuct(UDP_tool.StructToBytes(h), typeof(Struct_test.structHeader));
            Assert.Equal(h, back);
            // Link is signed, and a negative value must come back as -1.
            Assert.Equal(-1, back.Link);

            var srd = new Struct_test.Save_Recall_data { mode = 4, ch_x = 2, buffers = Enumerable.Range(1, 32).Select(i => (byte)i).ToArray() };
            byte[] bs = UDP_tool.StructToBytes(srd);
            var srdBack = (Struct_test.Save_Recall_data)UDP_tool.BytesToStuct(bs, typeof(Struct_test.Save_Recall_data));
            Assert.Equal(4, srdBack.mode);
            Assert.Equal(2, srdBack.ch_x);
            // The 32-byte buffer must be marshalled inline, so mode and ch_x each add one byte to
            // the 34 below.
            Assert.Equal(srd.buffers, srdBack.buffers);
        }

        [Fact]
        public void Layouts_have_the_lengths_the_code_checks()
        {
            Assert.Equal(34, Marshal.SizeOf(typeof(Struct_test.Save_Recall_data)));
            Assert.Equal(97, Marshal.SizeOf(typeof(SpeakerPreNameStru1)));
            Assert.Equal(2048, Marshal.SizeOf(typeof(Struct_test.FIR_DATA512)));
            Assert.Equal(2080, Marshal.SizeOf(typeof(FIR_DATA)));
            Assert.Equal(105, Marshal.SizeOf(typeof(SynDEQ_Data)));
            Assert.Equal(56, Marshal.SizeOf(typeof(Struct_test.T_V_I_C_F_information_44)));
            Assert.Equal(72, Marshal.SizeOf(typeof(Heart_Inf_Whole117)));
            Assert.Equal(76, Marshal.SizeOf(typeof(Heart_Inf_Active)));
            Assert.Equal(92, Marshal.SizeOf(typeof(Heart_Inf_Whole118)));
        }

        [Fact]
        public void IAG_layout_is_115_less_the_scene_name()
        {
            // The 115 layout is the IAG layout plus 32 bytes, the size of the Scene_mode_name
            // field that 115 adds.
            Assert.Equal(Marshal.SizeOf(typeof(Syncdata_44_115)), Marshal.SizeOf(typeof(Struct_test.Syncdata_44_IAG)) + 32);
        }

        [Fact]
        public void Sync_114_converts_to_115_and_116_keeping_its_values()
        {
            // Reading the struct from a zeroed buffer fills every array field at its marshalled
            // length, so elements can be set by index.
            var s114 = (Syncdata_44_114)UDP_tool.BytesToStuct(new byte[Marshal.SizeOf(typeof(Syncdata_44_114))], typeof(Syncdata_44_114));
            s114.Machine_Dname[0] = (byte)'A';
            s114.Standbys.Standby = 1;
            s114.link_output[7] = 0x0F;
            s114.bridges[1].Bridge = 1;
            var ch = s114.Syncs[2];
            ch.vol_out.vol = -6.5f;
            ch.delay_out.delay = 1.25f;
            ch.filter_in.input[9].f_freq.freq_datas = 20000f;
            ch.RMS_Limiter_out.RMS_Limiter_max = 3.5f;
            // Syncs holds struct values, so the edited copy has to be written back.
            s114.Syncs[2] = ch;

            Syncdata_44_115 s115 = VersionData.B_Data114To115(UDP_tool.StructToBytes(s114));
            Assert.Equal((byte)'A', s115.Machine_Dname[0]);
            // 114 has no scene name, so the new field starts zeroed.
            Assert.Equal(new byte[32], s115.Scene_mode_name);
            Assert.Equal(1, s115.Standbys.Standby);
            Assert.Equal(0x0F, s115.link_output[7]);
            Assert.Equal(1, s115.bridges[1].Bridge);
            // The 114 output volume ends up as the 115 input volume, and the 115 output volume
            // starts at zero.
            Assert.Equal(-6.5f, s115.Syncs[2].vol_In.vol);
            Assert.Equal(0f, s115.Syncs[2].vol_out.vol);
            Assert.Equal(1.25f, s115.Syncs[2].delay_out.delay);
            Assert.Equal(20000f, s115.Syncs[2].filter_in.input[9].f_freq.freq_datas);

            byte[] bs116 = UDP_tool.StructToBytes(VersionData.B_Data115To116(s115));
            Assert.Equal(Marshal.SizeOf(typeof(Syncdata_44_116)), bs116.Length);
            var s116 = (Syncdata_44_116)UDP_tool.BytesToStuct(bs116, typeof(Syncdata_44_116));
            Assert.Equal(-6.5f, s116.Syncs[2].vol_In.vol);
            Assert.Equal(3.5f, s116.Syncs[2].RMS_Limiter_out.RMS_Limiter_max);
            // Fields new in 116 get defaults: load_data is 8 and the noise bypass is 0.
            Assert.Equal(8f, s116.Syncs[2].load_data);
            Assert.Equal(0, s116.Syncs[2].Noise_out.bypass_datas);
        }
    }
}
