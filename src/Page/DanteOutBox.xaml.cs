/*
 * A combo box lists the open device's inputs as the Source resource followed by 1 to N. Its
 * selection is set from SourceNum and the list is rebuilt each time the control loads.
 */
using System.Windows;
using System.Windows.Controls;

namespace 上位机控制程序1.Page
{
    /// <summary>
    /// 一个 Dante 输出的来源选择: SourceNum 是所选输入通道的序号 (0 起)
    /// </summary>
    public partial class DanteOutBox : UserControl
    {
        public static readonly DependencyProperty SourceNumProperty = DependencyProperty.Register(
            "SourceNum", typeof(int), typeof(DanteOutBox), new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        public int SourceNum
        {
            get { return (int)GetValue(SourceNumProperty); }
            set { SetValue(SourceNumProperty, value); }
        }

        public DanteOutBox()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // One entry per input channel of the open device.
            int selected = SourceNum;
            // SourceNum is read before the items are cleared, because clearing drops the
            // selection. SourceNum 0 then selects the first entry, "Source 1".
            cb_source.Items.Clear();
            for (int i = 1; i <= QuanJu.Basic1.InputTDNum; i++)
            {
                cb_source.Items.Add(TryFindResource("Source") + " " + i);
            }
            cb_source.SelectedIndex = selected;
        }
    }
}
