/*
 * Stores the latest analyser levels as doubles and signals each new set by toggling RefreshFlag.
 */
using System.Windows;

namespace 上位机控制程序1.Variable
{
    /// <summary>
    /// The latest real-time analyser levels. RefreshFlag flips on every update so a bound view
    /// redraws.
    /// </summary>
    public class RTA_Data : DependencyObject
    {
        public double[] RTANums = new double[0];

        public static readonly DependencyProperty RefreshFlagProperty = DependencyProperty.Register(
"RefreshFlag", typeof(bool), typeof(RTA_Data), new PropertyMetadata(false));
        public bool RefreshFlag
        {
            get { return (bool)GetValue(RefreshFlagProperty); }
            set { SetValue(RefreshFlagProperty, value); }
        }

        public void setRTANums(float[] nums)
        {
            // Null input keeps the previous levels and leaves RefreshFlag unchanged.
            if (nums == null)
            {
                return;
            }
            // A fresh array is built and swapped in, so a reader still holding the old RTANums
            // keeps a complete set.
            double[] temp = new double[nums.Length];
            for (int i = 0; i < nums.Length; i++)
            {
                temp[i] = nums[i];
            }
            RTANums = temp;
            RefreshFlag = !RefreshFlag;
        }
    }
}
