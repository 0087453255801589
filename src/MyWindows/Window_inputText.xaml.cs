using System.Windows;
using System.Windows.Input;

namespace 上位机控制程序1.MyWindows
{
    /// <summary>
    /// Window_inputText.xaml 的交互逻辑
    /// </summary>
    public partial class Window_inputText : Window
    {
        bool onlyEnglish = false;

        public Window_inputText()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Lets only ASCII characters be typed (names the device shows in English only).
        /// </summary>
        public void setOnlyEnglish()
        {
            onlyEnglish = true;
            InputMethod.SetIsInputMethodEnabled(tb_text, false);
        }

        /// <summary>
        /// Asks for a text, starting from text. Returns the typed text on OK and "" on cancel,
        /// so an emptied field and a cancel both tell the caller to do nothing.
        /// </summary>
        public string showTextMessage(string title, string tip, string text)
        {
            string s = showTextMessage_null(title, tip, text);
            return s == null ? "" : s;
        }

        /// <summary>
        /// As showTextMessage, but cancel returns null, so OK on an emptied field gives "".
        /// </summary>
        public string showTextMessage_null(string title, string tip, string text)
        {
            la_title.Content = title;
            tb_tip.Text = tip;
            tb_text.Text = text;
            if (Owner == null)
                MainWindow.setOwner(this);
            WindowStartupLocation = Owner != null ? WindowStartupLocation.CenterOwner : WindowStartupLocation.CenterScreen;
            if (ShowDialog() == true)
                return tb_text.Text;
            return null;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            tb_text.Focus();
            tb_text.SelectAll();
        }

        private void tb_text_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            if (!onlyEnglish)
                return;
            foreach (char c in e.Text)
            {
                if (c > 127)
                    e.Handled = true;
            }
        }

        private void Button_OK_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
                DragMove();
        }
    }
}
