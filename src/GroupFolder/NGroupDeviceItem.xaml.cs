/*
 * Shows one grouped device as a card with its ID, name, IP and up to four output channels, each
 * handed to a child item (ngi1 to ngi4), with unused channel columns collapsed to zero width. On
 * load it runs LoadNGDInfo, then setBinding, then setControlType. The binding ties the card's
 * ControlIndex one-way to the device info, so any change there re-runs setControlType and swaps
 * between the moveItem view (index 0) and the sp_Control strip (any other index). The set button
 * opens a float view on the hosting NGroupWindow listing compatible real devices, and the chosen
 * MAC decides whether the window's shared ngData separates or merges virtual and real device data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;

namespace 上位机控制程序1.GroupFolder
{
    /// <summary>
    /// NGroupDeviceItem.xaml 的交互逻辑
    /// </summary>
    public partial class NGroupDeviceItem : UserControl, NGBoxSelected
    {
        /// <summary>
        /// Backs IsSelected; the setter swaps which of the two background borders is visible.
        /// </summary>
        private bool isSelected;
        private Guid gID;
        private NGroupDeviceInfo ngDInfo;

        /// <summary>
        /// The default is 0, so until the binding supplies a value the card shows the moveItem
        /// view; every change runs mPropertyPropertyChanged.
        /// </summary>
        public static readonly DependencyProperty ControlIndexProperty
          = DependencyProperty
                .Register("ControlIndex",
                        typeof(Int32),
                        typeof(NGroupDeviceItem),
                        new PropertyMetadata(0, new PropertyChangedCallback(mPropertyPropertyChanged)));

        public NGroupDeviceItem()
        {
            InitializeComponent();

            // moveItem binds against this card itself rather than an inherited DataContext.
            moveItem.DataContext = this;
        }

        /// <summary>
        /// 确保加载后，在UI上绘制出来
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Order matters: channels are filled first, the binding then pulls ControlIndex from
            // the device, and setControlType applies visibility explicitly in case the bound value
            // equals the default 0 and no change callback fired.
            LoadNGDInfo();
            setBinding();
            setControlType();
        }

        private void LoadNGDInfo()
        {
            if (NGDInfo == null)
            {
                return;
            }

            la_Id.Content = NGDInfo.ID;

            // Columns are checked from the highest down; with a count of 2, columns 3 and 2
            // collapse and ngi2 and ngi1 get channels 1 and 0; counts above four show only the
            // first four channels.
            int count = NGDInfo.OutInfoLs.Count;

            if (count < 4)
            {
                gdCHs.ColumnDefinitions[3].Width = new GridLength(0.0);
            }
            else
            {
                ngi4.NChInfo = NGDInfo.OutInfoLs[3];
            }

            if (count < 3)
            {
                gdCHs.ColumnDefinitions[2].Width = new GridLength(0.0);
            }
            else
            {
                ngi3.NChInfo = NGDInfo.OutInfoLs[2];
            }

            if (count < 2)
            {
                gdCHs.ColumnDefinitions[1].Width = new GridLength(0.0);
            }
            else
            {
                ngi2.NChInfo = NGDInfo.OutInfoLs[1];
            }

            if (count < 1)
            {
                gdCHs.ColumnDefinitions[0].Width = new GridLength(0.0);
            }
            else
            {
                ngi1.NChInfo = NGDInfo.OutInfoLs[0];
            }

            // The set button appears only for a virtual device or a device matched to a virtual
            // one.
            bt_set.Visibility = NGDInfo.IsMatchVirtual() || NGDInfo.IsVirtual()? Visibility.Visible : Visibility.Collapsed;
        }

        private void setBinding()
        {
            if (NGDInfo == null)
            {
                return;
            }

            //用来刷新 显示在UI上的 ControlIndex
            Binding myBinding_Name = new Binding("ControlIndex");
            // The source is the device info object, so when its ControlIndex changes, this card's
            // property and its change callback follow.
            myBinding_Name.Source = NGDInfo;
            myBinding_Name.Mode = BindingMode.OneWay;
            myBinding_Name.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            //这里绑定数据还是非常重要的，否则在初始化界面的时候会有问题
            this.SetBinding(ControlIndexProperty, myBinding_Name);

            la_DName.Content = NGDInfo.Name;
            la_DIP.Content = NGDInfo.IP;
        }

        private void setControlType()
        {
            // Index 0 shows moveItem and the name/IP row, and any other value shows sp_Control
            // instead; the two groups are always opposite.
            moveItem.Visibility = this.ControlIndex == 0 ? Visibility.Visible : Visibility.Collapsed;
            sp_Control.Visibility = this.ControlIndex != 0 ? Visibility.Visible : Visibility.Collapsed;
            sp_dNameIP.Visibility = moveItem.Visibility;
        }

        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                isSelected = value;
                boderBg.Visibility = value ? Visibility.Collapsed : Visibility.Visible;
                boderBg1.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        public Guid GID
        {
            get { return gID; }
            set { gID = value; }
        }


        public NGroupDeviceInfo NGDInfo
        {
            get
            {
                return ngDInfo;
            }

            set
            {
                ngDInfo = value;
            }
        }

        /// <summary>
        /// 0 设备ID，1操作输出，2输出名字，3M  4Vol 5Delay 6相位  7EQ
        /// </summary>
        public int ControlIndex
        {
            get { return (int)GetValue(ControlIndexProperty); }
            set { SetValue(ControlIndexProperty, value); }
        }

        /// <summary>
        /// The callback is shared and static; obj is the card whose property changed, and only
        /// ControlIndex is acted on.
        /// </summary>
        private static void mPropertyPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            NGroupDeviceItem ngi = obj as NGroupDeviceItem;

            switch (e.Property.Name)
            {
                case "ControlIndex":
                    ngi.setControlType();
                    break;
            }
        }

        private void sp_Control_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (NGDInfo == null)
            {
                return;
            }

            // Name and IP are refreshed when the control strip hides, and the ID when it shows.
            if (sp_Control.Visibility == Visibility.Collapsed)
            {
                la_DName.Content = NGDInfo.Name;
                la_DIP.Content = NGDInfo.IP;
            }
            else {
                la_Id.Content = NGDInfo.ID;
            }
        }

        public void getPoint()
        {
            if (NGDInfo == null)
            {
                return;
            }

            // The position is copied only when the direct parent is an NGroupCanvas; otherwise
            // Local_X and Local_Y are left unchanged.
            NGroupCanvas ngParent = this.Parent as NGroupCanvas;
            if (ngParent != null)
            {
                NGDInfo.Local_X = Canvas.GetLeft(this);
                NGDInfo.Local_Y = Canvas.GetTop(this);
            }
        }

        private void bt_set_Click(object sender, RoutedEventArgs e)
        {
            Window win = Window.GetWindow(this);
            if (win is NGroupWindow)
            {
                NGroupWindow nw = (NGroupWindow)win;
                //step 1 获取一个List<NGroupDeviceInfo>
                List<NGroupDeviceInfo> datas = new List<NGroupDeviceInfo>();
                // The candidates are non-virtual devices with the same input and output counts as
                // this one; for example, a 2-in/4-out card lists only 2-in/4-out real devices.
                foreach (NGroupDeviceInfo tNGDInfo in nw.ngData.ListBoxNGDInfos)
                {
                    if (!tNGDInfo.IsVirtual() && (tNGDInfo.InInfoLs.Count == this.ngDInfo.InInfoLs.Count && tNGDInfo.OutInfoLs.Count == this.ngDInfo.OutInfoLs.Count))
                    {
                        datas.Add(tNGDInfo);
                    }
                }
                // A device already matched to a virtual one is listed as well, so it can be chosen
                // again or released.
                if (ngDInfo.IsMatchVirtual())
                {
                    datas.Add(ngDInfo);
                }

                //step 2把datas 丢进去
                NGVirtualSetView nvsv = new NGVirtualSetView();
                nvsv.setLoadData(datas, ngDInfo, (string mMac) =>
                {
                    nw.closeFloatView();
                    // For a virtual device a null choice does nothing; for any other device,
                    // picking its own MAC does nothing, while null falls through to separation.
                    if (ngDInfo.IsVirtual())
                    {
                        if (mMac == null)
                        {
                            return;
                        }
                    }
                    else
                    {
                        if (mMac == ngDInfo.MAC)
                        {//点击的和原来一样
                            return;
                        }
                    }
                    Console.WriteLine((mMac == null)+" 指定设备点击 "+ngDInfo.IsVirtual()+" --- "+(mMac == ngDInfo.MAC) +" --- "+mMac);
                    //步骤 1 记录 本控制的信息（防止重新加载时，界面跳动）
                    getPoint();

                    //进入判断
                    if (mMac == null)
                    {
                        //走一个 真实设备化 接口
                        nw.ngData.SeparateVirtual_RealInfo(ngDInfo);
                    }
                    else
                    {
                        string virMac = ngDInfo.MAC;

                        //如果本身就是合并设备，而且是一个新设备 则先
                        if (ngDInfo.IsMatchVirtual())
                        {
                            // For a matched device the merge target is its VirtualMAC, and picking
                            // a different real device first undoes the old pairing.
                            virMac = ngDInfo.VirtualMAC;
                            if (mMac != ngDInfo.MAC)
                            {
                                nw.ngData.SeparateVirtual_RealInfo(ngDInfo);
                            }
                        }

                        //step3 合并真实设备和输入设备
                        nw.ngData.MergeVirtual_RealInfo(virMac, mMac);

                        //step4 询问是否 把之前真实设备的数据 合并到 虚拟设备上
                        NTipIsOkView nt = new NTipIsOkView();
                        // The confirmation view replaces the selection view; both answers close
                        // it, and only yes calls MergeVir2RealData with the same two MACs.
                        nt.setMessage((string)FindResource("Tip_ModifyDataStr"), (bool b) =>
                        {
                            nw.closeFloatView();
                            if (b)
                            {//合并所有可合并属性
                                //step 5 进行 真实设备到虚拟设备的参数 合并
                                nw.ngData.MergeVir2RealData(virMac, mMac);
                            }
                        });
                        nw.setFloatView(nt);
                    }
                });

                //step 3 显示
                nw.setFloatView(nvsv);
            }
        }
    }
}
