// Stand-in for the Windows regedit.exe tool. PLACEHOLDER: filled by the stand-in's issue.
namespace RegeditStub
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            return 1;
        }
    }
}
