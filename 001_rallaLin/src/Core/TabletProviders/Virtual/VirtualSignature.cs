namespace rallaLin.Core.TabletProviders.Virtual {
    /// <summary>
    /// Pen-data signature produced by VirtualTabletProvider.
    /// </summary>
    public class VirtualSignature : SignatureWithPenData {
    }
}
