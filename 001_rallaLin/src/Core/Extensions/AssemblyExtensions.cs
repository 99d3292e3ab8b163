/*
 * Loads a resource embedded in an assembly by matching the end of its name, either copied into a
 * byte array or returned as an open stream that the caller must dispose.
 */
using System.IO;
using System.Linq;
using System.Reflection;

namespace rallaLin.Core.Extensions {

    public static class AssemblyExtensions {

        public static byte[] ReadResource(this Assembly assembly, string name) {
            // Takes the first resource name ending with the given text. If nothing matches,
            // resourceName is null and GetManifestResourceStream throws.
            var resourceName = assembly.GetManifestResourceNames().FirstOrDefault(str => str.EndsWith(name));
            using (var stream = assembly.GetManifestResourceStream(resourceName)) {
                using (var ms = new MemoryStream()) {
                    stream.CopyTo(ms);
                    return ms.ToArray();
                }
            }
        }

        public static Stream GetResourceStream(this Assembly assembly, string name) {
            var resourceName = assembly.GetManifestResourceNames().FirstOrDefault(str => str.EndsWith(name));
            return assembly.GetManifestResourceStream(resourceName);
        }

    }

}
