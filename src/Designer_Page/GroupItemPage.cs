/*
 * Declares a contract for pages bound to a PageItem and filled through LoadData, and one for
 * serialized data that clears parts of itself.
 */
using System.Windows;
using 上位机控制程序1.Designer;

namespace 上位机控制程序1.Designer_Page
{
    public interface GroupItem_Page
    {
        PageItem pageItem { get; set; }
        int groupType { get; }
        void LoadData(PageItem pi);
    }
    public interface GroupSerializedData
    {
        void ClearUnwantedData(bool b);
    }
}
