/*
 * Tablet subtype for the ShenzhenTechnology provider; it only forwards the device id.
 */
namespace rallaLin.Core.TabletProviders.ShenzhenTechnology {
    public class ShenzhenTechnologyTablet : Tablet {
        public ShenzhenTechnologyTablet(string deviceId)
            : base(deviceId) {
        }
    }
}
