using System;

namespace RegCoreLib.Monitor
{
    public class SystemInfoManager
    {
        public SystemMemoryInfo getMemoryInfo() { throw new NotImplementedException(); /* PLACEHOLDER */ }
        public int GetNumAvailableConnections() { throw new NotImplementedException(); /* PLACEHOLDER */ }
    }
}
