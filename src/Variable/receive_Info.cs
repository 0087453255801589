/*
 * Describes an expected reply by channel, channel flag and IP, which IsWant checks incoming values
 * against.
 */
using System;

namespace 上位机控制程序1.Variable
{
    public class receive_Info
    {
        public int CH_Flag { get; set; }
        public int CH { get; set; }

        public string IP { get; set; }

        /// <summary>
        /// The byte arguments widen to int for comparison, and the IP comparison is ordinal and
        /// case-sensitive.
        /// </summary>
        public bool IsWant(byte ch, byte flage, string ip)
        {
            // With no IP set, nothing matches, even a null ip argument.
            if (IP == null)
            {
                return false;
            }
            if (CH == ch && CH_Flag == flage && IP.Equals(ip))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Matches on IP alone and ignores channel and flag.
        /// </summary>
        public bool IsWant(string ip)
        {
            if (IP == null)
            {
                return false;
            }
            if (IP.Equals(ip))
            {
                return true;
            }

            return false;
        }


    }
}
