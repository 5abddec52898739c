using System;
using System.Collections;

namespace RegCoreLib
{
    public class MonitorCPUManager
    {
        public ArrayList Get_Processes_Usages(out uint pageFault, out uint totalCPU, out uint avgPageFault) { throw new NotImplementedException(); /* PLACEHOLDER */ }
    }
}
