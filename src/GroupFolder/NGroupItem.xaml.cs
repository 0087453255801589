/*
 * Draws one cell for a channel (NGroupChInfo), showing in tb_str a single aspect chosen by
 * ControlIndex: name, mute, volume, delay, polarity or EQ, with a red border for mute and a blue
 * border for selection. On load, setBinding ties the signal bar to SigdB and the blue border to
 * IsSelect, and binds ControlIndex and RefreshFlag two-way to the channel info. Through those two
 * bindings the channel object can switch what the cell shows or force a redraw. A click either
 * toggles a flag in place or, for name, volume and delay, opens an NGetValueView float view on the
 * hosting NGroupWindow whose callback writes the clamped value back.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace 上位机控制程序1.GroupFolder
{
    /// <summary>
    /// NGroupItem.xaml 的交互逻辑
    /// </summary>
    public partial class NGroupItem : UserControl
    {
        /// <summary>
        /// The change callback ignores NChInfo, so assigning a channel does not redraw the cell;
        /// the display refreshes only through ControlIndex or RefreshFlag changes.
        /// </summary>
        public static readonly DependencyProperty NChInfoProperty
            = DependencyProperty
                  .Register("NChInfo",
                          typeof(NGroupChInfo),
                          typeof(NGroupItem),
                          new PropertyMetadata(null, new PropertyChangedCallback(mPropertyPropertyChanged)));

        /// <summary>
        /// 0 空白，1操作输入，2输出名字，3M  4Vol 5Delay 6相位 7EQ
        /// </summary>
        public static readonly DependencyProperty ControlIndexProperty
          = DependencyProperty
                .Register("ControlIndex",
                        typeof(Int32),
                        typeof(NGroupItem),
                        new PropertyMetadata(0, new PropertyChangedCallback(mPropertyPropertyChanged)));

        /// <summary>
        /// [外面调用属性]刷新 用的
        /// </summary>
        public static readonly DependencyProperty RefreshFlagProperty
          = DependencyProperty
                .Register("RefreshFlag",
                        typeof(bool),
                        typeof(NGroupItem),
                        new PropertyMetadata(false, new PropertyChangedCallback(mPropertyPropertyChanged)));
         
         
        public NGroupItem()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Bindings are created only here, so NChInfo must already be set when the cell loads;
            // assigning it later creates no bindings.
            setBinding();
        }

        private void bt_control_Click(object sender, RoutedEventArgs e)
        {
            switch (ControlIndex)
            {//0 空白，1操作输入，2输出名字，3M  4Vol 5Delay 6相位
                case 1:
                    // Only the flag is toggled; boderBlue follows through the IsSelect binding.
                    this.NChInfo.IsSelect = !this.NChInfo.IsSelect;
                    break;
                case 3:
                    NChInfo.Mute = !NChInfo.Mute;
                    // Writing 1 and then 3 leaves ControlIndex at 3 but makes two real changes to
                    // it, which assigning 3 alone would not.
                    NChInfo.ControlIndex = 1;
                    NChInfo.ControlIndex = 3;
                    // The red border is also set directly, so it reflects the new mute state at
                    // once.
                    boderRed.Visibility = NChInfo.Mute ? Visibility.Visible : Visibility.Collapsed;
                    break;
                case 2:
                case 4:
                case 5:
                    showControlView();
                    break;
                case 6:
                    NChInfo.Polarity = !NChInfo.Polarity;
                    // The text is updated here directly instead of waiting for a redraw.
                    tb_str.Text = NChInfo.Polarity ? "R" : "N";//反相
                    break;
                case 7:
                    NChInfo.EQEnable = !NChInfo.EQEnable;
                    tb_str.Text = NChInfo.EQEnable ? "ON" : "OFF";
                    break;
            }
        }

        private void setControlType()
        {
            // Each redraw resets the red border to Hidden before the state is applied again.
            boderRed.Visibility = Visibility.Hidden;

            switch (ControlIndex)
            {//0 空白，1操作输入，2输出名字，3M  4Vol 5Delay 6相位
                case 0:
                    tb_str.Text = NChInfo.Name;
                    break;
                case 1:
                    tb_str.Text = NChInfo.Name;
                    break;
                case 2:
                    tb_str.Text = NChInfo.Name;
                    break;
                case 3:
                    tb_str.Text = "M";
                    if (NChInfo.Mute)
                    {
                        boderRed.Visibility = Visibility.Visible;
                    }
                    break;
                case 4:
                    // Vol and Delay are shown with default float-to-string formatting.
                    tb_str.Text = "" + NChInfo.Vol;
                    break;
                case 5:
                    tb_str.Text = "" + NChInfo.Delay;
                    break;
                case 6:
                    if (NChInfo.Polarity)
                    {
                        tb_str.Text = "R";//反相
                    }
                    else
                    {
                        tb_str.Text = "N";//正相
                    }
                    break;
                case 7:
                    tb_str.Text = NChInfo.EQEnable ? "ON" : "OFF";
                    break;
            }
         
            // After the switch the red border shows for any muted channel, whatever the index, so
            // the check in case 3 is repeated here.
            if (NChInfo.Mute)
            {
                boderRed.Visibility = Visibility.Visible;
            }
        }

        private void setBinding()
        {
            if (NChInfo == null)
            {
                return;//没绑定数据 直接退出
            }

            //用来刷新 显示在UI上的 sig 进度条 的
            Binding myBinding_SigdB = new Binding("SigdB");
            myBinding_SigdB.Source = NChInfo;
            myBinding_SigdB.Mode = BindingMode.OneWay;
            myBinding_SigdB.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            //这里绑定数据还是非常重要的，否则在初始化界面的时候会有问题
            pb_sig.SetBinding(ProgressBar.ValueProperty, myBinding_SigdB);

            //用来刷新 显示在UI上的 ControlIndex
            Binding myBinding_ControlIndex = new Binding("ControlIndex");
            myBinding_ControlIndex.Source = NChInfo;
            // TwoWay, so a ControlIndex set on the cell is also written back to the channel info.
            myBinding_ControlIndex.Mode = BindingMode.TwoWay;
            myBinding_ControlIndex.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;//当属性值发生变化的时候立刻更新，当然你也可以选择Explicit，表示手动更新
            //这里绑定数据还是非常重要的，否则在初始化界面的时候会有问题
            this.SetBinding(ControlIndexProperty, myBinding_ControlIndex);

            //用来刷新 显示在UI上的 IsSelect是否选中
            Binding myBinding_IsSelect = new Binding("IsSelect");
            myBinding_IsSelect.Source = NChInfo;
            myBinding_IsSelect.Mode = BindingMode.OneWay;
            myBinding_IsSelect.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            // The converter turns IsSelect into the Visibility of boderBlue.
            myBinding_IsSelect.Converter = new fromat_VisToBool();
            boderBlue.SetBinding(UserControl.VisibilityProperty, myBinding_IsSelect);

            //用来刷新 显示在UI上的 RefreshFlag
            Binding myBinding_RefreshFlag = new Binding("RefreshFlag");
            myBinding_RefreshFlag.Source = NChInfo;
            // TwoWay like ControlIndex; a flip on either side triggers a redraw here.
            myBinding_RefreshFlag.Mode = BindingMode.TwoWay;
            myBinding_RefreshFlag.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            //这里绑定数据还是非常重要的，否则在初始化界面的时候会有问题
            this.SetBinding(RefreshFlagProperty, myBinding_RefreshFlag);
        }

        #region==== 属性
        public NGroupChInfo NChInfo
        {
            get { return (NGroupChInfo)GetValue(NChInfoProperty); }
            set { SetValue(NChInfoProperty, value); }
        }

        /// <summary>
        /// 0 空白，1操作输入，2输出名字，3M  4Vol 5Delay 6相位
        /// </summary>
        public int ControlIndex
        {
            get { return (int)GetValue(ControlIndexProperty); }
            set { SetValue(ControlIndexProperty, value); }
        }

        /// <summary>
        /// 刷新标记，变化时重新刷新显示
        /// </summary>
        public bool RefreshFlag
        {
            get { return (bool)GetValue(RefreshFlagProperty); }
            set { SetValue(RefreshFlagProperty, value); }
        }
        #endregion

        /// <summary>
        /// The callback is shared by all three properties; obj is the cell that changed.
        /// </summary>
        private static void mPropertyPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            NGroupItem ngi = obj as NGroupItem;

            switch (e.Property.Name)
            {
                 
                case "NChInfo":
                    break;
                case "ControlIndex":
                    ngi.setControlType();
                    break;
                case "RefreshFlag":
                    ngi.setControlType();
                    break;
            }
        }

        private void showControlView()
        {
            Window win = Window.GetWindow(this);
            if (win is NGroupWindow)
            {
                NGroupWindow nw = (NGroupWindow)win;

                NGetValueView ngvv = new NGetValueView();
                // Only indices 2, 4 and 5 reach this method from bt_control_Click; each case
                // passes a title resource, the current value and a callback that stores the result
                // and closes the view.
                switch (ControlIndex)
                {//0 空白，1操作输入，2输出名字，3M  4Vol 5Delay 6相位
                    case 2:
                        ngvv.setData((string)FindResource("name"), NChInfo.Name, (object num) =>
                        {
                            this.NChInfo.Name = (string)num;
                            tb_str.Text = NChInfo.Name;
                            nw.closeFloatView();
                        });
                        break;
                    case 4:
                        ngvv.setData((string)FindResource("volume"), NChInfo.Vol, (object num) =>
                        {
                            // The value is expected as a boxed float and clamped to the range -80
                            // to 12; for example, 20 becomes 12, -95 becomes -80 and 3.5 is kept.
                            float mNum = (float)num;
                            if (mNum > 12)
                            {
                                mNum = 12;
                            }
                            else if (mNum < -80)
                            {
                                mNum = -80;
                            }

                            this.NChInfo.Vol = mNum;
                            tb_str.Text = "" + NChInfo.Vol;
                            nw.closeFloatView();
                        });
                        break;
                    case 5:
                        ngvv.setData((string)FindResource("delay"), NChInfo.Delay, (object num) =>
                        {
                            // The delay is clamped to the range 0 to 100; for example, 150 becomes
                            // 100 and -5 becomes 0.
                            float mNum = (float)num;
                            if (mNum > 100)
                            {
                                mNum = 100;
                            }
                            else if (mNum < 0)
                            {
                                mNum = 0;
                            }

                            this.NChInfo.Delay = mNum;
                            tb_str.Text = "" + NChInfo.Delay;
                            nw.closeFloatView();
                        });
                        break;
                }
                // Nothing is shown when the cell is not hosted in an NGroupWindow, since this line
                // sits inside that check.
                nw.setFloatView(ngvv);
            }
        }

    }
}
