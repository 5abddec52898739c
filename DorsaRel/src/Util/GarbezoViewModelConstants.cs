/*
 * Holds the fixed display strings that name each tool section of the application, one public
 * static field per section.
 */
using System;
using System.Windows;
using Microsoft.Win32;
using DorsaRel.Util;


namespace DorsaRel.Util
{
  public class GarbezoViewModelConstants
  {
    /// <summary>
    /// The constructor does nothing, and every value is static, so callers read them through the
    /// class name without creating an instance.
    /// </summary>
    public GarbezoViewModelConstants()
    {      
    }

    /// <summary>
    /// These are static readonly rather than const, so other assemblies read the values at run time
    /// instead of having them copied in at compile time.
    /// </summary>
    public static readonly String ONE_CLICK = "One Click";
    public static readonly String REG_SCANNER = "Registry Scanner";
    public static readonly String TWEAK = "Tweak";
    public static readonly String SYSTEM_INFO = "System Info";
    public static readonly String DASHBOARD = "Dashboard";
    public static readonly String SETTING = "Settings";
    public static readonly String CLEANER = "Cleaner";
    public static readonly String MEMORY_MONITOR = "Memory Monitor";
    /// <summary>
    /// The field name and its text use different wording, so anything matching on the text needs
    /// "Compact Registry".
    /// </summary>
    public static readonly String REGISTRY_COMPACTED = "Compact Registry";
    public static readonly String LIVE_PROCESSOR = "Live Processor";
    public static readonly String DUPLICATE_FILE_REMOVER = "Duplicate File Remover";
    public static readonly String PORT_SCANNER = "Port Scanner";
   
    public static readonly String FILE_COMPARATOR = "File Comparator";
    public static readonly String STARTUP_MANAGER = "Startup Manager";  
    public static readonly String UNINSTALLER = "Uninstaller";  
    public static readonly String RESTORE = "System Restore";
  }
}
