// Stand-in for the Windows regedit.exe tool, working on this machine's registry (Mono's
// Microsoft.Win32.Registry): `/E file "KEY"` exports the key with its values and subkeys as a
// REGEDIT5 .reg file, `/S file` imports a .reg file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Microsoft.Win32;

namespace RegeditStub
{
    /// <summary>
    /// Only an export of one named key is handled: real regedit given /E and a file with no key
    /// exports the whole registry, but this stub returns 1 for that.
    /// </summary>
    public static class Program
    {
        const string Header = "Windows Registry Editor Version 5.00";

        public static int Main(string[] args)
        {
            try
            {
                if (args.Length == 3 && args[0].Equals("/E", StringComparison.OrdinalIgnoreCase))
                {
                    using (RegistryKey key = Open(args[2], false))
                    {
                        if (key == null) return 1;
                        StringBuilder sb = new StringBuilder(Header + "\r\n");
                        Export(key, sb);
                        File.WriteAllText(args[1], sb.ToString(), Encoding.Unicode);
                    }
                    return 0;
                }
                if (args.Length == 2 && args[0].Equals("/S", StringComparison.OrdinalIgnoreCase))
                {
                    Import(File.ReadAllLines(args[1]));
                    return 0;
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e.Message);
            }
            return 1;
        }

        /// <summary>
        /// Opens (or creates, for an import) the key at a full path such as HKEY_CURRENT_USER\Software\X.
        /// </summary>
        static RegistryKey Open(string path, bool create)
        {
            int slash = path.IndexOf('\\');
            string root = slash < 0 ? path : path.Substring(0, slash);
            string sub = slash < 0 ? "" : path.Substring(slash + 1);
            RegistryKey baseKey;
            switch (root.ToUpperInvariant())
            {
                case "HKEY_CLASSES_ROOT": baseKey = Registry.ClassesRoot; break;
                case "HKEY_CURRENT_USER": baseKey = Registry.CurrentUser; break;
                case "HKEY_LOCAL_MACHINE": baseKey = Registry.LocalMachine; break;
                case "HKEY_USERS": baseKey = Registry.Users; break;
                case "HKEY_CURRENT_CONFIG": baseKey = Registry.CurrentConfig; break;
                default: throw new ArgumentException("unknown root " + root);
            }
            if (sub == "") return baseKey;
            return create ? baseKey.CreateSubKey(sub) : baseKey.OpenSubKey(sub);
        }

        static string Quote(string s)
        {
            return "\"" + s.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
        }

        static void Export(RegistryKey key, StringBuilder sb)
        {
            sb.Append("\r\n[" + key.Name + "]\r\n");
            foreach (string name in key.GetValueNames())
            {
                object v = key.GetValue(name, null, RegistryValueOptions.DoNotExpandEnvironmentNames);
                string data;
                switch (key.GetValueKind(name))
                {
                    case RegistryValueKind.String: data = Quote((string)v); break;
                    case RegistryValueKind.DWord: data = "dword:" + ((uint)(int)v).ToString("x8"); break;
                    case RegistryValueKind.ExpandString: data = Hex("hex(2):", Encoding.Unicode.GetBytes((string)v + "\0")); break;
                    case RegistryValueKind.MultiString: data = Hex("hex(7):", Encoding.Unicode.GetBytes(string.Join("\0", (string[])v) + "\0\0")); break;
                    case RegistryValueKind.QWord: data = Hex("hex(b):", BitConverter.GetBytes((long)v)); break;
                    default: data = Hex("hex:", (byte[])v); break;
                }
                // Every value goes on a single line, whereas real regedit wraps long hex data onto
                // lines ending in a backslash; Import below still joins such lines.
                sb.Append((name == "" ? "@" : Quote(name)) + "=" + data + "\r\n");
            }
            foreach (string sub in key.GetSubKeyNames())
            {
                using (RegistryKey child = key.OpenSubKey(sub))
                {
                    Export(child, sb);
                }
            }
        }

        static string Hex(string prefix, byte[] bytes)
        {
            return prefix + string.Join(",", bytes.Select(b => b.ToString("x2")));
        }

        /// <summary>
        /// Reads a quoted name or string at pos, undoing the \\ and \" escapes; pos ends after the closing quote.
        /// </summary>
        static string Unquote(string line, ref int pos)
        {
            StringBuilder sb = new StringBuilder();
            for (pos++; pos < line.Length && line[pos] != '"'; pos++)
            {
                if (line[pos] == '\\' && pos + 1 < line.Length) pos++;
                sb.Append(line[pos]);
            }
            pos++;
            return sb.ToString();
        }

        static void Import(string[] lines)
        {
            if (lines.Length == 0 || (lines[0].Trim() != Header && lines[0].Trim() != "REGEDIT4"))
                throw new InvalidDataException("not a registry file");
            RegistryKey key = null;
            for (int i = 1; i < lines.Length; i++)
            {
                string line = lines[i].Trim();
                while (line.EndsWith("\\") && i + 1 < lines.Length) line = line.Substring(0, line.Length - 1) + lines[++i].Trim();
                if (line.StartsWith("["))
                {
                    if (key != null) key.Close();
                    // A [-KEY] line, which real regedit reads as deleting that key, reaches Open
                    // here with a root that begins with '-' and throws "unknown root".
                    key = Open(line.Substring(1, line.LastIndexOf(']') - 1), true);
                    continue;
                }
                if (key == null || (!line.StartsWith("\"") && !line.StartsWith("@="))) continue;
                int pos = 0;
                string name = line[0] == '@' ? "" : Unquote(line, ref pos);
                string data = line.Substring(line.IndexOf('=', pos) + 1);
                // A "name"=- line, which deletes a value in real regedit, matches none of the data
                // forms below and is skipped here.
                if (data.StartsWith("\""))
                {
                    pos = 0;
                    key.SetValue(name, Unquote(data, ref pos), RegistryValueKind.String);
                }
                else if (data.StartsWith("dword:"))
                    key.SetValue(name, unchecked((int)Convert.ToUInt32(data.Substring(6), 16)), RegistryValueKind.DWord);
                else if (data.StartsWith("hex"))
                    SetHex(key, name, data);
            }
            if (key != null) key.Close();
        }

        static void SetHex(RegistryKey key, string name, string data)
        {
            int colon = data.IndexOf(':');
            string kind = data.Substring(0, colon);
            byte[] b = data.Substring(colon + 1).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(h => Convert.ToByte(h.Trim(), 16)).ToArray();
            string s = Encoding.Unicode.GetString(b).TrimEnd('\0');
            switch (kind)
            {
                case "hex(2)": key.SetValue(name, s, RegistryValueKind.ExpandString); break;
                case "hex(7)": key.SetValue(name, s.Split('\0'), RegistryValueKind.MultiString); break;
                case "hex(b)": key.SetValue(name, BitConverter.ToInt64(b, 0), RegistryValueKind.QWord); break;
                default: key.SetValue(name, b, RegistryValueKind.Binary); break;
            }
        }
    }
}
