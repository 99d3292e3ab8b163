using System.Collections.Generic;
using System.Drawing;

namespace rallaLin.Core.TabletProviders.Virtual {
    /// <summary>
    /// Pen-data signature produced by VirtualTabletProvider. Like the Shenzhen signature, it
    /// pre-renders Image at its natural UI size, which the result's ImageBase64 carries.
    /// </summary>
    public class VirtualSignature : SignatureWithPenData {
        public VirtualSignature(List<SignPenData> penData) {
            this.PenData = penData;
            var size = GetSignatureBoundsUI(1).Size;
            this.Image = new Bitmap(size.Width, size.Height);
            using (var gfx = Graphics.FromImage(this.Image)) {
                this.RenderSignature(gfx, size, AppSettings.Instance.TabletFont, 1);
            }
        }
    }
}
