using System;
using System.Net;
using 上位机控制程序1.Udp;

namespace 上位机控制程序1.Variable
{
    /// <summary>
    /// A virtual (offline) device, saved with VirtualDevice_Table in .svds files. VirtualMAC
    /// contains "MAC", which is how the device list tells virtual rows apart. DeviceMAC is the real
    /// device it is paired with ("" when none); SynData holds its sync data.
    /// </summary>
    [Serializable]
    public class VirtualDevice_Info
    {
        public string VirtualName { get; set; } = "";
        public string VirtualModel { get; set; } = "";
        public string VirtualMAC { get; set; } = "";
        public string VirtualFlow { get; set; } = "";
        public string VirtualVN { get; set; } = "";
        public int VirtualMaxGain { get; set; }
        public int VirtualInTD { get; set; }
        public int VirtualTD { get; set; }
        public int VirtualLineMode { get; set; }
        public string DeviceMAC { get; set; } = "";
        public byte[] SynData { get; set; }

        /// <summary>
        /// Reads the sync data of the real device at point into SynData, as UDP_tool.ExportSyn_FIR
        /// does. A null point (device not found or offline) does nothing.
        /// </summary>
        public void UploadSynData(IPEndPoint point)
        {
            if (point == null)
            {
                return;
            }
            UDP_tool.isReceiveSyn = false;
            UDP.setSendIP(point.Address.ToString());
            UDP.sendSync();
            int testnum = 0;
            do
            {
                MainWindow.Sleep(100);
                testnum++;
            } while (!UDP_tool.isReceiveSyn && testnum < 30);
            if (UDP_tool.isReceiveSyn)
            {
                SynData = QuanJu.BsTongbu.ToArray();
            }
            UDP_tool.showTip(TipIndex.tip, UDP_tool.isReceiveSyn);
        }

        /// <summary>
        /// Sends SynData to the real device at point, as UDP_tool.ImportSyn_FIR sends sync data.
        /// </summary>
        public void DownloadSynData(IPEndPoint point)
        {
            if (point == null || SynData == null)
            {
                return;
            }
            UDP.isRefresh = false;
            UDP.setSendIP(point.Address.ToString());
            UDP.isSendSuccess = false;
            UDP.SendStruct(Struct_test.Gongneng.setSync, 0, SynData);
            UDP_tool.waitSendSuccess(3);
            UDP_tool.showTip(TipIndex.tip, UDP.isSendSuccess);
            UDP.isRefresh = true;
        }
    }
}
