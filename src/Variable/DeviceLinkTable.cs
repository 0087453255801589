/*
 * Keeps one shared table of DeviceLinkData entries keyed by MAC. It saves the table as XAML text
 * inside an XML file and reloads it from there. It also copies one channel setting change to the
 * linked channels of the same device, using UDP. The static wrappers all work on the single
 * instance mDeviceLinkTable. SendDeviceData finds the device's entry, asks it for the linked
 * channel indexes, and sends one command per index. It then stores the same value on the matching
 * channel object. The static IsLinking and OldLink fields stop the same value from being sent
 * again while a send loop is running.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Windows;
using System.Net;
using Struct_test;
using System.Xaml;

namespace 上位机控制程序1.Variable {
    public class DeviceLinkTable {

        /// <summary>
        /// Entries are compared by MAC. When entries are added only through AddData, the list holds
        /// at most one entry per MAC.
        /// </summary>
        public List<DeviceLinkData> DeviceLinkLs = new List<DeviceLinkData>();

        /// <summary>
        /// Shared instance used by the static SaveDeviceLinkData, ReadDeviceLinkData and any other
        /// caller that needs the table.
        /// </summary>
        public static DeviceLinkTable mDeviceLinkTable = new DeviceLinkTable();

        /// <summary>
        /// Replaces an existing entry with the same MAC instead of adding a duplicate. A null
        /// argument is ignored.
        /// </summary>
        public void AddData(DeviceLinkData data) {
            if (data == null) return;
            IEnumerable<DeviceLinkData> mm = DeviceLinkLs.Where(item => item.MAC.Equals(data.MAC));
            if (mm.Count() > 0) {
                DeviceLinkLs.Remove(mm.First());
            }
            DeviceLinkLs.Add(data);
        }

        public int getDataCount() {
            return DeviceLinkLs.Count();
        }

        /// <summary>
        /// Unlike IsLinkData, this creates a new DeviceLinkData for an unknown device, registers it
        /// and returns it, so the result is never null.
        /// </summary>
        public DeviceLinkData getLinkData(Device_Info di) {
            IEnumerable<DeviceLinkData> mm = DeviceLinkLs.Where(item => di.MAC.Equals(item.MAC));
            if (mm.Count() > 0) {
                return mm.First();
            }
            DeviceLinkData data = new DeviceLinkData(di);
            this.AddData(data);
            return data;
        }

        public bool IsLinkData(Device_Info di) {
            IEnumerable<DeviceLinkData> mm = DeviceLinkLs.Where(item => di.MAC.Equals(item.MAC));
            return mm.Count() > 0;
        }

        /// <summary>
        /// 保存数据
        /// </summary>
        public void SaveDeviceLinkDatas() {
            // Drops entries whose MAC main_Table no longer knows. The i-- keeps the index on the
            // element that shifted down. For example, in [A, B, C] with B unknown, B is removed at
            // index 1, i goes back to 0 and then up to 1, which is now C.
            for (int i = 0; i < DeviceLinkLs.Count; i++) {
                Device_Info di = MainWindow.main_Table.getDeiveInfo_MAC(DeviceLinkLs[i].MAC);
                if (di == null) {
                    DeviceLinkLs.RemoveAt(i);
                    i--;
                }
            }
            string fileName = Environment.CurrentDirectory + "/LinkData";
            XElement root = new XElement("Root");
            // The list is serialized to a XAML string and stored as the text content of LinkDatas.
            // ReadDeviceLinkDatas reads it back through Value.
            XElement ref1 = new XElement("LinkDatas", XamlServices.Save(DeviceLinkLs));
            root.Add(ref1);
            root.Save(fileName, SaveOptions.OmitDuplicateNamespaces); //OmitDuplicateNamespaces 消除xamlsave 自动生成的如同xmlns:d1p1的命名空间
        }

        /// <summary>
        /// 读取数据
        /// </summary>
        public void ReadDeviceLinkDatas() {
            string fileName = Environment.CurrentDirectory + "/LinkData";
            try {
                XElement root = XElement.Load(fileName);
                if (root == null) return;
                // Loaded entries are merged through AddData, so an entry for a MAC already in the
                // table replaces it. Any exception, such as a missing file or a missing LinkDatas
                // element, is swallowed and the table stays as it was.
                object ob = Clipboard.getObject_XmlString(root.Element("LinkDatas").Value);
                if (ob != null && ob is List<DeviceLinkData>) {
                    List<DeviceLinkData> list = ob as List<DeviceLinkData>;
                    foreach (DeviceLinkData d in list) {
                        this.AddData(d);
                    }
                }
            } catch {

            }
        }

        /// <summary>
        /// Set only for the length of the send loop in SendDeviceData.
        /// </summary>
        private static bool IsLinking = false;

        private static object OldLinkData = null;
        private static string OldLinkName = "";

        /// <summary>
        /// 发送数据
        /// </summary>
        public bool SendDeviceData(string PropertyName, int index, object data, Device_Info di) {
            if (!IsLinkData(di)) return false;
            // While a loop is running, a call with the same property name and the same data object
            // returns true without sending. The check uses == on object, which is reference
            // equality, so an equal value boxed separately does not match.
            if (IsLinking && OldLinkName.Equals(PropertyName) && OldLinkData == data) return true;
            if (di == null || !IsLinkFunction(di)) return false;
            DeviceLinkData link = this.getLinkData(di);
            Int32[] IsLs = null;
            // Maps the property name to a link kind and to the input or output side. "Phase" uses
            // the input side of Polarity and "Polarity" uses the output side. Any other name
            // returns false.
            switch (PropertyName) {
                case "muteInput":
                    IsLs = link.getIndexs_In(LinkDataName.Mute, index);
                    break;
                case "muteOut":
                    IsLs = link.getIndexs_Out(LinkDataName.Mute, index);
                    break;
                case "VolumeInput":
                    IsLs = link.getIndexs_In(LinkDataName.Vol, index);
                    break;
                case "VolumeOut":
                    IsLs = link.getIndexs_Out(LinkDataName.Vol, index);
                    break;
                case "DelayInput":
                    IsLs = link.getIndexs_In(LinkDataName.Delay, index);
                    break;
                case "DelayOut":
                    IsLs = link.getIndexs_Out(LinkDataName.Delay, index);
                    break;
                case "Phase":
                    IsLs = link.getIndexs_In(LinkDataName.Polarity, index);
                    break;
                case "Polarity":
                    IsLs = link.getIndexs_Out(LinkDataName.Polarity, index);
                    break;
                default:
                    return false;
            }
            if (IsLs == null) return false;
            // The hint is shown once per link entry, because the flag is set before the tip is
            // called.
            if (!link.IsHintPopup) {
                link.IsHintPopup = true;
                MyTool.TipTools.showLinkHintTip();
            }
            // IPAddress.Parse throws a FormatException if di.IP is not a valid address.
            IPEndPoint point = new IPEndPoint(IPAddress.Parse(di.IP), Udp.UDP.DevicePort);
            IsLinking = true;
            OldLinkData = data;
            OldLinkName = PropertyName;
            for (int i = 0; i < IsLs.Length; i++) {
                // Each index is cast to byte, so any index above 255 wraps around.
                byte ch = (byte)IsLs[i];
                switch (PropertyName) {
                    case "muteInput":
                        // Mute is inverted on the wire: true sends 0 and false sends 1. Phase and
                        // polarity, further down, send 1 for true.
                        byte mt = 1; if ((bool)data) mt = 0;
                        Udp.UDP.sendSpecifyIP(Gongneng.list_Data_MUTE, Responsed.HaveOrck, ch, in_out_flag.input, mt, point);
                        Clipboard.getCHInput(ch).SetValue(Channels.muteInputProperty, data);
                        break;
                    case "muteOut":
                        byte mtOut = 1; if ((bool)data) mtOut = 0;
                        Udp.UDP.sendSpecifyIP(Gongneng.list_Data_MUTE, Responsed.HaveOrck, ch, in_out_flag.output, mtOut, point);
                        Clipboard.getCHOutput(ch).SetValue(Channels_out.muteOutProperty, data);
                        break;
                    case "VolumeInput":
                        // data must be a boxed double. It is unboxed first and then narrowed to
                        // float, so a boxed int or float throws InvalidCastException.
                        float vol = (float)(double)data;
                        Udp.UDP.sendSpecifyIP(Gongneng.list_Data_VOLUME, Responsed.HaveOrck, ch, in_out_flag.input, vol, point);
                        Clipboard.getCHInput(ch).SetValue(Channels.VolumeInputProperty, data);
                        break;
                    case "VolumeOut":
                        float volOut = (float)(double)data;
                        Udp.UDP.sendSpecifyIP(Gongneng.list_Data_VOLUME, Responsed.HaveOrck, ch, in_out_flag.output, volOut, point);
                        Clipboard.getCHOutput(ch).SetValue(Channels_out.VolumeOutProperty, data);
                        break;
                    case "DelayInput":
                        float delayIn = (float)(double)data;
                        Udp.UDP.sendSpecifyIP(Gongneng.list_Data_DELAY, Responsed.HaveOrck, ch, in_out_flag.input, delayIn, point);
                        Clipboard.getCHInput(ch).SetValue(Channels.DelayInputProperty, data);
                        break;
                    case "DelayOut":
                        float d1 = (float)(double)data;
                        Udp.UDP.sendSpecifyIP(Gongneng.list_Data_DELAY, Responsed.HaveOrck, ch, in_out_flag.output, d1, point);
                        Clipboard.getCHOutput(ch).SetValue(Channels_out.DelayOutProperty, data);
                        break;
                    case "Phase":
                        byte phase = 0; if ((bool)data) phase = 1;
                        Udp.UDP.sendSpecifyIP(Gongneng.list_Data_PHASE, Responsed.HaveOrck, ch, in_out_flag.input, phase, point);
                        Clipboard.getCHInput(ch).SetValue(Channels.PhaseProperty, data);
                        break;
                    case "Polarity":
                        byte Polarity = 0; if ((bool)data) Polarity = 1;
                        Udp.UDP.sendSpecifyIP(Gongneng.list_Data_PHASE, Responsed.HaveOrck, ch, in_out_flag.output, Polarity, point);
                        Clipboard.getCHOutput(ch).SetValue(Channels_out.PolarityProperty, data);
                        break;
                }
                // Waits 20 ms between channel commands to the same device.
                MainWindow.Sleep(20);
                Console.WriteLine(PropertyName + " 发送数据 " + ch + " --- " + data);
            }
            IsLinking = false;
            return true;
        }

        /// <summary>
        /// If the table is empty, a default entry is added before saving.
        /// </summary>
        public static void SaveDeviceLinkData() {
            if (mDeviceLinkTable.getDataCount() < 1) {
                mDeviceLinkTable.AddData(new DeviceLinkData());
            }
            mDeviceLinkTable.SaveDeviceLinkDatas();
        }

        public static void ReadDeviceLinkData() {
            mDeviceLinkTable.ReadDeviceLinkDatas();
        }

        /// <summary>
        /// Two conditions must both hold. Uesr.IsFentetro_Software() must return true, and the
        /// device must have FlowNum "B" with V_num of at least 118. For example, V_num 117 returns
        /// false and V_num 118 returns true.
        /// </summary>
        public static bool IsLinkFunction(Device_Info di) {
            if (!Uesr.IsFentetro_Software()) return false;
            if (di.FlowNum=="B" && di.V_num >= 118) {//支持内置处理器固件版本为118的数字功放
                return true;
            }
            return false;
        }

    }
}
