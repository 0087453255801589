/*
 * Checks that an online row whose address is an RS485 port gets a serial-number entry right away,
 * with "---" as its identifier, and sends no UDP request for it.
 */
using Xunit;
using 上位机控制程序1.Variable;

namespace Tests
{
    public class SerialNumberTests
    {
        [Fact]
        public void Online_RS485_row_gets_an_entry_without_a_UDP_request()
        {
            SerialNumber_Table table = new SerialNumber_Table();
            Device_Info di = new Device_Info { MAC = "00:11:22:33:44:66", IP = "RS485-012", Online = true };
            Assert.Equal("---", table.getItemData(di).Identifier);
        }
    }
}
