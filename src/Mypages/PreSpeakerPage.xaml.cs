/*
 * WPF page that lists preset speaker entries in a grid bound to the shared
 * FalseSpeaker.PreSpeakerInfos collection and turns each user action into a UDP packet. Loading
 * the page requests the name list. Committing a cell edit or picking a new flag sends that entry's
 * names back under its own index. Save and Recall pair the selected entry with the output channel
 * chosen in the combo box, and Clear sends a clear-all and then requests the names again. Every
 * send goes through SenPreSpeakerData, which varies only the status code, channel and segment
 * bytes of a fixed header.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using 上位机控制程序1.FileTools;
using 上位机控制程序1.Udp;
namespace 上位机控制程序1.Mypages
{
    /// <summary>
    /// PreSpeakerPage.xaml 的交互逻辑
    /// </summary>
    public partial class PreSpeakerPage : System.Windows.Controls.Page
    {
        public PreSpeakerPage()
        {
            InitializeComponent();
            for (int i = 0; i < QuanJu.Basic1.OutTDNum; i++)
            {
                // Letters start at 65 ('A'), so i = 0 gives "Out A" and i = 2 gives "Out C". A
                // combo index is therefore the output channel number used by Save and Recall.
                string num = ((char)(i + 65)).ToString();
                this.cb_chName.Items.Add("Out " + num);
            }
            this.cb_chName.SelectedIndex = 0;
            // Rows are the shared collection's objects, so handlers read and change them directly.
            this.preDataDG.ItemsSource = FalseSpeaker.PreSpeakerInfos;
        }

        private void preDataDG_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            PreSpeakerInfo info =e.Row.DataContext as PreSpeakerInfo;
            // Rows that are not PreSpeakerInfo and cancelled edits send nothing.
            if (info == null || e.EditAction == DataGridEditAction.Cancel) return;
            int col = e.Column.DisplayIndex;
            // The edited value reaches the row object only when the row commits, so once this
            // cell commit has run the row is committed too, and the packet is built after that.
            Dispatcher.BeginInvoke(new Action(() =>
            {
            preDataDG.CommitEdit(DataGridEditingUnit.Row, true);
            SpeakerPreNameStru1 stru1 = new SpeakerPreNameStru1();
            stru1.flag = (byte)info.Flag;
            // The strings are converted to byte fields with requested lengths of 16, 16 and 64.
            stru1.name=Clipboard.getBytes4Str(info.Name, 16);
            stru1.speakerName = Clipboard.getBytes4Str(info.SpeakerName, 16);
            stru1.note = Clipboard.getBytes4Str(info.Notes, 64);
            // Number is 1-based and the device index is 0-based, so Number 3 gives index 2. The
            // unchecked cast turns Number 0 into 255.
            byte preIndex = (byte)(info.Number - 1);
            // For a name save, both the channel and segment bytes carry the preset index.
            SenPreSpeakerData(PreSpeakerState.Save_Speaker_NamesX, preIndex, preIndex, stru1);
            }), DispatcherPriority.Background);
        }

        //初始化名列表
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            SenPreSpeakerData(PreSpeakerState.ReadNames40, 0, 0, null);
        }

        private void preDataDG_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.bt_Save.IsEnabled = false;
            this.bt_Recall.IsEnabled = false;
            this.la_num.Content = "";
            if (this.preDataDG.SelectedIndex >= 0)
            {
                PreSpeakerInfo info = this.preDataDG.SelectedItem as PreSpeakerInfo;
                if (info == null) return;
                // Save and Recall are enabled only for entries whose flag is above zero. Selecting
                // nothing leaves both disabled and the number label empty.
                this.bt_Save.IsEnabled=info.Flag > 0;
                this.bt_Recall.IsEnabled = info.Flag > 0;
                this.la_num.Content = info.Number+"";
            }
        }

        private void cbFlag_SelectChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox cb = sender as ComboBox;
            // Selection changes made while the combo is not loaded or has no mouse capture are
            // ignored. This keeps bindings that set the value from sending packets.
            if (!cb.IsLoaded || !cb.IsMouseCaptured) return;
            PreSpeakerInfo info = cb.DataContext as PreSpeakerInfo;
            if (info == null) return;
            SpeakerPreNameStru1 stru1 = new SpeakerPreNameStru1();
            stru1.flag = (byte)info.Flag;
            stru1.name = Clipboard.getBytes4Str(info.Name, 16);
            stru1.speakerName = Clipboard.getBytes4Str(info.SpeakerName, 16);
            stru1.note = Clipboard.getBytes4Str(info.Notes, 64);
            byte preIndex = (byte)(info.Number - 1);
            SenPreSpeakerData(PreSpeakerState.Save_Speaker_NamesX, preIndex, preIndex, stru1);
        }

        private void btSave_Click(object sender, RoutedEventArgs e)
        {
            if(this.preDataDG.SelectedIndex<0)return;
            PreSpeakerInfo info = this.preDataDG.SelectedItem as PreSpeakerInfo;
            if (info == null) return;
            // The constructor sets index 0, so a channel is always selected here.
            byte chIndex = (byte)this.cb_chName.SelectedIndex;
            byte preIndex = (byte)(info.Number - 1);
            // The speaker name is replaced with the chosen output's current name before packing.
            // The saved record therefore carries that channel's name.
            info.setSpeakerName(QuanJu.OutNames.getOutName(chIndex));
            SpeakerPreNameStru1 stru1 = new SpeakerPreNameStru1();
            stru1.flag = (byte)info.Flag;
            stru1.name = Clipboard.getBytes4Str(info.Name, 16);
            stru1.speakerName = Clipboard.getBytes4Str(info.SpeakerName, 16);
            stru1.note = Clipboard.getBytes4Str(info.Notes, 64);
            SenPreSpeakerData(PreSpeakerState.SaveData, chIndex, preIndex, stru1);
            Console.WriteLine(preIndex + " 保存 " + info.SpeakerName);
        }

        private void btRecall_Click(object sender, RoutedEventArgs e)
        {
            if (this.preDataDG.SelectedIndex < 0) return;
            PreSpeakerInfo info = this.preDataDG.SelectedItem as PreSpeakerInfo;
            if (info == null) return;
            byte chIndex = (byte)this.cb_chName.SelectedIndex;
            byte preIndex = (byte)(info.Number - 1);
            // A recall sends only the header, with no body.
            SenPreSpeakerData(PreSpeakerState.RecallData, chIndex, preIndex, null);
        }
        //清除所有预置扬声器
        private void btClear_Click(object sender, RoutedEventArgs e)
        {
            SenPreSpeakerData(PreSpeakerState.ClearAll, 0, 0, null);
            // The pause comes between the clear and the re-read, so the list is requested only
            // after the clear has been sent.
            MainWindow.Sleep(100);
            SenPreSpeakerData(PreSpeakerState.ReadNames40, 0, 0, null);
        }

        /// <summary>
        /// 预置扬声器数据发送
        /// </summary>
        /// <param name="state">功能号</param>
        /// <param name="chIndex">通道号/音柱号</param>
        /// <param name="preIndex">预置扬声器编号</param>
        /// <param name="data">数据体对象</param>
        private void SenPreSpeakerData(PreSpeakerState state, int chIndex,
            int preIndex, object data)
        {
            Struct_test.structHeader header = new Struct_test.structHeader();
            // Head, function code and in_out_flag are the same for every packet from this page.
            // Only chx, Segment and Status_code vary per call.
            header.Head = 85;
            header.Function_code = 98;
            header.chx = (byte)chIndex;
            header.Segment = (byte)preIndex;
            header.Status_code = (byte)state;
            header.in_out_flag = 1;
            // data is null for reads, recalls and clears, and a SpeakerPreNameStru1 for saves.
            UDP.send(header, data);
        }

    }
}
