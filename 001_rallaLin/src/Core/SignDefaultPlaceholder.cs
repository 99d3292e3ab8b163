using System.Drawing;

namespace rallaLin.Core
{
    /// <summary>
    /// The geographic area on the PDF for positioning the signature automatically
    /// </summary>
    public class SignDefaultPlaceholder
    {
        /// <summary>
        /// Coordinates are in PDF space, unlike the UI bounds kept on the signature container.
        /// </summary>
        public RectangleF PdfBounds { get; set; }

        public int Page { get; set; }
    }
}
