/*
 * Describes the machine SOFTWARE hive for compaction. Analyze passes Key and NewHivePath to
 * RegistryHelper.saveRegKey, and Compact passes Key, NewHivePath and OldHivePath to
 * RegistryHelper.replaceRegKey. Both return the helper's integer result, or 0 when the helper
 * throws.
 */
using System;

namespace RegCoreLib.RegCompact
{
    public class SoftwareKey : BaseCompactKey
    {
        private RegistryHelper helper = new RegistryHelper();

        public SoftwareKey()
        {
            this.Key = @"HKEY_LOCAL_MACHINE\SOFTWARE";
            this.Name = @"Software";
            // Points at the SOFTWARE hive file in the config folder under the system directory.
            this.Sysfile = Environment.SystemDirectory + @"\config\SOFTWARE";
        }

        public override int Analyze()
        {
            int result = 0;

            try
            {
                result = helper.saveRegKey(Key, NewHivePath);
            }
            catch (Exception ex)
            {
                // An exception leaves result at 0, so the caller cannot tell it apart from the
                // helper returning 0.
                Console.WriteLine(ex.Message);
            }

            return result;

        }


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
