/*
 * Shows one channel of a group as four text fields filled from the CHInfo property. Setting CHInfo
 * runs CHInfoPropertyChanged, which copies name, model, IP and channel text from its SGInfo. When
 * the value or its SGInfo is null, all four fields are blanked instead.
 */
using System.Windows;
using System.Windows.Controls;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1.Desiger_Control
{
    /// <summary>
    /// One channel of a group in Group_Page's channel list: the device's name, model, IP and the
    /// channel. A double-click opens the device (Group_Page.DC_CHItem_MouseDoubleClick).
    /// </summary>
    public partial class DC_CHItem : UserControl
    {
        public static readonly DependencyProperty CHInfoProperty =
            DependencyProperty.Register("CHInfo", typeof(EQGroup_Info), typeof(DC_CHItem),
                new PropertyMetadata(null, CHInfoPropertyChanged));

        public DC_CHItem()
        {
            InitializeComponent();
        }

        public EQGroup_Info CHInfo
        {
            get { return (EQGroup_Info)GetValue(CHInfoProperty); }
            set { SetValue(CHInfoProperty, value); }
        }

        private static void CHInfoPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            DC_CHItem item = obj as DC_CHItem;
            EQGroup_Info info = e.NewValue as EQGroup_Info;
            // All four fields are cleared rather than left alone, so a reused item never keeps the
            // previous channel's text.
            if (info == null || info.SGInfo == null)
            {
                item.tb_name.Text = "";
                item.tb_model.Text = "";
                item.tb_ip.Text = "";
                item.tb_ch.Text = "";
                return;
            }
            // The text is copied, not bound. Later changes inside SGInfo appear only after CHInfo
            // is set to a different object, because setting the same reference raises no change
            // callback.
            SaveGroup_Info sgi = info.SGInfo;
            item.tb_name.Text = sgi.Name;
            item.tb_model.Text = sgi.Model;
            item.tb_ip.Text = sgi.IP;
            item.tb_ch.Text = sgi.CHString;
        }
    }
}
