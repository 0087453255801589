/*
 * Edits one channel's ten-band filter curve. Each band has a draggable thumb on thumbCanvas plus
 * Fre, Boost and Q number boxes, and eqmath converts between frequency or gain and canvas
 * coordinates and redraws both the combined curve and a single band's curve. Dragging a thumb
 * writes Fre and Boost back to its band, and editing those boxes moves the thumb; the
 * ISonthumbEvent flag stops the two paths from triggering each other. FirstLoaded builds the grid
 * and the bands once, when the canvas loads, and any NGroupData set through setNGroupData is then
 * applied. Unloading writes the current bands back into NGroupData, exchanged as
 * Struct_test.input_filter_data, where a bypassed band's type is stored as a negative number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using 上位机控制程序1.GroupFolder;
using 上位机控制程序1.MyTool;

namespace 上位机控制程序1.Page
{
    /// <summary>
    /// DAP_EQTongDao.xaml 的交互逻辑
    /// </summary>
    public partial class DAP_EQTongDao : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Thumb_DragDelta drops any drag event that arrives less than this many milliseconds after
        /// the last one it handled, so a drag redraws the curve at most about 25 times a second
        /// (1000 / 40).
        /// </summary>
        private const int MinDragIntervalMs = 40;
        /// <summary>
        /// Number of bands. Index 0 is the HP band and the last index is the LP band; FirstLoaded
        /// creates the bands in between. GetInputDataStruct allocates exactly 10 entries and
        /// Thumb_DragDelta tests the tags "0" and "9", so both depend on this value.
        /// </summary>
        int duannum = 10;
        /// <summary>
        /// Index of the band last released with the mouse, starting at 0. Its single-band curve is
        /// the one redrawn by the bypass handlers and on resize.
        /// </summary>
        public int this_duan;
        EQ_Math2 eqmath;
        /// <summary>
        /// True while thumb handlers write Fre and Boost. While it is set, the NumberChanged
        /// handlers return early, so they neither move the thumb back nor redraw a second time.
        /// </summary>
        bool ISonthumbEvent = false;
        double Fre = 0;
        double Boost = 0;
        public NGroupInfo NGroupData = null;
        public DAP_EQTongDao()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Makes FirstLoaded do its setup only once, even if the canvas loads again.
        /// </summary>
        bool _isFirstLoad = true;
        /// <summary>
        /// Bands in index order. Each band's thumb Tag and EQ_Type Tag hold this index as a string,
        /// and that is how the handlers find their band.
        /// </summary>
        List<DAP_EQDuan> duans = new List<DAP_EQDuan>();
        private DateTime _lastDragTime = DateTime.MinValue;
        void FirstLoaded()
        {
            if (_isFirstLoad)
            {
                eqmath = new EQ_Math2(thumbCanvas);

                // Nine horizontal grid lines, one every eighth of the height from the top edge to
                // the bottom edge; for a height of 400 they sit at y = 0, 50, ..., 400.
                for (int i = 0; i < 9; i++)
                {
                    Line line = new Line();
                    line.Stroke = System.Windows.Media.Brushes.Gray;
                    line.X1 = 0;
                    line.Y1 = drawingCanvas.ActualHeight / 8 * i;
                    line.X2 = drawingCanvas.ActualWidth;
                    line.Y2 = drawingCanvas.ActualHeight / 8 * i;
                    drawingCanvas.Children.Add(line);
                }
                // Vertical grid lines at 20 to 90 Hz, 100 to 900 Hz, 1 to 9 kHz, 10 kHz and 20
                // kHz, each placed with eqmath.HzForX.
                double[] readfre = new double[28] { 20d, 30d, 40d, 50d, 60d, 70d, 80d, 90d, 100d, 200d, 300d, 400d, 500d, 600d, 700d, 800d, 900d, 1000d, 2000d, 3000d, 4000d, 5000d, 6000d, 7000d, 8000d, 9000d, 10000d, 20000d };
                for (int i = 0; i < 28; i++)
                {
                    Line line = new Line();
                    line.Stroke = System.Windows.Media.Brushes.Gray;
                    line.X1 = eqmath.HzForX(readfre[i]);
                    line.Y1 = 0;
                    line.X2 = eqmath.HzForX(readfre[i]);
                    line.Y2 = drawingCanvas.ActualHeight;
                    drawingCanvas.Children.Add(line);
                }
                for (int i = 0; i < duannum; i++)
                {
                    // The first and last bands are the HP and LP controls already declared in
                    // XAML; only the bands between them are created here and added to UniformGrid.
                    if (i == 0)
                    {
                        duans.Add(HP);
                        duans[i].thumb.Style = (System.Windows.Style)this.FindResource("Thumb_IIR_Style_HP");
                    }
                    else if (i == duannum - 1)
                    {
                        duans.Add(LP);
                        duans[i].thumb.Style = (System.Windows.Style)this.FindResource("Thumb_IIR_Style_LP");
                    }
                    else
                    {
                        DAP_EQDuan duan = new DAP_EQDuan();
                        duan.bypass_Content = "EQ" + i.ToString();
                        UniformGrid.Children.Add(duan);
                        duans.Add(duan);
                        duans[i].thumb.Style = (System.Windows.Style)this.FindResource("Thumb_IIR_Style");
                    }
                    {
                        // Every band's bypass follows the channel bypass toggle one way, so
                        // toggling tongdaoBypass checks or clears all bands at once.
                        var bindingBinding = new System.Windows.Data.Binding("IsChecked") { Source = tongdaoBypass };
                        bindingBinding.Mode = System.Windows.Data.BindingMode.OneWay;
                        bindingBinding.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
                        System.Windows.Data.BindingOperations.SetBinding(duans[i].bypass, System.Windows.Controls.Primitives.ToggleButton.IsCheckedProperty, bindingBinding);
                        duans[i].thumb.Tag = i.ToString();
                        duans[i].EQ_Type.SelectedIndex = 0;
                        thumbCanvas.Children.Add(duans[i].thumb);
                        Canvas.SetTop(duans[i].thumb, thumbCanvas.ActualHeight / 2 - duans[i].thumb.Height / 2);
                        // Thumbs start spread evenly across the width, with centres at i * width /
                        // (duannum - 1); for a width of 900 the centres sit at 0, 100, ..., 900,
                        // and the band's starting Fre is converted back from that x.
                        Canvas.SetLeft(duans[i].thumb, i * thumbCanvas.ActualWidth / (duannum - 1) - duans[i].thumb.Width / 2);
                        duans[i].thumb.PreviewMouseWheel += Thumb_PreviewMouseWheel;
                        duans[i].thumb.DragDelta += Thumb_DragDelta;
                        duans[i].thumb.PreviewMouseLeftButtonUp += Thumb_PreviewMouseLeftButtonUp;
                        duans[i].EQ_Type.SelectionChanged += My_EQ_SelectionChanged;
                        duans[i].Fre.NumberChanged += Fre_NumberChanged;
                        duans[i].Boost.NumberChanged += Boost_NumberChanged;
                        duans[i].Q.NumberChanged += Q_NumberChanged;
                        duans[i].bypass.Unchecked += this.bypass_Unchecked;
                        duans[i].bypass.Checked += this.bypass_Checked;
                        duans[i].EQ_Type.Tag = i.ToString();
                        duans[i].Q.number = 1.41;
                        duans[i].Fre.number = eqmath.XForHZ(i * thumbCanvas.ActualWidth / (duannum - 1));
                        duans[i].Boost.number = 0;
                        if (i == 0)
                        {
                            // HP and LP start bypassed. SetCurrentValue keeps the one-way binding
                            // to tongdaoBypass in place, whereas assigning IsChecked directly
                            // would remove it.
                            duans[i].bypass.SetCurrentValue(ToggleButton.IsCheckedProperty, true);
                        }
                        else if (i == duannum - 1)
                        {
                            duans[i].bypass.SetCurrentValue(ToggleButton.IsCheckedProperty, true);
                        }
                    }
                }

                InitBinding();
                _isFirstLoad = false;
            }
        }
        /// <summary>
        /// 消除
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void bypass_Unchecked(object sender, RoutedEventArgs e)
        {
            CheckBox bypass = (CheckBox)sender;
            DependencyObject obj = VisualTreeHelper.GetParent((DependencyObject)bypass);
            Convert.ToInt32(eqmath.GetChildObject<ComboBox>(obj, "EQ_Type").Tag);
            // Any band's bypass change redraws the combined curve and then the single curve of the
            // last selected band.
            eqmath.setPloyLine_ALL(duans);
            eqmath.setPloyLine_one(duans[this_duan]);
        }
        private void bypass_Checked(object sender, RoutedEventArgs e)
        {
            CheckBox bypass = (CheckBox)sender;
            DependencyObject obj = VisualTreeHelper.GetParent((DependencyObject)bypass);
            Convert.ToInt32(eqmath.GetChildObject<ComboBox>(obj, "EQ_Type").Tag);
            eqmath.setPloyLine_ALL(duans);
            eqmath.setPloyLine_one(duans[this_duan]);
        }
        public void InitBinding()
        {
            // Shows or hides eqmath.visualHost_XiangWei with the XiangWei checkbox. Because the
            // binding is two-way, a Visibility change on the host also updates the checkbox
            // through the converter.
            var bindingBinding = new System.Windows.Data.Binding("IsChecked") { Source = XiangWei };
            bindingBinding.Converter = new fromat_VisibilityTobool_TwoWay();
            bindingBinding.Mode = System.Windows.Data.BindingMode.TwoWay;
            bindingBinding.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            eqmath.visualHost_XiangWei.SetBinding(UIElement.VisibilityProperty, bindingBinding);
        }
        private void Q_NumberChanged(object sender, RoutedEventArgs e)
        {
            if (ISonthumbEvent)
            {
                return;
            }
            NumericBox numericBox = (NumericBox)sender;
            DependencyObject obj = VisualTreeHelper.GetParent((DependencyObject)numericBox);
            Convert.ToInt32(eqmath.GetChildObject<ComboBox>(obj, "EQ_Type").Tag);
            // Q has no thumb position, so only the curve is redrawn.
            eqmath.setPloyLine_ALL(duans);

        }
        private void Boost_NumberChanged(object sender, RoutedEventArgs e)
        {
            if (ISonthumbEvent)
            {
                return;
            }
            NumericBox numericBox = (NumericBox)sender;
            DependencyObject obj = VisualTreeHelper.GetParent((DependencyObject)numericBox);
            int dex = Convert.ToInt32(eqmath.GetChildObject<ComboBox>(obj, "EQ_Type").Tag); // 获得选择项所在行数
            // Gain is placed relative to the vertical middle: top = dBForY(boost) + H/2 -
            // thumbHeight/2, the inverse of how a drag reads Boost back. For example, with H =
            // 400, a 20-high thumb and an offset of 0, the top is at 190.
            Canvas.SetTop(duans[dex].thumb, eqmath.dBForY(duans[dex].Boost.number) + thumbCanvas.ActualHeight / 2 - duans[dex].thumb.Height / 2);
            eqmath.setPloyLine_ALL(duans);
        }
        private void Fre_NumberChanged(object sender, RoutedEventArgs e)
        {
            if (ISonthumbEvent)
            {
                return;
            }
            NumericBox numericBox = (NumericBox)sender;
            DependencyObject obj = VisualTreeHelper.GetParent((DependencyObject)numericBox);
            int dex = Convert.ToInt32(eqmath.GetChildObject<ComboBox>(obj, "EQ_Type").Tag); // 获得选择项所在行数
            // The thumb is centred on the x that HzForX gives for the frequency, matching the
            // +width/2 used when a drag reads the frequency back.
            Canvas.SetLeft(duans[dex].thumb, eqmath.HzForX(duans[dex].Fre.number) - duans[dex].thumb.Width / 2);
            eqmath.setPloyLine_ALL(duans);
        }
        private void Thumb_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ISonthumbEvent = true;
            Thumb thumb = (Thumb)sender;
            Convert.ToInt32(thumb.Tag.ToString());


            ISonthumbEvent = false;

        }
        private void Thumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            // A drag event within MinDragIntervalMs of the previous handled one is ignored, and
            // the thumb stays where it is until a later event.
            var now = DateTime.Now;
            if ((now - _lastDragTime).TotalMilliseconds < MinDragIntervalMs)
            {
                return;
            }
            _lastDragTime = now;

            ISonthumbEvent = true;
            Thumb thumb = (Thumb)sender;
            int dex = Convert.ToInt32(thumb.Tag.ToString());

            Double tatop = Canvas.GetTop(thumb) + e.VerticalChange;
            Double taleft = Canvas.GetLeft(thumb) + e.HorizontalChange;
            // 将拖动的Thumb设置到最上面
            if (this.thumbCanvas != null)
            {
                // Raises the dragged thumb above every other child of the canvas, so it stays on
                // top where thumbs overlap.
                var otherThumbs = this.thumbCanvas.Children.OfType<UIElement>().Where(x => x != sender);
                if (otherThumbs.Count() > 0)
                {
                    int maxZIndex = otherThumbs.Select(x => Panel.GetZIndex(x)).Max();

                    Panel.SetZIndex(thumb, maxZIndex + 1);
                }
            }
            // Clamps the position so the thumb's centre stays inside the canvas; with a 400-high
            // canvas and a 20-high thumb, top is kept between -10 and 390.
            if (tatop <= -thumb.ActualHeight / 2)
            {
                tatop = -thumb.ActualHeight / 2;
            }
            if (tatop >= thumbCanvas.ActualHeight - thumb.ActualHeight / 2)
            {
                tatop = thumbCanvas.ActualHeight - thumb.ActualHeight / 2;
            }
            if (taleft <= -thumb.ActualWidth / 2)
            {
                taleft = -thumb.ActualWidth / 2;
            }
            if (taleft >= thumbCanvas.ActualWidth - thumb.ActualWidth / 2)
            {
                taleft = thumbCanvas.ActualWidth - thumb.ActualWidth / 2;
            }
            // With ten bands, tags "0" and "9" are the HP and LP bands. Their thumbs, and those of
            // bands whose EQ_Type index is 3 or more, move only sideways.
            if (thumb.Tag.ToString() == "0" || thumb.Tag.ToString() == "9")
            {
                Canvas.SetTop(thumb, thumbCanvas.ActualHeight / 2 - thumb.ActualHeight / 2);
            }
            else
            {
                if (duans[dex].EQ_Type.SelectedIndex < 3 && duans[dex].EQ_Type.SelectedIndex >= 0)
                {
                    Canvas.SetTop(thumb, tatop);
                }
                else
                {
                    Canvas.SetTop(thumb, thumbCanvas.ActualHeight / 2 - thumb.ActualHeight / 2);
                }

            }
            Canvas.SetLeft(thumb, taleft);


            //此处执行 eq曲线的重绘;
            eqmath.setPloyLine_ALL(duans);
            eqmath.setPloyLine_one(duans[dex]);

            // Reads the frequency from the centre x and the gain from the centre's offset from the
            // canvas middle, the inverse of the placement done in the NumberChanged handlers.
            Fre = eqmath.XForHZ(taleft + (thumb.ActualWidth / 2));
            Boost = eqmath.YFordb(tatop + thumb.ActualHeight / 2 - thumbCanvas.ActualHeight / 2);
            // The handler already runs on the UI thread, so Invoke performs the writes at once
            // while ISonthumbEvent is still true, and the NumberChanged handlers leave the thumb
            // alone.
            App.Current.Dispatcher.Invoke((Action)(() =>
            {
                duans[dex].Fre.number = Fre;
                duans[dex].Boost.number = Boost;
            }));
            ISonthumbEvent = false;
        }

        private void Thumb_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            ISonthumbEvent = true;
            Thumb thumb = sender as Thumb;
            int dex = Convert.ToInt32(thumb.Tag.ToString()); // 获得选择项所在行数
            //此处执行 eq曲线的重绘;
            eqmath.setPloyLine_ALL(duans);

            // On release, the values come from where the thumb actually sits, so the final
            // position is recorded even when the last drag events were throttled; the band then
            // becomes the selected one.
            Double tatop = Canvas.GetTop(thumb);
            Double taleft = Canvas.GetLeft(thumb);
            duans[dex].Fre.number = eqmath.XForHZ(taleft + (thumb.ActualWidth / 2));
            duans[dex].Boost.number = eqmath.YFordb(tatop + thumb.ActualHeight / 2 - thumbCanvas.ActualHeight / 2);
            this_duan = dex;
            ISonthumbEvent = false;
        }

        private void canvas_Loaded(object sender, RoutedEventArgs e)
        {

            // Setup has to run before stored data is applied, because SetInputDataStruct writes
            // into duans.
            FirstLoaded();
            if (this.NGroupData == null || this.duans.Count == 0)
            {
                return;
            }
            // Stored settings are applied only if setNGroupData was called before the canvas
            // loaded.
            SetInputDataStruct(NGroupData.getEQStruData());
        }

        private void My_EQ_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

            ComboBox comboBox = (ComboBox)sender;
            var dex = Convert.ToInt32(comboBox.Tag.ToString()); // 获得选择项所在行数
            //此处执行 eq曲线的重绘;
            eqmath.setPloyLine_ALL(duans);
            eqmath.setPloyLine_one(duans[dex]);
        }

        private void tongdaofuwei_click(object sender, RoutedEventArgs e)
        {
            // A refused confirmation leaves every band unchanged.
            if (!MainWindow.Show_isokWindow((string)this.FindResource("tip_to_reset")))
            {
                return;
            }
            if (this.NGroupData == null)
            {
                return;
            }
            SetInputDataStruct(NGroupData.resetEQData());
        }

        private void tongdaoBypass_Click(object sender, RoutedEventArgs e)
        {

            if (this.NGroupData == null)
            {
                return;
            }
            // EQEnable is the opposite of the channel bypass: a checked bypass disables the
            // group's EQ.
            this.NGroupData.EQEnable = (!this.tongdaoBypass.IsChecked).Value;
        }
        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            // Every band's bypass toggle is locked while the checkbox raising these events is
            // checked, and unlocked again when it is cleared.
            for (int i = 0; i < duannum; i++)
            {
                duans[i].bypass.IsEnabled = false;
            }
        }

        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            for (int i = 0; i < duannum; i++)
            {
                duans[i].bypass.IsEnabled = true;
            }
        }

        private void ScrollViewer_Loaded(object sender, RoutedEventArgs e)
        {
        }
        /// <summary>
        /// 设定整个类的值
        /// Struct_test.input_filter_data 传入的类
        /// </summary>
        /// <param name="inputstruct"></param>
        public void SetInputDataStruct(Struct_test.input_filter_data inputstruct)
        {


            // Setting IsChecked pushes the channel bypass to every band through their bindings,
            // and each band's own bypass is then overridden from the sign of its type. Assigning
            // IsChecked in code raises no Click, so NGroupData.EQEnable is not changed here.
            tongdaoBypass.IsChecked = (inputstruct.f_CH_bypass.bypass_datas == 1);
            // inputstruct.input must hold at least duannum entries.
            for (int i = 0; i < duannum; i++)
            {
                duans[i].Boost.number = inputstruct.input[i].f_boost.boost_datas;
                duans[i].Fre.number = inputstruct.input[i].f_freq.freq_datas;
                // A negative stored type means bypassed, with the type index written as -(index + 1)
                // by GetInputDataStruct. The type is set before Q, whose limit depends on it.
                duans[i].EQ_Type.SelectedIndex = inputstruct.input[i].f_Type.type_datas < 0 ? -inputstruct.input[i].f_Type.type_datas - 1 : inputstruct.input[i].f_Type.type_datas;
                duans[i].Q.number = inputstruct.input[i].f_Q.Q_datas;
                duans[i].bypass.SetCurrentValue(ToggleButton.IsCheckedProperty, inputstruct.input[i].f_Type.type_datas < 0 ? true : false);

            }
            eqmath.setPloyLine_one(duans[0]);
        }
        /// <summary>
        /// 获得一个完整的货通道结构体
        /// </summary>
        /// <returns></returns>
        public Struct_test.input_filter_data GetInputDataStruct()
        {
            Struct_test.input_filter_data input_Filter_Data = new Struct_test.input_filter_data();
            // The channel bypass byte is 1 when tongdaoBypass is checked and 0 otherwise, the same
            // encoding SetInputDataStruct decodes.
            input_Filter_Data.f_CH_bypass.bypass_datas = (byte)(this.tongdaoBypass.IsChecked == true ? 1 : 0);
            input_Filter_Data.input = new Struct_test.filter_data[10];
            for (int i = 0; i < duannum; i++)
            {
                input_Filter_Data.input[i].f_boost.boost_datas = (float)duans[i].Boost.number;
                input_Filter_Data.input[i].f_freq.freq_datas = (float)duans[i].Fre.number;
                input_Filter_Data.input[i].f_Q.Q_datas = (float)duans[i].Q.number;
                // A band with EQ_Type index 2 is stored as 2, or as -3 when bypassed. Because the
                // test is != false, an indeterminate (null) bypass also counts as bypassed.
                input_Filter_Data.input[i].f_Type.type_datas = (duans[i].bypass.IsChecked != false ? (sbyte)(duans[i].EQ_Type.SelectedIndex * -1 - 1) : (sbyte)(duans[i].EQ_Type.SelectedIndex));
            }
            return input_Filter_Data;
        }

        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Nothing is rebuilt until the control has loaded.
            if (!this.IsLoaded)
            {
                return;
            }
            eqmath.canvas = thumbCanvas;
            drawingCanvas.IsEnabled = true;
            // Grid lines depend on the canvas size, so they are rebuilt from scratch with the same
            // layout as in FirstLoaded.
            drawingCanvas.Children.Clear();
            for (int i = 0; i < 9; i++)
            {
                Line line = new Line();
                line.Stroke = System.Windows.Media.Brushes.Gray;
                line.X1 = 0;
                line.Y1 = drawingCanvas.ActualHeight / 8 * i;
                line.X2 = drawingCanvas.ActualWidth;
                line.Y2 = drawingCanvas.ActualHeight / 8 * i;
                drawingCanvas.Children.Add(line);
            }
            double[] readfre = new double[28] { 20d, 30d, 40d, 50d, 60d, 70d, 80d, 90d, 100d, 200d, 300d, 400d, 500d, 600d, 700d, 800d, 900d, 1000d, 2000d, 3000d, 4000d, 5000d, 6000d, 7000d, 8000d, 9000d, 10000d, 20000d };
            for (int i = 0; i < 28; i++)
            {
                Line line = new Line();
                line.Stroke = System.Windows.Media.Brushes.Gray;
                line.X1 = eqmath.HzForX(readfre[i]);
                line.Y1 = 0;
                line.X2 = eqmath.HzForX(readfre[i]);
                line.Y2 = drawingCanvas.ActualHeight;
                drawingCanvas.Children.Add(line);
            }
            drawingCanvas.IsEnabled = false;
            // A resize places every thumb at the position given by the frequency and gain its
            // band currently holds.
            for (int i = 0; i < duannum; i++)
            {
                Canvas.SetTop(duans[i].thumb, eqmath.dBForY(duans[i].Boost.number) + thumbCanvas.ActualHeight / 2 - duans[i].thumb.Height / 2);
                Canvas.SetLeft(duans[i].thumb, eqmath.HzForX(duans[i].Fre.number) - duans[i].thumb.Width / 2);
            }
            eqmath.setPloyLine_ALL(duans);
            eqmath.setPloyLine_one(duans[this_duan]);
        }

        private void Sync_click(object sender, RoutedEventArgs e)
        {
            if (!MainWindow.Show_isokWindow((string)this.FindResource("tip_to_sendGroupEQ")))
            {
                return;
            }
            if (this.NGroupData == null)
            {
                return;
            }
            // After confirmation, the channel's current band settings are sent through NGroupData.
            this.NGroupData.sendEQData(GetInputDataStruct());
        }

        public void setNGroupData(NGroupInfo ngdata)
        {
            // Must be set before the control loads for stored settings to be shown; unloading uses
            // it to store them back.
            NGroupData = ngdata;
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            if (this.NGroupData == null)
            {
                return;
            }
            // Stores the edited bands back, so the next load of this control restores them.
            NGroupData.setEQStruData(GetInputDataStruct());
        }
    }
}
