using System.Text;
using Xunit;
using 上位机控制程序1;
using 上位机控制程序1.Udp;
using 上位机控制程序1.Variable;

namespace Tests
{
    public class SerialNumberTests
    {
        [Fact]
        public void Device_reply_fills_the_entry_of_its_mac()
        {
            SerialNumber_Table table = new SerialNumber_Table();
            table.getItemData(new Device_Info { MAC = "00:11:22:33:44:55", IP = "127.0.0.1" });
            Remote_server_struct reply = new Remote_server_struct
            {
                Local_mac_address = new byte[] { 0x00, 0x11, 0x22, 0x33, 0x44, 0x55 },
                Identifier = Clipboard.getBytes4Str("SN-0042", 16),
                RunTime = 3725
            };
            byte[] body = UDP_tool.StructToBytes(reply);
            table.setItemData((Remote_server_struct)UDP_tool.BytesToStuct(body, typeof(Remote_server_struct)));

            SerialNumber_Info info = table.getItemData("00:11:22:33:44:55");
            Assert.Equal("SN-0042", info.Identifier);
            Assert.Equal("1:02:05", info.RunTimeString);
            Assert.Null(table.getItemData("66:77:88:99:AA:BB"));
        }

        [Fact]
        public void Online_RS485_row_gets_an_entry_without_a_UDP_request()
        {
            SerialNumber_Table table = new SerialNumber_Table();
            Device_Info di = new Device_Info { MAC = "00:11:22:33:44:66", IP = "RS485-012", Online = true };
            Assert.Equal("---", table.getItemData(di).Identifier);
        }
    }
}
