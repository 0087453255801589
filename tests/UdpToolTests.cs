/*
 * Checks the UDP helper functions: the 3-byte check code for a payload, that a struct is not built
 * from too few bytes, and address matching against a netmask.
 */
using System.Linq;
using Xunit;
using 上位机控制程序1.Udp;

namespace Tests
{
    public class UdpToolTests
    {
        [Fact]
        public void Check_code_holds_length_and_sum()
        {
            byte[] payload = Enumerable.Repeat((byte)30, 10).ToArray();
            // Fixes the exact check code for ten bytes of 30.
            Assert.Equal(new byte[] { 0x00, 0x0D, 0x39 }, UDP_tool.getCheckCode(payload));
        }

        [Fact]
        public void Too_few_bytes_give_no_struct()
        {
            // A long needs 8 bytes, so a single byte gives null instead of an exception.
            Assert.Null(UDP_tool.BytesToStuct(new byte[1], typeof(long)));
        }

        [Fact]
        public void Address_matches_a_mask_that_splits_an_octet()
        {
            // 255.255.254.0: the odd third octet is a host bit, and only x.x.3.255 is the broadcast.
            Assert.True(UDP_tool.IsMatchIP_Netmask("192.168.3.10", "255.255.254.0"));
            // With the last bit of the third octet a host bit, x.x.3.255 has all host bits set, so
            // it is refused.
            Assert.False(UDP_tool.IsMatchIP_Netmask("192.168.3.255", "255.255.254.0"));
        }
    }
}
