using System;
using System.IO;
using System.Linq;

namespace RegCoreLib.Utility
{
    /// <summary>
    /// Path and file helpers of the registry scanners, the backup and the uninstaller.
    /// </summary>
    public class IOUtility
    {
        /// <summary>
        /// Whether the file a registry value names exists, after its arguments are dropped and its
        /// environment variables expanded.
        /// </summary>
        public static bool FileExists(string path)
        {
            path = RemoveInvalidPath(path);
            if (string.IsNullOrEmpty(path))
            {
                return false;
            }
            return File.Exists(path) || Directory.Exists(path);
        }

        /// <summary>
        /// Turns a command line or icon reference into a bare path: <c>"C:\a b\x.exe" /arg</c>
        /// gives <c>C:\a b\x.exe</c>, <c>x.dll,0</c> gives <c>x.dll</c>, and
        /// <c>%SystemRoot%\x.dll</c> is expanded.
        /// </summary>
        public static string RemoveInvalidPath(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return path;
            }
            path = Environment.ExpandEnvironmentVariables(path.Trim());
            if (path.StartsWith("\""))
            {
                int close = path.IndexOf('"', 1);
                return close > 0 ? path.Substring(1, close - 1) : path.Trim('"');
            }
            int comma = path.IndexOf(',');
            if (comma >= 0)
            {
                path = path.Substring(0, comma);
            }
            // An unquoted command ends at the first space that follows the program's extension.
            int dot = path.LastIndexOf('.');
            if (dot >= 0)
            {
                int space = path.IndexOf(' ', dot);
                if (space > 0)
                {
                    path = path.Substring(0, space);
                }
            }
            int slash = path.IndexOf(" /");
            if (slash > 0)
            {
                path = path.Substring(0, slash);
            }
            return removeInvalidPathChars(path).Trim();
        }

        /// <summary>
        /// Whether the file of an icon reference exists; a trailing <c>,index</c> is dropped first.
        /// </summary>
        public static bool IconExists(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return false;
            }
            int comma = path.LastIndexOf(',');
            if (comma >= 0)
            {
                path = path.Substring(0, comma);
            }
            return FileExists(path);
        }

        /// <summary>
        /// True when the value holds more than one ';', so it is a list rather than a path.
        /// </summary>
        public static bool haveSemicommaMorethanOne(string value)
        {
            return value != null && value.Count(c => c == ';') > 1;
        }

        /// <summary>
        /// Drops the trailing <c>\N</c> resource index of a TypeLib value.
        /// </summary>
        public static string removeTypeLib(string value)
        {
            value = removeInvalidPathChars(value);
            int slash = value.LastIndexOf('\\');
            if (slash >= 0 && slash < value.Length - 1 && value.Substring(slash + 1).All(char.IsDigit))
            {
                value = value.Substring(0, slash);
            }
            return value;
        }

        /// <summary>
        /// Drops quotes and every character that a path cannot hold.
        /// </summary>
        public static string removeInvalidPathChars(string value)
        {
            if (value == null)
            {
                return null;
            }
            char[] invalid = Path.GetInvalidPathChars().Concat(new[] { '"', '<', '>', '|', '\0' }).ToArray();
            return new string(value.Where(c => !invalid.Contains(c)).ToArray()).Trim();
        }

        /// <summary>
        /// Appends one line to the file, creating it when it is absent.
        /// </summary>
        public static void FileAppend(string file, string line)
        {
            File.AppendAllText(file, line + Environment.NewLine);
        }

        /// <summary>
        /// Removes the files of a folder and of its subfolders.
        /// </summary>
        public static void ClearFolder(DirectoryInfo diPath)
        {
            FileDeletingManager.ClearFolder(diPath);
        }

        /// <summary>
        /// Whether the list holds the name, compared without case as registry names are.
        /// </summary>
        public static bool isExistInList(string[] list, string name)
        {
            return list.Any(s => string.Equals(s, name, StringComparison.OrdinalIgnoreCase));
        }
    }
}
