/*
 * Holds an id, a thread count, a name and two memory figures as plain settable properties, with no
 * checks on any value.
 */
namespace RegCoreLib.Monitor
{
    public class MonitorMemory
    {
        private int pid;

        public int Pid
        {
            get { return pid; }
            set { pid = value; }
        }

        private int threads;

        public int Threads
        {
            get { return threads; }
            set { threads = value; }
        }

        private string name;

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        private long memory_usage;

        public long Memory_usage
        {
            get { return memory_usage; }
            set { memory_usage = value; }
        }

        /// <summary>
        /// Nothing ties this to memory_usage, so a stored peak can be lower than the current usage.
        /// </summary>
        private long peakmemory;

        public long Peakmemory
        {
            get { return peakmemory; }
            set { peakmemory = value; }
        }

        /// <summary>
        /// Leaves each field at its default (zero, or null for Name) so callers can set the
        /// properties afterwards.
        /// </summary>
        public MonitorMemory() { }

        /// <summary>
        /// The parameters shadow the fields, so the body assigns through the properties; writing
        /// pid = pid would leave the field unset.
        /// </summary>
        public MonitorMemory(int pid, int threads, string name, long memory_usage, long peakmemory)
        {
            Pid = pid;
            Threads = threads;
            Name = name;
            Memory_usage = memory_usage;
            Peakmemory = peakmemory;
        }
    }
}
