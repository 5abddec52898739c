/*
 * Holds the standard Windows privilege names for shutdown, backup, restore, debug and
 * take-ownership as public static strings.
 */
namespace RegCoreLib
{
    public class Privileges
    {
        public static string shutdown = "SeShutdownPrivilege";
        public static string backup = "SeBackupPrivilege";
        public static string restore = "SeRestorePrivilege";
        public static string debug = "SeDebugPrivilege";
        public static string owner = "SeTakeOwnershipPrivilege";
    }
}
