/*
 * A signature backed by a captured image. Its bounds are the image size, and the UI bounds scale
 * these by zoom/7. RenderSignature scales the image to fit the target area without changing its
 * aspect ratio and centres it along the axis with spare room. With no image, it draws the word
 * Android centred instead.
 */
using System;
using System.Drawing;

namespace rallaLin.Core.TabletProviders.Android {

    [Serializable]
    public class AndroidSignature : Signature {

        public AndroidSignature(Image image) {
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

        /// <summary>
        /// When an image exists, the incoming scale is replaced by the fit scale. It only affects
        /// where the fallback text is placed.
        /// </summary>
        public override void RenderSignature(Graphics gfx, Size uiSize, Font font, float scale = 1.0f) {
            if (this.Image != null) {
                var x = 0f;
                var y = 0f;
                var width = (float) uiSize.Width;
                var height = (float) uiSize.Height;
                var imageWidth = (float) this.Image.Width;
                var imageHeight = (float) this.Image.Height;
                // fit compares aspect ratios. Above 1, the area is relatively wider than the image
                // and height limits the scale; below 1, width limits it. For example, area 200×100
                // and image 100×100 give fit = 2, scale = 1 and x = (200 − 100)/2 = 50.
                var fit = width * imageHeight / (imageWidth * height);
                if (fit > 1) {
                    scale = height / imageHeight;
                    x = width - imageWidth * (height / imageHeight);
                    x /= 2;
                } else if (fit < 1) {
                    scale = width / imageWidth;
                    y = height - imageHeight * (width / imageWidth);
                    y /= 2;
                } else {
                    scale = width / imageWidth;
                }
                // Truncation to whole pixels can leave the drawn image up to a pixel short of the
                // area.
                var imageSize = new Size((int) (scale * this.Image.Width), (int) (scale * this.Image.Height));
                var destinationRectangle = new Rectangle(0, 0, imageSize.Width, imageSize.Height);
                gfx.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceOver;
                gfx.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                gfx.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.Bicubic;
                gfx.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
                gfx.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                // The centring offset is applied as a transform on gfx. Like the quality settings
                // above, it stays on the Graphics after this call.
                gfx.TranslateTransform(x, y);
                gfx.DrawImage(this.Image, destinationRectangle);
            } else {
                var token = "Android";
                var size = gfx.MeasureString(token, font, uiSize.Width);
                // Centres the measured word within the area multiplied by scale. MeasureString
                // wraps it at uiSize.Width.
                gfx.DrawString(token, font, Brushes.DarkSlateBlue,
                    new RectangleF((scale * uiSize.Width - size.Width) / 2, (scale * uiSize.Height - size.Height) / 2,
                        size.Width, size.Height));
            }
        }

    }

}
