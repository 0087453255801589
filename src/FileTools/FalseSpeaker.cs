/*
 * Keeps a per-device list of output-channel speaker records (brand, family, model, ways, notes),
 * keyed by the connected device's MAC and persisted as one list in a file. CurrentFName holds the
 * record for the connected device, and SpeakeFNames caches the whole list once it has been read or
 * saved. Channel names move both ways between that record and QuanJu.OutNames: loading or setting
 * a record pushes each channel's Ways into OutNames, while the parameterless SetCurrentFName pulls
 * OutNames back into Ways. Every public entry point except SetCurrentFName(SaveSpeakerDevice_Info)
 * does nothing when no device is connected.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using 上位机控制程序1.Mypages;
using System.Windows;
using Microsoft.Win32;
using 上位机控制程序1.Variable;
namespace 上位机控制程序1.FileTools
{
    class FalseSpeaker
    {

        const string FileName = "FalseSpeaker.sfs";
        public static SaveSpeakerDevice_Info CurrentFName=null;
        /// <summary>
        /// Null until ReadDeviceFNames deserializes the file or the first save creates it.
        /// </summary>
        static List<SaveSpeakerDevice_Info> SpeakeFNames=null;
        public static ObservableCollection<PreSpeakerInfo> PreSpeakerInfos = new ObservableCollection<PreSpeakerInfo>();
        /// <summary>
        /// Rebuilds the connected device's record from the page's channel items and rewrites the
        /// whole list to the file.
        /// </summary>
        public static void SaveDeviceFNames(ObservableCollection<ItemData> CH_ItemDatas)
        {
            if (QuanJu.Basic1.BasicDevice == null) { return; }
            if (SpeakeFNames != null)
            {
                // Drops the previous current record before the rebuilt one is appended, so
                // re-saving replaces that entry instead of adding another.
                SpeakeFNames.Remove(CurrentFName);
            }
            else
            {
                SpeakeFNames = new List<SaveSpeakerDevice_Info>();
            }

            SetCurrentFName(CH_ItemDatas);
            SpeakeFNames.Add(CurrentFName);
            Clipboard.WriteData_DefaultPath(FileName, SpeakeFNames);

        }
        /// <summary>
        /// Saves the connected device's record using channel names taken from OutNames rather than
        /// from UI items.
        /// </summary>
        public static void SaveDeviceFNames()
        {
            if (QuanJu.Basic1.BasicDevice == null) { return; }
            // Cleared so that a device with no stored entry gets a freshly built default record in
            // SetCurrentFName.
            CurrentFName = null;
            List<SaveSpeakerDevice_Info> fNames=null;
            if (SpeakeFNames != null)
            {
                fNames = SpeakeFNames;
            }

            if (fNames == null)
            {
                // Without a cached list, the stored file is the source; a missing or unreadable
                // file leaves fNames null.
                byte[] temp = Clipboard.ReadData_DefaultPath(FileName);
                if (temp != null)
                {
                    fNames = Clipboard.DeserializeWithByte<List<SaveSpeakerDevice_Info>>(temp);
                }
            }
            if (fNames != null)
            {
                foreach (SaveSpeakerDevice_Info item in fNames)
                {
                    // The first entry whose MAC matches wins.
                    if (item.MAC.Equals(QuanJu.Basic1.BasicDevice.MAC))
                    {
                        CurrentFName = item;
                        break;
                    }
                }
            }

            // Builds a default record when no match was found, then overwrites every channel's
            // Ways with the current OutNames.
            SetCurrentFName();
            if (fNames != null)
            {
                fNames.Remove(CurrentFName);
            }
            else
            {
                fNames = new List<SaveSpeakerDevice_Info>();
            }
            // The saved record always ends up last in the list.
            fNames.Add(CurrentFName);
            Clipboard.WriteData_DefaultPath(FileName, fNames);

        }
        public static void ReadDeviceFNames()
        {
            if (QuanJu.Basic1.BasicDevice == null) { return; }
            // Reset first, so a device without a stored record keeps the reset output names.
            QuanJu.OutNames.resetOutName();
            CurrentFName = null;

            byte[] temp = Clipboard.ReadData_DefaultPath(FileName);
            if (temp != null)
            {
                SpeakeFNames = Clipboard.DeserializeWithByte<List<SaveSpeakerDevice_Info>>(temp);
                if (SpeakeFNames != null)
                {
                    foreach (SaveSpeakerDevice_Info item in SpeakeFNames)
                    {
                        if (item.MAC.Equals(QuanJu.Basic1.BasicDevice.MAC))
                        {
                            SetCurrentFName(item);
                            break;
                        }
                    }
                }
            }
        }

        public static void SetCurrentFName(ObservableCollection<ItemData> CH_ItemDatas)
        {
            if (QuanJu.Basic1.BasicDevice == null) { return; }
            // With no items, the record is built or refreshed from OutNames instead.
            if (CH_ItemDatas == null)
            {
                SetCurrentFName();
                return;
            }
            SaveSpeakerDevice_Info SDI =new SaveSpeakerDevice_Info();

            SDI.MAC = QuanJu.Basic1.BasicDevice.MAC;
            foreach (ItemData item in CH_ItemDatas)
            {
                SaveSpeakerCH_Info SCI = new SaveSpeakerCH_Info();
                SCI.Brand = item.Brand;
                SCI.Family = item.Family;
                SCI.Model = item.Model;
                SCI.Ways = item.Ways;
                SCI.Notes = item.Notes;
                // Channel order follows the item order, and that index becomes the OutNames index.
                SDI.Speaker_ls.Add(SCI);
            }
            SetCurrentFName(SDI);
        }
        /// <summary>
        /// Passing null clears the current record and leaves OutNames untouched.
        /// </summary>
        public static void SetCurrentFName(SaveSpeakerDevice_Info SDI)
        {
            CurrentFName = null;
            CurrentFName = SDI;
            if (CurrentFName != null)
            {
                for (int i = 0; i < CurrentFName.Speaker_ls.Count; i++)
                {
                    // Channel i's Ways becomes output name i; with 3 channels, names 0, 1 and 2
                    // are set.
                    QuanJu.OutNames.setOutName(i, CurrentFName.Speaker_ls[i].Ways);
                }
            }
        }



        public static void SetCurrentFName()
        {
            if (QuanJu.Basic1.BasicDevice == null) { return; }
            if (CurrentFName == null)
            {
                SaveSpeakerDevice_Info SDI = new SaveSpeakerDevice_Info();
                SDI.MAC = QuanJu.Basic1.BasicDevice.MAC;
                // One placeholder channel per output; with OutTDNum = 4 this creates channels 0 to
                // 3.
                for (int i = 0; i < QuanJu.Basic1.OutTDNum; i++)
                {
                    SaveSpeakerCH_Info SCI = new SaveSpeakerCH_Info();
                    SCI.Brand = "Brand";
                    SCI.Family = "Family";
                    SCI.Model = "Model";
                    SCI.Ways = SpeakerPage.getChString(i);
                    SCI.Notes = "Notes";
                    SDI.Speaker_ls.Add(SCI);
                }
                CurrentFName = SDI;
            }
            // OutNames is treated as the live value, so any Ways already stored is overwritten
            // here.
            for (int j = 0; j < CurrentFName.Speaker_ls.Count; j++)
            {
                CurrentFName.Speaker_ls[j].Ways = QuanJu.OutNames.getOutName(j);
            }



        }


    }

}
