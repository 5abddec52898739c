/*
 * Builds a SystemInfo snapshot by copying each property of OSInfo into it, and turns the numeric
 * version parts into strings.
 */
using System;

namespace RegCoreLib.Monitor
{
    public class OSInfoManager
    {
       /// <summary>
       /// Each call creates a new SystemInfo, so later changes to one snapshot do not affect
       /// another.
       /// </summary>
       public static SystemInfo getOSInformation()
        {  
        SystemInfo m_SysInfo = new SystemInfo();
             m_SysInfo.Os_name = OSInfo.Name;
             m_SysInfo.Os_product_type = OSInfo.Edition;
             m_SysInfo.Os_servicepack = OSInfo.ServicePack;
             // Version numbers are turned into text with ToString, so the snapshot holds only
             // strings.
             m_SysInfo.Os_build_version = OSInfo.BuildVersion.ToString();
             m_SysInfo.Os_major_version = OSInfo.MajorVersion.ToString();
             m_SysInfo.Os_minor_version = OSInfo.MinorVersion.ToString();
             m_SysInfo.Os_rev_version = OSInfo.RevisionVersion.ToString();
             m_SysInfo.Os_version = OSInfo.Version.ToString();
             m_SysInfo.Osproduct_id = OSInfo.ProductID;
             m_SysInfo.Ostype = OSInfo.OSType;
             m_SysInfo.Osmachine_name = OSInfo.OSMachineName;
             m_SysInfo.Osuser_name = OSInfo.OSUserName;
             m_SysInfo.User_domain_name = OSInfo.OSDomainUserName;

             return (m_SysInfo);
        }
    }
}
