/*
 * Simple-signature tablet that only passes its device id on to Tablet.
 */
namespace rallaLin.Core.TabletProviders.SimpleSignature {

    public class SimpleSignatureTablet : Tablet {

        public SimpleSignatureTablet(string deviceId) : base(deviceId) {
        }

    }

}
