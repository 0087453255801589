/*
 * Flow-chart panel for up to four output channels. It opens the per-channel FIR, EQ and limiter
 * editors, runs the inline popups for delay, gain, CPCR and noise gate, and switches bridging for
 * channel pairs 1/2 and 3/4. On Loaded it reads the channel count, builds code-side bindings
 * against its own QuanJu instance, trims the layout to that count, then applies device- and
 * software-specific visibility. Most handlers call ClosePup first, so any open popup is closed
 * before the handler acts. Bridge state is held on ch_out1 and ch_out3, and set_Bridge rebinds the
 * bridge CheckBoxes to it.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using 上位机控制程序1.Variable;
using 上位机控制程序1.MyTool;
using 上位机控制程序1.Page;
using 上位机控制程序1.MyWindows;
using 上位机控制程序1.FileTools;
using Newtonsoft.Json.Linq;
using 上位机控制程序1.MyWindows1;
using 上位机控制程序1.MyControls1;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace 上位机控制程序1.FlowChart.IXRATRA
{
    /// <summary>
    /// IxratraOutput_117.xaml 的交互逻辑
    /// </summary>
    public partial class IxratraOutput_117 : UserControl
    {
        /// <summary>
        /// Instance that serves as DataContext and as the Source of every binding built in code, so
        /// XAML and code bindings read the same model.
        /// </summary>
        QuanJu quan = new QuanJu();
        int Duannum_flag = 10;

        /// <summary>
        /// Last measured height and width of the control, written by UserControl_SizeChanged and
        /// read by UserControl_MouseLeave. Both stay 0 until the first size change.
        /// </summary>
        double AH, AW;
        /// <summary>
        /// Channel count used by TongDaoShow. It defaults to 4 and is replaced by
        /// quan.Basic.OutTDNum in UserControl_Loaded before the layout is trimmed.
        /// </summary>
        int TNums = 4;
        /// <summary>
        /// Bridge state last seen by set_Bridge. Index 0 is pair 1/2 and index 1 is pair 3/4.
        /// LimiteSetIAG compares against it to detect a real change.
        /// </summary>
        bool[] testBridges = new bool[4];
        public IxratraOutput_117()
        {
            InitializeComponent();

            // Must point at the same quan instance the code bindings use, or XAML-bound values and
            // code-bound values would come from different models.
            DataContext = quan;
        }
        //关闭弹窗
        public void ClosePup()
        {
            // The delay, gain and CPCR CheckBoxes are reset here. The four noise-gate popups
            // further down are closed by setting IsOpen directly.
            out1_delay.IsChecked = false;
            out1_Gain.IsChecked = false;
            out2_delay.IsChecked = false;
            out2_Gain.IsChecked = false;
            out3_delay.IsChecked = false;
            out3_Gain.IsChecked = false;
            out4_delay.IsChecked = false;
            out4_Gain.IsChecked = false;
            out1_CPCR.IsChecked = false;
            out2_CPCR.IsChecked = false;
            out3_CPCR.IsChecked = false;
            out4_CPCR.IsChecked = false;

            Popup_Noise1.IsOpen = false;
            Popup_Noise2.IsOpen = false;
            Popup_Noise3.IsOpen = false;
            Popup_Noise4.IsOpen = false;
        }
        /// <summary>
        /// Routes every FIR, EQ and limiter button by its x:Name. FIR pages take a zero-based
        /// channel index (0–3), EQ uses the zero-based tab and QuanJu.This_TONGDAO, and limiter
        /// windows take a one-based channel number (1–4).
        /// </summary>
        private void Buttons_Click(object sender, RoutedEventArgs e)
        {
            // Runs before any dialog opens, so no inline popup stays open behind the modal window.
            ClosePup();
            Button button = sender as Button;
            switch (button.Name)
            {
                case "input1_FIR":
                    // SR or Omega software shows the FIR page inside a FrameWindow and returns
                    // early. Other software uses the modal Window_FIR with TD set to the channel
                    // index.
                    if (Uesr.IsSRorOmega_Software())
                    {
                        new FrameWindow().showFIRPage(0);
                        return;
                    }
                    Window_FIR win = new Window_FIR();
                    win.TD = 0;
                    win.ShowDialog();
                    break;
                case "out1_EQ":
                    // Every EQ case uses the shared QuanJu.outputWindow10. It sets the title
                    // resource, the tab and the static channel index, then calls setTongdao before
                    // ShowDialog.
                    QuanJu.outputWindow10.T_name.SetResourceReference(TextBlock.TextProperty, "out1");
                    QuanJu.outputWindow10.tabcontrol.SelectedIndex = 0;
                    QuanJu.This_TONGDAO = 0;
                    QuanJu.outputWindow10.setTongdao();
                    QuanJu.outputWindow10.ShowDialog();
                    break;
                case "out1_limiter":
                    // WELLATRA software uses the LimiterWindow_XC44 variant and returns. All other
                    // software falls through to the plain LimiterWindow with the same one-based
                    // channel number.
                    if (Uesr.IsWELLATRA_Software())
                    {
                        new LimiterWindow_XC44().showLimiter(1);
                        return;
                    }
                    new LimiterWindow().showLimiter(1);
                    break;
                case "input2_FIR":
                    if (Uesr.IsSRorOmega_Software())
                    {
                        new FrameWindow().showFIRPage(1);
                        return;
                    }
                    Window_FIR win1 = new Window_FIR();
                    win1.TD = 1;
                    win1.ShowDialog();
                    break;
                case "out2_EQ":
                    QuanJu.outputWindow10.T_name.SetResourceReference(TextBlock.TextProperty, "out2");
                    QuanJu.outputWindow10.tabcontrol.SelectedIndex = 1;
                    // Unlike the other EQ cases, channel 2 also calls the Loaded handler of
                    // out_tongdao2 on QuanJu.outputWindow directly, with null arguments.
                    QuanJu.outputWindow.out_tongdao2.UserControl_Loaded(null, null);
                    QuanJu.This_TONGDAO = 1;
                    QuanJu.outputWindow10.setTongdao();
                    QuanJu.outputWindow10.ShowDialog();
                    break;
                case "out2_limiter":
                    if (Uesr.IsWELLATRA_Software())
                    {
                        new LimiterWindow_XC44().showLimiter(2);
                        return;
                    }
                    new LimiterWindow().showLimiter(2);
                    break;
                case "input3_FIR":
                    if (Uesr.IsSRorOmega_Software())
                    {
                        new FrameWindow().showFIRPage(2);
                        return;
                    }
                    Window_FIR win2 = new Window_FIR();
                    win2.TD = 2;
                    win2.ShowDialog();
                    break;
                case "out3_EQ":
                    QuanJu.outputWindow10.T_name.SetResourceReference(TextBlock.TextProperty, "out3");
                    QuanJu.outputWindow10.tabcontrol.SelectedIndex = 2;
                    QuanJu.This_TONGDAO = 2;
                    QuanJu.outputWindow10.setTongdao();
                    QuanJu.outputWindow10.ShowDialog();
                    break;
                case "out3_limiter":
                    if (Uesr.IsWELLATRA_Software())
                    {
                        new LimiterWindow_XC44().showLimiter(3);
                        return;
                    }
                    new LimiterWindow().showLimiter(3);
                    break;
                case "input4_FIR":
                    if (Uesr.IsSRorOmega_Software())
                    {
                        new FrameWindow().showFIRPage(3);
                        return;
                    }
                    Window_FIR win3 = new Window_FIR();
                    win3.TD = 3;
                    win3.ShowDialog();
                    break;
                case "out4_EQ":
                    QuanJu.outputWindow10.T_name.SetResourceReference(TextBlock.TextProperty, "out4");
                    QuanJu.outputWindow10.tabcontrol.SelectedIndex = 3;
                    QuanJu.This_TONGDAO = 3;
                    QuanJu.outputWindow10.setTongdao();
                    QuanJu.outputWindow10.ShowDialog();
                    break;
                case "out4_limiter":
                    if (Uesr.IsWELLATRA_Software())
                    {
                        new LimiterWindow_XC44().showLimiter(4);
                        return;
                    }
                    new LimiterWindow().showLimiter(4);
                    break;
            }
        }
        //音量滚轮事件
        private void gain_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            Slider slider = sender as Slider;
            double TickFre = 1;
            // Step size depends on the current value. Above -20 each wheel notch moves 0.1, and at
            // or below -20 it moves 1.
            if (slider.Value > -20)
            {
                TickFre = 0.1;
            }
            else
            {
                TickFre = 1;
            }
            // e.Delta / 120 is integer division, so one standard notch (Delta 120) gives 1 ×
            // TickFre. Example: value -10, Delta 120 gives -10 + 1 × 0.1 = -9.9. A Delta below 120
            // in magnitude adds 0.
            double aa = slider.Value + e.Delta / 120 * TickFre;
            // The result is clamped into [Minimum, Maximum] before it is assigned, so a notch past
            // either end stops at the limit.
            if (aa < slider.Minimum)
            {
                aa = slider.Minimum;
            }
            if (aa > slider.Maximum)
            {
                aa = slider.Maximum;
            }
            slider.Value = aa;
        }

        private void gain_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider slider = sender as Slider;
            // Rounds to one decimal. The rounded value rounds to itself, so the nested
            // ValueChanged raised by this assignment leaves it unchanged and the handler does not
            // keep recursing.
            slider.Value = Math.Round(slider.Value, 1);
        }
        //延时滚轮事件
        private void volume_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            Slider slider = sender as Slider;
            double TickFre = 1;
            if (slider.Value > -20)
            {
                TickFre = 0.1;
            }
            else
            {
                TickFre = 1;
            }
            double aa = slider.Value + e.Delta / 120 * TickFre;
            if (aa < slider.Minimum)
            {
                aa = slider.Minimum;
            }
            if (aa > slider.Maximum)
            {
                aa = slider.Maximum;
            }
            slider.Value = aa;
        }

        private void volume_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider slider = sender as Slider;
            // Tick frequency follows the same -20 threshold as the wheel handlers, so dragging and
            // wheeling use the same step in each range.
            if (slider.Value > -20)
            {
                slider.TickFrequency = 0.1;
                slider.TickFrequency = 0.1;
            }
            else
            {
                slider.TickFrequency = 1;
                slider.TickFrequency = 1;
            }
            // Tests the hundredths digit of the absolute value. Example: 3.27 gives 327 % 10 = 7,
            // so the value is rounded to 3.3. A value with no hundredths digit, such as 3.2, gives
            // 0 and is left as is.
            double aa = slider.Value;
            aa = Math.Abs(aa);
            aa = (aa * 100) % 10;
            if (aa > 0)
            {
                slider.Value = Math.Round(slider.Value, 1);
            }
        }

        private void delay_KeyDown(object sender, KeyEventArgs e)
        {
        }
        //根据通道数量自动布局
        public void TongDaoShow()
        {
            int a = TNums;
            // Removes RowDefinitions.Count - TNums rows, always taking index 0. Example: 4 rows
            // and TNums = 2 gives i = 3 and i = 2, so two rows are removed from each grid and two
            // remain.
            for (int i = out_flow.RowDefinitions.Count - 1; i >= a; i--)
            {
                out_flow.RowDefinitions.RemoveAt(0);
                grid_arrow1.RowDefinitions.RemoveAt(0);
            }
            // The Children.Count checks skip a block when out_flow already has that few children,
            // so a repeated call does not remove elements again.
            if (a <= 3 && out_flow.Children.Count > 3)
            {
                inLable_SP.Children.Remove(border_in4);
                outLable_SP.Children.Remove(bt_out4);
                out_flow.Children.Remove(flow_SP4);
                // Arrow children are removed by index from the highest down (3, then 2, then 1),
                // so each earlier removal leaves the later index still valid.
                grid_arrow1.Children.RemoveAt(3);
            }
            if (a <= 2 && out_flow.Children.Count > 2)
            {
                inLable_SP.Children.Remove(border_in3);
                outLable_SP.Children.Remove(bt_out3);
                out_flow.Children.Remove(flow_SP3);
                grid_arrow1.Children.RemoveAt(2);
                // With two or fewer channels the 3/4 bridge can no longer exist, so its CheckBox
                // is removed too.
                bridge_SP.Children.Remove(bridge34);
            }
            if (a <= 1 && out_flow.Children.Count > 1)
            {
                grid_arrow1.Children.RemoveAt(1);
                inLable_SP.Children.Remove(border_in2);
                outLable_SP.Children.Remove(bt_out2);
                out_flow.Children.Remove(flow_SP2);

                // A single channel has no bridge pair, so the bridge panel, the bridge outline and
                // the link CheckBox are collapsed.
                bridge_SP.Visibility = Visibility.Collapsed;
                outline1.Visibility = Visibility.Collapsed;
                CB_showLink.Visibility = Visibility.Collapsed;
            }
            #region 单功放CPCR只作为保护
            // CPCR options depend on the amplifier's maximum gain. Example: MaxGain 38 disables
            // option 3 only, and MaxGain 36 disables both options 3 and 2. Option 1 is never
            // disabled here.
            if (quan.Basic.MaxGain <= 39)
            {
                cpcr1_RB3.IsEnabled = false;
                cpcr2_RB3.IsEnabled = false;
                cpcr3_RB3.IsEnabled = false;
                cpcr4_RB3.IsEnabled = false;
            }
            if (quan.Basic.MaxGain < 37)
            {
                cpcr1_RB2.IsEnabled = false;
                cpcr2_RB2.IsEnabled = false;
                cpcr3_RB2.IsEnabled = false;
                cpcr4_RB2.IsEnabled = false;
            }
        #endregion
        }
        //绑定数据
        private void Bindings()
        {
            // Two-way delay binding with Delay = 50, so a dragged delay value is written back to
            // ch_outN.DelayOut only after 50 ms without further change.
            Binding bd = new Binding("ch_out1.DelayOut") { Source = quan };
            bd.Mode = BindingMode.TwoWay;
            bd.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bd.Delay = 50;
            out1_delayControl.SetBinding(DelayControl.delayProperty, bd);

            Binding bd2 = new Binding("ch_out2.DelayOut") { Source = quan };
            bd2.Mode = BindingMode.TwoWay;
            bd2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bd2.Delay = 50;
            out2_delayControl.SetBinding(DelayControl.delayProperty, bd2);

            Binding bd3 = new Binding("ch_out3.DelayOut") { Source = quan };
            bd3.Mode = BindingMode.TwoWay;
            bd3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bd3.Delay = 50;
            out3_delayControl.SetBinding(DelayControl.delayProperty, bd3);

            Binding bd4 = new Binding("ch_out4.DelayOut") { Source = quan };
            bd4.Mode = BindingMode.TwoWay;
            bd4.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bd4.Delay = 50;
            out4_delayControl.SetBinding(DelayControl.delayProperty, bd4);

            #region WELLATRA
            // For bridging, ch_out1.bridgeOut drives the enabled state of channel 2's flow panel,
            // and ch_out3.bridgeOut drives channel 4's, each through the contrary_bool converter.
            Binding bd5 = new Binding("ch_out1.bridgeOut") { Source = quan };
            bd5.Mode = BindingMode.OneWay;
            bd5.Converter = new contrary_bool();
            flow_SP2.SetBinding(UIElement.IsEnabledProperty, bd5);

            Binding bd6 = new Binding("ch_out3.bridgeOut") { Source = quan };
            bd6.Mode = BindingMode.OneWay;
            bd6.Converter = new contrary_bool();
            flow_SP4.SetBinding(UIElement.IsEnabledProperty, bd6);
            #endregion
            // One-way bindings, so the output buttons show the names held in quan.outNames, but
            // clicking them never writes back.
            Binding bd7 = new Binding("outNames.Name1") { Source = quan };
            bd7.Mode = BindingMode.OneWay;
            bt_out1.SetBinding(Button.ContentProperty, bd7);
            Binding bd8 = new Binding("outNames.Name2") { Source = quan };
            bd8.Mode = BindingMode.OneWay;
            bt_out2.SetBinding(Button.ContentProperty, bd8);
            Binding bd9 = new Binding("outNames.Name3") { Source = quan };
            bd9.Mode = BindingMode.OneWay;
            bt_out3.SetBinding(Button.ContentProperty, bd9);
            Binding bd10 = new Binding("outNames.Name4") { Source = quan };
            bd10.Mode = BindingMode.OneWay;
            bt_out4.SetBinding(Button.ContentProperty, bd10);
            #region 是否开启EQ
            setBindingEQTag();
            #endregion
            #region 是否开启limiter
            setBindingLimitTag();
            #endregion
        }
        private void setBindingEQTag()
        {
            // The EQ button's Tag reflects the channel's EQdata.IsEnabled through fromat_ON_OFF.
            // The binding's source is the EQdata object itself rather than a path from quan.
            Binding bdEQ1 = new Binding("IsEnabled") { Source = quan.ch_out1.EQdata };
            bdEQ1.Mode = BindingMode.OneWay;
            bdEQ1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bdEQ1.Converter = new fromat_ON_OFF();
            out1_EQ.SetBinding(Button.TagProperty, bdEQ1);

            Binding bdEQ2 = new Binding("IsEnabled") { Source = quan.ch_out2.EQdata };
            bdEQ2.Mode = BindingMode.OneWay;
            bdEQ2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bdEQ2.Converter = new fromat_ON_OFF();
            out2_EQ.SetBinding(Button.TagProperty, bdEQ2);

            Binding bdEQ3 = new Binding("IsEnabled") { Source = quan.ch_out3.EQdata };
            bdEQ3.Mode = BindingMode.OneWay;
            bdEQ3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bdEQ3.Converter = new fromat_ON_OFF();
            out3_EQ.SetBinding(Button.TagProperty, bdEQ3);

            Binding bdEQ4 = new Binding("IsEnabled") { Source = quan.ch_out4.EQdata };
            bdEQ4.Mode = BindingMode.OneWay;
            bdEQ4.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bdEQ4.Converter = new fromat_ON_OFF();
            out4_EQ.SetBinding(Button.TagProperty, bdEQ4);
        }
        private void setBindingLimitTag()
        {
            // Each limiter button's Tag combines RMS_Bypass and Peak_Bypass. Each value first
            // passes through contrary_bool, and FromatMultiBool_ON_OFF then folds the two results
            // into one Tag value.
            Binding bdLim11 = new Binding("RMS_Bypass") { Source = quan.ch_out1 };
            bdLim11.Mode = BindingMode.OneWay;
            bdLim11.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bdLim11.Converter = new contrary_bool();

            Binding bdLim13 = new Binding("Peak_Bypass") { Source = quan.ch_out1 };
            bdLim13.Mode = BindingMode.OneWay;
            bdLim13.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bdLim13.Converter = new contrary_bool();

            MultiBinding multi = new MultiBinding();
            multi.Bindings.Add(bdLim11);
            multi.Bindings.Add(bdLim13);
            multi.Converter = new FromatMultiBool_ON_OFF();
            out1_limiter.SetBinding(Button.TagProperty, multi);



            Binding bdLim21 = new Binding("RMS_Bypass") { Source = quan.ch_out2 };
            bdLim21.Mode = BindingMode.OneWay;
            bdLim21.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bdLim21.Converter = new contrary_bool();

            Binding bdLim23 = new Binding("Peak_Bypass") { Source = quan.ch_out2 };
            bdLim23.Mode = BindingMode.OneWay;
            bdLim23.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bdLim23.Converter = new contrary_bool();

            MultiBinding multi1 = new MultiBinding();
            multi1.Bindings.Add(bdLim21);
            multi1.Bindings.Add(bdLim23);
            multi1.Converter = new FromatMultiBool_ON_OFF();
            out2_limiter.SetBinding(Button.TagProperty, multi1);




            Binding bdLim31 = new Binding("RMS_Bypass") { Source = quan.ch_out3 };
            bdLim31.Mode = BindingMode.OneWay;
            bdLim31.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bdLim31.Converter = new contrary_bool();

            Binding bdLim33 = new Binding("Peak_Bypass") { Source = quan.ch_out3 };
            bdLim33.Mode = BindingMode.OneWay;
            bdLim33.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bdLim33.Converter = new contrary_bool();

            MultiBinding multi2 = new MultiBinding();
            multi2.Bindings.Add(bdLim31);
            multi2.Bindings.Add(bdLim33);
            multi2.Converter = new FromatMultiBool_ON_OFF();
            out3_limiter.SetBinding(Button.TagProperty, multi2);


            Binding bdLim41 = new Binding("RMS_Bypass") { Source = quan.ch_out4 };
            bdLim41.Mode = BindingMode.OneWay;
            bdLim41.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bdLim41.Converter = new contrary_bool();

            Binding bdLim43 = new Binding("Peak_Bypass") { Source = quan.ch_out4 };
            bdLim43.Mode = BindingMode.OneWay;
            bdLim43.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bdLim43.Converter = new contrary_bool();

            MultiBinding multi3 = new MultiBinding();
            multi3.Bindings.Add(bdLim41);
            multi3.Bindings.Add(bdLim43);
            multi3.Converter = new FromatMultiBool_ON_OFF();
            out4_limiter.SetBinding(Button.TagProperty, multi3);
        }

        //点击布线区域关闭弹窗
        private void UserControl_MouseDown(object sender, MouseButtonEventArgs e)
        {
            ClosePup();
        }

        //鼠标离开关闭弹窗
        private void UserControl_MouseLeave(object sender, MouseEventArgs e)
        {
            // Closes popups only when the pointer leaves through a margin: X below 10, X within 20
            // of the right edge, Y above 40, or Y within 20 of the bottom. Example: for 600 × 400,
            // leaving at X = 585 closes them, while a leave reported at (300, 200) does not.
            // Before the first SizeChanged, AW is 0, so the X test matches every point.
            Point p = e.GetPosition(this);
            if (p.X < 10 || p.X >= AW - 20 || p.Y < 40 || p.Y >= AH - 20)
            {
                ClosePup();
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The link CheckBox starts checked when at least one output-mute link exists.
            CB_showLink.IsChecked = LinkFunction.getLinkNum(LinkFunction.LinkName.link_Outmute, 0) > 0;
            // The link CheckBox is hidden unless ISVN(118) holds and SoftwareTool reports links as
            // available. LoadSoftwareSet may collapse it again later.
            if (!Uesr.ISVN(118) || SoftwareTool.IsNoLink())
            {
                CB_showLink.Visibility = Visibility.Collapsed;
            }
            // TNums must be read before TongDaoShow, which trims the layout to this count. The
            // device and software loaders run after the trim so they act on the remaining
            // elements.
            TNums = quan.Basic.OutTDNum;
            Bindings();
            TongDaoShow();
            //隐藏
            LoadDevice_G();
            LoadDevice_P();
            LoadSoftwareSet();

            LoadDevice_J();
        }
        private void LoadDevice_G()
        {
            if (!Uesr.IsFlow("G"))
            {
                return;
            }
            // Flow "G" devices allow up to 2000 on each delay control.
            out1_delayControl.Max = 2000;
            out2_delayControl.Max = 2000;
            out3_delayControl.Max = 2000;
            out4_delayControl.Max = 2000;
        }
        public void LoadDevice_P()
        {
            if (!Uesr.IsFlow("P"))
            {
                return;
            }
            // Flow "P" devices hide all four CPCR buttons.
            out1_CPCR.Visibility = Visibility.Collapsed;
            out2_CPCR.Visibility = Visibility.Collapsed;
            out3_CPCR.Visibility = Visibility.Collapsed;
            out4_CPCR.Visibility = Visibility.Collapsed;
        }
        public void LoadDevice_J()
        {
            if (!Uesr.IsFlow("J"))
            {
                return;
            }
            // Flow "J" devices also hide CPCR. When MaxGain is above 50, the limiter and FIR
            // buttons are hidden as well.
            out1_CPCR.Visibility = Visibility.Collapsed;
            out2_CPCR.Visibility = Visibility.Collapsed;
            out3_CPCR.Visibility = Visibility.Collapsed;
            out4_CPCR.Visibility = Visibility.Collapsed;
            if (quan.Basic.MaxGain > 50)
            {
                out1_limiter.Visibility = Visibility.Collapsed;
                out2_limiter.Visibility = Visibility.Collapsed;
                out3_limiter.Visibility = Visibility.Collapsed;
                out4_limiter.Visibility = Visibility.Collapsed;
                input1_FIR.Visibility = Visibility.Collapsed;
                input2_FIR.Visibility = Visibility.Collapsed;
                input3_FIR.Visibility = Visibility.Collapsed;
                input4_FIR.Visibility = Visibility.Collapsed;
            }
        }


        /// <summary>
        /// Collapses the bridge panel and all four outline elements.
        /// </summary>
        private void setNoBridge()
        {
            bridge_SP.Visibility = Visibility.Collapsed;
            outline1.Visibility = Visibility.Collapsed;
            outline2.Visibility = Visibility.Collapsed;
            outline3.Visibility = Visibility.Collapsed;
            outline4.Visibility = Visibility.Collapsed;
        }
      
        private void LoadSoftwareSet()
        {
            // Omega software gets no bridging. The SR-or-Omega branch below also applies to Omega,
            // so both run for it.
            if (Uesr.IsOmega_Software())
            {
                setNoBridge();
            }
            if (Uesr.IsSRorOmega_Software())
            {
                CB_showLink.Visibility = Visibility.Collapsed;
                SP_Speaker.Visibility = Visibility.Visible;
                // Speaker buttons follow the channel count. Example: OutTDNum 2 shows speaker 2
                // and collapses speakers 3 and 4. Speaker 1 stays as set in XAML.
                bt_speaker2.Visibility = quan.Basic.OutTDNum > 1 ? Visibility.Visible : Visibility.Collapsed;
                bt_speaker3.Visibility = quan.Basic.OutTDNum > 2 ? Visibility.Visible : Visibility.Collapsed;
                bt_speaker4.Visibility = quan.Basic.OutTDNum > 3 ? Visibility.Visible : Visibility.Collapsed;
            }
            else if (Uesr.IsLF_Software())
            {
                // LF software relabels the four FIR buttons with the PhaseCal resource. The click
                // handling in Buttons_Click is unchanged.
                input1_FIR.SetResourceReference(ContentControl.ContentProperty, "PhaseCal");
                input2_FIR.SetResourceReference(ContentControl.ContentProperty, "PhaseCal");
                input3_FIR.SetResourceReference(ContentControl.ContentProperty, "PhaseCal");
                input4_FIR.SetResourceReference(ContentControl.ContentProperty, "PhaseCal");
            }
            else if (Uesr.IsWELLATRA_Software())
            {
            }
            // Noise-gate bindings and click handlers are set up only when the software has a noise
            // gate.
            if (Uesr.IsHasNoiseGate())
            {
                setBindingNoise(0);
                setBindingNoise(1);
                setBindingNoise(2);
                setBindingNoise(3);
            }
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            ClosePup();
        }
        /// <summary>
        /// 清除弹窗
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ClearPClick(object sender, RoutedEventArgs e)
        {
            // ClosePup unchecks every popup toggle, including the clicked one. Reading its state
            // first and restoring it afterwards keeps the clicked popup in its new state while all
            // others close.
            CheckBox ck = sender as CheckBox;
            bool isbool = ck.IsChecked.Value;
            ClosePup();
            ck.IsChecked = isbool;
        }
        /// <summary>
        /// CPCR值选择切换
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void out_CPCR_Checked(object sender, RoutedEventArgs e)
        {
            RadioButton rd = sender as RadioButton;
            switch (rd.Name)
            {
                case "cpcr1_RB1":
                    // The local IsEnabled set here is replaced moments later by the binding that
                    // Binding_IsEnabled1 installs.
                    out1_limiter.IsEnabled = true;
                    // A pair's bridge becomes enabled only when both channels of the pair have
                    // option 1 checked.
                    if (cpcr2_RB1.IsChecked.Value)
                    {
                        bridge12.IsEnabled = true;
                    }
                    Binding_IsEnabled1(0);
                    break;
                case "cpcr2_RB1":
                    out2_limiter.IsEnabled = true;
                    if (cpcr1_RB1.IsChecked.Value)
                    {
                        bridge12.IsEnabled = true;
                    }
                    Binding_IsEnabled1(1);
                    break;
                case "cpcr3_RB1":
                    out3_limiter.IsEnabled = true;
                    if (cpcr4_RB1.IsChecked.Value)
                    {
                        bridge34.IsEnabled = true;
                    }
                    Binding_IsEnabled1(2);
                    break;
                case "cpcr4_RB1":
                    out4_limiter.IsEnabled = true;
                    if (cpcr3_RB1.IsChecked.Value)
                    {
                        bridge34.IsEnabled = true;
                    }
                    Binding_IsEnabled1(3);
                    break;
            }

            ClosePup();
        }

        /// <summary>
        /// Handles an RB1 unchecking, matched by Tag rather than by name, so each of those
        /// RadioButtons needs Tag set to "cpcr1" through "cpcr4". Leaving option 1 on either
        /// channel of a pair disables that channel's limiter and unchecks and disables the pair's
        /// bridge.
        /// </summary>
        private void out_CPCR_Unchecked(object sender, RoutedEventArgs e)
        {
            RadioButton rd = sender as RadioButton;
            switch (rd.Tag.ToString())
            {
                case "cpcr1":
                    out1_limiter.IsEnabled = false;
                    bridge12.IsChecked = false;
                    bridge12.IsEnabled = false;
                    break;
                case "cpcr2":
                    out2_limiter.IsEnabled = false;
                    bridge12.IsChecked = false;
                    bridge12.IsEnabled = false;
                    break;
                case "cpcr3":
                    out3_limiter.IsEnabled = false;
                    bridge34.IsChecked = false;
                    bridge34.IsEnabled = false;
                    break;
                case "cpcr4":
                    out4_limiter.IsEnabled = false;
                    bridge34.IsChecked = false;
                    bridge34.IsEnabled = false;
                    break;
            }
            // When TestFalge is set, the bridge CheckBox states are written back to the model. The
            // pair just unchecked above becomes false on ch_out1 or ch_out3.
            if (QuanJu.TestFalge)
            {
                quan.ch_out1.bridgeOut = bridge12.IsChecked.Value;
                quan.ch_out3.bridgeOut = bridge34.IsChecked.Value;
            }
            // Both bridge CheckBoxes are rebound to the model, and IAG limits are rescaled,
            // whichever pair changed.
            set_Bridge(bridge12);
            set_Bridge(bridge34);
            ClosePup();
        }

        /// <summary>
        /// num is the zero-based channel. The limiter's IsEnabled is bound to myRankS.out_limiter,
        /// and the pair's bridge CheckBox is bound to myRankS.out_bridge only when the partner
        /// channel also has option 1 checked.
        /// </summary>
        private void Binding_IsEnabled1(int num)
        {
            // A new Binding object is created per call, because one Binding instance cannot be
            // shared with a second target once it is in use.
            Binding bd1 = new Binding("myRankS.out_limiter") { Source = quan };
            bd1.Mode = BindingMode.OneWay;
            bd1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;

            Binding bd2 = new Binding("myRankS.out_bridge") { Source = quan };
            bd2.Mode = BindingMode.OneWay;
            bd2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            switch (num)
            {
                case 0:
                    out1_limiter.SetBinding(IsEnabledProperty, bd1);
                    if (cpcr2_RB1.IsChecked.Value)
                    {
                        bridge12.SetBinding(IsEnabledProperty, bd2);
                    }
                    break;
                case 1:
                    out2_limiter.SetBinding(IsEnabledProperty, bd1);
                    if (cpcr1_RB1.IsChecked.Value)
                    {
                        bridge12.SetBinding(IsEnabledProperty, bd2);
                    }
                    break;
                case 2:
                    out3_limiter.SetBinding(IsEnabledProperty, bd1);
                    if (cpcr4_RB1.IsChecked.Value)
                    {
                        bridge34.SetBinding(IsEnabledProperty, bd2);
                    }
                    break;
                case 3:
                    out4_limiter.SetBinding(IsEnabledProperty, bd1);
                    if (cpcr3_RB1.IsChecked.Value)
                    {
                        bridge34.SetBinding(IsEnabledProperty, bd2);
                    }
                    break;
            }
        }

        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Cached for UserControl_MouseLeave, which compares pointer positions against these
            // margins.
            AH = this.ActualHeight;
            AW = this.ActualWidth;
        }

        //桥接
        private void bridge_Click(object sender, RoutedEventArgs e)
        {
            CheckBox cx = sender as CheckBox;
            // Tip strings come from the first merged resource dictionary. Checking shows the
            // bridge tip and unchecking shows the stereo tip.
            ResourceDictionary resources = Application.Current.Resources.MergedDictionaries[0];
            string Str = "";
            if (cx.IsChecked == true)
            {
                Str = (string)resources["tip_switch_Bridge"];
            }
            else
            {
                Str = (string)resources["tip_switch_Stereo"];
            }
            // The click has already toggled the CheckBox. It is put back while the dialog is
            // shown, and toggled again only if the user confirms.
            cx.IsChecked = !cx.IsChecked;
            bool Isok = MainWindow.Show_isokWindow(Str);
            if (Isok)
            {
                cx.IsChecked = !cx.IsChecked;
                switch (cx.Name)
                {
                    case "bridge12":
                        // Pair 1/2 stores its bridge flag on ch_out1, and pair 3/4 stores it on
                        // ch_out3.
                        quan.ch_out1.bridgeOut = cx.IsChecked.Value;
                        break;
                    case "bridge34":
                        quan.ch_out3.bridgeOut = cx.IsChecked.Value;
                        break;
                }
            }
            // Runs whether or not the user confirmed. After a cancel, rebinding shows the
            // unchanged model value.
            set_Bridge(cx);
        }
        /// <summary>
        /// Binds the bridge CheckBox one-way to its model flag. A name other than bridge12 or
        /// bridge34 leaves bd null and nothing is bound.
        /// </summary>
        public void set_Bridge(CheckBox ck)
        {
            Binding bd = null;
            switch (ck.Name)
            {
                case "bridge12":
                    bd = new Binding("ch_out1.bridgeOut") { Source = quan };
                    // LimiteSetIAG must run before testBridges is updated, because it detects a
                    // change by comparing the model flag with the stored one. Updating first would
                    // make every call see no change.
                    LimiteSetIAG(0);
                    testBridges[0] = quan.ch_out1.bridgeOut;
                    break;
                case "bridge34":
                    bd = new Binding("ch_out3.bridgeOut") { Source = quan };
                    LimiteSetIAG(2);
                    testBridges[1] = quan.ch_out3.bridgeOut;
                    break;
            }
            if (bd!=null)
            {
                bd.Mode = BindingMode.OneWay;
                bd.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                ck.SetBinding(CheckBox.IsCheckedProperty, bd);
            }
           
        }
        //噪声门设定
        private void setBindingNoise(int index)
        {
            CheckBox ck = null;
            NumericBox nb = null;
            switch (index)
            {
                case 0:
                    ck = out1_noise;
                    nb = nb_Nouse1;
                    break;
                case 1:
                    ck = out2_noise;
                    nb = nb_Nouse2;
                    break;
                case 2:
                    ck = out3_noise;
                    nb = nb_Nouse3;
                    break;
                case 3:
                    ck = out4_noise;
                    nb = nb_Nouse4;
                    break;
                default:
                    return;
            }
            Binding bd = new Binding("ch_out" + (index + 1) + ".NoiseSwitch") { Source = quan };
            bd.Mode = BindingMode.OneWay;
            bd.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            Binding bd1 = new Binding("ch_out" + (index + 1) + ".NoiseGate") { Source = quan };
            bd1.Mode = BindingMode.OneWay;
            bd1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;

            // The CheckBox Tag combines the gate switch and the gate value through
            // DisplayNoiseStr.
            MultiBinding multi3 = new MultiBinding();
            multi3.Converter = new DisplayNoiseStr();
            multi3.Bindings.Add(bd);
            multi3.Bindings.Add(bd1);
            ck.SetBinding(Button.TagProperty, multi3);


            // The popup's NumericBox edits NoiseGate two-way, writing back 50 ms after input
            // stops, which updates the Tag built above.
            Binding bd2 = new Binding("ch_out" + (index + 1) + ".NoiseGate") { Source = quan };
            bd2.Mode = BindingMode.TwoWay;
            bd2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bd2.Delay = 50;
            nb.SetBinding(NumericBox.numberProperty, bd2);
            // Clicks go to Noise_PreviewMouseDown, which toggles the matching popup.
            ck.PreviewMouseDown += Noise_PreviewMouseDown;
        }
        //按钮被点击，打开相应的弹窗
        private void Noise_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            CheckBox ck = sender as CheckBox;
            bool IsOpen = false;
            switch (ck.Name)
            {
                case "out1_noise":
                    // The popup's state is read before ClosePup closes all of them, then inverted.
                    // A second click on the same button therefore closes its popup instead of
                    // reopening it.
                    IsOpen = Popup_Noise1.IsOpen;
                    ClosePup();
                    Popup_Noise1.IsOpen = !IsOpen;
                    break;
                case "out2_noise":
                    IsOpen = Popup_Noise2.IsOpen;
                    ClosePup();
                    Popup_Noise2.IsOpen = !IsOpen;
                    break;
                case "out3_noise":
                    IsOpen = Popup_Noise3.IsOpen;
                    ClosePup();
                    Popup_Noise3.IsOpen = !IsOpen;
                    break;
                case "out4_noise":
                    IsOpen = Popup_Noise4.IsOpen;
                    ClosePup();
                    Popup_Noise4.IsOpen = !IsOpen;
                    break;
            }
            // Marking the preview as handled keeps the mouse-down from reaching the CheckBox, so
            // the click does not toggle its checked state.
            e.Handled = true;
        }
        //IAG的限幅值要根据桥接进行倍差设置
        private void LimiteSetIAG(int td)
        {
            // Applies only to IAG or LF software, only when QuanJu.TestFalge is set, and only
            // after the control has loaded.
            if (!Uesr.IsIAG_Software() && !Uesr.IsLF_Software())
                return;
            if (!QuanJu.TestFalge || !IsLoaded)
                return;
            Channels_out ch = Clipboard.getCHOutput(td);
            if (ch.bridgeOut == testBridges[td / 2])
            {
                return;
            }
            // Bridging halves both limits. Example: Peak 40 and RMS 30 become 20 and 15.
            if (ch.bridgeOut)
            {
                ch.RMS_Value = ch.RMS_Value / 2;
                ch.Peak_Value = ch.Peak_Value / 2;
            }
            else
            {
                // Unbridging doubles each limit and caps it at the channel maximum. Example: Peak
                // 20 with peak_max 30 becomes 30, not 40, so a bridge followed by an unbridge can
                // end lower than it started.
                double value = ch.Peak_Value * 2;
                if (value > ch.peak_max)
                {
                    value = ch.peak_max;
                }
                ch.Peak_Value = value;
                value = ch.RMS_Value * 2;
                if (value > ch.RMS_max)
                {
                    value = ch.RMS_max;
                }
                ch.RMS_Value = value;
            }
        }


        private void Clear_Click(object sender, RoutedEventArgs e)
        {
            ClosePup();
        }

        /// <summary>
        /// Closes the popups, then shows the OEQ_cpcr_tip text through MainWindow.TipMessage with
        /// type 1.
        /// </summary>
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            ClosePup();
            ResourceDictionary resources = Application.Current.Resources.MergedDictionaries[0];
            string a = (string)resources["OEQ_cpcr_tip"];
            MainWindow.TipMessage(1, a);
        }
        //flowchart 点击输入通道标签
        private void InputDown(object sender, MouseButtonEventArgs e)
        {
            ClosePup();
            // Input-channel labels hand off to FlowChartTool.InputClick. Marking the event handled
            // keeps UserControl_MouseDown from also receiving it.
            FlowChartTool.InputClick();
            e.Handled = true;
        }
        //功能连接设定
        private void Link_Click(object sender, RoutedEventArgs e)
        {
            CheckBox a = sender as CheckBox;
            bool b = a.IsChecked.Value;
            // Only checking asks for confirmation. A declined dialog reverts the CheckBox and
            // leaves the links untouched. Unchecking removes the links without asking.
            if (b && !MainWindow.Show_isokWindow((string)FindResource("tip_LinkAll_mute")))
            {
                a.IsChecked = !b;
                return;
            }
            LinkFunction.setLinkAll_OutMute(b);
        }

        private void Rank2_Click(object sender, RoutedEventArgs e)
        {
            ClosePup();
        }

        private void out_flow_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // On Omega software, clicks inside X 40–556 of out_flow are swallowed until SubRank
            // reaches 2. At SubRank 0 password 1 must succeed before password 2 is asked.
            if (Uesr.IsOmega_Software())
            {
                // SubRank above 1 means both levels are unlocked, so clicks pass through normally.
                if (SoftwareTool.SubRank > 1)
                    return;
                Point a = e.GetPosition(out_flow);
                if (a.X >= 40 && a.X <= 556)
                {
                    e.Handled = true;
                    if (SoftwareTool.SubRank < 1)
                    {
                        Window_input_pwd win = new Window_input_pwd();
                        if (win.showboolMessage(Uesr.PWD_rank1, "UnLock Password 1"))
                        {
                            SoftwareTool.SubRank = 1;
                        }
                        else
                        {
                            // A failed first password ends the attempt. The click stays handled
                            // and SubRank stays 0.
                            return;
                        }
                    }
                    // A failed second password leaves SubRank at 1. Example: correct password 1
                    // and wrong password 2 gives SubRank 1, and the next click asks only for
                    // password 2.
                    Window_input_pwd win1 = new Window_input_pwd();
                    if (win1.showboolMessage(Uesr.PWD_rank2, "UnLock Password 2"))
                    {
                        SoftwareTool.SubRank = 2;
                    }
                }
            }
        }

        private void btSpeaker_Click(object sender, RoutedEventArgs e)
        {
            ClosePup();
            // WELLATRA software opens speaker flow page 1. All other software opens page 0.
            if (Uesr.IsWELLATRA_Software())
            {
                new FrameWindow().showSpeakerFlowPage(1);
                return;
            }
            new FrameWindow().showSpeakerFlowPage(0);
        }

        private void bt_Link_Click(object sender, RoutedEventArgs e)
        {
            // Opens the output link page in a new FrameWindow without closing the popups first.
            new FrameWindow().showOutputLinkPage();
        }
    }
}
