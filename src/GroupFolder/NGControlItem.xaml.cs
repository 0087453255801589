/*
 * A user control that shows one group item on a canvas and, depending on ControlIndex, acts as an
 * assign, rename, mute, volume, delay, polarity or EQ button, or shows a move handle when
 * ControlIndex is 0. Both dependency properties share one change callback, which routes to
 * setControlType or setDesignView. NGInfo has to be assigned before Loaded, because the Loaded
 * handler binds ControlIndex one-way to NGInfo and fills in the name. Through setDIndexBinding,
 * DesignIndex can be bound two-way to an NGroupData, and the item whose Index equals it shows the
 * blue border. Edits to name, volume and delay open an NGetValueView in the enclosing
 * NGroupWindow, and its callback writes the value back into NGInfo.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace 上位机控制程序1.GroupFolder
{
    /// <summary>
    /// NGControlItem.xaml 的交互逻辑
    /// </summary>
    public partial class NGControlItem : UserControl,NGBoxSelected
    {
        /// <summary>
        /// 控件类型
        /// 1标记，2改名，3Mute 4音量 5延迟 6相位 7EQ,0 代表 无 用于移动
        /// </summary>
        public static readonly DependencyProperty ControlIndexProperty =
           DependencyProperty.Register("ControlIndex", typeof(int), typeof(NGControlItem), new PropertyMetadata(default(int), mPropertyPropertyChanged));



        /// <summary>
        /// 设计类型绑定数据
        /// </summary>
        public static readonly DependencyProperty DesignIndexProperty =
            DependencyProperty.Register("DesignIndex", typeof(int), typeof(NGControlItem), new PropertyMetadata(default(int), mPropertyPropertyChanged));
        
      
        /// <summary>
        /// Backing field for IsSelected; the setter shows exactly one of boderBg (unselected) and
        /// boderBg1 (selected).
        /// </summary>
        bool isSelected;
        /// <summary>
        /// 是否选中
        /// </summary>
        public bool IsSelected
        {
            get { return isSelected; }
            set {
                isSelected = value;
                boderBg.Visibility = value ? Visibility.Collapsed : Visibility.Visible;
                boderBg1.Visibility =value? Visibility.Visible : Visibility.Collapsed;
            }
        }

        private Guid gID;
        /// <summary>
        /// 用于存储控件id
        /// </summary>
        public Guid GID
        {
            get { return gID; }
            set { gID = value; }
        }

        private NGroupInfo ngInfo;
        /// <summary>
        /// 数据信息
        /// </summary>
        public NGroupInfo NGInfo
        {
            get { return ngInfo; }
            set { ngInfo = value; }
        }
        public int ControlIndex
        {
            get { return (int)GetValue(ControlIndexProperty); }
            set { SetValue(ControlIndexProperty, value); }
        }
        /// <summary>
        /// 设计dependency属性
        /// </summary>
        public int DesignIndex
        {
            get { return (int)GetValue(DesignIndexProperty); }
            set { SetValue(DesignIndexProperty, value); }
        }
        /// <summary>
        /// 属性改变事件
        /// </summary>
        private static void mPropertyPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            var n = obj as NGControlItem;
            // Both dependency properties register this same callback, so the property name decides
            // which view refresh runs.
            switch (e.Property.Name)
            {
                case "ControlIndex":
                    n.setControlType();
                    break;
                case "DesignIndex":
                    n.setDesignView();
                    break;
            
            }
        }
        public NGControlItem()
        {
            InitializeComponent();
           // Any bindings declared on moveItem resolve against this control rather than an
           // inherited DataContext.
           moveItem.DataContext = this;
        
        }
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Without NGInfo no binding is created, so ControlIndex keeps whatever value was set
            // on it directly.
            if (NGInfo == null)
                return;
            setBinding();
            tb_name.Text = NGInfo.Name;
        }

        private void bt_control_Click(object sender, RoutedEventArgs e)
        {
            if (NGInfo == null)
                return;
           
            switch (ControlIndex)
            {
                case 1:
                    // Clicking toggles the designation. For example, with Index 3 and DesignIndex
                    // 3 the value becomes -1, and with DesignIndex 5 it becomes 3. The property
                    // callback then updates the blue border, and a two-way binding pushes the
                    // value back to the source.
                    if (this.DesignIndex == NGInfo.Index)
                    {
                        DesignIndex = -1;
                    }
                    else
                    {
                        DesignIndex = NGInfo.Index;
                      
                    }                   
                    break;
                case 3:
                    // The red border mirrors the new mute state.
                    NGInfo.Mute = !NGInfo.Mute;
                    boderRed.Visibility = NGInfo.Mute ? Visibility.Visible : Visibility.Collapsed;
                    break;
                case 2:
                case 4:
                case 5:
                    showControlView();
                    break;
                case 6:
                    // The red border and the button caption both follow the new polarity.
                    NGInfo.Polarity = !NGInfo.Polarity;
                    boderRed.Visibility = NGInfo.Polarity ? Visibility.Visible : Visibility.Collapsed;
                    bt_control.Content = NGInfo.Polarity?"Reversed":"Normal";
                    break;
                case 7:
                    // The EQ view is only created when the control sits inside an NGroupWindow;
                    // anywhere else the click does nothing.
                    Window w = Window.GetWindow(this);
                    if (w is NGroupWindow)
                    {
                        NGroupWindow ngw=(NGroupWindow)w;
                        上位机控制程序1.Page.DAP_EQTongDao e1 = new 上位机控制程序1.Page.DAP_EQTongDao();
                        e1.setNGroupData(NGInfo);
                        ngw.setFloatEQView(e1);
                    }
                    break;
                
            }
         
           
           
        }
        /// <summary>
        /// 设置控件类型
        /// </summary>
        void setControlType()
        {
            // All overlays are reset first so that switching type leaves no stale border. A
            // ControlIndex outside 0–7 therefore shows the button with its previous caption.
            this.moveItem.Visibility=Visibility.Collapsed;
            this.boderRed.Visibility = Visibility.Collapsed;
            this.boderBlue.Visibility = Visibility.Collapsed;
            this.gridButton.Visibility = Visibility.Visible;
            switch (ControlIndex)
            {
                case 0: 
                    this.gridButton.Visibility = Visibility.Collapsed;
                    this.moveItem.Visibility = Visibility.Visible;
                    break;
                case 1://设计类
                       bt_control.Content = (string)this.FindResource("Assign");
                       // Entering assign mode may already match the current DesignIndex, so the
                       // blue border is recomputed here.
                       setDesignView();
                       break;
                case 2: 
                       bt_control.Content = (string)this.FindResource("rename");
                       break;//改名
                case 3://mute
                    bt_control.Content = (string)this.FindResource("mute");
                    if (NGInfo.Mute)
                        boderRed.Visibility = Visibility.Visible;
                    break;
                case 4://音量
                    bt_control.Content = string.Concat(NGInfo.Vol, " dB");
                    break;
                case 5://延迟
                    bt_control.Content = string.Concat(NGInfo.Delay, " ms");
                    break;
                case 6:
                    this.boderRed.Visibility = NGInfo.Polarity ? Visibility.Visible : Visibility.Collapsed;
                    bt_control.Content = NGInfo.Polarity ? "Reversed" : "Normal";
                    break;
                case 7://eq
                    bt_control.Content = "EQ";
                    break;
            
            
            }
        }
        /// <summary>
        /// 用于设计视图
        /// </summary>
        void setDesignView()
        {
            if (NGInfo == null)
                return;
            // The blue border appears only in assign mode and only on the item whose Index equals
            // DesignIndex.
            if (ControlIndex == 1&&NGInfo.Index==DesignIndex)
            {
                boderBlue.Visibility = Visibility.Visible;
            }
            else
            {
                boderBlue.Visibility = Visibility.Collapsed;
            }
        }
        void setBinding()
        {
            if (NGInfo == null)
                return;
            // The control follows NGInfo's ControlIndex from now on. Any later local assignment to
            // ControlIndex replaces this one-way binding.
            Binding binding1 = new Binding("ControlIndex");
            binding1.Source = NGInfo;
            binding1.Mode = BindingMode.OneWay;
            binding1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.SetBinding(ControlIndexProperty, binding1);

        }
        /// <summary>
        /// 显示控制值
        /// </summary>
        void showControlView()
        {
           Window w= Window.GetWindow(this);
           // The prompt only opens when hosted in an NGroupWindow; each callback below writes to
           // NGInfo, refreshes its label and then closes the floating view.
           if (w is NGroupWindow)
           {
               NGroupWindow nw = (NGroupWindow)w;               
               var v = new NGetValueView();
                   switch (ControlIndex)
                   {
                       case 2://改名
                           v.setData((string)this.FindResource("name"), NGInfo.Name, new Action<object>(num =>
                           {
                               NGInfo.Name = (string)num;
                               tb_name.Text = NGInfo.Name;
                               nw.closeFloatView();
                           }));
                           break;
                       case 4://增益
                           v.setData((string)this.FindResource("volume"), NGInfo.Vol, new Action<object>(num =>
                           {
                               float n = (float)num;
                               // Volume is clamped to the range -80 to 12, so an entry of 20
                               // stores 12 and an entry of -100 stores -80.
                               if (n > 12)
                                   n = 12;
                               else if (n < -80)
                                   n = -80;
                               NGInfo.Vol = n;
                               bt_control.Content = string.Concat(NGInfo.Vol, " dB");
                               nw.closeFloatView();
                           }));
                           break;
                       case 5://延迟
                           v.setData((string)this.FindResource("delay"), NGInfo.Delay,new Action<object>(num =>
                           {
                               float n = (float)num;
                               // Delay is clamped to the range 0 to 100, so -5 stores 0 and 250
                               // stores 100.
                               if (n > 100)
                                   n = 100;
                               else if (n < 0)
                                   n = 0;
                               NGInfo.Delay = n;
                               bt_control.Content = string.Concat(NGInfo.Delay, " ms");
                               nw.closeFloatView();
                           }));
                           break;
                   }
                   // setData runs before the view is handed over, so the prompt's title, initial
                   // value and callback are in place before it loads.
                   nw.setFloatView(v);
           }
        }
        /// <summary>
        /// 设置设计视图的 绑定
        /// </summary>
        /// <param name="ngd"></param>
        public void setDIndexBinding(NGroupData ngd)
        {
            // A two-way binding lets the toggle in bt_control_Click write DesignIndex back to ngd.
            // Every item bound to the same ngd then receives the new value and refreshes its
            // border.
            Binding binding1 = new Binding("DesignIndex");
            binding1.Source = ngd;
            binding1.Mode =System.Windows.Data.BindingMode.TwoWay;
            binding1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.SetBinding(DesignIndexProperty, binding1);
        }
        /// <summary>
        /// 获取位置
        /// </summary>
        public void getPoint()
        {
            if (NGInfo == null)
                return;
            // Position is stored only when the direct parent is an NGroupCanvas. Canvas.GetLeft
            // and GetTop return NaN if no position was ever set.
            var ngc = this.Parent as NGroupCanvas;
            if (ngc != null)
            {
                NGInfo.Local_X = Canvas.GetLeft(this);
                NGInfo.Local_Y = Canvas.GetTop(this);
            }
        }
    }
}
