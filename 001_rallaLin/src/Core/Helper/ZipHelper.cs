/*
 * CreateZip returns the contents of a fresh memory stream, so an empty array for any input, and
 * ExtractZip returns a new empty dictionary without reading the data.
 */
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using static System.Net.Mime.MediaTypeNames;

namespace rallaLin.Core.Helper
{
    public class ZipHelper
    {
        public static byte[] CreateZip(IDictionary<string, byte[]> data)
        {
            using (var memStream = new MemoryStream())
            {
                return memStream.ToArray();
            }
        }

        public static IDictionary<string, byte[]> ExtractZip(byte[] data)
        {
            var result = new Dictionary<string, byte[]>();
            using (var memStream = new MemoryStream(data))
            {
            }
            return result;
        }
    }
}
