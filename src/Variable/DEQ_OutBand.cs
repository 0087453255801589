/*
 * Holds one band of the rear-board DEQ as eight dependency properties that all share one change
 * callback. The owner passes an action into the constructor. When an unbound property takes a new
 * value, BandPropertyChanged calls that action with the band, and the owner decides whether to
 * send. WPF raises the callback only when the stored value actually differs, so assigning the same
 * value again causes nothing.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace 上位机控制程序1.Variable
{
    /// <summary>
    /// One band of the rear-board DEQ. P1..P4 are the four points of the band's curve (P4 is the
    /// gain with an offset of 21). A change is handed to the owning DEQ_Out, which sends.
    /// </summary>
    public class DEQ_OutBand : DependencyObject
    {
        /// <summary>
        /// A null action is allowed; changes then go nowhere, because the call below uses a
        /// null-conditional invoke.
        /// </summary>
        private readonly Action<DEQ_OutBand> changed;

        public DEQ_OutBand(Action<DEQ_OutBand> changed)
        {
            this.changed = changed;
        }

        public static readonly DependencyProperty AttackTimeProperty = DependencyProperty.Register(
"AttackTime", typeof(double), typeof(DEQ_OutBand), new PropertyMetadata(0.0, BandPropertyChanged));
        public double AttackTime
        {
            get { return (double)GetValue(AttackTimeProperty); }
            set { SetValue(AttackTimeProperty, value); }
        }
        public static readonly DependencyProperty HoldTimeProperty = DependencyProperty.Register(
"HoldTime", typeof(double), typeof(DEQ_OutBand), new PropertyMetadata(0.0, BandPropertyChanged));
        public double HoldTime
        {
            get { return (double)GetValue(HoldTimeProperty); }
            set { SetValue(HoldTimeProperty, value); }
        }
        public static readonly DependencyProperty ReleaseTimeProperty = DependencyProperty.Register(
"ReleaseTime", typeof(double), typeof(DEQ_OutBand), new PropertyMetadata(0.0, BandPropertyChanged));
        public double ReleaseTime
        {
            get { return (double)GetValue(ReleaseTimeProperty); }
            set { SetValue(ReleaseTimeProperty, value); }
        }
        /// <summary>
        /// Knee is a double here but is packed as a byte by the owner, so only whole values from 0
        /// to 255 pass through unchanged.
        /// </summary>
        public static readonly DependencyProperty KneeProperty = DependencyProperty.Register(
"Knee", typeof(double), typeof(DEQ_OutBand), new PropertyMetadata(0.0, BandPropertyChanged));
        public double Knee
        {
            get { return (double)GetValue(KneeProperty); }
            set { SetValue(KneeProperty, value); }
        }
        public static readonly DependencyProperty P1ValueProperty = DependencyProperty.Register(
"P1Value", typeof(double), typeof(DEQ_OutBand), new PropertyMetadata(0.0, BandPropertyChanged));
        public double P1Value
        {
            get { return (double)GetValue(P1ValueProperty); }
            set { SetValue(P1ValueProperty, value); }
        }
        public static readonly DependencyProperty P2ValueProperty = DependencyProperty.Register(
"P2Value", typeof(double), typeof(DEQ_OutBand), new PropertyMetadata(0.0, BandPropertyChanged));
        public double P2Value
        {
            get { return (double)GetValue(P2ValueProperty); }
            set { SetValue(P2ValueProperty, value); }
        }
        public static readonly DependencyProperty P3ValueProperty = DependencyProperty.Register(
"P3Value", typeof(double), typeof(DEQ_OutBand), new PropertyMetadata(0.0, BandPropertyChanged));
        public double P3Value
        {
            get { return (double)GetValue(P3ValueProperty); }
            set { SetValue(P3ValueProperty, value); }
        }
        /// <summary>
        /// Because P4Value defaults to 21, a fresh band packs a P4 point of 21, not 0.
        /// </summary>
        public static readonly DependencyProperty P4ValueProperty = DependencyProperty.Register(
"P4Value", typeof(double), typeof(DEQ_OutBand), new PropertyMetadata(21.0, BandPropertyChanged));
        public double P4Value
        {
            get { return (double)GetValue(P4ValueProperty); }
            set { SetValue(P4ValueProperty, value); }
        }

        private static void BandPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // A bound property never notifies the owner, whatever sets it, so changes to bound
            // values never reach the owner from here.
            if (BindingOperations.IsDataBound(obj, e.Property))
            {
                return;
            }
            DEQ_OutBand band = (DEQ_OutBand)obj;
            // The band passes itself, though DEQ_Out.BandChanged ignores the argument and resends
            // all four bands.
            band.changed?.Invoke(band);
        }
    }
}
