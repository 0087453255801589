namespace 上位机控制程序1.Variable
{
    /// <summary>
    /// One device row of the all-device control table, with up to four channel items (null for
    /// channels the device does not have).
    /// </summary>
    public class Universal_Info
    {
        public Device_Info dInfo { get; set; }
        public Universal_ItemInfo itemInfo1 { get; set; }
        public Universal_ItemInfo itemInfo2 { get; set; }
        public Universal_ItemInfo itemInfo3 { get; set; }
        public Universal_ItemInfo itemInfo4 { get; set; }

        public Universal_Info(Device_Info di, double maxDelay)
        {
            dInfo = di;
            itemInfo1 = di.OutputTD > 0 ? new Universal_ItemInfo(di, 0, maxDelay) : null;
            itemInfo2 = di.OutputTD > 1 ? new Universal_ItemInfo(di, 1, maxDelay) : null;
            itemInfo3 = di.OutputTD > 2 ? new Universal_ItemInfo(di, 2, maxDelay) : null;
            itemInfo4 = di.OutputTD > 3 ? new Universal_ItemInfo(di, 3, maxDelay) : null;
        }

        public Universal_ItemInfo[] getItems()
        {
            return new[] { itemInfo1, itemInfo2, itemInfo3, itemInfo4 };
        }
    }
}
