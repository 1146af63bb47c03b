// Stand-in for WMI's System.Management, which is part of Windows (Mono's throws
// NotImplementedException). It is not strong-named, so Mono loads it from the program's folder.
// It answers the two classes BizLib asks for from this machine: Win32_NetworkAdapterConfiguration
// from System.Net.NetworkInformation, and Win32_Processor from /proc/cpuinfo.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace System.Management
{
    public class ManagementClass
    {
        private readonly string m_strClassName;

        public ManagementClass(string path)
        {
            m_strClassName = path;
        }

        /// <summary>
        /// Class names compare without regard to case, as WMI's do.
        /// </summary>
        public ManagementObjectCollection GetInstances()
        {
            if (string.Equals(m_strClassName, "Win32_NetworkAdapterConfiguration", StringComparison.OrdinalIgnoreCase))
            {
                return new ManagementObjectCollection(GetNetworkAdapters());
            }
            if (string.Equals(m_strClassName, "Win32_Processor", StringComparison.OrdinalIgnoreCase))
            {
                return new ManagementObjectCollection(GetProcessors());
            }
            throw new NotSupportedException("The WMI stand-in has no class " + m_strClassName + ".");
        }

        // One adapter per network interface; WMI lists no loopback adapter.
        private static List<ManagementObject> GetNetworkAdapters()
        {
            List<ManagementObject> lstAdapters = new List<ManagementObject>();
            foreach (NetworkInterface ni in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (ni.NetworkInterfaceType == NetworkInterfaceType.Loopback)
                {
                    continue;
                }
                bool bIPv4 = ni.GetIPProperties().UnicastAddresses.Any(a => a.Address.AddressFamily == AddressFamily.InterNetwork);
                string strMac = string.Join(":", ni.GetPhysicalAddress().GetAddressBytes().Select(b => b.ToString("X2")));
                ManagementObject mo = new ManagementObject();
                mo.Properties["IPEnabled"] = ni.OperationalStatus == OperationalStatus.Up && bIPv4;
                mo.Properties["MacAddress"] = strMac.Length == 0 ? null : strMac;
                lstAdapters.Add(mo);
            }
            return lstAdapters;
        }

        // One processor per physical id of /proc/cpuinfo (per entry where it has none); its id
        // is the CPUID signature built from family, model and stepping, or on ARM the MIDR built
        // from implementer, variant, part and revision.
        private static List<ManagementObject> GetProcessors()
        {
            List<ManagementObject> lstProcessors = new List<ManagementObject>();
            HashSet<string> setPhysicalIds = new HashSet<string>();
            foreach (string strEntry in File.ReadAllText("/proc/cpuinfo").Split(new[] { "\n\n" }, StringSplitOptions.RemoveEmptyEntries))
            {
                Dictionary<string, string> dicFields = new Dictionary<string, string>();
                foreach (string strLine in strEntry.Split('\n'))
                {
                    int nColon = strLine.IndexOf(':');
                    if (nColon > 0)
                    {
                        dicFields[strLine.Substring(0, nColon).Trim()] = strLine.Substring(nColon + 1).Trim();
                    }
                }
                string strPhysicalId;
                if (dicFields.TryGetValue("physical id", out strPhysicalId) && !setPhysicalIds.Add(strPhysicalId))
                {
                    continue;
                }
                long nSignature;
                if (dicFields.ContainsKey("cpu family"))
                {
                    int nFamily = int.Parse(dicFields["cpu family"]);
                    int nModel = int.Parse(dicFields["model"]);
                    int nBaseFamily = Math.Min(nFamily, 15);
                    nSignature = int.Parse(dicFields["stepping"]) | (nModel & 0xF) << 4 | nBaseFamily << 8
                        | (nModel >> 4) << 16 | (nFamily - nBaseFamily) << 20;
                }
                else if (dicFields.ContainsKey("CPU implementer"))
                {
                    // The architecture field of the MIDR reads 0xF on every ARMv7 and later core.
                    nSignature = Hex(dicFields["CPU implementer"]) << 24 | Hex(dicFields["CPU variant"]) << 20 | 0xFL << 16
                        | Hex(dicFields["CPU part"]) << 4 | long.Parse(dicFields["CPU revision"]);
                }
                else
                {
                    continue;
                }
                ManagementObject mo = new ManagementObject();
                mo.Properties["ProcessorId"] = nSignature.ToString("X8");
                lstProcessors.Add(mo);
            }
            return lstProcessors;
        }

        private static long Hex(string strValue)
        {
            return Convert.ToInt64(strValue, 16);
        }
    }

    public class ManagementObjectCollection : IEnumerable
    {
        private readonly List<ManagementObject> m_lstObjects;

        internal ManagementObjectCollection(List<ManagementObject> lstObjects)
        {
            m_lstObjects = lstObjects;
        }

        public IEnumerator GetEnumerator()
        {
            return m_lstObjects.GetEnumerator();
        }
    }

    public class ManagementObject
    {
        // Property names compare without regard to case, as WMI's do.
        internal readonly Dictionary<string, object> Properties = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        public object this[string propertyName]
        {
            get { return Properties[propertyName]; }
        }
    }
}
