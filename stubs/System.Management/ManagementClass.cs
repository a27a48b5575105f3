// Stand-in for System.Management, which throws NotImplementedException under Mono: a small working
// replacement written from this program's calls (002 NetUtil). Only the class
// Win32_NetworkAdapterConfiguration is known; its instances are the network adapters that have a
// hardware address, with the properties IPEnabled and MacAddress, read through
// System.Net.NetworkInformation.
using System.Collections;
using System.Collections.Generic;
using System.Net.NetworkInformation;

namespace System.Management
{
    public class ManagementClass
    {
        private string _path;

        public ManagementClass(string path)
        {
            _path = path;
        }

        public ManagementObjectCollection GetInstances()
        {
            if (_path != "Win32_NetworkAdapterConfiguration")
            {
                throw new NotSupportedException("Unknown management class " + _path);
            }
            List<ManagementObject> list = new List<ManagementObject>();
            foreach (NetworkInterface ni in NetworkInterface.GetAllNetworkInterfaces())
            {
                byte[] mac = ni.GetPhysicalAddress().GetAddressBytes();
                if (mac.Length != 6 || ni.NetworkInterfaceType == NetworkInterfaceType.Loopback)
                {
                    continue;
                }
                ManagementObject mo = new ManagementObject();
                mo.Properties["MacAddress"] = BitConverter.ToString(mac).Replace('-', ':');
                mo.Properties["IPEnabled"] = ni.OperationalStatus == OperationalStatus.Up
                    && ni.GetIPProperties().UnicastAddresses.Count > 0;
                list.Add(mo);
            }
            return new ManagementObjectCollection(list);
        }
    }

    public class ManagementObject
    {
        internal Dictionary<string, object> Properties = new Dictionary<string, object>();

        public object this[string propertyName]
        {
            get { return Properties[propertyName]; }
        }
    }

    public class ManagementObjectCollection : IEnumerable
    {
        private List<ManagementObject> _items;

        internal ManagementObjectCollection(List<ManagementObject> items)
        {
            _items = items;
        }

        public IEnumerator GetEnumerator()
        {
            return _items.GetEnumerator();
        }
    }
}
