using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls.Primitives;
using 上位机控制程序1.MyTool;

namespace 上位机控制程序1.Page
{
    /// <summary>
    /// One output channel's 10-band EQ page (OutEQ10Window). It is the channel EQ page of the inputs
    /// (Page_Input_Tongdao_one, its layout and code) with the output flag set, as EQWindow44 does
    /// for its output pages, plus the channel's mute.
    /// </summary>
    public class Page_Output_Tongdao_one_10 : Page_Input_Tongdao_one
    {
        public static readonly DependencyProperty MuteProperty = DependencyProperty.Register("Mute", typeof(bool), typeof(Page_Output_Tongdao_one_10),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// The output channel's mute.
        /// </summary>
        public bool Mute
        {
            get { return (bool)GetValue(MuteProperty); }
            set { SetValue(MuteProperty, value); }
        }

        public Page_Output_Tongdao_one_10()
        {
            Set_in_out_flag(1);
        }

        /// <summary>
        /// The page holding the channel bypass (this page).
        /// </summary>
        public Page_Input_Tongdao_one H
        {
            get { return this; }
        }

        public EQ_Math EqMath_H
        {
            get { return eq_math; }
        }

        public List<Thumb> thumbs_H
        {
            get { return thumbs; }
        }

        public void Init_TypeH()
        {
            Init_Type();
        }
    }
}
