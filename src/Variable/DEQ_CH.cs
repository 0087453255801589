/*
 * Holds one input channel's dynamic EQ as WPF dependency properties so the interface can bind to
 * them. None of these properties has a change callback, so writing them only updates bindings and
 * never sends anything to the device. Like every DependencyObject, an instance belongs to the
 * thread that created it, and GetValue or SetValue from another thread throws, so values must be
 * written on that thread.
 */
using System.Windows;

namespace 上位机控制程序1.Variable
{
    /// <summary>
    /// The dynamic EQ (expander/compressor) read back for one input channel. Expander and
    /// compressor are the ratios RD_All.setDEQ derives from the three curve points. YN is cleared
    /// by the receive code while it writes the fields.
    /// </summary>
    public class DEQ_CH : DependencyObject
    {
        /// <summary>
        /// YN starts true, and nothing in this class reads it; any effect comes from the code that
        /// sets and checks it.
        /// </summary>
        public static readonly DependencyProperty YNProperty = DependencyProperty.Register(
"YN", typeof(bool), typeof(DEQ_CH), new PropertyMetadata(true));
        public bool YN
        {
            get { return (bool)GetValue(YNProperty); }
            set { SetValue(YNProperty, value); }
        }
        public static readonly DependencyProperty AttackTimeProperty = DependencyProperty.Register(
"AttackTime", typeof(double), typeof(DEQ_CH), new PropertyMetadata(0.0));
        public double AttackTime
        {
            get { return (double)GetValue(AttackTimeProperty); }
            set { SetValue(AttackTimeProperty, value); }
        }
        public static readonly DependencyProperty HoldTimeProperty = DependencyProperty.Register(
"HoldTime", typeof(double), typeof(DEQ_CH), new PropertyMetadata(0.0));
        public double HoldTime
        {
            get { return (double)GetValue(HoldTimeProperty); }
            set { SetValue(HoldTimeProperty, value); }
        }
        public static readonly DependencyProperty ReleaseTimeProperty = DependencyProperty.Register(
"ReleaseTime", typeof(double), typeof(DEQ_CH), new PropertyMetadata(0.0));
        public double ReleaseTime
        {
            get { return (double)GetValue(ReleaseTimeProperty); }
            set { SetValue(ReleaseTimeProperty, value); }
        }
        /// <summary>
        /// Knee is a byte and Threshold a float, unlike the doubles used for the other values, so
        /// callers must cast; a double knee such as 3.9 truncates to 3.
        /// </summary>
        public static readonly DependencyProperty KneeProperty = DependencyProperty.Register(
"Knee", typeof(byte), typeof(DEQ_CH), new PropertyMetadata((byte)0));
        public byte Knee
        {
            get { return (byte)GetValue(KneeProperty); }
            set { SetValue(KneeProperty, value); }
        }
        public static readonly DependencyProperty ThresholdProperty = DependencyProperty.Register(
"Threshold", typeof(float), typeof(DEQ_CH), new PropertyMetadata(0f));
        public float Threshold
        {
            get { return (float)GetValue(ThresholdProperty); }
            set { SetValue(ThresholdProperty, value); }
        }
        /// <summary>
        /// Expander and compressor both default to 1.0, so a channel never read back shows a ratio
        /// of one rather than zero.
        /// </summary>
        public static readonly DependencyProperty ExpanderProperty = DependencyProperty.Register(
"Expander", typeof(double), typeof(DEQ_CH), new PropertyMetadata(1.0));
        public double Expander
        {
            get { return (double)GetValue(ExpanderProperty); }
            set { SetValue(ExpanderProperty, value); }
        }
        public static readonly DependencyProperty compressorProperty = DependencyProperty.Register(
"compressor", typeof(double), typeof(DEQ_CH), new PropertyMetadata(1.0));
        public double compressor
        {
            get { return (double)GetValue(compressorProperty); }
            set { SetValue(compressorProperty, value); }
        }
        /// <summary>
        /// isByPass defaults to false, so a fresh channel reads as active.
        /// </summary>
        public static readonly DependencyProperty isByPassProperty = DependencyProperty.Register(
"isByPass", typeof(bool), typeof(DEQ_CH), new PropertyMetadata(false));
        public bool isByPass
        {
            get { return (bool)GetValue(isByPassProperty); }
            set { SetValue(isByPassProperty, value); }
        }
    }
}
