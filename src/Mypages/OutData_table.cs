/*
 * Holds the rows of the export table and filters them in two stages. ItemData_s is the full list,
 * and each column (Brand, Family, Model, TDNum as text, Ways) has a list of distinct tag values
 * with a tick box. These tag lists are kept in step as items are loaded, added or deleted.
 * Filtering first rebuilds ItemDatas_Filter from ItemData_s, keeping rows whose values are ticked
 * in every category whose bit is set in Filter_Num. It then removes rows that fail the
 * case-insensitive substring searches held in Filter_Names.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace 上位机控制程序1.Mypages
{
    //以下为规范化导出表格页面 中 数据和筛选
    #region
    [Serializable]
    public class ItemData
    {
        //以下可编辑
        public String Brand { get; set; }//品牌
        public String Family { get; set; }//族裔
        public String Model { get; set; }//型号
        public int TDNum { get; set; }//段数
        public String Ways { get; set; }//方式
        public String Notes { get; set; }//备注
        public byte[] Data { get; set; }//数据

        //以下不可编辑
        public int ID { get; set; }//用于之后代码中查找
        public string fileName { get; set; }//文件名，新建为undefined，保存后则显示保存后的文件名
        public bool isChange { get; set; }//标记：是否被修改

        //初始化对象，和为复制新对象使用
        public ItemData()
        {
        }
        /// <summary>
        /// Copies the editable fields and ID. Data is an array, so the copy shares the same byte
        /// array, and fileName and isChange keep their defaults.
        /// </summary>
        public ItemData(ItemData ite)
        {
            this.Brand = ite.Brand;
            this.Family = ite.Family;
            this.Model = ite.Model;
            this.TDNum = ite.TDNum;
            this.Ways = ite.Ways;
            this.Notes = ite.Notes;
            this.Data = ite.Data;
            this.ID = ite.ID;
        }
    }
    /// <summary>
    /// One tag in a filter list: a distinct column value shown as text, plus whether its box is
    /// ticked.
    /// </summary>
    public class boolItem
    {
        public bool isSelected { get; set; }//选中
        public string Name { get; set; }

        public boolItem() { }
        public boolItem(bool isSelected,string name)
        {
            this.isSelected = isSelected;
            this.Name = name;
        }
        /// <summary>
        /// The match is exact and case-sensitive, and name must be non-null because Equals is
        /// called on it.
        /// </summary>
        public bool isSame(string name)
        {
            return name.Equals(Name);
        }
    }

    public class OutData_table
    {
        public ObservableCollection<boolItem> Brand_s = new ObservableCollection<boolItem>();//品牌
        public ObservableCollection<boolItem> Family_s = new ObservableCollection<boolItem>();//族裔
        public ObservableCollection<boolItem> Model_s = new ObservableCollection<boolItem>();//型号
        public ObservableCollection<boolItem> TDNum_s = new ObservableCollection<boolItem>();//段数
        public ObservableCollection<boolItem> Ways_s = new ObservableCollection<boolItem>();//方式
        private int Filter_Num = 0;//用于标记当前筛选状态，按位表示：品牌=1 族裔=2 型号=4 段数=8 方式=16
        /// <summary>
        /// Search text per column, indexed as isFilterName reads it: 0 Brand, 1 Family, 2 Model, 3
        /// TDNum. Ways has no search slot, and an empty entry matches every row.
        /// </summary>
        private string[] Filter_Names = new string[4]{"","","",""};
        /// <summary>
        /// Every row lives here, and IDs are assigned against this list.
        /// </summary>
        public ObservableCollection<ItemData> ItemData_s = new ObservableCollection<ItemData>();
        /// <summary>
        /// The rows shown after filtering. The header pass clears and refills it from ItemData_s,
        /// and the name pass only removes from it.
        /// </summary>
        public ObservableCollection<ItemData> ItemDatas_Filter = new ObservableCollection<ItemData>();

        public OutData_table()
        {
        }
        /// <summary>
        /// Renumbers IDs 0..n-1 in list order and builds every tag list afresh, so tags for values
        /// no longer present disappear. AddToFilter reads the tick state from the current lists, so
        /// a value ticked before the reload stays ticked.
        /// </summary>
        public void LoadItem()//加载文件夹中所有数据时使用
        {
            ObservableCollection<boolItem> Brand_Temp = new ObservableCollection<boolItem>();
            ObservableCollection<boolItem> Family_Temp = new ObservableCollection<boolItem>();
            ObservableCollection<boolItem> Model_Temp = new ObservableCollection<boolItem>();
            ObservableCollection<boolItem> TDNum_Temp = new ObservableCollection<boolItem>();
            ObservableCollection<boolItem> Ways_Temp = new ObservableCollection<boolItem>();

            int ii = 0;
            foreach (ItemData item in ItemData_s)
            {
                item.ID = ii;
                AddToFilter(Brand_Temp, item.Brand, 1);
                AddToFilter(Family_Temp, item.Family, 2);
                AddToFilter(Model_Temp, item.Model, 4);
                AddToFilter(TDNum_Temp, item.TDNum + "", 8);
                AddToFilter(Ways_Temp, item.Ways, 16);
                ii++;
            }
            // The tag lists are replaced by new sorted instances, so anything bound to the old
            // collection objects must rebind. Sorting is by string, so TDNum tags order as text
            // and "10" comes before "2".
            Brand_s = new ObservableCollection<boolItem>(Brand_Temp.OrderBy(ite => ite.Name));
            Family_s = new ObservableCollection<boolItem>(Family_Temp.OrderBy(ite => ite.Name));
            Model_s = new ObservableCollection<boolItem>(Model_Temp.OrderBy(ite => ite.Name));
            TDNum_s = new ObservableCollection<boolItem>(TDNum_Temp.OrderBy(ite => ite.Name));
            Ways_s = new ObservableCollection<boolItem>(Ways_Temp.OrderBy(ite => ite.Name));
        }
        public void AddItem(ItemData ite)//添加项目
        {
            // The ID is one past the highest ID in use, so it stays unique after a DeleteItem.
            ite.ID = ItemData_s.Count == 0 ? 0 : ItemData_s.Max(x => x.ID) + 1;
            ItemData_s.Add(ite);
            // A new value gets a tag in the live list. AddToFilter returns early when the name
            // already exists, and otherwise looks up a name not yet in that list, so a new tag
            // starts unticked.
            AddToFilter(Brand_s, ite.Brand, 1);
            AddToFilter(Family_s, ite.Family, 2);
            AddToFilter(Model_s, ite.Model, 4);
            AddToFilter(TDNum_s, ite.TDNum + "", 8);
            AddToFilter(Ways_s, ite.Ways, 16);
        }
        public void DeleteItem(ItemData ite)//删除项目
        {
            ItemData_s.Remove(ite);
            // After the loop, a bit is set when any remaining item shares the deleted item's value
            // in that column. Example: deleting the only item with Brand "A" leaves bit 1 clear,
            // so the "A" tag is dropped while shared Family tags stay.
            int slideNum = 0;//此数用于标记是否需要删除过滤标签 1品牌 2族裔 4型号 8段数 16方式
            foreach (ItemData item in ItemData_s)
            {
                if (ite.Brand.Equals(item.Brand)) slideNum |= 1;
                if (ite.Family.Equals(item.Family)) slideNum |= 2;
                if (ite.Model.Equals(item.Model)) slideNum |= 4;
                if (ite.TDNum.Equals(item.TDNum)) slideNum |= 8;
                if (ite.Ways.Equals(item.Ways)) slideNum |= 16;
            }
            if ((slideNum&1)==0) DeleteToFilter(Brand_s, ite.Brand);
            if ((slideNum&2)==0) DeleteToFilter(Family_s, ite.Family);
            if ((slideNum&4)==0) DeleteToFilter(Model_s, ite.Model);
            if ((slideNum&8)==0) DeleteToFilter(TDNum_s, ite.TDNum + "");
            if ((slideNum&16)==0) DeleteToFilter(Ways_s, ite.Ways);
        }

        /// <summary>
        /// type is the category bit (1, 2, 4, 8 or 16) and picks which live list supplies the tick
        /// state for name. Any other type gives an unticked tag, and names already in obc are
        /// skipped.
        /// </summary>
        private void AddToFilter(ObservableCollection<boolItem> obc, string name, int type)
        {
            if (isContain(obc, name)) return;
            bool flag=false;
            switch (type)
            {
                case 1: flag = isSelected(Brand_s, name); break;
                case 2: flag = isSelected(Family_s, name); break;
                case 4: flag = isSelected(Model_s, name); break;
                case 8: flag = isSelected(TDNum_s, name); break;
                case 16: flag = isSelected(Ways_s, name); break;
                default: break;
            }
            obc.Add(new boolItem(flag,name));
        }
        private void DeleteToFilter(ObservableCollection<boolItem> obc, string name)
        {
            for (int i = 0; i < obc.Count; i++)
            {
                if (obc[i].isSame(name))
                {
                    obc.Remove(obc[i]);
                    // Stepping back after Remove keeps the index on the element that shifted into
                    // slot i, so adjacent duplicates are all removed.
                    i--;
                }
            }
        }

        /// <summary>
        /// Bits are only added here, never cleared, so passing 0 just reruns the current header
        /// filter against the full list.
        /// </summary>
        private void FilterForHeader(int filterNum)//按筛选器筛选
        {
            Filter_Num |= filterNum;
            ItemDatas_Filter.Clear();
            for (int i = 0; i < ItemData_s.Count; i++)
            {
                if (isFilterHeader(Filter_Num, ItemData_s[i]))
                {
                    ItemDatas_Filter.Add(ItemData_s[i]);
                }
            }
        }
        /// <summary>
        /// The header pass runs first, then the name pass with type -1 so Filter_Names is left
        /// unchanged. The name pass only removes rows, so it must follow the rebuild.
        /// </summary>
        public void FilterForHeaderS(int filterNum)
        {
            FilterForHeader(filterNum);
            FilterForName(-1, "");
        }
        private void FilterForName(int type, string name)//按名称筛选
        {
            if(type > -1) Filter_Names[type] = name;
            for (int i = 0; i < ItemDatas_Filter.Count; i++)
            {
                if (!isFilterName(ItemDatas_Filter[i]))
                {
                    ItemDatas_Filter.Remove(ItemDatas_Filter[i]);
                    // Stepping back after Remove keeps the next row from being skipped.
                    i--;
                }
            }
        }
        public void FilterForNameS(int type, string name)
        {
            // An unchanged search text skips the work, and type must be 0..3. Otherwise the view
            // is rebuilt before the name pass, because that pass can only narrow; without the
            // rebuild, shortening a search would never bring rows back.
            if(Filter_Names[type] == name)
            {
                return;
            }
            FilterForHeader(0);
            FilterForName(type, name);
        }

        public void clearFilterHeader(int filterNum)//清楚按品牌等筛选器筛选
        {
            // XOR with 0xff inverts the bit, so the AND clears just that category. Example:
            // Filter_Num 5 (Brand and Model) with filterNum 1 gives 5 & 0xFE = 4, leaving only
            // Model active.
            Filter_Num &= filterNum^0xff;
            ItemDatas_Filter.Clear();
            for (int i = 0; i < ItemData_s.Count; i++)
            {
                if (isFilterHeader(Filter_Num, ItemData_s[i]))
                {
                    ItemDatas_Filter.Add(ItemData_s[i]);
                }
            }
            // Unticks every tag of the cleared category. A combined or unknown filterNum unticks
            // nothing.
            switch (filterNum)
            {
                case 1: resetFilter(Brand_s); break;
                case 2: resetFilter(Family_s); break;
                case 4: resetFilter(Model_s); break;
                case 8: resetFilter(TDNum_s); break;
                case 16: resetFilter(Ways_s); break;
                default: break;
            }
            FilterForName(-1, "");
        }
        /// <summary>
        /// Empties the four search texts and reruns the header pass, keeping the header bits and
        /// ticks.
        /// </summary>
        public void clearFilterHeader()//清楚按名称筛选
        {
            Filter_Names[0] = "";
            Filter_Names[1] = "";
            Filter_Names[2] = "";
            Filter_Names[3] = "";
            FilterForHeader(0);
        }

        /// <summary>
        /// Checks only the categories whose bit is set, and the row's value must be ticked in each
        /// of them. Example: filterNum 9 checks Brand and TDNum and ignores Family, Model and Ways.
        /// </summary>
        private bool isFilterHeader(int filterNum, ItemData ite)//按筛选器筛选查询
        {
            bool flag = true;
            if ((filterNum & 1) == 1 && !isSelected(Brand_s, ite.Brand)) flag = false;
            if ((filterNum & 2) == 2 && !isSelected(Family_s, ite.Family)) flag = false;
            if ((filterNum & 4) == 4 && !isSelected(Model_s, ite.Model)) flag = false;
            if ((filterNum & 8) == 8 && !isSelected(TDNum_s, ite.TDNum + "")) flag = false;
            if ((filterNum & 16) == 16 && !isSelected(Ways_s, ite.Ways)) flag = false;
            return flag;
        }
        private bool isFilterName(ItemData ite)//按名称筛选查询
        {
            bool flag = true;
            // IndexOf with an empty string returns 0, so an empty search matches. Brand, Family
            // and Model compare ignoring case, and TDNum compares as decimal text, so "1" matches
            // 1, 10 and 12.
            if (ite.Brand.IndexOf(Filter_Names[0], StringComparison.OrdinalIgnoreCase) < 0) flag = false;
            if (ite.Family.IndexOf(Filter_Names[1], StringComparison.OrdinalIgnoreCase) < 0) flag = false;
            if (ite.Model.IndexOf(Filter_Names[2], StringComparison.OrdinalIgnoreCase) < 0) flag = false;
            if ((ite.TDNum + "").IndexOf(Filter_Names[3]) < 0)flag = false;
            return flag;
        }
        public bool isContain(ObservableCollection<boolItem> obc,string name)
        {
            bool flag = false;
            if (obc != null)
            {
                foreach (boolItem bitem in obc)
                {
                    if (bitem.isSame(name))
                    {
                        flag = true;
                        break;
                    }
                }
            }
            return flag;
        }
        /// <summary>
        /// Returns the tick of the last matching tag, or false when name has no tag.
        /// </summary>
        public bool isSelected(ObservableCollection<boolItem> obc, string name)
        {
            bool flag = false;
            foreach(boolItem bitem in obc)
            {
                if (bitem.isSame(name)) flag = bitem.isSelected;
            }
            return flag;
        }
        private void resetFilter(ObservableCollection<boolItem> obc)
        {
            foreach (boolItem bitem in obc)
            {
                bitem.isSelected = false;
            }
        }
    }
    #endregion
}
