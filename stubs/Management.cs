// Stand-in for WMI (System.Management), which Mono lacks: it answers the Win32 classes that the site asks for
// from this Linux machine's /proc and /sys.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace System.Management
{
    public class PropertyData
    {
        public string Name { get; internal set; }
        public object Value { get; internal set; }
    }

    public class PropertyDataCollection : List<PropertyData>
    {
        public PropertyData this[string name]
        {
            get { return Find(p => p.Name == name); }
        }
    }

    public class ManagementObject
    {
        private readonly string path;

        public ManagementObject(string path)
        {
            this.path = path;
            Properties = new PropertyDataCollection();
        }

        public PropertyDataCollection Properties { get; private set; }

        public object this[string name]
        {
            get { return Properties[name].Value; }
        }

        /// <summary>
        /// Loads the instance that the path names, as Class.Key="value".
        /// </summary>
        public void Get()
        {
            string[] parts = path.Split(new[] { '.' }, 2);
            Properties = ManagementObjectSearcher.Query(parts[0], parts[1].Split('"')[1])[0].Properties;
        }

        internal ManagementObject Add(string name, object value)
        {
            Properties.Add(new PropertyData { Name = name, Value = value });
            return this;
        }
    }

    public class ManagementObjectSearcher
    {
        private readonly string query;

        public ManagementObjectSearcher(string query)
        {
            this.query = query;
        }

        /// <summary>
        /// Answers "select * from Class".
        /// </summary>
        public List<ManagementObject> Get()
        {
            // The WMI class is taken as the query's last word, so any WHERE clause or property
            // list is ignored, unlike WMI, which evaluates the whole WQL query.
            return Query(query.Split(' ').Last(), null);
        }

        [DllImport("libc")]
        private static extern int readlink(string path, byte[] buffer, int size);

        private static string Read(string file)
        {
            return File.Exists(file) ? File.ReadAllText(file).Trim() : null;
        }

        private static int Number(string value)
        {
            return value.StartsWith("0x") ? Convert.ToInt32(value, 16) : int.Parse(value);
        }

        internal static List<ManagementObject> Query(string wmiClass, string key)
        {
            List<ManagementObject> found = new List<ManagementObject>();
            if (wmiClass == "Win32_Processor")
            {
                Dictionary<string, string> cpu = File.ReadLines("/proc/cpuinfo").TakeWhile(l => l.Length > 0).Where(l => l.Contains(':'))
                    .Select(l => l.Split(new[] { ':' }, 2)).ToDictionary(f => f[0].Trim(), f => f[1].Trim());
                string[] fields = cpu.ContainsKey("cpu family") ? new[] { "cpu family", "model", "stepping" } : new[] { "CPU implementer", "CPU part", "CPU revision" };
                // ProcessorId is built here from /proc/cpuinfo fields as four-digit hex groups,
                // unlike Windows WMI, which reports it from the processor's CPUID data.
                found.Add(new ManagementObject(wmiClass).Add("ProcessorId", string.Concat(fields.Select(f => Number(cpu[f]).ToString("X4")))));
            }
            else if (wmiClass == "Win32_LogicalDisk")
            {
                string[] device = File.ReadLines("/proc/self/mountinfo").Select(l => l.Split(' ')).Last(f => f[4] == "/")[2].Split(':');
                found.Add(new ManagementObject(wmiClass).Add("DeviceID", key).Add("VolumeSerialNumber", int.Parse(device[0]).ToString("X4") + int.Parse(device[1]).ToString("X4")));
            }
            else if (wmiClass == "Win32_OperatingSystem")
            {
                // RegisteredUser and Organization come from the current process's user and domain
                // names, unlike WMI, which reports the owner and organization registered for
                // Windows.
                found.Add(new ManagementObject(wmiClass).Add("RegisteredUser", Environment.UserName).Add("Organization", Environment.UserDomainName));
            }
            else
            {
                foreach (string disk in Directory.GetFileSystemEntries("/sys/block").Where(d => Directory.Exists(d + "/device")).OrderBy(d => d))
                {
                    string name = Path.GetFileName(disk), model = Read(disk + "/device/model") ?? name;
                    ManagementObject mo = new ManagementObject(wmiClass);
                    if (wmiClass == "Win32_PhysicalMedia")
                    {
                        found.Add(mo.Add("SerialNumber", Read(disk + "/device/serial")));
                        continue;
                    }
                    byte[] link = new byte[256];
                    int length = readlink(disk + "/device/subsystem", link, link.Length);
                    found.Add(mo.Add("Name", "/dev/" + name).Add("Model", model).Add("Manufacturer", Read(disk + "/device/vendor"))
                        .Add("InterfaceType", Path.GetFileName(Encoding.UTF8.GetString(link, 0, Math.Max(length, 0))))
                        .Add("MediaType", Read(disk + "/removable") == "1" ? "Removable Media" : "Fixed hard disk media")
                        .Add("Caption", model).Add("Description", "Disk drive"));
                }
            }
            return found;
        }
    }
}
