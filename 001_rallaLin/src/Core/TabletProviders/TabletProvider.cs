/*
 * Contract for capture backends: CaptureSign turns a SignInfo request into a Signature.
 */
namespace rallaLin.Core.TabletProviders {
    public abstract class TabletProvider {
        public abstract Signature CaptureSign(SignInfo signInfo);
    }
}
