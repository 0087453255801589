/*
 * Holds the device rows shown in the main list and keeps them ordered and numbered. Rows come from
 * broadcast replies, saved configuration, demo or virtual definitions. A broadcast row is matched
 * to an existing row by MAC, and its position comes from getStateRank through getSortIndex unless
 * the fixed sort setting is on. Each row's ID is its 1-based position, restored by refreshID, and
 * the search methods return ID - 1 as a zero-based index. Deleting rows also removes their entries
 * from the shared UDP search-IP list and, for offline rows, the RS485 map.
 */
using 上位机控制程序1.MyTool;
using 上位机控制程序1.Udp;
using 上位机控制程序1.XamlData;
using System;
using System.Text;
using System.Windows;
using System.Net;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Windows.Controls;
using System.Security.Cryptography;
using System.Windows.Controls.Primitives;
using Newtonsoft.Json;

namespace 上位机控制程序1.Variable
{
    public class Main_Table
    {
        public ObservableCollection<Device_Info> Main_DeivesData = new ObservableCollection<Device_Info>();

        //添加数据进表格
        public Device_Info addDeives(Struct_test.Basic_information basic, string ip, string mac)
        {
            // The name is decoded with Encoding.Default and trailing NUL padding is trimmed. A
            // name shorter than 17 characters after trimming is rejected and null is returned.
            string tempName = Encoding.Default.GetString(basic.Machine_name);
            string basicMachineName = tempName.TrimEnd('\0');
            if (basicMachineName.Length < 17)
            {
                return null;
            }

            // This may replace ip with a free address before the row is matched and stored, so the
            // row records the new address.
            if (Uesr.IsAutoMatchIP(basicMachineName))
            {
                ip = AutoMatchIP(basic.Local_mac_address, ip, mac);
            }
          
            var select_item = from item in Main_DeivesData
                 where item.MAC.Equals(mac)
                 select item;
            Device_Info di = null;
           
            if (select_item.Count() > 0)
            {
                di = select_item.First();
                int oldBufferNum = di.State_num;
                di.setDevice_Info(basic, ip);

                // The row moves only when its state number changed. When getSortIndex finds no
                // place, it returns Count, and the row is left where it is.
                if (oldBufferNum != di.State_num && !SoftwareTool.IsFixedMainSort())
                {
                    int oldIndex = Main_DeivesData.IndexOf(di);
                    int newIndex = getSortIndex(di.State_num, oldIndex);
                    if (newIndex < Main_DeivesData.Count)
                    {
                        Main_DeivesData.Move(oldIndex, newIndex);                      
                    }
                }
                // The row is also recorded as MainWindow.Remote_device when it answers from the
                // address UDP is currently sending to in remote mode.
                if (UDP.Is_Remote && UDP.SEND_IP.Address.ToString() == ip)
                {
                    MainWindow.Remote_device = di;
                }
            }
            else
            {
                di = new Device_Info(basic, ip);
                di.ID = Main_DeivesData.Count + 1;
                // Passing Count as the old index excludes no row, so the row is inserted before
                // the first row of equal or lower rank.
                int index = getSortIndex(di.State_num, di.ID - 1);
                if (index >= Main_DeivesData.Count || SoftwareTool.IsFixedMainSort())
                {                   
                    Main_DeivesData.Add(di);
                }
                else
                {
                    Main_DeivesData.Insert(index, di);                  
                }
                if (UDP.Is_Remote && UDP.SEND_IP.Address.ToString() == ip)
                {
                    MainWindow.Remote_device = di;
                }
            }
            
            refreshID();
            return di;
        }

        /// <summary>
        /// Loads a saved configuration entry. An IP prefixed "RS" ("RS485-" and three digits)
        /// registers its address under the MAC for RS485. A prefix "M" is stripped and the rest is
        /// added to the search list.
        /// </summary>
        public void addDeives(ConfingItems_E ce)
        {
            Device_Info di = new Device_Info(ce);
            // Counts MainWindow.main_Table rather than this instance. The ID is corrected only
            // when something later calls refreshID.
            di.ID = MainWindow.main_Table.Main_DeivesData.Count + 1;

            if (di.IP.StartsWith("RS"))
            {
                byte a = 0;
                // An address that is not three trailing digits is not registered for RS485.
                if (byte.TryParse(di.IP.Substring(di.IP.Length - 3, 3), out a))
                {
                    UDP.Rs485.RS485_Pdata.Add(di.MAC, a);
                }
            }
           
            if (di.IP.StartsWith("M"))
            {
                // Only the first character is removed, so the row keeps the bare address and the
                // search list receives the same string.
                di.IP = di.IP.Remove(0, 1);
                UDP_tool.SearchDeviceIPs.Add(di.IP);
            }

            // A virtual row is shown as addVirtualDeives shows it.
            if (MainWindow.VDevicesTable.addVirtualDevice(di) != null)
            {
                di.State = "Virtual";
                di.IpMode = 2;
            }
            MainWindow.main_Table.Main_DeivesData.Add(di);         
        }

        /// <summary>
        /// Rows are kept in descending rank order. Returns the first position i, other than
        /// index_old, whose row ranks at or below stateNum's rank, or Count if there is none.
        /// </summary>
        public int getSortIndex(int stateNum, int index_old)
        {
            int newIndex = Main_DeivesData.Count;
            int rank = getStateRank(stateNum);

            for (int i = 0; i < Main_DeivesData.Count; i++)
            {
                int inNewRank = getStateRank(Main_DeivesData[i].State_num);
                // A match after index_old is reduced by one because ObservableCollection.Move
                // removes the row before inserting it. Example: ranks [4,3,2,1] with row 0
                // changing to rank 1. The match is at i = 3, giving 2, so Move(0, 2) yields
                // [3,2,new,1].
                if (rank >= inNewRank && index_old != i)
                {
                    newIndex = i;
                    if (newIndex <= index_old)
                    {
                        break;
                    }
                    newIndex--;
                    break;
                }
            }
            return newIndex;
        }

        //添加演示机器进表格
        public void addDemoDeives(string aName, string model, int input, int output, int v_tag, int v_num, int maxGain)
        {
            // Overloads fill in flowNum "0" and lineMode 0.
            addDemoDeives(aName, model, input, output, v_tag, v_num, maxGain, "0", 0);
        }
        public void addDemoDeives(string aName, string model, int input, int output, int v_tag, int v_num,int maxGain, string flowNum)
        {
            addDemoDeives(aName, model, input, output, v_tag, v_num, maxGain, flowNum, 0);
        }
        public void addDemoDeives(string aName, string model, int input, int output, int v_tag, int v_num,int maxGain, string flowNum,int lineMode)
        {
            Device_Info di = new Device_Info();
            di.AutoName = aName;
            di.Model = model;
            // The lower-case "mac" prefix is what deleteDemoDeives and IsHasOnline use to
            // recognise demo rows.
            di.MAC = "mac" + Main_DeivesData.Count;//机器MAX地址
            di.IP = "192.168.0.1";
            di.InputTD = input;
            di.OutputTD = output;
            di.V_Tag = v_tag;
            di.V_num = v_num;
            di.FlowNum = flowNum;
            di.MaxGain = maxGain;
            di.Line_mode = lineMode;
            di.ID = Main_DeivesData.Count + 1;
            Main_DeivesData.Add(di);
        }
        public void addDemoDeives(string aName, string model, int input, int output, string v_device, int v_num, int maxGain, string flowNum, int lineMode)
        {
            Device_Info di = new Device_Info();
            di.AutoName = aName;
            di.Model = model;
            di.MAC = "mac" + Main_DeivesData.Count;//机器MAX地址
            di.IP = "192.168.0.1";
            di.InputTD = input;
            di.OutputTD = output;
            di.V_devcie = v_device;
            di.V_num = v_num;
            // Unlike the overload above, this one sets V_devcie and builds Version from it and
            // v_num. V_Tag is left unset.
            di.Version = v_device + v_num.ToString();
            di.FlowNum = flowNum;
            di.MaxGain = maxGain;
            di.Line_mode = lineMode;
            di.ID = Main_DeivesData.Count + 1;
            Main_DeivesData.Add(di);
        }

        public void addVirtualDeives(VirtualDevice_Info vdi)
        {
            Device_Info di = new Device_Info();
            di.AutoName = vdi.VirtualName;
            di.MAC = vdi.VirtualMAC;
            di.IP = "";
            di.InputTD = vdi.VirtualInTD;         
            di.OutputTD = vdi.VirtualTD;
            // The default Version is "006118". Flow "n" or "r" gives "102118". With
            // IsIAG_Software, flow "n" or "q" gives "202118", which overrides the previous value
            // for "n". A model containing "(119)" overrides all of these with "006119".
            di.V_devcie = "006";
            di.V_num = 118;
            di.Version = "006118";
            di.Name = vdi.VirtualVN; ;
            di.Model = vdi.VirtualModel;

            if (vdi.VirtualFlow == "n" || vdi.VirtualFlow == "r")
            {
                di.Version = "102118";             
            }
            if (Uesr.IsIAG_Software())
            {
                if (vdi.VirtualFlow == "n" || vdi.VirtualFlow == "q")
                {
                    di.Version = "202118";
                }
            }

            if (vdi.VirtualModel.Contains("(119)"))
            {
                di.V_devcie = "006";
                di.V_num = 119;
                di.Version = "006119";
            }
           
            di.FlowNum = vdi.VirtualFlow;
            di.MaxGain = vdi.VirtualMaxGain;
            di.Line_mode = vdi.VirtualLineMode;
            di.ID = Main_DeivesData.Count + 1;
            di.Online = false;
            di.State = "Virtual";
            di.IpMode = 2;
            Main_DeivesData.Add(di);
        }

        //删除机器
        public void deleteDeives(Device_Info[] items)
        {
            if (items != null)
            {              
                // Each row's IP leaves the search list. The RS485 entry is removed only when the
                // row is offline.
                foreach (var item in items)
                {                    
                    if (UDP_tool.SearchDeviceIPs.Contains(item.IP))
                    {
                        UDP_tool.SearchDeviceIPs.Remove(item.IP);
                    }
                    if (UDP.Rs485.RS485_Pdata.ContainsKey(item.MAC) && !item.Online)
                    {
                        UDP.Rs485.RS485_Pdata.Remove(item.MAC);
                    }

                    Main_DeivesData.Remove(item);             
                }
                refreshID();
            }
        }
        public void deleteDeives(string mac)
        {
            var select_item = from item in Main_DeivesData
                              where item.MAC.Equals(mac)
                              select item;
            // ToArray takes a snapshot first, so removing rows does not modify the collection the
            // query is still reading.
            deleteDeives(select_item.ToArray());        
        }
        //删除演示机器
        public void deleteDemoDeives()
        {       
            // Rows are removed through a copied list, because removing from Main_DeivesData while
            // enumerating it would throw. The same applies in deleteVirtualDeives.
            List<Device_Info> item = Main_DeivesData.ToList<Device_Info>();
            for (int j = 0; j < item.Count; j++)
            {
                if (item[j].MAC.Contains("mac"))
                {
                    Main_DeivesData.Remove(item[j]);
                }
            }
            refreshID();
            item = null;
        }
        public void deleteVirtualDeives()
        {
            List<Device_Info> item = Main_DeivesData.ToList<Device_Info>();
            for (int j = 0; j < item.Count; j++)
            {
                // Contains is case-sensitive, so demo rows with a lower-case "mac" are not removed
                // here.
                if (item[j].MAC.Contains("MAC"))
                {
                    Main_DeivesData.Remove(item[j]);
                }
            }
            refreshID();
            item = null;
        }
        //通过名字查找机器
        public int[] seachName1(string findName)
        {

            var select_item = from item in Main_DeivesData
                              where item.AutoName.Contains(findName)
                              select item;
            // Indexes are ID - 1, which holds only while IDs are contiguous positions as refreshID
            // keeps them.
            int[] result = new int[select_item.Count()];
            int ta = -1;
            foreach (var item in select_item)
            {

                ta++;
                result[ta] = item.ID - 1;
            }
            // With no plain substring match, the search falls back to seachName2, so the result
            // can be null.
            if (ta == -1)
            {
                return seachName2(findName);
            }
            return result;
        }
        public int[] seachName2(string Fdstr)
        {
            List<int> result = new List<int>();
            // Both the query and each AutoName are converted with Clipboard.GetPYString and
            // lower-cased before the substring test. Returns null rather than an empty array when
            // nothing matches.
            Fdstr = Clipboard.GetPYString(Fdstr).ToLower();
            string mc = "";
            foreach (var item in Main_DeivesData)
            {
                mc = Clipboard.GetPYString(item.AutoName).ToLower();
                if (mc.Contains(Fdstr))
                {
                    result.Add(item.ID - 1);
                }
                mc = "";
            }
            if (result.Count < 1)
            {
                return null;
            }
            return result.ToArray();

        }
        public bool isHasUSBdevice()
        {
            // True when at least one online row has FlowNum "f".
            int a = Main_DeivesData.Count(ite => ite.FlowNum.Equals("f") && ite.Online);
            return (a>0);
        }
        public bool IsContainDevice4IP(string IP)
        {
            var select = from item in Main_DeivesData
                     where item.IP.Equals(IP)
                     select item;         
            return select.Count() > 0;
        }
        //刷新机器列表ID
        public void refreshID()
        {
            for (int i = 0; i < Main_DeivesData.Count; i++)
            {
                Main_DeivesData[i].ID = i + 1;
            }
        }
        //重新排序
        public void SortByState()
        {
            // Selection sort in descending rank. The strict < keeps the first highest row, and
            // Move shifts the rows between it and position j down by one, so rows of equal rank
            // keep their order. Each ID is fixed as its position is settled.
            for (int i = Main_DeivesData.Count, j = 0; j < i; j++)
            {
                int maxIndex = j;
                int maxRank = getStateRank(Main_DeivesData[j].State_num);

                for (int k = j + 1; k < i; k++)
                {
                    int rank = getStateRank(Main_DeivesData[k].State_num);
                    if (maxRank < rank)
                    {
                        maxIndex = k;
                        maxRank = rank;
                    }
                }

                if (maxIndex != j)
                {
                    Main_DeivesData.Move(maxIndex, j);                
                }
                Main_DeivesData[j].ID = j + 1;
            }
        }

        public int getStateRank(int num)
        {
            // Higher numbers sort first: 2, 6, 7 give 4; 3, 4, 5, 9 give 3; 0, 8 give 2; 1 gives
            // 1. Any other state gives 0 and sorts last.
            int result = 0;
            switch (num)
            {
                case 3:
                case 4:
                case 5:
                case 9:
                    result = 3;
                    break;
                case 0:
                case 8:
                    result = 2;
                    break;
                case 1:
                    result = 1;
                    break;
                case 2:
                case 6:
                case 7:
                    result = 4;
                    break;
            }
            return result;
        }

        public Device_Info getDeiveInfo_MAC(string mac)
        {
            var select_item = from item in Main_DeivesData
                              where item.MAC.Equals(mac)
                              select item;

            if (select_item.Count() > 0)
            {
                return select_item.First();
            }
            return null;
        }

        public Device_Info getDeiveInfo_IP(string IP)
        {
            var select_item = from item in Main_DeivesData
                              where item.IP.Equals(IP)
                              select item;

            // When several rows share the IP, the first online one is preferred. Otherwise the
            // first match is returned, or null if none.
            if (select_item.Count() > 1)//存在两条或以上ip相同的记录
            {
                for (int i = 0; i < select_item.Count(); i++)
                {
                    if (select_item.ElementAt(i).Online)
                    {
                        return select_item.ElementAt(i);//优先替换在线的
                    }
                }             
            }
            if (select_item.Count() > 0)
            {                
                return select_item.First();
            }
            return null;
        }

        public string AutoMatchIP(byte[] bs_mac, string IP, string mac)
        {
            // Acts only when the local UDP address starts with "169.254." and MainWindow.cw is not
            // visible. In every other case the reported IP is returned unchanged.
            if (!UDP.getUDPIp().StartsWith("169.254.") || MainWindow.cw.IsVisible)
            {
                return IP;
            }          

            // A conflict is another online row with a different MAC that already uses the address.
            var select_item = from item in Main_DeivesData
                              where item.IP.Equals(IP) && item.Online && !item.MAC.Equals(mac)
                              select item;
            if (select_item.Count() > 0)
            {
                byte[] buffer = IPAddress.Parse(IP).GetAddressBytes();
                string ip = "";
                if (buffer == null || buffer.Length != 4)
                {
                    return IP;
                }
                for (int i = 1; i <= 255; i++)
                {
                    buffer[3]++;
                    if (buffer[3] != 0 && buffer[3] != 255)
                    {
                        ip = new IPAddress(buffer).ToString();
                        if (!ip.Equals(UDP.getUDPIp()))
                        {                          
                            var t = from item in Main_DeivesData
                                    where item.IP.Equals(ip) && item.Online && !item.MAC.Equals(mac)
                                    select item;
                            if (t.Count() <= 0)
                            {
                                break;
                            }
                        }                     
                    }
                }
                // The chosen address bytes and the device MAC bytes are sent together to the
                // device's current address. setSendIP changes the shared send target as a side
                // effect.
                byte[] t_IP_Mac = UDP_tool.byteMerger(buffer, bs_mac);
                UDP.setSendIP(@IP);
                UDP.SendStruct(Struct_test.Gongneng.可支持的功能, 0, Struct_test.in_out_flag.输出, t_IP_Mac);
                return ip;
            }
            return IP;
        }

        public bool IsHasOnline()
        {
            foreach (Device_Info item in Main_DeivesData)
            {
                // Demo ("mac") and virtual ("MAC") rows are ignored, so only real online devices
                // count.
                if (!item.MAC.Contains("MAC") && !item.MAC.Contains("mac") && item.Online)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
