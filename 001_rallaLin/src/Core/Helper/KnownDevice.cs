/*
 * Name and serial number of a device, both set only once, in the constructor.
 */
namespace rallaLin.Core.Helper {

    public class KnownDevice {

        public string Name { get; }

        public string SerialNumber { get; }

        public KnownDevice(string name, string serialNumber) {
            this.Name = name;
            this.SerialNumber = serialNumber;
        }

    }

}
