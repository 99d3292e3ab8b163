/*
 * Tablet subtype for touch-screen capture; it only forwards the device id.
 */
namespace rallaLin.Core.TabletProviders.TouchScreen {
    public class TouchScreenTablet : Tablet {
        public TouchScreenTablet(string deviceId)
            : base(deviceId) {
        }
    }
}
