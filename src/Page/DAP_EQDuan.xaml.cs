/*
 * Hosts the editing controls for one equalizer band: a filter-type combo box, frequency, gain and
 * Q number boxes, a bypass toggle, a draggable thumb and two cached drawing hosts. Dependency
 * properties let the parent switch the band into high/low-pass mode, set the bypass label and
 * store a thumb center. On the first Loaded event the combo box is filled with one of two type
 * lists, chosen by isHPLP at that moment. The number-box handlers change each box's step size as
 * its value moves, and the Q handler also clamps Q to a range that depends on the filter type.
 * Checking bypass disables every editing part until it is unchecked.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Threading;

using 上位机控制程序1.MyTool;
namespace 上位机控制程序1.Page
{
    /// <summary>
    /// DAP_EQDuan.xaml 的交互逻辑
    /// </summary>
    public partial class DAP_EQDuan : UserControl
    {
        #region 依赖属性

        public bool isHPLP
        {
            get { return (bool)GetValue(isHPLPProperty); }
            set { SetValue(isHPLPProperty, value); }
        }

        // Using a DependencyProperty as the backing store for isHPLP.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty isHPLPProperty =
            DependencyProperty.Register("isHPLP", typeof(bool), typeof(DAP_EQDuan), new PropertyMetadata(false, new PropertyChangedCallback(isHPLPPropertyChanged)));
        private static void isHPLPPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // Only a change to true has an effect; setting the property back to false leaves the
            // row height and the Q box as they were.
            if ((bool)e.NewValue == true)
            {
                DAP_EQDuan duan = obj as DAP_EQDuan;

                // Row 4 of the main grid is sized to its content and the Q box is hidden; Hidden,
                // unlike Collapsed, still reserves the box's size in layout.
                duan.Main_Grid.RowDefinitions[4].Height = GridLength.Auto;
                duan.Q.Visibility = Visibility.Hidden;
            }
        }

        public string bypass_Content
        {
            get { return (string)GetValue(bypass_ContentProperty); }
            set { SetValue(bypass_ContentProperty, value); }
        }

        // Using a DependencyProperty as the backing store for bypass_Content.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty bypass_ContentProperty =
            DependencyProperty.Register("bypass_Content", typeof(string), typeof(DAP_EQDuan), 
                new PropertyMetadata("",new PropertyChangedCallback(bypass_ContentChanged)));
        private static void bypass_ContentChanged(DependencyObject obj,DependencyPropertyChangedEventArgs e)
        {
            DAP_EQDuan duan = obj as DAP_EQDuan;
            // Copies the label straight onto the bypass toggle; since the default is an empty
            // string, the callback first runs when a different label is set.
            duan.bypass.Content = e.NewValue;
        }

        /// <summary>
        /// Neither thumb-center property has a change callback, so the values are only stored for
        /// bindings or other code to read. Their defaults are written as 0.0 because WPF rejects a
        /// default whose type differs from the registered double.
        /// </summary>
        public double thumbcenter_X
        {
            get { return (double)GetValue(thumbcenter_XProperty); }
            set { SetValue(thumbcenter_XProperty, value); }
        }

        // Using a DependencyProperty as the backing store for thumbcenter_X.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty thumbcenter_XProperty =
            DependencyProperty.Register("thumbcenter_X", typeof(double), typeof(DAP_EQDuan), new PropertyMetadata(0.0));



        public double thumbcenter_Y
        {
            get { return (double)GetValue(thumbcenter_YProperty); }
            set { SetValue(thumbcenter_YProperty, value); }
        }

        // Using a DependencyProperty as the backing store for thumbcenter_Y.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty thumbcenter_YProperty =
            DependencyProperty.Register("thumbcenter_Y", typeof(double), typeof(DAP_EQDuan), new PropertyMetadata(0.0));
        #endregion

        /// <summary>
        /// Guards FirstLoaded, because Loaded can fire again each time the control re-enters the
        /// visual tree and would otherwise append every filter type a second time.
        /// </summary>
        private bool _isFirstLoad = true;
        /// <summary>
        /// Both lists start empty and are filled once in FirstLoaded; only one of them ever becomes
        /// the combo box's item source.
        /// </summary>
        private ObservableCollection<HorL_Combobox> list_HorL = new ObservableCollection<HorL_Combobox>();
        private ObservableCollection<Duan_Combobox> list_Duan = new ObservableCollection<Duan_Combobox>();

        public Brush Line_Color = System.Windows.Media.Brushes.Blue;
        public Brush XiangWei_Color = System.Windows.Media.Brushes.Red;

        /// <summary>
        /// Hit testing is off so mouse input passes through the drawing to the elements beneath,
        /// and BitmapCache keeps the rendered result as a bitmap instead of re-rendering it on each
        /// frame.
        /// </summary>
        public VisualHost visualHost = new VisualHost()
        {
            CacheMode = new BitmapCache(),
            IsHitTestVisible = false
        };

        public VisualHost visualHost_XiangWei = new VisualHost()
        {
            CacheMode = new BitmapCache(),
            IsHitTestVisible = false
        };

        public Thumb thumb=new Thumb()
        {
            Width=30,
            Height=30,
            FontSize=18,
            FontFamily=new FontFamily("Arial"),
            CacheMode=new BitmapCache(),
        };
        public DAP_EQDuan()
        {
            InitializeComponent();
            // Makes bindings in the XAML resolve against this control's own dependency properties.
            DataContext = this;

            // Shrinks the inner button and down parts of the frequency, gain and Q boxes to 8 so
            // they fit the band's layout.
            double toallFontSize = 8.0;

            Fre.but.FontSize = toallFontSize;
            Fre.down.FontSize = toallFontSize;

            Boost.but.FontSize = toallFontSize;
            Boost.down.FontSize = toallFontSize;

            Q.but.FontSize = toallFontSize;
            Q.down.FontSize = toallFontSize;
        }

        private void Binding()
        {
        }

        private void FirstLoaded()
        {
            if (_isFirstLoad)
            {
                Binding();
                #region 添加滤波器类型

                list_HorL.Add(new HorL_Combobox() { fullname = "12dB_Butterworth", shorthand="BW-12" });
                list_HorL.Add(new HorL_Combobox() { fullname = "12dB_Bessel", shorthand = "BE-12" });
                list_HorL.Add(new HorL_Combobox() { fullname = "12dB_Linkwitz-Riley", shorthand = "LR-12" });
                list_HorL.Add(new HorL_Combobox() { fullname = "18dB_Butterworth", shorthand = "BW-18" });

                list_HorL.Add(new HorL_Combobox() { fullname = "24dB_Butterworth", shorthand = "BW-24" });
                list_HorL.Add(new HorL_Combobox() { fullname = "24dB_Bessel", shorthand = "BE-24" });
                list_HorL.Add(new HorL_Combobox() { fullname = "24dB_Linkwitz-Riley", shorthand = "LR-24" });

                list_HorL.Add(new HorL_Combobox() { fullname = "36dB_Butterworth", shorthand = "BW-36" });

                list_HorL.Add(new HorL_Combobox() { fullname = "48dB_Butterworth", shorthand = "BW-48" });
                list_HorL.Add(new HorL_Combobox() { fullname = "48dB_Bessel", shorthand = "BE-48" });
                list_HorL.Add(new HorL_Combobox() { fullname = "48dB_Linkwitz-Riley", shorthand = "LR-48" });


                // Order matters here: Q_NumberChanged treats combo index 1 as Low Shelf and index
                // 2 as High Shelf, so inserting an entry before them changes which types get the
                // narrow Q range.
                list_Duan.Add(new Duan_Combobox() { fullname = "Peaking", shorthand = "Peak" });
                list_Duan.Add(new Duan_Combobox() { fullname = "Low_Shelf", shorthand = "LS" });
                list_Duan.Add(new Duan_Combobox() { fullname = "High_Shelf", shorthand = "HS" });
                list_Duan.Add(new Duan_Combobox() { fullname = "All_Pass-1st", shorthand = "AP-1" });
                list_Duan.Add(new Duan_Combobox() { fullname = "All_Pass-2nd", shorthand = "AP-2" });

                list_Duan.Add(new Duan_Combobox() { fullname = "General_Low", shorthand = "GL" });
                list_Duan.Add(new Duan_Combobox() { fullname = "General_High", shorthand = "GH" });

                list_Duan.Add(new Duan_Combobox() { fullname = "Butterworth_Low", shorthand = "BW-L" });
                list_Duan.Add(new Duan_Combobox() { fullname = "Butterworth_High", shorthand = "BW-H" });

                list_Duan.Add(new Duan_Combobox() { fullname = "Bessel_Low", shorthand = "BE-L" });
                list_Duan.Add(new Duan_Combobox() { fullname = "Bessel_High", shorthand = "BE-H" });
                #endregion

                // The list shows fullname while SelectedValue returns shorthand, so picking
                // "12dB_Butterworth" gives "BW-12".
                EQ_Type.DisplayMemberPath = "fullname";
                
                EQ_Type.SelectedValuePath = "shorthand";

                // isHPLP is read only here, on first load; changing it later does not swap the
                // list.
                if (isHPLP==true)
                {
                    EQ_Type.ItemsSource = list_HorL;
                }
                else
                {
                    EQ_Type.ItemsSource = list_Duan;
                }

            }
            // Cleared outside the if, so every later Loaded event skips the whole block.
            _isFirstLoad = false;

        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            FirstLoaded();
        }

        private void Fre_NumberChanged(object sender, RoutedEventArgs e)
        {
            NumericBox n = sender as NumericBox;
            double fre = n.number;

            // The step grows with the frequency: 50 gives a step of 1, 250 gives 10, and 1000 or
            // more gives 100. Exactly 100 already falls in the second band.
            if (fre < 100)
            {
                n.change = 0.1 * 10;
            }
            else if (fre < 1000)
            {
                n.change = 1 * 10;
            }
            else
            {
                n.change = 10 * 10;
            }


        }

        private void Boost_NumberChanged(object sender, RoutedEventArgs e)
        {
            NumericBox n = sender as NumericBox;
            double db = n.number;
            // Both branches set 0.1, so the gain step is the same at every value.
            if (db < 15)
            {
                n.change = 0.1;
            }
            else { n.change = 0.1; }

        }

        private void Q_NumberChanged(object sender, RoutedEventArgs e)
        {
            NumericBox n = sender as NumericBox;
            double q = n.number;
            // The step follows the current Q: 0.5 steps by 0.01, 2 by 0.1, 4 by 0.2, 7 by 0.3, and
            // 10 or more by 1. The step is chosen from the unclamped value, before the range check
            // below.
            if (q < 1)
            {
                n.change = 0.01;
            }
            else if (q >= 1 && q < 3)
            {
                n.change = 0.1;
            }
            else if (q >= 3 && q < 5)
            {
                n.change = 0.2;
            }
            else if (q >= 5 && q < 10)
            {
                n.change = 0.3;
            }
            else
            {
                n.change = 1;
            }
#region  限制1-20
// The Q limits depend on the filter type. A QType of 1 is checked first and wins over the shelf
// check, giving 0.1 to 5.19. Next come Low and High Shelf at 0.25 to 1.25, then 0.17 to 14.42 for
// Fentetro builds, and otherwise 0.01 to 20. For example, a Q of 3 on a Low Shelf becomes 1.25.
if (QuanJu.Basic1.QType == 1)
            {
                q = q >= 5.19 ? 5.19 : q;
                q = q <= 0.1 ? 0.1 : q;
            }
            else if (EQ_Type.SelectedIndex == /*LS*/1 || EQ_Type.SelectedIndex == /*HS*/2)
            {
                q = q >= 1.25 ? 1.25 : q;
                q = q <= 0.25 ? 0.25 : q;
            }
            else if (Uesr.IsFentetro_Software())
            {
                q = q >= 14.42 ? 14.42 : q;
                q = q <= 0.17 ? 0.17: q;
            }
            else
            {
                q = q >= 20 ? 20 : q;
                q = q <= 0.01 ? 0.01 : q;
            }
            // The box is written back only when clamping moved the value, so an in-range Q is left
            // untouched.
            if (n.number != q)
            {
                n.number = q;
            }
            #endregion        

        }

        private void bypass_Checked(object sender, RoutedEventArgs e)
        {
            // Bypass locks every editing part, including the thumb and both drawing hosts.
            EQ_Type.IsEnabled = false;
            Fre.IsEnabled = false;
            Boost.IsEnabled = false;
            Q.IsEnabled = false;
            thumb.IsEnabled = false;
            visualHost.IsEnabled = false;
            visualHost_XiangWei.IsEnabled = false;
        }

        private void bypass_Unchecked(object sender, RoutedEventArgs e)
        {
            
            // Must re-enable exactly the set that bypass_Checked disabled, or a part stays locked
            // after bypass is turned off.
            EQ_Type.IsEnabled = true;
            Fre.IsEnabled = true;
            Boost.IsEnabled = true;
            Q.IsEnabled = true;
            thumb.IsEnabled = true;
            visualHost.IsEnabled = true;
            visualHost_XiangWei.IsEnabled = true;
        }

    }
}
