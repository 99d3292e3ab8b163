// Stand-in for the Wacom signature SDK (namespace Florentis), a device's SDK that cannot be had
// here: the members WacomSignatureTabletProvider calls. No valid SDK licence exists, so Capture
// answers DynCaptNotLicensed, as the SDK does for the provider's placeholder licence.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace Florentis
{
    public interface ISigCtl2
    {
        object Signature { get; }
    }

    public interface ISigCtl3 : ISigCtl2
    {
        string Licence { get; set; }
    }

    public class SigCtlClass : ISigCtl3
    {
        public string Licence { get; set; }

        /// <summary>
        /// The control's signature: empty, as no pad has captured strokes.
        /// </summary>
        public object Signature { get; } = new SigObj();
    }

    public enum DynamicCaptureResult
    {
        DynCaptOK,
        DynCaptCancel,
        DynCaptPadError,
        DynCaptError,
        DynCaptIntegrityKeyInvalid,
        DynCaptNotLicensed,
        DynCaptAbort
    }

    public class DynamicCaptureClass
    {
        public DynamicCaptureResult Capture(ISigCtl2 sigCtl, string who, string why, object extraData, object keyData)
        {
            return DynamicCaptureResult.DynCaptNotLicensed;
        }
    }

    [Flags]
    public enum RBFlags
    {
        RenderOutputBase64 = 0x1,
        RenderColor32BPP = 0x2,
        RenderBackgroundTransparent = 0x4
    }

    public interface ISigObj4
    {
        int Width { get; }

        int Height { get; }

        object RenderBitmap(object outputFilename, int width, int height, string mimeType, float inkWidth, int inkColor, int backgroundColor, float paddingX, float paddingY, RBFlags flags);
    }

    public class SigObj : ISigObj4
    {
        public int Width { get; }

        public int Height { get; }

        /// <summary>
        /// An image of the given size on the background colour (0xRRGGBB) or transparent, in the
        /// given format; Base64 text when RenderOutputBase64 is set, else written to the file.
        /// There are no strokes to draw.
        /// </summary>
        public object RenderBitmap(object outputFilename, int width, int height, string mimeType, float inkWidth, int inkColor, int backgroundColor, float paddingX, float paddingY, RBFlags flags)
        {
            var pixelFormat = flags.HasFlag(RBFlags.RenderColor32BPP) ? PixelFormat.Format32bppArgb : PixelFormat.Format24bppRgb;
            using (var bitmap = new Bitmap(width, height, pixelFormat))
            using (var gfx = Graphics.FromImage(bitmap))
            using (var stream = new MemoryStream())
            {
                gfx.Clear(flags.HasFlag(RBFlags.RenderBackgroundTransparent) ? Color.Transparent : Color.FromArgb(255, Color.FromArgb(backgroundColor)));
                bitmap.Save(stream, mimeType == "image/png" ? ImageFormat.Png : ImageFormat.Bmp);
                if (flags.HasFlag(RBFlags.RenderOutputBase64))
                {
                    return Convert.ToBase64String(stream.ToArray());
                }
                File.WriteAllBytes((string)outputFilename, stream.ToArray());
                return null;
            }
        }
    }
}
