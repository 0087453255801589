using System.Collections.Generic;
using 上位机控制程序1.Udp;

namespace 上位机控制程序1.Variable
{
    /// <summary>
    /// The channels of one device in the designer, in channel order.
    /// </summary>
    public class DeviceGroup_Info
    {
        public string MAC { get; set; }
        public List<Group_Info> CH_Groups = new List<Group_Info>();

        public DeviceGroup_Info(string mac)
        {
            MAC = mac;
        }

        /// <summary>
        /// Reads each channel's input volume and output mute from the device, the way
        /// BasicGroup_Table.requestData does: the sentinels 9999 and 99 mean "no reply yet", and a
        /// value is kept only when its reply arrived within about 300 ms.
        /// </summary>
        public void requestGroupData()
        {
            Device_Info di = MainWindow.main_Table.getDeiveInfo_MAC(MAC);
            if (di == null || !di.Online || QuanJu.TestFalge)
            {
                return;
            }
            UDP.setSendIP(di.IP);
            foreach (Group_Info gi in CH_Groups)
            {
                QuanJu.ReInfo.CH = gi.SGInfo.CH;
                QuanJu.ReInfo.IP = gi.SGInfo.IP;
                QuanJu.Vol_CopyData = 9999;
                QuanJu.Mute_CopyData = 99;
                QuanJu.ReInfo.CH_Flag = 0;
                UDP.SendStruct(Struct_test.Gongneng.调音量, Struct_test.Responsed.请求测试, (byte)gi.SGInfo.CH, Struct_test.in_out_flag.输出);
                for (int j = 0; j < 30 && QuanJu.Vol_CopyData == 9999; j++)
                {
                    MainWindow.Sleep(10);
                }
                QuanJu.ReInfo.CH_Flag = 1;
                UDP.SendStruct(Struct_test.Gongneng.静音, Struct_test.Responsed.请求测试, (byte)gi.SGInfo.CH, Struct_test.in_out_flag.输入);
                for (int j = 0; j < 30 && QuanJu.Mute_CopyData == 99; j++)
                {
                    MainWindow.Sleep(10);
                }
                if (QuanJu.Vol_CopyData != 9999)
                {
                    gi.EQItem.Vol = QuanJu.Vol_CopyData;
                }
                if (QuanJu.Mute_CopyData != 99)
                {
                    gi.EQItem.Mute = QuanJu.Mute_CopyData == 0;
                }
            }
        }
    }
}
