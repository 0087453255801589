/*
 * Checks the virtual-device helpers, DemoData's EQ tables and VirtualTool. VirtualTool reads
 * version, program version and model from the packed device names, works out damping, and tests
 * whether input delays fit the target device.
 */
using Xunit;
using 上位机控制程序1;
using 上位机控制程序1.FileTools;
using 上位机控制程序1.Udp;
using 上位机控制程序1.Virtuals;

namespace Tests
{
    public class VirtualTests
    {
        // A packed device name: flow at 5, version "106118" at 9, model from 16.
        const string Name106 = "AB2C4B00-106118-HN4-1000";
        const string Name006 = "AB2C4B00-006118-HN4-1000";

        [Fact]
        public void Program_version_of_a_device_version()
        {
            Assert.Equal(118, VirtualTool.getPCVN4DeviceVN("006118"));
            // A version whose tail is not all digits gives 0, and null gives 0 too.
            Assert.Equal(0, VirtualTool.getPCVN4DeviceVN("0061XY"));
            Assert.Equal(0, VirtualTool.getPCVN4DeviceVN(null));
        }

        [Fact]
        public void Damping_is_load_over_output_impedance()
        {
            Assert.Equal(400, VirtualTool.calculateDamping(8f));
            // A zero load gives 0 instead of a division error.
            Assert.Equal(0, VirtualTool.calculateDamping(0f));
        }

        [Fact]
        public void Power_level_compares_the_models()
        {
            // The names differ only in the version, and the model part from index 16 is what
            // counts.
            Assert.True(VirtualTool.IsSamePowerLevel(Name006, Name106));
            Assert.False(VirtualTool.IsSamePowerLevel("AB2C4B00-006118-HN4-2000", Name106));
            // A bare version string as the second argument is also accepted as the same level.
            Assert.True(VirtualTool.IsSamePowerLevel(Name006, "006118"));
        }

        [Fact]
        public void Input_delay_over_300_ms_exceeds_a_106_device()
        {
            SynData_Fentetro118 syn = VirtualDatas.getSynData118();
            syn.Syncs[2].delay_in = 200;
            byte[] bs = UDP_tool.StructToBytes(syn);
            // 200 on input channel 2 is within the range of a 106 device.
            Assert.False(VirtualTool.IsExceedDelayRange(Name106, Name006, bs));
            syn.Syncs[2].delay_in = 400;
            bs = UDP_tool.StructToBytes(syn);
            Assert.True(VirtualTool.IsExceedDelayRange(Name106, Name006, bs));
            // The same 400 is allowed when the target is a 006 device, so the limit depends on the
            // target's version.
            Assert.False(VirtualTool.IsExceedDelayRange(Name006, Name006, bs));
        }
    }

    public class DemoDataTests
    {
        [Fact]
        public void Demo_EQ_is_handed_out_as_a_copy()
        {
            Struct_test.input_filter_data eq = DemoData.getOutput10_eq(1);
            eq.input[3].f_boost.boost_datas = 6;
            // Editing the returned EQ leaves the stored demo data unchanged, so each call hands
            // out a separate copy.
            Assert.Equal(0f, DemoData.getOutput10_eq(1).input[3].f_boost.boost_datas);
            // The output EQ table has 7 bands.
            Assert.Equal(7, DemoData.getOutput_eq(1).output.Length);
        }
    }
}
