/*
 * Keeps program settings as key=value lines in Configs.ini beside the executable. Each instance
 * loads the file once, when constructed, and GetConfig reads from that snapshot. UpdateConfig
 * reloads first, changes one key and rewrites the whole file, so settings written by other
 * instances in the meantime are kept.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace 上位机控制程序1
{
    /// <summary>
    /// 软件设置：键值对保存在程序目录下的一个文件中，每行 key=value，下次启动时读回
    /// </summary>
    public class Configs
    {
        /// <summary>
        /// 设置文件路径
        /// </summary>
        internal static string FilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Configs.ini");

        private readonly Dictionary<string, string> values = new Dictionary<string, string>();

        public Configs()
        {
            Load();
        }

        private void Load()
        {
            values.Clear();
            try
            {
                if (!File.Exists(FilePath))
                {
                    return;
                }
                foreach (string line in File.ReadAllLines(FilePath, Encoding.UTF8))
                {
                    int i = line.IndexOf('=');
                    // The check i > 0 skips lines without '=' and lines that start with it. Only
                    // the first '=' splits a line, so "a=b=c" gives key "a" and value "b=c", and a
                    // later duplicate key wins.
                    if (i > 0)
                    {
                        values[line.Substring(0, i)] = line.Substring(i + 1);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 读取设置，没有时返回null
        /// </summary>
        public string GetConfig(string key)
        {
            string value;
            if (values.TryGetValue(key, out value))
            {
                return value;
            }
            return null;
        }

        /// <summary>
        /// 更新设置并立即写入文件（先读回文件，其它实例写入的设置不丢失）
        /// </summary>
        public void UpdateConfig(string key, string value)
        {
            // Reloading replaces this instance's snapshot. Every update is written at once, so
            // none of this instance's own changes are lost.
            Load();
            values[key] = value;
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, string> kv in values)
            {
                sb.Append(kv.Key).Append('=').Append(kv.Value).Append("\r\n");
            }
            try
            {
                // A failed write is ignored, which leaves the new value in memory but not in the
                // file.
                File.WriteAllText(FilePath, sb.ToString(), Encoding.UTF8);
            }
            catch (Exception)
            {
            }
        }
    }
}
