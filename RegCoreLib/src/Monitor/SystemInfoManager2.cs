/*
 * Collects operating system and processor details for the local machine. OS name, version parts,
 * machine and user names come from Environment. Product type and service pack come from the native
 * GetVersionEx call filling OSVERSIONINFOEX, whose size field must be set first. Product ID and
 * processor names come from HKLM registry keys, and processor count and memory layout come from
 * GetNativeSystemInfo. getSystemInfo and getCPU_Info gather these into SystemInfo and
 * SystemCPUinfo objects, and the registry readers and GetVersionEx callers fall back to "" or
 * "unknown" instead of throwing.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using System.Management;
using System.Net.NetworkInformation;
using RegCoreLib.Utility;

namespace RegCoreLib.Monitor
{
    public class SystemInfoManager2
    {

        /* This structure is to be used in GetVersionEx api call to determine
         * specific windows operating system type
         * */
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private struct OSVERSIONINFOEX
        {
            /// <summary>
            /// Callers set this to Marshal.SizeOf of the struct before calling GetVersionEx; the
            /// API uses it to tell which layout it is filling.
            /// </summary>
            public int dwOSVersionInfoSize;
            public int dwMajorVersion;
            public int dwMinorVersion;
            public int dwBuildNumber;
            public int dwPlatformId;
            /// <summary>
            /// Marshaled inline as a fixed 128-character ANSI buffer matching the native array;
            /// GetOSServicePack returns it directly.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public string szCSDVersion;
            public short wServicePackMajor;
            public short wServicePackMinor;
            public short wSuiteMask;
            /// <summary>
            /// Compared against the VER_NT_* constants; wSuiteMask above is tested bit by bit
            /// against the VER_SUITE_* flags.
            /// </summary>
            public byte wProductType;
            public byte wReserved;
        }

        /* Operating system type */
        private const int VER_NT_WORKSTATION = 1;
        private const int VER_NT_DOMAIN_CONTROLLER = 2;
        private const int VER_NT_SERVER = 3;
        
        /* Product suites */
        
        private const int VER_SUITE_SMALLBUSINESS = 1;
        /// <summary>
        /// Suite values are single-bit flags, so several can be set at once and each is tested with
        /// its own mask.
        /// </summary>
        private const int VER_SUITE_ENTERPRISE = 2;
        private const int VER_SUITE_TERMINAL = 16;
        private const int VER_SUITE_DATACENTER = 128;
        private const int VER_SUITE_SINGLEUSERTS = 256;
        private const int VER_SUITE_PERSONAL = 512;
        private const int VER_SUITE_BLADE = 1024;


        /// <summary>
        /// Returns false on failure, in which case both callers return "" rather than read the
        /// partly filled struct.
        /// </summary>
        [DllImport("kernel32.dll")]
        private static extern bool GetVersionEx(ref OSVERSIONINFOEX osVersionInfo);
        //------------

        /* for CPU details */

       [DllImport("kernel32.dll", ExactSpelling = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.Winapi)]
        internal static extern void GetNativeSystemInfo(ref SYSTEM_INFO lpSystemInfo);
        
        /// <summary>
        /// Field order and widths mirror the native SYSTEM_INFO; the pointer-sized fields use
        /// IntPtr and UIntPtr so the layout matches in both 32- and 64-bit processes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal struct SYSTEM_INFO
        {
            public ushort wProcessorArchitecture;
            public ushort wReserved;
            public uint dwPageSize;
            public IntPtr lpMinimumApplicationAddress;
            public IntPtr lpMaximumApplicationAddress;
            public UIntPtr dwActiveProcessorMask;
            public uint dwNumberOfProcessors;
            public uint dwProcessorType;
            public uint dwAllocationGranularity;
            public ushort wProcessorLevel;
            public ushort wProcessorRevision;
        };

        /// <summary>
        /// Values matched against SYSTEM_INFO.dwProcessorType in GetCPUtype and getCPU_Info.
        /// </summary>
        private const int PROCESSOR_INTEL_386 = 386;
        private const int PROCESSOR_INTEL_486 = 486;
        private const int PROCESSOR_INTEL_PENTIUM = 586;
        private const int PROCESSOR_MIPS_R4000 = 4000;   // incl R4101 & R3910 for Windows CE
        private const int PROCESSOR_ALPHA_21064 = 21064;
        
        /// <summary>
        /// Maps Environment.OSVersion to a name using platform and version numbers only. For
        /// example, Win32NT with major 5 and minor 1 gives "Windows XP", and any major 6 gives
        /// "Windows Vista". Major 10 or an unlisted platform leaves "UNKNOWN".
        /// </summary>
        public static String GetOSName()
        {
            OperatingSystem os = Environment.OSVersion;
            String osName = "UNKNOWN";
            switch (os.Platform)
            {
                case PlatformID.Win32Windows:
                    // The 9x family is told apart by minor version alone; an unlisted minor keeps
                    // "UNKNOWN".
                    switch (os.Version.Minor)
                    {
                        case 0:
                            osName = "Windows 95";
                            break;

                        case 10:
                            // Only build 2222 with minor 10 reports the Second Edition; any other
                            // build with minor 10 reports plain Windows 98.
                            if(os.Version.Build == 2222)
                            osName = "Windows 98 Second Edition";
                            else
                            osName = "Windows 98";
                            break;
                        case 90:
                            osName = "Windows Me";
                            break;
                    }
                    break;
                case PlatformID.Win32NT:
                    switch (os.Version.Major)
                    {
                        case 3:
                            osName = "Windows NT 3.51";
                            break;
                        case 4:
                            osName = "Windows NT 4.0";
                            break;
                        case 5:
                            // A major-5 minor outside 0 to 2 falls through and keeps "UNKNOWN".
                            if (os.Version.Minor == 0)
                                osName = "Windows 2000";
                            else if (os.Version.Minor == 1)
                                osName = "Windows XP";
                            else if (os.Version.Minor == 2)
                                osName = "Windows Server 2003";
                            break;
                        case 6:
                            osName = "Windows Vista";
                            break;
                    }
                    break;
            }
            return osName;
        }
        /// <summary>
        /// Combines the major version from Environment with the product type and suite mask from
        /// GetVersionEx. Only majors 4 and 5 are classified; any other major, a failed native call
        /// or an unmatched product type returns "". Example: major 5, minor 2, product type 3 and
        /// suite mask 130 (128 | 2) test the datacenter bit first and return "Datacenter Edition".
        /// </summary>
        public static String GetOSProductType()
        {
            OSVERSIONINFOEX osVersionInfo = new OSVERSIONINFOEX();
            OperatingSystem os = Environment.OSVersion;
            osVersionInfo.dwOSVersionInfoSize = Marshal.SizeOf(typeof(OSVERSIONINFOEX));
            if (!GetVersionEx(ref osVersionInfo))
                 {
                    return "";
                 }
            if (os.Version.Major == 4)
            {
            if (osVersionInfo.wProductType == VER_NT_WORKSTATION)
                return "Workstation";//NT 4.0 Workstation
            else if (osVersionInfo.wProductType == VER_NT_SERVER)
                return "Server";//NT 4.0 Server
            else return "";
            }
            else if (os.Version.Major == 5)
            {
                if (osVersionInfo.wProductType == VER_NT_WORKSTATION)
                {
                    if ((osVersionInfo.wSuiteMask & VER_SUITE_PERSONAL) ==
                        VER_SUITE_PERSONAL)
                        return "Home Edition";//Windows XP / Windows 2000 Personal
                    else
                        return "Professional";//Windows XP / Windows 2000 Professional
                }
                // Domain controllers are given the same edition names as servers.
                if (osVersionInfo.wProductType == VER_NT_SERVER || osVersionInfo.wProductType == VER_NT_DOMAIN_CONTROLLER)
                {
                   

                    // Minor 0 uses the "Server" names; every other minor uses the "Edition" names.
                    if (os.Version.Minor == 0)
                    {
                        // Order matters: a mask with both the datacenter and enterprise bits
                        // reports only the datacenter name.
                        if ((osVersionInfo.wSuiteMask & VER_SUITE_DATACENTER) == VER_SUITE_DATACENTER)
                            return "Datacenter Server";//Windows 2000 Datacenter Server 
                        else if ((osVersionInfo.wSuiteMask & VER_SUITE_ENTERPRISE) == VER_SUITE_ENTERPRISE)
                            return "Advanced Server";//Windows 2000 Advanced Server
                        else
                            return "Server";//Windows 2000 Server
                    }
                    else
                    {
                        if ((osVersionInfo.wSuiteMask & VER_SUITE_DATACENTER) == VER_SUITE_DATACENTER)
                            return "Datacenter Edition";//Windows Server 2003 Datacenter Edition / Windows XP Datacenter Edition  
                        else if ((osVersionInfo.wSuiteMask & VER_SUITE_ENTERPRISE) == VER_SUITE_ENTERPRISE)
                            return "Enterprise Edition";//Windows Server 2003 Enterprise Edition
                        else if ((osVersionInfo.wSuiteMask & VER_SUITE_BLADE) == VER_SUITE_BLADE)
                            return "Web Edition";//Windows Server 2003 Web Edition

                        else
                            return "Standard Edition";//Windows Server 2003 / Windows XP Standard Edition

                    }
                }
            }
            return "";
        }
        /// <summary>
        /// These properties read Environment.OSVersion on every access; this one returns the dotted
        /// text of every component the Version holds.
        /// </summary>
        public static String OSVersion
        {
            get
            {
                return Environment.OSVersion.Version.ToString();
            }
        }
        public static Int32 OSMajorVersion
        {
            get
            {
                return Environment.OSVersion.Version.Major;
            }
        }
        public static Int32 OSMinorVersion
        {
            get
            {
                return Environment.OSVersion.Version.Minor;
            }
        }
        public static Int32 OSBuildVersion
        {
            get
            {
                return Environment.OSVersion.Version.Build;
            }
        }
        public static Int32 OSRevisionVersion
        {
            get
            {
                return Environment.OSVersion.Version.Revision;
            }
        }
        /// <summary>
        /// Returns the service-pack text reported by GetVersionEx, or "" if the call fails.
        /// </summary>
        public static String GetOSServicePack()
        {
            OSVERSIONINFOEX osVersionInfo = new OSVERSIONINFOEX();
            osVersionInfo.dwOSVersionInfoSize = Marshal.SizeOf(typeof(OSVERSIONINFOEX));
            if (!GetVersionEx(ref osVersionInfo))
            {
                return "";
            }
            return osVersionInfo.szCSDVersion;
        }
        /// <summary>
        /// A missing key leaves productKey null, so the GetValue call throws and the catch returns
        /// "". A missing ProductID value yields the "" default. The result is trimmed of
        /// surrounding whitespace.
        /// </summary>
        public static String GetOSProductId()
        {
            RegistryKey productKey = null;
            try
            {
                productKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion");
                string productId = productKey.GetValue("ProductID", "").ToString();
                productKey.Close();
                return productId.Trim();
            }
            catch
            {
                if (productKey != null)
                {
                    productKey.Close();
                }
                return "";
            }
        }
        /// <summary>
        /// Treats the OS as 64-bit when the ProgramFiles(x86) environment variable is set and
        /// non-empty, and as 32-bit otherwise.
        /// </summary>
        public static String GetOSType()
        {
            bool isOS64Bit = false;
            String osType = "";
            if (!string.IsNullOrEmpty(Environment.GetEnvironmentVariable("ProgramFiles(x86)")))
                isOS64Bit = true;
            if(isOS64Bit) osType="64bits Operating System";
            else osType="32bits Operating System";
            return osType;
        }
        public static String GetOSMachineName()
        {
            return Environment.MachineName;
        }
        public static String GetUserDomainName()
        {
            return Environment.UserDomainName;
        }
        public static String GetOSUserName()
        {
            return Environment.UserName;
        }
        /// <summary>
        /// The name here comes from OSUtility.getOSInfo, not GetOSName; the other fields come from
        /// the members above, with version numbers converted to decimal strings.
        /// </summary>
        public static SystemInfo getSystemInfo()
        {
            return new SystemInfo
            {
                Os_name = OSUtility.getOSInfo()
                ,
                Os_product_type = GetOSProductType()
                ,
                Os_build_version = OSBuildVersion.ToString()
                ,
                Os_major_version = OSMajorVersion.ToString()
                ,
                Os_minor_version = OSMinorVersion.ToString()
                ,
                Os_rev_version = OSRevisionVersion.ToString()
                ,
                Os_version = OSVersion
                ,
                Osproduct_id = GetOSProductId()
                ,
                Ostype = GetOSType()
                ,
                Osmachine_name = GetOSMachineName()
                ,
                Osuser_name = GetOSUserName()
                , User_domain_name = GetUserDomainName()
            };

        }
        
        /// <summary>
        /// Turns a processor type number into a label, giving "(unknown)" for any value not among
        /// the five constants; for example, 586 gives "Intel Pentium".
        /// </summary>
        private static string GetCPUtype(uint type)
        {
            string t;
            switch (type)
            {
                case PROCESSOR_INTEL_386:
                    t = "Intel 386"; // use 'PROCESSOR_INTEL_386' definition
                    break;
                case PROCESSOR_INTEL_486:
                    t = "Intel 486"; // use 'PROCESSOR_INTEL_486' definition
                    break;
                case PROCESSOR_INTEL_PENTIUM:
                    t = "Intel Pentium"; // use 'PROCESSOR_INTEL_PENTIUM' definition
                    break;
                case PROCESSOR_MIPS_R4000:
                    t = "MIPS R4000"; // use 'PROCESSOR_MIPS_R4000' definition incl R4101/R3910 for Windows CE
                    break;
                case PROCESSOR_ALPHA_21064:
                    t = "DEC Alpha 21064"; // use 'PROCESSOR_ALPHA_21064' definition
                    break;
                default:
                    t = "(unknown)";
                    break;
            }
            return t;
        }

        /// <summary>
        /// Architecture codes as found in SYSTEM_INFO.wProcessorArchitecture, with 0xFFFF meaning
        /// unknown.
        /// </summary>
        private const ushort PROCESSOR_ARCHITECTURE_INTEL = 0;
        private const ushort PROCESSOR_ARCHITECTURE_MIPS = 1;
        private const ushort PROCESSOR_ARCHITECTURE_ALPHA = 2;
        private const ushort PROCESSOR_ARCHITECTURE_PPC = 3;
        private const ushort PROCESSOR_ARCHITECTURE_IA64 = 6;
        private const ushort PROCESSOR_ARCHITECTURE_AMD64 = 9;
        private const ushort PROCESSOR_ARCHITECTURE_UNKNOWN = 0xFFFF;

        /// <summary>
        /// Folds an architecture code into one of three labels. IA64 (6) and AMD64 (9) give "x64",
        /// Intel (0) gives "x86", and MIPS, Alpha, PPC, 0xFFFF or any other code give "unknown";
        /// for example, 9 gives "x64".
        /// </summary>
        private static string GetCPU32OR64(uint archi)
        {
            string result = "";

            switch (archi)
            {
                case PROCESSOR_ARCHITECTURE_IA64:
                case PROCESSOR_ARCHITECTURE_AMD64:
                    result = "x64";
                    break;

                case PROCESSOR_ARCHITECTURE_INTEL:
                    result = "x86";
                    break;

                default:
                    result = "unknown";
                    break;


            }
            return result;

        }
        /// <summary>
        /// Fills the result in two independent steps, so a failure in one leaves the other step's
        /// fields intact.
        /// </summary>
        public static SystemCPUinfo getCPU_Info()
        {
            SystemCPUinfo res = new SystemCPUinfo() ;
            try
            {
                RegistryKey regKey = Registry.LocalMachine;
                // Reads only processor 0's description; OpenSubKey returns null if the key is
                // absent, and the next line then throws into the catch.
                regKey = regKey.OpenSubKey(@"HARDWARE\DESCRIPTION\System\CentralProcessor\0");
                res.Processor_name = regKey.GetValue("ProcessorNameString").ToString();
                // Example: a "~MHz" value of 2400 becomes "2400 MHz".
                res.Processor_speed = regKey.GetValue("~MHz").ToString() + " MHz";
                res.Vendor = regKey.GetValue("VendorIdentifier").ToString();
                res.Essential_info = regKey.GetValue("Identifier").ToString();
                regKey.Close();
            }
            catch (Exception ex)
            {
                // Any failure resets all four fields to "unknown", even those already read before
                // the exception.
                res.Processor_name = "unknown";
                res.Processor_speed = "unknown";
                res.Vendor = "unknown";
                res.Essential_info = "unknown";
                // The message goes only to the console, not to the error log.
                Console.WriteLine(ex.Message);

            }


            // Exceptions in this step are swallowed, leaving its fields at their defaults with
            // nothing recorded.
            try
            {
                
                SYSTEM_INFO systemInfo = new SYSTEM_INFO();
                // GetNativeSystemInfo reports the native processor details even when a 32-bit
                // process runs on 64-bit Windows.
                GetNativeSystemInfo(ref systemInfo);

                // Same mapping as GetCPUtype, written inline.
                switch (systemInfo.dwProcessorType)
                {
                    case PROCESSOR_INTEL_386:
                        res.Processor_type = "Intel 386"; // use 'PROCESSOR_INTEL_386' definition
                        break;
                    case PROCESSOR_INTEL_486:
                        res.Processor_type = "Intel 486"; // use 'PROCESSOR_INTEL_486' definition
                        break;
                    case PROCESSOR_INTEL_PENTIUM:
                        res.Processor_type = "Intel Pentium"; // use 'PROCESSOR_INTEL_PENTIUM' definition
                        break;
                    case PROCESSOR_MIPS_R4000:
                        res.Processor_type = "MIPS R4000"; // use 'PROCESSOR_MIPS_R4000' definition incl R4101/R3910 for Windows CE
                        break;
                    case PROCESSOR_ALPHA_21064:
                        res.Processor_type = "DEC Alpha 21064"; // use 'PROCESSOR_ALPHA_21064' definition
                        break;
                    default:
                        res.Processor_type = "(unknown)";
                        break;
                }

                // Counts and sizes become decimal strings; the mask and both addresses are also
                // printed as decimal integers through UIntPtr and IntPtr ToString.
                res.No_of_processors = systemInfo.dwNumberOfProcessors.ToString();
                res.Processor_pagesize = systemInfo.dwPageSize.ToString();
                res.Active_processor_mask = systemInfo.dwActiveProcessorMask.ToString();
                res.Processor_allocation = systemInfo.dwAllocationGranularity.ToString();
                res.Max_application_address = systemInfo.lpMaximumApplicationAddress.ToString();
                res.Min_application_address = systemInfo.lpMinimumApplicationAddress.ToString();
            }
            catch{ }
            return res;
            }

        }
}
