/*
 * Drives one channel's ten-segment EQ editor: a canvas with ten draggable thumbs (high-pass at
 * index 0, eight bands, low-pass at index 9) and a row of My_EQ panels holding type, frequency,
 * boost and Q. Thumb drags, Enter in the text boxes, mouse wheels, the Q slider and type or bypass
 * changes update the EQ_Math model in eq_math, redraw its curves, then fill the shared header sh
 * and hand a payload to send. send forwards to UDP.send only after UserControl_SizeChanged has set
 * init_flag, and only while senddata_flag is clear. Link_Tool, Fakedata_Link_Tool and
 * Delete_Link_Tool bind, copy and unbind another page's panels against
 * QuanJu.allInput_tongdao_one. When a channel is linked, only the page whose chx equals
 * QuanJu.This_TONGDAO transmits.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using 上位机控制程序1.MyTool;
using 上位机控制程序1.Udp;

namespace 上位机控制程序1.Page
{
    /// <summary>
    /// Page_Input_Tongdao_one.xaml 的交互逻辑
    /// </summary>

    public partial class Page_Input_Tongdao_one : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Delete_Link_Tool raises this to 1 while it copies values back, so send drops anything
        /// the change events it triggers try to transmit. At 0, sends go through.
        /// </summary>
        public int senddata_flag = 0;//发送参数锁
        /// <summary>
        /// Stays 0 until the first UserControl_SizeChanged finishes. While it is 0, send transmits
        /// nothing and My_EQ_SelectionChanged returns at once, so type changes during construction
        /// and first layout stay local.
        /// </summary>
        public int init_flag = 0;//初始化数据所需的锁
        public int tongdao=0;//当前通道，便于添加时赋值

        /// <summary>
        /// Last channel-bypass value chosen in tongdaoBypass_Click: 1 when the channel bypass box
        /// was checked, 0 when it was cleared.
        /// </summary>
        public byte CH_Bypass = 0;//判断bypass
        public bool QuanJu_flag = false;//全局
        public Page_Input_Tongdao_one link_tongdao = null;

        /// <summary>
        /// Items for the HP and LP type boxes. Both end boxes share this one collection, so
        /// trimming or refilling it in UserControl_Loaded changes both at once.
        /// </summary>
        ObservableCollection<HorL_Combobox> list_HorL = new ObservableCollection<HorL_Combobox>();
        /// <summary>
        /// Items for the eight band type boxes. Other methods rely on this order by index: 1 and 2
        /// (the shelves) get narrower Q limits, 0 to 2 may move vertically, and 3 and above are
        /// pinned to the centre line.
        /// </summary>
        ObservableCollection<Duan_Combobox> list_Duan = new ObservableCollection<Duan_Combobox>();

        /// <summary>
        /// Curve model for the ten segments. Its My_EQs and EQ_duan_list share one index with this
        /// page's thumbs: 0 is HP, 1 to 8 are EQ1 to EQ8, 9 is LP.
        /// </summary>
        public EQ_Math eq_math = new EQ_Math(10);//局部变量EQ数据
        /// <summary>
        /// Draggable nodes on canvas1, one per segment. Each Tag holds the segment index as a
        /// string, and the handlers parse it back to find their segment.
        /// </summary>
        public List<Thumb> thumbs = new List<Thumb>();//局部变量EQ的节点

        /// <summary>
        /// Vertical frequency grid lines from UserControl_Loaded, kept so a later load can remove
        /// them from canvas1 before drawing new ones.
        /// </summary>
        private List<Line> EQxLines = new List<Line> { };
        /// <summary>
        /// Horizontal level grid lines, removed and rebuilt on every resize.
        /// </summary>
        private List<Line> EQyLines = new List<Line> { };

        /// <summary>
        /// After the constructor runs, this holds the Canvas.Left setter built for the last thumb
        /// (LP).
        /// </summary>
        public Setter testsetter = null;

        /// <summary>
        /// Packet header shared by every sender on this page. Each handler overwrites
        /// Function_code, Segment, Status_code and Link before calling send, and any field a
        /// handler leaves alone keeps the previous handler's value. chx is set in the constructor
        /// but replaced with the current channel on each resize.
        /// </summary>
        Struct_test.structHeader sh = new Struct_test.structHeader();
        /// <summary>
        /// Counts drag events. Thumb_DragDelta sends only once the count passes 10, which is every
        /// eleventh event, and then resets it to 0.
        /// </summary>
        private int delayCount = 0;//延时发送参数
        /// <summary>
        /// Counts drag events between curve redraws. Thumb_DragDelta rebuilds the curves on every
        /// fourth event.
        /// </summary>
        private int numCount = 0;//设定阈值，延时刷新sum多项式
        /// <summary>
        /// Held at 1 around the type copy in Delete_Link_Tool so that My_EQ_SelectionChanged
        /// ignores that change.
        /// </summary>
        private int typelinkflag = 0;//链接后设定搜索类型的标志位

        /// <summary>
        /// Debounce pair for HP frequency wheel input. Each wheel event re-arms pulleyStop;
        /// pulleySearchStop is false while a PulleyPaging wait is running.
        /// </summary>
        private bool pulleyStop = true;
        private bool pulleySearchStop = true;
        /// <summary>
        /// Builds the header, ties the ten panels and thumbs to eq_math, fills the type boxes and
        /// attaches every handler. Positions set here are defaults, because the canvas has not been
        /// measured yet.
        /// </summary>
        public Page_Input_Tongdao_one()
        {
            // Fixed first header byte and the input direction 0x00. Set_in_out_flag can change the
            // direction later, which also switches link_EQ and the Clipboard side used by the
            // bypass switch.
            sh.Head = 0x55;
            sh.in_out_flag = 0x00;
            InitializeComponent();
            this.DataContext = this;
            string intnum;
            // The channel number is the single character at position 10 of the control's Name,
            // parsed as a byte. A name whose eleventh character is 3 gives chx 3; an empty name
            // gives 0xFE.
            if (this.Name != "")
            {
                intnum = this.Name.Substring(10, 1);
                sh.chx = byte.Parse(intnum);

            }
            else
            {
                sh.chx = 0xFE;
            }
            
            //设置默认canvas下，ActualHeight、ActualWidth
            eq_math.canvas_ActualHeight = 458.24;
            // Canvas size assumed until layout runs. The thumb defaults below and the 229.12
            // fallback in UserControl_Loaded are both derived from the 458.24 height (229.12 is
            // half of it).
            eq_math.canvas_ActualWidth = 1107.3;
            //绑定
            eq_math.My_EQs.Add(this.HP);
            // The order of these ten adds fixes the segment index used everywhere: HP first (0),
            // EQ1 to EQ8 next (1 to 8), LP last (9).
            eq_math.My_EQs.Add(this.EQ1);
            eq_math.My_EQs.Add(this.EQ2);
            eq_math.My_EQs.Add(this.EQ3);
            eq_math.My_EQs.Add(this.EQ4);
            eq_math.My_EQs.Add(this.EQ5);
            eq_math.My_EQs.Add(this.EQ6);
            eq_math.My_EQs.Add(this.EQ7);
            eq_math.My_EQs.Add(this.EQ8);
            eq_math.My_EQs.Add(this.LP);

            // Eleven end-filter choices; SelectedValuePath makes the shorthand the selected value
            // and fullname the displayed text.
            list_HorL.Add(new HorL_Combobox { fullname = "12dB_Butterworth", shorthand = "BW-12" });
            list_HorL.Add(new HorL_Combobox { fullname = "12dB_Bessel", shorthand = "BE-12" });
            list_HorL.Add(new HorL_Combobox { fullname = "12dB_Linkwitz-Riley", shorthand = "LR-12" });
            list_HorL.Add(new HorL_Combobox { fullname = "18dB_Butterworth", shorthand = "BW-18" });
            list_HorL.Add(new HorL_Combobox { fullname = "24dB_Butterworth", shorthand = "BW-24" });
            list_HorL.Add(new HorL_Combobox { fullname = "24dB_Bessel", shorthand = "BE-24" });
            list_HorL.Add(new HorL_Combobox { fullname = "24dB_Linkwitz-Riley", shorthand = "LR-24" });
            list_HorL.Add(new HorL_Combobox { fullname = "36dB_Butterworth", shorthand = "BW-36" });
            list_HorL.Add(new HorL_Combobox { fullname = "48dB_Butterworth", shorthand = "BW-48" });
            list_HorL.Add(new HorL_Combobox { fullname = "48dB_Bessel", shorthand = "BE-48" });
            list_HorL.Add(new HorL_Combobox { fullname = "48dB_Linkwitz-Riley", shorthand = "LR-48" });

            // Eleven band filter types. Peak, LS and HS (indexes 0 to 2) are the only ones whose
            // thumb may leave the centre line.
            list_Duan.Add(new Duan_Combobox { fullname = "Peaking", shorthand = "Peak" });
            list_Duan.Add(new Duan_Combobox { fullname = "Low_Shelf", shorthand = "LS" });
            list_Duan.Add(new Duan_Combobox { fullname = "High_Shelf", shorthand = "HS" });
            list_Duan.Add(new Duan_Combobox { fullname = "All_Pass-1st", shorthand = "AP-1" });
            list_Duan.Add(new Duan_Combobox { fullname = "All_Pass-2nd", shorthand = "AP-2" });
            list_Duan.Add(new Duan_Combobox { fullname = "General_Low", shorthand = "GL" });
            list_Duan.Add(new Duan_Combobox { fullname = "General_High", shorthand = "GH" });
            list_Duan.Add(new Duan_Combobox { fullname = "Butterworth_Low", shorthand = "BW-L" });         
            list_Duan.Add(new Duan_Combobox { fullname = "Butterworth_High", shorthand = "BW-H" });
            list_Duan.Add(new Duan_Combobox { fullname = "Bessel_Low", shorthand = "BE-L" });  
            list_Duan.Add(new Duan_Combobox { fullname = "Bessel_High", shorthand = "BE-H" });

            // The ends (0 and 9) get the high/low-pass list and the middle eight get the band
            // list.
            for (int i = 0; i < 10; i++)
            {
                // Items is cleared first because WPF refuses to set ItemsSource on an ItemsControl
                // that still holds direct items.
                eq_math.My_EQs[i].EQ_Type.Items.Clear();
                if (i == 0 || i == 9)
                {
                    eq_math.My_EQs[i].EQ_Type.DisplayMemberPath = "fullname";
                    eq_math.My_EQs[i].EQ_Type.SelectedValuePath = "shorthand";
                    eq_math.My_EQs[i].EQ_Type.ItemsSource = list_HorL;
                }
                else
                {
                    eq_math.My_EQs[i].EQ_Type.DisplayMemberPath = "fullname";
                    eq_math.My_EQs[i].EQ_Type.SelectedValuePath = "shorthand";
                    eq_math.My_EQs[i].EQ_Type.ItemsSource = list_Duan;
                }
               
            }

            // Creates the ten 30×30 thumbs. The 30-pixel size is why the drag limits below use 15
            // (half a thumb) as the edge margin.
            for (int i = 0; i < 10; i++)
            {
                Thumb thumb = new Thumb();
                thumb.Width = 30;
                thumb.Height = 30;
                thumb.FontSize = 18;
                thumb.FontFamily = new FontFamily("Arial");
                thumbs.Add(thumb);

                // Stores the index as text; Thumb_DragDelta, the mouse-up handler and the wheel
                // handler all convert it back with Convert.ToInt32.
                thumbs[i].Tag = i.ToString();
                //判断样式
                if (i == 0)
                {
                    // HP and LP thumbs start on the vertical centre of the assumed canvas: 458.24
                    // / 2 − 15 = 214.12.
                    thumbs[i].Style = (Style)thumbs[i].FindResource("Thumb_IIR_Style_HP");
                    Canvas.SetTop(thumbs[i], eq_math.canvas_ActualHeight / 2 - thumbs[i].Height / 2);
                }
                else if (i == 9)
                {
                    thumbs[i].Style = (Style)thumbs[i].FindResource("Thumb_IIR_Style_LP");
                    Canvas.SetTop(thumbs[i], eq_math.canvas_ActualHeight / 2 - thumbs[i].Height / 2);
                }
                else
                {
                    thumbs[i].Style = (Style)thumbs[i].FindResource("Thumb_IIR_Style");
                    // Only the eight middle thumbs react to the wheel for Q, because
                    // Thumb_PreviewMouseWheel's Q limits assume the band list.
                    thumbs[i].PreviewMouseWheel += new System.Windows.Input.MouseWheelEventHandler(Thumb_PreviewMouseWheel);
                }
                // Every thumb moves through Thumb_DragDelta and sends its final values on
                // mouse-up.
                thumbs[i].DragDelta += new DragDeltaEventHandler(Thumb_DragDelta);
                thumbs[i].PreviewMouseLeftButtonUp += new System.Windows.Input.MouseButtonEventHandler(Thumb_PreviewMouseLeftButtonUp);


            }
               
            //添加事件
            for (int i = 0; i < 10; i++)
            {

                // All ten panels share the same handlers; each handler finds its segment through
                // the EQ_Type combo box's Tag, which is set just below.
                eq_math.My_EQs[i].EQ_Type.SelectionChanged += My_EQ_SelectionChanged;
                eq_math.My_EQs[i].Fre.KeyUp += Fre_KeyUp;
                eq_math.My_EQs[i].Boost.KeyUp += Boost_KeyUp;
                eq_math.My_EQs[i].Q.KeyUp += Q_KeyUp;

                eq_math.My_EQs[i].Fre.MouseWheel += Fre_MouseWheel;
                eq_math.My_EQs[i].Boost.MouseWheel += Boost_MouseWheel;
                eq_math.My_EQs[i].Q.MouseWheel += Q_MouseWheel;
                eq_math.My_EQs[i].slider_Q.ValueChanged += Slider_ValueChanged;

                eq_math.My_EQs[i].bypass.Unchecked += bypass_Unchecked;
                eq_math.My_EQs[i].bypass.Checked += bypass_Checked;
                // Combo box Tag carries the segment index, so the handlers for a panel's text
                // boxes, slider and bypass box can reach it by walking to their common parent.
                eq_math.My_EQs[i].EQ_Type.Tag = i.ToString();

                // Default Q text. UserControl_Loaded reads it back into the model.
                eq_math.My_EQs[i].Q.Text = "1";

            }

            //添加路径
            List<My_EQ> chInputEQs = new List<My_EQ> { this.HP, EQ1, EQ2, EQ3, EQ4, EQ5, EQ6, EQ7, EQ8, this.LP };
            // Lays the thumbs out evenly and binds their canvas position to the matching My_EQ's
            // thumbleft and thumbtop.
            for (int i = 0; i < chInputEQs.Count; i++)
            {
                //拖动改变路径
                chInputEQs[i].thumbtop = eq_math.canvas_ActualHeight / 2 - thumbs[i].Height / 2;
                // Spread evenly across the assumed width: 1107.3 / 10 × i, so EQ3 (i = 3) starts
                // at 332.19 and LP (i = 9) at 996.57.
                chInputEQs[i].thumbleft = eq_math.canvas_ActualWidth / 10 * i;

                // Two-way binding of Canvas.Left to My_EQ.thumbleft, updated on every change, so a
                // position written to either side can reach the other.
                testsetter = new Setter
                {
                    Property = Canvas.LeftProperty,
                    Value = new Binding("thumbleft") { Source = chInputEQs[i], Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged }
                };

                // Same binding for Canvas.Top against thumbtop.
                Setter testsetter2 = new Setter
                {
                    Property = Canvas.TopProperty,
                    Value = new Binding("thumbtop") { Source = chInputEQs[i], Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged }
                };

                Style style;

                // Each new style is based on the same named resource as before, so the thumb keeps
                // its HP, LP or band look and only gains the two position setters.
                if (i == 0)
                {
                    style = new Style
                    {
                        BasedOn = this.FindResource("Thumb_IIR_Style_HP") as Style,
                        Setters =
                    {
                        testsetter,
                        testsetter2
                    },
                        TargetType = thumbs[i].GetType()
                    };
                }
                else if (i == 9)
                {
                    style = new Style
                    {
                        BasedOn = this.FindResource("Thumb_IIR_Style_LP") as Style,
                        Setters =
                    {
                        testsetter,
                        testsetter2
                    },
                        TargetType = thumbs[i].GetType()
                    };
                }
                else
                {
                    style = new Style
                    {
                        BasedOn = this.FindResource("Thumb_IIR_Style") as Style,
                        Setters =
                    {
                        testsetter,
                        testsetter2
                    },
                        TargetType = thumbs[i].GetType()
                    };
                }

                // Replaces the plain style assigned earlier in the constructor with the one
                // carrying the position bindings.
                thumbs[i].Style = style;

            }

        }

        /// <summary>
        /// Wheel over a band thumb steps that band's Q, clamps it to the limits for the current Q
        /// mode and filter type, shows it, then stores, redraws and sends it. Nothing happens while
        /// QuanJu.Q_flag is non-zero or the Q text is not a number.
        /// </summary>
        private void Thumb_PreviewMouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            //鼠标滚轮改变Q
            Thumb t = (Thumb)sender;
            //Q未被解绑时
            if (QuanJu.Q_flag == 0)
            {
                // Segment index from the thumb's Tag; only thumbs 1 to 8 have this handler.
                int index = Convert.ToInt32(t.Tag);
                double Q_num;
                if (!double.TryParse(eq_math.My_EQs[index].Q.Text, out Q_num))
                {
                    return;
                }
                // Ties the slider to the Q text only for the update below; the binding is cleared
                // again once the new value is in place.
                Binding binding1 = new Binding
                {
                    Source = eq_math.My_EQs[index].Q,
                    Path = new PropertyPath("Text"),
                    Mode = BindingMode.OneWay,
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                };
                eq_math.My_EQs[index].slider_Q.SetBinding(Slider.ValueProperty, binding1);
                // Step size grows with Q, counted per 120 units of Delta: below 1 it is 0.01, from
                // 1 to 3 it is 0.1, from 3 to 5 it is 0.2, from 5 to 10 it is 0.3, and above that
                // 1. Example: 2.95 plus one notch up gives 3.05; the next notch, now in the 3-to-5
                // range, gives 3.25.
                if (Q_num < 1)
                {
                    Q_num += e.Delta / 120 * 0.01;
                }
                else if (Q_num >= 1 && Q_num < 3)
                {
                    Q_num += e.Delta / 120 * 0.1;
                }
                else if (Q_num >= 3 && Q_num < 5)
                {
                    Q_num += e.Delta / 120 * 0.2;
                }
                else if (Q_num >= 5 && Q_num < 10)
                {
                    Q_num += e.Delta / 120 * 0.3;
                }
                else
                {
                    Q_num += e.Delta / 120;
                }
                // In Q mode 1 the text is a width value and the limits are 1.13 to 4.17 for the
                // shelves (list index 1 and 2) and 0.1 to 5.25 for other types. Otherwise shelves
                // are held to 0.25 to 1.25 and other types to 0.01 to 20.
                if (QuanJu.Basic1.QType == 1)
                {
                    if (eq_math.My_EQs[index].EQ_Type.SelectedIndex == 1 ||
                        eq_math.My_EQs[index].EQ_Type.SelectedIndex == 2)
                    {
                        Q_num = Q_num >= 4.17 ? 4.17 : Q_num;
                        Q_num = Q_num <= 1.13 ? 1.13 : Q_num;
                    }
                    else
                    {
                        Q_num = Q_num >= 5.25 ? 5.25 : Q_num;
                        Q_num = Q_num <= 0.1 ? 0.1 : Q_num;
                    }

                }
                else
                {
                    if (eq_math.My_EQs[index].EQ_Type.SelectedIndex == 1 ||
                        eq_math.My_EQs[index].EQ_Type.SelectedIndex == 2)
                    {
                        Q_num = Q_num >= 1.25 ? 1.25 : Q_num;
                        Q_num = Q_num <= 0.25 ? 0.25 : Q_num;
                    }
                    else
                    {
                        Q_num = Q_num >= 20 ? 20 : Q_num;
                        Q_num = Q_num <= 0.01 ? 0.01 : Q_num;
                    }               
                }

                // The text keeps the user-facing value; only the model and the packet get the
                // converted one below.
                eq_math.My_EQs[index].Q.Text = Q_num.ToString();
                eq_math.My_EQs[index].slider_Q.Value = double.Parse(eq_math.My_EQs[index].Q.Text);
                BindingOperations.ClearBinding(eq_math.My_EQs[index].slider_Q, Slider.ValueProperty);
                // Mode 1 turns width N into Q = √(2^N) / (2^N − 1). For example N = 1 gives about
                // 1.414 and N = 2 gives 2/3; N = 0 would divide by zero, but the clamps above keep
                // N at 0.1 or more.
                if (QuanJu.Basic1.QType == 1)
                {
                    Q_num = Math.Sqrt(Math.Pow(2, Q_num)) / (Math.Pow(2, Q_num) - 1);
                }

                // The model keeps the converted Q. The curve for this segment is rebuilt first,
                // then the combined curve over all ten.
                eq_math.EQ_duan_list[index].EQduan_Q = Q_num;

                //画line
                eq_math.setPloyLine_one(index);
                // Redraws the summed curve over all ten segments after the single segment has been
                // rebuilt.
                eq_math.setPloyLine(10);

                //发送数据
                sh.Function_code = 34;
                // Function code 34 goes with a Q payload here; send reads a float for this code,
                // so the bare float is passed rather than the struct.
                sh.Segment = (byte)index;
                sh.Status_code = 1;
                Struct_test.Q_data k = new Struct_test.Q_data();
                k.Q_datas = (float)Q_num;

                //链接通道
                sh.Link = LinkFunction.getLinkNum(link_EQ, this.sh.chx);
                // With no link, this page always sends. When linked, only the page for the
                // currently selected channel sends, so linked copies acting on the same change do
                // not each transmit.
                if (sh.Link == 0)//没有链接则判断
                {
                    send(sh, k.Q_datas);
                }
                else
                {
                    //判断是否为独立界面
                    if (sh.chx == QuanJu.This_TONGDAO)
                    {
                        send(sh, k.Q_datas);
                    }
                }

            }            
        }

        //链接其他cs变量
        public void Link_Tool(Page_Input_Tongdao_one link_tongdao)
        {
            // 拖动条目时，其它项的内容也应改变 
            List<My_EQ> MyEQ = new List<My_EQ>() { link_tongdao.HP, link_tongdao.EQ1, link_tongdao.EQ2, link_tongdao.EQ3, link_tongdao.EQ4, link_tongdao.EQ5, link_tongdao.EQ6, link_tongdao.EQ7, link_tongdao.EQ8, link_tongdao.LP };
            // Binds each field of the other page's ten panels two-way to the global input page's
            // panels, so edits on either side show on both. Then it rebuilds this page's model
            // from the global page's thumb positions and Q text.
            List<My_EQ> allMyEQ = new List<My_EQ> { QuanJu.allInput_tongdao_one.HP, QuanJu.allInput_tongdao_one.EQ1, QuanJu.allInput_tongdao_one.EQ2, QuanJu.allInput_tongdao_one.EQ3, QuanJu.allInput_tongdao_one.EQ4, QuanJu.allInput_tongdao_one.EQ5, QuanJu.allInput_tongdao_one.EQ6, QuanJu.allInput_tongdao_one.EQ7, QuanJu.allInput_tongdao_one.EQ8, QuanJu.allInput_tongdao_one.LP };
            for (int i = 0; i < MyEQ.Count; i++)
            {
                Binding binding1 = new Binding
                {
                    Source = allMyEQ[i],
                    Path = new PropertyPath("bypass_IsChecked"),
                    Mode = BindingMode.TwoWay,
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                };
                // Segment bypass flag follows the global page both ways.
                MyEQ[i].SetBinding(My_EQ.bypass_IsCheckedProperty, binding1);


                Binding binding2 = new Binding
                {
                    Source = allMyEQ[i].EQ_Type,
                    Path = new PropertyPath("SelectedIndex"),
                    Mode = BindingMode.TwoWay,
                };
                // Type selection follows the global page. This binding has no explicit trigger;
                // SelectedIndex updates its source on change by default.
                MyEQ[i].EQ_Type.SetBinding(Selector.SelectedIndexProperty, binding2);


                Binding binding3 = new Binding
                {
                    Source = allMyEQ[i].Fre,
                    Path = new PropertyPath("Text"),
                    Mode = BindingMode.TwoWay,
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                };
                // Frequency, boost and Q texts update the global page on every keystroke, not only
                // when focus leaves the box.
                MyEQ[i].Fre.SetBinding(TextBox.TextProperty, binding3);

                Binding binding4 = new Binding
                {
                    Source = allMyEQ[i].Boost,
                    Path = new PropertyPath("Text"),
                    Mode = BindingMode.TwoWay,
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                };
                MyEQ[i].Boost.SetBinding(TextBox.TextProperty, binding4);

                Binding binding5 = new Binding
                {
                    Source = allMyEQ[i].Q,
                    Path = new PropertyPath("Text"),
                    Mode = BindingMode.TwoWay,
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                };
                MyEQ[i].Q.SetBinding(TextBox.TextProperty, binding5);

                Binding binding6 = new Binding
                {
                    Source = allMyEQ[i],
                    Path = new PropertyPath("thumbleft"),
                    Mode = BindingMode.TwoWay,
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                };
                // Thumb positions are bound as well, so the two pages' nodes move together through
                // their style bindings.
                MyEQ[i].SetBinding(My_EQ.thumbleftProperty, binding6);

                Binding binding7 = new Binding
                {
                    Source = allMyEQ[i],
                    Path = new PropertyPath("thumbtop"),
                    Mode = BindingMode.TwoWay,
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                };
                MyEQ[i].SetBinding(My_EQ.thumbtopProperty, binding7);

                Binding binding8 = new Binding
                {
                    Source = QuanJu.allInput_tongdao_one.tongdaoBypass,
                    Path = new PropertyPath("IsChecked"),
                    Mode = BindingMode.TwoWay,
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                };
                // The channel bypass toggle of the other page follows the global one. This is set
                // again on every pass of the loop; the result is the same each time.
                link_tongdao.tongdaoBypass.SetBinding(ToggleButton.IsCheckedProperty, binding8);

                // Boost is the pixel offset of the thumb centre from the canvas middle, positive
                // downward. Example with a 458.24-pixel canvas and top 214.12: 214.12 + 15 −
                // 229.12 = 0.
                eq_math.EQ_duan_list[i].EQduan_Boost = (int)(allMyEQ[i].thumbtop + thumbs[i].Height / 2 - canvas1.ActualHeight / 2);
                // Frequency is stored as the pixel x of the thumb centre; XForHZ turns it back
                // into hertz when needed.
                eq_math.EQ_duan_list[i].EQduan_Hz = (int)(allMyEQ[i].thumbleft + thumbs[i].Width / 2);

                double Q1 = 0.0;

                // Q text that does not parse leaves the model's previous Q in place.
                if (double.TryParse(allMyEQ[i].Q.Text, out Q1))
                {
                    if (QuanJu.Basic1.QType == 1)
                    {
                        Q1 = Math.Sqrt(Math.Pow(2, Q1)) / (Math.Pow(2, Q1) - 1);
                    }

                    eq_math.EQ_duan_list[i].EQduan_Q = Q1;
                }
            }

        }

        //加载传输来数据用于显示
        public void Fakedata_Link_Tool(Page_Input_Tongdao_one link_tongdao, int num)
        {
            // Copies the other page's panels into the global page. If the global canvas has not
            // been laid out, it then overwrites them with the received values in
            // QuanJu.input_Data[num]; otherwise it recomputes the model from thumb pixels.
            List<My_EQ> MyEQ = new List<My_EQ>() { link_tongdao.HP, link_tongdao.EQ1, link_tongdao.EQ2, link_tongdao.EQ3, link_tongdao.EQ4, link_tongdao.EQ5, link_tongdao.EQ6, link_tongdao.EQ7, link_tongdao.EQ8, link_tongdao.LP };
            List<My_EQ> allMyEQ = new List<My_EQ> { QuanJu.allInput_tongdao_one.HP, QuanJu.allInput_tongdao_one.EQ1, QuanJu.allInput_tongdao_one.EQ2, QuanJu.allInput_tongdao_one.EQ3, QuanJu.allInput_tongdao_one.EQ4, QuanJu.allInput_tongdao_one.EQ5, QuanJu.allInput_tongdao_one.EQ6, QuanJu.allInput_tongdao_one.EQ7, QuanJu.allInput_tongdao_one.EQ8, QuanJu.allInput_tongdao_one.LP };
            //判断界面是否显示
            if (canvas1.ActualHeight == 0)
            {
                // Canvas height 0 means the page has not been laid out, so pixel positions cannot
                // be trusted and the received numbers are used instead.
                for (int i = 0; i < allMyEQ.Count; i++)
                {
                    allMyEQ[i].bypass_IsChecked = MyEQ[i].bypass_IsChecked;
                    allMyEQ[i].EQ_Type.SelectedIndex = MyEQ[i].EQ_Type.SelectedIndex;
                    allMyEQ[i].Fre.Text = MyEQ[i].Fre.Text;
                    allMyEQ[i].Boost.Text = MyEQ[i].Boost.Text;
                    allMyEQ[i].Q.Text = MyEQ[i].Q.Text;

                    allMyEQ[i].thumbleft = MyEQ[i].thumbleft;
                    allMyEQ[i].thumbtop = MyEQ[i].thumbtop;


                    // Copied first from the other page; overwritten below from input_Data when
                    // test mode is off, so the received value wins.
                    QuanJu.allInput_tongdao_one.tongdaoBypass.IsChecked = link_tongdao.tongdaoBypass.IsChecked;

                    // Outside test mode the received value for each segment replaces what was just
                    // copied: boost and frequency are turned into pixels, Q is rounded to 2 places
                    // (1.4142 becomes 1.41), and the type is taken as received.
                    if (QuanJu.TestFalge == false)
                    {
                        QuanJu.allInput_tongdao_one.eq_math.EQ_duan_list[i].EQduan_Boost = eq_math.dBForY((double)QuanJu.input_Data[num].input[i].f_boost.boost_datas);
                        QuanJu.allInput_tongdao_one.eq_math.EQ_duan_list[i].EQduan_Hz = eq_math.HzForX((double)QuanJu.input_Data[num].input[i].f_freq.freq_datas);
                        QuanJu.allInput_tongdao_one.eq_math.EQ_duan_list[i].EQduan_Q = Math.Round((double)QuanJu.input_Data[num].input[i].f_Q.Q_datas, 2);
                        QuanJu.allInput_tongdao_one.eq_math.EQ_duan_list[i].EQduan_type = QuanJu.input_Data[num].input[i].f_Type.type_datas;

                        //界面添加数据
                        QuanJu.allInput_tongdao_one.tongdaoBypass.IsChecked = QuanJu.input_Data[num].f_CH_bypass.bypass_datas == 1;

                        //输入音频增益
                        allMyEQ[i].Boost.Text = QuanJu.input_Data[num].input[i].f_boost.boost_datas.ToString();

                        //交叉点频率（26-20480Hz）
                        allMyEQ[i].Fre.Text = ((int)Math.Round((double)QuanJu.input_Data[num].input[i].f_freq.freq_datas, 0)).ToString();


                        //Q 值（0.1-19.98）
                        allMyEQ[i].Q.Text = QuanJu.input_Data[num].input[i].f_Q.Q_datas.ToString();

                        //bypass类型
                        if (QuanJu.allInput_tongdao_one.eq_math.EQ_duan_list[i].EQduan_type < 0)
                        {
                            // A negative received type means the segment is bypassed, and −type −
                            // 1 recovers the index. Example: −3 gives 3 − 1 = 2, which is checked
                            // as bypassed and shown as type 2.
                            QuanJu.allInput_tongdao_one.eq_math.EQ_duan_list[i].EQduan_type = QuanJu.input_Data[num].input[i].f_Type
                                .type_datas * -1 - 1;
                            QuanJu.allInput_tongdao_one.eq_math.My_EQs[i].bypass_IsChecked = true;
                            QuanJu.allInput_tongdao_one.eq_math.My_EQs[i].EQ_Type.SelectedIndex =
                                QuanJu.allInput_tongdao_one.eq_math.EQ_duan_list[i].EQduan_type;
                        }
                        else
                        {
                            QuanJu.allInput_tongdao_one.eq_math.My_EQs[i].bypass_IsChecked = false;
                            QuanJu.allInput_tongdao_one.eq_math.My_EQs[i].EQ_Type.SelectedIndex =
                                QuanJu.input_Data[num].input[i].f_Type.type_datas;
                        }

                        //节点位置
                        allMyEQ[i].thumbleft = eq_math.HzForX((double)QuanJu.input_Data[num].input[i].f_freq.freq_datas) - thumbs[i].Width / 2;
                        // Thumb placed so its centre sits on the received frequency and boost. The
                        // boost offset is measured from the canvas middle, hence the added
                        // half-height.
                        allMyEQ[i].thumbtop = eq_math.dBForY((double)QuanJu.input_Data[num].input[i].f_boost.boost_datas) - thumbs[i].Height / 2 + eq_math.canvas_ActualHeight / 2;
                    }
                }
            }
            else
            {
                for (int i = 0; i < allMyEQ.Count; i++)
                {
                    allMyEQ[i].bypass_IsChecked = MyEQ[i].bypass_IsChecked;
                    allMyEQ[i].EQ_Type.SelectedIndex = MyEQ[i].EQ_Type.SelectedIndex;
                    allMyEQ[i].Fre.Text = MyEQ[i].Fre.Text;
                    allMyEQ[i].Boost.Text = MyEQ[i].Boost.Text;
                    allMyEQ[i].Q.Text = MyEQ[i].Q.Text;

                    allMyEQ[i].thumbleft = MyEQ[i].thumbleft;
                    allMyEQ[i].thumbtop = MyEQ[i].thumbtop;

                    QuanJu.allInput_tongdao_one.tongdaoBypass.IsChecked = link_tongdao.tongdaoBypass.IsChecked;

                    // Laid-out case: the model is computed from the copied thumb pixels, as in
                    // Link_Tool.
                    QuanJu.allInput_tongdao_one.eq_math.EQ_duan_list[i].EQduan_Boost = (int)(MyEQ[i].thumbtop + thumbs[i].Height / 2 - canvas1.ActualHeight / 2);
                    QuanJu.allInput_tongdao_one.eq_math.EQ_duan_list[i].EQduan_Hz = (int)(MyEQ[i].thumbleft + thumbs[i].Width / 2);
                }
            }


        }

        //外部调用
        public void Delete_Link_Tool(Page_Input_Tongdao_one link_tongdao)
        {
            // Undoes Link_Tool for one page. For each field it clears the binding and then writes
            // back the global page's current value, so the page keeps what it was showing. The
            // work runs later on the UI dispatcher.
            List<My_EQ> MyEQ = new List<My_EQ> { link_tongdao.HP, link_tongdao.EQ1, link_tongdao.EQ2, link_tongdao.EQ3, link_tongdao.EQ4, link_tongdao.EQ5, link_tongdao.EQ6, link_tongdao.EQ7, link_tongdao.EQ8, link_tongdao.LP };
            List<My_EQ> allMyEQ = new List<My_EQ> { QuanJu.allInput_tongdao_one.HP, QuanJu.allInput_tongdao_one.EQ1, QuanJu.allInput_tongdao_one.EQ2, QuanJu.allInput_tongdao_one.EQ3, QuanJu.allInput_tongdao_one.EQ4, QuanJu.allInput_tongdao_one.EQ5, QuanJu.allInput_tongdao_one.EQ6, QuanJu.allInput_tongdao_one.EQ7, QuanJu.allInput_tongdao_one.EQ8, QuanJu.allInput_tongdao_one.LP };
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                // Blocks send for the duration of the copy, so the change events raised by these
                // writes transmit nothing.
                senddata_flag = 1;
                for (int i = 0; i < MyEQ.Count; i++)
                    {
                        // ClearBinding removes the value the binding supplied, so each field is
                        // set again right after clearing.
                        BindingOperations.ClearBinding(MyEQ[i], My_EQ.bypass_IsCheckedProperty);
                        MyEQ[i].bypass_IsChecked = allMyEQ[i].bypass_IsChecked;

                        BindingOperations.ClearBinding(MyEQ[i].Fre, TextBox.TextProperty);
                        MyEQ[i].Fre.Text = allMyEQ[i].Fre.Text;

                        BindingOperations.ClearBinding(MyEQ[i].Boost, TextBox.TextProperty);
                        MyEQ[i].Boost.Text = allMyEQ[i].Boost.Text;

                        BindingOperations.ClearBinding(MyEQ[i].Q, TextBox.TextProperty);
                        MyEQ[i].Q.Text = allMyEQ[i].Q.Text;

                        // typelinkflag makes My_EQ_SelectionChanged on this instance return early
                        // while the type is restored.
                        typelinkflag = 1;
                        BindingOperations.ClearBinding(MyEQ[i].EQ_Type, Selector.SelectedIndexProperty);
                        MyEQ[i].EQ_Type.SelectedIndex = allMyEQ[i].EQ_Type.SelectedIndex;
                        typelinkflag = 0;

                        BindingOperations.ClearBinding(MyEQ[i], My_EQ.thumbleftProperty);
                        MyEQ[i].thumbleft = allMyEQ[i].thumbleft;

                        BindingOperations.ClearBinding(MyEQ[i], My_EQ.thumbtopProperty);
                        MyEQ[i].thumbtop = allMyEQ[i].thumbtop;

                        BindingOperations.ClearBinding(link_tongdao.tongdaoBypass, ToggleButton.IsCheckedProperty);
                        link_tongdao.tongdaoBypass.IsChecked = QuanJu.allInput_tongdao_one.tongdaoBypass.IsChecked;

                    }
                // Reopens send only after all ten segments are restored.
                senddata_flag = 0;

            }));
        }

        /// <summary>
        /// Moves a thumb by the drag offset within limits, rewrites the segment's model values and
        /// text boxes from the new pixels, and every eleventh event sends frequency (ends) or
        /// frequency plus boost (bands).
        /// </summary>
        private void Thumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            // The dragged thumb is raised above every other child of its canvas so it stays on top
            // while moving.
            Thumb thumb = (Thumb)sender;
            Canvas parent = thumb.Parent as Canvas;
            if (parent != null)
            {
                var elements = parent.Children.OfType<UIElement>().Where(x => x != sender);
                if (elements.Count() > 0)
                {
                    var max = elements.Max(x => Panel.GetZIndex(x));
                    Panel.SetZIndex(thumb, max + 1);
                }
            }
            // Start from the current position plus this step's offset, then clamp.
            double top = Canvas.GetTop(thumb) + e.VerticalChange;
            double left = Canvas.GetLeft(thumb) + e.HorizontalChange;


            // Top may reach −15, so a 30-pixel thumb's centre can sit on the canvas top edge; the
            // lower limit lets the centre go half a thumb below the bottom edge.
            if (top <= -15)
            {
                top = -15;
            }
            if (top >= canvas1.ActualHeight - thumb.ActualHeight / 2)
            {
                top = canvas1.ActualHeight - thumb.ActualHeight / 2;
            } if (Uesr.IsV_device("115") && Uesr.IsFlow("B"))
            {
                // On this device and flow the x range runs from 5 Hz to 20 kHz, less 15 pixels to
                // centre the thumb. Other setups use the full canvas width with the same
                // half-thumb margins.
                if (left <= eq_math.HzForX(5) - 15)
                {
                    left = eq_math.HzForX(5) - 15;
                }
                if (left >= eq_math.HzForX(20000) - 15)
                {
                    left = eq_math.HzForX(20000) - 15;
                }
            }

            else
            {
                
                
                if (left <= -15)
                {
                    left = -15;
                }
                if (left >= canvas1.ActualWidth - thumb.ActualWidth / 2)
                {
                    left = canvas1.ActualWidth - thumb.ActualWidth / 2;
                }
            }

            // The segment becomes the current one globally; the mouse-up handler reads
            // QuanJu.This_DUAN to know which segment to send.
            int name = Convert.ToInt32(thumb.Tag.ToString());

            sh.Segment = (byte)name;
            QuanJu.This_DUAN = (sbyte)name;
            sh.Status_code = 1;
            delayCount++;

            //根据位置判定BW或者LC
            if (thumb.Tag.ToString() == "0" || thumb.Tag.ToString() == "9")
            {
                // HP and LP only move horizontally, so their top is pinned to the centre and only
                // a frequency packet (code 32) is prepared.
                Canvas.SetTop(thumb, canvas1.ActualHeight / 2 - thumb.Height / 2);
                sh.Function_code = 32;
                Struct_test.freq_data f = new Struct_test.freq_data();
                f.freq_datas = (float)(eq_math.XForHZ(eq_math.EQ_duan_list[name].EQduan_Hz));

                //链接通道
                sh.Link = LinkFunction.getLinkNum(link_EQ, this.sh.chx);
                // Every eleventh drag event sends. Values come from the model stored on the
                // previous event, since this event's position is written to the model further
                // down; the mouse-up handler sends the final position.
                if (delayCount > 10)
                {
                    delayCount = 0;
                    if (sh.Link == 0)//没有链接则判断
                    {
                        send(sh, f);
                    }
                    else
                    {
                        //判断是否为独立界面
                        if (sh.chx == QuanJu.This_TONGDAO)
                        {
                            send(sh, f);
                        }
                    }
                }

            }
            else
            {
                // Peak and the two shelves (type index 0 to 2) may change level; all other types
                // and an empty selection are pinned to the centre.
                if (eq_math.My_EQs[name].EQ_Type.SelectedIndex < 3 && eq_math.My_EQs[name].EQ_Type.SelectedIndex >= 0)
                {
                    Canvas.SetTop(thumb, top);
                }
                else
                {
                    Canvas.SetTop(thumb, canvas1.ActualHeight / 2 - thumb.Height / 2);
                }

                // Bands send frequency and boost together under code 33.
                sh.Function_code = 33;
                Struct_test.filter_freq_and_boost_data fb = new Struct_test.filter_freq_and_boost_data();
                fb.f_boost.boost_datas = (float)(eq_math.YFordb(eq_math.EQ_duan_list[name].EQduan_Boost));
                fb.f_freq.freq_datas = (float)(eq_math.XForHZ(eq_math.EQ_duan_list[name].EQduan_Hz));

                //链接通道
                sh.Link = LinkFunction.getLinkNum(link_EQ, this.sh.chx);
                // Same eleventh-event throttle as the HP/LP branch above.
                if (delayCount > 10)
                {
                    delayCount = 0;
                    if (sh.Link == 0)//没有链接则判断
                    {
                        send(sh, fb);
                    }
                    else
                    {
                        //判断是否为独立界面
                        if (sh.chx == QuanJu.This_TONGDAO)
                        {
                            send(sh, fb);
                        }
                    }
                }
            }


            // The position is written back to the model here, after any send above has used the
            // previous values.
            Canvas.SetLeft(thumb, left);
            eq_math.EQ_duan_list[Convert.ToInt32(thumb.Tag.ToString())].EQduan_Boost =
                Canvas.GetTop(thumb) + thumb.Height / 2 - canvas1.ActualHeight / 2;
            eq_math.EQ_duan_list[Convert.ToInt32(thumb.Tag.ToString())].EQduan_Hz =
                Canvas.GetLeft(thumb) + thumb.Width / 2;

            // Frequency text is rounded to whole hertz; 1000.6 Hz shows as 1001.
            eq_math.My_EQs[name].Fre.Text = ((int)Math.Round(eq_math.XForHZ(eq_math.EQ_duan_list[name].EQduan_Hz), 0)).ToString();

            // The boost text is limited to ±24 dB even when the thumb sits beyond that level.
            if (eq_math.YFordb(eq_math.EQ_duan_list[name].EQduan_Boost) > 24)
            {
                eq_math.My_EQs[name].Boost.Text = "24";
            }
            else if (eq_math.YFordb(eq_math.EQ_duan_list[name].EQduan_Boost) < -24)
            {
                eq_math.My_EQs[name].Boost.Text = "-24";
            }
            else
            {
                eq_math.My_EQs[name].Boost.Text = eq_math.YFordb(eq_math.EQ_duan_list[name].EQduan_Boost).ToString();
            }

            // 阈值设定，实现不同的EQ项都可以控制Path
            numCount++;
            // Curves are rebuilt only on every fourth event, to limit redraw work while dragging.
            if (numCount > 3)
            {
                numCount = 0;
                eq_math.setPloyLine_one(name);
                eq_math.setPloyLine(10);
            }
        }

        /// <summary>
        /// On each size change: hides boost and Q on the end panels, redraws nine horizontal grid
        /// lines, reads all thumb positions into the model, re-adds curves and thumbs to canvas1,
        /// and sets init_flag, which allows sending from then on.
        /// </summary>
        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // 隐藏两端的一个参数
            HP.Boost.Visibility = Visibility.Collapsed;
            HP.Q.Visibility = Visibility.Collapsed;
            LP.Boost.Visibility = Visibility.Collapsed;
            LP.Q.Visibility = Visibility.Collapsed;
            // 画横线
            for (int i = 0; i < EQyLines.Count; i++)
            {
                // Lines from the previous resize are removed before new ones are drawn.
                canvas1.Children.Remove(EQyLines[i]);
            }
            EQyLines.Clear();
            // Nine lines split the height into eight bands; a 458.24-pixel canvas puts them 57.28
            // apart, from 0 to 458.24.
            for (int i = 0; i < 9; i++)
            {
                Line line = new Line();
                line.Stroke = System.Windows.Media.Brushes.Gray;
                line.X1 = 0;
                line.Y1 = canvas1.ActualHeight / 8 * i;
                line.X2 = canvas1.ActualWidth;
                line.Y2 = canvas1.ActualHeight / 8 * i;

                // Lines from an earlier resize are removed above, so each resize keeps nine lines.
                EQyLines.Add(line);
                canvas1.Children.Add(line);
            }


            // 读取当前的增益频率Q参数
            for (int i = 0; i < 10; i++)
            {
                // Model values come back from the thumb pixels, measured from the canvas centre as
                // in Link_Tool, so they follow the new layout.
                eq_math.EQ_duan_list[i].EQduan_Boost = (int)(Canvas.GetTop(thumbs[i]) + thumbs[i].Height / 2 - eq_math.canvas_ActualHeight / 2);
                eq_math.EQ_duan_list[i].EQduan_Hz = (int)(Canvas.GetLeft(thumbs[i]) + thumbs[i].Width / 2);
            }

            //界面拉伸后重新在界面显示path
            sh.Function_code = 27;
            // The header is prepared with code 27 and this channel but not sent here. From now on
            // chx is the current channel rather than the number parsed from the name.
            sh.chx = (byte)QuanJu.This_TONGDAO;
            sh.Segment = 0x00;
            sh.Status_code = 0x02;
            //链接通道
            sh.Link = LinkFunction.getLinkNum(link_EQ, this.sh.chx);
            // Global flag that also lets Slider_ValueChanged send its Q.
            QuanJu.onlyone_flag = 1;
            // 这里和Init类似，确保目前的类型点所减在最上，以防计算多项式的时候，不能完整的画出图
            for (int i = 0; i < 10; i++)
            {
                // Puts the stored types back into the boxes before drawing. On the first resize
                // init_flag is still 0, so My_EQ_SelectionChanged ignores these changes.
                eq_math.My_EQs[i].EQ_Type.SelectedIndex = eq_math.EQ_duan_list[i].EQduan_type;
            }

            // 设置line & path
            eq_math.setPloyLine(10);
            // The main curve is blue here; the phase curve (polyline_XiangWei) is red and is added
            // hidden until XiangWei is checked.
            eq_math.LineColor = (Color)System.Windows.Media.ColorConverter.ConvertFromString("#FF219CF1");
            eq_math.polyline.Stroke = new System.Windows.Media.SolidColorBrush((Color)System.Windows.Media.ColorConverter.ConvertFromString("#FF219CF1"));
            eq_math.polyline_XiangWei.Stroke = new System.Windows.Media.SolidColorBrush(Colors.Red);
            canvas1.SnapsToDevicePixels = true;
            canvas1.Children.Remove(eq_math.path);
            canvas1.Children.Add(eq_math.path);

            canvas1.Children.Remove(eq_math.polyline);
            canvas1.Children.Add(eq_math.polyline);

            canvas1.Children.Remove(eq_math.polyline_XiangWei);
            canvas1.Children.Add(eq_math.polyline_XiangWei);
            //隐藏XieXiangWei折线图
            eq_math.polyline_XiangWei.Visibility = Visibility.Hidden;

            //重新添加节点
            for (int i = 0; i < 10; i++)
            {
                // Each element is removed before it is added because WPF throws when a visual
                // already in the panel is added again. Re-adding puts the thumbs after the curves
                // so they draw on top.
                canvas1.Children.Remove(thumbs[i]);
                canvas1.Children.Add(thumbs[i]);

            }


            // From here on send can transmit and type changes are processed.
            init_flag = 1;
        }

        /// <summary>
        /// Applies the stored type of one segment to its panel. A negative value is read as
        /// bypassed, and −type − 1 gives the index: −1 becomes 0, −4 becomes 3. The decoded index
        /// is written back to the model.
        /// </summary>
        public void Set_Type(int i)
        {
            if (eq_math.EQ_duan_list[i].EQduan_type < 0)
            {
                eq_math.EQ_duan_list[i].EQduan_type = eq_math.EQ_duan_list[i].EQduan_type * -1 - 1;
                eq_math.My_EQs[i].bypass_IsChecked = true;
                eq_math.My_EQs[i].EQ_Type.SelectedIndex = eq_math.EQ_duan_list[i].EQduan_type;
            }
            else
            {
                eq_math.My_EQs[i].bypass_IsChecked = false;
                eq_math.My_EQs[i].EQ_Type.SelectedIndex = eq_math.EQ_duan_list[i].EQduan_type;
            }
        }

        /// <summary>
        /// Same decoding as Set_Type, applied to all ten segments.
        /// </summary>
        public void Init_Type()
        {
            for (int i = 0; i < 10; i++)
            {
                if (eq_math.EQ_duan_list[i].EQduan_type < 0)
                {
                    eq_math.EQ_duan_list[i].EQduan_type = eq_math.EQ_duan_list[i].EQduan_type * -1 - 1;
                    eq_math.My_EQs[i].bypass_IsChecked = true;
                    eq_math.My_EQs[i].EQ_Type.SelectedIndex = eq_math.EQ_duan_list[i].EQduan_type;
                }
                else
                {
                    eq_math.My_EQs[i].bypass_IsChecked = false;
                    eq_math.My_EQs[i].EQ_Type.SelectedIndex = eq_math.EQ_duan_list[i].EQduan_type;
                }
            }
        }

        /// <summary>
        /// Handles a type change on any panel: stores the type, enables or disables the panel's
        /// controls and pins the thumb if the type has no level, redraws, then sends the type and,
        /// after a 10 ms pause, the boost.
        /// </summary>
        private void My_EQ_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Ignored until the first resize has finished.
            if (init_flag != 1)
            {
                return;
            }
            ComboBox combox = (ComboBox)sender;
            // Ignored while nothing is selected or while Delete_Link_Tool restores a linked type.
            if (combox.SelectedIndex < 0 || typelinkflag ==1)
            {
                return;
            }
            eq_math.EQ_duan_list[Convert.ToInt32(combox.Tag.ToString())].EQduan_type = combox.SelectedIndex;

            int EQflag = Convert.ToInt32(combox.Tag.ToString());
            // Frequency is re-read from the thumb's current pixel position.
            eq_math.EQ_duan_list[EQflag].EQduan_Hz = Canvas.GetLeft(thumbs[EQflag]) + thumbs[EQflag].Width / 2;

            // Only bands get their controls rearranged; for HP and LP just the model, curves and
            // packets below apply.
            if (combox.Tag.ToString() != "0" && combox.Tag.ToString() != "9")
            {
                int x = (int)Math.Round((eq_math.XForHZ(eq_math.EQ_duan_list[EQflag].EQduan_Hz)), 0);
                eq_math.My_EQs[EQflag].Fre.Text = (x).ToString();
                // Rules by band list index: 0 to 2 (Peak, LS, HS) have every control enabled; 3
                // (AP-1) has frequency only; 4 to 6 have frequency and Q; 7 and above have
                // frequency only. Every type except 0 to 2 is pinned to the centre with boost text
                // 0.
                if (eq_math.My_EQs[EQflag].EQ_Type.SelectedIndex < 7 && eq_math.My_EQs[EQflag].EQ_Type.SelectedIndex >= 0)
                {
                    if (eq_math.My_EQs[EQflag].EQ_Type.SelectedIndex < 3 && eq_math.My_EQs[EQflag].EQ_Type.SelectedIndex >= 0)
                    {
                        if (eq_math.My_EQs[EQflag].EQ_Type.SelectedIndex == 1 || eq_math.My_EQs[EQflag].EQ_Type.SelectedIndex == 2)
                        {
                            // Shelves (index 1 and 2) cap the Q text at 1.25, the shelf maximum
                            // used outside Q mode 1 by the wheel handler.
                            eq_math.My_EQs[EQflag].Q.Focus();
                            float Q = float.Parse(eq_math.My_EQs[EQflag].Q.Text);
                            if (Q > 1.25)
                            {
                                eq_math.My_EQs[EQflag].Q.Text = "1.25";
                            }
                        }
                        thumbs[EQflag].IsEnabled = true;
                        eq_math.My_EQs[EQflag].Fre.IsEnabled = true;
                        eq_math.My_EQs[EQflag].Q.IsEnabled = true;
                        eq_math.My_EQs[EQflag].Boost.IsEnabled = true;
                        // Boost text shows the current level rounded to one decimal.
                        eq_math.My_EQs[EQflag].Boost.Text = (Math.Round(eq_math.YFordb(eq_math.EQ_duan_list[EQflag].EQduan_Boost), 1)).ToString();
                    }
                    else if (eq_math.My_EQs[EQflag].EQ_Type.SelectedIndex == 3)
                    {
                        thumbs[EQflag].IsEnabled = true;
                        eq_math.My_EQs[EQflag].Fre.IsEnabled = true;
                        eq_math.My_EQs[EQflag].Q.IsEnabled = false;
                        eq_math.My_EQs[EQflag].Boost.IsEnabled = false;

                        // Pinned to the canvas centre, so the boost recomputed below becomes 0.
                        Canvas.SetTop(thumbs[EQflag], canvas1.ActualHeight / 2 - thumbs[EQflag].Height / 2);
                        eq_math.My_EQs[EQflag].Boost.Text = "0";
                    }
                    else
                    {
                        thumbs[EQflag].IsEnabled = true;
                        eq_math.My_EQs[EQflag].Fre.IsEnabled = true;
                        eq_math.My_EQs[EQflag].Q.IsEnabled = true;
                        eq_math.My_EQs[EQflag].Boost.IsEnabled = false;
                        Canvas.SetTop(thumbs[EQflag], canvas1.ActualHeight / 2 - thumbs[EQflag].Height / 2);
                        eq_math.My_EQs[EQflag].Boost.Text = "0";
                    }
                }
                else
                {
                    thumbs[EQflag].IsEnabled = true;
                    eq_math.My_EQs[EQflag].Fre.IsEnabled = true;
                    eq_math.My_EQs[EQflag].Q.IsEnabled = false;
                    eq_math.My_EQs[EQflag].Boost.IsEnabled = false;
                    Canvas.SetTop(thumbs[EQflag], canvas1.ActualHeight / 2 - thumbs[EQflag].Height / 2);
                    eq_math.My_EQs[EQflag].Boost.Text = "0";
                }
            }

            // Boost re-read from the thumb, which may just have been pinned to the centre.
            eq_math.EQ_duan_list[EQflag].EQduan_Boost = (int)(Canvas.GetTop(thumbs[EQflag]) + thumbs[EQflag].Height / 2 - canvas1.ActualHeight / 2);
            int x1 = (int)Math.Round((eq_math.XForHZ(eq_math.EQ_duan_list[EQflag].EQduan_Hz)), 0);
            eq_math.My_EQs[EQflag].Fre.Text = (x1).ToString();

            // Rebuilds this segment's curve and then the combined curve before the packets go out.
            eq_math.setPloyLine_one(EQflag);
            eq_math.setPloyLine(10);

            //发送
            sh.Function_code = 30;
            // Type packet (code 30) for this segment.
            sh.Segment = (byte)EQflag;
            sh.Status_code = 0x01;
            Struct_test.type_data type = new Struct_test.type_data();

            //传输类型（bypass_ON须加负号）
            if (!eq_math.My_EQs[EQflag].bypass.IsChecked == true)
            {
                // A bypassed segment sends −index − 1 instead of the index. Example: type 2
                // bypassed is sent as −3, which Set_Type decodes back to 2.
                type.type_datas = (sbyte)combox.SelectedIndex;
            }
            else
            {
                type.type_datas = (sbyte)((sbyte)combox.SelectedIndex * -1 - 1);
            }
            //链接通道
            sh.Link = LinkFunction.getLinkNum(link_EQ, this.sh.chx);
            if (sh.Link == 0)//没有链接则判断
            {
                send(sh, type);

                // Waits 10 ms between the type packet and the boost packet (code 31) that follows
                // with the same header.
                MainWindow.Sleep(10);

                sh.Function_code = 31;
                Struct_test.boost_data boost = new Struct_test.boost_data();
                boost.boost_datas = (float)(eq_math.YFordb(eq_math.EQ_duan_list[EQflag].EQduan_Boost));
                send(sh, boost);
            }
            else
            {
                //判断是否为独立界面
                if (sh.chx == QuanJu.This_TONGDAO)
                {
                    send(sh, type);

                    MainWindow.Sleep(10);

                    sh.Function_code = 31;
                    Struct_test.boost_data boost = new Struct_test.boost_data();
                    boost.boost_datas = (float)(eq_math.YFordb(eq_math.EQ_duan_list[EQflag].EQduan_Boost));
                    send(sh, boost);
                }
            }

            eq_math.My_EQs[EQflag].Fre.Focus();
        }

        /// <summary>
        /// Segment bypass cleared: the thumb can be dragged again and the plain type index is sent.
        /// The combo box is found as a sibling of the check box under their common parent.
        /// </summary>
        private void bypass_Unchecked(object sender, RoutedEventArgs e)
        {
            // 取消激活
            CheckBox cBox = (CheckBox)sender;
            DependencyObject parentObject = System.Windows.Media.VisualTreeHelper.GetParent(cBox as DependencyObject);
            ComboBox combox = eq_math.GetChildObject<ComboBox>(parentObject, "EQ_Type");
            int EQflag = Convert.ToInt32(combox.Tag);
            thumbs[EQflag].IsEnabled = true;

            //发送
            sh.Function_code = 30;
            sh.Segment = (byte)EQflag;
            sh.Status_code = 0x01;
            Struct_test.type_data type = new Struct_test.type_data();
            type.type_datas = (sbyte)combox.SelectedIndex;
            //链接通道
            sh.Link = LinkFunction.getLinkNum(link_EQ, this.sh.chx);
            if (sh.Link == 0)//没有链接则判断
            {
                send(sh, type);
            }
            else
            {
                //判断是否为独立界面
                if (sh.chx == QuanJu.This_TONGDAO)
                {
                    send(sh, type);
                }
            }

            // The curves are redrawn after the type packet is sent.
            eq_math.setPloyLine_one(EQflag);
            eq_math.setPloyLine(10);
        }

        /// <summary>
        /// Segment bypass set: the thumb is disabled and the type goes out as −index − 1, so type 0
        /// is sent as −1.
        /// </summary>
        private void bypass_Checked(object sender, RoutedEventArgs e)
        {
            //选中激活
            CheckBox cBox = (CheckBox)sender;
            DependencyObject parentObject = System.Windows.Media.VisualTreeHelper.GetParent(cBox as DependencyObject);
            ComboBox combox = eq_math.GetChildObject<ComboBox>(parentObject, "EQ_Type");
            int EQflag = Convert.ToInt32(combox.Tag);
            thumbs[EQflag].IsEnabled = false;
            //发送
            sh.Function_code = 30;
            sh.Segment = (byte)EQflag;
            sh.Status_code = 0x01;
            Struct_test.type_data type = new Struct_test.type_data();
            type.type_datas = (sbyte)(combox.SelectedIndex * -1 - 1);
            //链接通道
            sh.Link = LinkFunction.getLinkNum(link_EQ, this.sh.chx);
            if (sh.Link == 0)//没有链接则判断
            {
                send(sh, type);
            }
            else
            {
                //判断是否为独立界面
                if (sh.chx == QuanJu.This_TONGDAO)
                {
                    send(sh, type);
                }
            }

            eq_math.setPloyLine_one(EQflag);
            eq_math.setPloyLine(10);
        }

        /// <summary>
        /// Enter in a frequency box moves that segment's thumb to the typed whole-hertz value,
        /// redraws and sends it. For HP it also stores the value in Clipboard's input record and
        /// calls getCH_RMS_Auto. Text that does not parse as an integer is ignored.
        /// </summary>
        private void Fre_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                TextBox tbFre = (TextBox)sender;
                DependencyObject parentObject = System.Windows.Media.VisualTreeHelper.GetParent(tbFre as DependencyObject);
                ComboBox combox = eq_math.GetChildObject<ComboBox>(parentObject, "EQ_Type");
                int x = 0;
                if (int.TryParse(tbFre.Text, out x))
                {
                    int EQflag = Convert.ToInt32(combox.Tag);
                    // Model frequency is kept as the x pixel of the typed hertz, truncated to a
                    // whole pixel.
                    eq_math.EQ_duan_list[EQflag].EQduan_Hz = (int)(eq_math.HzForX(x));
                    // Thumb centred on that x by subtracting half its rendered width.
                    Canvas.SetLeft(thumbs[EQflag], eq_math.HzForX(x) - thumbs[EQflag].ActualWidth / 2);

                    eq_math.setPloyLine_one(EQflag);
                    eq_math.setPloyLine(10);

                    //发送数据
                    sh.Function_code = 32;
                    sh.Segment = (byte)EQflag;
                    sh.Status_code = 0x01;
                    Struct_test.freq_data f = new Struct_test.freq_data();
                    // The packet carries the typed hertz, not the pixel.
                    f.freq_datas = x;
                    //链接通道
                    sh.Link = LinkFunction.getLinkNum(link_EQ, this.sh.chx);
                    if (sh.Link == 0)//没有链接则判断
                    {
                        send(sh, f.freq_datas);
                    }
                    else
                    {
                        //判断是否为独立界面
                        if (sh.chx == QuanJu.This_TONGDAO)
                        {
                            send(sh, f.freq_datas);
                        }
                    }
                    
                    // HP频率赋值
                    if (EQflag == 0)
                    {
                        // Only segment 0 (HP) updates the stored HP frequency; it is written to
                        // the current channel's input record, whichever page this is.
                        Clipboard.getCHInput(QuanJu.This_TONGDAO).EQ_HP_Fre = x;
                        Clipboard.getCH_RMS_Auto(QuanJu.This_TONGDAO);
                    }
                }
            }
        }
        /// <summary>
        /// Enter in a boost box moves the thumb to that level and sends the boost under code 31.
        /// Nothing happens while QuanJu.Boost_flag is non-zero or the text is not a number.
        /// </summary>
        private void Boost_KeyUp(object sender, KeyEventArgs e)
        {
            // 在文本框输入回车后，才重新更改位置
            if (e.Key == Key.Return)
            {
                TextBox tbBoost = (TextBox)sender;
                DependencyObject parentObject = System.Windows.Media.VisualTreeHelper.GetParent(tbBoost as DependencyObject);
                ComboBox combox = eq_math.GetChildObject<ComboBox>(parentObject, "EQ_Type");
                double x = 0;
                if (double.TryParse(tbBoost.Text, out x))
                {
                    if (QuanJu.Boost_flag == 0)
                    {
                        int EQflag = Convert.ToInt32(combox.Tag);
                        // dBForY gives the level as a y offset from the canvas centre, which is
                        // the form the model keeps.
                        eq_math.EQ_duan_list[EQflag].EQduan_Boost = eq_math.dBForY(x);
                        // Top = centre + offset − half the thumb, so the thumb's centre lands on
                        // the level.
                        Canvas.SetTop(thumbs[EQflag], canvas1.ActualHeight / 2 + eq_math.dBForY(x) - thumbs[EQflag].ActualHeight / 2);
                        eq_math.setPloyLine_one(EQflag);
                        eq_math.setPloyLine(10);
                        //发送数据
                        sh.Function_code = 31;
                        sh.Segment = (byte)EQflag;
                        sh.Status_code = 0x01;
                        Struct_test.boost_data b = new Struct_test.boost_data();
                        b.boost_datas = (float)x;
                        //链接通道
                        sh.Link = LinkFunction.getLinkNum(link_EQ, this.sh.chx);
                        if (sh.Link == 0)//没有链接则判断
                        {
                            send(sh, b.boost_datas);
                        }
                        else
                        {
                            //判断是否为独立界面
                            if (sh.chx == QuanJu.This_TONGDAO)
                            {
                                send(sh, b.boost_datas);
                            }
                        }
                        
                    }
                }
            }
        }


        /// <summary>
        /// Enter in a Q box stores and sends that Q. In Q mode 1 the typed value is converted with
        /// the same formula as the wheel handler before use. Ignored while QuanJu.Q_flag is
        /// non-zero or the text is not a number.
        /// </summary>
        private void Q_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                TextBox tbQ = (TextBox)sender;
                DependencyObject parentObject = System.Windows.Media.VisualTreeHelper.GetParent(tbQ as DependencyObject);
                ComboBox combox = eq_math.GetChildObject<ComboBox>(parentObject, "EQ_Type");
                double x = 0;

                if (double.TryParse(tbQ.Text, out x))
                {
                    if (QuanJu.Q_flag == 0)
                    {
                        int EQflag = Convert.ToInt32(combox.Tag);
                        //Q转换点
                        if (QuanJu.Basic1.QType == 1)
                        {
                            // Converted only for the model and the packet; the box keeps what was
                            // typed.
                            x = Math.Sqrt(Math.Pow(2, x)) / (Math.Pow(2, x) - 1);
                        }
                        eq_math.EQ_duan_list[EQflag].EQduan_Q = x;
                        eq_math.setPloyLine_one(EQflag);
                        eq_math.setPloyLine(10);
                        //发送
                        sh.Function_code = 34;
                        sh.Segment = (byte)EQflag;
                        sh.Status_code = 0x01;
                        Struct_test.Q_data q = new Struct_test.Q_data();
                        q.Q_datas = (float)x;
                        //链接通道
                        sh.Link = LinkFunction.getLinkNum(link_EQ, this.sh.chx);
                        if (sh.Link == 0)//没有链接则判断
                        {
                            send(sh, q.Q_datas);
                        }
                        else
                        {
                            //判断是否为独立界面
                            if (sh.chx == QuanJu.This_TONGDAO)
                            {
                                send(sh, q.Q_datas);
                            }
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Channel reset: after the user confirms, test mode resets its demo data; the reset
        /// command goes out and the window is disabled around a 1000 ms MainWindow.Sleep.
        /// </summary>
        private void tongdaofuwei_click(object sender, RoutedEventArgs e)
        {
            // Cleared before the confirmation, so it stays false even if the user cancels.
            QuanJu.IsRD_SynData = false;
            // The prompt text is looked up by key in the first merged resource dictionary of the
            // application.
            ResourceDictionary dict = Application.Current.Resources.MergedDictionaries[0];     // 注意index别写错了
            string text1 = (string)dict["tip_to_reset"];
            if (MainWindow.Show_isokWindow(text1) == false) return;
            if (QuanJu.TestFalge)
            {
                // In test mode the demo data for this channel is reset, with the second argument
                // true on input pages (direction 0x00).
                DemoData.EQ_Reset(sh.chx, sh.in_out_flag == 0x00);
            }
            //发送数据
            sh.Function_code = 35;
            sh.Segment = 0x00;
            sh.Status_code = 0x00;
            Struct_test.CH_reset_data be_dta = new Struct_test.CH_reset_data();
            // Code 35 with payload 1 is what this page sends for a reset.
            be_dta.reset_datas = 1;
            sh.Link = LinkFunction.getLinkNum(link_EQ, this.sh.chx);
            if (sh.Link == 0)//没有链接则判断
            {
                send(sh, be_dta.reset_datas);
            }
            else
            {
                //判断是否为独立界面
                if (sh.chx == QuanJu.This_TONGDAO)
                {
                    send(sh, be_dta.reset_datas);
                }
            }

            Window parentWindow = Window.GetWindow(this);
            // The window stays disabled while MainWindow.Sleep(1000) runs, then is enabled again.
            parentWindow.IsEnabled = false;
            MainWindow.Sleep(1000);
            parentWindow.IsEnabled = true;
        }
        /// <summary>
        /// Channel bypass box clicked: sends 1 (checked) or 0 (cleared) under code 36, greys or
        /// restores the curve, locks or unlocks the canvas, and records the value in CH_Bypass.
        /// </summary>
        private void tongdaoBypass_Click(object sender, RoutedEventArgs e)
        {
            CheckBox Bypass = (CheckBox)sender;
            //发送Bypass数据
            sh.Function_code = 36;
            sh.Segment = 0x00;
            sh.Status_code = 0x01;
            Struct_test.CH_bypass_data bypass = new Struct_test.CH_bypass_data();
            if (Bypass.IsChecked == true)
            {
                // Bypass on: grey curve, canvas disabled so thumbs cannot be dragged, and
                // eq_math's channel bypass state for all ten segments.
                bypass.bypass_datas = 1;
                eq_math.LineColor = (Color)System.Windows.Media.ColorConverter.ConvertFromString("#FFC1C1C1");
                eq_math.polyline.Stroke = new System.Windows.Media.SolidColorBrush((Color)System.Windows.Media.ColorConverter.ConvertFromString("#FFC1C1C1"));
                canvas1.IsEnabled = false;
                eq_math.CH_bypass_ON(10);
                //链接通道
                sh.Link = LinkFunction.getLinkNum(link_EQ, this.sh.chx);
                if (sh.Link == 0)//没有链接则判断
                {
                    send(sh, bypass.bypass_datas);
                }
                else
                {
                    //判断是否为独立界面
                    if (sh.chx == QuanJu.This_TONGDAO)
                    {
                        send(sh, bypass.bypass_datas);
                    }
                }
                
            }
            else
            {
                // Bypass off: blue curve, canvas editable again.
                bypass.bypass_datas = 0;
                eq_math.LineColor = (Color)System.Windows.Media.ColorConverter.ConvertFromString("#FF219CF1");
                eq_math.polyline.Stroke = new System.Windows.Media.SolidColorBrush((Color)System.Windows.Media.ColorConverter.ConvertFromString("#FF219CF1"));
                canvas1.IsEnabled = true;
                eq_math.CH_bypass_OFF(10);

                //链接通道
                sh.Link = LinkFunction.getLinkNum(link_EQ, this.sh.chx);
                if (sh.Link == 0)//没有链接则判断
                {
                    send(sh, bypass.bypass_datas);
                }
                else
                {
                    //判断是否为独立界面
                    if (sh.chx == QuanJu.This_TONGDAO)
                    {
                        send(sh, bypass.bypass_datas);
                    }
                }
            }

            CH_Bypass = bypass.bypass_datas;
        }

        /// <summary>
        /// Wheel over a boost box re-applies and resends the level currently in the box; the
        /// wheel's Delta is not read here. Same conditions as Boost_KeyUp.
        /// </summary>
        private void Boost_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            TextBox tbBoost = (TextBox)sender;
            DependencyObject parentObject = System.Windows.Media.VisualTreeHelper.GetParent(tbBoost as DependencyObject);
            ComboBox combox = eq_math.GetChildObject<ComboBox>(parentObject, "EQ_Type");
            double x = 0;
            if (double.TryParse(tbBoost.Text, out x))
            {
                if (QuanJu.Boost_flag == 0)
                {
                    int EQflag = Convert.ToInt32(combox.Tag);
                    // Unlike Boost_KeyUp, the level offset is truncated to a whole pixel before it
                    // is stored.
                    eq_math.EQ_duan_list[EQflag].EQduan_Boost = (int)eq_math.dBForY(x);
                    Canvas.SetTop(thumbs[EQflag], canvas1.ActualHeight / 2 + eq_math.dBForY(x) - thumbs[EQflag].ActualHeight / 2);
                    eq_math.setPloyLine_one(EQflag);
                    eq_math.setPloyLine(10);
                    //发送数据
                    sh.Function_code = 31;
                    sh.Segment = (byte)EQflag;
                    sh.Status_code = 0x01;
                    Struct_test.boost_data b = new Struct_test.boost_data();
                    b.boost_datas = (float)x;
                    //链接通道
                    sh.Link = LinkFunction.getLinkNum(link_EQ, this.sh.chx);
                    if (sh.Link == 0)//没有链接则判断
                    {
                        send(sh, b.boost_datas);
                    }
                    else
                    {
                        //判断是否为独立界面
                        if (sh.chx == QuanJu.This_TONGDAO)
                        {
                            send(sh, b.boost_datas);
                        }
                    }
                    
                }
            }
        }

        /// <summary>
        /// Wheel over a frequency box moves the thumb to the frequency in the box and sends it. For
        /// HP it also stores the value and schedules one getCH_RMS_Auto call after the wheel goes
        /// quiet.
        /// </summary>
        private void Fre_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            TextBox tbFre = (TextBox)sender;
            DependencyObject parentObject = System.Windows.Media.VisualTreeHelper.GetParent(tbFre as DependencyObject);
            ComboBox combox = eq_math.GetChildObject<ComboBox>(parentObject, "EQ_Type");
            // Text that is not a number is ignored.
            double fx;
            if (!double.TryParse(tbFre.Text, out fx))
            {
                return;
            }
            // The text may hold decimals here, unlike Fre_KeyUp; the packet carries it as a float.
            float x = (float)fx;

            int EQflag = Convert.ToInt32(combox.Tag);
            eq_math.EQ_duan_list[EQflag].EQduan_Hz = (int)(eq_math.HzForX(x));
            Canvas.SetLeft(thumbs[EQflag], eq_math.HzForX(x) - thumbs[EQflag].ActualWidth / 2);

            eq_math.setPloyLine_one(EQflag);
            eq_math.setPloyLine(10);

            //发送数据
            sh.Function_code = 32;
            sh.Segment = (byte)EQflag;
            sh.Status_code = 0x01;

            Struct_test.freq_data f = new Struct_test.freq_data();
            f.freq_datas = x;

            //链接通道
            sh.Link = LinkFunction.getLinkNum(link_EQ, this.sh.chx);
            if (sh.Link == 0)//没有链接则判断
            {
                send(sh, f.freq_datas);
            }
            else
            {
                //判断是否为独立界面
                if (sh.chx == QuanJu.This_TONGDAO)
                {
                    send(sh, f.freq_datas);
                }
            }
            

            // HP频率赋值
            if (EQflag == 0)
            {
                // The HP frequency in Clipboard's input record is updated at once; only the
                // follow-up call is delayed.
                Clipboard.getCHInput(QuanJu.This_TONGDAO).EQ_HP_Fre = x;

                // 增加延时
                pulleyStop = true;
                // Only one wait runs at a time. Later wheel events just set pulleyStop again,
                // which keeps the running wait alive.
                if (pulleySearchStop)
                {
                    pulleySearchStop = false;
                    PulleyPaging();
                }
            }

        }

        // 滚动鼠标控制EQ_Q
        private void Q_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Wheel over a Q box stores and resends the Q currently in the box (converted in Q
            // mode 1); the wheel's Delta is not read here. Ignored while QuanJu.Q_flag is non-zero
            // or the text is not a number.
            TextBox tbQ = (TextBox)sender;
            DependencyObject parentObject = System.Windows.Media.VisualTreeHelper.GetParent(tbQ as DependencyObject);
            ComboBox combox = eq_math.GetChildObject<ComboBox>(parentObject, "EQ_Type");
            double x = 0;

            if (double.TryParse(tbQ.Text, out x))
            {
                if (QuanJu.Q_flag == 0)
                {
                    int EQflag = Convert.ToInt32(combox.Tag);

                    //Q转换点
                    if (QuanJu.Basic1.QType == 1)
                    {
                        // The same width-to-Q conversion as the other Q handlers: a box value of 2
                        // becomes 2/3.
                        x = Math.Sqrt(Math.Pow(2, x)) / (Math.Pow(2, x) - 1);
                    }
                    
                    eq_math.EQ_duan_list[EQflag].EQduan_Q = x;
                    eq_math.setPloyLine_one(EQflag);
                    eq_math.setPloyLine(10);
                    //发送
                    sh.Function_code = 34;
                    sh.Segment = (byte)EQflag;
                    sh.Status_code = 0x01;
                    Struct_test.Q_data q = new Struct_test.Q_data();
                    q.Q_datas = (float)x;
                    //链接通道
                    sh.Link = LinkFunction.getLinkNum(link_EQ, this.sh.chx);
                    if (sh.Link == 0)//没有链接则判断
                    {
                        send(sh, q.Q_datas);
                    }
                    else
                    {
                        //判断是否为独立界面
                        if (sh.chx == QuanJu.This_TONGDAO)
                        {
                            send(sh, q.Q_datas);
                        }
                    }
                }

            }

        }

        /// <summary>
        /// Slider moved: copies its value into the sibling Q box, converts it in Q mode 1, stores
        /// and redraws, and sends only when QuanJu.onlyone_flag or onlyone_flag2 is 1.
        /// </summary>
        private void Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            //滑动改变Q
            Slider s = (Slider)sender;
            // The Q box is a child of the slider's parent, and the combo box is a child of the Q
            // box's parent; both are found by name.
            DependencyObject that = System.Windows.Media.VisualTreeHelper.GetParent(s as DependencyObject);
            TextBox t_Q = eq_math.GetChildObject<TextBox>(that, "Q");
            t_Q.Text = s.Value.ToString();
            DependencyObject thatt = System.Windows.Media.VisualTreeHelper.GetParent(t_Q as DependencyObject);
            ComboBox combox = eq_math.GetChildObject<ComboBox>(thatt, "EQ_Type");
            double x = 0;
            if (double.TryParse(s.Value.ToString(), out x))
            {
                if (QuanJu.Q_flag == 0)
                {
                    int EQflag = Convert.ToInt32(combox.Tag);
                    if (QuanJu.Basic1.QType == 1)
                    {
                        x = Math.Sqrt(Math.Pow(2, x)) / (Math.Pow(2, x) - 1);
                    }
                    eq_math.EQ_duan_list[EQflag].EQduan_Q = x;
                    eq_math.setPloyLine_one(EQflag);
                    eq_math.setPloyLine(10);
                    //发送
                    sh.Function_code = 34;
                    sh.Segment = (byte)EQflag;
                    sh.Status_code = 0x01;
                    Struct_test.Q_data q = new Struct_test.Q_data();
                    q.Q_datas = (float)x;

                    // onlyone_flag is set to 1 on resize, so the slider can send only after a
                    // layout has happened.
                    if (QuanJu.onlyone_flag2 == 1 ||QuanJu.onlyone_flag == 1)
                    {
                        //链接通道
                        sh.Link = LinkFunction.getLinkNum(link_EQ, this.sh.chx);
                        if (sh.Link == 0)//没有链接则判断
                        {
                            send(sh, q.Q_datas);
                        }
                        else
                        {
                            //判断是否为独立界面
                            if (sh.chx == QuanJu.This_TONGDAO)
                            {
                                send(sh, q.Q_datas);
                            }
                        }
                    }
                    
                }

            }
        }


        /// <summary>
        /// On load: draws frequency grid lines and places the axis labels for the device mode,
        /// resets the column layout, applies the channel bypass look, sets the end-type list for
        /// the device, rebuilds the model from the panels, and draws the curves for
        /// QuanJu.This_DUAN.
        /// </summary>
        public void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // This device and flow use a range starting below 20 Hz: 40 grid lines from 0 to 30000
            // Hz, and the 1, 5 and 10 Hz labels are shown.
            if (Uesr.IsV_device("115") && Uesr.IsFlow("B"))
            {
                
                // Every value from 0 to 30000 in this array is used; the loop count of 40 matches
                // its length.
                double[] fres = new double[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 20, 30, 40, 50, 60, 70, 80, 90, 100, 200, 300, 400, 500, 600, 700, 800,900, 1000, 2000, 3000, 4000, 5000, 6000, 7000, 8000, 9000, 10000, 20000,30000 };
                if (this.EQxLines.Count > 0)
                {
                    for (int i = 0; i < EQxLines.Count; i++)
                    {
                        canvas1.Children.Remove(EQxLines[i]);
                    }
                    EQxLines.Clear();
                }
                for (int i = 0; i < 40; i++)
                {
                    Line line = new Line();
                    line.SnapsToDevicePixels = true;
                    line.Stroke = System.Windows.Media.Brushes.Gray;
                    line.X1 = eq_math.HzForX(fres[i]);
                    line.Y1 = 0;
                    line.X2 = eq_math.HzForX(fres[i]);
                    line.Y2 = this.canvas1.ActualHeight;
                    EQxLines.Add(line);
                    // Inserting at index 0 places each line behind everything already in canvas1.
                    canvas1.Children.Insert(0, EQxLines[i]);
                }

                // Labels sit at the line position plus 26 pixels and 474 from the top.
                x_1.Margin = new Thickness(eq_math.HzForX(1) + 26, 474, 0, 5);
                x_5.Margin = new Thickness(eq_math.HzForX(5) + 26, 474, 0, 5);
                x_10.Margin = new Thickness(eq_math.HzForX(10) + 26, 474, 0, 5);
                x_20.Margin = new Thickness(eq_math.HzForX(20) + 26, 474, 0, 5);
                x_50.Margin = new Thickness(eq_math.HzForX(50) + 26, 474, 0, 5);
                x_100.Margin = new Thickness(eq_math.HzForX(100) + 26, 474, 0, 5);
                x_200.Margin = new Thickness(eq_math.HzForX(200) + 26, 474, 0, 5);
                x_500.Margin = new Thickness(eq_math.HzForX(500) + 26, 474, 0, 5);
                x_1k.Margin = new Thickness(eq_math.HzForX(1000) + 26, 474, 0, 5);
                x_2k.Margin = new Thickness(eq_math.HzForX(2000) + 26, 474, 0, 5);
                x_5k.Margin = new Thickness(eq_math.HzForX(5000) + 26, 474, 0, 5);
                x_10k.Margin = new Thickness(eq_math.HzForX(10000) + 26, 474, 0, 5);
                x_20k.Margin = new Thickness(eq_math.HzForX(20000) + 26, 474, 0, 5);

            }
            else
            {
                if (this.EQxLines.Count > 0)
                {
                    for (int i = 0; i < EQxLines.Count; i++)
                    {
                        canvas1.Children.Remove(EQxLines[i]);
                    }
                    EQxLines.Clear();
                }
                // Normal range: 28 lines from 20 Hz to 20 kHz; the loop count of 28 matches the
                // array length.
                double[] fres = new double[] { 20, 30, 40, 50, 60, 70, 80, 90, 100, 200, 300, 400, 500, 600, 700, 800, 900, 1000, 2000, 3000, 4000, 5000, 6000, 7000, 8000, 9000, 10000,20000 };
                for (int i = 0; i < 28; i++)
                {
                    Line line = new Line();
                    line.SnapsToDevicePixels = true;
                    line.Stroke = System.Windows.Media.Brushes.Gray;
                    line.X1 = eq_math.HzForX(fres[i]);
                    line.Y1 = 0;
                    line.X2 = eq_math.HzForX(fres[i]);
                    line.Y2 = this.canvas1.ActualHeight;
                    EQxLines.Add(line);
                    canvas1.Children.Insert(0,EQxLines[i]);
                }

                // The 1, 5 and 10 Hz labels are moved to −100, to the left of the visible area.
                x_1.Margin = new Thickness(-100, 474, 0, 5);
                x_5.Margin = new Thickness(-100, 474, 0, 5);
                x_10.Margin = new Thickness(-100, 474, 0, 5);
                x_20.Margin = new Thickness(eq_math.HzForX(20) + 20, 474, 0, 5);
                x_50.Margin = new Thickness(eq_math.HzForX(50) + 20, 474, 0, 5);
                x_100.Margin = new Thickness(eq_math.HzForX(100) + 20, 474, 0, 5);
                x_200.Margin = new Thickness(eq_math.HzForX(200) + 20, 474, 0, 5);
                x_500.Margin = new Thickness(eq_math.HzForX(500) + 20, 474, 0, 5);
                x_1k.Margin = new Thickness(eq_math.HzForX(1000) + 20, 474, 0, 5);
                x_2k.Margin = new Thickness(eq_math.HzForX(2000) + 20, 474, 0, 5);
                x_5k.Margin = new Thickness(eq_math.HzForX(5000) + 20, 474, 0, 5);
                x_10k.Margin = new Thickness(eq_math.HzForX(10000) + 20, 474, 0, 5);
                x_20k.Margin = new Thickness(eq_math.HzForX(20000) + 20, 474, 0, 5);
            }


            // EQ输入项的HP和LP左右互换
            Load_HnextToL();

            // 判定bypass
            bool bypass = tongdaoBypass.IsChecked == true;
            // Bypass look follows the current state of the channel bypass box: grey curve and a
            // locked canvas when checked.
            if (bypass)
            {
                eq_math.LineColor = (Color)System.Windows.Media.ColorConverter.ConvertFromString("#FFC1C1C1");
                eq_math.polyline.Stroke = new System.Windows.Media.SolidColorBrush((Color)System.Windows.Media.ColorConverter.ConvertFromString("#FFC1C1C1"));
                canvas1.IsEnabled = false;
                eq_math.CH_bypass_ON(10);
            }
            else
            {
                eq_math.LineColor = (Color)System.Windows.Media.ColorConverter.ConvertFromString("#FF219CF1");
                eq_math.polyline.Stroke = new System.Windows.Media.SolidColorBrush((Color)System.Windows.Media.ColorConverter.ConvertFromString("#FF219CF1"));
                canvas1.IsEnabled = true;
                eq_math.CH_bypass_OFF(10);
            }

            // Reads each panel back into the model and sets up the end-type list and, for one
            // software variant, the Q sliders.
            List<My_EQ> chInputEQs = new List<My_EQ> { this.HP, EQ1, EQ2, EQ3, EQ4, EQ5, EQ6, EQ7, EQ8, this.LP };
            for (int i = 0; i < chInputEQs.Count; i++)
            {
                // HP/LP的两个参数更新
                if (i == 0 || i == chInputEQs.Count - 1)
                {
                    // 24 dB devices keep the first seven end types, up to LR-24. Others get the
                    // four 36/48 dB entries back if the list does not end with LR-48. The list is
                    // shared, so the pass for LP finds it already right.
                    if (Uesr.IsEQ24dB())//24dB
                    {
                        while (list_HorL.Count > 7)
                        {
                            list_HorL.RemoveAt(7);
                        }
                    }
                    else
                    {
                        if (!list_HorL[list_HorL.Count() - 1].fullname.Equals("48dB_Linkwitz-Riley"))
                        {
                            list_HorL.Add(new HorL_Combobox { fullname = "36dB_Butterworth", shorthand = "BW-36" });
                            list_HorL.Add(new HorL_Combobox { fullname = "48dB_Butterworth", shorthand = "BW-48" });
                            list_HorL.Add(new HorL_Combobox { fullname = "48dB_Bessel", shorthand = "BE-48" });
                            list_HorL.Add(new HorL_Combobox { fullname = "48dB_Linkwitz-Riley", shorthand = "LR-48" });
                        }
                        
                    }
                    
                }

                if (canvas1.ActualHeight == 0)
                {
                    // Before layout the canvas height is 0, so half of the 458.24 default (229.12)
                    // stands in for the centre.
                    eq_math.EQ_duan_list[i].EQduan_Boost = (int)(chInputEQs[i].thumbtop + thumbs[i].Height / 2 - 229.12);
                }
                else
                {
                    eq_math.EQ_duan_list[i].EQduan_Boost = (int)(chInputEQs[i].thumbtop + thumbs[i].Height / 2 - canvas1.ActualHeight / 2);
                }
                eq_math.EQ_duan_list[i].EQduan_Hz = (int)(chInputEQs[i].thumbleft + thumbs[i].Width / 2);

                // Empty Q text and "∞" are skipped, leaving the model's Q unchanged.
                if (chInputEQs[i].Q.Text != "" && chInputEQs[i].Q.Text != "∞")
                {
                    if (QuanJu.Basic1.QType == 1)
                    {
                        // Q转换内部值
                        double Q = Convert.ToDouble(chInputEQs[i].Q.Text);
                        // Mode 1 converts width to Q as in the other handlers. Example: text 1
                        // becomes √2 ≈ 1.414.
                        Q = Math.Sqrt(Math.Pow(2, Q)) / (Math.Pow(2, Q) - 1);
                        eq_math.EQ_duan_list[i].EQduan_Q = Q;
                    }
                    else
                    {
                        if (Uesr.IsFentetro_Software())
                        {
                            double Q1 = Convert.ToDouble(chInputEQs[i].Q.Text);
                            // For this software variant, Q outside mode 1 is held to 0.17 to 14.42
                            // before it is stored.
                            Q1 = Q1 >= 14.42? 14.42 : Q1;
                            Q1 = Q1 <= 0.17 ? 0.17 : Q1;
                            eq_math.EQ_duan_list[i].EQduan_Q = Q1;
                        }
                        else
                        {
                            eq_math.EQ_duan_list[i].EQduan_Q = Convert.ToDouble(chInputEQs[i].Q.Text);
                        }
                    }

                    if (Uesr.IsFentetro_Software())
                    {
                        // The panel updates its Q-or-width display, and the slider's range follows
                        // the mode: 0.1 to 5.19 in mode 1, 0.17 to 14.42 otherwise.
                        chInputEQs[i].Loaded_QorBW();
                        chInputEQs[i].slider_Q.Value = Convert.ToDouble(chInputEQs[i].Q.Text);
                        if (QuanJu.Basic1.QType == 1)
                        {
                            chInputEQs[i].slider_Q.Minimum = 0.1;
                            chInputEQs[i].slider_Q.Maximum = 5.19;
                        }
                        else
                        {
                            chInputEQs[i].slider_Q.Minimum = 0.17;
                            chInputEQs[i].slider_Q.Maximum = 14.42;
                        }

                    }
                }
            }

            // Draws the current segment's curve, then the combined one.
            eq_math.setPloyLine_one(QuanJu.This_DUAN);
            eq_math.setPloyLine(10);
        }

        //滑动开关表示bypass开启
        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            // Switch cleared: the Tag takes the "Enable" resource, the curve turns blue and the
            // canvas is editable. Once loaded, the stored EQ for the current channel (output side
            // on output pages) is marked enabled.
            CheckBox chk = sender as CheckBox;
            chk.SetResourceReference(FrameworkElement.TagProperty, "Enable");
            eq_math.LineColor = (Color)System.Windows.Media.ColorConverter.ConvertFromString("#FF219CF1");
            eq_math.polyline.Stroke = new System.Windows.Media.SolidColorBrush((Color)System.Windows.Media.ColorConverter.ConvertFromString("#FF219CF1"));
            canvas1.IsEnabled = true;
            eq_math.CH_bypass_OFF(10);
            eq_math.setPloyLine_one(QuanJu.This_DUAN);
            eq_math.setPloyLine(10);
            // Skipped before the control has loaded, so setup does not write to the stored channel
            // data.
            if (this.IsLoaded)
            {
                (sh.in_out_flag == 1 ? Clipboard.getCHOutput(QuanJu.This_TONGDAO).EQdata : Clipboard.getCHInput(QuanJu.This_TONGDAO).EQdata).setIsEnabled(true);
            }

        }

        /// <summary>
        /// Switch set: the Tag takes the "Disable" resource, the curve turns grey, the canvas is
        /// locked, and once loaded the stored EQ for the current channel is marked disabled.
        /// </summary>
        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            CheckBox chk = sender as CheckBox;
            chk.SetResourceReference(FrameworkElement.TagProperty, "Disable");
            eq_math.LineColor = (Color)System.Windows.Media.ColorConverter.ConvertFromString("#FFC1C1C1");
            eq_math.polyline.Stroke = new System.Windows.Media.SolidColorBrush((Color)System.Windows.Media.ColorConverter.ConvertFromString("#FFC1C1C1"));

            canvas1.IsEnabled = false;
            eq_math.CH_bypass_ON(10);
            eq_math.setPloyLine_one(QuanJu.This_DUAN);
            eq_math.setPloyLine(10);
            if (this.IsLoaded)
            {
                (sh.in_out_flag == 1 ? Clipboard.getCHOutput(QuanJu.This_TONGDAO).EQdata : Clipboard.getCHInput(QuanJu.This_TONGDAO).EQdata).setIsEnabled(false);
            }
        }

        /// <summary>
        /// On mouse release over a thumb: redraws, stores the HP frequency from the HP box, and
        /// sends the segment's final position. The segment comes from QuanJu.This_DUAN, which
        /// Thumb_DragDelta sets.
        /// </summary>
        private void Thumb_PreviewMouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // 鼠标左键松开时，发送数据
            Thumb thumb = sender as Thumb;
            int name = Convert.ToInt32(thumb.Tag.ToString());
            eq_math.setPloyLine_one(name);
            eq_math.setPloyLine(10);
            // The HP text is read whichever thumb was released; a non-numeric value skips the
            // store and the getCH_RMS_Auto call.
            string x = HP.Fre.Text;
            double y = 20d;
            if (Double.TryParse(x, out y))
            {
                Clipboard.getCHInput(QuanJu.This_TONGDAO).EQ_HP_Fre = y;
                Clipboard.getCH_RMS_Auto(QuanJu.This_TONGDAO);
            }

            // Uses the segment last dragged, not this thumb's Tag; they match when the release
            // ends a drag.
            sh.Segment = (byte)QuanJu.This_DUAN;
            sh.Status_code = 0x01;

            //根据位置判定BW或者LC
            float freq_data = (float)(eq_math.XForHZ(eq_math.EQ_duan_list[(int)QuanJu.This_DUAN].EQduan_Hz));
            // HP and LP send frequency only (code 32); bands send frequency and boost together
            // (code 33).
            if (thumb.Tag.ToString() == "0" || thumb.Tag.ToString() == "9")
            {
                sh.Link = LinkFunction.getLinkNum(link_EQ, this.sh.chx);
                sh.Function_code = 32;
                if (sh.Link == 0)//没有链接则判断
                {
                    send(sh, (freq_data));
                }
                else
                {
                    //判断是否为独立界面
                    if (sh.chx == QuanJu.This_TONGDAO)
                    {
                        send(sh, (freq_data));
                    }
                }
            }
            else
            {
                sh.Function_code = 33;
                Struct_test.filter_freq_and_boost_data fb = new Struct_test.filter_freq_and_boost_data();
                fb.f_boost.boost_datas = (float)(eq_math.YFordb(eq_math.EQ_duan_list[(int)QuanJu.This_DUAN].EQduan_Boost));
                fb.f_freq.freq_datas = freq_data;
                //链接通道
                sh.Link = LinkFunction.getLinkNum(link_EQ, this.sh.chx);
                if (sh.Link == 0)//没有链接则判断
                {
                    send(sh, fb);
                }
                else
                {
                    //判断是否为独立界面
                    if (sh.chx == QuanJu.This_TONGDAO)
                    {
                        send(sh, fb);
                    }
                }
            }
        }

        /// <summary>
        /// Waits on a background thread until HP wheel input has been quiet for a full 300 ms pass,
        /// then calls getCH_RMS_Auto once back on the calling context and allows the next wait.
        /// </summary>
        private async void PulleyPaging()
        {
            await Task.Run(() => rx());

            // Runs after the await resumes, on the context that started PulleyPaging.
            Clipboard.getCH_RMS_Auto(QuanJu.This_TONGDAO);

            pulleySearchStop = true;

        }

        /// <summary>
        /// Each pass clears pulleyStop and sleeps 300 ms, and another pass runs only if a wheel
        /// event set it again meanwhile. Example: events at 0, 100 and 250 ms lead to checks at 300
        /// ms (set, go on) and 600 ms (clear, stop).
        /// </summary>
        private void rx()
        {
            while (pulleyStop)
            {
                pulleyStop = false;
                Thread.Sleep(300);
            }
        }


        /// <summary>
        /// The one exit point for packets. It sends only when init_flag is 1 and senddata_flag is
        /// 0, and it passes every other payload through unchanged.
        /// </summary>
        private void send(Struct_test.structHeader heder, object obj)
        {
            if (this.init_flag == 1 && this.senddata_flag == 0)
            {
                // Code 34 unboxes the payload as float, so Q callers must pass a bare float; a
                // Q_data struct here would throw InvalidCastException.
                if (heder.Function_code == 34)
                {
                    double newQ = (float)obj;
                    UDP.send(heder, (float)newQ);
                }
                else
                {
                    UDP.send(heder, obj);
                }
            }
        }

        /// <summary>
        /// Shows or hides the phase curve that UserControl_SizeChanged adds hidden.
        /// </summary>
        private void XiangWei_Click(object sender, RoutedEventArgs e)
        {
            if ((bool)XiangWei.IsChecked)
            {
                eq_math.polyline_XiangWei.Visibility = Visibility.Visible;
            }
            else
            {
                eq_math.polyline_XiangWei.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// 1 marks an output page; this switches link_EQ to the output link and makes the bypass
        /// switch write to Clipboard's output record.
        /// </summary>
        public void Set_in_out_flag(byte flag) { sh.in_out_flag = flag; }

        // The EQ link of the page's side: output EQ on output pages (in_out_flag 1), input EQ otherwise.
        LinkFunction.LinkName link_EQ { get { return sh.in_out_flag == 1 ? LinkFunction.LinkName.link_OutEQ : LinkFunction.LinkName.link_InEQ; } }


        /// <summary>
        /// Swaps the end panels in the grid: EQ1 to EQ8 shift one column right to 2 to 9, LP takes
        /// column 1, and the channel bypass controls move to column 1 with it.
        /// </summary>
        public void HwithL()
        {
            // 按位右移八个EQ对象
            Grid.SetColumn(EQ1, 2);
            Grid.SetColumn(EQ2, 3);
            Grid.SetColumn(EQ3, 4);
            Grid.SetColumn(EQ4, 5);
            Grid.SetColumn(EQ5, 6);
            Grid.SetColumn(EQ6, 7);
            Grid.SetColumn(EQ7, 8);
            Grid.SetColumn(EQ8, 9);

            Grid.SetColumn(LP, 1);
            // 左边标签也需要右移
            Grid.SetColumn(tongdaoBypass_Label1, 1);
            Grid.SetColumn(tongdaoBypass, 1);
            Grid.SetColumn(tongdaoBypass_Label2, 1);
        }

        /// <summary>
        /// Standard layout: EQ1 to EQ8 in columns 1 to 8, LP and the channel bypass controls in
        /// column 9.
        /// </summary>
        public void HwithLOFF()
        {
            Grid.SetColumn(EQ1, 1);
            Grid.SetColumn(EQ2, 2);
            Grid.SetColumn(EQ3, 3);
            Grid.SetColumn(EQ4, 4);
            Grid.SetColumn(EQ5, 5);
            Grid.SetColumn(EQ6, 6);
            Grid.SetColumn(EQ7, 7);
            Grid.SetColumn(EQ8, 8);
            Grid.SetColumn(LP, 9);
            Grid.SetColumn(tongdaoBypass_Label1, 9);
            Grid.SetColumn(tongdaoBypass, 9);
            Grid.SetColumn(tongdaoBypass_Label2, 9);
        }

        public void Load_HnextToL()
        {
            // Called on every load, so the page always starts in the standard layout; HwithL has
            // to be called afterwards to swap.
            HwithLOFF();
        }

    }
}
