// Stand-in for the Windows netstat.exe tool as DefaultPortScanner runs it (`netstat -aon`): prints this
// machine's TCP and UDP sockets from /proc/net/tcp, tcp6, udp and udp6 in the Windows column layout,
// with the owning PID found through the socket inodes in /proc/*/fd (0 where /proc does not show it).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;

namespace NetstatStub
{
    public static class Program
    {
        /// <summary>
        /// Windows names of the Linux TCP states, indexed by the st column (1 ESTABLISHED ... 12 NEW_SYN_RECV).
        /// </summary>
        static readonly string[] States = { "", "ESTABLISHED", "SYN_SENT", "SYN_RECEIVED", "FIN_WAIT_1", "FIN_WAIT_2",
            "TIME_WAIT", "CLOSED", "CLOSE_WAIT", "LAST_ACK", "LISTENING", "CLOSING", "SYN_RECEIVED" };

        [DllImport("libc")]
        static extern int readlink(string path, byte[] buf, IntPtr size);

        public static int Main(string[] args)
        {
            Dictionary<string, string> owners = SocketOwners();
            Console.WriteLine();
            Console.WriteLine("Active Connections");
            Console.WriteLine();
            Row("Proto", "Local Address", "Foreign Address", "State", "PID");
            foreach (string table in new[] { "tcp", "tcp6", "udp", "udp6" })
            {
                string path = "/proc/net/" + table;
                if (!File.Exists(path))
                {
                    continue;
                }
                bool tcp = table.StartsWith("tcp");
                foreach (string line in File.ReadAllLines(path).Skip(1))
                {
                    // sl local_address rem_address st tx:rx tr:when retrnsmt uid timeout inode
                    string[] f = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    string pid;
                    owners.TryGetValue(f[9], out pid);
                    Row(tcp ? "TCP" : "UDP", Address(f[1]), tcp ? Address(f[2]) : "*:*",
                        tcp ? States[Convert.ToInt32(f[3], 16)] : "", pid ?? "0");
                }
            }
            return 0;
        }

        static void Row(string proto, string local, string foreign, string state, string pid)
        {
            Console.WriteLine("  {0,-5}  {1,-22} {2,-22} {3,-16}{4}", proto, local, foreign, state, pid);
        }

        /// <summary>
        /// "0100007F:1F90" is 127.0.0.1:8080: each 32-bit word of the address is printed in the kernel's byte order.
        /// </summary>
        static string Address(string hex)
        {
            string[] parts = hex.Split(':');
            byte[] bytes = new byte[parts[0].Length / 2];
            for (int i = 0; i < bytes.Length; i += 4)
            {
                uint word = Convert.ToUInt32(parts[0].Substring(i * 2, 8), 16);
                BitConverter.GetBytes(word).CopyTo(bytes, i);
            }
            string ip = new IPAddress(bytes).ToString();
            int port = Convert.ToInt32(parts[1], 16);
            return (bytes.Length == 4 ? ip : "[" + ip + "]") + ":" + port;
        }

        /// <summary>
        /// Socket inode to PID, from the "socket:[inode]" links of every /proc/PID/fd this user may read.
        /// </summary>
        static Dictionary<string, string> SocketOwners()
        {
            Dictionary<string, string> owners = new Dictionary<string, string>();
            byte[] buf = new byte[256];
            foreach (string dir in Directory.GetDirectories("/proc"))
            {
                string pid = Path.GetFileName(dir);
                if (!pid.All(char.IsDigit))
                {
                    continue;
                }
                try
                {
                    foreach (string fd in Directory.GetFileSystemEntries(dir + "/fd"))
                    {
                        int n = readlink(fd, buf, (IntPtr)buf.Length);
                        string target = n > 0 ? Encoding.ASCII.GetString(buf, 0, n) : "";
                        if (target.StartsWith("socket:["))
                        {
                            owners[target.Substring(8, target.Length - 9)] = pid;
                        }
                    }
                }
                catch (Exception)
                {
                    // another user's process, or one that has ended
                }
            }
            return owners;
        }
    }
}
