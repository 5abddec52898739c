namespace RegCoreLib.Cleaner
{
    /// <summary>
    /// Removes the files named Cookies* (the Cookies folder's Cookies.plist) in every folder
    /// under %APPDATA%\Apple Computer\Safari.
    /// </summary>
    class SafariCookieCleanerStrategy : RPCookieCleanerStrategy
    {
        protected override string Folder
        {
            get { return "\\Apple Computer\\Safari"; }
        }

        protected override string Pattern
        {
            get { return "Cookies*"; }
        }
    }
}
