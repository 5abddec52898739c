/*
 * Reads drive capacity and free space into Diskinfo records, converting bytes to GiB by dividing
 * by 1024³. get_SystemDisk_Info covers only the system drive. get_disk_info_1 covers every ready
 * drive and also records the device type. get_disk_info covers fixed drives only. When a drive
 * fails, the list methods print the exception and leave that drive out of the list.
 * GetDeviceString maps numeric drive-type codes to labels.
 */
using System;
using System.Management;
using System.Collections.Generic;
using System.IO;


namespace RegCoreLib.Monitor
{
    public class DiskinfoManager
    {
        public Diskinfo get_SystemDisk_Info()
        {
            Diskinfo hd = new Diskinfo();
            // %SystemDrive% expands to a letter and colon such as "C:", which DriveInfo accepts.
            String systemVariable = Environment.ExpandEnvironmentVariables("%SystemDrive%");
            try
            {
                DriveInfo d =  new DriveInfo(systemVariable);
                hd.Disk_letter = d.Name;
                // long divided by double gives GiB with a fraction: 549755813888 bytes /
                // 1073741824 = 512.
                hd.Disk_size = d.TotalSize / Math.Pow(1024, 3);
                hd.Disk_free = d.TotalFreeSpace / Math.Pow(1024, 3);
            }
            catch
            {

            }
            // On failure the record comes back partly filled and no exception reaches the caller;
            // the free percentage is never set here.
            return hd;
        }

        public List<Diskinfo> get_disk_info_1()
        {

            List<Diskinfo> list = new List<Diskinfo>();
            DriveInfo[] allDrives = DriveInfo.GetDrives();
            foreach (DriveInfo d in allDrives)
            {
                Diskinfo hd = new Diskinfo();
                // Drives that are not ready, such as an optical drive with no disc, are skipped
                // because reading their size would throw.
                if (d.IsReady == true)
                {
                    try
                    {

                        hd.Disk_letter = d.Name;
                        hd.Disk_size = d.TotalSize / Math.Pow(1024, 3);
                        hd.Disk_free = d.TotalFreeSpace / Math.Pow(1024, 3);
                        // Example: 128 GiB free of 512 gives 128 × 100 / 512 = 25.
                        hd.Disk_free_percentage = (hd.Disk_free * 100) / hd.Disk_size;
                        hd.File_system = d.DriveFormat;
                        // The DriveType enum name, such as "Fixed" or "Removable".
                        hd.Device_type = d.DriveType.ToString();
                        list.Add(hd);
                    }
                    catch (Exception exp)
                    {
                        Console.WriteLine("Disk Exception..." + exp);
                    }
                }
            }
            return list;
        }

        public List<Diskinfo> get_disk_info()
        {

            List<Diskinfo> list = new List<Diskinfo>();
            // Returns root strings such as "C:\"; DriveInfo is built from each one.
            String[] strDrives = Directory.GetLogicalDrives();

            foreach (string d in strDrives)
            {
                Diskinfo hd = new Diskinfo();
                DriveInfo DI = new DriveInfo(d);
                // Only fixed drives are read, with no IsReady check; any error is caught below.
                if (DI.DriveType == DriveType.Fixed)
                {
                    try
                    {
                        hd.Disk_letter = DI.Name;
                        hd.Disk_size = DI.TotalSize / Math.Pow(1024, 3);
                        hd.Disk_free = DI.TotalFreeSpace / Math.Pow(1024, 3);
                        hd.Disk_free_percentage = (hd.Disk_free * 100) / hd.Disk_size;
                        hd.File_system = DI.DriveFormat;
                        list.Add(hd);
                    }
                    catch (Exception exp)
                    {
                        Console.WriteLine("Disk Exception..." + exp);
                    }
                }
                
            }
            return list;
        }


        /// <summary>
        /// Codes 0 to 6 follow the Win32 drive-type numbering; any other value stays "Unknown".
        /// </summary>
        private string GetDeviceString(uint type)
        {
            string ret = "Unknown";

            switch (type)
            {
                case 0:
                    ret = "Unknown";
                    break;
                case 1:
                    ret = "No Root Directory";
                    break;
                case 2:
                    ret = "Removable Disk";
                    break;
                case 3:
                    ret = "Local Disk";
                    break;
                case 4:
                    ret = "Network Drive";
                    break;
                case 5:
                    ret = "Compact Disc";
                    break;
                case 6:
                    ret = "RAM Disk";
                    break;
                default:
                    break;
            }

            return ret;
        }
    }
}
