/*
 * A signature backed by an image. Its bounds are the image size, and the UI bounds scale these by
 * zoom/7. RenderSignature first multiplies the target area by the incoming scale. It then fits the
 * image into that area without changing its aspect ratio, centring it on the spare axis, and the
 * fit scale replaces the incoming one. With no image, it centres the word Signature instead.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace rallaLin.Core.TabletProviders.SimpleSignature {

    [Serializable]
    public class SimpleSignatureSignature : Signature {

        public SimpleSignatureSignature(Image image) {
            this.Image = image;
        }

        public override RectangleF GetSignatureBounds() {
            if (this.Image != null) {
                return new RectangleF {
                    X = 0,
                    Y = 0,
                    Width = this.Image.Width,
                    Height = this.Image.Height
                };
            }
            // Without an image the bounds are empty, so GetSignatureBoundsUI returns an all-zero
            // rectangle.
            return RectangleF.Empty;
        }

        public override Rectangle GetSignatureBoundsUI(double zoom) {
            var rectangle = this.GetSignatureBounds();
            // For example, a 700×350 image at zoom 1 gives UI bounds of 100×50.
            var multiplier = zoom / 7.0;
            return new Rectangle {
                X = (int) (rectangle.X * multiplier),
                Y = (int) (rectangle.Y * multiplier),
                Width = (int) (rectangle.Width * multiplier),
                Height = (int) (rectangle.Height * multiplier)
            };
        }

        public override void RenderSignature(Graphics gfx, Size uiSize, Font font, float scale = 1.0f) {
            if (this.Image != null) {
                var x = 0f;
                var y = 0f;
                // container:
                var width = scale * uiSize.Width;
                // For example, scale 2 with uiSize 100×50 fits the image into a 200×100 container.
                var height = scale * uiSize.Height;
                // image:
                var imageWidth = (float) this.Image.Width;
                var imageHeight = (float) this.Image.Height;
                // fit "width" == 1, "height" per "width" == fit:
                var fit = width * imageHeight / (imageWidth * height);
                if (fit > 1) {
                    // left/right borders adjustment:
                    scale = height / imageHeight;
                    x = width - imageWidth * (height / imageHeight);
                    x /= 2;
                } else if (fit < 1) {
                    // top/bottom borders adjustment:
                    scale = width / imageWidth;
                    // For example, with a 100×200 container and a 100×100 image, fit = 0.5, scale
                    // = 1 and y = (200 − 100)/2 = 50.
                    y = height - imageHeight * (width / imageWidth);
                    y /= 2;
                } else {
                    // The aspect ratios are equal, so the image fills the container with no
                    // offset.
                    scale = width / imageWidth;
                }
                // Truncation to whole pixels can leave the drawn image up to a pixel short of the
                // container.
                var imageSize = new Size((int) (scale * this.Image.Width), (int) (scale * this.Image.Height));
                var destinationRectangle = new Rectangle(0, 0, imageSize.Width, imageSize.Height);
                gfx.CompositingMode = CompositingMode.SourceOver;
                gfx.CompositingQuality = CompositingQuality.HighQuality;
                gfx.InterpolationMode = InterpolationMode.Bicubic;
                gfx.PixelOffsetMode = PixelOffsetMode.HighQuality;
                gfx.SmoothingMode = SmoothingMode.HighQuality;
                // The offset is applied as a transform on gfx. Like the quality settings, it stays
                // on the Graphics after this call.
                gfx.TranslateTransform(x, y);
                gfx.DrawImage(this.Image, destinationRectangle);
            } else {
                // With no image, this word is centred in the scaled area, and MeasureString wraps
                // it at uiSize.Width.
                var token = "Signature";
                var size = gfx.MeasureString(token, font, uiSize.Width);
                gfx.DrawString(token, font, Brushes.DarkSlateBlue,
                    new RectangleF((scale * uiSize.Width - size.Width) / 2, (scale * uiSize.Height - size.Height) / 2,
                        size.Width, size.Height));
            }
        }

    }

}
