/*
 * Runs the Wacom Signature SDK's capture dialog through COM interop and turns a successful capture
 * into a WacomSignature holding a PNG rendered by the SDK. A cancel returns null, like the other
 * providers, while every other non-OK result is turned into an exception with a matching message.
 */
using System;
using System.Drawing;
using System.IO;
using Florentis;

namespace rallaLin.Core.TabletProviders.Wacom {
    public class WacomSignatureTabletProvider : TabletProvider {
        public override Signature CaptureSign(SignInfo signInfo) {
            // The control is licensed through ISigCtl3 and then used through ISigCtl2, which is
            // the type the capture call takes.
            var sigCtl1 = new SigCtlClass();
            ((ISigCtl3)sigCtl1).Licence = "WACOM_SIGNATURE_SDK_LICENCE_PLACEHOLDER";
            var sigCtl = (ISigCtl2)sigCtl1;
            var dynamicCapture = new DynamicCaptureClass();
            // Type.Missing leaves the two optional COM arguments at their defaults.
            var captureResult = dynamicCapture.Capture(sigCtl, "Захват подписи", "Захват подписи", Type.Missing, Type.Missing);

            switch (captureResult) {
                case DynamicCaptureResult.DynCaptCancel:
                    return null;
                case DynamicCaptureResult.DynCaptAbort:
                    throw new Exception("Wacom Signature SDK: signature aborted");
                case DynamicCaptureResult.DynCaptError:
                    throw new Exception("Wacom Signature SDK: no capture service available");
                case DynamicCaptureResult.DynCaptPadError: 
                    throw new Exception("Wacom Signature SDK: signing device error");
                case DynamicCaptureResult.DynCaptNotLicensed:
                    throw new Exception("Wacom Signature SDK: licence key not exist or expired");
                case DynamicCaptureResult.DynCaptIntegrityKeyInvalid:
                    throw new Exception("Wacom Signature SDK: integrity key invalid");
                case DynamicCaptureResult.DynCaptOK:
                    // After an OK capture, the signature is read from the control that was passed
                    // to Capture.
                    var signature = (SigObj)sigCtl.Signature;
                    // The flags request the output as a base64 string in 32-bit colour with a
                    // transparent background, sized to the signature's own Width and Height.
                    string base64Image = (string)((ISigObj4)signature).RenderBitmap(null, 
                                                                                    ((ISigObj4)signature).Width,
                                                                                    ((ISigObj4)signature).Height,
                                                                                    "image/png",
                                                                                    0.5f,
                                                                                    0xFF0000,
                                                                                    0xFFFFFF,
                                                                                    10.0f,
                                                                                    10.0f, RBFlags.RenderOutputBase64 | RBFlags.RenderColor32BPP | RBFlags.RenderBackgroundTransparent);
                    // Convert.FromBase64String throws FormatException if the returned string is
                    // not valid base64.
                    var img = System.Convert.FromBase64String(base64Image);
                    // The stream is left open: GDI+ needs it for as long as the Image lives.
                    var ms = new MemoryStream(img);
                    return new WacomSignature(Image.FromStream(ms));
                // Any result not listed above, including future SDK codes, throws.
                default:
                    throw new Exception("Unexpected error code ");
            }
        }
    }
}
