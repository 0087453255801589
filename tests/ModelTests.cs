/*
 * Checks the device model classes: which output channels join a link group, which model number
 * follows from the channel counts, and how virtual devices are registered and rebuilt. It also
 * covers how the FIR order is measured and how group channels are deduplicated and sorted. Each
 * test builds its own objects, so no state is shared between tests.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using Xunit;
using 上位机控制程序1.Variable;

namespace Tests
{
    public class ModelTests
    {
        /// <summary>
        /// Builds a four-in, four-out device, so the link tables hold channels 0 to 3.
        /// </summary>
        private static DeviceLinkData linkData()
        {
            Device_Info di = new Device_Info { MAC = "00:11:22:33:44:55" };
            di.InputTD = 4;
            di.OutputTD = 4;
            return new DeviceLinkData(di);
        }

        [Fact]
        public void Link_indexes_take_all_linked_channels_with_the_source()
        {
            DeviceLinkData d = linkData();
            // A channel counts as linked only while the matching enable flag is also set.
            d.OutLinkEnables.Mute = true;
            d.OutLinkLs[0].Mute = true;
            d.OutLinkLs[2].Mute = true;
            // Asking from linked channel 2 returns every linked channel, itself included, in index
            // order.
            Assert.Equal(new[] { 0, 2 }, d.getIndexs_Out(LinkDataName.Mute, 2));
            // Channel 1 is not linked, so the lookup gives null instead of an array holding only
            // itself.
            Assert.Null(d.getIndexs_Out(LinkDataName.Mute, 1));
            // Vol has no enable flag set, so even linked channels give null.
            Assert.Null(d.getIndexs_Out(LinkDataName.Vol, 0));
        }

        [Fact]
        public void Model_cases_match_the_device_channel_pairs()
        {
            // RD_All.setSync and setBasc switch on Basic1.ModeNumber, which Device_Info makes.
            Device_Info di = new Device_Info();
            di.InputTD = 2;
            di.OutputTD = 2;
            // ModeNumber comes from the input and output counts: 2x2 gives X44, 2x3 gives T44 and
            // 1x3 gives T430.
            Assert.Equal((int)上位机控制程序1.ReceiveDatas.E_MODEL.X44, di.ModeNumber);
            di.OutputTD = 3;
            Assert.Equal((int)上位机控制程序1.ReceiveDatas.E_MODEL.T44, di.ModeNumber);
            di.InputTD = 1;
            Assert.Equal((int)上位机控制程序1.ReceiveDatas.E_MODEL.T430, di.ModeNumber);
        }

        [Fact]
        public void Virtual_devices_get_distinct_macs_and_survive_a_save()
        {
            VirtualDevice_Table t = new VirtualDevice_Table();
            VirtualDevice_Info a = t.addVirtualDevice("A", "H904", "B", 36, 4, 4, 0);
            VirtualDevice_Info b = t.addVirtualDevice("B", "H2004", "B", 39, 4, 4, 0);
            Assert.NotEqual(a.VirtualMAC, b.VirtualMAC);
            Assert.Contains("MAC", a.VirtualMAC);
            // Deleting A frees its MAC, and the next new device takes it back instead of a fresh
            // one.
            t.DeleteVDInfo(new[] { new Device_Info { MAC = a.VirtualMAC } });
            Assert.Equal(a.VirtualMAC, t.addVirtualDevice("C", "H904", "B", 36, 4, 4, 0).VirtualMAC);

            MemoryStream ms = new MemoryStream();
            new BinaryFormatter().Serialize(ms, t);
            ms.Position = 0;
            VirtualDevice_Table back = (VirtualDevice_Table)new BinaryFormatter().Deserialize(ms);
            // Only B and C are left, with C added after B.
            Assert.Equal(2, back.VDInfoS.Count);
            Assert.Equal("C", back.VDInfoS[1].VirtualName);
        }

        [Fact]
        public void Virtual_version_name_parses_back_in_the_device_row()
        {
            VirtualDevice_Info v = new VirtualDevice_Table().addVirtualDevice("A", "H904", "B", 36, 2, 4, 1);
            Device_Info di = new Device_Info();
            // The packed VirtualVN string is read back by Device_Info's name parsing into model,
            // flow, version, program version and line mode.
            di.Name = v.VirtualVN;
            Assert.Equal("H904", di.Model);
            Assert.Equal("B", di.FlowNum);
            Assert.Equal("006118", di.Version);
            Assert.Equal(118, di.V_num);
            Assert.Equal(1, di.Line_mode);
        }

        [Fact]
        public void Saved_virtual_row_is_registered_once()
        {
            VirtualDevice_Table t = new VirtualDevice_Table();
            Device_Info real = new Device_Info { MAC = "00:11:22:33:44:55" };
            Device_Info virt = new Device_Info { MAC = "MAC7", AutoName = "V" };
            // A row with a real MAC is not registered and gives null.
            Assert.Null(t.addVirtualDevice(real));
            // The second add finds the existing entry and returns the same object, so nothing is
            // added twice.
            Assert.Same(t.addVirtualDevice(virt), t.addVirtualDevice(virt));
            Assert.Single(t.VDInfoS);
        }

        [Fact]
        public void Fir_order_ignores_trailing_zeros()
        {
            FIRInfo f = new FIRInfo(0);
            float[] fir = new float[512];
            fir[0] = 0.5f;
            fir[96] = -1f;
            fir[99] = 0.1f;
            f.setFIRData(fir, "", true);
            // The zeros after index 99 are not counted: the last nonzero tap at 99 gives an order
            // of 100.
            Assert.Equal(100, f.Order);
            Assert.Equal(2, f.TimeZero);
            // An empty name is stored as "---" and still counts as having a name.
            Assert.Equal("---", f.Name);
            Assert.True(f.isHasName);
            f.setFIRData(null, "x");
            Assert.False(f.isEnable);
            // Clearing the data disables the filter but leaves the last order in place.
            Assert.Equal(100, f.Order);
        }

        [Fact]
        public void Group_channels_are_kept_once_and_listed_by_device_in_channel_order()
        {
            Group_Table t = new Group_Table();
            t.addGroupItem(new SaveGroup_Info { MAC = "A", CH = 1 });
            t.addGroupItem(new SaveGroup_Info { MAC = "B", CH = 0 });
            t.addGroupItem(new SaveGroup_Info { MAC = "A", CH = 0 });
            // A second item for A channel 1 is ignored, so the first one, which has no name, is
            // kept.
            t.addGroupItem(new SaveGroup_Info { MAC = "A", CH = 1, Name = "again" });
            t.InitDeiveDatas_4_GroupData();
            Assert.Equal(3, t.groupData.Count);
            DeviceGroup_Info a = t.getDeviceGroup_Info("A");
            // A's channels are listed 0 then 1, although channel 1 was added first.
            Assert.Equal(new[] { 0, 1 }, a.CH_Groups.Select(g => g.SGInfo.CH));
            Assert.Null(a.CH_Groups[1].SGInfo.Name);
            Assert.Null(t.getDeviceGroup_Info("C"));
        }
    }
}
