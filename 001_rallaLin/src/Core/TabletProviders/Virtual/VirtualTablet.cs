/*
 * Tablet subtype for the virtual provider; it only forwards the device id.
 */
namespace rallaLin.Core.TabletProviders.Virtual {
    public class VirtualTablet : Tablet {
        public VirtualTablet(string deviceId)
            : base(deviceId) {
        }
    }
}
