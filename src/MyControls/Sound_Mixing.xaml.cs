/*
 * Builds a grid of level boxes and mute boxes at run time, one row per input and one column per
 * mix, and binds each cell two-way to that input's mix object so edits go straight to it. Changing
 * TD_Input or TD_Output rebuilds the whole grid, but only after the control has loaded. Before
 * that, the Loaded handler does the first build with whatever counts were set.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace 上位机控制程序1.MyControls
{
    /// <summary>
    /// The input mixer: one row per input (TD_Input) and one column per mix (TD_Output, at most 4).
    /// Each cell holds the level (dB) and the mute of that input in that mix, bound two-way to the
    /// input channel's sound_Mix (Vol_Mix1..4, Mute_Mix1..4).
    /// </summary>
    public partial class Sound_Mixing : UserControl
    {
        /// <summary>
        /// Caps the columns because the bindings only reach Vol_Mix1..4 and Mute_Mix1..4; with
        /// TD_Output 6 only four mix columns are built.
        /// </summary>
        const int MaxMix = 4;

        private int _tdInput = 4;
        public int TD_Input
        {
            get { return _tdInput; }
            set
            {
                _tdInput = value;
                buildGrid();
            }
        }

        private int _tdOutput = 4;
        public int TD_Output
        {
            get { return _tdOutput; }
            set
            {
                _tdOutput = value;
                buildGrid();
            }
        }

        public Sound_Mixing()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            buildGrid();
        }

        private void buildGrid()
        {
            // Before load the setters only store the count, and UserControl_Loaded builds the grid
            // later, so counts set early still take effect.
            if (!IsLoaded)
            {
                return;
            }
            int outs = TD_Output > MaxMix ? MaxMix : TD_Output;
            // Clearing children and definitions first means a rebuild never leaves cells or bound
            // boxes from the previous layout behind.
            gd_mix.Children.Clear();
            gd_mix.RowDefinitions.Clear();
            gd_mix.ColumnDefinitions.Clear();
            // Row 0 and column 0 hold the headers, so the loops run to <= count: TD_Input 4 with 4
            // mixes gives a 5 by 5 grid with 16 level cells.
            for (int r = 0; r <= TD_Input; r++)
            {
                gd_mix.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            }
            for (int c = 0; c <= outs; c++)
            {
                gd_mix.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            }
            for (int c = 1; c <= outs; c++)
            {
                addCell(new TextBlock { Text = "Mix" + c, HorizontalAlignment = HorizontalAlignment.Center }, 0, c);
            }
            for (int r = 1; r <= TD_Input; r++)
            {
                addCell(new TextBlock { Text = "In" + r, VerticalAlignment = VerticalAlignment.Center, Margin = new Thickness(2) }, r, 0);
                // Rows are 1-based on screen while channels are 0-based, so row 1 shows channel 0;
                // the mix object is fetched once per row and shared by all its cells.
                object mix = Clipboard.getCHInput(r - 1).sound_Mix;
                for (int c = 1; c <= outs; c++)
                {
                    Page.NumericBox nb = new Page.NumericBox { Width = 70, Margin = new Thickness(2) };
                    nb.min = -80;
                    nb.max = 0;
                    nb.change = 0.5;
                    Binding bv = new Binding("Vol_Mix" + c) { Source = mix };
                    bv.Mode = BindingMode.TwoWay;
                    bv.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                    // The level source is written 50 ms after the box stops changing, so a run of
                    // quick steps sends one value rather than one per step; the mute binding has
                    // no delay.
                    bv.Delay = 50;
                    nb.SetBinding(Page.NumericBox.numberProperty, bv);

                    CheckBox cb = new CheckBox { Content = "M", VerticalAlignment = VerticalAlignment.Center };
                    Binding bm = new Binding("Mute_Mix" + c) { Source = mix };
                    bm.Mode = BindingMode.TwoWay;
                    bm.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                    cb.SetBinding(CheckBox.IsCheckedProperty, bm);

                    StackPanel sp = new StackPanel { Orientation = Orientation.Horizontal };
                    sp.Children.Add(nb);
                    sp.Children.Add(cb);
                    addCell(sp, r, c);
                }
            }
        }

        private void addCell(UIElement e, int row, int column)
        {
            Grid.SetRow(e, row);
            Grid.SetColumn(e, column);
            gd_mix.Children.Add(e);
        }
    }
}
