/*
 * Finds the folder of the executing assembly and the "<assembly>.config" file beside it. An empty
 * string is returned when that config file does not exist.
 */
using System.IO;
using System.Reflection;

namespace rallaLin.Core.Helper {

    public static class DirectoryHelper {

        public static string GetCurrentExecutableAssemblyDirectory() {
            return Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
        }
        public static string GetCurrentExecutableAssemblyConfig() {
            var path = System.Reflection.Assembly.GetExecutingAssembly().Location+ @".config";
            if (File.Exists(path)) {
                return path;
            }
            return string.Empty;
        }

    }

}
