/*
 * Lets the user pick a Smaart version and IP, connect and disconnect through a shared SmaartTool,
 * and see its list items. The caller supplies the SmaartTool through the public field. Changing
 * version or IP unchecks Start, which disconnects; hiding the window resets the tool. The window
 * also reads a .trf file by finding a marker and using three Int32 offsets after it to slice
 * magnitude and phase floats.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using 上位机控制程序1.MyTool;

namespace 上位机控制程序1.Page
{
    /// <summary>
    /// SmaartWindow.xaml 的交互逻辑
    /// </summary>
    public partial class SmaartWindow : Window
    {
        /// <summary>
        /// Assigned from outside after construction; Loaded returns early while it is null.
        /// </summary>
        public 上位机控制程序1.MyTool.SmaartTool smaarttool;
        public SmaartWindow()
        {
            InitializeComponent();
            this.DataContext = this;
        }

        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (usercontrol.IsVisible)
            {
                //打开页面
                if (smaarttool != null)
                {
                    ListBox1.ItemsSource = smaarttool.SmaartListBoxs;
                }
            }
            else
            {
                //退出页面
                Start.IsChecked = false;
                // Hiding the window unchecks Start and clears the list, IP collection, connection
                // and chosen version, so the next opening starts unconfigured.
                smaarttool.ClearSmaartListBoxs(); //退出页面后清空列表
                smaarttool.newremoteIPs.Clear();
                smaarttool.DisconnectSmaart();
                smaarttool.SmaartAPI_versions = "";
            }
        }

        private void IPCombobox_DropDownClosed(object sender, EventArgs e)
        {
            Start.IsChecked = false;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (smaarttool == null) { return; }
            Versions_Combobox.Items.Add("SmaartV8");
            Versions_Combobox.Items.Add("Smaart Suite");
            ListBox1.ItemsSource = smaarttool.SmaartListBoxs;

            IPCombobox.ItemsSource = smaarttool.newremoteIPs;
        }

        private void Versions_Combobox_DropDownClosed(object sender, EventArgs e)  //SmaartV8
        {
            if (Versions_Combobox.SelectedValue != null)
            {
                // Unchecking Start raises Start_Unchecked if it was checked, so changing the
                // version drops any live connection before the new version is stored.
                Start.IsChecked = false;
                smaarttool.SmaartAPI_versions = Versions_Combobox.SelectedValue.ToString();
            }
            smaarttool.SmaartListBoxs.Clear();
             
        }

        private void Start_Checked(object sender, RoutedEventArgs e)
        {
            // Both combo boxes are locked while connected, so the IP and version can't change
            // under an open connection.
            smaarttool.ConnectSmaart(IPCombobox);
            IPCombobox.IsEnabled = false;
            Versions_Combobox.IsEnabled = false;
        }

        private void Start_Unchecked(object sender, RoutedEventArgs e)
        {
            smaarttool.DisconnectSmaart();
            IPCombobox.IsEnabled = true;
            Versions_Combobox.IsEnabled = true;
        }

        private void IPCombobox_SelectionChanged(object sender, SelectionChangedEventArgs e) //选择IP（端口）
        {
            Start.IsChecked = false;
            // Start is enabled only while an IP is selected, so a connection can't be started with
            // no IP.
            if (IPCombobox.SelectedIndex == -1)
            {
                Start.IsEnabled = false;
            }
            else
            {
                Start.IsEnabled = true;
            }
        }

        private void Versions_Combobox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Start.IsChecked = false;
            // A new collection replaces the old IP list, so IPCombobox must be rebound to it.
            // Otherwise the box would keep showing the discarded instance.
            smaarttool.newremoteIPs = new System.Collections.ObjectModel.ObservableCollection<String>();
            IPCombobox.ItemsSource = smaarttool.newremoteIPs;
        }
        
        private void Import_Click(object sender, RoutedEventArgs e)
        {
            var dialog = new Microsoft.Win32.OpenFileDialog
            {
                Title = "Open Smaart File",
                Filter = "Smaart files (*.trf)|*.trf"
            };

            if (dialog.ShowDialog() == true)
            {

                try
                {
                    FileStream myFileStream = new FileStream(dialog.FileName, FileMode.Open, FileAccess.Read);

                    int myFileLength = (int)myFileStream.Length;
                    Byte[] bytes = new Byte[myFileLength];

                    // A single Read call fills the buffer.
                    myFileStream.Read(bytes, 0, myFileLength);

                    byte[] findobj = new byte[] { 0x4D, 0x54, 0x57, 0x42, 0x45, 0x41, 0x53, 0x54 }; //识别MTWBEAST
                    int fileDeclareLength = GetIndexOf(bytes, findobj);
                    Console.WriteLine(fileDeclareLength);
                    if (fileDeclareLength == -1)
                    { //没有找到标识字符串
                        return;
                    }


                    // The three Int32 values sit 16, 20 and 24 bytes past the start of the 8-byte
                    // marker and are read in machine byte order.
                    int startIndex = BitConverter.ToInt32(bytes, fileDeclareLength + 8 + 8);
                    int dataIndex = BitConverter.ToInt32(bytes, fileDeclareLength + 8 + 12);
                    int endIndex = BitConverter.ToInt32(bytes, fileDeclareLength + 8 + 16);

                    Console.WriteLine((dataIndex - startIndex) + " ===== " + (endIndex - dataIndex));

                    // Magnitudes start at fixed offset 733 and phase follows them. For example,
                    // startIndex 100, dataIndex 2100 and endIndex 4100 give magnitude bytes
                    // 733–2732 (500 floats) and phase bytes 2733–4732 (500 floats). The arrays are
                    // only logged.
                    float[] magnitudes = dataforfloats(733, dataIndex - startIndex, bytes);
                    float[] phase = dataforfloats(733 + dataIndex - startIndex, endIndex - dataIndex, bytes);
                    Console.WriteLine(magnitudes.Count() +" ===== "+ phase.Count());
                }
                catch (IOException exception)
                {
                    MessageBox.Show("Error reading file: " + exception.Message);
                }
            }
        }
        
        /// <summary>
        /// Copies DataSize bytes starting at start into a new array before converting them. A range
        /// past the end of Data throws IndexOutOfRangeException.
        /// </summary>
        public float[] dataforfloats(int start, int DataSize,byte[] Data)
        {
            byte[] NewData = new byte[DataSize];
            for (int i = start; i < start + DataSize; i++)
            {
                NewData[i - start] = Data[i];
            }

            return BytesToFloats(NewData);
        }

        public static float[] BytesToFloats(byte[] bytes)
        {
            // Integer division drops trailing bytes: 10 bytes give 2 floats, and the last 2 bytes
            // are ignored.
            float[] floats = new float[bytes.Length / 4];
            for (int i = 0; i < floats.Length; i++)
            {
                floats[i] = BitConverter.ToSingle(bytes, i * 4);
            }
            return floats;
        }



        public int GetIndexOf(byte[] b, byte[] bb)
        {
            //b是数据源，bb是要查找的数据
            if (b == null || bb == null || b.Length == 0 || bb.Length == 0) return -1;
            // The upper bound keeps i + a inside b for every a below bb.Length, so the inner loop
            // never reads past the end.
            for (int i = 0; i <= b.Length - bb.Length; i++)
            {
                // Returns the first match. For example, b = {1,2,3,2,3} and bb = {2,3} return 1.
                if (b[i] == bb[0])
                {
                    int a = 1;
                    for (; a < bb.Length; a++)  //查询剩余符号符合项
                    {
                        if (b[i + a] != bb[a])
                        {
                            break;
                        }
                    }
                    if (a == bb.Length) //如果循环次数和传入的长度相同，则可以认为已经查询到
                    {
                        return i;
                    }
                }
            }
            return -1; //-1 表示未查询到
        }

        private void ListBox1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (ListBox1.SelectedItem != null)
            {
                // The type check skips items that are not SmaartListBoxClass, so Properties_Name
                // keeps its previous text for them.
                if (ListBox1.SelectedItem is SmaartListBoxClass)
                {
                    SmaartListBoxClass smaartListBoxClass = (SmaartListBoxClass)ListBox1.SelectedItem;
                    Properties_Name.Text = smaartListBoxClass.Name;
                }
            }
        }
        
        private void Properties_Play_Checked(object sender, RoutedEventArgs e)
        {

        }

        private void Properties_Play_Unchecked(object sender, RoutedEventArgs e)
        {

        }

        private void IPCombobox_DropDownOpened(object sender, EventArgs e)
        {
            // The IP list is refreshed each time the drop-down opens, so it reflects what
            // SearchIPList finds at that moment.
            smaarttool.SearchIPList(IPCombobox);
        }
    }
}
