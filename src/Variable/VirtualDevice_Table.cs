using System;
using System.Collections.Generic;
using System.Linq;

namespace 上位机控制程序1.Variable
{
    /// <summary>
    /// The virtual devices of the program (MainWindow.VDevicesTable). VirtualWindow saves and opens
    /// it whole as a .svds file through Clipboard's byte serialisation.
    /// </summary>
    [Serializable]
    public class VirtualDevice_Table
    {
        public List<VirtualDevice_Info> VDInfoS { get; set; } = new List<VirtualDevice_Info>();

        /// <summary>
        /// Adds a new virtual device with a fresh MAC "MAC&lt;n&gt;", n being the lowest number not
        /// in use. VirtualVN is a packed identifier that Device_Info.Name parses back into the
        /// line mode (index 3 or 4), flow (5), V_Tag (6-7), version (9-14) and model (16 on).
        /// </summary>
        public VirtualDevice_Info addVirtualDevice(string name, string model, string flow, int maxGain, int inTD, int outTD, int lineMode)
        {
            int n = 1;
            while (VDInfoS.Any(item => item.VirtualMAC == "MAC" + n))
            {
                n++;
            }
            string version = model.Contains("(119)") ? "006119" : "006118";
            VirtualDevice_Info vdi = new VirtualDevice_Info
            {
                VirtualName = name,
                VirtualModel = model,
                VirtualFlow = flow,
                VirtualMaxGain = maxGain,
                VirtualInTD = inTD,
                VirtualTD = outTD,
                VirtualLineMode = lineMode,
                VirtualMAC = "MAC" + n,
                VirtualVN = "000" + lineMode + lineMode + flow + "06-" + version + "-" + model,
                DeviceMAC = ""
            };
            VDInfoS.Add(vdi);
            return vdi;
        }

        /// <summary>
        /// Registers a virtual device row restored from the saved configuration, unless its MAC is
        /// a real one or already listed. Returns the entry, or null for a real device.
        /// </summary>
        public VirtualDevice_Info addVirtualDevice(Device_Info di)
        {
            if (!di.MAC.Contains("MAC"))
            {
                return null;
            }
            VirtualDevice_Info vdi = VDInfoS.FirstOrDefault(item => item.VirtualMAC == di.MAC);
            if (vdi != null)
            {
                return vdi;
            }
            vdi = new VirtualDevice_Info
            {
                VirtualName = di.AutoName,
                VirtualModel = di.Model,
                VirtualFlow = di.FlowNum,
                VirtualMaxGain = di.MaxGain,
                VirtualInTD = di.InputTD,
                VirtualTD = di.OutputTD,
                VirtualLineMode = di.Line_mode,
                VirtualMAC = di.MAC,
                VirtualVN = di.Name,
                DeviceMAC = ""
            };
            VDInfoS.Add(vdi);
            return vdi;
        }

        /// <summary>
        /// Drops the virtual devices of the deleted device rows.
        /// </summary>
        public void DeleteVDInfo(Device_Info[] infos)
        {
            foreach (Device_Info di in infos)
            {
                VDInfoS.RemoveAll(item => item.VirtualMAC == di.MAC);
            }
        }

        /// <summary>
        /// Deletes virtual devices from this table and their rows from the device list.
        /// </summary>
        public void DeleteVDInfo(VirtualDevice_Info[] vdis, Main_Table mTable)
        {
            foreach (VirtualDevice_Info vdi in vdis)
            {
                VDInfoS.Remove(vdi);
                mTable.deleteDeives(vdi.VirtualMAC);
            }
        }
    }
}
