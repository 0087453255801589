/*
 * Keeps eight output names in one array and exposes them both by index and as Name1..Name8 for
 * binding. Every write goes through the one equality check in setOutName, whether it comes from a
 * direct call or a NameN setter, and raises the NameN change for index + 1.
 */
using System.ComponentModel;

namespace 上位机控制程序1.Variable
{
    /// <summary>
    /// 输出通道（扬声器）的自定义名称（下标从 0 开始）。Name1..Name8 供界面绑定。
    /// </summary>
    public class OutNames : INotifyPropertyChanged
    {
        /// <summary>
        /// An index outside 0..7 throws IndexOutOfRangeException in every accessor.
        /// </summary>
        private string[] names = { "", "", "", "", "", "", "", "" };

        public string getOutName(int index)
        {
            return names[index];
        }

        public void setOutName(int index, string name)
        {
            // Unchanged names are skipped, so a binding that writes back the same text raises no
            // further notification.
            if (names[index] != name)
            {
                names[index] = name;
                OnPropertyChanged("Name" + (index + 1));
            }
        }

        /// <summary>
        /// 设备数据里的 16 字节名称
        /// </summary>
        public byte[] getOutNameBytes(int index)
        {
            return Clipboard.getBytes4Str(names[index], 16);
        }

        /// <summary>
        /// 全部名称清空
        /// </summary>
        public void resetOutName()
        {
            // Only names that were not already empty raise a change here.
            for (int i = 0; i < names.Length; i++)
            {
                setOutName(i, "");
            }
        }

        public string Name1 { get { return names[0]; } set { setOutName(0, value); } }
        public string Name2 { get { return names[1]; } set { setOutName(1, value); } }
        public string Name3 { get { return names[2]; } set { setOutName(2, value); } }
        public string Name4 { get { return names[3]; } set { setOutName(3, value); } }
        public string Name5 { get { return names[4]; } set { setOutName(4, value); } }
        public string Name6 { get { return names[5]; } set { setOutName(5, value); } }
        public string Name7 { get { return names[6]; } set { setOutName(6, value); } }
        public string Name8 { get { return names[7]; } set { setOutName(7, value); } }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
