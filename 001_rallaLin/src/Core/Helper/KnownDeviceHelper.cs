/*
 * Lists the signature devices attached to the machine as name/serial pairs. All queries go through
 * an IUsbDeviceHelper, so another source can be passed to the constructor; Default uses
 * UsbDeviceHelper. Each vendor method builds its own list from class queries and USB device
 * properties. It keeps the part of each serial after the last backslash and skips an entry whose
 * name and serial are both already listed. GetConnectedDevices picks the methods by provider name,
 * and GetConnectedDeviceId takes a single serial from the default combined list.
 */
using rallaLin.Core.Devices;
using System;
using System.Collections.Generic;
using System.Linq;

namespace rallaLin.Core.Helper {

    public class KnownDeviceHelper {

        public static KnownDeviceHelper Default { get; } = new KnownDeviceHelper(new UsbDeviceHelper());

        public IUsbDeviceHelper usbDeviceHelper { get; }

        public KnownDeviceHelper(IUsbDeviceHelper usbDeviceHelper) {
            this.usbDeviceHelper = usbDeviceHelper;
        }

        public IEnumerable<KnownDevice> GetWacomDevices() {
            var knownDevices = new List<KnownDevice>();

            // Only USB-class PnP entities with a non-empty Name containing STU or DTU are looked
            // up further.
            var classDevices = this.usbDeviceHelper
                .GetDeviceClassProperties("Win32_PnPEntity", "DeviceID", "Caption", null, "PNPClass = 'USBDevice'")
                .Where(x => !String.IsNullOrEmpty(x.Name) && (x.Name.Contains("STU") || x.Name.Contains("DTU")));
            foreach (var classDevice in classDevices) {
                var usbDevicePropertiesList = this.usbDeviceHelper.GetUsbDeviceProperties(classDevice.DeviceId);

                var name = usbDevicePropertiesList
                    .FirstOrDefault(x => x.Key == "DEVPKEY_Device_FriendlyName")?.Value;
                var serialNumber = usbDevicePropertiesList
                    .FirstOrDefault(x => x.Key == "{83DA6326-97A6-4088-9453-A1923F573B29} 10")?.Value;
                // Keeps the text after the last backslash, so "X\Y\ABC1" becomes "ABC1". With no
                // backslash, last is -1 and the whole string is kept. A missing property leaves
                // serialNumber null, and LastIndexOf then throws.
                var last = serialNumber.LastIndexOf('\\');
                var next = serialNumber.Length - last - 1;
                serialNumber = serialNumber.Substring(last + 1, next);
                // The check needs both name and serial to match, so the same serial under a
                // different name is added again.
                if (!knownDevices.Any(x => x.Name == name && x.SerialNumber == serialNumber)) {
                    knownDevices.Add(new KnownDevice(name, serialNumber));
                }
            }

            // Second pass over plain USB devices whose name contains Wacom. Here the serial is cut
            // from DeviceId itself, and the same list is used for the duplicate check.
            var devices = this.usbDeviceHelper
                .GetUsbDevices()
                .Where(x => !String.IsNullOrEmpty(x.Name) && x.Name.Contains("Wacom"));
            foreach (var classDevice in devices) {
                var serialNumber = classDevice.DeviceId;
                var name = classDevice.Name;
                var last = serialNumber.LastIndexOf('\\');
                var next = serialNumber.Length - last - 1;
                serialNumber = serialNumber.Substring(last + 1, next);
                if (!knownDevices.Any(x => x.Name == name && x.SerialNumber == serialNumber)) {
                    knownDevices.Add(new KnownDevice(name, serialNumber));
                }
            }

            return knownDevices;
        }

        public IEnumerable<KnownDevice> GetShenzhenDevices() {
            var knownDevices = new List<KnownDevice>();

            // Matches devices by a fixed VID/PID substring of DeviceId. Every match gets the same
            // fixed name, and its serial is cut from the DEVPKEY_Device_ReportedDeviceIdsHash
            // property.
            var classDevices = this.usbDeviceHelper
                .GetUsbDevices()
                .Where(x => x.DeviceId.Contains(@"USB\VID_1234&PID_0393"));

            foreach (var classDevice in classDevices) {
                var usbDevicePropertiesList = this.usbDeviceHelper.GetUsbDeviceProperties(classDevice.DeviceId);

                var name = @"SZFP FP430S";
                var serialNumber = usbDevicePropertiesList
                    .FirstOrDefault(x => x.Key == "DEVPKEY_Device_ReportedDeviceIdsHash")?.Value;
                var last = serialNumber.LastIndexOf('\\');
                var count = serialNumber.Length - last - 1;
                serialNumber = serialNumber.Substring(last + 1, count);
                if (!knownDevices.Any(x => x.Name == name && x.SerialNumber == serialNumber)) {
                    knownDevices.Add(new KnownDevice(name, serialNumber));
                }
            }

            return knownDevices;
        }

        public IEnumerable<KnownDevice> GetTouchScreenDevices() {
            // Yields one COMPUTER entry per baseboard record, carrying that board's serial number.
            // The method is an iterator, so the query runs only when the result is enumerated.
            var deviceProperties = this.usbDeviceHelper
                .GetDeviceClassProperties("Win32_BaseBoard", "CreationClassName", "Caption", "SerialNumber");

            foreach (var properties in deviceProperties) {
                yield return new KnownDevice("COMPUTER", properties.SerialNumber);
            }
        }

        public IEnumerable<KnownDevice> GetConnectedDevices(string providerName = null) {
            var devices = new List<KnownDevice>();
            // A null or unknown providerName falls through to default. Default adds the
            // placeholder entry first and then every hardware lookup. TouchScreen and FileSystem
            // share the baseboard lookup.
            switch (providerName) {
                case "Android":
                    devices.Add(new KnownDevice("Android device", "EVALUATE2023"));
                    break;
                case "Shenzhen":
                    devices.AddRange(this.GetShenzhenDevices());
                    break;
                case "TouchScreen":
                case "FileSystem":
                    devices.AddRange(this.GetTouchScreenDevices());
                    break;
                case "Virtual":
                    devices.Add(new KnownDevice("Virtual device", "EVALUATE2023"));
                    break;
                case "Wacom":
                    devices.AddRange(this.GetWacomDevices());
                    break;
                case "SimpleSignature":
                    devices.Add(new KnownDevice("Simple signature device", "EVALUATE2023"));
                    break;
                default:
                    devices.Add(new KnownDevice("EVALUATE2023", "EVALUATE2023"));
                    devices.AddRange(this.GetWacomDevices());
                    devices.AddRange(this.GetShenzhenDevices());
                    devices.AddRange(this.GetTouchScreenDevices());
                    break;
            }
            return devices;
        }

        public string GetConnectedDeviceId() {
            // With no provider, the list always starts with the placeholder entry, so
            // FirstOrDefault never returns null. OrderBy is stable and sorts false first, so the
            // first COMPUTER entry wins; otherwise the placeholder is chosen.
            var connectedDevice = this.GetConnectedDevices().OrderBy(x => x.Name != "COMPUTER").FirstOrDefault();
            return connectedDevice.SerialNumber;
        }

    }

}
