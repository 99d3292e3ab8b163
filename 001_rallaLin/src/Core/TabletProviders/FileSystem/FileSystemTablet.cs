/*
 * Tablet subtype for file-based capture; it only passes its device id on to Tablet.
 */
namespace rallaLin.Core.TabletProviders.FileSystem {
    public class FileSystemTablet : Tablet {
        public FileSystemTablet(string deviceId)
            : base(deviceId) {
        }
    }
}
