using System;
using System.IO;

namespace RegCoreLib.RegCompact
{
    /// <summary>
    /// One loaded hive from hivelist, compacted as SoftwareKey compacts SOFTWARE.
    /// </summary>
    public class CompactKey : BaseCompactKey
    {
        private RegistryHelper helper = new RegistryHelper();
        private string hivePath;
        private string hiveName;

        /// <summary>
        /// The hive file as hivelist gives it. Sysfile is that file on a drive: a
        /// \Device\HarddiskVolumeN\rest path names rest on the first ready drive that holds it, and
        /// a plain path stays as it is.
        /// </summary>
        public string HivePath
        {
            get { return hivePath; }
            set
            {
                hivePath = value;
                this.Sysfile = value;
                if (value.StartsWith(@"\Device\", StringComparison.OrdinalIgnoreCase))
                {
                    string rest = value.Substring(value.IndexOf('\\', 8) + 1);
                    foreach (DriveInfo drive in DriveInfo.GetDrives())
                    {
                        if (drive.IsReady && File.Exists(Path.Combine(drive.Name, rest)))
                        {
                            this.Sysfile = Path.Combine(drive.Name, rest);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The hivelist value name: \REGISTRY\MACHINE\X is the key HKEY_LOCAL_MACHINE\X and
        /// \REGISTRY\USER\X is HKEY_USERS\X; X is the Name.
        /// </summary>
        public string HiveName
        {
            get { return hiveName; }
            set
            {
                hiveName = value;
                string[] parts = value.Split('\\');
                this.Name = parts[3];
                this.Key = (parts[2].ToUpper() == "USER" ? "HKEY_USERS\\" : "HKEY_LOCAL_MACHINE\\") + parts[3];
            }
        }

        /// <summary>
        /// True when the fresh copy that Analyze saved is smaller than the hive file.
        /// </summary>
        public bool CompactNeed { get; set; }

        /// <summary>
        /// Saves the key to NewHivePath; Sizebefore is the hive file's size and Sizeafter the
        /// copy's. On any exception it returns 0 and CompactNeed stays false.
        /// </summary>
        public override int Analyze()
        {
            int result = 0;

            try
            {
                result = helper.saveRegKey(Key, NewHivePath);
                this.Sizebefore = new FileInfo(this.Sysfile).Length;
                this.Sizeafter = new FileInfo(NewHivePath).Length;
                this.CompactNeed = this.Sizeafter < this.Sizebefore;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

            return result;
        }

        /// <summary>
        /// Replaces the hive with NewHivePath, keeping its present content in OldHivePath. On any
        /// exception it returns 0.
        /// </summary>
        public override int Compact()
        {
            int result = 0;

            try
            {
                result = helper.replaceRegKey(Key, NewHivePath, OldHivePath);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

            return result;
        }
    }
}
