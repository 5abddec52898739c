namespace RegCoreLib.Utility
{
    /// <summary>
    /// Names of the cleanable applications. They key InstallationChecker's table and are shown to
    /// the user, so each one is different.
    /// </summary>
    public class SoftwareConstants
    {
        public const string FIREFOX = "Mozilla Firefox";
        public const string GOOGLE_CHROME = "Google Chrome";
        public const string SAFARI = "Safari";
        public const string FLASH_PLAYER = "Flash Player";
        public const string QUICK_TIME = "Quick Time";
        public const string SKYPE = "Skype";
        public const string WINDOW_MEDIA = "Windows Media Player";
        public const string REAL_PALYER = "Real Player";
        public const string IE = "Internet Explorer";
        public const string EXPLORER_REGISTRY = "Explorer Registry Entries";
        public const string SYSTEM = "System";
    }
}
