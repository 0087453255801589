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
    }
}
