namespace RegCoreLib.Cleaner
{
    /// <summary>
    /// Removes the files named History* (History.plist and its index) in every folder under
    /// %APPDATA%\Apple Computer\Safari.
    /// </summary>
    class SafariHistoryCleanerStrategy : RPCookieCleanerStrategy
    {
        protected override string Folder
        {
            get { return "\\Apple Computer\\Safari"; }
        }

        protected override string Pattern
        {
            get { return "History*"; }
        }
    }
}
