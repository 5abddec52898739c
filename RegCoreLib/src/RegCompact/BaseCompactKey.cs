/*
 * Abstract base that gives each instance two fresh temporary file paths, chosen when it is
 * created, plus settable file, key, name and before/after size values for subclasses implementing
 * Analyze and Compact.
 */
using System;
using System.IO;

namespace RegCoreLib.RegCompact
{
    public abstract class BaseCompactKey
    {
        /// <summary>
        /// Field initializers run once per instance, so every object gets its own pair of paths;
        /// only the names are chosen, no file is created here.
        /// </summary>
        private volatile string strOldHivePath = GetTempHivePath();
        private volatile string strNewHivePath = GetTempHivePath();
        private string sysfile;
        private string key;
        private string name;
        private long sizebefore;
        private long sizeafter;

        public abstract int Analyze();
        public abstract int Compact();

        public string Sysfile { get { return sysfile; } set { sysfile = value; } }
        public string OldHivePath { get { return strOldHivePath; } }
        public string NewHivePath { get { return strNewHivePath; } }
        public string Key { get { return key; } set { key = value; } }
        public string Name { get { return name; } set { name = value; } }
        public long Sizebefore { get { return sizebefore; } set { sizebefore = value; } }
        public long Sizeafter { get { return sizeafter; } set { sizeafter = value; } }


        public static string GetTempHivePath()
        {
            try
            {
                String strPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
                // A name that already exists is rejected by calling itself again, repeating until
                // an unused path turns up.
                if (File.Exists(strPath)) return GetTempHivePath();
                return strPath;
            }
            catch (IOException)
            {
                // An IOException is retried the same way, with no limit on attempts.
                return GetTempHivePath();
            }
        }
    }
}
