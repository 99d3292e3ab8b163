using System.Drawing;
using System.Xml.Serialization;

namespace rallaLin.Core
{
    /// <summary>
    /// Class to support signature-based message.
    /// If there is an error while performing the signature, use the Error property to save the error message
    /// </summary>
    public class SignResult
    {
        /// <summary>
        /// Tablet name
        /// </summary>
        public string TabletProviderName { get; set; }

        /// <summary>
        /// Location of the image in the PDF.
        /// If null, there was an error in the signature. Review the Error property message
        /// </summary>
        public RectangleF? PdfBounds { get; set; }

        /// <summary>
        /// Image bound.
        /// If null, there was an error in the signature. Review the Error property
        /// </summary>
        public RectangleF? PdfBoundsAdapt { get; set; }

        /// <summary>
        /// The captured signature image in Base64. If there is an error in the signature, the Error property must be filled
        /// </summary>
        public string ImageBase64 { get; set; }

        /// <summary>
        /// Page of the file where the signature was made
        /// </summary>
        [System.ComponentModel.DefaultValue(0)]
        public int Page { get; set; }

        /// <summary>
        /// Error message if the signature has errors. This can be the message from an exception or some business rule message
        /// </summary>
        [XmlElement(IsNullable = false)]
        public string Error { get; set; }
    }
}
