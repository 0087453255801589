/*
 * Reads and sets per-channel link flags in QuanJu.LinkArray and turns them into channel bitmasks
 * for the device. getFlag and setFlag map each LinkName to the matching field of a Lingks entry.
 * getLinkNum builds the mask of all channels linked for one function, and getLinkTD turns a mask
 * back into channel numbers. FchooseAll recomputes a channel's "all input" and "all output" flags
 * and, when that channel's isSend is on, sends every mask in one setLinks packet. isSendLinks
 * switches isSend on all channels, so bulk changes can be made without sending.
 */
using System.Collections.Generic;

namespace 上位机控制程序1
{
    /// <summary>
    /// 通道联调：QuanJu.LinkArray[通道]记录每个通道各功能是否联调。
    /// 联调号是位掩码，第i位表示第i个通道（从0开始），随数据包头的Link发送。
    /// </summary>
    public static class LinkFunction
    {
        public enum LinkName { link_FIR, link_InEQ, link_Indelay, link_Ingain, link_Inmute, link_Involume, link_OutCPCR, link_OutEQ, link_OutRMS, link_Outdelay, link_Outgain, link_Outinvert, link_Outmute, link_Outpeak, link_source }

        /// <summary>
        /// The order of both arrays is the order in which FchooseAll sends the masks, and the
        /// arrays decide which flags count toward input_All and out_All; changing either changes
        /// the packet.
        /// </summary>
        private static readonly LinkName[] inputNames = { LinkName.link_source, LinkName.link_Ingain, LinkName.link_Inmute, LinkName.link_Indelay, LinkName.link_Involume, LinkName.link_InEQ, LinkName.link_FIR };
        private static readonly LinkName[] outNames = { LinkName.link_OutEQ, LinkName.link_Outgain, LinkName.link_Outdelay, LinkName.link_Outinvert, LinkName.link_OutRMS, LinkName.link_Outpeak, LinkName.link_OutCPCR, LinkName.link_Outmute };

        private static int linkCount()
        {
            // A null array counts as no channels, so every loop below does nothing.
            return QuanJu.LinkArray == null ? 0 : QuanJu.LinkArray.Length;
        }

        /// <summary>
        /// 通道某功能是否联调
        /// </summary>
        private static bool getFlag(Variable.Lingks link, LinkName name)
        {
            // A missing channel counts as not linked, and setFlag ignores it.
            if (link == null) return false;
            switch (name)
            {
                case LinkName.link_source: return link.input_value;
                case LinkName.link_Ingain: return link.input_Gain;
                case LinkName.link_Inmute: return link.input_mute;
                case LinkName.link_Indelay: return link.input_Delay;
                case LinkName.link_Involume: return link.input_Vol;
                case LinkName.link_InEQ: return link.input_EQ;
                case LinkName.link_FIR: return link.input_FIR;
                case LinkName.link_OutEQ: return link.out_OEQ;
                case LinkName.link_Outgain: return link.out_Gain;
                case LinkName.link_Outdelay: return link.out_Delay;
                case LinkName.link_Outinvert: return link.out_Polarity;
                case LinkName.link_OutRMS: return link.out_RMS;
                case LinkName.link_Outpeak: return link.out_Peak;
                case LinkName.link_OutCPCR: return link.out_CPCR;
                case LinkName.link_Outmute: return link.out_mute;
            }
            // Reached only for a value outside the enum.
            return false;
        }

        private static void setFlag(Variable.Lingks link, LinkName name, bool value)
        {
            if (link == null) return;
            switch (name)
            {
                case LinkName.link_source: link.input_value = value; break;
                case LinkName.link_Ingain: link.input_Gain = value; break;
                case LinkName.link_Inmute: link.input_mute = value; break;
                case LinkName.link_Indelay: link.input_Delay = value; break;
                case LinkName.link_Involume: link.input_Vol = value; break;
                case LinkName.link_InEQ: link.input_EQ = value; break;
                case LinkName.link_FIR: link.input_FIR = value; break;
                case LinkName.link_OutEQ: link.out_OEQ = value; break;
                case LinkName.link_Outgain: link.out_Gain = value; break;
                case LinkName.link_Outdelay: link.out_Delay = value; break;
                case LinkName.link_Outinvert: link.out_Polarity = value; break;
                case LinkName.link_OutRMS: link.out_RMS = value; break;
                case LinkName.link_Outpeak: link.out_Peak = value; break;
                case LinkName.link_OutCPCR: link.out_CPCR = value; break;
                case LinkName.link_Outmute: link.out_mute = value; break;
            }
        }

        /// <summary>
        /// 某功能所有联调通道的掩码
        /// </summary>
        public static int getLinkNum(LinkName name)
        {
            // Passing −1 skips the per-channel check.
            return getLinkNum(name, -1);
        }

        /// <summary>
        /// 通道ch的某功能的联调号：ch未联调时为0，否则为所有联调通道的掩码；ch为-1时不看具体通道
        /// </summary>
        public static int getLinkNum(LinkName name, int ch)
        {
            int count = linkCount();
            // Example with 4 channels and gain linked on channels 1 and 3: ch 1 gives 0b1010 = 10,
            // ch 0 gives 0 because it is not linked, and ch 5 gives 0 because it is out of range.
            if (ch >= 0 && (ch >= count || !getFlag(QuanJu.LinkArray[ch], name)))
            {
                return 0;
            }
            int num = 0;
            for (int i = 0; i < count; i++)
            {
                if (getFlag(QuanJu.LinkArray[i], name))
                {
                    // Bit i stands for channel i.
                    num |= 1 << i;
                }
            }
            return num;
        }

        /// <summary>
        /// 联调掩码转通道号（从0开始）
        /// </summary>
        public static int[] getLinkTD(int link)
        {
            // With no link array, the first 8 bits are read. Example: mask 5 gives channels 0 and
            // 2; bits at or above the channel count are ignored.
            int count = linkCount() > 0 ? linkCount() : 8;
            List<int> tds = new List<int>();
            for (int i = 0; i < count; i++)
            {
                if ((link & (1 << i)) != 0)
                {
                    tds.Add(i);
                }
            }
            return tds.ToArray();
        }

        /// <summary>
        /// 联调改变是否发送到设备（从设备数据重建联调时关闭）
        /// </summary>
        public static void isSendLinks(bool isSend)
        {
            for (int i = 0; i < linkCount(); i++)
            {
                Variable.Lingks link = QuanJu.LinkArray[i];
                if (link != null)
                {
                    link.isSend = isSend;
                }
            }
        }

        /// <summary>
        /// 载入整机数据期间关闭联调发送，载入后打开
        /// </summary>
        public static void sendSwitch(bool isSend)
        {
            isSendLinks(isSend);
        }

        /// <summary>
        /// 取消所有联调（只改本地，不发送）
        /// </summary>
        public static void Clear_Link()
        {
            // Sending is off while the flags are cleared and turned back on afterwards, so every
            // channel ends with isSend true, whatever it was before.
            isSendLinks(false);
            for (int i = 0; i < linkCount(); i++)
            {
                Variable.Lingks link = QuanJu.LinkArray[i];
                if (link == null) continue;
                foreach (LinkName name in inputNames) setFlag(link, name, false);
                foreach (LinkName name in outNames) setFlag(link, name, false);
                // DEQ and the "all" flags are not in the name arrays, so they are cleared here
                // separately.
                link.input_DEQ = false;
                link.input_All = false;
                link.out_All = false;
            }
            isSendLinks(true);
        }

        /// <summary>
        /// 所有通道的输入音量联调开关
        /// </summary>
        public static void setLinkAll_InVol(bool isLink)
        {
            for (int i = 0; i < linkCount(); i++)
            {
                // Sets the flag directly: FchooseAll does not run, so input_All and out_All are
                // not updated and nothing is sent.
                setFlag(QuanJu.LinkArray[i], LinkName.link_Involume, isLink);
            }
        }

        /// <summary>
        /// 所有通道的输出静音联调开关
        /// </summary>
        public static void setLinkAll_OutMute(bool isLink)
        {
            for (int i = 0; i < linkCount(); i++)
            {
                setFlag(QuanJu.LinkArray[i], LinkName.link_Outmute, isLink);
            }
        }

        /// <summary>
        /// 单项联调改变后，按各项重新设置通道的"全部输入/全部输出联调"；isSend时把全部联调掩码发给设备
        /// </summary>
        public static void FchooseAll(Variable.Lingks link)
        {
            // input_All becomes true only when every flag in inputNames is set; DEQ is not
            // counted.
            bool all = true;
            foreach (LinkName name in inputNames)
            {
                all &= getFlag(link, name);
            }
            // link must not be null here: getFlag would treat a null link as unlinked, but this
            // assignment needs an object.
            link.input_All = all;
            all = true;
            foreach (LinkName name in outNames)
            {
                all &= getFlag(link, name);
            }
            link.out_All = all;
            if (link.isSend)
            {
                // The masks go to the device in the order RD_44.setLinks reads them back: input
                // source, gain, mute, delay, volume, EQ, DEQ, FIR, then output EQ, gain, delay,
                // polarity, RMS, peak, CPCR, mute.
                int deq = 0;
                // DEQ has no LinkName, so its mask is built here from each channel's input_DEQ.
                for (int i = 0; i < linkCount(); i++)
                {
                    if (QuanJu.LinkArray[i] != null && QuanJu.LinkArray[i].input_DEQ)
                    {
                        deq |= 1 << i;
                    }
                }
                List<byte> body = new List<byte>();
                foreach (LinkName name in inputNames)
                {
                    // Places the DEQ mask just ahead of the FIR mask in the input part of the
                    // body.
                    if (name == LinkName.link_FIR)
                    {
                        body.AddRange(System.BitConverter.GetBytes(deq));
                    }
                    // Each mask is a 4-byte int in the machine's byte order; mask 5 (channels 0
                    // and 2) becomes 05 00 00 00 on a little-endian machine. The 16 masks make a
                    // 64-byte body.
                    body.AddRange(System.BitConverter.GetBytes(getLinkNum(name)));
                }
                foreach (LinkName name in outNames)
                {
                    body.AddRange(System.BitConverter.GetBytes(getLinkNum(name)));
                }
                // The body carries every function's mask, not just the one that changed.
                Udp.UDP.SendStruct(Struct_test.Gongneng.setLinks, 0, body);
            }
        }
    }
}
