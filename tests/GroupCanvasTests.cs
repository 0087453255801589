using Xunit;
using 上位机控制程序1.GroupFolder;

namespace Tests
{
    public class GroupCanvasTests
    {
        private static NGroupDeviceInfo unit(string mac, string ip, bool isVirtual)
        {
            NGroupDeviceInfo info = new NGroupDeviceInfo { MAC = mac, IP = ip, Name = mac, Virtual = isVirtual };
            for (int i = 0; i < 2; i++)
            {
                // The channels carry no IP yet, so changing them sends nothing.
                info.OutInfoLs.Add(new NGroupOutChInfo(i, 20, mac, null));
            }
            return info;
        }

        [Fact]
        public void Selecting_channels_assigns_them_to_the_design_group()
        {
            NGroupData data = new NGroupData();
            NGroupDeviceInfo u = unit("M1", null, false);
            data.AddNGDInfo(u);
            NGroupInfo g1 = new NGroupInfo { Index = 1 };
            NGroupInfo g2 = new NGroupInfo { Index = 2 };
            data.NGroupInfos.Add(g1);
            data.NGroupInfos.Add(g2);

            data.DesignIndex = 1;
            u.OutInfoLs[0].IsSelect = true;
            Assert.Equal(new[] { u.OutInfoLs[0] }, g1.Channels);

            // Choosing another group shows that group's members, and changes no group.
            data.DesignIndex = 2;
            Assert.False(u.OutInfoLs[0].IsSelect);
            Assert.Single(g1.Channels);
            Assert.Empty(g2.Channels);

            data.DesignIndex = 1;
            Assert.True(u.OutInfoLs[0].IsSelect);
            u.OutInfoLs[0].IsSelect = false;
            Assert.Empty(g1.Channels);
        }

        [Fact]
        public void A_placeholder_merges_with_a_real_unit_and_separates_again()
        {
            NGroupData data = new NGroupData();
            NGroupDeviceInfo placeholder = unit("V1", null, true);
            NGroupDeviceInfo real = unit("R1", null, false);
            real.OutInfoLs[1].Name = "Left";
            data.AddNGDInfo(placeholder);
            data.AddNGDInfo(real);
            Assert.True(placeholder.IsVirtual());

            data.MergeVirtual_RealInfo("V1", "R1");
            Assert.Single(data.ListBoxNGDInfos);
            Assert.True(placeholder.IsMatchVirtual());
            Assert.False(placeholder.IsVirtual());
            Assert.Equal("R1", placeholder.MAC);
            Assert.Equal("R1", placeholder.OutInfoLs[0].MAC);

            data.MergeVir2RealData("V1", "R1");
            Assert.Equal("Left", placeholder.OutInfoLs[1].Name);

            data.SeparateVirtual_RealInfo(placeholder);
            Assert.Equal(2, data.ListBoxNGDInfos.Count);
            Assert.Equal("V1", placeholder.MAC);
            Assert.True(placeholder.IsVirtual());
            Assert.Equal(new[] { 1, 2 }, new[] { data.ListBoxNGDInfos[0].ID, data.ListBoxNGDInfos[1].ID });
        }
    }
}
