/*
 * Contract for listing devices, either as raw class query results with id, name and serial or as
 * device entries that can carry per-device key/value property lists; it is implemented both from
 * live queries and from stored data.
 */
using System.Collections.Generic;

namespace rallaLin.Core.Devices
{
    public interface IUsbDeviceHelper
    {
        List<DeviceClassInfo> GetDeviceClassProperties(
            string deviceClassName,
            string deviceIdProperty,
            string deviceNameProperty,
            string deviceSerialNumberProperty = null,
            string whereClause = null);

        List<UsbDevicePropertiesInfo> GetUsbDeviceProperties(string deviceId);

        List<UsbDeviceInfo> GetUsbDevices(bool includeProperties = false);

    }
}
