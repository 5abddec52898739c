// Stand-in for the Shell32 COM library (Microsoft Shell Controls and Automation): only the members the code calls.
using System;

namespace Shell32
{
    public interface Shell
    {
        Folder NameSpace(object vDir);
    }

    public interface Folder
    {
        FolderItems Items();
        string GetDetailsOf(object vItem, int iColumn);
    }

    public interface FolderItems
    {
        int Count { get; }
        FolderItem Item(object index);
    }

    public interface FolderItem
    {
        string Name { get; }
        string Path { get; }
    }

    public class ShellClass : Shell
    {
        public Folder NameSpace(object vDir)
        {
            throw new NotImplementedException();
        }
    }
}
