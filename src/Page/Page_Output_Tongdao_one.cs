using System.Collections.Generic;
using System.Windows.Controls.Primitives;
using 上位机控制程序1.MyTool;

namespace 上位机控制程序1.Page
{
    /// <summary>
    /// One output channel's EQ page (CH_OEQWindow). It is the channel EQ page of the inputs
    /// (Page_Input_Tongdao_one, its layout and code) with the output flag set, as EQWindow44 does
    /// for its output pages. The device's 7-band output EQ fills the first 7 bands.
    /// </summary>
    public class Page_Output_Tongdao_one : Page_Input_Tongdao_one
    {
        public Page_Output_Tongdao_one()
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
