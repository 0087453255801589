/*
 * Checks the shared tools: config values are saved to an ini file that several Configs instances
 * write in turn. Byte arrays are compared by content, names are packed into fixed zero-padded
 * fields, and Chinese text is reduced to pinyin initials.
 */
using System.IO;
using Xunit;
using 上位机控制程序1;

namespace Tests
{
    public class ToolTests
    {
        [Fact]
        public void Configs_are_written_and_read_back_by_a_new_instance()
        {
            // FilePath is static, so the test moves it to a temporary folder and restores it in
            // finally.
            string old = Configs.FilePath;
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            Configs.FilePath = Path.Combine(dir, "Configs.ini");
            try
            {
                Configs a = new Configs();
                Assert.Null(a.GetConfig("Theme"));
                a.UpdateConfig("Theme", "GL");
                Configs b = new Configs();
                b.UpdateConfig("NwareIP", "192.168.1.5");
                // a writes again after b: b's entry must not be lost.
                a.UpdateConfig("Theme", "White");
                Configs c = new Configs();
                Assert.Equal("White", c.GetConfig("Theme"));
                Assert.Equal("192.168.1.5", c.GetConfig("NwareIP"));
            }
            finally
            {
                Configs.FilePath = old;
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void Byte_arrays_compare_by_content()
        {
            Assert.True(Clipboard.compare_byteArr(new byte[] { 1, 2, 3 }, new byte[] { 1, 2, 3 }));
            Assert.False(Clipboard.compare_byteArr(new byte[] { 1, 2, 3 }, new byte[] { 1, 2, 4 }));
            // Arrays of different lengths do not match, even when the extra byte is zero.
            Assert.False(Clipboard.compare_byteArr(new byte[] { 1, 2 }, new byte[] { 1, 2, 0 }));
        }

        [Fact]
        public void Name_is_packed_into_a_fixed_field_and_read_back()
        {
            byte[] field = Clipboard.getBytes4Str("AMP-1", 16);
            Assert.Equal(16, field.Length);
            Assert.Equal((byte)'P', field[2]);
            // The unused bytes are zero, and BytestoString stops at the first zero.
            Assert.Equal(0, field[5]);
            Assert.Equal("AMP-1", Clipboard.BytestoString(field));
            // A field shorter than the text cuts it off.
            Assert.Equal("AMP", Clipboard.BytestoString(Clipboard.getBytes4Str("AMP-1", 3)));
        }

        [Fact]
        public void Pinyin_initials_of_a_Chinese_name()
        {
            // Each Chinese character becomes one uppercase initial, and all other characters are
            // kept as they are.
            Assert.Equal("GFKZ-1", Clipboard.GetPYString("功放控制-1"));
            Assert.Equal("ZGsh", Clipboard.GetPYString("中国sh"));
        }
}
}
