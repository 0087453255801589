namespace 上位机控制程序1.Variable
{
    /// <summary>
    /// One device channel known to the designer: its description and its group values.
    /// </summary>
    public class Group_Info
    {
        public SaveGroup_Info SGInfo { get; set; }
        public EQGroup_Info EQItem { get; set; }

        public Group_Info(SaveGroup_Info sgInfo)
        {
            SGInfo = sgInfo;
            EQItem = new EQGroup_Info(sgInfo);
        }
    }
}
