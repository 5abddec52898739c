// Stand-in for the Windows Script Host COM library (IWshRuntimeLibrary): only the members the code calls.
// CreateShortcut reads a real .lnk file in the Shell Link binary format ([MS-SHLLINK]).
using System;
using System.IO;
using System.Text;

namespace IWshRuntimeLibrary
{
    /// <summary>
    /// The shell object that opens shortcut files.
    /// </summary>
    public interface WshShell
    {
        object CreateShortcut(string PathLink);
    }

    /// <summary>
    /// A shortcut (.lnk) file: where it points, where it starts and what it says of itself.
    /// </summary>
    public interface IWshShortcut
    {
        string TargetPath { get; }
        string WorkingDirectory { get; }
        string Description { get; }
    }

    /// <summary>
    /// Creates IWshShortcut objects by reading the Shell Link file at the given path.
    /// </summary>
    public class WshShellClass : WshShell
    {
        public object CreateShortcut(string PathLink)
        {
            WshShortcutClass link = new WshShortcutClass();
            // As with WSH, a path with no file yet gives an empty shortcut.
            if (File.Exists(PathLink))
            {
                link.Load(File.ReadAllBytes(PathLink));
            }
            return link;
        }
    }

    /// <summary>
    /// The properties of one shortcut, read from its Shell Link bytes.
    /// </summary>
    internal class WshShortcutClass : IWshShortcut
    {
        public string TargetPath { get; private set; } = "";
        public string WorkingDirectory { get; private set; } = "";
        public string Description { get; private set; } = "";

        /// <summary>
        /// Header (76 bytes, LinkFlags at 20), optional LinkTargetIDList, optional LinkInfo, then
        /// the StringData entries in flag order: name, relative path, working dir, arguments, icon.
        /// </summary>
        internal void Load(byte[] b)
        {
            if (b.Length < 76 || BitConverter.ToInt32(b, 0) != 0x4C)
            {
                throw new InvalidDataException("Not a Shell Link file.");
            }
            int flags = BitConverter.ToInt32(b, 20);
            int pos = 76;
            if ((flags & 0x1) != 0)
            {
                pos += 2 + BitConverter.ToUInt16(b, pos);
            }
            if ((flags & 0x2) != 0 && (flags & 0x100) == 0)
            {
                TargetPath = ReadLinkInfo(b, pos);
                pos += BitConverter.ToInt32(b, pos);
            }
            bool unicode = (flags & 0x80) != 0;
            for (int bit = 0x4; bit <= 0x40; bit <<= 1)
            {
                if ((flags & bit) == 0)
                {
                    continue;
                }
                int count = BitConverter.ToUInt16(b, pos);
                int size = unicode ? count * 2 : count;
                string s = (unicode ? Encoding.Unicode : Encoding.Default).GetString(b, pos + 2, size);
                pos += 2 + size;
                if (bit == 0x4)
                {
                    Description = s;
                }
                else if (bit == 0x10)
                {
                    WorkingDirectory = s;
                }
            }
        }

        /// <summary>
        /// The target is the local base path (the Unicode one when the header has it) or the
        /// network share name, followed by the common path suffix.
        /// </summary>
        private static string ReadLinkInfo(byte[] b, int li)
        {
            int headerSize = BitConverter.ToInt32(b, li + 4);
            int liFlags = BitConverter.ToInt32(b, li + 8);
            string suffix = headerSize >= 0x24
                ? Unicode(b, li + BitConverter.ToInt32(b, li + 32))
                : Ansi(b, li + BitConverter.ToInt32(b, li + 24));
            if ((liFlags & 0x1) != 0)
            {
                return (headerSize >= 0x24
                    ? Unicode(b, li + BitConverter.ToInt32(b, li + 28))
                    : Ansi(b, li + BitConverter.ToInt32(b, li + 16))) + suffix;
            }
            if ((liFlags & 0x2) != 0)
            {
                int cnrl = li + BitConverter.ToInt32(b, li + 20);
                string share = Ansi(b, cnrl + BitConverter.ToInt32(b, cnrl + 8));
                return suffix == "" ? share : share + "\\" + suffix;
            }
            return "";
        }

        private static string Ansi(byte[] b, int at)
        {
            int end = Array.IndexOf(b, (byte)0, at);
            return Encoding.Default.GetString(b, at, end - at);
        }

        private static string Unicode(byte[] b, int at)
        {
            int end = at;
            while (b[end] != 0 || b[end + 1] != 0)
            {
                end += 2;
            }
            return Encoding.Unicode.GetString(b, at, end - at);
        }
    }
}
