/*
 * Lets the user split a four-channel amplifier's power budget across channels A to D, keeping each
 * channel's power, speaker load and output voltage consistent and writing the results into the
 * bound device channel objects. Page_Loaded reads the limits from the device gain, binds the
 * page's dependency properties to the device channels and numeric boxes, and only then sets
 * isPageLoad so change callbacks begin to act. A change to a power, load or voltage property goes
 * through MyPropertyChanged to PowerBalance or LoadBalance, which clamp the channel against
 * per-channel and total limits, and setCH_V_4Power then turns power and load into RMS and peak
 * voltage. The isBalance flag stops the balancers from re-entering when their own setters fire the
 * same callback, and IsSetting mutes the callback while a mode switch writes thresholds directly.
 * Pairs A+B and C+D can be bridged, which hides the second channel and leaves it out of the
 * totals.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media.Animation;
using 上位机控制程序1.Page;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1.Mypages
{
    /// <summary>
    /// SmartPowerPage.xaml 的交互逻辑
    /// </summary>
    public partial class SmartPowerPage : System.Windows.Controls.Page
    {
        /// <summary>
        /// 最大输出
        /// </summary>
        private int MaxPower = 1800;
        /// <summary>
        /// 最大输出电压
        /// </summary>
        private int maxV = 98;
        /// <summary>
        /// 频道最大输出
        /// </summary>
        private int chMaxPower = 1200;
        /// <summary>
        /// 频道电压增益
        /// </summary>
        private int maxGain = 36;
        /// <summary>
        /// 低阻锁定阻抗
        /// </summary>
        private double lowZ_load1 = 8;
        /// <summary>
        /// Each lowZ_load holds the load remembered for one channel's low-impedance mode;
        /// setLowZ_load updates it when the user edits a load in that mode, and getLowZ_load
        /// returns it unless the current power needs a smaller load.
        /// </summary>
        private double lowZ_load2 = 8;
        private double lowZ_load3 = 8;
        private double lowZ_load4 = 8;

        /// <summary>
        /// DataContext is the page itself, so bindings declared without a source resolve against
        /// the dependency properties below; the bindings built in code set Source explicitly.
        /// </summary>
        public SmartPowerPage()
        {
            InitializeComponent();
            DataContext = this;
        }

        #region 控件事件

        /// <summary>
        /// CPCR在提交值之前的锁定设置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RB_LowZ_Checked(object sender, RoutedEventArgs e)
        {
            // Maps the radio to its channel index and load box; a name that matches no case falls
            // back to channel A. Only A and C read a bridge flag, because they carry the power of
            // a bridged A+B or C+D pair.
            RadioButton rb = sender as RadioButton;
            NumericBox NumB_Load = NumB_Load1;
            bool CheckBridge = false;
            int i = 0;
            switch (rb.Name)
            {
                case "rb1_lowz":
                    i = 0;NumB_Load = NumB_Load1;CheckBridge= BridgeCH1; break;
                case "rb2_lowz":
                    i = 1;NumB_Load = NumB_Load2; break;
                case "rb3_lowz":
                    i = 2;NumB_Load = NumB_Load3;CheckBridge = BridgeCH2; break;
                case "rb4_lowz":
                    i = 3; NumB_Load = NumB_Load4; break;
            }
            // Storing voltage 0 puts the channel in low-impedance mode: getLoadV then returns 0,
            // LoadCalculation leaves the load alone, limitePower caps power by maxV squared over
            // the load, and the pair's bridge button may become enabled.
            setLoadV(i, 0);
            // Low-impedance loads may range from 2 to 16 ohms, with the floor raised to 4 when the
            // channel is the first of a bridged pair.
            NumB_Load.min = 2;
            NumB_Load.max = 16;
            if (CheckBridge)
            { NumB_Load.min = 4; }
            // Restores the remembered load, or a smaller one if the current power requires it,
            // then clamps it into the box range; a computed 1.5 becomes 2, or 4 when bridged. The
            // box's number is bound two-way to the LoadA property by setBinding, so this is how
            // the new load reaches the page.
            NumB_Load.number = getLowZ_load(i);
            if (NumB_Load.number < NumB_Load.min)
            {
                NumB_Load.number = NumB_Load.min;
            }
            else if (NumB_Load.number > NumB_Load.max)
            { NumB_Load.number = NumB_Load.max; }
            // Input to the page is switched off for the duration of MainWindow.Sleep(200) and then
            // restored.
            IsEnabled = false;
            MainWindow.Sleep(200);
            IsEnabled = true;
        }
        private void RB_70V_Checked(object sender, RoutedEventArgs e)
        {
            // Same channel mapping as the low-impedance handler, with an unmatched name falling
            // back to channel A.
            RadioButton rb = sender as RadioButton;
            NumericBox NumB_Load = NumB_Load1;
            int i = 0;
            switch (rb.Name)
            {
                case "rb1_70v":
                    NumB_Load = NumB_Load1;i = 0; break;
                case "rb2_70v":
                    NumB_Load = NumB_Load2;i = 1; break;
                case "rb3_70v":
                    NumB_Load = NumB_Load3;i = 2; break;
                case "rb4_70v":
                    NumB_Load = NumB_Load4;i = 3; break;
            }
            // Records 70 V and derives the load from the current power with isBalance set, so the
            // resulting LoadA change does not run LoadBalance and rewrite the power; 490 W gives
            // 4900 / 490 = 10 ohms.
            setLoadV(i, 70);
            isBalance = true;
            LoadCalculation(i);
            isBalance = false;
            // At this floor 70 V delivers 4900 / 4.083, about 1200 W. A derived load below it is
            // raised to it, and that change reaches LoadA through the box binding after isBalance
            // has been cleared, so LoadBalance runs on it.
            NumB_Load.min = 4.083;
            NumB_Load.max = 99999;
            if (NumB_Load.number < NumB_Load.min)
            {
                NumB_Load.number = NumB_Load.min;
            }
            IsEnabled = false;
            MainWindow.Sleep(200);
            IsEnabled = true;
        }
        private void RB_100V_Checked(object sender, RoutedEventArgs e)
        {
            RadioButton rb = sender as RadioButton;
            NumericBox NumB_Load = NumB_Load1;
            int i = 0;
            switch (rb.Name)
            {
                case "rb1_100v":
                    NumB_Load = NumB_Load1;i = 0; break;
                case "rb2_100v":
                    NumB_Load = NumB_Load2;i = 1; break;
                case "rb3_100v":
                    NumB_Load = NumB_Load3;i = 2; break;
                case "rb4_100v":
                    NumB_Load = NumB_Load4;i = 3; break;
            }
            setLoadV(i, 100);
            isBalance = true;
            LoadCalculation(i);
            isBalance = false;
            // Same steps as the 70 V handler with 100 V; at the floor 10000 / 8.333 gives about
            // 1200 W. loadBridgeData disables this radio on a bridged first channel.
            NumB_Load.min = 8.333;
            NumB_Load.max = 99999;
            if (NumB_Load.number < NumB_Load.min)
            {
                NumB_Load.number = NumB_Load.min;
            }
            IsEnabled = false;
            MainWindow.Sleep(200);
            IsEnabled = true;
        }
        /// <summary>
        /// 选中输出模式后根据功率重新计算对应低阻，70v,100v模式下的喇叭阻抗
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RB_CPCR_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Runs before the radio becomes checked, so it still sees the old mode; clicking the
            // mode that is already selected does nothing.
            RadioButton rb = sender as RadioButton;
            if ((bool)rb.IsChecked)
            {
                return;
            }

            // The first three characters of the radio name select the channel, rb1 to rb4, and the
            // rest of the name selects j: 0 for low impedance, 1 for 70 V, 2 for 100 V.
            string pre = rb.Name.Substring(0, 3);
            int index = 0;
            int j = 0;
            if (rb.Name.Contains("70v"))
            { j = 1; }
            else if (rb.Name.Contains("100v"))
            { j = 2; }
            switch (pre)
            {
                case "rb1":
                    index = 0;
                    break;
                case "rb2":
                    index = 1;
                    break;
                case "rb3":
                    index = 2;
                    break;
                case "rb4":
                    index = 3;
                    break;
            }
            // IsSetting makes MyPropertyChanged ignore the LoadA write below, so no balancing runs
            // during the switch; the thresholds are sent here instead.
            IsSetting = true;
            switch (j)
            {
                case 0:
                    // Low impedance restores the remembered load; for 70 V and 100 V the load that
                    // yields the current power at that voltage is set, so 500 W at 70 V gives 4900
                    // / 500 = 9.8 ohms.
                    setLoadA(index, getLowZ_load(index));
                    break;
                case 1:
                    setLoadA(index, Math.Pow(70, 2) / getPowerA(index));
                    break;
                case 2:
                    setLoadA(index, Math.Pow(100, 2) / getPowerA(index));
                    break;
            }
            double power = getPowerA(index);
            double load = getLoadA(index);
            // Voltage from P = V squared over R: 500 W into 9.8 ohms gives the square root of
            // 4900, 70 V. At 0 W the 70 V or 100 V load is infinite and the product is NaN, which
            // is sent as 0.
            double v1 = Math.Sqrt(power * load);
            if (double.IsNaN(v1))
            {
                v1 = 0;
            }
            // The RMS threshold goes first and the peak threshold, 1.414 times RMS, follows after
            // MainWindow.Sleep(20); 70 V RMS gives a 98.98 V peak.
            Clipboard.getCHOutput(index).sendRMSThreshold((float)v1);
            MainWindow.Sleep(20);
            Clipboard.getCHOutput(index).sendPeakThreshold((float)(v1 * 1.414));
            // Cleared only after both thresholds are sent, so the callbacks stay muted for the
            // whole switch.
            IsSetting = false;
        }
        /// <summary>
        /// 通道A+B和C+D的桥接和立体声转换按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bt_bridge_Click(object sender, RoutedEventArgs e)
        {
            // The button Tag picks the pair: bt_bridge1 toggles CH_out1, shown as A+B, and
            // bt_bridge2 toggles CH_out3, shown as C+D; any other tag returns without asking.
            Button bt = sender as Button;
            Channels_out ch = null;
            switch (bt.Tag.ToString())
            {
                case "bt_bridge1":
                    ch = QuanJu.CH_out1;
                    break;
                case "bt_bridge2":
                    ch = QuanJu.CH_out3;
                    break;
            }
            if (ch == null)
            {
                return;
            }
            string txt = "";
            // The prompt names the target state, bridge when the pair is currently stereo and
            // stereo otherwise. The flag flips only if the user confirms; BridgeCH1 or BridgeCH2
            // follow it through the one-way binding from setDeviceBinding, whose callback runs
            // loadBridgeData.
            if (!ch.bridgeOut)
            {
                txt = (string)FindResource("tip_switch_Bridge");
            }
            else
            {
                txt = (string)FindResource("tip_switch_Stereo");
            }
            if (MainWindow.Show_isokWindow(txt))
            {
                ch.bridgeOut = !ch.bridgeOut;
            }
        }
        private void Page_Unloaded(object sender, RoutedEventArgs e)
        {
            // Stops MyPropertyChanged and setCH_V_4Power from acting while the page is not shown;
            // Page_Loaded sets it again.
            isPageLoad = false;
        }
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // The order matters: the limits come from the device gain before any binding is made,
            // and the bindings pull the device's loads and voltages before powers are derived from
            // them.
            barWidth = sp_bar.ActualWidth;
            setMaxPower();
            setDeviceBinding();
            setBinding(NumB_Power1, "PowerA1");
            setBinding(NumB_Power2, "PowerA2");
            setBinding(NumB_Power3, "PowerA3");
            setBinding(NumB_Power4, "PowerA4");
            // Initial power per channel is V squared over R from the current voltage and load, so
            // 40 V into 8 ohms gives 200 W; a channel in 70 V or 100 V mode uses that fixed
            // voltage. isPageLoad is still false, so these writes start no balancing.
            for (int i = 0; i < 4; i++)
            {
                setPowerA(i, Math.Pow(getCHV(i), 2) / getLoadA(i));
            }
            barCalculate();
            displaySumPower();
            // Set last, so only changes made after loading run the balancing callbacks.
            isPageLoad = true;
        }
        /// <summary>
        /// 设备响应桥接值后对应操作
        /// </summary>
        /// <param name="num"></param>
        private void loadBridgeData(int num)
        {
            // num 0 handles the A+B pair and num 1 the C+D pair. It is reached from
            // MyPropertyChanged1, which is not gated by isPageLoad or IsSetting, so it can also
            // run while setDeviceBinding first attaches the bridge flags.
            switch (num)
            {
                case 0:
                    // 100 V is not offered on a bridged pair; the second channel's panel is hidden
                    // and the title and bar label show the combined pair.
                    rb1_100v.IsEnabled = !BridgeCH1;
                    if (BridgeCH1)
                    {
                        SP_CH2.Visibility = Visibility.Hidden;
                        la_title1.Content = "A+B";
                        tb_barA.Text = "A+B";
                    }
                    else
                    {
                        SP_CH2.Visibility = Visibility.Visible;
                        la_title1.Content = "A";
                        tb_barA.Text = "A";
                    }
                    // Leaving bridge mode brings the first channel back under the per-channel cap,
                    // so 1500 W becomes chMaxPower; while bridged it may go up to MaxPower.
                    if ((!BridgeCH1) && PowerA1 > chMaxPower)
                    {
                        setPowerA(0, chMaxPower);
                    }
                    // Rebalances and redraws the pair's second channel, whose bar is drawn at zero
                    // width while bridged.
                    PowerBalance(1);
                    setBarWidth(1);
                    // In bridge mode both output objects of the pair get half the first channel's
                    // RMS voltage as RMS_max, so 80 V gives 40 V each.
                    if (BridgeCH1)
                    {
                        Clipboard.getCHOutput(0).RMS_max = (float)CH1_V / 2;
                        Clipboard.getCHOutput(1).RMS_max = Clipboard.getCHOutput(0).RMS_max;
                    }
                    break;
                case 1:
                    rb3_100v.IsEnabled = !BridgeCH2;
                    if (BridgeCH2)
                    {
                        SP_CH4.Visibility = Visibility.Hidden;
                        la_title3.Content = "C+D";
                        tb_barC.Text = "C+D";
                    }
                    else
                    {
                        SP_CH4.Visibility = Visibility.Visible;
                        la_title3.Content = "C";
                        tb_barC.Text = "C";
                    }
                    if ((!BridgeCH2) && PowerA3 > chMaxPower)
                    {
                        setPowerA(2, chMaxPower);
                    }
                    PowerBalance(3);
                    setBarWidth(3);
                    if (BridgeCH2)
                    {
                        Clipboard.getCHOutput(2).RMS_max = (float)CH3_V / 2;
                        Clipboard.getCHOutput(3).RMS_max = Clipboard.getCHOutput(2).RMS_max;
                    }
                    break;
            }
        }
        /// <summary>
        /// 根据设备增益设置放大器最大功率
        /// </summary>
        private void setMaxPower()
        {
            // Device gains above 50 are lowered by 30 before the lookup, so 64 becomes 34. Only
            // 31, 33, 34 and 36 are listed; any other gain keeps whatever the fields already hold,
            // 1800 W, 98 V and 1200 W if nothing has changed them.
            maxGain = (int)QuanJu.Basic1.MaxGain;
            if (maxGain > 50) { maxGain -= 30; }
            switch (maxGain)
            {
                // Each entry sets the total budget MaxPower, the voltage ceiling maxV used for
                // low-impedance limits, and the per-channel cap chMaxPower; gain 34 gives 1280 W
                // in total with 1200 W per channel.
                case 31:
                    MaxPower = 640;
                    maxV = 72;
                    chMaxPower = 640;
                    break;
                case 33:
                    MaxPower = 1000;
                    maxV = 90;
                    chMaxPower = 700;
                    break;
                case 34:
                    MaxPower = 1280;
                    maxV = 98;
                    chMaxPower = 1200;
                    break;
                case 36:
                    MaxPower = 1800;
                    maxV = 98;
                    chMaxPower = 1200;
                    break;
            }
            // A and C can carry a bridged pair, so their boxes may reach the whole budget, while B
            // and D stop at the per-channel cap; limitePower still caps unbridged A and C at
            // chMaxPower.
            NumB_Power1.max = MaxPower;
            NumB_Power2.max = chMaxPower;
            NumB_Power3.max = MaxPower;
            NumB_Power4.max = chMaxPower;
            la_chMaxPower.Tag = chMaxPower + " W";
            la_maxPower.Tag = MaxPower + " W";
        }
        /// <summary>
        /// 设置控件绑定
        /// </summary>
        /// <param name="NumB"></param>
        /// <param name="propertyName"></param>
        public void setBinding(NumericBox NumB, string propertyName)
        {
            // Two-way with PropertyChanged, so each edit in the box updates the page property at
            // once and runs MyPropertyChanged, and each value the balancers write back shows in
            // the box.
            Binding binding = new Binding(propertyName) { Source = this };
            binding.Mode = BindingMode.TwoWay;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            NumB.SetBinding(NumericBox.numberProperty, binding);
        }
        /// <summary>
        /// 计算当前总功率
        /// </summary>
        /// <returns></returns>
        public double displaySumPower()
        {
            // Sums the four channel powers, skipping B when A+B is bridged and D when C+D is
            // bridged, since a bridged pair's power is held on A or C.
            double sumP = 0;
            for (int i = 0; i < 4; i++)
            {
                if (i == 1 && BridgeCH1)
                { continue; }
                else if (i == 3 && BridgeCH2)
                { continue; }
                sumP += getPowerA(i);//累加
            }
            // Over budget the labels show the cap: MaxPower as the sum, 0 W available and 100%.
            // Otherwise 960 W of 1280 W shows 960 W, 320 W available and 75%. The uncapped sum is
            // returned so PowerBalance can measure the excess.
            if (sumP > MaxPower)
            {
                la_sum.Tag = MaxPower + " W";
                la_available.Tag = "0 W";
                la_percent.Content = "100%";//显示满格
            }
            else
            {
                la_sum.Tag = Math.Round(sumP, 0) + " W";
                la_available.Tag = Math.Round(MaxPower - sumP, 0) + " W";
                la_percent.Content = Math.Round(sumP / MaxPower * 100, 1) + "%";
            }
            return sumP;
        }
        /// <summary>
        /// 功率平衡计算
        /// </summary>
        /// <param name="num"></param>
        public void PowerBalance(int num)
        {
            // isBalance blocks re-entry: setPowerA and setLoadA below fire MyPropertyChanged,
            // which calls back here or into LoadBalance; those nested calls return at once, while
            // the callback's setCH_V_4Power still runs.
            if (isBalance)
            {
                return;
            }
            isBalance = true;
            // Clamps the channel on its own first, then trims it by whatever the total exceeds
            // MaxPower. With MaxPower 1280, 900 W on the other channels and 600 W asked here, the
            // sum is 1500 and the excess 220, so 380 W is set; the capped labels already match
            // that trimmed state.
            limitePower(num);
            double sumP = displaySumPower();//计算总功率
            double Exceed = sumP - MaxPower;
            if (Exceed > 0)
            {
                setPowerA(num, getPowerA(num) - Exceed);//删掉超出的部分
            }
            // In 70 V or 100 V mode the load then follows the final power, and the bar is redrawn
            // from it.
            LoadCalculation(num);
            setBarWidth(num);
            isBalance = false;
        }
        /// <summary>
        /// 功率计算喇叭阻抗
        /// </summary>
        /// <param name="num"></param>
        private void LoadCalculation(int num)
        {
            // Low-impedance channels, with voltage 0, keep the load the user set. Otherwise the
            // load is V squared over P rounded to two decimals, so 100 V at 800 W gives 12.5 ohms.
            int v = getLoadV(num);
            if (v == 0)
            {
                return;
            }
            double newLoadA = Math.Pow(v, 2) / getPowerA(num);
            setLoadA(num, Math.Round(newLoadA, 2));
        }
        /// <summary>
        /// 限制功率范围
        /// </summary>
        /// <param name="num"></param>
        private void limitePower(int num)
        {//功率0-输出上限，不低于2W
            // Only indices 0 and 2 are checked for bridging, since A and C carry a bridged pair's
            // power; a bridged channel returns unclamped and is bounded only by PowerBalance's
            // total check.
            bool bridge = false;
            switch (num)//判断桥接
            {
                case 0:
                    bridge = BridgeCH1;
                    break;
                case 2:
                    bridge = BridgeCH2;
                    break;
            }
            if (bridge)//桥接 功率无限制
            { return; }
            double power = getPowerA(num);
            // In low-impedance mode power may not exceed what maxV drives into the load: 98 V into
            // 8 ohms is 1200.5, which Math.Round's default to-even rounding makes 1200 W. In 70 V
            // or 100 V mode the floor is 1 W instead.
            if (getLoadV(num) == 0)
            {
                double maxP = Math.Round(Math.Pow(maxV, 2) / getLoadA(num));
                if (power > maxP)
                {
                    power = maxP;
                }
            }
            else
            {
                if (power < 1)
                {
                    power = 1;
                }
            }
            // Every unbridged channel is then capped at chMaxPower before the result is written
            // back.
            if (power > chMaxPower)
            {
                power = chMaxPower;
            }
            setPowerA(num, power);
        }
        /// <summary>
        /// 阻抗平衡计算
        /// </summary>
        /// <param name="num"></param>
        private void LoadBalance(int num)
        {
            // Handles a load edit. The isBalance check lets the 70 V and 100 V handlers and
            // PowerBalance set a load without this running.
            if (isBalance)
            {
                return;
            }
            int v = getLoadV(num);
            // In low-impedance mode the power stays as set but PowerBalance caps it at maxV
            // squared over the load, so 1000 W with the load raised to 16 ohms and maxV 98 becomes
            // 600 W; the new load is then remembered for that channel.
            if (v == 0)
            {
                PowerBalance(num);
                setLowZ_load(num);
                return;
            }
            isBalance = true;
            double load = getLoadA(num);
            //计算除当前u已占用的功率
            double otherP = 0;
            // For 70 V or 100 V the power follows the load, limited to what the other channels
            // leave of MaxPower; a bridged pair's second channel is skipped as in displaySumPower.
            for (int i = 0; i < 4; i++)
            {
                if (i == num)
                { continue; }
                else if (i == 1 && BridgeCH1)
                { continue; }
                else if (i == 3 && BridgeCH2)
                { continue; }
                otherP += getPowerA(i);
            }
            otherP = MaxPower - otherP;
            //计算需要的功率
            double power = Math.Pow(v, 2) / load;
            // With MaxPower 1280 and 900 W used elsewhere, 70 V into 8 ohms needs 612.5 W, more
            // than the 380 W left, so power becomes 380 W and the load is raised to 4900 / 380,
            // about 12.89 ohms, to match.
            if (power > otherP)
            {
                power = otherP;
                load = Math.Pow(v, 2) / power;
                setLoadA(num, Math.Round(load, 2));
            }
            // setPowerA rounds to whole watts; with isBalance still set, the resulting callback
            // only updates the voltage.
            setPowerA(num, power);
            displaySumPower();
            setBarWidth(num);
            isBalance = false;
        }

        /// <summary>
        /// 根据界面选择得到输出信号的电压，
        /// 如果0则按阻抗计算
        /// </summary>
        /// <param name="num"></param>
        /// <returns></returns>
        private int getLoadV(int num)
        {
            // Returns the mode voltage stored by setLoadV: 0 for low impedance, or 70 or 100; an
            // index outside 0 to 3 also gives 0.
            switch (num)
            {
                case 0:
                    return loadV1;
                case 1:
                    return loadV2;
                case 2:
                    return loadV3;
                case 3:
                    return loadV4;
                default:
                    return 0;
            }
        }
        private void setLoadV(int index, int num)
        {
            switch (index)
            {
                case 0:
                    loadV1 = num;
                    break;
                case 1:
                    loadV2 = num;
                    break;
                case 2:
                    loadV3 = num;
                    break;
                case 3:
                    loadV4 = num;
                    break;
            }
            // The bridge button of a pair is enabled only while both of its channels are in
            // low-impedance mode, so setting B to 70 V disables the A+B button.
            switch (index)
            {
                case 0:
                case 1:
                    bt_bridge1.IsEnabled = (loadV1 == 0 && loadV2 == 0);
                    break;
                case 2:
                case 3:
                    bt_bridge2.IsEnabled = (loadV3 == 0 && loadV4 == 0);
                    break;
            }
        }
        /// <summary>
        /// 输出功率
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public double getPowerA(int index)
        {
            // Indices 0 to 3 map to channels A to D; any other index reads as 0 W.
            switch (index)
            {
                case 0:
                    return PowerA1;
                case 1:
                    return PowerA2;
                case 2:
                    return PowerA3;
                case 3:
                    return PowerA4;
                default:
                    return 0;
            }
        }
        private void setPowerA(int index, double num)
        {
            // Powers are stored as whole watts with Math.Round's default to-even rule, so 380.5
            // becomes 380; the write fires MyPropertyChanged when the value changes.
            num = Math.Round(num, 0);
            switch (index)
            {
                case 0:
                    PowerA1 = num;
                    break;
                case 1:
                    PowerA2 = num;
                    break;
                case 2:
                    PowerA3 = num;
                    break;
                case 3:
                    PowerA4 = num;
                    break;
            }
        }
        /// <summary>
        /// 功率转电压
        /// </summary>
        /// <param name="index"></param>
        private void setCH_V_4Power(int index)
        {
            // Does nothing until Page_Loaded finishes. Otherwise RMS is the square root of P times
            // R and the peak is 1.414 times RMS, so 200 W into 8 ohms gives 40 V RMS and a 56.56 V
            // peak.
            if (!isPageLoad)
            { return; }
            double power = getPowerA(index);
            double load = getLoadA(index);
            double v1 = Math.Sqrt(power * load);
            // A NaN product, such as 0 W times an infinite load, is replaced by 0 V.
            if (double.IsNaN(v1))
            {
                v1 = 0;
            }
            // CH_V and peakV are bound two-way to the channel's RMS_Value and Peak_Value in
            // setChBinding, so these writes reach the device objects after the binding delays; a
            // CH_V change also re-enters MyPropertyChanged, which runs PowerBalance.
            switch (index)
            {
                case 0:
                    CH1_V = v1;
                    peakV1 = v1 * 1.414;
                    break;
                case 1:
                    CH2_V = v1;
                    peakV2 = v1 * 1.414;
                    break;
                case 2:
                    CH3_V = v1;
                    peakV3 = v1 * 1.414;
                    break;
                case 3:
                    CH4_V = v1;
                    peakV4 = v1 * 1.414;
                    break;
            }
            // RMS_max on the channel output follows the RMS voltage; when A or C carries a bridged
            // pair, both halves get half of it, so 80 V gives 40 V each.
            Clipboard.getCHOutput(index).RMS_max = (float)v1;
            if (index == 0 && BridgeCH1)
            {
                Clipboard.getCHOutput(0).RMS_max = (float)v1 / 2;
                Clipboard.getCHOutput(1).RMS_max = (float)v1 / 2;
            }
            if (index == 2 && BridgeCH2)
            {
                Clipboard.getCHOutput(2).RMS_max = (float)v1 / 2;
                Clipboard.getCHOutput(3).RMS_max = (float)v1 / 2;
            }
        }
        /// <summary>
        /// 获取晶体电压
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public double getCHV(int index)
        {
            // Used by Page_Loaded to derive power; an index outside 0 to 3 in low-impedance mode
            // returns 1.
            if (getLoadV(index) == 0) //根据CPCR是否选中输出电压为0
            {//0则电压由实际计算获得
                switch (index)
                {
                    case 0:
                        return CH1_V;
                    case 1:
                        return CH2_V;
                    case 2:
                        return CH3_V;
                    case 3:
                        return CH4_V;
                    default:
                        return 1;
                }
            }
            else //否则由用户设置获得
            {
                return getLoadV(index);
            }
        }
        /// <summary>
        /// 晶体阻抗
        /// </summary>
        /// <param name="index"></param>
        public double getLoadA(int index)
        {
            // An index outside 0 to 3 gives 8 ohms, the same as the registered default of the
            // LoadA properties.
            switch (index)
            {
                case 0:
                    return LoadA1;
                case 1:
                    return LoadA2;
                case 2:
                    return LoadA3;
                case 3:
                    return LoadA4;
                default:
                    return 8;
            }
        }
        private void setLoadA(int index, double num)
        {
            switch (index)
            {
                case 0:
                    LoadA1 = num;
                    break;
                case 1:
                    LoadA2 = num;
                    break;
                case 2:
                    LoadA3 = num;
                    break;
                case 3:
                    LoadA4 = num;
                    break;
            }
        }
        /// <summary>
        /// 低阻锁定
        /// </summary>
        /// <param name="index"></param>
        private void setLowZ_load(int index)
        {
            // Copies the channel's current load into its lowZ_load slot, so RB_LowZ_Checked and
            // the preview handler restore it on a later switch back to low impedance.
            switch (index)
            {
                case 0:
                    lowZ_load1 = getLoadA(index);
                    break;
                case 1:
                    lowZ_load2 = getLoadA(index);
                    break;
                case 2:
                    lowZ_load3 = getLoadA(index);
                    break;
                case 3:
                    lowZ_load4 = getLoadA(index);
                    break;
            }
        }
        /// <summary>
        /// 低阻输出阻抗
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        private double getLowZ_load(int index)
        {
            // Takes the load at which maxV gives the current power and returns it only when it is
            // not above the remembered load. With maxV 98 and 600 W it is 16.01, so a remembered 8
            // is returned; at 2000 W it is 4.8, below 8, so 4.8 is returned. At 0 W the division
            // gives infinity and the remembered load wins.
            double load = Math.Round(Math.Pow(maxV, 2) / getPowerA(index), 2);
            switch (index)
            {
                case 0:
                    if (load > lowZ_load1)
                    {
                        return lowZ_load1;
                    }
                    break;
                case 1:
                    if (load > lowZ_load2)
                    {
                        return lowZ_load2;
                    }
                    break;
                case 2:
                    if (load > lowZ_load3)
                    {
                        return lowZ_load3;
                    }
                    break;
                case 3:
                    if (load > lowZ_load4)
                    {
                        return lowZ_load4;
                    }
                    break;
            }
            return load;
        }
        #endregion
        #region 通道参数

        /// <summary>
        /// Set while PowerBalance, LoadBalance or a 70 V or 100 V handler adjusts values, so the
        /// callbacks those adjustments fire do not start another balance.
        /// </summary>
        private bool isBalance = false;
        /// <summary>
        /// 输出CPCR选中状态数据
        /// </summary>
        private int loadV1=0;
        /// <summary>
        /// Each holds 0, 70 or 100 as written by setLoadV; getLoadV reads them by index.
        /// </summary>
        private int loadV2 = 0;
        private int loadV3 = 0;
        private int loadV4 = 0;

        /// <summary>
        /// The four power properties default to 0 W and share MyPropertyChanged, which tells them
        /// apart by property name; NumB_Power1 to NumB_Power4 bind to them in Page_Loaded.
        /// </summary>
        public new static readonly DependencyProperty PowerA1Property =
          DependencyProperty.Register("PowerA1", typeof(double), typeof(SmartPowerPage),
          new PropertyMetadata(0.0, new PropertyChangedCallback(MyPropertyChanged)));
        public new static readonly DependencyProperty PowerA2Property =
          DependencyProperty.Register("PowerA2", typeof(double), typeof(SmartPowerPage),
          new PropertyMetadata(0.0, new PropertyChangedCallback(MyPropertyChanged)));
        public new static readonly DependencyProperty PowerA3Property =
         DependencyProperty.Register("PowerA3", typeof(double), typeof(SmartPowerPage),
         new PropertyMetadata(0.0, new PropertyChangedCallback(MyPropertyChanged)));
        public new static readonly DependencyProperty PowerA4Property =
         DependencyProperty.Register("PowerA4", typeof(double), typeof(SmartPowerPage),
         new PropertyMetadata(0.0, new PropertyChangedCallback(MyPropertyChanged)));
        public double PowerA1
        {
            set { SetValue(PowerA1Property, value); }
            get { return (double)GetValue(PowerA1Property); }
        }
        public double PowerA2
        {
            set { SetValue(PowerA2Property, value); }
            get { return (double)GetValue(PowerA2Property); }
        }
        public double PowerA3
        {
            set { SetValue(PowerA3Property, value); }
            get { return (double)GetValue(PowerA3Property); }
        }
        public double PowerA4
        {
            set { SetValue(PowerA4Property, value); }
            get { return (double)GetValue(PowerA4Property); }
        }

        /// <summary>
        /// Loads default to 8 ohms and are bound two-way both to NumB_Load1 to NumB_Load4 and to
        /// each device channel's LoadData, so a load changed on either side passes through
        /// MyPropertyChanged.
        /// </summary>
        public new static readonly DependencyProperty LoadA1Property =
        DependencyProperty.Register("LoadA1", typeof(double), typeof(SmartPowerPage),
        new PropertyMetadata(8.0, new PropertyChangedCallback(MyPropertyChanged)));
        public new static readonly DependencyProperty LoadA2Property =
        DependencyProperty.Register("LoadA2", typeof(double), typeof(SmartPowerPage),
        new PropertyMetadata(8.0, new PropertyChangedCallback(MyPropertyChanged)));
        public new static readonly DependencyProperty LoadA3Property =
        DependencyProperty.Register("LoadA3", typeof(double), typeof(SmartPowerPage),
        new PropertyMetadata(8.0, new PropertyChangedCallback(MyPropertyChanged)));
        public new static readonly DependencyProperty LoadA4Property =
        DependencyProperty.Register("LoadA4", typeof(double), typeof(SmartPowerPage),
        new PropertyMetadata(8.0, new PropertyChangedCallback(MyPropertyChanged)));
        public double LoadA1
        {
            set { SetValue(LoadA1Property, value); }
            get { return (double)GetValue(LoadA1Property); }
        }
        public double LoadA2
        {
            set { SetValue(LoadA2Property, value); }
            get { return (double)GetValue(LoadA2Property); }
        }
        public double LoadA3
        {
            set { SetValue(LoadA3Property, value); }
            get { return (double)GetValue(LoadA3Property); }
        }
        public double LoadA4
        {
            set { SetValue(LoadA4Property, value); }
            get { return (double)GetValue(LoadA4Property); }
        }

        /// <summary>
        /// RMS voltages, bound two-way to each channel's RMS_Value; a change runs PowerBalance for
        /// that channel.
        /// </summary>
        public new static readonly DependencyProperty CH1_VProperty =
         DependencyProperty.Register("CH1_V", typeof(double), typeof(SmartPowerPage),
         new PropertyMetadata(8.0, new PropertyChangedCallback(MyPropertyChanged)));
        public new static readonly DependencyProperty CH2_VProperty =
        DependencyProperty.Register("CH2_V", typeof(double), typeof(SmartPowerPage),
        new PropertyMetadata(8.0, new PropertyChangedCallback(MyPropertyChanged)));
        public new static readonly DependencyProperty CH3_VProperty =
        DependencyProperty.Register("CH3_V", typeof(double), typeof(SmartPowerPage),
        new PropertyMetadata(8.0, new PropertyChangedCallback(MyPropertyChanged)));
        public new static readonly DependencyProperty CH4_VProperty =
        DependencyProperty.Register("CH4_V", typeof(double), typeof(SmartPowerPage),
        new PropertyMetadata(8.0, new PropertyChangedCallback(MyPropertyChanged)));
        public double CH1_V
        {
            set { SetValue(CH1_VProperty, value); }
            get { return (double)GetValue(CH1_VProperty); }
        }
        public double CH2_V
        {
            set { SetValue(CH2_VProperty, value); }
            get { return (double)GetValue(CH2_VProperty); }
        }
        public double CH3_V
        {
            set { SetValue(CH3_VProperty, value); }
            get { return (double)GetValue(CH3_VProperty); }
        }
        public double CH4_V
        {
            set { SetValue(CH4_VProperty, value); }
            get { return (double)GetValue(CH4_VProperty); }
        }

        /// <summary>
        /// Peak voltages, bound two-way to each channel's Peak_Value; MyPropertyChanged has no case
        /// for them, so their changes start no balancing.
        /// </summary>
        public new static readonly DependencyProperty peakV1Property =
            DependencyProperty.Register("peakV1", typeof(double), typeof(SmartPowerPage),
            new PropertyMetadata(8.0, new PropertyChangedCallback(MyPropertyChanged)));
        public new static readonly DependencyProperty peakV2Property =
        DependencyProperty.Register("peakV2", typeof(double), typeof(SmartPowerPage),
        new PropertyMetadata(8.0, new PropertyChangedCallback(MyPropertyChanged)));
        public new static readonly DependencyProperty peakV3Property =
        DependencyProperty.Register("peakV3", typeof(double), typeof(SmartPowerPage),
        new PropertyMetadata(8.0, new PropertyChangedCallback(MyPropertyChanged)));
        public new static readonly DependencyProperty peakV4Property =
        DependencyProperty.Register("peakV4", typeof(double), typeof(SmartPowerPage),
        new PropertyMetadata(8.0, new PropertyChangedCallback(MyPropertyChanged)));
        public double peakV1
        {
            set { SetValue(peakV1Property, value); }
            get { return (double)GetValue(peakV1Property); }
        }
        public double peakV2
        {
            set { SetValue(peakV2Property, value); }
            get { return (double)GetValue(peakV2Property); }
        }
        public double peakV3
        {
            set { SetValue(peakV3Property, value); }
            get { return (double)GetValue(peakV3Property); }
        }
        public double peakV4
        {
            set { SetValue(peakV4Property, value); }
            get { return (double)GetValue(peakV4Property); }
        }

        /// <summary>
        /// The bridge flags follow the device channels' bridgeOut one-way and run loadBridgeData
        /// through MyPropertyChanged1; IsRefresh follows the device's IsRefresh, and its callback
        /// takes no action.
        /// </summary>
        public new static readonly DependencyProperty BridgeCH1Property =
          DependencyProperty.Register("BridgeCH1", typeof(bool), typeof(SmartPowerPage),
          new PropertyMetadata(false, new PropertyChangedCallback(MyPropertyChanged1)));
        public new static readonly DependencyProperty BridgeCH2Property =
          DependencyProperty.Register("BridgeCH2", typeof(bool), typeof(SmartPowerPage),
          new PropertyMetadata(false, new PropertyChangedCallback(MyPropertyChanged1)));
        public new static readonly DependencyProperty IsRefreshProperty =
        DependencyProperty.Register("IsRefresh", typeof(bool), typeof(SmartPowerPage),
        new PropertyMetadata(false, new PropertyChangedCallback(MyPropertyChanged1)));
        public bool BridgeCH1
        {
            set { SetValue(BridgeCH1Property, value); }
            get { return (bool)GetValue(BridgeCH1Property); }
        }
        public bool BridgeCH2
        {
            set { SetValue(BridgeCH2Property, value); }
            get { return (bool)GetValue(BridgeCH2Property); }
        }
        public bool IsRefresh
        {
            set { SetValue(IsRefreshProperty, value); }
            get { return (bool)GetValue(IsRefreshProperty); }
        }
        private bool IsSetting = false;//标定状态，标定时关闭值改变事件
        /// <summary>
        /// True between Page_Loaded and Page_Unloaded; outside that span MyPropertyChanged and
        /// setCH_V_4Power do nothing.
        /// </summary>
        private bool isPageLoad = false;
        /// <summary>
        /// Power/VA属性值改变事件
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="e"></param>
        private static void MyPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // Static callback shared by the power, load, voltage and peak properties, ignored
            // while IsSetting is set or the page is not loaded. Power edits are balanced and then
            // turned into voltage, load edits go through LoadBalance and then voltage, and voltage
            // changes only rebalance power.
            SmartPowerPage i = obj as SmartPowerPage;
            if (i.IsSetting || !i.isPageLoad)
            { return; }
            switch (e.Property.Name)
            {
                case "PowerA1":
                    i.PowerBalance(0);
                    i.setCH_V_4Power(0);
                    break;
                case "PowerA2":
                    i.PowerBalance(1);
                    i.setCH_V_4Power(1);
                    break;
                case "PowerA3":
                    i.PowerBalance(2);
                    i.setCH_V_4Power(2);
                    break;
                case "PowerA4":
                    i.PowerBalance(3);
                    i.setCH_V_4Power(3);
                    break;

                case "LoadA1":
                    i.LoadBalance(0);
                    i.setCH_V_4Power(0);
                    break;
                case "LoadA2":
                    i.LoadBalance(1);
                    i.setCH_V_4Power(1);
                    break;
                case "LoadA3":
                    i.LoadBalance(2);
                    i.setCH_V_4Power(2);
                    break;
                case "LoadA4":
                    i.LoadBalance(3);
                    i.setCH_V_4Power(3);
                    break;

                case "CH1_V":
                    i.PowerBalance(0);
                    break;
                case "CH2_V":
                    i.PowerBalance(1);
                    break;
                case "CH3_V":
                    i.PowerBalance(2);
                    break;
                case "CH4_V":
                    i.PowerBalance(3);
                    break;
            }
        }
        private static void MyPropertyChanged1(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // Unlike MyPropertyChanged it has no IsSetting or isPageLoad gate, so bridge changes
            // reach loadBridgeData even while isPageLoad is false.
            SmartPowerPage i = obj as SmartPowerPage;
            switch (e.Property.Name)
            {
                case "BridgeCH1":
                    i.loadBridgeData(0);
                    break;
                case "BridgeCH2":
                    i.loadBridgeData(1);
                    break;
                case "IsRefresh":
                    break;
            }
        }

        #endregion
        #region Bar

        /// <summary>
        /// 满格进度条宽度
        /// </summary>
        private double barWidth;

        /// <summary>
        /// Keeps the full-scale width current; the bars take the new width on the next setBarWidth
        /// call, not here.
        /// </summary>
        private void sp_bar_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            barWidth = sp_bar.ActualWidth;
        }
        /// <summary>
        /// 比例进度条
        /// </summary>
        private void barCalculate()
        {
            // Redraws the bars of all four channels from their current powers.
            for (int i = 0; i < 4; i++)
            {
                setBarWidth(i);
            }
        }
        /// <summary>
        /// 设置进度条宽度
        /// </summary>
        /// <param name="index"></param>
        private void setBarWidth(int index)
        {
            Border bar = null;
            // Bar width is the channel's share of MaxPower scaled to the full width, so 640 W of
            // 1280 W on a 400-pixel bar gives 200. A bridged pair's second channel is drawn at
            // zero, and a negative result is also drawn at zero.
            double width = getPowerA(index) / MaxPower * barWidth;
            switch (index)
            {
                case 0:
                    bar = boder_bar1;
                    if (BridgeCH1)
                    {
                        tb_barA.Text = "A+B";
                    }
                    break;
                case 1:
                    bar = boder_bar2;
                    if (BridgeCH1)
                    {
                        width = 0;
                    }
                    break;
                case 2:
                    bar = boder_bar3;
                    if (BridgeCH2)
                    {
                        tb_barC.Text = "C+D";
                    }
                    break;
                case 3:
                    bar = boder_bar4;
                    if (BridgeCH2)
                    {
                        width = 0;
                    }
                    break;
            }
            if (bar == null)
            {
                return;
            }
            if (width < 0)
            {
                width = 0;
            }
            bar.Width = width;
        }
        #endregion

        #region 绑定功放数据
        /// <summary>
        /// Converts between a gain in dB and the linear value shown by VoltageInputView: the shown
        /// value is 10 to the power (maxGain minus gain) / 20, so with maxGain 36 a gain of 16 dB
        /// shows 10, and ConvertBack turns 10 into 36 minus 20 times log10 of 10, which is 16.
        /// Non-double values give 0 both ways.
        /// </summary>
        private class GainConverSEN : System.Windows.Data.IValueConverter
        {
            private double maxGain = 39;
            public GainConverSEN()
            {
                // maxGain is read from the device when the converter is created, with values above
                // 50 lowered by 30 as in setMaxPower; setChBinding creates a new converter for
                // each channel.
                maxGain = QuanJu.Basic1.MaxGain;
                if (maxGain > 50) { maxGain -= 30; }
            }
            public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                if (value is double)
                {
                    double gain = (double)value;
                    gain = Math.Round(Math.Pow(10, (maxGain - gain) / 20), 2);
                    return gain;
                }
                else
                {
                    return 0;
                }
            }

            public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                if (value is double)
                {
                    double gain = (double)value;
                    gain = Math.Round(maxGain - Math.Log10(gain) * 20, 2);
                    return gain;
                }
                else
                {
                    return 0;
                }
            }
        }
        /// <summary>
        /// 设置设备绑定
        /// </summary>
        public void setDeviceBinding()
        {
            // The bridge flags come from CH_out1 and CH_out3 one-way, so the page reads them but
            // never writes them through the binding; bt_bridge_Click changes the device objects
            // directly.
            Binding binding = new Binding("bridgeOut") { Source = QuanJu.CH_out1 };
            binding.Mode = BindingMode.OneWay;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.SetBinding(BridgeCH1Property, binding);
            Binding binding1 = new Binding("bridgeOut") { Source = QuanJu.CH_out3 };
            binding1.Mode = BindingMode.OneWay;
            binding1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.SetBinding(BridgeCH2Property, binding1);

            // The channel bindings come before the load boxes are bound, so LoadA already holds
            // the device load when NumB_Load1 to NumB_Load4 attach to it.
            setChBinding(0);
            setChBinding(1);
            setChBinding(2);
            setChBinding(3);
            setBinding(NumB_Load1, "LoadA1");
            setBinding(NumB_Load2, "LoadA2");
            setBinding(NumB_Load3, "LoadA3");
            setBinding(NumB_Load4, "LoadA4");

            // IsRefresh follows the device's IsRefresh one-way, with no action in its callback.
            Binding binding2 = new Binding("IsRefresh") { Source = QuanJu.Basic1 };
            binding2.Mode = BindingMode.OneWay;
            binding2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.SetBinding(IsRefreshProperty, binding2);
        }
        /// <summary>
        /// 设置通道绑定
        /// </summary>
        /// <param name="index"></param>
        public void setChBinding(int index)
        {
            // Each of the three mode radios gets its own Binding to the channel's CPCR, differing
            // only in the fromat_radio converter parameter: 0 for the low-impedance radio, 1 for
            // 70 V and 2 for 100 V.
            Channels_out ch = Clipboard.getCHOutput(index);
            Binding binding = new Binding("CPCR") { Source = ch };
            binding.Mode = BindingMode.TwoWay;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding.Converter = new fromat_radio();
            binding.ConverterParameter = 0;

            Binding binding1 = new Binding("CPCR") { Source = ch };
            binding1.Mode = BindingMode.TwoWay;
            binding1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding1.Converter = new fromat_radio();
            binding1.ConverterParameter = 1;

            Binding binding2 = new Binding("CPCR") { Source = ch };
            binding2.Mode = BindingMode.TwoWay;
            binding2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding2.Converter = new fromat_radio();
            binding2.ConverterParameter = 2;
            switch (index)
            {
                case 0:
                    rb1_lowz.SetBinding(ToggleButton.IsCheckedProperty, binding);
                    rb1_70v.SetBinding(ToggleButton.IsCheckedProperty, binding1);
                    rb1_100v.SetBinding(ToggleButton.IsCheckedProperty, binding2);
                    break;
                case 1:
                    rb2_lowz.SetBinding(ToggleButton.IsCheckedProperty, binding);
                    rb2_70v.SetBinding(ToggleButton.IsCheckedProperty, binding1);
                    rb2_100v.SetBinding(ToggleButton.IsCheckedProperty, binding2);
                    break;
                case 2:
                    rb3_lowz.SetBinding(ToggleButton.IsCheckedProperty, binding);
                    rb3_70v.SetBinding(ToggleButton.IsCheckedProperty, binding1);
                    rb3_100v.SetBinding(ToggleButton.IsCheckedProperty, binding2);
                    break;
                case 3:
                    rb4_lowz.SetBinding(ToggleButton.IsCheckedProperty, binding);
                    rb4_70v.SetBinding(ToggleButton.IsCheckedProperty, binding1);
                    rb4_100v.SetBinding(ToggleButton.IsCheckedProperty, binding2);
                    break;
            }
            // The input view shows the channel input's GainSet through GainConverSEN; Delay 50
            // waits 50 ms after a change on the view before writing GainSet.
            Binding binding3 = new Binding("GainSet") { Source = Clipboard.getCHInput(index) };
            binding3.Mode = BindingMode.TwoWay;
            binding3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding3.Delay = 50;
            binding3.Converter = new GainConverSEN();
            // LoadData binds without delay, while RMS_Value and Peak_Value wait 50 and 60 ms
            // before writing back, so voltages written by setCH_V_4Power reach the device objects
            // after those delays, RMS first.
            Binding binding4 = new Binding("LoadData") { Source = ch };
            binding4.Mode = BindingMode.TwoWay;
            binding4.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            Binding binding5 = new Binding("RMS_Value") { Source = ch };
            binding5.Mode = BindingMode.TwoWay;
            binding5.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding5.Delay = 50;
            Binding binding6 = new Binding("Peak_Value") { Source = ch };
            binding6.Mode = BindingMode.TwoWay;
            binding6.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding6.Delay = 60;
            // Index 0 to 3 selects the VIV_SEN view and the page properties of channels A to D;
            // any other index binds nothing here.
            switch (index)
            {
                case 0:
                    VIV_SEN1.SetBinding(MyControls2.VoltageInputView.VoltageProperty, binding3);
                    this.SetBinding(LoadA1Property, binding4);
                    this.SetBinding(CH1_VProperty, binding5);
                    this.SetBinding(peakV1Property, binding6);
                    break;
                case 1:
                    VIV_SEN2.SetBinding(MyControls2.VoltageInputView.VoltageProperty, binding3);
                    this.SetBinding(LoadA2Property, binding4);
                    this.SetBinding(CH2_VProperty, binding5);
                    this.SetBinding(peakV2Property, binding6);
                    break;
                case 2:
                    VIV_SEN3.SetBinding(MyControls2.VoltageInputView.VoltageProperty, binding3);
                    this.SetBinding(LoadA3Property, binding4);
                    this.SetBinding(CH3_VProperty, binding5);
                    this.SetBinding(peakV3Property, binding6);
                    break;
                case 3:
                    VIV_SEN4.SetBinding(MyControls2.VoltageInputView.VoltageProperty, binding3);
                    this.SetBinding(LoadA4Property, binding4);
                    this.SetBinding(CH4_VProperty, binding5);
                    this.SetBinding(peakV4Property, binding6);
                    break;
            }
        }
        #endregion


    }
}
