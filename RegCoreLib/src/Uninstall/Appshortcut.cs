/*
 * A plain property bag that describes one shortcut; it holds data only and has no logic.
 */
namespace RegCoreLib.Uninstall
{
    public class Appshortcut
    {
        public string Name { get; set; }
        public string Target { get; set; }
        public string Workingfolder { get; set; }
        public string Description { get; set; }
        public string Shortcut { get; set; }
    }
}
