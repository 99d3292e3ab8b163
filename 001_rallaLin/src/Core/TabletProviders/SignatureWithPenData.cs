/*
 * Base class for signatures built from tablet pen samples. GetSignatureBounds takes the box around
 * the pen-down samples, and GetSignatureBoundsUI scales that box into pixels. RenderSignature
 * draws each stroke as joined line segments, mapped into the target size by tabletToClient.
 * Subclasses set PenData and then call RenderImage, which sizes a bitmap from the virtual UI
 * bounds and renders into it, so a subclass that overrides the scale also changes the bitmap's
 * size.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Collections.Generic;
using System.Drawing.Drawing2D;

namespace rallaLin.Core.TabletProviders {
    public abstract class SignatureWithPenData : Signature {
        public Tablet OriginalTablet { get; set; }
        /// <summary>
        /// Samples in capture order. Samples with sw != 0 are pen-down, and any sample with sw == 0
        /// ends the current stroke.
        /// </summary>
        public List<SignPenData> PenData { get; set; }

        /// <summary>
        /// Pre-renders Image at the signature's natural UI size. A zero width or height, such as
        /// a single point, makes the Bitmap constructor throw.
        /// </summary>
        protected void RenderImage() {
            // GetSignatureBoundsUI is virtual, so the subclass's factor sets the bitmap size here.
            var size = GetSignatureBoundsUI(1).Size;
            this.Image = new Bitmap(size.Width, size.Height);
            // The using disposes only the Graphics; the bitmap stays in Image.
            using (var gfx = Graphics.FromImage(this.Image)) {
                this.RenderSignature(gfx, size, AppSettings.Instance.TabletFont, 1);
            }
        }

        public override void RenderSignature(Graphics gfx, Size uiSize, Font font, float scale = 1) {
            var b = GetSignatureBounds();

            // The pen width is 0.7 × scale. Round caps and joins keep short segments from showing
            // gaps at their corners.
            using var pen = new Pen(Color.DarkBlue, scale * 0.7f) {
                StartCap = LineCap.Round,
                EndCap = LineCap.Round,
                LineJoin = LineJoin.Round
            };

            gfx.CompositingMode = CompositingMode.SourceOver;
            gfx.CompositingQuality = CompositingQuality.HighQuality;
            gfx.InterpolationMode = InterpolationMode.Bicubic;
            gfx.PixelOffsetMode = PixelOffsetMode.HighQuality;
            gfx.SmoothingMode = SmoothingMode.HighQuality;

            // The quality settings are applied to gfx even when there is nothing to draw.
            if (PenData == null || PenData.Count == 0) {
                return;
            }
            // firstPoint is true while inside a stroke and holds that stroke's previous mapped
            // point. A stroke with a single pen-down sample therefore draws nothing.
            var firstPoint = false;
            PointF lastPoint = new PointF();
            foreach (var pd in PenData) {
                if (pd.sw != 0) {
                    if (!firstPoint) {
                        firstPoint = true;
                        lastPoint = tabletToClient(gfx, pd, uiSize, b, scale);
                        continue;
                    }
                    var currPoint = tabletToClient(gfx, pd, uiSize, b, scale);
                    gfx.DrawLine(pen, lastPoint, currPoint);
                    lastPoint = currPoint;
                    continue;
                }

                if (firstPoint) {
                    firstPoint = false;
                }
            }
        }

        /// <summary>
        /// At zoom 1, 32400 device units map to 800 pixels, so bounds 5000×500 give 123×12 after
        /// truncation.
        /// </summary>
        public override Rectangle GetSignatureBoundsUI(double zoom) {
            if (PenData == null) {
                return Rectangle.Empty;
            }
            var bounds = GetSignatureBounds();
            var factor = zoom * 800 / 32400;
            return new Rectangle {
                X = (int) (bounds.X * factor),
                Y = (int) (bounds.Y * factor),
                Width = (int) (bounds.Width * factor),
                Height = (int) (bounds.Height * factor)
            };
        }

        public override RectangleF GetSignatureBounds() {
            // Empty also when there is no pen-down sample to take the bounds of.
            if (PenData == null || !PenData.Any(rpd => rpd.sw != 0)) {
                return RectangleF.Empty;
            }
            // The query is deferred and is enumerated once for each of the four Min and Max calls.
            var points = PenData.Where(rpd => rpd.sw != 0);

            var minX = points.Min(pd => pd.x);
            var maxX = points.Max(pd => pd.x);
            var minY = points.Min(pd => pd.y);
            var maxY = points.Max(pd => pd.y);

            return new RectangleF {
                X = minX,
                Y = minY,
                Width = maxX - minX,
                Height = maxY - minY
            };
        }

        /// <summary>
        /// Uses one factor for both axes, the smaller of the two ratios, so the aspect ratio is
        /// kept and the bounds origin maps to (0,0). For example, a 200×100 target and 4000×1000
        /// bounds give min(0.05, 0.1) = 0.05, so x = X + 2000 maps to 100. A zero bounds width
        /// gives an infinite ratio, so the height ratio is chosen.
        /// </summary>
        private PointF tabletToClient(Graphics gfx, SignPenData penData, Size uiSize, RectangleF cuttedBounds, float scale) {
            var signSize = new Size((int)(scale * uiSize.Width), (int)(scale * uiSize.Height));
            var factor = Math.Min(signSize.Width / cuttedBounds.Width, signSize.Height / cuttedBounds.Height);
            return new PointF(factor * (penData.x - cuttedBounds.X), factor * (penData.y - cuttedBounds.Y));
        }
    }
}
