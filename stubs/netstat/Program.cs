// Stand-in for the Windows netstat.exe tool. PLACEHOLDER: filled by the stand-in's issue.
namespace NetstatStub
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            return 1;
        }
    }
}
