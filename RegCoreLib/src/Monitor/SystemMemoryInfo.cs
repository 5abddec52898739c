/*
 * Plain data holder for one snapshot of physical, page-file and virtual memory figures. Totals,
 * available amounts and physical usage are kept as strings exactly as assigned, so any unit or
 * formatting is chosen by whoever fills them. Nothing here reads the system or keeps the values
 * consistent with each other.
 */
namespace RegCoreLib.Monitor
{
    public class SystemMemoryInfo
    {
        private string memory_totalphys;

        public string Memory_totalphys
        {
            get { return memory_totalphys; }
            set { memory_totalphys = value; }
        }
        private string memory_availphys;

        public string Memory_availphys
        {
            get { return memory_availphys; }
            set { memory_availphys = value; }
        }
        private string memory_usagephys;

        public string Memory_usagephys
        {
            get { return memory_usagephys; }
            set { memory_usagephys = value; }
        }
        /// <summary>
        /// The only numeric field. It is stored as given with no range check, so a value outside 0
        /// to 100 is kept unchanged.
        /// </summary>
        private double memory_usagePercentagephys;

        public double Memory_usagePercentagephys
        {
            get { return memory_usagePercentagephys; }
            set { memory_usagePercentagephys = value; }
        }
        private string memory_totalpagefile;

        public string Memory_totalpagefile
        {
            get { return memory_totalpagefile; }
            set { memory_totalpagefile = value; }
        }
        private string memory_availpagefile;

        public string Memory_availpagefile
        {
            get { return memory_availpagefile; }
            set { memory_availpagefile = value; }
        }
        private string memory_totalvirtual;

        public string Memory_totalvirtual
        {
            get { return memory_totalvirtual; }
            set { memory_totalvirtual = value; }
        }
        private string memory_availvirtual;

        public string Memory_availvirtual
        {
            get { return memory_availvirtual; }
            set { memory_availvirtual = value; }
        }


    }
}
