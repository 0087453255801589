/*
 * Serializable record of one saved group: type and header, member devices, raw basic and EQ byte
 * arrays, EQ and volume display data, and a Guid.
 */
using System;
using System.Collections.Generic;

using 上位机控制程序1.XamlData;


namespace 上位机控制程序1.Variable
{
    [Serializable]
    public class SaveGroup_Table
    {

        public int Type { get; set; }
        public string Header { get; set; }

        List<SaveGroup_Info> groupData = new List<SaveGroup_Info>();
        public List<SaveGroup_Info> GroupData
        {
            get
            {
                return groupData;
            }
            set
            {
                // Stores the given list reference as is, so null is accepted and later reads
                // return it.
                groupData = value;
            }
        }


        public byte[] bs_Basic;
        public byte[] bs_EQ;
        public Xaml_EQInfo xamlEqdata { get; set; }
        public Xaml_VolInfo xamlVoldata { get; set; }



        public Guid group_Guid { get; set; }
    }
}
