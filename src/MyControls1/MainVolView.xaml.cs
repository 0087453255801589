/*
 * Shows one channel's volume control: a slider, a click-to-edit number box and labels for gain and
 * sensitivity, all exposed as dependency properties for the host to bind. The slider and the text
 * box write Value, and setGain_SEN turns Value, CPCR and the gain span into gain, SEN and SEN1;
 * MyPropertyChanged reruns it when CPCR or Bridge change. setFixedGain and setFixedMinGain switch
 * between a locked gain and a range that starts at a given minimum, through the fields gabGain,
 * fixedMinGain and isFixedGain that later setGain_SEN calls read. Routed events report Bridge
 * changes, every gain/SEN recomputation and clicks on the custom name.
 */
using static 上位机控制程序1.QuanJu;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

namespace 上位机控制程序1.MyControls1
{
    /// <summary>
    /// MainVolView.xaml 的交互逻辑
    /// </summary>
    public partial class MainVolView : UserControl
    {

        //-----------------------------------------------------------------------
        //新增自定义通道命名
        public static readonly DependencyProperty IsCustomNameVisProperty = DependencyProperty.Register("IsCustomNameVis",
            typeof(bool), typeof(MainVolView), new PropertyMetadata(false, new PropertyChangedCallback(IsCustomNameVisPropertyChanged)));

        /// <summary>
        /// Plain string with no change callback; code here handles only its visibility, through
        /// IsCustomNameVis and TB_Custom.
        /// </summary>
        public static readonly DependencyProperty CustomNameProperty = DependencyProperty.Register("CustomName",
            typeof(string), typeof(MainVolView), new UIPropertyMetadata(""));


        //自定义命名
        public static readonly RoutedEvent CustomNameMouseLeftDownEvent = EventManager.RegisterRoutedEvent("CustomNameMouseLeftDown", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(MainVolView));
        /// <summary>
        /// Bubbling routed event, so one handler on a container can serve every channel view inside
        /// it; it is raised only from CustomName_MouseLeftButtonDown, with this control as source.
        /// </summary>
        public event RoutedEventHandler CustomNameMouseLeftDown
        {
            add { AddHandler(CustomNameMouseLeftDownEvent, value); }
            remove { RemoveHandler(CustomNameMouseLeftDownEvent, value); }
        }
        void Raise_CustomNameMouseLeftDownEvent(Object Soure)
        {
            // The given object becomes RoutedEventArgs.Source, which handlers read to find out
            // which channel was clicked.
            RoutedEventArgs newEventArgs = new RoutedEventArgs(MainVolView.CustomNameMouseLeftDownEvent, Soure);
            RaiseEvent(newEventArgs);
        }
        //-------------------------------------------------------------------

        //初始化属性
        public static readonly DependencyProperty MaxProperty =
            DependencyProperty.Register
            (
                "Max",
                typeof(double),
                typeof(MainVolView),
                new UIPropertyMetadata(18d)
            );
        /// <summary>
        /// Value is the slider position; gain, SEN and SEN1 are derived from it in setGain_SEN and
        /// are not edited on their own.
        /// </summary>
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register
            (
                "Value",
                typeof(double),
                typeof(MainVolView),
                new UIPropertyMetadata(0d, VolPropertyChanged)
            );
        /// <summary>
        /// gain, SEN and SEN1 are outputs written by setGain_SEN, setFixedGain and setFixedMinGain,
        /// so a value set from outside lasts only until the next recomputation.
        /// </summary>
        public static readonly DependencyProperty gainProperty =
            DependencyProperty.Register
            (
                "gain",
                typeof(double),
                typeof(MainVolView),
                new UIPropertyMetadata(0d)
            );
        /// <summary>
        /// Default 1 equals 10^(0/20), the sensitivity for zero dB.
        /// </summary>
        public static readonly DependencyProperty SENProperty =
            DependencyProperty.Register
            (
                "SEN",
                typeof(double),
                typeof(MainVolView),
                new UIPropertyMetadata(1d)
            );
        public static readonly DependencyProperty SEN1Property =
            DependencyProperty.Register
            (
                "SEN1",
                typeof(double),
                typeof(MainVolView),
                new UIPropertyMetadata(1d)
            );

        /// <summary>
        /// WPF does not run the change callback for the default 0, so the SEN labels keep their
        /// XAML state until SignalType is first set to another value.
        /// </summary>
        public static readonly DependencyProperty SignalTypeProperty =
        DependencyProperty.Register
        (
            "SignalType",
            typeof(int),
            typeof(MainVolView),
            new PropertyMetadata(0, SignalTypePropertyChanged)
        );
        public static readonly DependencyProperty VolEnabledProperty =
            DependencyProperty.Register
            (
                "VolEnabled",
                typeof(bool),
                typeof(MainVolView),
                new UIPropertyMetadata(true)
            );

        /// <summary>
        /// Its change callback recolors scb_vol so a linked channel stands out.
        /// </summary>
        public static readonly DependencyProperty IsVolLinkProperty =
            DependencyProperty.Register
            (
                "IsVolLink",
                typeof(bool),
                typeof(MainVolView),
                new UIPropertyMetadata(false, IsVolLinkPropertyChanged)
            );


        /// <summary>
        /// The default has to be typed as (byte)0 because WPF rejects a default whose type differs
        /// from the property type. CPCR and Bridge share MyPropertyChanged, which tells them apart
        /// by e.Property.Name.
        /// </summary>
        public static readonly DependencyProperty CPCRProperty =
        DependencyProperty.Register
        (
            "CPCR",
            typeof(byte),
            typeof(MainVolView),
            new PropertyMetadata((byte)0, MyPropertyChanged)
        );
        public static readonly DependencyProperty BridgeProperty =
        DependencyProperty.Register(
            "Bridge",
            typeof(bool),
            typeof(MainVolView),
            new PropertyMetadata(false, MyPropertyChanged)
        );

        public static readonly DependencyProperty InNameProperty =
            DependencyProperty.Register
            (
                "InName",
                typeof(string),
                typeof(MainVolView),
                new UIPropertyMetadata("")
            );

        //-------------------------------------------------------------------
        //事件
        public static readonly RoutedEvent BridgeChangeEvent = EventManager.RegisterRoutedEvent("BridgeChange", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(MainVolView));
        //事件声明：定义事件的类型，及事件的加载和移除方法
        public event RoutedEventHandler BridgeChange
        {
            add { AddHandler(BridgeChangeEvent, value); }
            remove { RemoveHandler(BridgeChangeEvent, value); }
        }
        /// <summary>
        /// Called from MyPropertyChanged after the input controls have been locked or unlocked for
        /// the new Bridge value.
        /// </summary>
        private void RaiseBridgeChangeEvent(object Soure)
        {
            RoutedEventArgs newEventArgs = new RoutedEventArgs(MainVolView.BridgeChangeEvent, Soure);
            RaiseEvent(newEventArgs);
        }

        //Gain或SEN设置时发生的事件,因为handler有初值的原因。会在启动时发生一次
        public static readonly RoutedEvent GainSEN_SetEvent = EventManager.RegisterRoutedEvent("GainSEN_Set", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(MainVolView));
        /// <summary>
        /// Raised at the very start of setGain_SEN, before the fixed-gain check and before gain and
        /// SEN are written. Handlers therefore fire even while the gain is fixed, and they still
        /// read the previous gain and SEN.
        /// </summary>
        public event RoutedEventHandler GainSEN_Set
        {
            add { AddHandler(GainSEN_SetEvent, value); }
            remove { RemoveHandler(GainSEN_SetEvent, value); }
        }
        private void RaiseGainSEN_SetEvent(object Soure)
        {
            RoutedEventArgs newEventArgs = new RoutedEventArgs(MainVolView.GainSEN_SetEvent, Soure);
            RaiseEvent(newEventArgs);
        }



        /*
         SignalType 
        -1 之前查找过但找不到传声器
        0 没查找过
        1 原生信号
        2 传声器信号
        3 干扰信号
         */

        private double gabGain = 18;//Gain的量程

        /// <summary>
        /// -1 means no fixed minimum has been set, so setFixedMinGain(-1) leaves setGain_SEN on its
        /// normal path. gabGain is the gain span the slider adds above the minimum; its 18 matches
        /// the default Max.
        /// </summary>
        private double fixedMinGain = -1;//提供最小的固定增益


        //指示是否是固定增益，无法设置的情况
        private bool isFixedGain = false;



        //初始化
        public MainVolView()
        {
            InitializeComponent();
            // The inner content takes this control as its DataContext, so the XAML bindings read
            // this control's dependency properties while the control itself keeps the host's data.
            ((FrameworkElement)this.Content).DataContext = this;

        }



        /// <summary>
        /// The CLR wrappers only forward to GetValue/SetValue, and bindings bypass them, so any
        /// reaction to a change belongs in the registered callbacks.
        /// </summary>
        public Double Max
        {
            get { return (Double)GetValue(MaxProperty); }
            set { this.SetValue(MaxProperty, value); }
        }


        public Double Value
        {
            get { return (Double)GetValue(ValueProperty); }
            set { this.SetValue(ValueProperty, value); }
        }

        public Double gain
        {
            get { return (Double)GetValue(gainProperty); }
            set { this.SetValue(gainProperty, value); }
        }
        public Double SEN
        {
            get { return (Double)GetValue(SENProperty); }
            set { this.SetValue(SENProperty, value); }
        }


        public Double SEN1
        {
            get { return (Double)GetValue(SEN1Property); }
            set { this.SetValue(SEN1Property, value); }
        }
        public Int32 SignalType
        {
            get { return (Int32)GetValue(SignalTypeProperty); }
            set { this.SetValue(SignalTypeProperty, value); }
        }
        public Boolean VolEnabled
        {
            get { return (Boolean)GetValue(VolEnabledProperty); }
            set { this.SetValue(VolEnabledProperty, value); }
        }
        /// <summary>
        /// 设置通道联动
        /// </summary>
        public Boolean IsVolLink
        {
            get { return (Boolean)GetValue(IsVolLinkProperty); }
            set { this.SetValue(IsVolLinkProperty, value); }
        }

        public Byte CPCR
        {
            get { return (Byte)GetValue(CPCRProperty); }
            set { this.SetValue(CPCRProperty, value); }
        }

        public Boolean Bridge
        {
            get { return (Boolean)GetValue(BridgeProperty); }
            set { this.SetValue(BridgeProperty, value); }
        }

        public String InName {
            get { return (String)GetValue(InNameProperty); }
            set { this.SetValue(InNameProperty, value); }
        }

        //新增自定义命名功能
        public Boolean IsCustomNameVis
        {
            get { return (Boolean)GetValue(IsCustomNameVisProperty); }
            set { this.SetValue(IsCustomNameVisProperty, value); }
        }

        public String CustomName {
            get { return (String)GetValue(CustomNameProperty); }
            set { this.SetValue(CustomNameProperty, value); }
        }




        //固定增益，用于另放大 或 分频
        public void setFixedGain() {
            // Example: Basic1.MaxGain 60 gives gain 60 - 30 = 30 and SEN 1. From now on
            // setGain_SEN raises its event and returns, so these values hold until setFixedMinGain
            // clears isFixedGain.
            isFixedGain = true;
            gain= Basic1.MaxGain;
            //另放大不应该大于50
            if (Basic1.MaxGain > 50)
            {
                gain= gain - 30;
            }
            SEN = 1;
        }

        //固定最小增益的情况 前提要确立全局发转模式 用于SKM 和 ULM-2
        public void setFixedMinGain(double minGain) {

            // Example: MaxGain 40 and minGain 10 give gabGain 30; MaxGain 60 and minGain 10 give
            // 50 - 30 = 20.
            fixedMinGain = minGain;

            gabGain = Basic1.MaxGain - minGain;
                //另放大不应该大于50
            if (Basic1.MaxGain > 50)
            {
                gabGain = gabGain - 30;
            }



            la_gain.Tag = "";
            // From here on, setGain_SEN works from fixedMinGain, so gain and SEN start from the
            // values computed below and follow Value.
            isFixedGain = false;
            gain = minGain;
            // SEN here is the value for slider position 0. Example with minGain 10: CPCR 1 gives
            // 10^((37-10)/20) = 10^1.35 ≈ 22.39, and CPCR 0 with gabGain 30 gives 10^1.5 ≈ 31.62.
            switch (CPCR)
            {

                case 1:
                    SEN = Math.Round(Math.Pow(10, (37 - minGain) / 20), 2);
                    break;
                case 2:
                    SEN = Math.Round(Math.Pow(10, (40 - minGain) / 20), 2);
                    break;
                case 3:
                case 4:
                case 5:
                    break;
                default:
                    SEN = Math.Round(Math.Pow(10, gabGain / 20), 2);
                    break;

            }
            // Handles the CPCR values 3 to 5 that the first switch skipped; 4 and 5 raise the
            // minimum by 6 first. Example: CPCR 4 with minGain 10 gives 10^((37-16)/20) ≈ 11.22. A
            // CPCR above 5 keeps the default result from above.
            if (CPCR > 2) {
                switch (CPCR)
                {
                    case 3:
                        SEN = Math.Round(Math.Pow(10, gabGain / 20), 2);
                        break;
                    case 4:
                        SEN = Math.Round(Math.Pow(10, (37 - (minGain + 6)) / 20), 2);
                        break;
                    case 5:
                        SEN = Math.Round(Math.Pow(10, (40 - (minGain + 6)) / 20), 2);
                        break;
                }
                
            }
            // Matches SEN1 = -v in setGain_SEN for v = 0. These starting values stand until the
            // next setGain_SEN run, triggered by a Value text change or a CPCR or Bridge change.
            SEN1 = 0;
        }

        //隐藏通道
        public void setHideGain() {
            //第14通道
            setFixedGain();
            // Overwrites the gain label's content with a placeholder after the gain has been
            // locked.
            la_gain.Content = "---";

        }


        private void slider_value_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider s = sender as Slider;
            // Only above -20 is the slider position copied into Value, rounded to one decimal,
            // with a fine 0.1 tick. At -20 and below the tick becomes 1 and Value is not written.
            if (s.Value >-20)
            {

                Value = Math.Round((double)s.Value, 1);
                s.TickFrequency = 0.1;
                s.TickFrequency = 0.1;
            }
            else {
                s.TickFrequency = 1;
                s.TickFrequency = 1;
            }
        }

        private void VOl_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            //处理事件，在滑动条上滑动
            Slider s = sender as Slider;
            double tfre = 1;
            if (s.Value > -20)
            {
                tfre = 0.1;
            }
            else
            {
                tfre = 1;
            }
            // e.Delta / 120 is integer division, so each full wheel notch (120) moves 0.1 above
            // -20 and 1 below; a partial delta under 120 moves nothing. Example: value -5 with
            // delta 240 gives -5 + 2 * 0.1 = -4.8.
            double value = s.Value + e.Delta / 120* tfre;
            if (value < s.Minimum)
            {
                value = s.Minimum;
            }
            if (value > s.Maximum)
            {
                value = s.Maximum;
            }
            s.Value = value;
            // Marking the event handled keeps later handlers on the route from also acting on this
            // wheel turn.
            e.Handled = true;
        }



        //作为handler方法绑定的事件，当Value改变时触发
        private void TextBox_TextChanged_1(object sender, TextChangedEventArgs e)
        {
            setGain_SEN();
        }
        //根据Value计算gain 和 SEN
        private void setGain_SEN() {

            // The event goes out first, so it fires even when the method returns early for a fixed
            // gain.
            RaiseGainSEN_SetEvent(this);

            //如果是固定增益则不变了
            if (isFixedGain)
            {
                return;
            }

            double v = Value;

            // Negative Values count as 0, so everything from -80 to 0 yields the same gain and
            // SEN.
            if (v < 0)
            {
                v = 0;
            }

            double minGain = Basic1.MinGain;
            // CPCR 1 and 2 put the minimum at a fixed level (37 or 40) minus the span; every other
            // CPCR uses the global minimum.
            switch (CPCR)
            {
                case 1:
                    minGain = 37- gabGain;
                    break;
                case 2:
                    minGain = 40 - gabGain;
                    break;

            }

            // With a fixed minimum and CPCR 1, temG simplifies to 37 - fixedMinGain - v. Example:
            // fixedMinGain 10 and v 0 give 27 and SEN ≈ 22.39, the same as setFixedMinGain
            // computes.
            if (fixedMinGain != -1)
            {
                gain = fixedMinGain + v;
                double temG = gabGain - v;
                if (CPCR != 0) {
                    temG = temG - (fixedMinGain - minGain);
                }
                SEN = Math.Round(Math.Pow(10, (temG) / 20), 2);
            }
            else {
                // Example with gabGain 18 and v 6: gain is the minimum + 6 and SEN = 10^(12/20) ≈
                // 3.98.
                gain = minGain + v;
                SEN = Math.Round(Math.Pow(10, (gabGain - v) / 20), 2);
            }
            // SEN1 is the negated position, e.g. v 6 gives -6.
            SEN1 = 0 - v;


            //另放大不多50，则扣除30
            if (Basic1.MaxGain > 50 && (CPCR == 0))
            {
                // Applies only when CPCR is 0, and only to gain; SEN was computed before this step
                // and is unaffected.
                gain = gain - 30;
            }
        }

        private static void MyPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // Runs for CPCR and Bridge changes; both recompute gain and SEN first.
            MainVolView mav = obj as MainVolView;
            mav.setGain_SEN();
            if (e.Property.Name.Equals("Bridge"))
            {
                // A bridged channel is locked against mouse input and dimmed; clearing Bridge
                // unlocks it.
                mav.setHitTestVisible(!mav.Bridge);
                mav.RaiseBridgeChangeEvent(obj);
            }

        }

        /// <summary>
        /// 信号类型发生改变时
        /// </summary>
        private static void SignalTypePropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            MainVolView mav = obj as MainVolView;
            mav.SignalTypeChanged();
        }


        //自定义命名可见性发生更改（为优化性能优化的，因为之前MainVolView_leftName 通过IsVisible绑定DataTrigger 触发set方法);
        private static void IsCustomNameVisPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            MainVolView mav = obj as MainVolView;
            mav.setCustomNameVis();

        }
        private void setCustomNameVis() {
            // Hidden keeps the name's layout space, so the surrounding layout does not shift when
            // it toggles.
            if (IsCustomNameVis)
            {
                TB_Custom.Visibility = System.Windows.Visibility.Visible;
            }
            else {
                TB_Custom.Visibility = System.Windows.Visibility.Hidden;
            }
        }

        //信号类型发生改变时执行
        private void SignalTypeChanged()
        {
            // Follows the SignalType table above: -1 hides both values, 1 and 2 show only SEN1, 3
            // shows both, and 0 or any other value shows only SEN. Assigning Content directly
            // drops a label's binding, so each case that shows a value binds again.
            switch (SignalType)
            {
                case -1:
                    la_SEN.Content = "---";
                    la_SEN1.Content = "---";
                    break;
                case 1:
                case 2:

                    la_SEN.Content = "---";
                    // ContentProperty here resolves to ContentControl.ContentProperty, the same
                    // property Label uses for its content.
                    la_SEN1.SetBinding(ContentProperty, new Binding("SEN1") { Source = this });
                    break;
                case 3:
                    la_SEN.SetBinding(ContentProperty, new Binding("SEN") { Source = this });
                    la_SEN1.SetBinding(ContentProperty, new Binding("SEN1") { Source = this });
                    break;
                default:
                    la_SEN.SetBinding(ContentProperty, new Binding("SEN") { Source = this });
                    la_SEN1.Content = "---";
                    break;

            }

        }

        private void text_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox textbox = sender as TextBox;

            // Commas become dots and the caret position is saved so the rewritten text can put it
            // back.
            String temStr = textbox.Text;
            temStr = temStr.Replace(",", ".");
            int point = textbox.SelectionStart;
            Double temV = -80;
            if (!temStr.Equals("") && temStr != null && temStr != "NaN" && temStr != "-")
            {
                //判断字符合法性，不合法则
                if (!Double.TryParse(textbox.Text, out temV))
                {
                    // On a parse failure the character just before the caret is removed. Example:
                    // "12a" with the caret at 3 drops index 2, leaving "12" and the caret at 2.
                    if (point >= 1)
                    {
                        point--;
                    }
                    temStr = temStr.Remove(point, 1);
                    
                }
                else if (temV.ToString().Length - temV.ToString().IndexOf('.') - 1 > 1 && temV.ToString().IndexOf('.') != -1)
                {
                    // More than one decimal digit is cut back to one, e.g. "3.14" becomes "3.1".
                    temStr = temV.ToString("f1");
                    temV = Double.Parse(temStr);
                    temStr = temV.ToString();

                }
            }
            // Text longer than 10 characters is replaced by the parsed number with one decimal.
            if (temStr.Length > 10) {
                temStr=temV.ToString("f1");
            }
            textbox.Text = temStr;
            // Writing Text moves the caret, so the saved position is restored afterwards.
            textbox.SelectionStart = point;

        }

        private void text_KeyDown(object sender, KeyEventArgs e)
        {
            Key temK = e.Key;
            // Enter moves keyboard focus to the slider, ending the edit the same way clicking
            // elsewhere would.
            if (temK.ToString() == "Return")
            {
                slider_value.Focus();

            }

        }


        //显示所在位置的值，可更改。
        private void text_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox textbox = sender as TextBox;
            // Blank, "NaN" or a lone minus sign sets the floor value -80.
            if (textbox.Text == ""|| textbox.Text == null|| textbox.Text=="NaN"||textbox.Text=="-")
            {
                Value = -80;
            }
            else {
                Double temV = Double.Parse(textbox.Text);
                // Clamped to the range -80 to Max; with Max 18, "25" becomes 18 and "-100" becomes
                // -80.
                if (temV > Max)
                {
                    temV = Max;
                }
                else if (temV < -80)
                {
                    temV = -80;
                }
                Value = temV;
            }
            // The box is cleared and the normal Vol display returns, the reverse of bt_vol_Click.
            textbox.Text = "";


            //恢复显示VOL
            bt_vol.Visibility = Visibility.Visible;
            tb_vol.Visibility = Visibility.Visible;

        }

        private void bt_vol_Click(object sender, RoutedEventArgs e)
        {
            //有焦点，隐藏VOl
            TB_value.Text = this.Value.ToString();
            // Selecting all lets the first key typed replace the current value.
            TB_value.Focus();
            TB_value.SelectAll();

            // Collapsed frees the space of the Vol button and text so the edit box can take their
            // place until focus leaves it.
            bt_vol.Visibility = System.Windows.Visibility.Collapsed;
            tb_vol.Visibility = System.Windows.Visibility.Collapsed;

        }

        /// <summary>
        /// 禁止编辑声压级增益
        /// </summary>
        /// <param name="b">ture可编辑 false禁止编辑</param>
        private void setHitTestVisible(Boolean b)
        {
            //the control will display the pointer cursor also, but the position input events will go through to any controls behind the control.
            slider_value.IsHitTestVisible = b;
            bt_vol.IsHitTestVisible = b;
            tb_vol.IsHitTestVisible = b;
            TB_value.IsHitTestVisible = b;
            // A dimmed control (0.6) shows that it is locked.
            if (b)
            {
                this.Opacity = 1;
            }
            else {
                this.Opacity = 0.6;
            }
        }

        //获取Value变化
        private static void VolPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
        }


        /// <summary>
        /// 禁止设置
        /// </summary>
        public void banSetVol()
        {
            // Disables the slider and the Vol button and text; nothing shown in this control
            // enables them again.
            slider_value.IsEnabled = false;
            bt_vol.IsEnabled = false;
            tb_vol.IsEnabled = false;
        }


        /// <summary>
        /// InGroupBox用于设置全局输入灵敏度的，它应该要设置好全局Vol后将其锁闭。
        /// InGroupBox用setVolLockStatus()方法设置锁定
        /// </summary>
        public void setInputGroupVol(int index)
        {
            avolLable.setInputGroupVol(index);
        }


        /// <summary>
        /// 传声器用于相互通道和总线联动
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="e"></param>
        private static void IsVolLinkPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            MainVolView mav = obj as MainVolView;
            mav.setIsVolLink();
        }
        private void setIsVolLink()
        {
            if (IsVolLink)
            {
                // A linked channel gets a blue background at 0.3 opacity; an unlinked one gets
                // DefaultColor2 at 0.2.
                scb_vol.Opacity = 0.3;
                scb_vol.Color = (Color)ColorConverter.ConvertFromString("#FF219CF1");
            }
            else {
                scb_vol.Opacity = 0.2;
                // FindResource throws if no resource named DefaultColor2 can be found from this
                // control.
                scb_vol.Color = (Color)this.FindResource("DefaultColor2");

            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
          
        }


        //自定义通道命名
        private void CustomName_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Raised with this control as source, so the handler can tell which channel was
            // clicked.
            Raise_CustomNameMouseLeftDownEvent(this);
        }
    }
    }
