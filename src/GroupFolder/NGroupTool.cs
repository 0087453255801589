/*
 * Keeps a static array of eight group volume values, one per channel, copied from the QuanJu.CH
 * objects when InitCachedGroupVolume is called.
 */
namespace 上位机控制程序1.GroupFolder
{
    public class NGroupTool
    {



        //缓存各个分区 的音量
        public static double[] CachedGroupVolumes = new double[8];

        /// <summary>
        /// 初始化缓存的NGroupVolume 值
        /// </summary>
        public static void InitCachedGroupVolume()
        {
            // Index 0 holds CH1 and so on up to index 7 for CH8.
            CachedGroupVolumes[0] = QuanJu.CH1.VolumeGroup;
            CachedGroupVolumes[1] = QuanJu.CH2.VolumeGroup;
            CachedGroupVolumes[2] = QuanJu.CH3.VolumeGroup;
            CachedGroupVolumes[3] = QuanJu.CH4.VolumeGroup;
            CachedGroupVolumes[4] = QuanJu.CH5.VolumeGroup;
            CachedGroupVolumes[5] = QuanJu.CH6.VolumeGroup;
            CachedGroupVolumes[6] = QuanJu.CH7.VolumeGroup;
            CachedGroupVolumes[7] = QuanJu.CH8.VolumeGroup;
        }
    }
}
