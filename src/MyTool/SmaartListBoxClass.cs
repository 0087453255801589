/*
 * Holds the display state of one list entry as WPF dependency properties (three on/off flags, a
 * play flag and two brushes), so bindings on these values are told when they change. Name is a
 * plain property and sends no change notice.
 */
using System.Windows;
using System.Windows.Media;

namespace 上位机控制程序1.MyTool
{
    /// <summary>
    /// Deriving from DependencyObject ties each instance to the thread that created it, so its
    /// dependency properties must be read and written on that thread.
    /// </summary>
    public class SmaartListBoxClass : DependencyObject
    {
        public string Name { get; set; }

        public bool Magnidude
        {
            get { return (bool)GetValue(MagnidudeProperty); }
            set { SetValue(MagnidudeProperty, value); }
        }

        public bool Phase
        {
            get { return (bool)GetValue(PhaseProperty); }
            set { SetValue(PhaseProperty, value); }
        }

        public bool Inverted
        {
            get { return (bool)GetValue(InvertedProperty); }
            set { SetValue(InvertedProperty, value); }
        }

        public Brush Magnidude_Color
        {
            get { return (Brush)GetValue(Magnidude_ColorProperty); }
            set { SetValue(Magnidude_ColorProperty, value); }
        }

        public Brush Phase_Color
        {
            get { return (Brush)GetValue(Phase_ColorProperty); }
            set { SetValue(Phase_ColorProperty, value); }
        }

        public bool IsPlay
        {
            get { return (bool)GetValue(IsPlayProperty); }
            set { SetValue(IsPlayProperty, value); }
        }

        /// <summary>
        /// Each registered name matches its wrapper property above. The wrappers only call GetValue
        /// and SetValue, so bindings and direct SetValue calls skip them; extra logic put in a
        /// wrapper would not run for those writes.
        /// </summary>
        public static readonly DependencyProperty MagnidudeProperty =
            DependencyProperty.Register("Magnidude", typeof(bool), typeof(SmaartListBoxClass), new PropertyMetadata(false));

        public static readonly DependencyProperty PhaseProperty =
            DependencyProperty.Register("Phase", typeof(bool), typeof(SmaartListBoxClass), new PropertyMetadata(false));

        public static readonly DependencyProperty InvertedProperty =
            DependencyProperty.Register("Inverted", typeof(bool), typeof(SmaartListBoxClass), new PropertyMetadata(false));

        /// <summary>
        /// Both brushes default to null, so anything bound to them paints nothing until a brush is
        /// assigned.
        /// </summary>
        public static readonly DependencyProperty Magnidude_ColorProperty =
            DependencyProperty.Register("Magnidude_Color", typeof(Brush), typeof(SmaartListBoxClass), new PropertyMetadata(null));

        public static readonly DependencyProperty Phase_ColorProperty =
            DependencyProperty.Register("Phase_Color", typeof(Brush), typeof(SmaartListBoxClass), new PropertyMetadata(null));

        /// <summary>
        /// IsPlay, like the other flags, reads false until it is set.
        /// </summary>
        public static readonly DependencyProperty IsPlayProperty =
            DependencyProperty.Register("IsPlay", typeof(bool), typeof(SmaartListBoxClass), new PropertyMetadata(false));
    }
}
