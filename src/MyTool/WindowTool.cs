/*
 * Holds one shared WindowTransferData that setWindowTransferData writes into. WaitLoading shows a
 * dot loading window while calling MainWindow.Sleep(100) repeatedly, then closes it.
 */
namespace 上位机控制程序1.MyTool
{
    public class WindowTool
    {
        public static WindowTransferData mWindowData = new WindowTransferData();


        public static void setWindowTransferData(string id, string name, object data) {
            mWindowData.setTransferData(id, name, data);
        }

        public static void WaitLoading(int ms) {
            // Divides down to whole steps with a minimum of one, so 250 gives 2 calls and 50 gives
            // 0, raised to 1.
            int count_ms = ms / 100;
            if (count_ms < 1)
            {
                count_ms = 1;
            }
            MyWindows1.LoadingWindow_Dot loading = new MyWindows1.LoadingWindow_Dot();
            loading.showLoadTip_loading();
            for (int i = 0; i < count_ms; i++) {
                MainWindow.Sleep(100);
            }
            loading.closeLoadTip();
        }


    }
}
