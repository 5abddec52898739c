using System;

using Shell32;

using System.Runtime.InteropServices;

using RegCoreLib.ErrLog;

namespace RegCoreLib.Cleaner
{
    public class RecycleBinCleanerStrategy: BaseCleanerStrategy
    {//class
        [DllImport("Shell32.dll", CharSet = CharSet.Auto)]
        private static extern int SHEmptyRecycleBin(IntPtr hwnd, string pszRootPath, RecycleFlags dwFlags);

        private enum RecycleFlags : int
        {
            SHERB_NOCONFIRMATION = 0x00000001, //No confirmation, when emptying.
            SHERB_NOPROGRESSUI = 0x00000002, //No progress tracking window during the emptying of the recycle bin.
            SHERB_NOSOUND = 0x00000004 //No sound when the emptying of the recycle bin is complete.
        }

        /// <summary>
        /// A null root path empties the bin of every drive, and the flags suppress the prompt,
        /// progress window and sound. The returned result is not checked.
        /// </summary>
        protected override void ImplementDelete()
        {
            System.Console.WriteLine(ToString() + " perform delete!");

            //hapus file-filenya
            SHEmptyRecycleBin(IntPtr.Zero, null, RecycleFlags.SHERB_NOCONFIRMATION | RecycleFlags.SHERB_NOPROGRESSUI | RecycleFlags.SHERB_NOSOUND);
        }

        protected override void ImplementScan()
        {//func
            long size = 0;

            try
            {
                Shell32.Shell shell = new ShellClass();
               
                Shell32.Folder recycleBin = shell.NameSpace(10);

                for (int i = 0; i < recycleBin.Items().Count; i++)
                {
                    Shell32.FolderItem FI = recycleBin.Items().Item(i);
                    // Size comes back as display text and is turned into bytes by COnvertBytes.
                    // Items deleted under the same name share one entry, their sizes added.
                    string sizeText = recycleBin.GetDetailsOf(FI, (int)RecycleBinProperty.SIZE);
                    size = Utility.Utils.COnvertBytes(sizeText);                                        
                    FileInfoDictionary[FI.Name] = size + (FileInfoDictionary.ContainsKey(FI.Name) ? FileInfoDictionary[FI.Name] : 0);
                }
            }
            catch (Exception e)
            {
                GarbezoLog.Instance.WriteLog (e);
            }
        }//func
    }//class
}
