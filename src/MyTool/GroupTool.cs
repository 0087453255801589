/*
 * Keeps channel groupings per device and tracks which of one device's eight channels are taken.
 * ReadGroupData loads the XML file at defaultPath and passes the text of its Data element to
 * Clipboard.getObject_XmlString. When that returns a List<SaveGroup_Table>, LoadgTable rebuilds
 * the static gTable with one GroupedInfo per MAC. initDeviceGrouped then copies one device's
 * channels from gTable into the static CH_Groupeds flags, which IsGrouped and setIsGrouped read
 * and write. Both stores are static, so the program holds one table and one device's flags at a
 * time, and the flags must be set up for a device before they are queried.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1.MyTool
{
    public class GroupTool
    {
        public static string defaultPath = Environment.CurrentDirectory + "/GroupPageData.sg";
        private static GroupedTable gTable = new GroupedTable();

        /// <summary>
        /// One entry per MAC, holding that MAC and the distinct channels recorded for it, in the
        /// order they were first seen.
        /// </summary>
        public class GroupedInfo
        {
            public string MAC;
            public List<int> CHs = new List<int>();

            public GroupedInfo(SaveGroup_Info sgi)
            {
                CHs.Add(sgi.CH);
                MAC = sgi.MAC;
            }

            //对比MAC
            public bool Contrast(string mac)
            {
                // This is an ordinal, case-sensitive comparison, so MACs that differ only in
                // letter case count as different devices.
                return MAC.Equals(mac);
            }
            //添加通道
            public void AddCH(int CH)
            {
                if (!CHs.Contains(CH))
                {
                    CHs.Add(CH);
                }
            }
        }
        public class GroupedTable
        {
            public List<GroupedInfo> GroupedInfoS = new List<GroupedInfo>();

            /// <summary>
            /// Merges records by MAC with a linear search. For example, (A,1), (A,3), (B,1), (A,1)
            /// gives A with [1, 3] and B with [1].
            /// </summary>
            public void addInfo(SaveGroup_Info sgi)
            {
                foreach (GroupedInfo gi in GroupedInfoS)
                {
                    if (gi.Contrast(sgi.MAC))
                    {
                        gi.AddCH(sgi.CH);
                        return;
                    }
                }
                GroupedInfoS.Add(new GroupedInfo(sgi));
            }

            public List<int> getDeviceCHs(Device_Info device)
            {
                foreach (GroupedInfo gi in GroupedInfoS)
                {
                    if (gi.Contrast(device.MAC))
                    {
                        // Returns the stored list itself, so a caller that changes it changes the
                        // table.
                        return gi.CHs;
                    }
                }
                // No MAC matched; initDeviceGrouped treats this the same as a device with no
                // channels.
                return null;
            }
        }
        public static void LoadgTable(List<SaveGroup_Table> SGTables)
        {
            // A null argument leaves the current table untouched. Otherwise the table is cleared
            // first, so a reload replaces the old entries instead of adding to them.
            if (SGTables == null)
            {
                return;
            }
            gTable.GroupedInfoS.Clear();
            foreach (SaveGroup_Table sgt in SGTables)
            {
                if (sgt != null)
                {
                    foreach (SaveGroup_Info sgi in sgt.GroupData)
                    {
                        gTable.addInfo(sgi);
                    }
                }
            }
        }

        //读取该目录下的.sg文件
        public static void ReadGroupData()
        {
            if (!File.Exists(defaultPath))
            {
                return;
            }
            XElement xe;
            XmlReaderSettings settings = new XmlReaderSettings();
            // DTDs are prohibited and no resolver is set, so a file that contains a DTD fails to
            // load with an exception instead of expanding entities or fetching external resources.
            settings.DtdProcessing = DtdProcessing.Prohibit;
            settings.XmlResolver = null;
            using (XmlReader reader = XmlReader.Create(defaultPath, settings))
            {
                xe = XElement.Load(reader);
            }
            if (xe == null)
            {
                return;
            }
            object ans = Clipboard.getObject_XmlString(xe.Element("Data").Value);
            // Any other result, including null, leaves gTable as it was.
            if (ans != null && ans is List<SaveGroup_Table>)
            {
                List<SaveGroup_Table> SGTs = ans as List<SaveGroup_Table>;
                LoadgTable(SGTs);
            }
        }

        /*************************
         * 已分配通道工具
         * ***********************/
        private static bool[] CH_Groupeds = new bool[8];

        //前置函数，初始化所有设备的分配情况
        public static void initDeviceGrouped(Device_Info device)
        {
            List<int> analogChs = gTable.getDeviceCHs(device);
            // The flags are cleared before the lookup result is checked, so a device with no entry
            // ends with all eight channels free.
            resetCH_Groupeds();
            if (analogChs == null)
            {
                return;
            }
            foreach (int i in analogChs)
            {
                // Channels outside 0 to 7 are dropped; for example, [0, 3, 9] sets only flags 0
                // and 3.
                if (i < 8 && i >= 0)
                {
                    CH_Groupeds[i] = true;
                }
            }
        }

        //重置所有通道的分配记录
        public static void resetCH_Groupeds()
        {
            for (int i = 0; i < 8; i++)
            {
                CH_Groupeds[i] = false;
            }
        }

        //查询通道是否分配
        public static bool IsGrouped(int ch)
        {
            // A channel outside 0 to 7 returns false instead of throwing.
            if (ch < 8 && ch >= 0 && CH_Groupeds[ch] == true)
            {
                return true;
            }
            return false;
        }

        //设置通道是否分配
        public static void setIsGrouped(int ch, bool b)
        {
            // A channel outside 0 to 7 is ignored and changes nothing.
            if (ch < 8 && ch >= 0)
            {
                CH_Groupeds[ch] = b;
            }
        }
    }
}
