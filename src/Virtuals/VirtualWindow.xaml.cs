/*
 * Manages a list of virtual amplifiers: the user picks a group in comb_td and a model in
 * comb_Model, names and adds a virtual device, and can rename, delete, save, load, or bind it to a
 * real device. The window works on two tables taken from MainWindow. VDevicesTable holds the
 * virtual devices and MainVDevicesTable holds the device list the rest of the program shows. Add,
 * load and rename update both tables, and delete passes both to DeleteVDInfo. Model_dict maps each
 * comb_td index to the models offered for that group, so its keys must follow the order of the
 * combo items. A second layer, opened from a row button, lists matching real devices whose radio
 * buttons set the row's DeviceMAC through SetVDInfo; upload and download then sync data with the
 * bound device at its IP on Udp.UDP.DevicePort.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using 上位机控制程序1.MyWindows;
using 上位机控制程序1.MyWindows1;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1.Virtuals
{
    /// <summary>
    /// VirtualWindow.xaml 的交互逻辑
    /// </summary>
    public partial class VirtualWindow : Window
    {
        /// <summary>
        /// Virtual devices edited in this window. Its VDInfoS list is bound to dataGrids, and save
        /// and load write and replace that list.
        /// </summary>
        VirtualDevice_Table VDevicesTable;
        /// <summary>
        /// Device list of the main window. New virtual devices are mirrored into it, and real and
        /// virtual entries are looked up in it by MAC.
        /// </summary>
        Main_Table MainVDevicesTable;
        /// <summary>
        /// The key is the comb_td index and the value is the list of models offered for that group.
        /// bt_Add_Click indexes this with comb_td.SelectedIndex, so every group item left in the
        /// combo needs a key here or the lookup throws KeyNotFoundException.
        /// </summary>
        Dictionary<int, List<AddVD_Info>> Model_dict = new Dictionary<int, List<AddVD_Info>>();
        public VirtualWindow()
        {
            InitializeComponent();
            // The device-address column and the per-row button column stay visible only when
            // Uesr.IsIAG_Software() is true.
            if (!Uesr.IsIAG_Software())
            {
                dgColumn_DMac.Visibility = Visibility.Hidden;
                dgColumn_Button.Visibility = Visibility.Hidden;
            }
            VDevicesTable = MainWindow.VDevicesTable;
            MainVDevicesTable = MainWindow.main_Table;
            // Drops virtual devices that have no entry in the main table and are bound to no real
            // device. Each removal shifts later items down by one, so --i makes the loop read the
            // same index again. With items [A, B, C] and A removed, i goes back to 0 and the next
            // pass reads B instead of skipping it.
            for (int i = 0; i < VDevicesTable.VDInfoS.Count; i++)
            {
                VirtualDevice_Info vd = VDevicesTable.VDInfoS[i];
                Device_Info d = MainVDevicesTable.getDeiveInfo_MAC(vd.VirtualMAC);
                if (d == null && vd.DeviceMAC == "")
                {
                    VDevicesTable.VDInfoS.Remove(vd);
                    --i;
                }
            }
            // Only the TY model set is loaded here. The other Init..._Info methods are public and
            // expect the keys 0 to 3 that InitModel_dict creates.
            InitModel_dict();
        }

        private void InitModel_dict()
        {
            // Creates four empty groups, one for each default comb_td item. A per-range method
            // then fills some of them and removes the ones it does not use.
            Model_dict.Add(0, new List<AddVD_Info>());
            Model_dict.Add(1, new List<AddVD_Info>());
            Model_dict.Add(2, new List<AddVD_Info>());
            Model_dict.Add(3, new List<AddVD_Info>());
            InitTYVD_Info();
        }

        /// <summary>
        /// Fills groups 0 and 1, then removes groups 2 and 3 together with their combo items.
        /// RemoveAt(2) runs twice because the first call moves the item at index 3 down to index 2.
        /// Items [0,1,2,3] become [0,1,3] and then [0,1], which matches the keys that remain.
        /// </summary>
        public void InitLFVD_Info()
        {
            Model_dict[0].Add(new AddVD_Info("H904", "B", 36, 4, 0));
            Model_dict[0].Add(new AddVD_Info("H2004", "B", 39, 4, 0));
            Model_dict[0].Add(new AddVD_Info("H3004", "B", 41, 4, 0));
            Model_dict[1].Add(new AddVD_Info("H502", "B", 33, 2, 0));
            Model_dict[1].Add(new AddVD_Info("H902", "B", 36, 2, 0));
            Model_dict[1].Add(new AddVD_Info("H2002", "B", 39, 2, 0));
            Model_dict[1].Add(new AddVD_Info("H3002", "B", 41, 2, 0));
            Model_dict.Remove(3);
            Model_dict.Remove(2);
            this.comb_td.Items.RemoveAt(2);
            this.comb_td.Items.RemoveAt(2);
            this.cbi_1.Content = "4";
            this.cbi_2.Content = "2";
        }

        /// <summary>
        /// Keeps all four default groups and adds group 4, which is shown through cbi_5.
        /// Dictionary.Add throws when key 4 already exists, so this needs a dictionary in which
        /// InitTYVD_Info has not run.
        /// </summary>
        public void InitIAGVD_Info()
        {
            Model_dict[0].Add(new AddVD_Info("DP-4100F", "B", 39, 4, 1));
            Model_dict[0].Add(new AddVD_Info("DP-4065F", "B", 37, 4, 1));
            Model_dict[0].Add(new AddVD_Info("DP-4035F", "B", 36, 4, 1));
            Model_dict[0].Add(new AddVD_Info("XC-44F", "M", 24, 4, 1));
            Model_dict[1].Add(new AddVD_Info("DP-2200F", "B", 42, 2, 1));
            Model_dict[2].Add(new AddVD_Info("DP-4100N", "B", 39, 4, 5));
            Model_dict[2].Add(new AddVD_Info("DP-4065N", "B", 37, 4, 5));
            Model_dict[2].Add(new AddVD_Info("DP-4035N", "B", 36, 4, 5));
            Model_dict[2].Add(new AddVD_Info("XC-44N", "M", 24, 4, 5));
            Model_dict[3].Add(new AddVD_Info("DP-2200N", "B", 42, 2, 5));
            Model_dict.Add(4, new List<AddVD_Info>());
            Model_dict[4].Add(new AddVD_Info("WDG-AX12", "q", 33, 1, 2, 0));
            Model_dict[4].Add(new AddVD_Info("WDG-AX15", "q", 33, 1, 2, 0));
            this.cbi_5.Content = "Active";
            this.cbi_5.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Uses the same two-group layout as InitLFVD_Info: groups 0 and 1 are filled, and groups 2
        /// and 3 are dropped along with their combo items.
        /// </summary>
        public void InitIxratra_Info()
        {
            Model_dict[0].Add(new AddVD_Info("Xtrix 4045", "B", 36, 4, 0));
            Model_dict[0].Add(new AddVD_Info("Xtrix 4100", "B", 39, 4, 0));
            Model_dict[1].Add(new AddVD_Info("Xtrix 2065", "B", 37, 2, 0));
            Model_dict[1].Add(new AddVD_Info("Xtrix 2150", "B", 41, 2, 0));
            Model_dict.Remove(3);
            Model_dict.Remove(2);
            this.comb_td.Items.RemoveAt(2);
            this.comb_td.Items.RemoveAt(2);
            this.cbi_1.Content = "4";
            this.cbi_2.Content = "2";
        }
        /// <summary>
        /// Uses the same two-group layout, with a single model in each group.
        /// </summary>
        public void InitALLELOR_Info()
        {
            Model_dict[0].Add(new AddVD_Info("DA08-DSP", "B", 39, 4, 0));
            Model_dict[1].Add(new AddVD_Info("DA03-DSP", "B", 36, 2, 0));
            Model_dict.Remove(3);
            Model_dict.Remove(2);
            this.comb_td.Items.RemoveAt(2);
            this.comb_td.Items.RemoveAt(2);
            this.cbi_1.Content = "4";
            this.cbi_2.Content = "2";
        }

        /// <summary>
        /// Uses the two-group layout again; cbi_1 and cbi_2 are relabelled to 4 and 2.
        /// </summary>
        public void InitORR_Info()
        {
            Model_dict[0].Add(new AddVD_Info("DP4-1.3", "B", 39, 4, 0));
            Model_dict[0].Add(new AddVD_Info("DP4-1.8", "B", 41, 4, 0));
            Model_dict[0].Add(new AddVD_Info("DP4-2.3", "B", 42, 4, 0));
            Model_dict[1].Add(new AddVD_Info("DP2-1.3", "B", 39, 2, 0));
            Model_dict[1].Add(new AddVD_Info("DP2-1.8", "B", 41, 2, 0));
            Model_dict[1].Add(new AddVD_Info("DP2-2.3", "B", 42, 2, 0));
            Model_dict.Remove(3);
            Model_dict.Remove(2);
            this.comb_td.Items.RemoveAt(2);
            this.comb_td.Items.RemoveAt(2);
            this.cbi_1.Content = "4";
            this.cbi_2.Content = "2";
        }

        /// <summary>
        /// One-group layout: keys 3, 2 and 1 are removed, and RemoveAt(1) runs three times, each
        /// time taking whatever has shifted into index 1, so [0,1,2,3] becomes [0]. Only cbi_1 is
        /// relabelled.
        /// </summary>
        public void InitElephant_Info()
        {
            Model_dict[0].Add(new AddVD_Info("EN4-1000", "B", 39, 4, 0));
            Model_dict[0].Add(new AddVD_Info("EN4-1500", "B", 41, 4, 0));
            Model_dict[0].Add(new AddVD_Info("EN4-2000", "B", 42, 4, 0));
            Model_dict.Remove(3);
            Model_dict.Remove(2);
            Model_dict.Remove(1);
            this.comb_td.Items.RemoveAt(1);
            this.comb_td.Items.RemoveAt(1);
            this.comb_td.Items.RemoveAt(1);
            this.cbi_1.Content = "4";
        }

        /// <summary>
        /// One-group layout with the combo hidden, since only one group remains. The MP entries use
        /// the six-argument AddVD_Info constructor within the same group.
        /// </summary>
        public void InitFentetro_Info()
        {
            Model_dict[0].Add(new AddVD_Info("44TDAP1.3", "H", 36, 4, 0));
            Model_dict[0].Add(new AddVD_Info("44TDAP3.0", "H", 39, 4, 0));
            Model_dict[0].Add(new AddVD_Info("44TDAP5.0", "H", 42, 4, 0));
            Model_dict[0].Add(new AddVD_Info("MP14", "s", 36, 1, 2, 0));
            Model_dict[0].Add(new AddVD_Info("MP36", "s", 40, 1, 2, 0));
            Model_dict.Remove(3);
            Model_dict.Remove(2);
            Model_dict.Remove(1);
            this.comb_td.Items.RemoveAt(1);
            this.comb_td.Items.RemoveAt(1);
            this.comb_td.Items.RemoveAt(1);
            this.cbi_1.Content = "4";
            this.comb_td.Visibility = Visibility.Hidden;
        }
        /// <summary>
        /// Adds a single model to group 0 and hides comb_td; keys 1 to 3 stay in Model_dict as
        /// empty lists.
        /// </summary>
        public void InitYCSTVD_Info()
        {
            Model_dict[0].Add(new AddVD_Info("PDN4450", "J", 66, 4, 0));
            this.comb_td.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// One-group layout with two models, as in InitElephant_Info.
        /// </summary>
        public void InitAB_Info()
        {
            Model_dict[0].Add(new AddVD_Info("DCA4.9", "B", 36, 4, 0));
            Model_dict[0].Add(new AddVD_Info("DCA4.25", "B", 41, 4, 0));
            Model_dict.Remove(3);
            Model_dict.Remove(2);
            Model_dict.Remove(1);
            this.comb_td.Items.RemoveAt(1);
            this.comb_td.Items.RemoveAt(1);
            this.comb_td.Items.RemoveAt(1);
            this.cbi_1.Content = "4";
        }

        /// <summary>
        /// Default set, loaded by the constructor. All four groups are filled, and keys 4 and 5 are
        /// added for cbi_5 and cbi_6, which are made visible. The keys stay contiguous from 0 to 5,
        /// as the Count check in RefreshModels needs.
        /// </summary>
        public void InitTYVD_Info()
        {
            Model_dict[0].Add(new AddVD_Info("HN4-250", "B", 33, 4, 0));
            Model_dict[0].Add(new AddVD_Info("HN4-450", "B", 36, 4, 0));
            Model_dict[0].Add(new AddVD_Info("HN4-650", "B", 37, 4, 0));
            Model_dict[0].Add(new AddVD_Info("HN4-1000", "B", 39, 4, 0));
            Model_dict[0].Add(new AddVD_Info("HN4-1500", "B", 41, 4, 0));
            Model_dict[0].Add(new AddVD_Info("HN4-2000", "B", 42, 4, 0));
            Model_dict[1].Add(new AddVD_Info("HN2-250", "B", 33, 2, 0));
            Model_dict[1].Add(new AddVD_Info("HN2-450", "B", 36, 2, 0));
            Model_dict[1].Add(new AddVD_Info("HN2-650", "B", 37, 2, 0));
            Model_dict[1].Add(new AddVD_Info("HN2-1000", "B", 39, 2, 0));
            Model_dict[1].Add(new AddVD_Info("HN2-1500", "B", 41, 2, 0));
            Model_dict[1].Add(new AddVD_Info("HN2-2000", "B", 42, 2, 0));
            Model_dict[1].Add(new AddVD_Info("HN2-3000", "B", 44, 2, 0));
            Model_dict[2].Add(new AddVD_Info("HDN4-250", "B", 33, 4, 2));
            Model_dict[2].Add(new AddVD_Info("HDN4-450", "B", 36, 4, 2));
            Model_dict[2].Add(new AddVD_Info("HDN4-650", "B", 37, 4, 2));
            Model_dict[2].Add(new AddVD_Info("HDN4-1000", "B", 39, 4, 2));
            Model_dict[2].Add(new AddVD_Info("HDN4-1500", "B", 41, 4, 2));
            Model_dict[2].Add(new AddVD_Info("HDN4-2000", "B", 42, 4, 2));
            Model_dict[3].Add(new AddVD_Info("HDN2-250", "B", 33, 2, 2));
            Model_dict[3].Add(new AddVD_Info("HDN2-450", "B", 36, 2, 2));
            Model_dict[3].Add(new AddVD_Info("HDN2-650", "B", 37, 2, 2));
            Model_dict[3].Add(new AddVD_Info("HDN2-1000", "B", 39, 2, 2));
            Model_dict[3].Add(new AddVD_Info("HDN2-1500", "B", 41, 2, 2));
            Model_dict[3].Add(new AddVD_Info("HDN2-2000", "B", 42, 2, 2));
            Model_dict[3].Add(new AddVD_Info("HDN2-3000", "B", 44, 2, 2));
            Model_dict.Add(4, new List<AddVD_Info>());
            Model_dict[4].Add(new AddVD_Info("1452-MY2451", "n", 36, 1, 2, 0));
            Model_dict.Add(5, new List<AddVD_Info>());
            Model_dict[5].Add(new AddVD_Info("1452-MY3451", "n", 36, 1, 3, 0));
            this.cbi_5.Visibility = Visibility.Visible;
            this.cbi_6.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Branches on Uesr.getSubUserID(). For sub-user 1, two models go into group 0 and comb_td
        /// is hidden. Otherwise three groups are labelled HD-2, HD-4 and DP, and key 3 is dropped
        /// with the combo item at index 3, the last of the four.
        /// </summary>
        public void InitIBOVD_Info()
        {
            if (Uesr.getSubUserID() == 1)
            {
                this.comb_td.Visibility = Visibility.Hidden;
                Model_dict[0].Add(new AddVD_Info("MDP-2300", "B", 44, 2, 0));
                Model_dict[0].Add(new AddVD_Info("MDP-4200", "B", 42, 2, 0));
            }
            else
            {
                Model_dict[0].Add(new AddVD_Info("HD-2.1K", "B", 39, 2, 0));
                Model_dict[0].Add(new AddVD_Info("HD-2.3K", "B", 44, 2, 0));
                Model_dict[1].Add(new AddVD_Info("HD-4.3", "I", 34, 4, 0));
                Model_dict[1].Add(new AddVD_Info("HD-4.6", "I", 37, 4, 0));
                Model_dict[1].Add(new AddVD_Info("HD-4.1K", "B", 39, 4, 0));
                Model_dict[1].Add(new AddVD_Info("HD-4.2K", "B", 42, 4, 0));
                Model_dict[2].Add(new AddVD_Info("DP1", "r", 34, 1, 2, 0));
                Model_dict[2].Add(new AddVD_Info("DP2", "n", 40, 2, 0));
                Model_dict.Remove(3);
                this.comb_td.Items.RemoveAt(3);
                this.cbi_1.Content = "HD-2";
                this.cbi_2.Content = "HD-4";
                this.cbi_3.Content = "DP";
            }
        }

        /// <summary>
        /// Two-group layout. Both combo removals target index 2: the first removes item 2, and the
        /// second removes the item that moved up from index 3.
        /// </summary>
        public void InitYWVD_Info()
        {
            Model_dict[0].Add(new AddVD_Info("DQX4-8000", "B", 42, 4, 2));
            Model_dict[0].Add(new AddVD_Info("DQX4-6000", "B", 41, 4, 2));
            Model_dict[0].Add(new AddVD_Info("DQX4-4000", "B", 39, 4, 2));
            Model_dict[0].Add(new AddVD_Info("DQX4-2600", "B", 37, 4, 2));
            Model_dict[1].Add(new AddVD_Info("DQX2-6000", "B", 44, 2, 2));
            Model_dict[1].Add(new AddVD_Info("DQX2-4000", "B", 42, 2, 2));
            Model_dict[1].Add(new AddVD_Info("DQX2-3000", "B", 41, 2, 2));
            Model_dict[1].Add(new AddVD_Info("DQX2-2000", "B", 39, 2, 2));
            Model_dict[1].Add(new AddVD_Info("DQX2-1300", "B", 37, 2, 2));
            Model_dict.Remove(2);
            this.comb_td.Items.RemoveAt(2);
            Model_dict.Remove(2);
            this.comb_td.Items.RemoveAt(2);
            this.cbi_1.Content = "DQX4";
            this.cbi_2.Content = "DQX2";
        }

        /// <summary>
        /// Two-group layout. Each group mixes plain models with D variants, which pass 2 instead of
        /// 0 as the last constructor argument.
        /// </summary>
        public void InitSRVD_Info()
        {
            Model_dict[0].Add(new AddVD_Info("DSP-1004", "B", 39, 4, 0));
            Model_dict[0].Add(new AddVD_Info("DSP-1504", "B", 41, 4, 0));
            Model_dict[0].Add(new AddVD_Info("DSP-1004D", "B", 39, 4, 2));//DSP
            Model_dict[0].Add(new AddVD_Info("DSP-1504D", "B", 41, 4, 2));
            Model_dict[0].Add(new AddVD_Info("DSP-3004", "B", 43, 4, 0));
            Model_dict[0].Add(new AddVD_Info("DSP-3004D", "B", 43, 4, 2));
            Model_dict[1].Add(new AddVD_Info("DSP-1002", "B", 39, 2, 0));
            Model_dict[1].Add(new AddVD_Info("DSP-1502", "B", 41, 2, 0));
            Model_dict[1].Add(new AddVD_Info("DSP-1002D", "B", 39, 2, 2));//DSP
            Model_dict[1].Add(new AddVD_Info("DSP-1502D", "B", 41, 2, 2));
            Model_dict[1].Add(new AddVD_Info("DSP-3302", "B", 44, 2, 0));
            Model_dict[1].Add(new AddVD_Info("DSP-3302D", "B", 44, 2, 2));
            Model_dict[1].Add(new AddVD_Info("DSP-4302", "B", 45, 2, 0));
            Model_dict[1].Add(new AddVD_Info("DSP-4302D", "B", 45, 2, 2));
            Model_dict.Remove(2);
            this.comb_td.Items.RemoveAt(2);
            Model_dict.Remove(2);
            this.comb_td.Items.RemoveAt(2);
            this.cbi_1.Content = "4";
            this.cbi_2.Content = "2";
        }

        /// <summary>
        /// One-group layout with two models, and the combo is hidden.
        /// </summary>
        public void InitOmegaVD_Info()
        {
            Model_dict[0].Add(new AddVD_Info("D1", "B", 41, 4, 2));
            Model_dict[0].Add(new AddVD_Info("D2", "B", 43, 4, 2));
            Model_dict.Remove(3);
            Model_dict.Remove(2);
            Model_dict.Remove(1);
            this.comb_td.Items.RemoveAt(1);
            this.comb_td.Items.RemoveAt(1);
            this.comb_td.Items.RemoveAt(1);
            this.cbi_1.Content = "4";
            this.comb_td.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// One-group layout with six models; comb_td is hidden, so group 0 is always the one used.
        /// </summary>
        public void InitDAPVD_Info()
        {
            Model_dict[0].Add(new AddVD_Info("TA-4.450", "B", 33, 4, 0));
            Model_dict[0].Add(new AddVD_Info("TA-4.750", "B", 36, 4, 0));
            Model_dict[0].Add(new AddVD_Info("TA-4.1100", "B", 37, 4, 0));
            Model_dict[0].Add(new AddVD_Info("TA-4.1700", "B", 39, 4, 0));
            Model_dict[0].Add(new AddVD_Info("TA-4.2600", "B", 41, 4, 0));
            Model_dict[0].Add(new AddVD_Info("TA-4.3400", "B", 42, 4, 0));
            Model_dict.Remove(3);
            Model_dict.Remove(2);
            Model_dict.Remove(1);
            this.comb_td.Items.RemoveAt(1);
            this.comb_td.Items.RemoveAt(1);
            this.comb_td.Items.RemoveAt(1);
            this.cbi_1.Content = "4";
            this.comb_td.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// One-group layout with a single model, so comb_Model offers one entry and the combo is
        /// hidden.
        /// </summary>
        public void InitDORLELIA_Info()
        {
            Model_dict[0].Add(new AddVD_Info("DA250QD", "B", 33, 4, 2));
            Model_dict.Remove(3);
            Model_dict.Remove(2);
            Model_dict.Remove(1);
            this.comb_td.Items.RemoveAt(1);
            this.comb_td.Items.RemoveAt(1);
            this.comb_td.Items.RemoveAt(1);
            this.cbi_1.Content = "4";
            this.comb_td.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// One-group layout: both entries sit in group 0, the only group left, and the group combo
        /// is hidden.
        /// </summary>
        public void InitALLEBEX_Info()
        {
            Model_dict[0].Add(new AddVD_Info("AMP-4X250-IP", "B", 33, 4, 2));
            Model_dict[0].Add(new AddVD_Info("AMP-2X250-IP", "B", 33, 2, 2));
            Model_dict.Remove(3);
            Model_dict.Remove(2);
            Model_dict.Remove(1);
            this.comb_td.Items.RemoveAt(1);
            this.comb_td.Items.RemoveAt(1);
            this.comb_td.Items.RemoveAt(1);
            this.cbi_1.Content = "4";
            this.comb_td.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Lets the window be moved by dragging. DragMove needs the left button held down, and this
        /// event guarantees that.
        /// </summary>
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

        /// <summary>
        /// One button serves both layers: it closes the window when the table is showing, and
        /// otherwise returns from the device list to the table.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            //判断哪个图层
            if (dataGrids.Visibility == Visibility.Visible)
            {
                Close();
            }
            else
            {
                DisplayVDTable();
            }
        }

        /// <summary>
        /// Fills comb_Model for the group selected in XAML and binds the table once the controls
        /// exist.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            RefreshModels();
            RefreshDataGrids();
        }

        private void bt_Add_Click(object sender, RoutedEventArgs e)
        {
            string name = TB_Name.Text;
            // Both combo indexes must be valid here; -1 in either makes the dictionary or list
            // lookup throw. The model data comes from the AddVD_Info entry rather than from the
            // combo text.
            AddVD_Info addInfo = Model_dict[comb_td.SelectedIndex][comb_Model.SelectedIndex];
            // The device is created in VDevicesTable first, and the object returned is what the
            // main table receives.
            VirtualDevice_Info newVD = VDevicesTable.addVirtualDevice(
                name, addInfo.Model, addInfo.Flow, addInfo.MaxGain, addInfo.InTD, addInfo.OutTD , addInfo.LineMode);
            MainVDevicesTable.addVirtualDeives(newVD);

            RefreshDataGrids();
        }

        private void bt_Save_Click(object sender, RoutedEventArgs e)
        {
            // Serialises the whole table to bytes and hands them to Clipboard.Savedata_Stream with
            // the svds extension and filter. bt_Open_Click reads the same format back.
            byte[] dates = Clipboard.ObjectToBytes(VDevicesTable);
            Clipboard.Savedata_Stream(dates, "svds", "(*.svds)|*.svds");
        }

        private void bt_Open_Click(object sender, RoutedEventArgs e)
        {
            byte[] dates = Clipboard.Opendata_Stream("(*.svds)|*.svds");
            // A null result ends the handler with both tables unchanged.
            if (dates == null)
            {
                return;
            }
            VirtualDevice_Table newVDevicesTable = Clipboard.DeserializeWithByte<VirtualDevice_Table>(dates);
            // The loaded list replaces the current one outright. The virtual entries of the main
            // table are cleared and rebuilt from it, so the main list mirrors the file rather than
            // a mix of old and loaded devices.
            VDevicesTable.VDInfoS = null;
            VDevicesTable.VDInfoS = newVDevicesTable.VDInfoS;
            MainVDevicesTable.deleteVirtualDeives();
            foreach(VirtualDevice_Info vd in VDevicesTable.VDInfoS)
            {
                MainVDevicesTable.addVirtualDeives(vd);
            }
            RefreshDataGrids();
        }

        private void bt_Delete_Click(object sender, RoutedEventArgs e)
        {
            // Nothing happens unless at least one row is selected.
            int cont = dataGrids.SelectedItems.Count;
            if(cont < 1)
            {
                return;
            }
            // Copies the selection into a fixed array first, because DeleteVDInfo changes the list
            // that the grid and its SelectedItems are bound to.
            VirtualDevice_Info[] vDevices = new VirtualDevice_Info[cont];
            dataGrids.SelectedItems.CopyTo(vDevices, 0);
            VDevicesTable.DeleteVDInfo(vDevices, MainVDevicesTable);
            RefreshDataGrids();
        }

        private void bt_Rename_Click(object sender, RoutedEventArgs e)
        {
            // SelectedIndex is -1 when no row is selected, so the handler does nothing then.
            if (dataGrids.SelectedIndex >= 0)
            {
                VirtualDevice_Info vDevice = (VirtualDevice_Info)dataGrids.SelectedItem;
                Window_inputText window_InputText = new Window_inputText();
                string name = window_InputText.showTextMessage((string)this.FindResource("rename"), (string)this.FindResource("Enter_a_name"), vDevice.VirtualName);
                // An empty answer or an unchanged name leaves everything as it was.
                if (name == "" || name == vDevice.VirtualName)
                    return;
                // Trims characters from the end until the name fits in 32 bytes of the platform
                // default encoding. For example, 20 characters of 2 bytes each make 40 bytes; four
                // passes drop four characters, leaving 16 characters and 32 bytes.
                byte[] nameStr = Encoding.Default.GetBytes(name);
                if (nameStr.Length > 32)
                {
                    while (nameStr.Length > 32)
                    {
                        name = name.Remove(name.Length - 1);
                        nameStr = Encoding.Default.GetBytes(name);
                    }
                }
                vDevice.VirtualName = name;
                // Copies the new name to AutoName of the main-table entry with the same virtual
                // MAC, so the main list shows it too; a device without such an entry is renamed
                // only here.
                Device_Info device = MainVDevicesTable.getDeiveInfo_MAC(vDevice.VirtualMAC);
                if(device != null)
                {
                    device.AutoName = name;
                }
                RefreshDataGrids();
            }
        }

        private void dataGrids_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Delete and Rename both need a row, so they are enabled only while SelectedIndex is
            // above -1.
            bt_Delete.IsEnabled = dataGrids.SelectedIndex > -1;
            bt_Rename.IsEnabled = bt_Delete.IsEnabled;
        }

        //设备数据
        private void DeviceMacSet_Click(object sender, RoutedEventArgs e)
        {
            // The row button's Tag carries that row's VirtualDevice_Info. Storing it in SetVDInfo
            // must happen before the list is built, because the filter and the radio-button
            // handlers all read it.
            Button bt = sender as Button;
            VirtualDevice_Info vdi = (VirtualDevice_Info)bt.Tag;
            SetVDInfo = vdi;
            SiftingDeviceData();
        }
        /// <summary>
        /// Builds the candidate list of real devices for SetVDInfo. A device qualifies when its
        /// flow number and model equal the virtual ones, its MAC does not contain "MAC", and its
        /// V_num equals what VirtualTool.getPCVN4DeviceVN gives for the virtual VN.
        /// </summary>
        public void SiftingDeviceData()
        {
            List<Device_Info> sift_datas = new List<Device_Info>();
            IEnumerable<VirtualDevice_Info> query;
            foreach (Device_Info di in MainVDevicesTable.Main_DeivesData)
            {
                if (di.FlowNum == SetVDInfo.VirtualFlow && di.Model == SetVDInfo.VirtualModel
                    && !di.MAC.Contains("MAC") && di.V_num == VirtualTool.getPCVN4DeviceVN(SetVDInfo.VirtualVN))
                {
                    // Finds virtual devices already bound to this MAC. A device bound to another
                    // virtual device is left out, while the one bound to SetVDInfo stays, so its
                    // radio button can show as checked.
                    query = VDevicesTable.VDInfoS.Where(item => item.DeviceMAC.Equals(di.MAC));
                    if (query.Count() == 0 || di.MAC == SetVDInfo.DeviceMAC)
                    {
                        sift_datas.Add(di);
                    }
                }
            }
            DisplaySetListBox(sift_datas);
        }

        /// <summary>
        /// Virtual device whose binding is being edited in the device-list layer. It stays null
        /// until DeviceMacSet_Click sets it.
        /// </summary>
        private VirtualDevice_Info SetVDInfo;

        public void DisplaySetListBox(List<Device_Info> DInfo_ls)
        {
            // Hides the add panel and the table and shows the device list; ItemsSource is cleared
            // first so a new list always rebinds.
            this.SP_AddVD.Visibility = Visibility.Hidden;
            this.dataGrids.Visibility = Visibility.Hidden;
            SP_VDevice.Visibility = Visibility.Visible;
            listBoxs.ItemsSource = null;
            listBoxs.ItemsSource = DInfo_ls;
        }

        public void DisplayVDTable()
        {
            // Restores the table layer, hides bt_Back, and rebinds so binding changes made in the
            // list are shown.
            this.SP_AddVD.Visibility = Visibility.Visible;
            this.dataGrids.Visibility = Visibility.Visible;
            SP_VDevice.Visibility = Visibility.Hidden;
            bt_Back.Visibility = Visibility.Hidden;
            RefreshDataGrids();
        }

        private void RadioButton_Loaded(object sender, RoutedEventArgs e)
        {
            // Each radio button's Tag holds a real device MAC. When the list appears, the button
            // matching the current binding starts checked.
            RadioButton rb = sender as RadioButton;
            if (SetVDInfo.DeviceMAC == (string)rb.Tag)
            {
                rb.IsChecked = true;
            }
        }

        private void RadioButton_Click(object sender, RoutedEventArgs e)
        {
            RadioButton rb = sender as RadioButton;
            // Clicking the device that is already bound clears the binding to an empty DeviceMAC.
            // If the virtual MAC is also missing from the main table, the constructor then drops
            // this virtual device the next time the window opens.
            if (SetVDInfo.DeviceMAC == (string)rb.Tag)
            {
                rb.IsChecked = false;
                SetVDInfo.DeviceMAC = "";
            }
            else
            {
                // Any other click binds SetVDInfo to the clicked device's MAC at once; no
                // confirmation step follows.
                SetVDInfo.DeviceMAC = (string)rb.Tag;
            }
        }

        private void bt_Back_Click(object sender, RoutedEventArgs e)
        {
            DisplayVDTable();
        }

        //刷新
        private void RefreshDataGrids()
        {
            // Setting null first forces the grid to rebind, because assigning the same list
            // instance again would not refresh its rows.
            dataGrids.ItemsSource = null;
            dataGrids.ItemsSource = VDevicesTable.VDInfoS;
        }

        private void UpLoad_Click(object sender, RoutedEventArgs e)
        {
            // After confirmation, the row's virtual device calls UploadSynData with the endpoint
            // of its bound real device.
            if (MainWindow.Show_isokWindow("Real amplifier upload to virtual amplifier,OK?"))
            {
                Button bt = sender as Button;
                VirtualDevice_Info vdev = (VirtualDevice_Info)bt.Tag;
                vdev.UploadSynData(getIPEndPoint_Device_Info(vdev.DeviceMAC));
            }
        }

        private void Download_Click(object sender, RoutedEventArgs e)
        {
            // Declining the prompt leaves both devices untouched.
            if (!MainWindow.Show_isokWindow("Virtual amplifier download to real amplifier,OK?"))
                return;
            Button bt = sender as Button;
            LoadingWindow_Dot loading = new LoadingWindow_Dot();
            // The sending tip is shown before DownloadSynData and closed after it returns, so the
            // sync call runs between the two on the UI thread.
            loading.showLoadTip_sending();
            VirtualDevice_Info vdev = (VirtualDevice_Info)bt.Tag;
            vdev.DownloadSynData(getIPEndPoint_Device_Info(vdev.DeviceMAC));
            loading.closeLoadTip();
        }

        /// <summary>
        /// Finds the real device by MAC in the main table. It shows a tip and returns null when the
        /// device is missing or offline, and otherwise pairs its IP with Udp.UDP.DevicePort.
        /// </summary>
        private IPEndPoint getIPEndPoint_Device_Info(string deviceMac)
        {
            Device_Info dev = MainVDevicesTable.getDeiveInfo_MAC(deviceMac);
            if (dev == null)
            {
                MainWindow.TipMessage(1, (string)this.FindResource("No_search"));
                return null;
            }
            if (!dev.Online)
            {
                MainWindow.TipMessage(1, (string)this.FindResource("No_connection"));
                return null;
            }
            // IPAddress.Parse throws FormatException when dev.IP is not a valid address.
            return new IPEndPoint(IPAddress.Parse(dev.IP), Udp.UDP.DevicePort);
        }

        private void comb_td_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // RefreshModels runs first, so comb_Model holds the first model of the new group
            // before its Flow is read.
            RefreshModels();
            if (comb_td.SelectedIndex > -1 && comb_td.SelectedIndex < Model_dict.Count)
            {
                AddVD_Info ai = comb_Model.SelectedItem as AddVD_Info;
                int ch = 0;
                // ConvertToUtf32 reads the code point of the first Flow character. If ai is null
                // or Flow is empty, the call throws, the catch swallows it, and ch stays 0, which
                // leads to the default name.
                try
                {
                    ch = char.ConvertToUtf32(ai.Flow, 0);
                }
                catch
                {
                }
                // The "q" test comes before the code-point test because q is 113, which is above
                // 97 and would otherwise give Active Module. Other traces: "n" is 110 and gives
                // Active Module, while "B" is 66 and gives Class-D Amplifier.
                if (ai != null && ai.Flow == "q")
                {
                    this.TB_Name.Text = "Active speaker system";
                }
                else if (ch >= int.Parse("97"))
                {
                    this.TB_Name.Text = "Active Module";
                }
                else
                {
                    this.TB_Name.Text = "Class-D Amplifier";
                }
            }
        }

        public void RefreshModels()
        {
            // The range check uses Model_dict.Count, which matches the valid indexes only while
            // the keys run from 0 without gaps.
            if (comb_td.SelectedIndex > -1 && comb_td.SelectedIndex < Model_dict.Count)
            {
                comb_Model.ItemsSource = null;
                comb_Model.ItemsSource = Model_dict[comb_td.SelectedIndex];
                comb_Model.DisplayMemberPath = "Model";
                // Selecting the first model raises comb_Model_SelectionChanged, which sets a
                // default name for it.
                comb_Model.SelectedIndex = 0;
            }
        }

        private void comb_Model_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectedIndex is -1 while the list is being replaced, so the name is left alone
            // then.
            if (comb_Model.SelectedIndex > -1)
            {
                AddVD_Info ai = comb_Model.SelectedItem as AddVD_Info;
                int ch = 0;
                try
                {
                    ch = char.ConvertToUtf32(ai.Flow, 0);
                }
                catch
                {
                }
                // "M" needs its own branch because its code point, 77, is below 97; without it, M
                // models would be named Class-D Amplifier.
                if (ai != null && ai.Flow == "M")
                {
                    this.TB_Name.Text = "System Management";
                }
                else if (ai != null && ai.Flow == "q")
                {
                    this.TB_Name.Text = "Active speaker system";
                }
                else if (ch >= int.Parse("97"))
                {
                    this.TB_Name.Text = "Active Module";
                }
                else
                {
                    this.TB_Name.Text = "Class-D Amplifier";
                }
            }
        }
    }
}
