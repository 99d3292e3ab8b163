/*
 * Converts objects to and from XML with XmlSerializer, and loads raw bytes into an XmlDocument.
 * Serializing writes into a MemoryStream whose bytes are returned as they are, or decoded as UTF-8
 * for the string form. Deserializing reads from a file, a byte array or a string, then casts the
 * result to T.
 */
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace rallaLin.Core.Helpers
{
    /// <summary>
    /// Class extensions helper to XML files to Bytes in order to used in sending services
    /// </summary>
    public static class XmlHelper
    {
        /// <summary>
        /// The serializer is built for typeof(T), the static type, so a derived object passed as
        /// its base type must have its type made known to the serializer.
        /// </summary>
        public static byte[] ToXmlBytes<T>(this T obj)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                new XmlSerializer(typeof(T)).Serialize(ms, obj);

                return ms.ToArray();
            }
        }

        public static string ToXmlString<T>(this T obj)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                new XmlSerializer(typeof(T)).Serialize(ms, obj);

                // The serializer writes UTF-8.
                return Encoding.UTF8.GetString(ms.ToArray());
            }
        }

        public static T FromXml<T>(string filePath)
        {
            using (var stream = new FileStream(filePath, FileMode.Open))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
            }
        }
        public static T FromXml<T>(byte[] bytes)
        {
            using (MemoryStream ms = new MemoryStream(bytes))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(ms);
            }
        }

        public static T FromXmlString<T>(string xml)
        {
            using (TextReader tr = new StringReader(xml))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(tr);
            }
        }

        public static string GetRootTagName(byte[] bytes)
        {
            XmlDocument xmlDocumentFromArray = XmlDocumentFromArray(bytes);

            // Yields null when the document has no root element; malformed XML makes Load throw,
            // and that exception is not caught here.
            return xmlDocumentFromArray?.DocumentElement?.Name;
        }

        public static XmlDocument XmlDocumentFromArray(byte[] bytes)
        {
            // A null XmlResolver keeps Load from fetching external DTDs or entities named in the
            // input.
            XmlDocument xmlDocument = new XmlDocument { XmlResolver = null };
            using (MemoryStream ms = new MemoryStream(bytes))
            {
                xmlDocument.Load(ms);
            }

            return xmlDocument;
        }

        public static byte[] ToArray(this XmlDocument doc)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                doc.Save(ms);

                return ms.ToArray();
            }
        }
    }
}
