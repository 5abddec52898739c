/*
 * Holds operating system details as strings and is filled by OSInfoManager.getOSInformation. Each
 * field has a matching property with a plain get and set and no checks.
 */
using System;

namespace RegCoreLib.Monitor 
{
    public class SystemInfo
    {
        /// <summary>
        /// None of these fields has an initializer, so each stays null until its property is set.
        /// </summary>
        String os_name;
        String os_product_type;
        String os_servicepack;
        /// <summary>
        /// The version parts arrive as text from ToString, so comparing them as strings is lexical:
        /// "10" sorts before "9".
        /// </summary>
        String os_build_version;
        String os_major_version;
        String os_minor_version;
        String os_rev_version;
        String os_version;
        String osproduct_id;
        String ostype;
        String osmachine_name;
        String osuser_name;
        String user_domain_name;

        /// <summary>
        /// Filled from OSInfo.Name.
        /// </summary>
        public string Os_name
        {
            get { return os_name; }
            set { os_name = value; }
        }


        /// <summary>
        /// Filled from OSInfo.Edition.
        /// </summary>
        public string Os_product_type
        {
            get { return os_product_type; }
            set { os_product_type = value; }
        }


        public string Os_servicepack
        {
            get { return os_servicepack; }
            set { os_servicepack = value; }
        }


        public string Os_build_version
        {
            get { return os_build_version; }
            set { os_build_version = value; }
        }


        public string Os_major_version
        {
            get { return os_major_version; }
            set { os_major_version = value; }
        }


        public string Os_minor_version
        {
            get { return os_minor_version; }
            set { os_minor_version = value; }
        }


        public string Os_rev_version
        {
            get { return os_rev_version; }
            set { os_rev_version = value; }
        }


        /// <summary>
        /// Filled from OSInfo.Version as text, separate from the individual parts above.
        /// </summary>
        public string Os_version
        {
            get { return os_version; }
            set { os_version = value; }
        }

        /// <summary>
        /// Filled from OSInfo.ProductID.
        /// </summary>
        public string Osproduct_id
        {
            get { return osproduct_id; }
            set { osproduct_id = value; }
        }


        public string Ostype
        {
            get { return ostype; }
            set { ostype = value; }
        }


        /// <summary>
        /// Filled from OSInfo.OSMachineName.
        /// </summary>
        public string Osmachine_name
        {
            get { return osmachine_name; }
            set { osmachine_name = value; }
        }


        public string Osuser_name
        {
            get { return osuser_name; }
            set { osuser_name = value; }
        }


        /// <summary>
        /// Filled from OSInfo.OSDomainUserName.
        /// </summary>
        public string User_domain_name
        {
            get { return user_domain_name; }
            set { user_domain_name = value; }
        }
    }
}
