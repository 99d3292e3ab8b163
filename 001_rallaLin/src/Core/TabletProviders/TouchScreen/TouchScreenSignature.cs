/*
 * Wraps a bitmap drawn on the touch screen as a Signature. RenderSignature stretches the bitmap to
 * the target size times scale. The bounds methods give its pixel size, or an empty rectangle
 * without an image, and GetSignatureBoundsUI divides that size by seven per unit of zoom.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace rallaLin.Core.TabletProviders.TouchScreen {
    public class TouchScreenSignature : Signature {
        public TouchScreenSignature(Image image) {
            Image = image;
        }

        public override void RenderSignature(Graphics gfx, Size uiSize, Font font, float scale = 1) {
            // Truncating the scaled size means scale 1.5 with a 101-pixel width gives a 151-pixel
            // rectangle.
            var signSize = new Size((int)(scale * uiSize.Width), (int)(scale * uiSize.Height));
            var b = new Rectangle(0, 0, signSize.Width, signSize.Height);

            gfx.CompositingMode = CompositingMode.SourceOver;
            gfx.CompositingQuality = CompositingQuality.HighQuality;
            gfx.InterpolationMode = InterpolationMode.Bicubic;
            gfx.PixelOffsetMode = PixelOffsetMode.HighQuality;
            gfx.SmoothingMode = SmoothingMode.HighQuality;

            // The picture is drawn at the origin and fills the whole rectangle, whatever its
            // aspect ratio.
            if (Image != null) {
                gfx.DrawImage(Image, b);
            }
        }

        public override Rectangle GetSignatureBoundsUI(double zoom) {
            var bounds = GetSignatureBounds();
            // At zoom 1, a 700×350 bitmap becomes 100×50, and at zoom 2 it becomes 200×100.
            var factor = zoom/7;

            return new Rectangle {
                X = (int)(bounds.X * factor),
                Y = (int)(bounds.Y * factor),
                Width = (int)(bounds.Width * factor),
                Height = (int)(bounds.Height * factor)
            };
        }

        public override RectangleF GetSignatureBounds() {
            if (Image != null) {
                return new RectangleF {
                    X = 0f,
                    Y = 0f,
                    Width = Image.Width,
                    Height = Image.Height
                };
            }

            return RectangleF.Empty;
        }
    }
}
