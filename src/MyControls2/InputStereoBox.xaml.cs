/*
 * Lets the user pick a source input for each of two channels and links the two channels when
 * stereo is on. On Loaded, two rows of radio buttons are built, one button per source, and each is
 * bound two-way to Ch1SoureIndex or Ch2SoureIndex. Changes to IsStereo and Ch1SoureIndex go
 * through MyPropertyChanged. In stereo, the second row and the odd first-row buttons are disabled,
 * channel 1 moves onto an even index, and channel 2 follows on the next index. The isLoad flag
 * keeps that logic from running before the buttons exist.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace 上位机控制程序1.MyControls2
{
    /// <summary>
    /// InputStereoBox.xaml 的交互逻辑
    /// </summary>
    public partial class InputStereoBox : UserControl
    {
        /// <summary>
        /// 是否多声道
        /// </summary>
        public static readonly DependencyProperty IsStereoProperty = DependencyProperty.Register("IsStereo",typeof(bool),typeof(InputStereoBox),  new UIPropertyMetadata(false,new PropertyChangedCallback(MyPropertyChanged)));
        /// <summary>
        /// 声道1的输入
        /// </summary>
        public static readonly DependencyProperty Ch1SoureIndexProperty = DependencyProperty.Register("Ch1SoureIndex", typeof(int), typeof(InputStereoBox), new UIPropertyMetadata(0, new PropertyChangedCallback(MyPropertyChanged)));
        /// <summary>
        /// 声道2的输入
        /// </summary>
        public static readonly DependencyProperty Ch2SoureIndexProperty = DependencyProperty.Register("Ch2SoureIndex", typeof(int), typeof(InputStereoBox), new UIPropertyMetadata(0, new PropertyChangedCallback(MyPropertyChanged)));
        /// <summary>
        /// 输入数量
        /// </summary>
        public static readonly DependencyProperty SoureCountProperty = DependencyProperty.Register("SoureCount", typeof(int), typeof(InputStereoBox), new UIPropertyMetadata(4, new PropertyChangedCallback(MyPropertyChanged)));
        /// <summary>
        /// Stays false until initChItems has filled ch1Rts, because setStereo indexes that list and
        /// the IsStereo callback can fire before Loaded.
        /// </summary>
        bool isLoad = false;
        /// <summary>
        /// Holds each row's buttons in index order, so list position i matches source index i.
        /// </summary>
        private List<RadioButton> ch1Rts = new List<RadioButton>();
        private List<RadioButton> ch2Rts = new List<RadioButton>();
        public InputStereoBox()
        {
            InitializeComponent();
            this.DataContext = this;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The flag is cleared during the rebuild so setStereo cannot act on half-built lists;
            // the final call then applies the current IsStereo to the new buttons.
            this.isLoad = false;
            this.initChItems();
            this.isLoad = true;
            this.setStereo();
        }

        public void initChItems()
        {
            // Both lists and both panels are cleared first, so a repeated Loaded does not add
            // duplicate buttons. The button count is read from SoureCount only here; the change
            // callback does not rebuild when SoureCount changes later.
            this.ch1Rts.Clear();
            this.ch2Rts.Clear();
           
            this.wp_ch1.Children.Clear();
            this.wp_ch2.Children.Clear();
            for (int i = 0; i < 2; i++)//1大循环是为了初始化声道1和2的输入选田框
            {
                for (int j = 0; j < this.SoureCount; j++)
                {
                    RadioButton bt = new RadioButton();
                    bt.Style = (Style)this.FindResource("RadioButton_IP");
                    bt.MinWidth = 22;
                    bt.Width = 55;
                    bt.Content = "In "+(j+1);
                    bt.FontSize = 13;
                    bt.Margin = new Thickness(5, 4, 5, 4);
                    Binding binding = new Binding();
                    binding.Source = this;
                    binding.Mode = BindingMode.TwoWay;
                    binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                    binding.Converter = new fromat_radio();
                    // Each button passes its own zero-based index j to the converter, so the
                    // buttons in a row share one index property and differ only by this parameter.
                    binding.ConverterParameter = j;
                    if (i == 0)
                    {
                        binding.Path = new PropertyPath("Ch1SoureIndex");
                        this.ch1Rts.Add(bt);
                        this.wp_ch1.Children.Add(bt);
                    }
                    else
                    {
                        binding.Path = new PropertyPath("Ch2SoureIndex");
                        this.ch2Rts.Add(bt);
                        this.wp_ch2.Children.Add(bt);
                    }

                    bt.SetBinding(RadioButton.IsCheckedProperty, binding);
                }
            }
        }

        /// <summary>
        /// 设置所有选项的输入状态是否启用
        /// </summary>
        private void setStereo()
        {
            if (!this.isLoad)
            {
                return;
            }
            // In stereo, the second row is set only from channel 1, so the user cannot pick it
            // directly.
            this.wp_ch2.IsEnabled = !this.IsStereo;
            for (int i = 0; i < this.SoureCount; i++)
            {
                // Only odd indexes are touched, because stereo pairs start on even sources; the
                // odd buttons are enabled again when stereo turns off.
                if (i % 2 == 1)
                {
                    this.ch1Rts[i].IsEnabled = !this.IsStereo;
                    // With SoureCount 4, Ch1SoureIndex 3 and stereo on, the index becomes 2, and
                    // through MyPropertyChanged this also sets Ch2SoureIndex to 3.
                    if (this.IsStereo&&this.Ch1SoureIndex==i)
                    {
                        this.Ch1SoureIndex = i -1;
                    }
                }
            }
            // This call is needed when channel 1 was already even, because then no change callback
            // fires; a Ch1 of 0 gives a Ch2 of 1.
            this.setCh1SoureIndex();
        }

        private void setCh1SoureIndex()
        {
            // Outside stereo, channel 2 keeps whatever the user chose.
            if (IsStereo)
            {
                this.Ch2SoureIndex = this.Ch1SoureIndex+1;
            }
        }

        public bool IsStereo
        {
            get { return (bool)GetValue(IsStereoProperty); }
            set { SetValue(IsStereoProperty, value); }
        }

        public int Ch1SoureIndex
        {
            get { return (int)GetValue(Ch1SoureIndexProperty); }
            set { SetValue(Ch1SoureIndexProperty, value); }
        }

        public int Ch2SoureIndex
        {
            get { return (int)GetValue(Ch2SoureIndexProperty); }
            set { SetValue(Ch2SoureIndexProperty, value); }
        }

        public int SoureCount
        {
            get { return (int)GetValue(SoureCountProperty); }
            set { SetValue(SoureCountProperty, value); }
        }

        private static void MyPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // 1)添加判断类型
            if (obj is InputStereoBox)
            {
                // 2)实现强制转换
                InputStereoBox p = obj as InputStereoBox;
                // 3)分别判断
                switch (e.Property.Name)
                {
                    case "IsStereo":
                        p.setStereo();
                        break;
                    case "Ch1SoureIndex":
                        p.setCh1SoureIndex();
                        break;
                    case "Ch2SoureIndex":
                        // Changes to channel 2 and to SoureCount need no follow-up here.
                        break;
                    default:
                        break;
                }
            }
        }
    }
}
