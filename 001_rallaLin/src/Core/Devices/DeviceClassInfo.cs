/*
 * Plain holder for one device's id, name and optional serial number.
 */
namespace rallaLin.Core.Devices
{

    public class DeviceClassInfo
    {
        public string DeviceId { get; set; }

        public string Name { get; set; }

        public string SerialNumber { get; set; }
    }
}
