/*
 * Shows a status lamp whose integer State picks one of three looks: green and steady, red and
 * blinking, or orange and blinking. A button steps State forward and wraps it back to 0. The look
 * is applied only when the TextChanged handler runs, not when State itself changes. That handler
 * sets the colour on tipcolor1, starts or replaces an opacity animation on b1, and points T2 at a
 * resource key for its text.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace 上位机控制程序1.Page
{
    /// <summary>
    /// Logica Interaction for Powr_LED.xaml
    /// </summary>
    public partial class Powr_LED : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Registered with a default of 0, so a new lamp starts in the green, non-blinking look
        /// until State is set.
        /// </summary>
        public static readonly DependencyProperty StateProperty = DependencyProperty.Register("State", typeof(int), typeof(Powr_LED), new UIPropertyMetadata(0));
        public int State { get => (int)GetValue(StateProperty); set => SetValue(StateProperty, value); }

        public Powr_LED()
        {
            InitializeComponent();
            // Setting the control as its own DataContext lets the XAML bind directly to State and
            // other members of this instance.
            this.DataContext = this;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Cycles 0 → 1 → 0; the wrap test at 2 means each click toggles between the two lowest
        /// states.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            State++;
            if (State >= 2)
            {
                State = 0;
            }
        }

        private void Grid_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // A fresh animation is built on each call and handed to BeginAnimation, which replaces
            // whatever animation b1's Opacity was running.
            DoubleAnimationUsingKeyFrames _Anima = new DoubleAnimationUsingKeyFrames();


            if (State == 0)
            {
                // The normal branch clears the key frames, so the blinking animation started by a
                // red or orange branch is replaced rather than left running.
                tipcolor1.Color = (Color)ColorConverter.ConvertFromString("#FF0AEC66");
                _Anima.KeyFrames.Clear();
                b1.BeginAnimation(UIElement.OpacityProperty, _Anima);
                // SetResourceReference keeps the text and colour tracking the "normal" and
                // "DefaultColor" resources, so they update if those resources are swapped.
                T2.SetResourceReference(TextBox.TextProperty, "normal");
                T2.SetResourceReference(TextBox.ForegroundProperty, "DefaultColor");
            }
            else if (State == 1)
            {
                tipcolor1.Color = (Color)ColorConverter.ConvertFromString("red");
                _Anima.Duration = new Duration(TimeSpan.FromSeconds(1f));
                // Over the 1 s cycle, opacity falls to 0 by 0.1 s, holds at 0 until 0.4 s, rises
                // to 1 by 0.5 s and then holds at 1 until 1 s, repeating forever.
                _Anima.KeyFrames.Add(new LinearDoubleKeyFrame(0f, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0.1))));
                _Anima.KeyFrames.Add(new LinearDoubleKeyFrame(0f, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0.4))));
                _Anima.RepeatBehavior = RepeatBehavior.Forever;
                _Anima.KeyFrames.Add(new LinearDoubleKeyFrame(1f, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0.5))));
                b1.BeginAnimation(UIElement.OpacityProperty, _Anima);

                T2.SetResourceReference(TextBox.TextProperty, "fault");
                // Assigning a brush directly replaces the earlier resource reference on
                // Foreground. A later return to state 0 has to set the reference again.
                T2.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("red"));
            }
            else if (State == 2) //温升
            {
                tipcolor1.Color = (Color)ColorConverter.ConvertFromString("Orange");
                _Anima.Duration = new Duration(TimeSpan.FromSeconds(1f));
                _Anima.KeyFrames.Add(new LinearDoubleKeyFrame(0f, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0.1))));
                _Anima.KeyFrames.Add(new LinearDoubleKeyFrame(0f, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0.4))));
                _Anima.RepeatBehavior = RepeatBehavior.Forever;
                _Anima.KeyFrames.Add(new LinearDoubleKeyFrame(1f, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0.5))));
                b1.BeginAnimation(UIElement.OpacityProperty, _Anima);
                
                T2.SetResourceReference(TextBox.TextProperty, "Temperature_warning");
                T2.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("Orange"));
            }
            else
            {
                tipcolor1.Color = (Color)ColorConverter.ConvertFromString("#FF0AEC66");
                _Anima.KeyFrames.Clear();
                b1.BeginAnimation(UIElement.OpacityProperty, _Anima);
                T2.SetResourceReference(TextBox.TextProperty, "normal");
                T2.SetResourceReference(TextBox.ForegroundProperty, "DefaultColor");
            }
        }
    }
}
