namespace RegCoreLib.Win32
{
    /// <summary>
    /// Constants of the Windows API.
    /// </summary>
    public class Win32Constant
    {
        /// <summary>
        /// The longest path the API's fixed buffers hold.
        /// </summary>
        public const int MAX_PATH = 260;
    }
}
