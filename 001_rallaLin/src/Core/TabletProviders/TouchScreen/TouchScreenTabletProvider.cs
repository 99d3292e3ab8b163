/*
 * Shows the touch-screen signing dialog modally. Any result other than OK gives null; OK wraps the
 * image read from the dialog.
 */
using System.Windows.Forms;
using rallaLin.UserControls;

namespace rallaLin.Core.TabletProviders.TouchScreen {
    public class TouchScreenTabletProvider : TabletProvider {
        public override Signature CaptureSign(SignInfo signInfo) {
            // The dialog is disposed when CaptureSign returns, after its image has been read.
            using var tssa = new TouchScreenSignatureArea();

            if (tssa.ShowDialog() != DialogResult.OK) {
                return null;
            }

            return new TouchScreenSignature(tssa.GetImage());
        }
    }
}
