/*
 * Provider for simple signatures; CaptureSign always returns null instead of a signature.
 */
namespace rallaLin.Core.TabletProviders.SimpleSignature {
    public class SimpleSignatureTabletProvider : TabletProvider {

        public override Signature CaptureSign(SignInfo signInfo) {
            return null;
        }

    }

}
