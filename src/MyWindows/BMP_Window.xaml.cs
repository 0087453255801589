// Written for the "BMP" command of ControlWindow (rank 2 only): a picture of the
// window that was active when it opened, saved as a .bmp file.
using System.IO;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace 上位机控制程序1.MyWindows
{
    public partial class BMP_Window : Window
    {
        RenderTargetBitmap bitmap;

        public BMP_Window()
        {
            InitializeComponent();
            // Captures the first active window found while this one is being built, at its
            // laid-out size and 96 DPI; if none is active, bitmap stays null and Save does
            // nothing.
            foreach (Window w in Application.Current.Windows)
            {
                if (w.IsActive && w.ActualWidth > 0 && w.ActualHeight > 0)
                {
                    bitmap = new RenderTargetBitmap((int)w.ActualWidth, (int)w.ActualHeight, 96, 96, PixelFormats.Pbgra32);
                    bitmap.Render(w);
                    img_view.Source = bitmap;
                    break;
                }
            }
        }

        private void Button_Save_Click(object sender, RoutedEventArgs e)
        {
            if (bitmap == null)
                return;
            Microsoft.Win32.SaveFileDialog sfd = new Microsoft.Win32.SaveFileDialog();
            sfd.Filter = "(*.bmp)|*.bmp";
            if (sfd.ShowDialog() != true)
                return;
            BmpBitmapEncoder encoder = new BmpBitmapEncoder();
            // Writes the single captured frame; the window closes only after the file has been
            // written, and a cancelled dialog keeps it open.
            encoder.Frames.Add(BitmapFrame.Create(bitmap));
            using (FileStream fs = File.Create(sfd.FileName))
            {
                encoder.Save(fs);
            }
            Close();
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Lets the window be dragged by pressing anywhere on it.
            if (e.LeftButton == MouseButtonState.Pressed)
                DragMove();
        }
    }
}
