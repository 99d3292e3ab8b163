/*
 * Asks the user to pick an image file and wraps it in a FileSystemSignature, or returns null when
 * the dialog is not confirmed with OK.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Linq;

namespace rallaLin.Core.TabletProviders.FileSystem {
    public class FileSystemTabletProvider : TabletProvider {
        public override Signature CaptureSign(SignInfo signInfo) {
            // Builds one filter per installed GDI+ encoder. Substring(8) drops the codec name's
            // first eight characters and Trim removes the leftover space, so a codec named
            // "Built-in PNG Codec" with "*.PNG" yields "PNG Files (*.PNG)|*.PNG".
            var filters = ImageCodecInfo.GetImageEncoders()
                                        .Select(c => c.CodecName.Substring(8).Replace("Codec", "Files").Trim() + " (" + c.FilenameExtension + ")|" + c.FilenameExtension)
                                        .ToList();
            filters.Add("All Files (*.*)|*.*");

            var ofd = new OpenFileDialog {
                Filter = string.Join("|", filters)
            };

            if (ofd.ShowDialog() == DialogResult.OK) {
                // Image.FromFile throws for a file it cannot decode, and it keeps the file open
                // for as long as the image lives.
                return new FileSystemSignature(Image.FromFile(ofd.FileName));
            }

            return null;
        }
    }
}
