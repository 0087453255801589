/*
 * Keeps forty preset names in a zero-based array, while callers use the numbers 1..40, and raises
 * NameN changes so bound views update. The constructor runs RestSaveNames at once. Because null
 * differs from an empty string, that call fills every slot and raises Name1..Name40 one after
 * another. preSpeakerNameLs is a separate list, and RestSaveNames leaves it untouched.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace 上位机控制程序1.Variable
{
    /// <summary>
    /// 设备里 40 个预设的名称（编号从 1 开始），以及预设扬声器名称列表。
    /// </summary>
    public class SaveNames : INotifyPropertyChanged
    {
        /// <summary>
        /// Starts as forty nulls; after the constructor every slot holds a string.
        /// </summary>
        private string[] names = new string[40];

        /// <summary>
        /// 预设扬声器名称，下拉框的数据源
        /// </summary>
        public ObservableCollection<string> preSpeakerNameLs = new ObservableCollection<string>();

        public SaveNames()
        {
            RestSaveNames();
        }

        /// <summary>
        /// num is 1-based: getSaveName(1) reads names[0], and 0 or 41 throws
        /// IndexOutOfRangeException.
        /// </summary>
        public string getSaveName(int num)
        {
            return names[num - 1];
        }

        public void setSaveName(int num, string name)
        {
            // An equal name raises nothing. A different one, such as preset 5 going from empty to
            // "A", is stored in names[4] and raises Name5.
            if (names[num - 1] != name)
            {
                names[num - 1] = name;
                OnPropertyChanged("Name" + num);
            }
        }

        /// <summary>
        /// 关闭设备时清空全部名称
        /// </summary>
        public void RestSaveNames()
        {
            // Counts 1..40 rather than 0..39 because setSaveName subtracts one.
            for (int i = 1; i <= names.Length; i++)
            {
                setSaveName(i, "");
            }
        }

        /// <summary>
        /// Each NameN setter goes through setSaveName, so writes from a binding get the same
        /// equality check and notification as calls from code.
        /// </summary>
        public string Name1 { get { return names[0]; } set { setSaveName(1, value); } }
        public string Name2 { get { return names[1]; } set { setSaveName(2, value); } }
        public string Name3 { get { return names[2]; } set { setSaveName(3, value); } }
        public string Name4 { get { return names[3]; } set { setSaveName(4, value); } }
        public string Name5 { get { return names[4]; } set { setSaveName(5, value); } }
        public string Name6 { get { return names[5]; } set { setSaveName(6, value); } }
        public string Name7 { get { return names[6]; } set { setSaveName(7, value); } }
        public string Name8 { get { return names[7]; } set { setSaveName(8, value); } }
        public string Name9 { get { return names[8]; } set { setSaveName(9, value); } }
        public string Name10 { get { return names[9]; } set { setSaveName(10, value); } }
        public string Name11 { get { return names[10]; } set { setSaveName(11, value); } }
        public string Name12 { get { return names[11]; } set { setSaveName(12, value); } }
        public string Name13 { get { return names[12]; } set { setSaveName(13, value); } }
        public string Name14 { get { return names[13]; } set { setSaveName(14, value); } }
        public string Name15 { get { return names[14]; } set { setSaveName(15, value); } }
        public string Name16 { get { return names[15]; } set { setSaveName(16, value); } }
        public string Name17 { get { return names[16]; } set { setSaveName(17, value); } }
        public string Name18 { get { return names[17]; } set { setSaveName(18, value); } }
        public string Name19 { get { return names[18]; } set { setSaveName(19, value); } }
        public string Name20 { get { return names[19]; } set { setSaveName(20, value); } }
        public string Name21 { get { return names[20]; } set { setSaveName(21, value); } }
        public string Name22 { get { return names[21]; } set { setSaveName(22, value); } }
        public string Name23 { get { return names[22]; } set { setSaveName(23, value); } }
        public string Name24 { get { return names[23]; } set { setSaveName(24, value); } }
        public string Name25 { get { return names[24]; } set { setSaveName(25, value); } }
        public string Name26 { get { return names[25]; } set { setSaveName(26, value); } }
        public string Name27 { get { return names[26]; } set { setSaveName(27, value); } }
        public string Name28 { get { return names[27]; } set { setSaveName(28, value); } }
        public string Name29 { get { return names[28]; } set { setSaveName(29, value); } }
        public string Name30 { get { return names[29]; } set { setSaveName(30, value); } }
        public string Name31 { get { return names[30]; } set { setSaveName(31, value); } }
        public string Name32 { get { return names[31]; } set { setSaveName(32, value); } }
        public string Name33 { get { return names[32]; } set { setSaveName(33, value); } }
        public string Name34 { get { return names[33]; } set { setSaveName(34, value); } }
        public string Name35 { get { return names[34]; } set { setSaveName(35, value); } }
        public string Name36 { get { return names[35]; } set { setSaveName(36, value); } }
        public string Name37 { get { return names[36]; } set { setSaveName(37, value); } }
        public string Name38 { get { return names[37]; } set { setSaveName(38, value); } }
        public string Name39 { get { return names[38]; } set { setSaveName(39, value); } }
        public string Name40 { get { return names[39]; } set { setSaveName(40, value); } }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Handlers run synchronously on the thread that changed the name, before setSaveName
        /// returns.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
