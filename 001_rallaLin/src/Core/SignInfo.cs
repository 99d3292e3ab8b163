using System;

namespace rallaLin.Core
{
    /// <summary>
    /// Basic information of a signatures performed by a person that can be recovered in a sending signed file
    /// </summary>
    [System.Serializable]
    public class SignInfo
    {
        /// <summary>
        /// Default constructor of the class
        /// </summary>
        public SignInfo()
        {
            // Each new SignInfo gets a fresh Guid, so two signatures never share a PDF field name.
            // The property has no setter, so XML deserialization keeps this new value rather than
            // a stored one.
            SignatureFieldName = Guid.NewGuid();
        }

        /// <summary>
        /// Name of the signature field for the PDF.
        /// </summary>
        public Guid SignatureFieldName { get; }

        /// <summary>
        /// Identifier of the document to be signed, this is an identifier within the application
        /// </summary>
        public string DocumentNumber { get; set; }

        /// <summary>
        /// Date and time the document was signed
        /// </summary>
        public DateTime DateTime { get; set; }

        /// <summary>
        /// Identifier of the client/user signing the document, can be a specific property of the client/user
        /// </summary>
        public string ClientId { get; set; }
    }
}
