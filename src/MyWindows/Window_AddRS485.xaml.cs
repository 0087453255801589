/*
 * Asks for an RS485 address, accepts only digit keystrokes, and checks that the number is between
 * 1 and 254 and not already in Udp.UDP.Rs485.RS485_Pdata. It then sends a refresh for that address
 * and pauses. Adding succeeds when the address then appears in the map. Messages are set as
 * resource references so they follow the loaded dictionary.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace 上位机控制程序1.MyWindows
{
    /// <summary>
    /// Window_AddRS485.xaml 的交互逻辑
    /// </summary>
    public partial class Window_AddRS485 : Window
    {
        private string rs_adr = "";
        public Window_AddRS485()
        {
            InitializeComponent();
        }
        private void PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            string inputChar = e.Text;
            int input = -1;
            // Each typed character must parse as an integer, so letters, signs and spaces are
            // rejected at input time.
            if (!int.TryParse(inputChar,out input))
            {
                e.Handled = true;
            }
        }

        private void TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox tb = sender as TextBox;
            this.rs_adr = tb.Text;
        }

        private void Button_Colose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            int input = 0;
            if (!int.TryParse(this.rs_adr, out input))
            {
                this.la_tip.SetResourceReference(Label.ContentProperty, "Invalid_Inputs");
                return;
            }
            // Rejects 0 and 255 upward, so the cast to byte below keeps the value unchanged.
            if (input >= 255 || input == 0)
            {
                this.la_tip.SetResourceReference(Label.ContentProperty, "Out_Of_Range");
                return;
            }
            byte adr = (byte)input;
            if (Udp.UDP.Rs485.RS485_Pdata.ContainsValue(adr)) {
                this.la_tip.SetResourceReference(Label.ContentProperty, "Occupied");
                return;
            }
            Udp.UDP.Rs485.Sendrefrash(adr);
            MainWindow.Sleep(500);
            // The same map is checked again after the pause; the address counts as added only if a
            // reply put it there.
            if (Udp.UDP.Rs485.RS485_Pdata.ContainsValue(adr)) {
                this.la_tip.SetResourceReference(Label.ContentProperty, "Add_Successfully");
            }
            else {
                this.la_tip.SetResourceReference(Label.ContentProperty, "Add_Failed");
            }
        }

        private void tb_text_GotFocus(object sender, RoutedEventArgs e)
        {
            this.la_tip.SetResourceReference(Label.ContentProperty, "RS485_Range");
        }
    }
}
