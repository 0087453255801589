/*
 * Keeps eight input names by index and as Name1..Name8 for binding. Both routes share
 * setSourceName, so each real change raises the NameN event for index + 1.
 */
using System.ComponentModel;

namespace 上位机控制程序1.Variable
{
    /// <summary>
    /// 输入通道的自定义名称（下标从 0 开始）。Name1..Name8 供界面绑定。
    /// </summary>
    public class SourceNames : INotifyPropertyChanged
    {
        /// <summary>
        /// An index outside 0..7 throws IndexOutOfRangeException in every accessor.
        /// </summary>
        private string[] names = { "", "", "", "", "", "", "", "" };

        public string getSourceName(int index)
        {
            return names[index];
        }

        public void setSourceName(int index, string name)
        {
            // Equal text is ignored, so writing a name back through a binding raises nothing.
            if (names[index] != name)
            {
                names[index] = name;
                OnPropertyChanged("Name" + (index + 1));
            }
        }

        /// <summary>
        /// 设备数据里的 16 字节名称
        /// </summary>
        public byte[] getSourceNameBytes(int index)
        {
            // The same fixed 16-byte length is passed to Clipboard.getBytes4Str for every index.
            return Clipboard.getBytes4Str(names[index], 16);
        }

        public string Name1 { get { return names[0]; } set { setSourceName(0, value); } }
        public string Name2 { get { return names[1]; } set { setSourceName(1, value); } }
        public string Name3 { get { return names[2]; } set { setSourceName(2, value); } }
        public string Name4 { get { return names[3]; } set { setSourceName(3, value); } }
        public string Name5 { get { return names[4]; } set { setSourceName(4, value); } }
        public string Name6 { get { return names[5]; } set { setSourceName(5, value); } }
        public string Name7 { get { return names[6]; } set { setSourceName(6, value); } }
        public string Name8 { get { return names[7]; } set { setSourceName(7, value); } }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
