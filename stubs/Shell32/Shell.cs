// Stand-in for the Shell32 COM library (Microsoft Shell Controls and Automation): only the members the code calls.
// NameSpace(10), the Recycle Bin, is this machine's freedesktop trash: $XDG_DATA_HOME/Trash/files (default ~/.local/share).
using System;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Shell32
{
    public interface Shell
    {
        Folder NameSpace(object vDir);
    }

    public interface Folder
    {
        FolderItems Items();
        string GetDetailsOf(object vItem, int iColumn);
    }

    public interface FolderItems
    {
        int Count { get; }
        FolderItem Item(object index);
    }

    public interface FolderItem
    {
        string Name { get; }
    }

    public class ShellClass : Shell
    {
        private const int RecycleBin = 10;

        /// <summary>
        /// The Recycle Bin only; like the shell, null for a folder it does not know.
        /// </summary>
        public Folder NameSpace(object vDir)
        {
            if (Convert.ToInt32(vDir) != RecycleBin)
            {
                return null;
            }
            string data = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            return new TrashFolder(Path.Combine(data, "Trash", "files"));
        }
    }

    internal class TrashFolder : Folder
    {
        private readonly string path;

        public TrashFolder(string path)
        {
            this.path = path;
        }

        public FolderItems Items()
        {
            FileSystemInfo[] entries = Directory.Exists(path)
                ? new DirectoryInfo(path).GetFileSystemInfos().OrderBy(e => e.Name, StringComparer.Ordinal).ToArray()
                : new FileSystemInfo[0];
            return new TrashItems(entries);
        }

        /// <summary>
        /// The size column, as the shell shows it ("12 bytes", "1.50 KB", "123 MB"); the code asks for no other.
        /// </summary>
        public string GetDetailsOf(object vItem, int iColumn)
        {
            long bytes = Size(((TrashItem)vItem).Entry);
            if (bytes < 1024)
            {
                return bytes + " bytes";
            }
            string[] units = { "KB", "MB", "GB", "TB" };
            double value = bytes / 1024.0;
            int unit = 0;
            while (value >= 1000 && unit < units.Length - 1)
            {
                value /= 1024;
                unit++;
            }
            string format = value < 10 ? "0.00" : value < 100 ? "0.0" : "0";
            return value.ToString(format, CultureInfo.InvariantCulture) + " " + units[unit];
        }

        private static long Size(FileSystemInfo entry)
        {
            DirectoryInfo dir = entry as DirectoryInfo;
            return dir == null ? ((FileInfo)entry).Length
                : dir.GetFiles("*", SearchOption.AllDirectories).Sum(f => f.Length);
        }
    }

    internal class TrashItems : FolderItems
    {
        private readonly FileSystemInfo[] entries;

        public TrashItems(FileSystemInfo[] entries)
        {
            this.entries = entries;
        }

        public int Count
        {
            get { return entries.Length; }
        }

        public FolderItem Item(object index)
        {
            return new TrashItem(entries[Convert.ToInt32(index)]);
        }
    }

    internal class TrashItem : FolderItem
    {
        public TrashItem(FileSystemInfo entry)
        {
            Entry = entry;
        }

        public FileSystemInfo Entry { get; private set; }

        /// <summary>
        /// The name the item had before it was deleted, from its info/NAME.trashinfo Path= line.
        /// </summary>
        public string Name
        {
            get
            {
                string trash = Path.GetDirectoryName(Path.GetDirectoryName(Entry.FullName));
                string info = Path.Combine(trash, "info", Entry.Name + ".trashinfo");
                string line = File.Exists(info) ? File.ReadAllLines(info).FirstOrDefault(l => l.StartsWith("Path=")) : null;
                return line == null ? Entry.Name : Path.GetFileName(Uri.UnescapeDataString(line.Substring(5)));
            }
        }
    }
}
