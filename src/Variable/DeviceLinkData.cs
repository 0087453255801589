using System.Collections.Generic;

namespace 上位机控制程序1.Variable
{
    /// <summary>
    /// The link choices of one channel, or (in InLinkEnables/OutLinkEnables) the switches that
    /// turn linking of each function on for the device. Bound to the link pages' check boxes.
    /// </summary>
    public class DeviceLinkItem
    {
        public bool Mute { get; set; }
        public bool Vol { get; set; }
        public bool Delay { get; set; }
        public bool Polarity { get; set; }
        public bool EQ { get; set; }

        public bool getValue(LinkDataName name)
        {
            switch (name)
            {
                case LinkDataName.Mute:
                    return Mute;
                case LinkDataName.Vol:
                    return Vol;
                case LinkDataName.Delay:
                    return Delay;
                case LinkDataName.Polarity:
                    return Polarity;
                case LinkDataName.EQ:
                    return EQ;
            }
            return false;
        }
    }

    /// <summary>
    /// The channel links of one device (by MAC), kept in DeviceLinkTable and saved in the file
    /// LinkData with XamlServices, so it has a parameterless constructor and read/write
    /// properties only (lists, as XAML reads no arrays back).
    /// </summary>
    public class DeviceLinkData
    {
        public string MAC { get; set; } = "";
        public int InTD { get; set; }
        public int OutTD { get; set; }
        public bool IsHintPopup { get; set; }
        public List<DeviceLinkItem> InLinkLs { get; set; } = new List<DeviceLinkItem>();
        public List<DeviceLinkItem> OutLinkLs { get; set; } = new List<DeviceLinkItem>();
        public DeviceLinkItem InLinkEnables { get; set; } = new DeviceLinkItem();
        public DeviceLinkItem OutLinkEnables { get; set; } = new DeviceLinkItem();

        public DeviceLinkData()
        {
        }

        public DeviceLinkData(Device_Info di)
        {
            MAC = di.MAC;
            InTD = di.InputTD;
            OutTD = di.OutputTD;
            InLinkLs = newItems(InTD);
            OutLinkLs = newItems(OutTD);
        }

        private static List<DeviceLinkItem> newItems(int count)
        {
            List<DeviceLinkItem> items = new List<DeviceLinkItem>();
            for (int i = 0; i < count; i++)
            {
                items.Add(new DeviceLinkItem());
            }
            return items;
        }

        public int[] getIndexs_In(LinkDataName name, int index)
        {
            return getIndexs(InLinkLs, InLinkEnables, name, index);
        }

        public int[] getIndexs_Out(LinkDataName name, int index)
        {
            return getIndexs(OutLinkLs, OutLinkEnables, name, index);
        }

        /// <summary>
        /// The channels that take a change of channel index: all channels linked for this function,
        /// index included, or null when the function is not enabled or the channel is not linked.
        /// </summary>
        private static int[] getIndexs(List<DeviceLinkItem> items, DeviceLinkItem enables, LinkDataName name, int index)
        {
            if (!enables.getValue(name) || index < 0 || index >= items.Count || !items[index].getValue(name))
            {
                return null;
            }
            List<int> ls = new List<int>();
            for (int i = 0; i < items.Count; i++)
            {
                if (items[i].getValue(name))
                {
                    ls.Add(i);
                }
            }
            return ls.ToArray();
        }
    }
}
