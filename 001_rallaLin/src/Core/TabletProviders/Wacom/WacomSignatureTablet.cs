namespace rallaLin.Core.TabletProviders.Wacom {
    public class WacomSignatureTablet : Tablet {
        public WacomSignatureTablet(string deviceId)
            : base(deviceId) {
        }
    }
}
