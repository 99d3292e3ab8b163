// Stand-in for System.Management (WMI), which belongs to the Windows host: under Mono every WMI
// query throws NotImplementedException. It holds the members rallaLin's UsbDeviceHelper calls.
// This machine has no WMI: a query answers no instances, and a method call fails.
using System.Collections;
using System.Collections.Generic;

namespace System.Management
{
    /// <summary>
    /// Unlike System.Management, where GetPropertyValue throws ManagementException for a name that
    /// is not found, this stub throws ArgumentException; and since its property list is always
    /// empty, every call here throws.
    /// </summary>
    public class ManagementObjectSearcher : IDisposable
    {
        public ManagementObjectSearcher(string queryString)
        {
        }

        public ManagementObjectCollection Get()
        {
            return new ManagementObjectCollection();
        }

        public void Dispose()
        {
        }
    }

    public class ManagementObjectCollection : IEnumerable<ManagementBaseObject>, IDisposable
    {
        private readonly List<ManagementBaseObject> _instances = new List<ManagementBaseObject>();

        public IEnumerator<ManagementBaseObject> GetEnumerator()
        {
            return _instances.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Dispose()
        {
        }
    }

    public class ManagementBaseObject
    {
        public PropertyDataCollection Properties { get; } = new PropertyDataCollection();

        public object GetPropertyValue(string propertyName)
        {
            foreach (PropertyData property in Properties)
            {
                if (property.Name == propertyName) return property.Value;
            }
            throw new ArgumentException("Not found: " + propertyName, nameof(propertyName));
        }
    }

    public class ManagementObject : ManagementBaseObject
    {
        public ManagementObject(string scopeString, string pathString, ObjectGetOptions options)
        {
        }

        public ManagementBaseObject GetMethodParameters(string methodName)
        {
            // This stub gives an object with no properties, whatever the method name;
            // System.Management gives the method's input parameters, which callers set by name.
            return new ManagementBaseObject();
        }

        public ManagementBaseObject InvokeMethod(string methodName, ManagementBaseObject inParameters, InvokeMethodOptions options)
        {
            throw new PlatformNotSupportedException("WMI is not available on this machine");
        }
    }

    public class ObjectGetOptions
    {
    }

    public class InvokeMethodOptions
    {
    }

    public class PropertyDataCollection : IEnumerable
    {
        private readonly List<PropertyData> _properties = new List<PropertyData>();

        public PropertyDataEnumerator GetEnumerator()
        {
            return new PropertyDataEnumerator(_properties.GetEnumerator());
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public class PropertyDataEnumerator : IEnumerator
        {
            private List<PropertyData>.Enumerator _enumerator;

            internal PropertyDataEnumerator(List<PropertyData>.Enumerator enumerator)
            {
                _enumerator = enumerator;
            }

            public PropertyData Current => _enumerator.Current;

            object IEnumerator.Current => Current;

            public bool MoveNext()
            {
                return _enumerator.MoveNext();
            }

            void IEnumerator.Reset()
            {
                throw new NotSupportedException();
            }
        }
    }

    public class PropertyData
    {
        public string Name { get; }

        public object Value { get; }
    }
}
