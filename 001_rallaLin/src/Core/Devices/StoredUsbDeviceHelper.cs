/*
 * Answers the device interface from a list given at construction instead of querying the system,
 * so callers can run against saved device data.
 */
using System.Collections.Generic;
using System.Linq;

namespace rallaLin.Core.Devices
{
    public class StoredUsbDeviceHelper : IUsbDeviceHelper
    {
        public StoredUsbDeviceHelper(List<UsbDeviceInfo> usbDevices)
        {
            this.usbDevices = usbDevices;
        }

        private readonly List<UsbDeviceInfo> usbDevices;

        public List<DeviceClassInfo> GetDeviceClassProperties(string deviceClassName, string deviceIdProperty, string deviceNameProperty, string deviceSerialNumberProperty = null, string whereClause = null)
        {
            // Returns an empty list whatever the arguments, because stored data holds no class
            // query results.
            var result = new List<DeviceClassInfo>();
            return result;
        }

        public List<UsbDevicePropertiesInfo> GetUsbDeviceProperties(string deviceId)
        {
            // Returns null rather than an empty list when no stored device has the id; with
            // duplicate ids the first match wins.
            return usbDevices.FirstOrDefault(x => x.DeviceId == deviceId)?.DeviceProperties;
        }

        public List<UsbDeviceInfo> GetUsbDevices(bool includeProperties = false)
        {
            if (!includeProperties)
            {
                // Only id and name are copied into new objects, so their DeviceProperties stay
                // null; with properties requested, the stored list itself is returned and caller
                // changes reach this helper.
                return usbDevices.Select(x => new UsbDeviceInfo { DeviceId = x.DeviceId, Name = x.Name }).ToList();
            }
            return usbDevices;
        }
    }
}
