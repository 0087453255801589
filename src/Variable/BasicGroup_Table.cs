/*
 * Keeps a group of channels whose volume and mute move together, and pushes each change to the
 * devices over UDP. Assigning Mute sets every synchronised member to the same value. Assigning Vol
 * adds the difference to each synchronised member, so members keep their offsets from one another.
 * requestData first reads each unsynchronised online member's current values through shared QuanJu
 * fields, and only members read back this way receive later changes. SaveAction copies the members
 * and the group values into SaveGroup.
 */
using 上位机控制程序1.Udp;
using 上位机控制程序1.XamlData;
using System;
using System.Windows;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using System.Security.Cryptography;
using System.Windows.Controls.Primitives;

namespace 上位机控制程序1.Variable
{
    public class BasicGroup_Table
    {
        //展示出去的Datagrid数据
        public ObservableCollection<BasicGroup_Info> groupData = new ObservableCollection<BasicGroup_Info>();
        /// <summary>
        /// Destination for SetSGTableData; while it is null, SaveAction does nothing.
        /// </summary>
        public SaveGroup_Table SaveGroup;
        public Action SaveAction;
        private bool mute;
        /// <summary>
        /// The setters below update mute and vol and then call the send loops, while setBasicData
        /// writes them directly so loading saved values sends nothing.
        /// </summary>
        private float vol;
        public bool Mute
        {
            get
            {
                return mute;
            }
            set
            {
                if (mute != value)
                {
                    mute = value;
                    setMute(mute);
                }
            }
        }
        public float Vol
        {
            get
            {
                return vol;
            }

            set
            {
                if (vol != value)
                {
                    // The delta, not the new level, is applied to members. Example: the group goes
                    // from 0 to 3, so a member at -10 becomes -7.
                    float change = value - vol;
                    vol = value;
                    setVol(change);
                }
            }
        }

        /// <summary>
        /// Pause in milliseconds after each UDP send. It becomes 75 once any member whose IP
        /// contains "RS" is added, and nothing here sets it back to 25.
        /// </summary>
        int delay = 25;

        public BasicGroup_Table()
        {
            SaveAction = SetSGTableData;
        }
        //添加数据进表格
        public void addBItem(BasicGroup_Info bgi)
        {
            // Adding a member that is already present does nothing and leaves delay unchanged.
            if (!groupData.Contains(bgi))
            {
                groupData.Add(bgi);

                if (bgi.SGInfo.IP.Contains("RS"))
                {
                    this.delay = 75;
                }
            }
        }

        private void setMute(bool b)
        {
            foreach (BasicGroup_Info bi in groupData)
            {
                if (bi.Mute != b && bi.IsSyn)
                {
                    bi.Mute = b;
                    UDP.setSendIP(bi.SGInfo.IP);
                    // The payload is 0 for muted and 1 for unmuted, the reverse of the flag,
                    // matching how requestData reads a reply of 0 as muted.
                    UDP.SendStruct(Struct_test.Gongneng.静音, (byte)bi.SGInfo.CH, Struct_test.in_out_flag.输入, 0, (byte)((bi.Mute) ? 0 : 1));
                    MainWindow.Sleep(this.delay);
                }
            }
        }

        private void setVol(float change)
        {
            foreach (BasicGroup_Info bi in groupData)
            {
                // Rounded to one decimal and clamped to [-80, 18]. Example: a member at 16.5 with
                // a change of 3 gives 19.5, which is clamped to 18. A member already at 18 then
                // compares equal, so nothing is sent to it.
                float vol = (float)Math.Round((bi.Vol + change), 1);
                if (vol > 18)
                {
                    vol = 18;
                }
                else if (vol < -80)
                {
                    vol = -80;
                }
                if (bi.Vol != vol && bi.IsSyn)
                {
                    bi.Vol = vol;
                    UDP.setSendIP(bi.SGInfo.IP);
                    UDP.SendStruct(Struct_test.Gongneng.调音量, (byte)bi.SGInfo.CH, Struct_test.in_out_flag.输出, 0, vol);
                    MainWindow.Sleep(this.delay);
                }
            }
        }

        public void requestData()
        {
            foreach (BasicGroup_Info bi in groupData)
            {
                // Members that are already synchronised or offline are skipped, and the whole pass
                // does nothing while QuanJu.TestFalge is set.
                if (!bi.IsSyn && bi.OnLine && !QuanJu.TestFalge)
                {
                    QuanJu.ReInfo.CH = bi.SGInfo.CH;
                    QuanJu.ReInfo.IP = bi.SGInfo.IP;

                    // Sentinel values. A reply overwrites them, and the polling loops below treat
                    // any other value as an answer.
                    QuanJu.Vol_CopyData = 9999;
                    QuanJu.Mute_CopyData = 99;
                    UDP.setSendIP(bi.SGInfo.IP);
                    QuanJu.ReInfo.CH_Flag = 0;//要求返回要控通道
                    UDP.SendStruct(Struct_test.Gongneng.调音量, Struct_test.Responsed.请求测试, (byte)bi.SGInfo.CH, Struct_test.in_out_flag.输出);
                    // Waits up to 30 × 10 ms, about 300 ms, for the volume reply before sending
                    // the mute request.
                    for (int j = 0; j < 30; j++)
                    {
                        MainWindow.Sleep(10);
                        if (QuanJu.Vol_CopyData != 9999)
                        {
                            break;
                        }
                    }
                    QuanJu.ReInfo.CH_Flag = 1;//要求返回要控通道
                    UDP.SendStruct(Struct_test.Gongneng.静音, Struct_test.Responsed.请求测试, (byte)bi.SGInfo.CH, Struct_test.in_out_flag.输入);

                    for (int j = 0; j < 30; j++)
                    {
                        MainWindow.Sleep(10);
                        if (QuanJu.Mute_CopyData != 99)
                        {
                            break;
                        }
                    }

                    // A member is marked synchronised only when both replies arrived. Otherwise it
                    // stays unsynchronised and is asked again on the next call.
                    if (QuanJu.Vol_CopyData != 9999 && QuanJu.Mute_CopyData != 99)
                    {
                        bi.Vol = QuanJu.Vol_CopyData;
                        bi.Mute = (QuanJu.Mute_CopyData == 0) ? true : false;
                        bi.IsSyn = true;
                    }
                }
            }
        }

        public void setBasicData(byte[] bs)
        {
            if (bs != null)
            {
                // A buffer whose length differs from the marshalled struct size is ignored,
                // leaving the current values.
                if (System.Runtime.InteropServices.Marshal.SizeOf(typeof(BasicGroup_ControlInfo)) == bs.Length)
                {
                    BasicGroup_ControlInfo bgci = (BasicGroup_ControlInfo)UDP_tool.BytesToStuct(bs, typeof(BasicGroup_ControlInfo));
                    vol = bgci.vol;
                    mute = bgci.mute;
                }
            }
        }

        public void setBasicData(Xaml_VolInfo Xa_vol)
        {
            if (Xa_vol != null)
            {
                vol = Xa_vol.vol;
                mute = Xa_vol.mute;
            }
        }

        /// <summary>
        /// Runs through SaveAction. The member list is cleared and rebuilt so it mirrors groupData,
        /// and the same vol and mute are stored twice, as Xaml_VolInfo and as struct bytes.
        /// </summary>
        private void SetSGTableData()
        {
            if (SaveGroup != null)
            {
                SaveGroup.Type = 0;//音量静音
                SaveGroup.GroupData.Clear();
                foreach (var item in groupData)
                {
                    SaveGroup.GroupData.Add(item.SGInfo);
                }
                BasicGroup_ControlInfo bgci = new BasicGroup_ControlInfo();
                bgci.mute = Mute;
                bgci.vol = Vol;
                Xaml_VolInfo xaml = new Xaml_VolInfo(Vol, Mute);
                SaveGroup.xamlVoldata = xaml;
                SaveGroup.bs_Basic = UDP_tool.StructToBytes(bgci);
            }
        }
    }
}
