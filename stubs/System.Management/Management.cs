// Stand-in for WMI (System.Management) on Windows: Mono's implementation throws NotImplementedException.
// Answers the classes and properties 002's SystemInfo queries from this machine (/proc, /sys, /etc/machine-id).
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace System.Management
{
    public class ManagementClass : IDisposable
    {
        private readonly string _class;

        public ManagementClass(string path) { _class = path; }

        /// <summary>
        /// This does nothing here, while the real ManagementObject types release their underlying
        /// WMI objects on Dispose.
        /// </summary>
        public void Dispose() { }

        public ManagementObjectCollection GetInstances()
        {
            var props = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            switch (_class.ToLowerInvariant())
            {
                case "win32_processor":
                    props["Name"] = CpuInfo("model name");
                    props["ProcessorId"] = (CpuInfo("cpu family") + CpuInfo("model") + CpuInfo("stepping")).Replace(" ", "");
                    break;
                case "win32_operatingsystem":
                    props["SerialNumber"] = Read("/etc/machine-id");
                    props["Caption"] = Environment.OSVersion.ToString();
                    break;
                case "win32_baseboard":
                    props["SerialNumber"] = Read("/sys/class/dmi/id/board_serial");
                    break;
                case "win32_bios":
                    props["SerialNumber"] = Read("/sys/class/dmi/id/product_serial");
                    break;
                case "win32_diskdrive":
                case "win32_physicalmedia":
                    var disk = Directory.Exists("/sys/block")
                        ? Directory.GetDirectories("/sys/block").Select(Path.GetFileName).Where(d => !d.StartsWith("loop") && !d.StartsWith("ram")).OrderBy(d => d).FirstOrDefault()
                        : null;
                    props["Model"] = disk == null ? "" : Read("/sys/block/" + disk + "/device/model");
                    props["SerialNumber"] = disk == null ? "" : Read("/sys/block/" + disk + "/device/serial");
                    break;
                default:
                    throw new ManagementException("Invalid class " + _class);
            }
            // This gives one instance whatever the class, unlike WMI, which returns one per device
            // present, such as each disk. A missing or unreadable file gives an empty string.
            return new ManagementObjectCollection(new[] { new ManagementObject(props) });
        }

        private static string Read(string file)
        {
            try { return File.Exists(file) ? File.ReadAllText(file).Trim() : ""; }
            catch (IOException) { return ""; }
            catch (UnauthorizedAccessException) { return ""; }
        }

        private static string CpuInfo(string key)
        {
            var line = Read("/proc/cpuinfo").Split('\n')
                .FirstOrDefault(l => l.Split(':')[0].Trim() == key);
            return line == null ? "" : line.Substring(line.IndexOf(':') + 1).Trim();
        }
    }

    public class ManagementObject : IDisposable
    {
        private readonly Dictionary<string, object> _props;

        internal ManagementObject(Dictionary<string, object> props) { _props = props; }

        public void Dispose() { }

        public object this[string propertyName]
        {
            get
            {
                if (!_props.TryGetValue(propertyName, out var value))
                    throw new ManagementException("Not found " + propertyName);
                return value;
            }
        }
    }

    public class ManagementObjectCollection : IEnumerable, IDisposable
    {
        private readonly ManagementObject[] _items;

        internal ManagementObjectCollection(ManagementObject[] items) { _items = items; }

        public IEnumerator GetEnumerator() => _items.GetEnumerator();

        public void Dispose() { }
    }

    public class ManagementException : Exception
    {
        public ManagementException(string message) : base(message) { }
    }
}
