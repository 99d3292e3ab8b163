/*
 * Wraps the bitmap rendered by the Wacom SDK as a Signature. RenderSignature stretches it to the
 * target size times scale. Its bounds are the bitmap's pixel size, or empty without an image, and
 * GetSignatureBoundsUI scales them by 800/32400 per unit of zoom.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace rallaLin.Core.TabletProviders.Wacom {
    public class WacomSignature : Signature {
        public WacomSignature(Image image) {
            Image = image;
        }

        public override void RenderSignature(Graphics gfx, Size uiSize, Font font, float scale = 1) {
            // Both dimensions are scaled by the same factor and truncated to whole pixels.
            var signSize = new Size((int)(scale * uiSize.Width), (int)(scale * uiSize.Height));
            var b = new Rectangle(0, 0, signSize.Width, signSize.Height);

            gfx.CompositingMode = CompositingMode.SourceOver;
            gfx.CompositingQuality = CompositingQuality.HighQuality;
            gfx.InterpolationMode = InterpolationMode.Bicubic;
            gfx.PixelOffsetMode = PixelOffsetMode.HighQuality;
            gfx.SmoothingMode = SmoothingMode.HighQuality;

            // With no image, the quality settings are still applied but nothing is drawn.
            if (Image != null) {
                gfx.DrawImage(Image, b);
            }
        }

        public override Rectangle GetSignatureBoundsUI(double zoom) {
            var bounds = GetSignatureBounds();
            // The factor applies to pixel sizes, so a 1620-pixel-wide bitmap at zoom 1 becomes 40
            // pixels.
            var factor = zoom * 800 / 32400;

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
