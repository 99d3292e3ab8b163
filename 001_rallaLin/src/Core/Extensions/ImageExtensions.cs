using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace rallaLin.Core.Extensions {
    public static class ImageExtensions {

        /// <summary>
        /// Null in gives null out; PNG is used when no format is given.
        /// </summary>
        public static byte[] GetBytes(this Image image, ImageFormat imageFormat = null) {
            if (image == null) {
                return null;
            }
            using (var ms = new MemoryStream()) { 
                image.Save(ms, imageFormat ?? ImageFormat.Png);
                return ms.ToArray();
            }
        }

        public static Image FromBytes(this byte[] bytes) {
            if (bytes == null) {
                return null;
            }
            // GDI+ images from a stream need that stream kept open, so it is left to the image.
            var ms = new MemoryStream(bytes);
            return Image.FromStream(ms);
        }

    }

}
