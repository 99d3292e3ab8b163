using rallaLin.Core.Extensions;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Xml.Serialization;

namespace rallaLin.Core.TabletProviders
{
    /// <summary>
    /// Class representing a signature from a tablet
    /// </summary>
    [Serializable]
    public abstract class Signature
    {
        /// <summary>
        /// The signature image
        /// </summary>
        [XmlIgnore]
        protected Image Image { get; set; }

        /// <summary>
        /// Creates an image of the signature with the size, font and scale passed by parameter
        /// </summary>
        /// <param name="sizeF"></param>
        /// <param name="font"></param>
        /// <param name="scale"></param>
        /// <returns></returns>
        public BitmapInfo GetBitmap(SizeF sizeF, Font font, float scale)
        {
            // Pixel size is the logical size times scale, truncated; for example 200 by 80 at
            // scale 2.5 gives 500 by 200 pixels.
            var bmp = new Bitmap((int)(scale * sizeF.Width), (int)(scale * sizeF.Height), PixelFormat.Format32bppArgb);
            // DPI is raised by the same factor, so the bitmap keeps the same physical size when it
            // is placed at the logical size. A resolution of 0, which libgdiplus gives a new
            // bitmap, counts as the screen's 96 dpi.
            bmp.SetResolution((bmp.HorizontalResolution > 0 ? bmp.HorizontalResolution : 96) * scale, (bmp.VerticalResolution > 0 ? bmp.VerticalResolution : 96) * scale);
            using (var gfx = Graphics.FromImage(bmp))
            {
                // A transparent background keeps the PDF content visible around the strokes.
                gfx.Clear(Color.Transparent);
                // Renderers get the unscaled size and the scale separately and must apply the
                // scale themselves.
                RenderSignature(gfx, sizeF.ToSize(), font, scale);
            }

            // No name text is drawn here, so the text height is zero.
            return new BitmapInfo(bmp, 0.0f);
        }

        /// <summary>
        /// Renders the signature on the given graphics. The image will be of the given size.
        /// A scale factor can also be specified
        /// </summary>
        /// <param name="gfx">Graphics object to draw on</param>
        /// <param name="uiSize">Signature size to set</param>
        /// <param name="font">Font to use</param>
        /// <param name="scale">Scale to use</param>
        public abstract void RenderSignature(Graphics gfx, Size uiSize, Font font, float scale = 1.0f);

        /// <summary>
        /// Returns the signature's ui integer bounds calculated by using the specified zoom factor
        /// </summary>
        /// <param name="zoom">Zoom factor to use</param>
        public abstract Rectangle GetSignatureBoundsUI(double zoom);

        /// <summary>
        /// Returns the signature's floating point bounds
        /// </summary>
        public abstract RectangleF GetSignatureBounds();

        /// <summary>
        /// Returns the image of the signature in bytes
        /// </summary>
        public byte[] GetBytes()
        {
            // Image is protected and set only by subclasses; it must be set before this call.
            return Image.GetBytes();
        }

        /// <summary>
        /// Returns the signature image in string format base64
        /// </summary>
        /// <returns></returns>
        public string GetBase64()
        {
            // PNG keeps transparency in the Base64 output, unlike the format-free overload used in
            // GetBytes.
            return Convert.ToBase64String(Image.GetBytes(ImageFormat.Png));
        }

    }
}
