/*
 * Tests the cleaner library end to end: each test builds browser profiles, SQLite databases, plain
 * files, trash entries or registry values under the current user's folders and keys, asks
 * CleanerManager for an application's strategies, calls Scan and checks FileInfoDictionary, then
 * calls Delete and checks what is gone and what remains. Scan must run before Delete, since Delete
 * acts on what a scan found. The strategies come from the process-wide CleanerManager and
 * BaseCleanerStrategyFactory instances. Most files are filled with zero bytes, so the sizes a scan
 * reports equal the byte counts passed to PutFile.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using RegCoreLib.Cleaner;
using RegCoreLib.Utility;
using Xunit;

namespace RegCoreLib.Tests
{
    public class CleanerTests
    {
        /// <summary>
        /// These folders are read from the environment on each use, so they follow whatever the
        /// test run has set.
        /// </summary>
        static string AppData { get { return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData); } }
        static string Local { get { return Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData); } }
        /// <summary>
        /// Null when USERPROFILE is unset, and Path.Combine then throws ArgumentNullException in
        /// every test that builds Chrome paths.
        /// </summary>
        static string Profile { get { return Environment.GetEnvironmentVariable("USERPROFILE"); } }
        const string Explorer = @"Software\Microsoft\Windows\CurrentVersion\Explorer\";
        /// <summary>
        /// Chrome data is placed under Profile plus this path, not under Local.
        /// </summary>
        const string ChromeDefault = @"Local Settings\Application Data\Google\Chrome\User Data\Default";

        /// <summary>
        /// InstallationChecker looks once, at its first use in the process: every test reaches it
        /// through here, after Firefox and Chrome are put in place and Real Player is taken away.
        /// </summary>
        internal static List<string> Offered()
        {
            Directory.CreateDirectory(Path.Combine(AppData, "Mozilla/Firefox"));
            Directory.CreateDirectory(Path.Combine(Profile, "Local Settings/Application Data/Google/Chrome"));
            // Directory.Delete throws DirectoryNotFoundException for a missing folder, hence the
            // check.
            if (Directory.Exists(Path.Combine(AppData, "Real")))
            {
                Directory.Delete(Path.Combine(AppData, "Real"), true);
            }
            return CleanerManager.GetInstance().GetCleanableApplication();
        }

        /// <summary>
        /// Scans every strategy of the application and returns them by strategy name.
        /// </summary>
        static Dictionary<string, BaseCleanerStrategy> Scan(string app)
        {
            List<BaseCleanerStrategy> strategies = CleanerManager.GetInstance().GetStrategies(app);
            strategies.ForEach(s => s.Scan());
            // ToDictionary throws ArgumentException if two strategies of one application share a
            // StrategyName, so these tests need unique names.
            return strategies.ToDictionary(s => s.StrategyName);
        }

        static string PutFile(string dir, string name, int size)
        {
            Directory.CreateDirectory(dir);
            string path = Path.Combine(dir, name);
            // A file of size zero bytes, so its Length is exactly size; the size assertions below
            // compare against these numbers.
            File.WriteAllBytes(path, new byte[size]);
            return path;
        }

        static void CreateDatabase(string file, string table, params string[] values)
        {
            // Opening a missing file creates an empty database. CREATE TABLE fails if the table
            // already exists, so History is given its two tables through two calls with different
            // table names.
            using (SQLiteConnection c = new SQLiteConnection("Data Source=" + file))
            {
                c.Open();
                new SQLiteCommand("CREATE TABLE " + table + " (id INTEGER PRIMARY KEY, v TEXT)", c).ExecuteNonQuery();
                foreach (string v in values)
                {
                    // The value is bound as a parameter; the table name is concatenated, so it
                    // must be a plain identifier.
                    SQLiteCommand insert = new SQLiteCommand("INSERT INTO " + table + " (v) VALUES (@v)", c);
                    insert.Parameters.AddWithValue("@v", v);
                    insert.ExecuteNonQuery();
                }
            }
        }

        static long CountRows(string file, string table)
        {
            using (SQLiteConnection c = new SQLiteConnection("Data Source=" + file))
            {
                c.Open();
                // count(*) comes back as a boxed Int64, hence the cast to long.
                return (long)new SQLiteCommand("SELECT count(*) FROM " + table, c).ExecuteScalar();
            }
        }

        [Fact]
        public void BrowserCleanersListRowsAndFilesThenEmptyThem()
        {
            string root = TestEnv.Root;
            string fx = Path.Combine(TestEnv.Fresh(AppData, @"Mozilla\Firefox\Profiles"), "t1.default");
            Directory.CreateDirectory(fx);
            CreateDatabase(Path.Combine(fx, "places.sqlite"), "moz_places", "http://a.example/", "http://b.example/");
            CreateDatabase(Path.Combine(fx, "cookies.sqlite"), "moz_cookies", "a.example", "b.example");
            CreateDatabase(Path.Combine(fx, "downloads.sqlite"), "moz_downloads", "http://a.example/f.zip", "http://b.example/g.zip");
            string fxCache = PutFile(Path.Combine(TestEnv.Fresh(Local, @"Mozilla\Firefox\Profiles"), "t1.default/Cache"), "c1", 10);
            string gc = TestEnv.Fresh(Profile, ChromeDefault);
            CreateDatabase(Path.Combine(gc, "History"), "urls", "http://c.example/", "http://d.example/");
            CreateDatabase(Path.Combine(gc, "History"), "downloads", "/home/f.zip");
            CreateDatabase(Path.Combine(gc, "Cookies"), "cookies", "c.example", "d.example");
            PutFile(Path.Combine(gc, "Cache"), "data_0", 20);
            PutFile(Path.Combine(gc, "Cache"), "f_000001", 30);

            Dictionary<string, BaseCleanerStrategy> firefox = Scan(SoftwareConstants.FIREFOX);
            Dictionary<string, BaseCleanerStrategy> chrome = Scan(SoftwareConstants.GOOGLE_CHROME);

            Assert.Equal(10, firefox["Cache"].FileInfoDictionary[fxCache]);
            Assert.Equal(2, firefox["Cookie"].FileInfoDictionary.Count);
            Assert.Equal(2, firefox["Download"].FileInfoDictionary.Count);
            Assert.Contains(firefox["History"].FileInfoDictionary.Keys, k => k.Contains("http://b.example/"));
            Assert.Equal(2, firefox["History"].FileInfoDictionary.Count);
            // The two Chrome cache files give 20 + 30 = 50.
            Assert.Equal(50, chrome["Cache"].FileInfoDictionary.Values.Sum());
            Assert.Equal(2, chrome["Cookie"].FileInfoDictionary.Count);
            // Only one Chrome download row was inserted.
            Assert.Single(chrome["Download"].FileInfoDictionary);
            Assert.Contains(chrome["History"].FileInfoDictionary.Keys, k => k.Contains("http://d.example/"));
            Assert.Equal(2, chrome["History"].FileInfoDictionary.Count);

            foreach (BaseCleanerStrategy s in firefox.Values.Concat(chrome.Values))
            {
                s.Delete();
            }
            // A missing file would open as a new empty database, where SELECT on the absent table
            // throws, so these checks also require the databases and their tables to survive
            // Delete with zero rows.
            Assert.Equal(0, CountRows(Path.Combine(fx, "places.sqlite"), "moz_places"));
            Assert.Equal(0, CountRows(Path.Combine(fx, "cookies.sqlite"), "moz_cookies"));
            Assert.Equal(0, CountRows(Path.Combine(fx, "downloads.sqlite"), "moz_downloads"));
            // Row counts cannot be negative, so a sum of zero means both History tables are empty.
            Assert.Equal(0, CountRows(Path.Combine(gc, "History"), "urls") + CountRows(Path.Combine(gc, "History"), "downloads"));
            Assert.Equal(0, CountRows(Path.Combine(gc, "Cookies"), "cookies"));
            Assert.False(File.Exists(fxCache));
            // GetFiles throws for a missing folder, so the Cache folder itself must remain while
            // its files are gone.
            Assert.Empty(Directory.GetFiles(Path.Combine(gc, "Cache")));
        }

        [Fact]
        public void PlayerChatAndSafariCleanersListTheirFilesThenRemoveThem()
        {
            string root = TestEnv.Root;
            var made = new Dictionary<string, string>
            {
                { SoftwareConstants.SAFARI + "/Form Information", PutFile(TestEnv.Fresh(AppData, @"Apple Computer\Safari"), "Form Values", 5) },
                { SoftwareConstants.REAL_PALYER + "/Cookie", PutFile(TestEnv.Fresh(AppData, @"Real\RealPlayer"), "cookies.txt", 7) },
                { SoftwareConstants.FLASH_PLAYER + "/Flash Player", PutFile(TestEnv.Fresh(AppData, @"Macromedia\Flash Player\#SharedObjects\X1"), "s.sol", 8) },
                { SoftwareConstants.SKYPE + "/Skype", PutFile(TestEnv.Fresh(AppData, @"Skype\user1"), "chatmsg256.dbb", 9) },
            };
            Directory.CreateDirectory(Path.Combine(AppData, @"Macromedia/Flash Player/macromedia.com"));
            // Neither Skype profile has a chatsync folder.
            string otherProfile = PutFile(TestEnv.Fresh(AppData, @"Skype\user2"), "chatmsg1.dbb", 4);

            foreach (var entry in made)
            {
                string[] appAndStrategy = entry.Key.Split('/');
                BaseCleanerStrategy strategy = Scan(appAndStrategy[0])[appAndStrategy[1]];
                // The scanned size of each file must equal its length on disk.
                Assert.Equal(new FileInfo(entry.Value).Length, strategy.FileInfoDictionary[entry.Value]);
                strategy.Delete();
                Assert.False(File.Exists(entry.Value), entry.Key);
            }
            // Only user1's file was listed above, yet the Skype Delete must also remove the file
            // in the user2 profile.
            Assert.False(File.Exists(otherProfile));
        }

        [Fact]
        public void SystemCleanerListsTempLogAndTrashFilesWithSizesThenRemovesThem()
        {
            string root = TestEnv.Root;
            // The Windows folder is taken from SystemRoot; the Windows temp and log files and
            // pending-deletes.txt are placed relative to it.
            string windows = Environment.GetEnvironmentVariable("SystemRoot");
            string trash = TestEnv.Fresh(Local, "Trash/files");
            // This info file holds one zero byte and no Path= line, so the trash item x.txt keeps
            // its own name.
            PutFile(TestEnv.Fresh(Local, "Trash/info"), "x.txt.trashinfo", 1);
            // A second x.txt in the bin: one entry for both.
            PutFile(trash, "x.txt.2", 4);
            // Path=/home/u/x.txt names the trash item x.txt.2 as x.txt too, so both share one
            // Recycle Bin entry: 17 + 4 = 21.
            File.WriteAllText(Path.Combine(Local, "Trash/info/x.txt.2.trashinfo"), "[Trash Info]\nPath=/home/u/x.txt\n");
            var expected = new Dictionary<string, Tuple<string, double>>
            {
                { PutFile(TestEnv.Fresh(Path.GetTempPath(), "sys"), "a.tmp", 3), Tuple.Create("User Temp. Files", 3.0) },
                { PutFile(TestEnv.Fresh(windows, "Temp"), "c.tmp", 7), Tuple.Create("Windows Temp. Files", 7.0) },
                { PutFile(TestEnv.Fresh(windows, "Logs"), "d.log", 11), Tuple.Create("Windows Log Files", 11.0) },
                { PutFile(trash, "x.txt", 17), Tuple.Create("Recycle Bin", 21.0) },
            };
            string locked = PutFile(Path.Combine(windows, "Logs"), "inuse.log", 13);

            // The log file stays open with FileShare.None through both Scan and Delete; the test
            // then requires that it is left out of the scan, survives Delete and has its path
            // written to pending-deletes.txt.
            using (new FileStream(locked, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
            {
                Dictionary<string, BaseCleanerStrategy> system = Scan(SoftwareConstants.SYSTEM);
                foreach (var e in expected)
                {
                    // Recycle Bin entries are keyed by the item's name; the other strategies key
                    // entries by full path.
                    string entry = e.Value.Item1 == "Recycle Bin" ? Path.GetFileName(e.Key) : e.Key;
                    Assert.Equal(e.Value.Item2, system[e.Value.Item1].FileInfoDictionary[entry]);
                }
                Assert.DoesNotContain(locked, system["Windows Log Files"].FileInfoDictionary.Keys);

                foreach (BaseCleanerStrategy s in system.Values)
                {
                    s.Delete();
                }
            }
            // No expected file may still exist after the deletes.
            Assert.DoesNotContain(expected.Keys, File.Exists);
            Assert.Empty(Directory.GetFileSystemEntries(trash));
            Assert.True(File.Exists(locked));
            Assert.Contains(locked, File.ReadAllLines(Path.Combine(windows, "pending-deletes.txt")));
        }

        [Fact]
        public void RegistryHistoryIsListedThenDeleted()
        {
            string root = TestEnv.Root;
            var values = new Dictionary<string, string[]>
            {
                { Explorer + "RunMRU", new[] { "a", "b" } },
                { @"Software\Microsoft\Internet Explorer\TypedURLs", new[] { "url1", "url2" } },
                { Explorer + "StreamMRU", new[] { "0" } },
                { Explorer + @"ComDlg32\LastVisitedMRU", new[] { "a" } },
                { Explorer + @"ComDlg32\OpenSaveMRU\txt", new[] { "a" } },
                { @"Software\Microsoft\Search Assistant\ACMru\5603", new[] { "000" } },
                { @"Software\Microsoft\MediaPlayer\Player\RecentFileList", new[] { "File0" } },
            };
            foreach (var key in values)
            {
                // With false, DeleteSubKeyTree does not throw for a missing key; clearing
                // leftovers keeps the value counts below exact.
                Registry.CurrentUser.DeleteSubKeyTree(key.Key, false);
                using (RegistryKey k = Registry.CurrentUser.CreateSubKey(key.Key))
                {
                    Array.ForEach(key.Value, v => k.SetValue(v, "C:\\x " + v));
                }
            }

            List<BaseCleanerStrategy> strategies = CleanerManager.GetInstance().GetStrategies(SoftwareConstants.EXPLORER_REGISTRY);
            // Type URL and the Media Player history are added to the Explorer registry strategies;
            // Single throws unless IE has exactly one Type URL strategy.
            strategies.Add(CleanerManager.GetInstance().GetStrategies(SoftwareConstants.IE).Single(s => s.StrategyName == "Type URL"));
            strategies.Add(BaseCleanerStrategyFactory.GetInstance().createStrategy(CleanerStrategyConstant.WM_History));
            strategies.ForEach(s => s.Scan());
            Dictionary<string, BaseCleanerStrategy> byName = strategies.ToDictionary(s => s.StrategyName);

            Assert.Equal(2, byName["Run History"].FileInfoDictionary.Count);
            Assert.Contains(byName["Type URL"].FileInfoDictionary.Keys, k => k.EndsWith(@"\TypedURLs\url2 [C:\x url2]", StringComparison.OrdinalIgnoreCase));
            // 2 + 2 + 1 + 1 + 1 + 1 + 1 = 9 values in all, so every value must be listed by
            // exactly one strategy.
            Assert.Equal(values.Values.Sum(v => v.Length), strategies.Sum(s => s.FileInfoDictionary.Count));

            strategies.ForEach(s => s.Delete());
            foreach (string key in values.Keys)
            {
                using (RegistryKey k = Registry.CurrentUser.OpenSubKey(key))
                {
                    // OpenSubKey gives null for a removed key, and k.GetValueNames would then
                    // throw, so Delete must empty the keys without removing them.
                    Assert.Empty(k.GetValueNames());
                }
            }
        }

        [Fact]
        public void InstalledApplicationsAreOfferedAndAbsentOnesAreNot()
        {
            string root = TestEnv.Root;
            List<string> offered = Offered();
            Assert.Contains(SoftwareConstants.FIREFOX, offered);
            Assert.Contains(SoftwareConstants.GOOGLE_CHROME, offered);
            Assert.DoesNotContain(SoftwareConstants.REAL_PALYER, offered);
            // SYSTEM must be the last application offered.
            Assert.Equal(SoftwareConstants.SYSTEM, offered.Last());
        }

        [Fact]
        public void MissingFoldersKeysAndDatabasesGiveEmptyScansAndHarmlessDeletes()
        {
            string root = TestEnv.Root;
            foreach (string dir in new[] { "Mozilla", "Apple Computer", "Macromedia", "Skype", "Real" })
            {
                // Each application folder is passed through TestEnv.Fresh before any scan.
                TestEnv.Fresh(AppData, dir);
            }
            TestEnv.Fresh(Profile, "Local Settings");
            foreach (string key in new[] { Explorer, @"Software\Microsoft\Internet Explorer", @"Software\Microsoft\Search Assistant", @"Software\Microsoft\MediaPlayer" })
            {
                // Removing these keys leaves the registry strategies nothing to find.
                Registry.CurrentUser.DeleteSubKeyTree(key, false);
            }
            // Two *.default Firefox profiles: which one to clean cannot be told, so none is.
            string cache1 = PutFile(TestEnv.Fresh(Local, @"Mozilla\Firefox\Profiles\a.default\Cache"), "c1", 5);
            PutFile(Path.Combine(Local, @"Mozilla/Firefox/Profiles/b.default/Cache"), "c2", 5);

            string[] apps = { SoftwareConstants.FIREFOX, SoftwareConstants.GOOGLE_CHROME, SoftwareConstants.SAFARI, SoftwareConstants.FLASH_PLAYER,
                SoftwareConstants.QUICK_TIME, SoftwareConstants.SKYPE, SoftwareConstants.REAL_PALYER, SoftwareConstants.IE, SoftwareConstants.EXPLORER_REGISTRY };
            List<BaseCleanerStrategy> strategies = apps.SelectMany(a => CleanerManager.GetInstance().GetStrategies(a)).ToList();
            strategies.Add(BaseCleanerStrategyFactory.GetInstance().createStrategy(CleanerStrategyConstant.WM_History));
            foreach (BaseCleanerStrategy s in strategies)
            {
                s.Scan();
                // On failure, the message names the application and strategy that found something.
                Assert.True(s.FileInfoDictionary.Count == 0, s.ApplicationName + " " + s.StrategyName);
                // The index.dat cleaner shows a message box for a missing file.
                if (!CleanerStrategyConstant.IE_IndexDat.Equals(s.Type))
                {
                    s.Delete();
                }
            }
            // With two default profiles, the cache file in a.default must be left in place.
            Assert.True(File.Exists(cache1));
        }
    }
}
