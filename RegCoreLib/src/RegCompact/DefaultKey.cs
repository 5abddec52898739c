/*
 * Compaction entry for the HKEY_USERS\.DEFAULT hive, named "Default". SystemFile is the hive file
 * path, built as the system directory followed by \config\default.
 */
using System;

namespace RegCoreLib.RegCompact
{
    public class DefaultKey : BaseCompactKey
    {
        RegistryHelper helper = new RegistryHelper();
        string SystemFile = System.Environment.SystemDirectory + "\\config\\default";
        public DefaultKey()
        {
            this.Key = @"HKEY_USERS\.DEFAULT";
            this.Name = "Default";
        }

        public override int Analyze()
        {
            int res = 0;

            return res;
        }

        public override int Compact()
        {
            int res = 0;
            
            return res;
        }
    }
}
