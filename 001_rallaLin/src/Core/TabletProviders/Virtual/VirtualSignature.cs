using System.Collections.Generic;

namespace rallaLin.Core.TabletProviders.Virtual {
    /// <summary>
    /// Pen-data signature produced by VirtualTabletProvider. Like the Shenzhen signature, it
    /// pre-renders Image at its natural UI size, which the result's ImageBase64 carries.
    /// </summary>
    public class VirtualSignature : SignatureWithPenData {
        public VirtualSignature(List<SignPenData> penData) {
            this.PenData = penData;
            this.RenderImage();
        }
    }
}
