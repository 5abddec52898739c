/*
 * Lists installed programs for an uninstall view and starts their uninstallers. The constructor
 * asks UninstallManager.populate for the programs. It copies each one into an AppUninstallModel
 * row with an icon bitmap and indexes the rows in appDict by RegKey. A background task then
 * fetches shortcuts with retrieveSH. For rows that had no icon path, it takes the target of a
 * matching shortcut and that target's icon. The Uninstall command takes a RegKey, looks the row up
 * in appDict, and starts either the MSI command line with " /qn" added or the uninstall string
 * split into file and arguments.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Media.Imaging;
using RegCoreLib.Uninstall;
using GarbeZo.ViewModels;
using UtiFramework;
using DorsaRel.Models;

// Uninstaller ViewModel

namespace GarbeZo.ViewModels
{
    public class UninstallViewModel : ViewModelBase
    {
        #region --- Variables ---

        /// <summary>
        /// Source of the program list (populate) read in the constructor and of the shortcut list
        /// (retrieveSH) read by the background task.
        /// </summary>
        UninstallManager uninstallMgr = new UninstallManager();

        private SimpleCommand uninstallcommand;
        /// <summary>
        /// Created by setupbackgroundTask and run once from the constructor.
        /// </summary>
        private BackgroundTaskManager<List<Appshortcut>> _BgTask;
        private ObservableCollection<AppUninstallModel> uninstallList;
        /// <summary>
        /// Keyed by the program's registry key, which the view's Uninstall button passes, so two
        /// programs that share a name keep a row each.
        /// </summary>
        private Dictionary<string, AppUninstallModel> appDict = new Dictionary<string, AppUninstallModel>();
        /// <summary>
        /// Null until the background task delivers its result; GetExePath reads it only from that
        /// task's completion lambda, after it has been stored.
        /// </summary>
        private List<Appshortcut> shortcutlist;
        /// <summary>
        /// Read from resources once in the constructor; there is no setter and no change notice.
        /// </summary>
        private string uninstalltooltip;
        #endregion

        #region --- Getters/Setters ---

        public SimpleCommand Uninstallcommand
        {
            get { return uninstallcommand; }
        }

        public BackgroundTaskManager<List<Appshortcut>> BgTask
        {
            get { return _BgTask; }
            set 
            { 
                _BgTask = value; 
                NotifyPropertyChanged("BgTask");
            }
        }

        public ObservableCollection<AppUninstallModel> UninstallList
        {
            get
            {
                return uninstallList;
            }
            set
            {
                uninstallList = value;
                NotifyPropertyChanged("UninstallList");
            }
        }

        public List<Appshortcut> Shortcutlist
        {
            get
            {
                return shortcutlist;
            }
            set
            {
                shortcutlist = value;
                NotifyPropertyChanged("Shortcutlist");
            }
        }

        /// <summary>
        /// Replacing the dictionary raises no change notice; uninstallcommandExecute reads the
        /// field, so a new dictionary takes effect on the next click.
        /// </summary>
        public Dictionary<string, AppUninstallModel> AppDict
        {
            get
            {
                return appDict;
            }
            set
            {
                appDict = value;

            }
        }

        public string Uninstalltooltip
        {
            get { return uninstalltooltip; }
        }
        #endregion

        #region  --- Ctors and overrides ---
        /// <summary>
        /// Order matters: UninstallList and appDict must be filled before the background task runs,
        /// because its completion lambda walks UninstallList.
        /// </summary>
        public UninstallViewModel()
        {
            // CanExecute is always true; a null or unknown key is handled inside
            // uninstallcommandExecute.
            this.uninstallcommand = new SimpleCommand()
            {
                CanExecuteDelegate = x => true,
                ExecuteDelegate = x => uninstallcommandExecute(x)
            };

            List<AppUninstall> applist = uninstallMgr.populate();            
            UninstallList = ToObservableCollection(applist);

            setupbackgroundTask();
            BgTask.RunBackgroundTask();

            uninstalltooltip = DorsaRel.Properties.Resources.ResourceManager.GetString("uinst_btn_tooltip");

        }
        #endregion 
        #region --- Methods ---
        // check uninstall path is MSI or Exe or sth other
        private void uninstallcommandExecute(object x)
        {
            if (x == null) { return; }

            try
            {
                // A parameter that is not a string throws InvalidCastException here and ends in
                // the catch below.
                string key = (string)x;
                // A key not in appDict throws KeyNotFoundException. The catch below writes it to
                // the console and nothing is started.
                AppUninstallModel current = appDict[key];
                // Any non-empty Apptype takes the MSI path. An empty one starts the uninstall
                // string as a file name and its arguments.
                if (!string.IsNullOrEmpty(current.Apptype))
                {
                    uninstallMSI(current.UninstallPath);
                }
                else
                {
                    uninstallOther(current.UninstallPath);
                }

            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            
        }
        // convert AppUninstall to AppUninstallModel
        private ObservableCollection<AppUninstallModel> ToObservableCollection(List<AppUninstall> list)
        {
            // Rows keep the order populate returned; appDict is filled as a side effect of the
            // same loop.
            ObservableCollection<AppUninstallModel> oc = new ObservableCollection<AppUninstallModel>();
            AppUninstallModel model;

            foreach (AppUninstall instance in list)
            {
                // Bmpsource is null when the icon cannot be loaded. Needmodify is 1 only for an
                // empty icon path, so a path that is set but fails to load is not retried by the
                // background pass.
                model = new AppUninstallModel()
                {
                    Apptype = instance.Apptype,
                    Name = instance.Name,
                    Iconpath = instance.Iconpath,
                    InstallPath = instance.InstallPath,
                    UninstallPath = instance.UninstallPath,
                    HostKeyName = instance.HostKeyName,
                    RegKey = instance.RegKey,

                    Bmpsource = getImageSource(instance.Iconpath),
                    Needmodify = check(instance.Iconpath)
                };

                oc.Add(model);
                try
                {
                    // Add throws on a duplicate or null key. The empty catch drops that entry
                    // from the lookup, but the row stays in the list.
                    appDict.Add(model.RegKey, model);
                }
                catch { }
            }

            return oc;
        }
        // check if icon path is missing
        private int check(string path)
        {
            // 1 marks a null or empty icon path for the background pass to fill in; any other path
            // gives 0.
            if (string.IsNullOrEmpty(path))
            {
                return 1;
            }
            return 0;
        }
        // get imagesource from filename (BitMapSource) from uninstall icon
        public BitmapSource getImageSource(string filename)
        {
            // Extracts the icon of the file the cleaned path names, saves it as a PNG in memory
            // and decodes that back as a WPF BitmapSource. Any failure, such as a missing file, is
            // logged and returns null.
            try
            {
                if (string.IsNullOrEmpty(filename))
                {
                    // An empty path falls back to the icon of UtiFramework.dll, given as a bare
                    // file name.
                    filename = "UtiFramework.dll";
                }

                Icon icon = System.Drawing.Icon.ExtractAssociatedIcon(modifyIconPath(filename));
                Bitmap bmp = icon.ToBitmap();

                System.IO.MemoryStream strm = new System.IO.MemoryStream();
                bmp.Save(strm, System.Drawing.Imaging.ImageFormat.Png);
                bmp.Dispose();
                icon.Dispose();
                // Save leaves the stream at its end; without rewinding, the decoder would find no
                // data.
                strm.Seek(0, System.IO.SeekOrigin.Begin);

                PngBitmapDecoder decoder = new PngBitmapDecoder(strm,
                            BitmapCreateOptions.None,
                            BitmapCacheOption.Default);

                // A single bitmap was saved, so the decoder holds exactly one frame.
                return decoder.Frames[0];
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return null;
            }
        }
        // convert icon path to standard path
        private string modifyIconPath(string spath)
        {
            // Strips quotes and keeps only the text before the first ',', then before the first
            // '/', then before the first '('. Example: "C:\App\app.exe",0 loses its quotes, is cut
            // at the comma to C:\App\app.exe, and passes the '/' and '(' cuts unchanged.
            spath = Regex.Replace(spath, "\"", "");
            string[] strs1 = spath.Split(new char[] { ',' });
            string[] strs2 = strs1[0].Split(new char[] { '/' });
            string[] strs3 = strs2[0].Split(new char[] { '(' });
            return strs3[0].Trim();
        }
        // retrieve shortcuts in the background and fill in missing icons
        private void setupbackgroundTask()
        {
            // The first lambda fetches the shortcuts. The second stores them in the field,
            // bypassing Shortcutlist's change notice. For each row flagged by Needmodify it takes
            // the path GetExePath finds, reloads the icon from it and clears the flag. Rows with
            // no match keep the flag and their fallback icon.
            _BgTask = new BackgroundTaskManager<List<Appshortcut>>(() => { return uninstallMgr.retrieveSH(); }, result =>
            {
                shortcutlist = result;

                foreach (AppUninstallModel app in UninstallList)
                {
                    if (app.Needmodify == 1)
                    {
                        string path = GetExePath(app.Name);
                        if (!string.IsNullOrEmpty(path))
                        {
                            app.Iconpath = path;
                            app.Bmpsource = getImageSource(app.Iconpath);
                            app.Needmodify = 0;
                        }
                    }
                }

            });
        }

        private string GetExePath(string s)
        {
            // Returns the target of the first shortcut that passes all tests: its target is not a
            // setup program, it names an .exe or .ico, and s matches its name or its target by
            // compare. Returns "" when none does. The target checks use the lowercased target,
            // while s is compared with its case kept.
            string path = "";
            foreach (Appshortcut shortcut in shortcutlist)
            {
                // The setup test is a substring test, so a target with setup anywhere in its path
                // is skipped.
                if (!compare(shortcut.Target.ToLower(), "setup"))
                {
                    if (compare(shortcut.Target.ToLower(), ".exe") || compare(shortcut.Target.ToLower(), ".ico"))
                    {
                        if (compare(s, shortcut.Name))
                        {
                            path = shortcut.Target;
                            break;
                        }
                        else if(compare(s, shortcut.Target))
                        {
                            path = shortcut.Target;
                            break;
                        }
                    }
                }
            }
            return path;
        }

        private bool compare(string s1, string s2)
        {
            // True when the shorter string occurs anywhere inside the longer one,
            // case-sensitively. Null or empty on either side gives false, and equal lengths
            // require an exact match. Example: compare("Notepad++", "Notepad") is true;
            // compare("notepad", "Notepad") is false.
            string longer = "";
            string shorter = "";

            if ((string.IsNullOrEmpty(s1)) || (string.IsNullOrEmpty(s2)))
            {
                return false;
            }
            // get determined by length
            if (s1.Length > s2.Length)
            {
                longer = s1;
                shorter = s2;
            }
            else
            {
                longer = s2;
                shorter = s1;
            }
            int index = longer.IndexOf(shorter);
            return index >= 0;
        }

        private void uninstallMSI(string file)
        {
            try
            {
                // Arguments are the text after the first 12 characters with " /qn" appended; the
                // program is the text before the first '/', trimmed. A string shorter than 12
                // characters throws in Substring and is only logged.
                String args = file.Substring(12) + " /qn";

                string[] strs = file.Split(new char[] { '/' });
                string path = strs[0].Trim();

                Process process1 = new Process()
                {
                    StartInfo = {
                        FileName = path, Arguments = args
                    }
                };
                process1.Start();
                // Dispose releases only the Process object; the started uninstaller keeps running
                // and is not waited for.
                process1.Dispose();
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }

        private void uninstallOther(string file)
        {
            try
            {
                // A quoted path ends at its closing quote, any other at ".exe"; what follows are
                // its arguments, e.g. "C:\App\unins000.exe" /SILENT. Without either the whole
                // string is the file name.
                string path = file.Trim();
                string args = "";
                int end = path.StartsWith("\"") ? path.IndexOf('"', 1) + 1 : path.ToLower().IndexOf(".exe") + 4;
                if (end > 3)
                {
                    args = path.Substring(end).Trim();
                    path = path.Substring(0, end).Trim('"');
                }

                Process process1 = new Process()
                {
                    StartInfo =
                    {
                        FileName = path, Arguments = args
                    }
                };
                process1.Start();
                process1.Dispose();
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }
        #endregion

    }
}
