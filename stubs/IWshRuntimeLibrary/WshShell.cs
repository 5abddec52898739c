// Stand-in for the Windows Script Host COM library (IWshRuntimeLibrary): only the members the code calls.
using System;

namespace IWshRuntimeLibrary
{
    /// <summary>
    /// The shell object that opens shortcut files.
    /// </summary>
    public interface WshShell
    {
        object CreateShortcut(string PathLink);
    }

    /// <summary>
    /// A shortcut (.lnk) file: where it points, where it starts and what it says of itself.
    /// </summary>
    public interface IWshShortcut
    {
        string TargetPath { get; }
        string WorkingDirectory { get; }
        string Description { get; }
    }

    /// <summary>
    /// Creates IWshShortcut objects by reading the Shell Link file at the given path.
    /// </summary>
    public class WshShellClass : WshShell
    {
        public object CreateShortcut(string PathLink)
        {
            throw new NotImplementedException();
        }
    }
}
