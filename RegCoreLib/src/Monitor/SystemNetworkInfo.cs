/*
 * Holds one network adapter's settings: description, MAC address, IP address, subnet mask,
 * gateway, preferred DNS, DHCP and DHCP server. Every property is a bare get/set over its own
 * private string field with no parsing or validation, so unset values read back as null.
 */
using System.Windows;
using System.Management;
using System.Net.NetworkInformation;
using System.Net.Sockets;



namespace RegCoreLib.Monitor
{
    public class SystemNetworkInfo
    {
        private string description;



        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        /// <summary>
        /// Kept as text, so separators and letter case are exactly what the caller stored.
        /// </summary>
        private string macaddress;


        public string Macaddress
        {
            get { return macaddress; }
            set { macaddress = value; }
        }
        private string ipaddress;

        public string Ipaddress
        {
            get { return ipaddress; }
            set { ipaddress = value; }
        }
        private string subnetmask;

        public string Subnetmask
        {
            get { return subnetmask; }
            set { subnetmask = value; }
        }
        private string gatewayserver;

        public string Gatewayserver
        {
            get { return gatewayserver; }
            set { gatewayserver = value; }
        }
        private string preferredDNS;

        public string PreferredDNS
        {
            get { return preferredDNS; }
            set { preferredDNS = value; }
        }
        /// <summary>
        /// DHCP is stored as a string rather than a bool, so readers get back whatever text was
        /// assigned.
        /// </summary>
        private string dHCP;

        public string DHCP
        {
            get { return dHCP; }
            set { dHCP = value; }
        }
        private string dHCPserver;

        public string DHCPserver
        {
            get { return dHCPserver; }
            set { dHCPserver = value; }
        }


       
    }
}
