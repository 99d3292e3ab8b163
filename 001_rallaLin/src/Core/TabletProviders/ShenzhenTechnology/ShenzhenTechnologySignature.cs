/*
 * Pen-data signature for the ShenzhenTechnology provider. It overrides only the UI scaling, and
 * the constructor's RenderImage call already uses that scaling to size the pre-rendered bitmap.
 */
using System.Drawing;
using System.Collections.Generic;

namespace rallaLin.Core.TabletProviders.ShenzhenTechnology {
    public class ShenzhenTechnologySignature : SignatureWithPenData {
        public ShenzhenTechnologySignature(List<SignPenData> penData) {
            // PenData must be set before RenderImage, because RenderImage reads it through the
            // bounds methods.
            this.PenData = penData;
            this.RenderImage();
        }
        public override Rectangle GetSignatureBoundsUI(double zoom) {
            if (PenData == null) {
                return Rectangle.Empty;
            }
            var bounds = GetSignatureBounds();
            // Uses 800/2250 instead of the base class's 800/32400, so at zoom 1 a signature 4500
            // device units wide becomes 1600 pixels.
            var factor = zoom * 800 / 2250;
            return new Rectangle {
                X = (int) (bounds.X * factor),
                Y = (int) (bounds.Y * factor),
                Width = (int) (bounds.Width * factor),
                Height = (int) (bounds.Height * factor)
            };
        }
    }
}
