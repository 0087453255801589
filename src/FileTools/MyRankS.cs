/*
 * Holds one enabled flag per UI feature for the current permission level and tells bindings when a
 * flag changes. Every flag lives in one dictionary keyed by its property name, which the compiler
 * passes to get and set, and a flag that was never set reads as true. InitData copies same-named
 * flags from a RankConfig_Info and Allset sets every flag at once. Both work by reflection over
 * the bool properties and act on the shared instance in QuanJu.MyRankS, creating that instance if
 * none exists.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace 上位机控制程序1.FileTools
{
    /// <summary>
    /// 当前权限级别可用的界面功能，界面绑定QuanJu.MyRankS的各属性（IsEnabled）。
    /// 属性与RankConfig_Info一一对应，由RankConfig.setRanks按级别设置。
    /// </summary>
    public class MyRankS : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Keys are property names; an absent key means the feature is enabled.
        /// </summary>
        private readonly Dictionary<string, bool> values = new Dictionary<string, bool>();

        private bool get([CallerMemberName] string name = null)
        {
            bool value;
            // Example: before any set, basic_Lock reads true; after basic_Lock = false, it reads
            // false.
            return !values.TryGetValue(name, out value) || value;
        }

        private void set(bool value, [CallerMemberName] string name = null)
        {
            // No event is raised when the value is unchanged, so setting true on a never-set flag
            // stores nothing, because it already reads true.
            if (get(name) == value) return;
            values[name] = value;
            // The name is the property's own name, so bindings to that property refresh.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        public bool basic_Lock { get => get(); set => set(value); }
        public bool basic_Standby { get => get(); set => set(value); }

        public bool input_Gain { get => get(); set => set(value); }
        public bool input_Delay { get => get(); set => set(value); }
        public bool input_source { get => get(); set => set(value); }
        public bool input_Vol { get => get(); set => set(value); }
        public bool input_EQ { get => get(); set => set(value); }
        public bool input_Mute { get => get(); set => set(value); }
        public bool input_Mixing { get => get(); set => set(value); }
        public bool input_DEQ { get => get(); set => set(value); }

        public bool out_FIR { get => get(); set => set(value); }
        public bool out_Vol { get => get(); set => set(value); }
        public bool out_Delay { get => get(); set => set(value); }
        public bool out_OEQ { get => get(); set => set(value); }
        public bool out_Phase { get => get(); set => set(value); }
        public bool out_limiter { get => get(); set => set(value); }
        public bool out_CPCR { get => get(); set => set(value); }
        public bool out_Noise { get => get(); set => set(value); }
        public bool out_mute { get => get(); set => set(value); }
        public bool out_filter { get => get(); set => set(value); }
        public bool out_bridge { get => get(); set => set(value); }

        public bool pre_Preset { get => get(); set => set(value); }
        public bool pre_Reset { get => get(); set => set(value); }
        public bool pre_Clear { get => get(); set => set(value); }
        public bool pre_Speaker { get => get(); set => set(value); }
        public bool pre_Mirror { get => get(); set => set(value); }

        /// <summary>
        /// 界面绑定的实例（QuanJu.MyRankS），没有时创建
        /// </summary>
        private static MyRankS current()
        {
            MyRankS rank = QuanJu.MyRankS as MyRankS;
            if (rank == null)
            {
                rank = new MyRankS();
                // Stored so the bindings and all later calls use this same instance.
                QuanJu.MyRankS = rank;
            }
            return rank;
        }

        private static IEnumerable<PropertyInfo> boolProperties(System.Type type)
        {
            foreach (PropertyInfo p in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                // Only bool properties are flags; properties of any other type are left out.
                if (p.PropertyType == typeof(bool))
                {
                    yield return p;
                }
            }
        }

        /// <summary>
        /// 按级别配置设置各功能是否可用
        /// </summary>
        public static void InitData(RankConfig_Info info)
        {
            if (info == null) return;
            MyRankS rank = current();
            foreach (PropertyInfo p in boolProperties(typeof(MyRankS)))
            {
                // Matched by name: a flag with no same-named property in RankConfig_Info keeps its
                // current value. A null info changes nothing.
                PropertyInfo from = typeof(RankConfig_Info).GetProperty(p.Name);
                if (from != null)
                {
                    // Goes through the property setter, so each flag that changes raises
                    // PropertyChanged.
                    p.SetValue(rank, from.GetValue(info));
                }
            }
        }

        /// <summary>
        /// 所有功能统一可用或不可用
        /// </summary>
        public static void Allset(bool isEnabled)
        {
            MyRankS rank = current();
            foreach (PropertyInfo p in boolProperties(typeof(MyRankS)))
            {
                p.SetValue(rank, isEnabled);
            }
        }
    }
}
