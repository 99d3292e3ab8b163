/*
 * Abstract base that holds a device id, set once in the constructor.
 */
namespace rallaLin.Core.TabletProviders {
    public abstract class Tablet {
        public string DeviceId { get; private set; }

        public Tablet(string deviceId) {
            DeviceId = deviceId;
        }
    }
}
