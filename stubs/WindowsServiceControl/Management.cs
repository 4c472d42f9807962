// Stand-in for System.Management (WMI) where Windows is missing: Mono's System.Management throws
// NotImplementedException. Answers only "SELECT * FROM Win32_Service", from the services that the
// cmd.exe stand-in installed (Name, PathName).
using System;
using System.Collections;
using System.Linq;

using WindowsServiceControl;

namespace System.Management
{
    public class ManagementObjectSearcher
    {
        private readonly string _queryString;

        public ManagementObjectSearcher(string queryString)
        {
            _queryString = queryString;
        }

        public ManagementObjectCollection Get()
        {
            if (!string.Equals(string.Join(" ", _queryString.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)), "SELECT * FROM Win32_Service", StringComparison.OrdinalIgnoreCase))
                throw new NotSupportedException($"The WMI stand-in answers only SELECT * FROM Win32_Service, not {_queryString}.");

            return new ManagementObjectCollection(ServiceRecord.Read().Select(s => new ManagementObject(s)).ToArray());
        }
    }

    public class ManagementObjectCollection : IEnumerable
    {
        private readonly ManagementObject[] _objects;

        internal ManagementObjectCollection(ManagementObject[] objects)
        {
            _objects = objects;
        }

        public IEnumerator GetEnumerator()
        {
            return _objects.GetEnumerator();
        }
    }

    public class ManagementObject
    {
        private readonly InstalledService _service;

        internal ManagementObject(InstalledService service)
        {
            _service = service;
        }

        public object this[string propertyName]
        {
            get
            {
                switch (propertyName)
                {
                    case "Name": return _service.Name;
                    case "PathName": return _service.PathName;
                    // Only Name and PathName are served, and any other name throws
                    // ArgumentException, whereas System.Management gives every Win32_Service
                    // property and throws ManagementException for an unknown one.
                    default: throw new ArgumentException($"Win32_Service has no property {propertyName} in the stand-in.");
                }
            }
        }
    }
}
