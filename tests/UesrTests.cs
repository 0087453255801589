/*
 * Checks that a password survives encryption and decryption, and that a rank password is accepted
 * only for its own rank.
 */
using Xunit;
using 上位机控制程序1;

namespace Tests
{
    public class UesrTests
    {
        [Fact]
        public void Password_encryption_round_trips()
        {
            string code = Uesr.encryption_PWD("a1b2c3d");
            // The stored form must differ from the plain text.
            Assert.NotEqual("a1b2c3d", code);
            Assert.Equal("a1b2c3d", Uesr.cracking_PWD(code));
        }

        [Fact]
        public void Rank_password_is_checked_against_its_rank()
        {
            Assert.True(Uesr.judgeRankPwd(1, Uesr.PWD_rank1));
            Assert.False(Uesr.judgeRankPwd(1, Uesr.PWD_rank2));
            // Rank 4 is not accepted with the rank 1 password.
            Assert.False(Uesr.judgeRankPwd(4, Uesr.PWD_rank1));
            Assert.False(Uesr.judgeRankPwd(1, Uesr.PWD_ranks));
        }
    }
}
