/*
 * Exposes constant USB-style identifiers and names for a virtual device. Each getter returns a
 * fixed literal and keeps no state.
 */
namespace rallaLin.Core.TabletProviders.Virtual {
    public class VirtualUsbDevice {
        public ushort idVendor {
            get { return 0x0001; }
        }

        public ushort idProduct {
            get { return 0x0002; }
        }

        public ushort bcdDevice {
            get { return 0x0003; }
        }

        public string fileName {
            get { return "VirtualUsbDevice"; }
        }

        public string bulkFileName {
            get { return "VirtualUsbDevice"; }
        }
    }
}
