/*
 * Gathers host details. LoadInfo fills in the OS string, processor name, host name and first DNS
 * address. The static identifier reads one WMI property, and ChaveActivacao uses it to build
 * hardware fingerprints.
 */
using System;
using System.Management;
using System.Net;

namespace QuabeLor.Copyright
{
    public class SystemInfo
    {

        private string _operatingSystem;
        private string _processorName;
        private string _hostName;
        private string _ipAddress;

        public string OperatingSystem
        {
            get
            {
                return _operatingSystem;
            }
        }

        public string ProcessorName
        {
            get
            {
                return _processorName;
            }
        }

        public string HostName
        {
            get
            {
                return _hostName;
            }
        }

        public string IpAddress
        {
            get
            {
                return _ipAddress;
            }
        }

        /// <summary>
        /// Returns true when it finishes. WMI and DNS exceptions are not caught here.
        /// </summary>
        public bool LoadInfo()
        {
            _operatingSystem = Environment.OSVersion.ToString();
            _processorName = identifier("Win32_Processor", "Name");
            _hostName = Environment.MachineName.ToString();
            _ipAddress = GetIPAddress();

            return true;
        }

        /// <summary>
        /// Returns the first address from resolving the host's own name, which may be IPv4 or IPv6
        /// depending on DNS order. Returns "" when resolution gives no addresses.
        /// </summary>
        private string GetIPAddress()
        {
            string strHostName = System.Net.Dns.GetHostName();
            IPHostEntry ipEntry = System.Net.Dns.GetHostEntry(strHostName);
            IPAddress[] addr = ipEntry.AddressList;
            if (addr.Length > 0)
            {
                return addr[0].ToString();
            }
            return "";
        }

        /// <summary>
        /// Returns the property of the first instance whose value converts to a string. A null
        /// value throws inside the try, and the next instance is tried. Returns "" if no instance
        /// qualifies. Errors from creating the class or enumerating instances propagate.
        /// </summary>
        public static string identifier(string wmiClass, string wmiProperty)
        {
            string result = "";
            using (ManagementClass mc = new ManagementClass(wmiClass))
            using (ManagementObjectCollection moc = mc.GetInstances())
            foreach (ManagementObject mo in moc)
            using (mo)
            {
                if (result == "")
                {
                    try
                    {
                        result = mo[wmiProperty].ToString();
                        // break ends the search at the first value, and the using block disposes
                        // that instance on exit.
                        break;
                    }
                    catch { }
                }
            }
            return result;
        }
    }
}
