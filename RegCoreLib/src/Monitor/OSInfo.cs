/*
 * Exposes the running system's name, edition, service pack, product ID, type, machine and user
 * names and version numbers as static read-only properties. OSInfo keeps no state of its own, so
 * each read calls through again.
 */
using System;
using RegCoreLib.Utility;

namespace RegCoreLib.Monitor
{
    /// <summary>
    /// The running operating system, as SystemInfoManager2 reads it.
    /// </summary>
    public class OSInfo
    {
        /// <summary>
        /// Name is the only property that does not go straight to SystemInfoManager2:
        /// OSUtility.getOSInfo answers "Windows 7" for NT 6.1 and passes every other version to
        /// SystemInfoManager2.GetOSName.
        /// </summary>
        public static String Name { get { return OSUtility.getOSInfo(); } }
        public static String Edition { get { return SystemInfoManager2.GetOSProductType(); } }
        public static String ServicePack { get { return SystemInfoManager2.GetOSServicePack(); } }
        public static String ProductID { get { return SystemInfoManager2.GetOSProductId(); } }
        public static String OSType { get { return SystemInfoManager2.GetOSType(); } }
        public static String OSMachineName { get { return SystemInfoManager2.GetOSMachineName(); } }
        public static String OSUserName { get { return SystemInfoManager2.GetOSUserName(); } }
        public static String OSDomainUserName { get { return SystemInfoManager2.GetUserDomainName(); } }
        public static Int32 BuildVersion { get { return SystemInfoManager2.OSBuildVersion; } }
        public static Int32 MajorVersion { get { return SystemInfoManager2.OSMajorVersion; } }
        public static Int32 MinorVersion { get { return SystemInfoManager2.OSMinorVersion; } }
        public static Int32 RevisionVersion { get { return SystemInfoManager2.OSRevisionVersion; } }
        public static String Version { get { return SystemInfoManager2.OSVersion; } }
    }
}
