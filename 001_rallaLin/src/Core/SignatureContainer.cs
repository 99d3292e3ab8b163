using rallaLin.Core.TabletProviders;
using System.Drawing;
using System.Xml.Serialization;

namespace rallaLin.Core
{
    /// <summary>
    /// This is the container for a signature drawn by the user in the UI
    /// </summary>
    [System.Serializable]
    public class SignatureContainer
    {
        /// <summary>
        /// Basic information for the signatures
        /// </summary>
        public SignInfo SignInfo { get; set; }

        /// <summary>
        /// Signature object according to the way is coded the signature
        /// </summary>
        public Signature Signature { get; set; }

        /// <summary>
        /// Representation of the hardware of the tablet with which the signature was performed.
        /// This can be used for auditing
        /// </summary>
        public string TabletIdentificationData { get; set; }

        /// <summary>
        /// What is the area of the UI where the signature will be made
        /// </summary>
        public Rectangle Bounds { get; set; }

        /// <summary>
        /// Area of the PDF where the signature will be applied
        /// </summary>
        [XmlIgnore]
        public Rectangle PdfBounds { get; set; }

        /// <summary>
        /// Page of the PDF where the signature will be applied
        /// </summary>
        public int Page { get; set; }

        /// <summary>
        /// [Not serialized]. Represents the signature and is sent to the renderer
        /// </summary>
        [XmlIgnore]
        public BitmapInfo SignBitmap { get; set; }
    }
}
