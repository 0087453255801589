/*
 * Displays and edits the FIR filter of one output channel: it draws the impulse response, the
 * magnitude and phase curves on log-frequency canvases, and the order and peak time, and it
 * imports, exports, uploads and removes coefficient sets. Selecting a channel through CH_Index
 * binds the bypass flag, fetches the coefficients into the per-channel FIRInfos cache (from the
 * device over UDP, or from DemoData in test mode), and then redraws. Canvas_SizeChanged must run
 * before any plot is meaningful, because width, height, the log-axis constants and FFT (one
 * frequency sample per pixel column) are all set there. Imports and removals write FIR_Datas and
 * then, once the device accepts them or in test mode, copy them into the cache.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Shapes;
using 上位机控制程序1.FileTools;
using 上位机控制程序1.Udp;

namespace 上位机控制程序1.Mypages
{
    /// <summary>
    /// FIRPage.xaml 的交互逻辑
    /// </summary>
    public partial class FIRPage : System.Windows.Controls.Page
    {
        #region 数据定义

        /// <summary>
        /// Sample rate in Hz. It converts tap indices to milliseconds (48 taps per ms) and
        /// frequencies to normalized frequency in the response calculation.
        /// </summary>
        private const int FS = 48000;
        /// <summary>
        /// The log10 values and the divisor are recomputed from minHz and maxHz on every size
        /// change, so HzToX and XToHZ follow the 10 Hz to 24 kHz axis from then on. height stays 0
        /// until the first size change.
        /// </summary>
        private double maxHz = 24000, minHz = 10, log10_minHz = 1, log10_maxHz = 2, loghz_divisor = 2, width = 800, height;
        /// <summary>
        /// maxLimitdB and minLimitdB set the vertical span of the magnitude plot (48 dB in total),
        /// which dBToY uses. The Hz limits give the margin positions.
        /// </summary>
        private double maxLimitHz = 20000, minLimitHz = 20, maxLimitdB = 24, minLimitdB = -24;
        /// <summary>
        /// Number of frequency points evaluated per redraw. Canvas_SizeChanged replaces it with the
        /// canvas width in pixels.
        /// </summary>
        private int FFT = 1024;

        /// <summary>
        /// Starts at -1, so no channel is selected until a caller sets it. setFIRData4CH indexes
        /// FIRInfos with it directly.
        /// </summary>
        public static readonly DependencyProperty CH_IndexProperty = DependencyProperty.Register("CH_Index", typeof(int), typeof(FIRPage), new PropertyMetadata(-1, MyPropertyChanged));
        public static readonly DependencyProperty FIR_NameProperty = DependencyProperty.Register("FIR_Name", typeof(string), typeof(FIRPage), new PropertyMetadata("", MyPropertyChanged));
        public static readonly DependencyProperty FIR_bypassProperty = DependencyProperty.Register("FIR_bypass", typeof(bool), typeof(FIRPage), new PropertyMetadata(false, MyPropertyChanged));
        public static readonly DependencyProperty FIR_DatasProperty = DependencyProperty.Register("FIR_Datas", typeof(float[]), typeof(FIRPage), new PropertyMetadata(null, MyPropertyChanged));
        public int CH_Index
        {
            get { return (int)GetValue(CH_IndexProperty); }
            set { SetValue(CH_IndexProperty, value); }
        }
        public string FIR_Name
        {
            get { return (string)GetValue(FIR_NameProperty); }
            set { SetValue(FIR_NameProperty, value); }
        }
        public bool FIR_bypass
        {
            get { return (bool)GetValue(FIR_bypassProperty); }
            set { SetValue(FIR_bypassProperty, value); }
        }
        public float[] FIR_Datas
        {
            get { return (float[])GetValue(FIR_DatasProperty); }
            set { SetValue(FIR_DatasProperty, value); }
        }

        /// <summary>
        /// Sends each property change to its UI update. A change to FIR_Datas does nothing here, so
        /// callers that replace the coefficients call setFIR_Datas themselves to redraw.
        /// </summary>
        private static void MyPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            FIRPage FIR = obj as FIRPage;
            string pName = e.Property.Name;
            switch (pName)
            {
                case "CH_Index":
                    FIR.setFIRData4CH();
                    break;
                case "FIR_Datas":
                    break;
                case "FIR_Name":
                    FIR.setFIR_Name();
                    break;
                case "FIR_bypass":
                    FIR.setFIR_Bypass();
                    break;
            }
        }

        /// <summary>
        /// These polylines are reused for every redraw. The background builders clear their canvas
        /// and then add them back as the last child, so each curve is drawn above the grid lines.
        /// </summary>
        Polyline Line_Impulse = new Polyline(), Line_Frequency = new Polyline(), Line_Phase = new Polyline();
        double margeX1, margeX2, margeY1, margeY2;
        /// <summary>
        /// One entry per output channel, indexed by channel number, filled by LoadChNum. It caches
        /// coefficients so that switching back to a channel does not query the device again.
        /// </summary>
        List<FIRInfo> FIRInfos = new List<FIRInfo>();
        /// <summary>
        /// Cached state for one channel: the coefficients, the effective order (the length without
        /// trailing zeros) and the time of the largest-magnitude tap in ms.
        /// </summary>
        private class FIRInfo
        {
            public int Order;
            public int Index;
            public string Name = "";
            public float[] Data;
            public double TimeZero;
            public bool isEnable;

            public FIRInfo(int index)
            {
                Index = index;
            }
            /// <summary>
            /// The name is stored only when data is non-null. An empty name always becomes "---",
            /// even when data is null, so a timed-out device request leaves the entry disabled and
            /// named "---".
            /// </summary>
            public void setFIRData(float[] data,string name)
            {
                setFIRData(data);
                if (isEnable)
                {
                    Name = name;
                }
                if (name == "")
                {
                    Name = "---";
                }
            }
            /// <summary>
            /// Null data marks the entry disabled and keeps the previous Data and Order. Otherwise
            /// Order counts down from the array length past trailing zeros; for example, 512 taps
            /// whose last 100 are zero give Order 412.
            /// </summary>
            public void setFIRData(float[] data)
            {
                if (data == null)
                    isEnable = false;
                else
                    isEnable = true;

                if (!isEnable)
                    return;
                setFIRTimeZero(data);
                Order = data.Length;
                for (int i = Order - 1; i >= 0; i--)
                {
                    if (data[i] != 0)
                        break;
                    Order -= 1;
                }
                Data = data;
            }
            /// <summary>
            /// Picks the tap with the largest absolute value; when the minimum and maximum have
            /// equal magnitude, the maximum wins. Its index is divided by 48 to give ms, so index
            /// 24 gives 0.5. The array must be non-empty, because Min and Max throw on an empty
            /// sequence.
            /// </summary>
            public void setFIRTimeZero(float[] fir)
            {
                float maxDB = Math.Abs(fir.Min()) > Math.Abs(fir.Max()) ? fir.Min() : fir.Max();
                int index = fir.ToList().IndexOf(maxDB);
                TimeZero = Math.Round(index / (FS / 1000.0), 3);
            }
        }
        #endregion

        public FIRPage()
        {
            InitializeComponent();
            // XAML bindings on this page resolve against the page itself.
            DataContext = this;

            // Must run before any channel is selected, because setFIRData4CH indexes FIRInfos.
            LoadChNum();

            Line_Impulse.Stroke = (SolidColorBrush)this.FindResource("Color_green"); Line_Impulse.StrokeThickness = 2;
            Line_Frequency.Stroke = Brushes.Orange; Line_Frequency.StrokeThickness = 2;
            Line_Phase.Stroke = Brushes.CadetBlue; Line_Phase.StrokeThickness = 2;
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // Draws whatever FIR_Datas holds when the page appears. Size changes redraw only after
            // IsLoaded becomes true.
            setFIR_Datas();
        }
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Button bt = sender as Button;
            switch (bt.Name)
            {
                case "bt_import":
                    ReadFIR_file();
                    break;
                case "bt_export":
                    ExportFIR_file();
                    break;
                case "bt_delete":
                    RemoveFIRData();
                    break;
            }
        }
        /// <summary>
        /// Recomputes every geometry value the plots depend on, rebuilds the three grids (which
        /// also drops the old curves' points from view until they are redrawn) and, once loaded,
        /// recomputes the curves. FFT follows the width, so a wider canvas means more DTFT points
        /// per redraw.
        /// </summary>
        private void Canvas_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            width = canvas_Impulse.ActualWidth;
            FFT = (int)width;
            height = canvas_Impulse.ActualHeight;
            log10_minHz = Math.Log10(minHz);
            log10_maxHz = Math.Log10(maxHz);
            loghz_divisor = (log10_maxHz - log10_minHz);
            margeX1 = HzToX(minLimitHz);
            margeX2 = HzToX(maxLimitHz);
            margeY1 = dBToY(maxLimitdB);
            margeY2 = dBToY(minLimitdB);
            setCanvas_ImpulseBg();
            setCanvas_FrequencyBg();
            setCanvas_PhaseBg();
            if (IsLoaded)
                setFIR_Datas();
        }


        /// <summary>
        /// Seven dashed horizontal lines spaced 3/20 of the height apart, starting at height/22;
        /// with height 440 they sit at 20, 86, 152 and so on. Ten vertical lines are placed at
        /// (i+1)/10.67 of the width.
        /// </summary>
        private void setCanvas_ImpulseBg()
        {
            int Lines_Y = 7, sin_Y_num = 10;
            #region Line Y

            canvas_Impulse.Children.Clear();
            for (int i = 0; i < Lines_Y; i++)
            {
                Line line_time = new Line();
                line_time.SnapsToDevicePixels = true;
                line_time.StrokeDashArray.Add(2);
                line_time.SetResourceReference(Line.StrokeProperty, "DefaultColor");
                line_time.X1 = 0;
                line_time.X2 = width;
                line_time.Y1 = height / 22 + ((height / 20) * 3) * i;
                line_time.Y2 = line_time.Y1;
                canvas_Impulse.Children.Add(line_time);
            }

            #endregion

            #region Line X

            for (int i = 0; i < sin_Y_num; i++)
            {
                Line line_time = new Line();
                line_time.SnapsToDevicePixels = true;
                line_time.StrokeDashArray.Add(2);
                line_time.SetResourceReference(Line.StrokeProperty, "DefaultColor");
                line_time.X1 = (i + 1) / 10.67 * width;
                line_time.X2 = line_time.X1;
                line_time.Y1 = 0;
                line_time.Y2 = height;
                canvas_Impulse.Children.Add(line_time);
            }

            #endregion

            canvas_Impulse.Children.Add(Line_Impulse);
        }

        /// <summary>
        /// Rebuilds the magnitude grid and its axis labels. Horizontal lines go every 6 dB from +24
        /// to -24 through dBToY, and vertical lines go at 1-2-3…9 steps per decade through HzToX.
        /// </summary>
        private void setCanvas_FrequencyBg()
        {
            #region Line dB

            canvas_Frequency.Children.Clear();
            grid_FrequencyTitle.Children.Clear();
            double[] dBs = { 24, 18, 12, 6, 0, -6, -12, -18, -24 };
            for (int i = 0; i < dBs.Length; i++)
            {
                Label la = new Label();
                la.Width = 35; la.Height = 20;
                la.Content = dBs[i];
                la.VerticalAlignment = VerticalAlignment.Top;
                la.HorizontalAlignment = HorizontalAlignment.Left;
                la.Margin = new Thickness(0, dBToY(dBs[i]), 0, 0);
                grid_FrequencyTitle.Children.Add(la);


                Line line_time = new Line();
                line_time.SnapsToDevicePixels = true;
                line_time.StrokeDashArray.Add(2);
                line_time.SetResourceReference(Line.StrokeProperty, "DefaultColor");
                line_time.X1 = 0;
                line_time.X2 = width;
                line_time.Y1 = dBToY(dBs[i]);
                line_time.Y2 = line_time.Y1;
                canvas_Frequency.Children.Add(line_time);
            }

            #endregion

            #region Line Hz

            // The 25000 entry lies past maxHz (24 kHz), so HzToX places that line beyond the
            // canvas width.
            double[] Hzs = { 10, 20, 30, 40, 50, 60, 70, 80, 90, 100, 200, 300, 400, 500, 600, 700, 800, 900, 1000, 2000, 3000, 4000, 5000, 6000, 7000, 8000, 9000, 10000, 20000, 25000 };
            for (int i = 0; i < Hzs.Length; i++)
            {
                Line line_time = new Line();
                line_time.SnapsToDevicePixels = true;
                line_time.StrokeDashArray.Add(2);
                line_time.SetResourceReference(Line.StrokeProperty, "DefaultColor");
                line_time.X1 = HzToX(Hzs[i]);
                line_time.Y1 = 0;
                line_time.X2 = HzToX(Hzs[i]);
                line_time.Y2 = height;
                canvas_Frequency.Children.Add(line_time);
            }
            canvas_Frequency.Children.Add(Line_Frequency);

            Hzs = new double[] { 10, 20, 50, 100, 200, 500, 1000, 2000, 5000, 10000, 20000 };

            for (int i = 0; i < Hzs.Length; i++)
            {
                Label lb = new Label();
                lb.Width = 40;
                // Values of 1000 and above are shown in kilohertz, so 2000 is labelled "2k" and
                // 20000 "20k".
                lb.Content = Hzs[i] < 1000 ? Hzs[i] + "" : (Hzs[i] / 1000) + "k";
                lb.VerticalAlignment = VerticalAlignment.Bottom;
                lb.HorizontalAlignment = HorizontalAlignment.Left;
                lb.Margin = new Thickness(HzToX(Hzs[i]) + 15, 0, 0, 0);
                grid_FrequencyTitle.Children.Add(lb);
            }

            #endregion
        }

        /// <summary>
        /// Same layout as the magnitude grid, but with horizontal lines every 60 degrees from +180
        /// to -180 through degToY.
        /// </summary>
        private void setCanvas_PhaseBg()
        {
            #region Line dB

            canvas_Phase.Children.Clear();
            grid_PhaseTitle.Children.Clear();
            double[] dBs = { 180, 120, 60, 0, -60, -120, -180 };
            for (int i = 0; i < dBs.Length; i++)
            {
                Label la = new Label();
                la.Width = 35; la.Height = 20;
                la.Content = dBs[i];
                la.VerticalAlignment = VerticalAlignment.Top;
                la.HorizontalAlignment = HorizontalAlignment.Left;
                la.Margin = new Thickness(0, degToY(dBs[i]), 0, 0);
                grid_PhaseTitle.Children.Add(la);


                Line line_time = new Line();
                line_time.SnapsToDevicePixels = true;
                line_time.StrokeDashArray.Add(2);
                line_time.SetResourceReference(Line.StrokeProperty, "DefaultColor");
                line_time.X1 = 0;
                line_time.X2 = width;
                line_time.Y1 = degToY(dBs[i]);
                line_time.Y2 = line_time.Y1;
                canvas_Phase.Children.Add(line_time);
            }

            #endregion

            #region Line Hz

            double[] Hzs = { 10, 20, 30, 40, 50, 60, 70, 80, 90, 100, 200, 300, 400, 500, 600, 700, 800, 900, 1000, 2000, 3000, 4000, 5000, 6000, 7000, 8000, 9000, 10000, 20000, 25000 };
            for (int i = 0; i < Hzs.Length; i++)
            {
                Line line_time = new Line();
                line_time.SnapsToDevicePixels = true;
                line_time.StrokeDashArray.Add(2);
                line_time.SetResourceReference(Line.StrokeProperty, "DefaultColor");
                line_time.X1 = HzToX(Hzs[i]);
                line_time.Y1 = 0;
                line_time.X2 = HzToX(Hzs[i]);
                line_time.Y2 = height;
                canvas_Phase.Children.Add(line_time);
            }
            canvas_Phase.Children.Add(Line_Phase);

            Hzs = new double[] { 10, 20, 50, 100, 200, 500, 1000, 2000, 5000, 10000, 20000 };

            for (int i = 0; i < Hzs.Length; i++)
            {
                Label lb = new Label();
                lb.Width = 40;
                lb.Content = Hzs[i] < 1000 ? Hzs[i] + "" : (Hzs[i] / 1000) + "k";
                lb.VerticalAlignment = VerticalAlignment.Bottom;
                lb.HorizontalAlignment = HorizontalAlignment.Left;
                lb.Margin = new Thickness(HzToX(Hzs[i]) + 15, 0, 0, 0);
                grid_PhaseTitle.Children.Add(lb);
            }

            #endregion
        }
        /// <summary>
        /// Creates one cache entry per output channel reported by QuanJu.Basic1.OutTDNum and hides
        /// the channel selectors the device lacks. With fewer than 2 outputs the whole channel
        /// title panel is collapsed.
        /// </summary>
        private void LoadChNum()
        {
            int outNum = QuanJu.Basic1.OutTDNum;
            for (int i = 0; i < outNum; i++)
                FIRInfos.Add(new FIRInfo(i));
            if (outNum < 4)
                rb4.Visibility = Visibility.Collapsed;
            if (outNum < 3)
                rb3.Visibility = Visibility.Collapsed;
            if (outNum < 2)
                sp_chTitle.Visibility = Visibility.Collapsed;
        }
        /// <summary>
        /// Log-frequency mapping: 10 Hz is at x = 0 and 24 kHz at x = width. With width 800, 1000
        /// Hz gives (3 - 1) * 800 / log10(2400) ≈ 473.
        /// </summary>
        public double HzToX(double hz)
        {
            //Log!
            double x = (Math.Log10(hz) - log10_minHz) * (width / loghz_divisor);
            return x;
        }
        /// <summary>
        /// Inverse of HzToX, with results below 10 Hz raised to 10. Negative x, which HzToX would
        /// map to less than 10 Hz, therefore returns 10 Hz.
        /// </summary>
        public double XToHZ(double X)
        {
            //Log!
            double hz = Math.Pow(10, X * (loghz_divisor) / width + log10_minHz);
            if (hz < 10)
            { hz = 10; }

            return hz;
        }
        /// <summary>
        /// Maps ±24 dB onto the full height with 0 dB at the middle; with height 480, +12 dB gives
        /// y = 120. NaN is plotted as 0 dB.
        /// </summary>
        public double dBToY(double dB)
        {
            if (double.IsNaN(dB)) dB = 0;
            double y = -dB * (height / (maxLimitdB - minLimitdB)) + height / 2;
            return y;
        }
        /// <summary>
        /// Spreads 400 degrees over the height, so ±180 degrees falls 20 degrees' worth inside the
        /// top and bottom edges.
        /// </summary>
        public double degToY(double deg)
        {
            double y = -deg * (height / 400) + height / 2;
            return y;
        }
        /// <summary>
        /// Maps amplitudes from +1 to -1 onto the full height, with 0 at the middle. Larger taps
        /// are drawn outside the canvas.
        /// </summary>
        public double ImpulseToY(double impulse)
        {
            double y = -impulse * (height / 2) + height / 2;
            return y;
        }
        /// <summary>
        /// Spreads 512 tap positions across the canvas width, so tap 256 lands at half the width.
        /// </summary>
        public double ImpulseXToX(double ImpulseX)
        {
            double x = ImpulseX / 512 * width;
            return x;
        }
        /// <summary>
        /// Runs whenever CH_Index changes. CH_Index must be a valid index into FIRInfos, or the
        /// indexing throws.
        /// </summary>
        public void setFIRData4CH()
        {
            #region Bypass
            // Two-way binding to the selected channel's fir_Bypass, so the checkbox and the
            // channel object stay in step. The 50 ms delay holds back pushes to the source until
            // edits stop.
            Binding bin = new Binding("fir_Bypass");
            bin.Source = Clipboard.getCHInput(CH_Index);
            bin.Mode = BindingMode.TwoWay;
            bin.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bin.Delay = 50;
            SetBinding(FIR_bypassProperty, bin);
            #endregion
            // Only an empty cache entry triggers a device read. After a failed read Data is still
            // null, so FIR_Datas becomes null and the plots are cleared.
            if (FIRInfos[CH_Index].Data == null)
            {
                RequestDeviceData();
            }
            FIR_Datas = FIRInfos[CH_Index].Data;
            FIR_Name = FIRInfos[CH_Index].Name;
            setFIR_Datas();
        }
        /// <summary>
        /// Blocks the page while waiting on the device. In test mode it fills the cache from
        /// DemoData right away.
        /// </summary>
        private void RequestDeviceData()
        {
            IsEnabled = false;
            if (QuanJu.TestFalge)
            {
                string name = Clipboard.BytestoString(DemoData.getDemo_FIRName(CH_Index));
                FIRInfos[CH_Index].setFIRData(DemoData.getDemo_FIR(CH_Index), name);
                IsEnabled = true;
                return;
            }

            // Periodic refresh is paused while the request is outstanding and resumed at the end.
            UDP.isRefresh = false;
            MainWindow.Sleep(20);
            UDP.SendStruct(Struct_test.Gongneng.Write_FIR, Struct_test.Responsed.RefreshFIR, (byte)CH_Index, Struct_test.in_out_flag.TD, 0, null);

            int sleepCount = 0;
            // Copy_FIR is cleared so the loop below can tell when a reply has been stored in it.
            QuanJu.Copy_FIR = null;
            QuanJu.Copy_FIRName = "";
            // The poll limit is 200 calls of MainWindow.Sleep(20), doubled when the RS485 link is
            // in use.
            int sleepTotal = 200;
            if (UDP.Rs485.isUse)
            {
                sleepTotal = 400;
            }

            do
            {
                MainWindow.Sleep(20);
                sleepCount++;

            } while (QuanJu.Copy_FIR == null && sleepCount < sleepTotal);
            // On timeout Copy_FIR is still null, so setFIRData disables the entry and, with the
            // empty name, names it "---".
            if (CH_Index < FIRInfos.Count && CH_Index >= 0)
            {
                FIRInfos[CH_Index].setFIRData(QuanJu.Copy_FIR, QuanJu.Copy_FIRName);
            }

            UDP.isRefresh = true;
            IsEnabled = true;
        }

        /// <summary>
        /// Reads one coefficient per line. Text after the last space, or after the first comma if
        /// there is no space, is parsed with float.TryParse under the current culture. Lines that
        /// do not parse, such as headers, are skipped, so "1, 0.25" yields 0.25 and "3,0.5" yields
        /// 0.5.
        /// </summary>
        public void ReadFIR_file()
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = "(*.xls,*.text,*.csv)|*.xls;*.txt;*.csv";
            if (openFileDialog.ShowDialog() == true)
            {
                try
                {
                    using (System.IO.StreamReader sr = new System.IO.StreamReader(openFileDialog.FileName, System.Text.Encoding.Default))
                    {
                        string FIR_fileName = openFileDialog.SafeFileName;
                        List<float> FIRData = new List<float>();
                        float num = 2;
                        int FIRCount = 0;
                        string line;

                        while ((line = sr.ReadLine()) != null)
                        {
                            if (line.LastIndexOf(" ") > -1)
                            {
                                line = line.Substring(line.LastIndexOf(" ") + 1, line.Length - line.LastIndexOf(" ") - 1);

                            }
                            else if (line.IndexOf(",") > -1)
                            {
                                line = line.Substring(line.IndexOf(",") + 1, line.Length - line.IndexOf(",") - 1);
                            }

                            if (float.TryParse(line, out num))
                            {
                                FIRCount++;
                                FIRData.Add(num);
                            }
                        }
                        FIR_Datas = null;
                        // Always 512 taps: extra values are dropped and short files are padded
                        // with zeros. The loop writes into the array that the property now holds.
                        FIR_Datas = new float[512];
                        for (int i = 0; i < FIRData.Count; i++)
                        {
                            if (i >= FIR_Datas.Length)
                            {
                                break;
                            }
                            FIR_Datas[i] = FIRData[i];
                        }
                        // The coefficient set's name is the file name without its extension.
                        FIR_Name = FIR_fileName.Remove(FIR_fileName.LastIndexOf("."));

                        // In test mode the data is stored locally and the device upload is
                        // skipped. Otherwise sendFIRdata redraws and updates the cache only if the
                        // device confirms.
                        if (QuanJu.TestFalge)
                        {
                            DemoData.setDemo_FIR(CH_Index, FIR_Datas, FIR_Name);

                            MainWindow.TipMessage(2, (string)FindResource("successfully"));

                            setFIR_Datas();
                            FIRInfos[CH_Index].setFIRData(FIR_Datas, FIR_Name);
                            return;
                        }
                        sendFIRdata();
                    }
                }
                catch (System.Exception)
                {

                }
            }

        }

        /// <summary>
        /// Writes every tap, trailing zeros included, one value per line. That layout parses back
        /// through ReadFIR_file because the lines contain no space or comma.
        /// </summary>
        public void ExportFIR_file()
        {
            if (FIR_Datas == null)
                return;
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            //弹出框的标题  
            saveFileDialog.Title = "Save FIR Files";
            //写入默认的拓展名  
            saveFileDialog.DefaultExt = "txt";
            //弹出的文件类型  
            saveFileDialog.Filter = "(*.txt)|*.txt";
            //过滤器索引，表示：弹出文件过滤类型第一个  
            saveFileDialog.FilterIndex = 1;
            saveFileDialog.FileName = FIR_Name;
            //是否进行恢复目录
            saveFileDialog.RestoreDirectory = true;
            float[] datas = FIR_Datas;
            try
            {
                if ((bool)saveFileDialog.ShowDialog())
                {
                    using (System.IO.FileStream fs = new System.IO.FileStream(saveFileDialog.FileName, System.IO.FileMode.OpenOrCreate))
                    {
                        // OpenOrCreate does not truncate, so the length is set to 0 here to stop a
                        // shorter export leaving old lines at the end of an existing file.
                        fs.SetLength(0);

                        using (System.IO.StreamWriter sw = new System.IO.StreamWriter(fs, Encoding.Default))
                        {
                            foreach (float num in datas)
                            {
                                float f = num;
                                sw.WriteLine(f);
                            }
                            sw.Close();
                        }
                    }
                }
            }
            catch (System.Exception)
            {
                // Any failure while writing, such as a file locked by another program, is reported
                // with the "File_opened" message.
                MainWindow.TipMessage(1, (string)FindResource("File_opened"));
            }
        }

        /// <summary>
        /// Evaluates the DTFT directly at FFT frequencies, one per pixel column, with column k
        /// sampled at XToHZ(k) so the points are log-spaced like the axis. The cost is FFT × taps
        /// complex exponentials, for example 800 × 512 = 409,600 per redraw.
        /// </summary>
        public void setFIRFrequencyResponse(float[] fir)
        {
            Complex[] FreResponse = new Complex[FFT];
            for (int k = 0; k < FFT; k++)
            {
                //归一化频率
                double hk = XToHZ(k) / FS;
                //DTFT
                Complex temp = new Complex(0, 0);
                for (int i = 0; i < fir.Length; i++)
                {
                    temp += (float)fir[i] * Complex.Exp(-2 * Math.PI * hk * i * Complex.ImaginaryOne);
                }
                FreResponse[k] = temp;
            }

            #region 相频响应

            // Phase is plotted from the same complex samples, so both curves share the x positions
            // 0…FFT-1.
            setFIRPhaseResponse(FreResponse);

            #endregion

            #region 频率响应

            PointCollection pointCollection = new PointCollection();
            // The extra start point at x = -1 and 0 dB makes the curve begin from the left edge.
            pointCollection.Add(new System.Windows.Point(-1, dBToY(0)));
            for (int i = 0; i < FFT; i++)
            {
                // A zero magnitude makes Log10 return negative infinity.
                double temp = 20.0 * Math.Log10((FreResponse[i].Magnitude));
                pointCollection.Add(new System.Windows.Point(i, dBToY(temp)));
            }


            Line_Frequency.Points = null;
            Line_Frequency.Points = pointCollection;
            #endregion
        }
        /// <summary>
        /// Complex.Phase lies in (-π, π], so after multiplying by 180/π the curve stays within ±180
        /// degrees, which degToY keeps inside the canvas.
        /// </summary>
        public void setFIRPhaseResponse(Complex[] FreResponse)
        {
            double[] FreResponsePha = new double[FFT];

            for (int i = 0; i < FFT; i++)
            {
                FreResponsePha[i] = FreResponse[i].Phase * 57.2957795130823208767981548141052;
            }
            PointCollection pointCollection = new PointCollection();
            pointCollection.Add(new System.Windows.Point(-1, degToY(0)));
            for (int i = 0; i < FFT; i++)
                pointCollection.Add(new System.Windows.Point(i, degToY(FreResponsePha[i])));

            Line_Phase.Points = null;
            Line_Phase.Points = pointCollection;
        }
        /// <summary>
        /// Plots a phase array from FIRDataTool.GetCascadedPhaseResponse over 4096 points. Only the
        /// first half of the returned bins is drawn, each at its linear frequency i·FS/N on the log
        /// axis; with N = 4096, bin 1 is about 11.7 Hz.
        /// </summary>
        public void setMinPhase(double[] fir)
        {
            double[] FreResponsePha = FIRDataTool.GetCascadedPhaseResponse(fir, 4096);
            int FFT_half = FreResponsePha.Length;
            double[] PhaseArray = new double[FFT_half];
            for (int i = 0; i < FFT_half; i++)
            {
                PhaseArray[i] = FreResponsePha[i] * 57.2957795130823208767981548141052;
            }
            PointCollection pointCollection = new PointCollection();
            pointCollection.Add(new System.Windows.Point(-1, degToY(0)));

            for (int i = 0; i < FFT_half / 2; i++)
            {
                double x = HzToX(i * (double)FS / FFT_half);
                // Bin 0 is 0 Hz, whose logarithm is negative infinity, so it is pinned to the left
                // edge.
                if (i == 0) { x = 0; }
                pointCollection.Add(new System.Windows.Point(x, degToY(PhaseArray[i])));
            }

            Line_Phase.Points = null;
            Line_Phase.Points = pointCollection;
        }
        /// <summary>
        /// Draws taps at ImpulseXToX positions and closes the line at 0 on both sides, from x = -1
        /// to the full width.
        /// </summary>
        public void setFIRImpulseResponse(float[] fir)
        {
            PointCollection pointCollection = new PointCollection();
            pointCollection.Add(new System.Windows.Point(-1, ImpulseToY(0)));
            for (int i = 0; i < fir.Length; i++)
            {
                pointCollection.Add(new System.Windows.Point(ImpulseXToX(i), ImpulseToY(fir[i])));
            }
            pointCollection.Add(new System.Windows.Point(width, ImpulseToY(0)));
            Line_Impulse.Points = null;
            Line_Impulse.Points = pointCollection;


        }

        /// <summary>
        /// Same peak-tap rule as FIRInfo.setFIRTimeZero, but the result is shown in la_time instead
        /// of being stored.
        /// </summary>
        public void setFIRTimeZero(float[] fir)
        {
            float maxDB = Math.Abs(fir.Min()) > Math.Abs(fir.Max()) ? fir.Min() : fir.Max();
            int index = fir.ToList().IndexOf(maxDB);
            double time = Math.Round(index / (FS / 1000.0), 3);
            la_time.Content = time + " ms";
        }
        /// <summary>
        /// Central redraw for the current FIR_Datas. Null clears the curves and shows order 0 and 0
        /// ms. An array of all zeros clears the curves and shows order 0 but leaves la_time
        /// unchanged. Otherwise the order is the length without trailing zeros, and the magnitude,
        /// phase, impulse and peak time are recomputed.
        /// </summary>
        private void setFIR_Datas()
        {
            if (FIR_Datas == null)
            {
                la_order.Content = 0 + "";
                Line_Frequency.Points = null;
                Line_Phase.Points = null;
                Line_Impulse.Points = null;
                la_time.Content = 0 + " ms";
                return;
            }
            int Order = FIR_Datas.Length;
            for (int i = Order - 1; i >= 0; i--)
            {
                if (FIR_Datas[i] != 0)
                    break;
                Order -= 1;
            }
            la_order.Content = Order + "";
            if (Order == 0)
            {
                Line_Frequency.Points = null;
                Line_Phase.Points = null;
                Line_Impulse.Points = null;
                return;
            }
            setFIRFrequencyResponse(FIR_Datas);
            setFIRImpulseResponse(FIR_Datas);
            setFIRTimeZero(FIR_Datas);
        }
        private void setFIR_Name()
        {
            la_name.Content = FIR_Name;
        }
        /// <summary>
        /// Uploads FIR_Datas and the name (converted to bytes with a length of 32) to the current
        /// channel. The page stays disabled and refresh paused until UDP_tool.waitSendSuccess(4)
        /// returns.
        /// </summary>
        private void sendFIRdata()
        {
            FIR_DATA FIRinfo = new FIR_DATA();
            FIRinfo.fir_data = FIR_Datas;
            FIRinfo.fir_name = Clipboard.getBytes4Str(FIR_Name, 32);
            IsEnabled = false;
            UDP.isRefresh = false;
            MainWindow.Sleep(20);
            UDP.isSendSuccess = false;
            UDP.SendStruct(Struct_test.Gongneng.Write_FIR, (byte)CH_Index, Struct_test.in_out_flag.TD, 0, FIRinfo);
            UDP_tool.waitSendSuccess(4);
            // Only a confirmed send redraws and updates the cache. On failure FIR_Datas keeps the
            // imported values while the cache keeps the old ones.
            if (UDP.isSendSuccess)
            {
                MainWindow.TipMessage(2, (string)FindResource("successfully"));
                setFIR_Datas();
                FIRInfos[CH_Index].setFIRData(FIR_Datas, FIR_Name);
            }
            else
            {
                MainWindow.TipMessage(1, (string)FindResource("failure"));
            }
            IsEnabled = true;
            UDP.isRefresh = true;
        }
        /// <summary>
        /// The checkbox's Tag follows the bypass state through the "Disable" and "Enable"
        /// resources.
        /// </summary>
        private void setFIR_Bypass()
        {
            if (FIR_bypass)
                cb_bypass.SetResourceReference(TagProperty, "Disable");
            else
                cb_bypass.SetResourceReference(TagProperty, "Enable");
        }
        /// <summary>
        /// After confirmation the device is told to remove the filter, and the local data is
        /// replaced with a unit impulse of 512 taps with 1 at tap 0. That set plots as flat 0 dB
        /// with zero phase, order 1 and 0 ms, and its empty name is cached as "---".
        /// </summary>
        public void RemoveFIRData()
        {
            if (MainWindow.Show_isokWindow((string)FindResource("tip_to_remove")) == false)
                return;

            UDP.SendStruct(Struct_test.Gongneng.Write_FIR, Struct_test.Responsed.Remove, (byte)CH_Index, Struct_test.in_out_flag.TD, 0, null);
            MainWindow.Sleep(200);
            FIR_Datas = null;
            FIR_Datas = new float[512];
            FIR_Datas[0] = 1;
            FIR_Name = "";
            setFIR_Datas();
            FIRInfos[CH_Index].setFIRData(FIR_Datas, FIR_Name);
        }

    }
}
