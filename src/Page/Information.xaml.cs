/*
 * Shows a panel of up to eight output channels: the CH1 to CH8 controls and four gain controls,
 * one per channel pair. The constructor makes this control's own QuanJu instance its DataContext.
 * When the grid loads, Grid_Loaded binds every control two-way to the static QuanJu.CH1 to
 * QuanJu.CH8 objects and then calls TongDaoShow. TongDaoShow reads the output count from the
 * instance and strips the columns and controls above that count. MatrixUserControl1 binds to the
 * same static channel objects.
 */
using MessageBox = System.Windows.MessageBox;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace 上位机控制程序1.Page
{
    /// <summary>
    /// Information.xaml 的交互逻辑
    /// </summary>
    public partial class Information : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// A separate instance per control, distinct from the static QuanJu.CH1 to CH8 objects the
        /// bindings use. It serves as the DataContext and supplies Basic.OutTDNum to TongDaoShow.
        /// </summary>
        QuanJu quanju = new QuanJu();


        /// <summary>
        /// Fits the panel to the device's output count (quanju.Basic.OutTDNum). The checks below
        /// run in order, so a small count passes through every larger block and MinWidth ends at
        /// the value of the last matching block. For example, 3 outputs hit the &lt;=7, &lt;=6,
        /// &lt;=5, &lt;=4 and &lt;=3 blocks and end at 550.
        /// </summary>
        public void TongDaoShow()
        {
            // A count of 8 or more matches none of the blocks below, so the full panel stays. If
            // the count is also at least the number of column definitions, the loop removes
            // nothing either.
            int TDNO = quanju.Basic.OutTDNum;

            // Runs Count minus TDNO times, leaving TDNO column definitions. For example, 8
            // definitions and 3 outputs give i = 7, 6, 5, 4, 3: five removals and three columns
            // kept. A count of 0 or less removes every definition.
            for(int i= grid_row1.ColumnDefinitions.Count-1;i>= TDNO;i--)
            {
                // Removes index 0 rather than i, so the leading definitions go and the last TDNO
                // remain. The children's Grid.Column values are not changed here.
                grid_row1.ColumnDefinitions.RemoveAt(0);
            }

            // Seven or fewer outputs: CH8 goes and gain78 is cut to one column so it covers CH7
            // alone.
            if (TDNO <= 7)
            {
                grid_row1.Children.Remove(CH8);
                this.grid_row1.MinWidth = 750;
                Grid.SetColumnSpan(gain78, 1);
            }

            if (TDNO <= 6)
            {
                // Six or fewer: the whole 7/8 group goes, including its border and gain78.
                // MinWidth stays 750 for both 6 and 7 outputs.
                grid_row1.Children.Remove(gain78);
                grid_row1.Children.Remove(CH8);
                grid_row1.Children.Remove(CH7);
                grid_row1.Children.Remove(boder_CH7);
                this.grid_row1.MinWidth = 750;
            }

            // With 5 outputs only CH6 goes. gain56 stays and is narrowed to cover CH5 alone.
            if (TDNO <= 5)
            {
                // MinWidth is not touched in this block, so five outputs keep the 750 set by the
                // blocks above.
                grid_row1.Children.Remove(CH6);
                Grid.SetColumnSpan(gain56, 1);
            }

            // With 4 or fewer outputs the 5/6 pair goes in the same way as the 7/8 pair. A count
            // of 5 only reaches the blocks above, so CH5 stays.
            if (TDNO <= 4)
            {
                grid_row1.Children.Remove(gain56);
                grid_row1.Children.Remove(CH6);
                grid_row1.Children.Remove(CH5);
                grid_row1.Children.Remove(boder_CH5);
                // Four outputs end at 600; smaller counts go on to overwrite it in the blocks
                // below.
                this.grid_row1.MinWidth = 600;
            }

            if (TDNO <= 3)
            {
                // Three or fewer: CH4 goes and gain34 narrows to cover CH3 alone, the same step
                // taken for gain56 above.
                grid_row1.Children.Remove(CH4);
                Grid.SetColumnSpan(gain34, 1);

                this.grid_row1.MinWidth = 550;
            }

            if (TDNO <= 2)
            {
                // Two or fewer: the 3/4 group goes with its border, leaving CH1, CH2 and gain12 at
                // a width of 400.
                grid_row1.Children.Remove(gain34);
                grid_row1.Children.Remove(CH3);
                grid_row1.Children.Remove(boder_CH3);
                this.grid_row1.MinWidth = 400;
            }

            // Matches only a count of exactly one. A count of 0 or less passes every <= block but
            // not this one, so CH2 and a two-column gain12 remain even though the loop above
            // removed every column definition.
            if (TDNO == 1)
            {
                grid_row1.Children.Remove(CH2);
                Grid.SetColumnSpan(gain12, 1);


                // CH1's text is cleared only in the one-output case. MinWidth stays 400, the same
                // as for two outputs.
                this.CH1.text = "";
                this.grid_row1.MinWidth = 400;

            }

        }

        public Information()
        {
            InitializeComponent();

            // Set after InitializeComponent, so XAML bindings that name no source resolve against
            // this instance. The channel bindings in Grid_Loaded give their own Source and do not
            // use it.
            this.DataContext = this.quanju;
        }

        /// <summary>
        /// Runs on the grid's Loaded event. All bindings are created first and TongDaoShow runs
        /// last, so controls it then removes from the grid already hold their bindings to the
        /// channel objects.
        /// </summary>
        private void Grid_Loaded(object sender, RoutedEventArgs e)
        {
            // Each gain control covers a channel pair but binds only to the odd channel's
            // GainInput: gain12 to CH1, gain34 to CH3, gain56 to CH5 and gain78 to CH7. The even
            // channels' GainInput is not bound here.
            Binding bindingGain = new Binding("GainInput");
            bindingGain.Source = QuanJu.CH1;
            bindingGain.Mode = BindingMode.TwoWay;
            // TwoWay with the PropertyChanged trigger writes every change in the control straight
            // back to the channel object instead of waiting for focus loss. Every binding below
            // uses the same pair of settings.
            bindingGain.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.gain12.SetBinding(Page_Gian.GaIn_ValueProperty, bindingGain); //通过设置Binding设置Barff当前Value 

            Binding bindingGain3_4 = new Binding("GainInput");
            bindingGain3_4.Source = QuanJu.CH3;            
            bindingGain3_4.Mode = BindingMode.TwoWay;
            bindingGain3_4.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.gain34.SetBinding(Page_Gian.GaIn_ValueProperty, bindingGain3_4);

            Binding bindingGain5_6 = new Binding("GainInput");
            bindingGain5_6.Source = QuanJu.CH5;
            bindingGain5_6.Mode = BindingMode.TwoWay;
            bindingGain5_6.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.gain56.SetBinding(Page_Gian.GaIn_ValueProperty, bindingGain5_6);

            Binding bindingGain7_8 = new Binding("GainInput");
            bindingGain7_8.Source = QuanJu.CH7;
            bindingGain7_8.Mode = BindingMode.TwoWay;
            bindingGain7_8.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.gain78.SetBinding(Page_Gian.GaIn_ValueProperty, bindingGain7_8);

            // 绑定CH1            
            Binding bingVuolume1 = new Binding("VolumeInput");
            // Each channel gets the same five bindings in this order: VolumeInput to Value,
            // muteInput to isMute, and CHV, CHA and CHT to V, A and T. The paths are plain
            // strings, so a renamed or misspelled source property shows up only as a runtime
            // binding error, and the target stays unbound.
            bingVuolume1.Source = QuanJu.CH1;
            bingVuolume1.Mode = BindingMode.TwoWay;
            bingVuolume1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.CH1.SetBinding(TongDaos.ValueProperty, bingVuolume1); //通过设置Binding设置Barff当前Value 

            Binding bingIsMute1 = new Binding("muteInput");
            bingIsMute1.Source = QuanJu.CH1;
            bingIsMute1.Mode = BindingMode.TwoWay;
            bingIsMute1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.CH1.SetBinding(TongDaos.isMuteProperty, bingIsMute1);

            // 绑定相别
            Binding bingV1 = new Binding("CHV");
            bingV1.Source = QuanJu.CH1;
            bingV1.Mode = BindingMode.TwoWay;
            bingV1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.CH1.SetBinding(TongDaos.VProperty, bingV1);

            Binding bingA1 = new Binding("CHA");
            bingA1.Source = QuanJu.CH1;
            bingA1.Mode = BindingMode.TwoWay;
            bingA1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.CH1.SetBinding(TongDaos.AProperty, bingA1);

            Binding bingT1 = new Binding("CHT");
            bingT1.Source = QuanJu.CH1;
            bingT1.Mode = BindingMode.TwoWay;
            bingT1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.CH1.SetBinding(TongDaos.TProperty, bingT1);

            // 绑定CH2                        
            Binding bingVuolume2 = new Binding("VolumeInput");
            // Same five bindings as CH1, with QuanJu.CH2 as the source. The blocks for CH3 to CH8
            // repeat this pattern, changing only the source object and target control, so a new
            // channel property needs a binding in all eight blocks.
            bingVuolume2.Source = QuanJu.CH2;
            bingVuolume2.Mode = BindingMode.TwoWay;
            bingVuolume2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.CH2.SetBinding(TongDaos.ValueProperty, bingVuolume2); //通过设置Binding设置Barff当前Value 

            Binding bingIsMute2 = new Binding("muteInput");
            bingIsMute2.Source = QuanJu.CH2;
            bingIsMute2.Mode = BindingMode.TwoWay;
            bingIsMute2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.CH2.SetBinding(TongDaos.isMuteProperty, bingIsMute2);

            // 绑定相别
            Binding bingV2 = new Binding("CHV");
            bingV2.Source = QuanJu.CH2;
            bingV2.Mode = BindingMode.TwoWay;
            bingV2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.CH2.SetBinding(TongDaos.VProperty, bingV2);

            Binding bingA2 = new Binding("CHA");
            bingA2.Source = QuanJu.CH2;
            bingA2.Mode = BindingMode.TwoWay;
            bingA2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.CH2.SetBinding(TongDaos.AProperty, bingA2);

            Binding bingT2 = new Binding("CHT");
            bingT2.Source = QuanJu.CH2;
            bingT2.Mode = BindingMode.TwoWay;
            bingT2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.CH2.SetBinding(TongDaos.TProperty, bingT2);


            // 绑定CH3 
            Binding bingVuolume3 = new Binding("VolumeInput");
            bingVuolume3.Source = QuanJu.CH3;
            bingVuolume3.Mode = BindingMode.TwoWay;
            bingVuolume3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.CH3.SetBinding(TongDaos.ValueProperty, bingVuolume3); //通过设置Binding设置Barff当前Value 

            Binding bingIsMute3 = new Binding("muteInput");
            bingIsMute3.Source = QuanJu.CH3;
            bingIsMute3.Mode = BindingMode.TwoWay;
            bingIsMute3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.CH3.SetBinding(TongDaos.isMuteProperty, bingIsMute3);

            // 绑定相别
            Binding bingV3 = new Binding("CHV");
            bingV3.Source = QuanJu.CH3;
            bingV3.Mode = BindingMode.TwoWay;
            bingV3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.CH3.SetBinding(TongDaos.VProperty, bingV3);

            Binding bingA3 = new Binding("CHA");
            bingA3.Source = QuanJu.CH3;
            bingA3.Mode = BindingMode.TwoWay;
            bingA3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.CH3.SetBinding(TongDaos.AProperty, bingA3);

            Binding bingT3 = new Binding("CHT");
            bingT3.Source = QuanJu.CH3;
            bingT3.Mode = BindingMode.TwoWay;
            bingT3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.CH3.SetBinding(TongDaos.TProperty, bingT3);

            // 绑定CH4 
            Binding bingVuolume4 = new Binding("VolumeInput");
            bingVuolume4.Source = QuanJu.CH4;
            bingVuolume4.Mode = BindingMode.TwoWay;
            bingVuolume4.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.CH4.SetBinding(TongDaos.ValueProperty, bingVuolume4); //通过设置Binding设置Barff当前Value 

            Binding bingIsMute4 = new Binding("muteInput");
            bingIsMute4.Source = QuanJu.CH4;
            bingIsMute4.Mode = BindingMode.TwoWay;
            bingIsMute4.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.CH4.SetBinding(TongDaos.isMuteProperty, bingIsMute4);

            // 绑定相别
            Binding bingV4 = new Binding("CHV");
            bingV4.Source = QuanJu.CH4;
            bingV4.Mode = BindingMode.TwoWay;
            bingV4.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.CH4.SetBinding(TongDaos.VProperty, bingV4);

            Binding bingA4 = new Binding("CHA");
            bingA4.Source = QuanJu.CH4;
            bingA4.Mode = BindingMode.TwoWay;
            bingA4.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.CH4.SetBinding(TongDaos.AProperty, bingA4);

            Binding bingT4 = new Binding("CHT");
            bingT4.Source = QuanJu.CH4;
            bingT4.Mode = BindingMode.TwoWay;
            bingT4.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.CH4.SetBinding(TongDaos.TProperty, bingT4);

            // 绑定CH5 
            
            Binding bingVuolume5 = new Binding("VolumeInput");
            // CH5 to CH8 are bound even when the output count is lower. TongDaoShow removes those
            // controls from the grid afterwards but does not clear their bindings.
            bingVuolume5.Source = QuanJu.CH5;           
            bingVuolume5.Mode = BindingMode.TwoWay;
            bingVuolume5.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.CH5.SetBinding(TongDaos.ValueProperty, bingVuolume5); //通过设置Binding设置Barff当前Value 

            Binding bingIsMute5 = new Binding("muteInput");
            bingIsMute5.Source = QuanJu.CH5;
            bingIsMute5.Mode = BindingMode.TwoWay;
            bingIsMute5.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.CH5.SetBinding(TongDaos.isMuteProperty, bingIsMute5);

            // 绑定相别
            Binding bingV5 = new Binding("CHV");
            bingV5.Source = QuanJu.CH5;
            bingV5.Mode = BindingMode.TwoWay;
            bingV5.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.CH5.SetBinding(TongDaos.VProperty, bingV5);

            Binding bingA5 = new Binding("CHA");
            bingA5.Source = QuanJu.CH5;
            bingA5.Mode = BindingMode.TwoWay;
            bingA5.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.CH5.SetBinding(TongDaos.AProperty, bingA5);

            Binding bingT5 = new Binding("CHT");
            bingT5.Source = QuanJu.CH5;
            bingT5.Mode = BindingMode.TwoWay;
            bingT5.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.CH5.SetBinding(TongDaos.TProperty, bingT5);

            // 绑定CH6 
            Binding bingVuolume6 = new Binding("VolumeInput");
            bingVuolume6.Source = QuanJu.CH6;
            bingVuolume6.Mode = BindingMode.TwoWay;
            bingVuolume6.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.CH6.SetBinding(TongDaos.ValueProperty, bingVuolume6); //通过设置Binding设置Barff当前Value 

            Binding bingIsMute6 = new Binding("muteInput");
            bingIsMute6.Source = QuanJu.CH6;
            bingIsMute6.Mode = BindingMode.TwoWay;
            bingIsMute6.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.CH6.SetBinding(TongDaos.isMuteProperty, bingIsMute6);

            // 绑定相别
            Binding bingV6 = new Binding("CHV");
            bingV6.Source = QuanJu.CH6;
            bingV6.Mode = BindingMode.TwoWay;
            bingV6.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.CH6.SetBinding(TongDaos.VProperty, bingV6);

            Binding bingA6 = new Binding("CHA");
            bingA6.Source = QuanJu.CH6;
            bingA6.Mode = BindingMode.TwoWay;
            bingA6.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.CH6.SetBinding(TongDaos.AProperty, bingA6);

            Binding bingT6 = new Binding("CHT");
            bingT6.Source = QuanJu.CH6;
            bingT6.Mode = BindingMode.TwoWay;
            bingT6.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.CH6.SetBinding(TongDaos.TProperty, bingT6);

            // 绑定CH7 
            Binding bingVuolume7 = new Binding("VolumeInput");
            bingVuolume7.Source = QuanJu.CH7;
            bingVuolume7.Mode = BindingMode.TwoWay;
            bingVuolume7.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.CH7.SetBinding(TongDaos.ValueProperty, bingVuolume7); //通过设置Binding设置Barff当前Value 

            Binding bingIsMute7 = new Binding("muteInput");
            bingIsMute7.Source = QuanJu.CH7;
            bingIsMute7.Mode = BindingMode.TwoWay;
            bingIsMute7.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.CH7.SetBinding(TongDaos.isMuteProperty, bingIsMute7);

            // 绑定相别
            Binding bingV7 = new Binding("CHV");
            bingV7.Source = QuanJu.CH7;
            bingV7.Mode = BindingMode.TwoWay;
            bingV7.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.CH7.SetBinding(TongDaos.VProperty, bingV7);

            Binding bingA7 = new Binding("CHA");
            bingA7.Source = QuanJu.CH7;
            bingA7.Mode = BindingMode.TwoWay;
            bingA7.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.CH7.SetBinding(TongDaos.AProperty, bingA7);

            Binding bingT7 = new Binding("CHT");
            bingT7.Source = QuanJu.CH7;
            bingT7.Mode = BindingMode.TwoWay;
            bingT7.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.CH7.SetBinding(TongDaos.TProperty, bingT7);

            // 绑定CH8 
            Binding bingVuolume8 = new Binding("VolumeInput");
            // CH8 is the last channel bound here.
            bingVuolume8.Source = QuanJu.CH8;
            bingVuolume8.Mode = BindingMode.TwoWay;
            bingVuolume8.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.CH8.SetBinding(TongDaos.ValueProperty, bingVuolume8); //通过设置Binding设置Barff当前Value 

            Binding bingIsMute8 = new Binding("muteInput");
            bingIsMute8.Source = QuanJu.CH8;
            bingIsMute8.Mode = BindingMode.TwoWay;
            bingIsMute8.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.CH8.SetBinding(TongDaos.isMuteProperty, bingIsMute8);

            // 绑定相别
            Binding bingV8 = new Binding("CHV");
            bingV8.Source = QuanJu.CH8;
            bingV8.Mode = BindingMode.TwoWay;
            bingV8.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.CH8.SetBinding(TongDaos.VProperty, bingV8);

            Binding bingA8 = new Binding("CHA");
            bingA8.Source = QuanJu.CH8;
            bingA8.Mode = BindingMode.TwoWay;
            bingA8.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.CH8.SetBinding(TongDaos.AProperty, bingA8);

            Binding bingT8 = new Binding("CHT");
            bingT8.Source = QuanJu.CH8;
            bingT8.Mode = BindingMode.TwoWay;
            bingT8.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.CH8.SetBinding(TongDaos.TProperty, bingT8);

            // Reads quanju.Basic.OutTDNum at this point. A later change to the count does not
            // reshape the panel unless TongDaoShow is called again, and removed controls are not
            // put back.
            TongDaoShow();
        }


    }
}
