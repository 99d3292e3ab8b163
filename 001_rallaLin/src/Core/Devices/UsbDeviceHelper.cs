/*
 * Reads Plug and Play devices through WMI. GetUsbDevices queries every Win32_PnPEntity through
 * GetDeviceClassProperties and keeps DeviceID and Caption. For each device it can call
 * GetUsbDeviceProperties, which invokes GetDeviceProperties on that entity and flattens the
 * returned objects into key/value pairs with ProcessParameters. Per-device failures are logged and
 * skipped, so a list can be shorter than the query result.
 */
using System.Collections.Generic;
using System.Management;
using rallaLin.Core.Helper;

namespace rallaLin.Core.Devices
{

    /// <summary>
    /// ToString gives "id: name".
    /// </summary>
    public class UsbDeviceInfo
    {
        public string DeviceId { get; set; }

        public string Name { get; set; }

        public List<UsbDevicePropertiesInfo> DeviceProperties { get; set; }

        public override string ToString()
        {
            return DeviceId + ": " + Name;
        }
    }

    /// <summary>
    /// One property of a device: its key name and its data as text.
    /// </summary>
    public class UsbDevicePropertiesInfo
    {
        public string Key;

        public string Value;
    }

    public class UsbDeviceHelper : IUsbDeviceHelper
    {
        /// <summary>
        /// Builds the WQL text from the class name and optional clause as given; for example, class
        /// Win32_PnPEntity with clause "Status='OK'" becomes "SELECT * FROM Win32_PnPEntity WHERE
        /// Status='OK'".
        /// </summary>
        public List<DeviceClassInfo> GetDeviceClassProperties(string deviceClassName, string deviceIdProperty, string deviceNameProperty, string deviceSerialNumberProperty = null, string whereClause = null)
        {
            var result = new List<DeviceClassInfo>();
            ManagementObjectCollection collection;
            using (var searcher = new ManagementObjectSearcher("SELECT * FROM " + deviceClassName + (!string.IsNullOrEmpty(whereClause) ? " WHERE " + whereClause : string.Empty)))
            {
                // Get runs inside the searcher's using block, while the returned collection is
                // enumerated afterwards and disposed explicitly after the loop.
                collection = searcher.Get();
            }
            foreach (var device in collection)
            {
                try
                {
                    // A missing property or a non-string value throws into the catch, which logs
                    // the error and skips only this device; SerialNumber stays null when no serial
                    // property name is given.
                    var deviceInfo = new DeviceClassInfo
                    {
                        DeviceId = (string)device.GetPropertyValue(deviceIdProperty),
                        Name = (string)device.GetPropertyValue(deviceNameProperty),
                        SerialNumber = !string.IsNullOrEmpty(deviceSerialNumberProperty) ? (string)device.GetPropertyValue(deviceSerialNumberProperty) : null
                    };
                    result.Add(deviceInfo);
                }
                catch (System.Exception ex)
                {
                    LogHelper.Error(ex);
                }
            }
            collection.Dispose();
            return result;
        }

        public List<UsbDeviceInfo> GetUsbDevices(bool includeProperties = false)
        {
            var result = new List<UsbDeviceInfo>();
            // No serial property is requested, and only id and name are carried over.
            var win32Devices = GetDeviceClassProperties("Win32_PnPEntity", "DeviceID", "Caption");

            foreach (var device in win32Devices)
            {
                try
                {
                    var usbDeviceInfo = new UsbDeviceInfo
                    {
                        DeviceId = device.DeviceId,
                        Name = device.Name
                    };
                    if (includeProperties)
                    {
                        // Adds one WMI method call per device; that call catches its own errors,
                        // so a device whose properties fail is still added, with an empty list.
                        usbDeviceInfo.DeviceProperties = GetUsbDeviceProperties(usbDeviceInfo.DeviceId);
                    }
                    result.Add(usbDeviceInfo);
                }
                catch (System.Exception ex)
                {
                    LogHelper.Error(ex);
                }
            }
            return result;
        }

        public List<UsbDevicePropertiesInfo> GetUsbDeviceProperties(string deviceId)
        {
            try
            {
                // Doubles backslashes and escapes single quotes so the id fits inside the quoted
                // key of the object path, e.g. USB\VID_1 becomes USB\\VID_1; a null id leaves an
                // empty key.
                string escapedDeviceId = deviceId?.Replace("\\", "\\\\").Replace("'", "\\'");
                ManagementObject usbDevice = new ManagementObject("root\\CIMV2", "Win32_PnPEntity.DeviceID='" + escapedDeviceId + "'", null);
                ManagementBaseObject parameters = usbDevice.GetMethodParameters("GetDeviceProperties");
                ManagementBaseObject results = usbDevice.InvokeMethod("GetDeviceProperties", parameters, null);
                // Only the first output property is read, and it is expected to hold an array of
                // property objects; any other value becomes null, and the null array then throws
                // in ProcessParameters, where the catch below handles it.
                PropertyDataCollection.PropertyDataEnumerator enumerator = results.Properties.GetEnumerator();
                enumerator.MoveNext();
                return ProcessParameters(enumerator.Current.Value as ManagementBaseObject[]);
            }
            catch
            {
                // Any failure, including an unknown id, gives an empty list instead of an
                // exception, so callers cannot tell it from a device that has no properties.
                return new List<UsbDevicePropertiesInfo>();
            }
        }

        /// <summary>
        /// Each object becomes one pair built from its KeyName and Data properties, and a missing
        /// one stays an empty string; a string array is joined with newlines, so {"a","b"} becomes
        /// "a" and "b" on two lines.
        /// </summary>
        private List<UsbDevicePropertiesInfo> ProcessParameters(ManagementBaseObject[] managementBaseObjects)
        {
            var result = new List<UsbDevicePropertiesInfo>();
            foreach (ManagementBaseObject @base in managementBaseObjects)
            {
                string currentKeyValue = string.Empty;
                string currentDataValue = string.Empty;
                foreach (PropertyData property in @base.Properties)
                {
                    if (property.Name == "KeyName")
                    {
                        currentKeyValue = property.Value.ToString();
                    }
                    if (property.Name == "Data")
                    {
                        var stringArray = property.Value as string[];
                        currentDataValue = stringArray is not null ? string.Join(System.Environment.NewLine, stringArray) : property.Value.ToString();
                    }
                }
                result.Add(new UsbDevicePropertiesInfo { Key = currentKeyValue, Value = currentDataValue });
            }
            return result;
        }

    }
}
