// Joined views: flows K, k and o have no output tab (ControlWindow.Rank_set hides it), so their one
// view shows the present input flow above the present output flow of the fitting layout.
using System.Windows;
using System.Windows.Controls;
using 上位机控制程序1.FlowChart.Flow118;
using 上位机控制程序1.FlowChart.IXRATRA;

namespace 上位机控制程序1.FlowChart
{
    public class DD_Flow : UserControl
    {
        public DD_Flow()
        {
            Content = FDB_LC_Flow.InAboveOut(new IxratraInput_117(), new IxratraOutput_117());
        }
    }

    public class FDB_LC_Flow : UserControl
    {
        public FDB_LC_Flow()
        {
            Content = InAboveOut(new GL212A_Flow_in(), new GL212A_Flow_out());
        }

        internal static Grid InAboveOut(UIElement input, UIElement output)
        {
            Grid grid = new Grid();
            grid.RowDefinitions.Add(new RowDefinition());
            grid.RowDefinitions.Add(new RowDefinition());
            Grid.SetRow(output, 1);
            grid.Children.Add(input);
            grid.Children.Add(output);
            return grid;
        }
    }

    public class FlowLND : FDB_LC_Flow { }
}
