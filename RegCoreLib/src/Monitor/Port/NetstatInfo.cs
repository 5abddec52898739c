/*
 * Plain data holder for one network connection entry: process id, protocol, local and foreign
 * address, and state. All are kept as strings exactly as assigned, with no parsing or validation
 * and null until set.
 */
namespace RegCoreLib.Monitor.Port
{
    public class NetstatInfo
    {
        private string pid;
        public string Pid
        {
            get { return pid; }
            set { pid = value; }
        }
        private string protocol;
        public string Protocol
        {
            get { return protocol; }
            set { protocol = value; }
        }
        private string localAddress;
        public string LocalAddress
        {
            get { return localAddress; }
            set { localAddress = value; }
        }
        private string foreignAddress;
        public string ForeignAddress
        {
            get { return foreignAddress; }
            set { foreignAddress = value; }
        }
        private string state;
        public string State
        {
            get { return state; }
            set { state = value; }
        }
    }
}
