/*
 * Lists the loaded registry hives from the hivelist key as CompactKey entries, each holding the
 * hive's registry name and its file path. Any hive whose name contains "system", "sam" or
 * "security", in any case, is skipped. A read failure is printed, and the entries gathered so far
 * are returned.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;

namespace RegCoreLib.RegCompact
{
    public class CompactManager
    {
        private static CompactManager instance = null;

        public static CompactManager GetInstance()
        {
            if (instance == null)
            {
                instance = new CompactManager();
            }
            return instance;
        }

        public List<CompactKey> GetCompactKeys()
        {
            var result = new List<CompactKey>();

            try
            {

                RegistryKey key = Registry.LocalMachine.OpenSubKey("SYSTEM\\CurrentControlSet\\Control\\hivelist");

                foreach (var valueName in key.GetValueNames())
                {
                    string name = valueName;
                    string path = key.GetValue(valueName) as string;

                    // The match is a substring test on the lower-cased value name, so a name such
                    // as \REGISTRY\MACHINE\SYSTEM is left out, as is any other name containing one
                    // of these words.
                    if (name.ToLower().Contains("system") || name.ToLower().Contains("sam") || name.ToLower().Contains("security"))
                        continue;

                    // Hives listed with an empty file path are skipped.
                    if (!String.IsNullOrEmpty(name) && !String.IsNullOrEmpty(path))
                    {
                        result.Add(new CompactKey { HivePath = path, HiveName = name });
                    }

                }
                // Only reached when no exception occurred; after a failure the key is left to the
                // garbage collector.
                key.Close();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

            return result;
        }
    }
}
