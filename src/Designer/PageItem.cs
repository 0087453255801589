using System;
using System.ComponentModel;
using System.Windows.Controls;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1.Designer
{
    /// <summary>
    /// One tab of DesignerWindow: its header, its content (a Frame holding a page, or a control),
    /// its position in the tab list and, for a group page, the record it is saved into.
    /// IsRemoved tells whether the tab is one the user may close; the fixed tabs pass false.
    /// </summary>
    public class PageItem : INotifyPropertyChanged
    {
        private string header;
        private object content;
        private int id;

        public bool IsRemoved = true;
        public Action SaveAction;
        public SaveGroup_Table SaveGroup;

        public PageItem()
        {
        }

        public PageItem(string header, Frame frame)
        {
            this.header = header;
            this.content = frame;
        }

        public PageItem(string header, Frame frame, bool isRemoved) : this(header, frame)
        {
            IsRemoved = isRemoved;
        }

        public string Header
        {
            get { return header; }
            set
            {
                if (header != value)
                {
                    header = value;
                    OnPropertyChanged("Header");
                }
            }
        }

        public object Content
        {
            get { return content; }
            set
            {
                if (content != value)
                {
                    content = value;
                    OnPropertyChanged("Content");
                }
            }
        }

        /// <summary>
        /// The tab's index in DesignerWindow.PageItems; the close button carries it in its Tag.
        /// </summary>
        public int ID
        {
            get { return id; }
            set
            {
                if (id != value)
                {
                    id = value;
                    OnPropertyChanged("ID");
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
