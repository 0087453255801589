/*
 * Holds one id, name and value passed between windows; setTransferData overwrites all three.
 */
namespace 上位机控制程序1.MyTool
{
    /// <summary>
    /// 窗口之间传递的一条数据：设备id、数据名和值
    /// </summary>
    public class WindowTransferData
    {
        public string id;
        public string name;
        public object data;

        public void setTransferData(string id, string name, object data)
        {
            this.id = id;
            this.name = name;
            this.data = data;
        }
    }
}
