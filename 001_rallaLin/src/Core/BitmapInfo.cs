using System;
using System.Drawing;

namespace rallaLin.Core
{
    /// <summary>
    /// Used as result bitmap for signature rendering interface.
    /// Useful if renderer wants to pass additional information about rendered image.
    /// Add needed parameters in this class.
    /// </summary>
    public class BitmapInfo
    {
        /// <summary>
        /// Constructor for the class
        /// </summary>
        /// <param name="bitmap">The image to be rendered on the PDF</param>
        /// <param name="fullNameTextHeight">How high is the client information in the image</param>
        public BitmapInfo(Bitmap bitmap, float fullNameTextHeight)
        {
            // A null bitmap is rejected here, so every BitmapInfo always carries an image for the
            // renderer.
            Bitmap = bitmap ?? throw new ArgumentNullException(nameof(bitmap));
            // Zero means no client text sits in the image and the whole bitmap is signature.
            FullNameTextHeight = fullNameTextHeight;
        }

        /// <summary>
        /// The image to be rendered on the PDF
        /// </summary>
        public Bitmap Bitmap { get; }

        /// <summary>
        /// How high is the client information in the image, used for render to be able to find the signature image bounds on the PDF
        /// </summary>
        public float FullNameTextHeight { get; }
    }
}
