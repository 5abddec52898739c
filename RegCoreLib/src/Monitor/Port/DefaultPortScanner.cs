/*
 * Parses the lines printed by "netstat -aon" into NetstatInfo objects. Blank lines and lines
 * containing any header word are dropped. Each remaining line is split on spaces, its non-empty
 * tokens fill up to five columns, and values are shifted right to fill a missing column.
 */
using System;
using System.Linq;

namespace RegCoreLib.Monitor.Port
{
    public class DefaultPortScanner : AbstractPortScanner
    {
        public DefaultPortScanner()
        {
            DefineCommand();
        }

        /// <summary>
        /// Flags a, o and n: all connections, owning process ID and numeric addresses. They
        /// replace the flags, since both constructors run this.
        /// </summary>
        protected override void DefineCommand()
        {
            SetAttribute("aon");
        }

        protected override NetstatInfo RetrievePortInfo(string st)
        {
            if (st == null || st.Trim().Length == 0)
            {
                return null;
            }

            //skip header lines
            if (st.Contains(PortConstants.PROTO) || st.Contains(PortConstants.LOCAL_ADDRESS)
                || st.Contains(PortConstants.FOREIGN_ADDRESS) || st.Contains(PortConstants.STATE)
                || st.Contains(PortConstants.PID))
            {
                return null;
            }

            // Runs of spaces become runs of commas, and the split leaves empty tokens between
            // them. Fewer than five pieces means the line is too short to parse.
            String line = st.Replace(" ", ",");
            String[] tokens = line.Split(new char[] { ',' });
            if (tokens.Length < 5)
            {
                return null;
            }

            String[] columns = new String[5];
            int count = 0;
            foreach (String token in tokens)
            {
                if (token.Trim().Length > 0)
                {
                    // A line with more than five non-empty tokens makes this index go past 4. The
                    // IndexOutOfRangeException reaches ScanPorts' catch, which ends that scan.
                    columns[count++] = token;
                }
            }

            // Makes sure the first column is not null before the shift loop copies it to the
            // right.
            if (columns[0] == null)
            {
                columns[0] = "";
            }

            //shift values right when a column (e.g. the UDP state) is missing
            for (int i = 1; i < columns.Length; i++)
            {
                String column = columns[i];
                if (column == null || column.Trim().Length == 0)
                {
                    columns[i] = columns[i - 1];
                    columns[i - 1] = "";
                }
            }

            NetstatInfo info = new NetstatInfo();
            info.Protocol = columns[0];
            info.LocalAddress = columns[1];
            info.ForeignAddress = columns[2];
            info.State = columns[3];
            info.Pid = columns[4];
            return info;
        }
    }
}
