// Stand-in for the signing names of the PDFsharp build rallaLin's PdfHelper was written for,
// which no registry serves. It hands the work on to PDFsharp 6.2.4 (DigitalSignatureHandler).
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.CompilerServices;
using System.Security.Cryptography.X509Certificates;
using PdfSharp.Drawing;
using PdfSharp.Pdf.Annotations;

namespace PdfSharp.Pdf.Signatures
{
    /// <summary>
    /// Draws a signature's visible appearance into its rectangle.
    /// </summary>
    public interface ISignatureAppearanceHandler : IAnnotationAppearanceHandler
    {
    }

    public class PdfSignatureOptions
    {
        /// <summary>
        /// PDFsharp 6.2.4 names the signature field itself, so fieldName is not handed on.
        /// </summary>
        public PdfSignatureOptions(string fieldName, int pageNum)
        {
            PageNum = pageNum;
        }

        /// <summary>
        /// Zero-based page index.
        /// </summary>
        public int PageNum { get; }

        /// <summary>
        /// In PDF user space: X and Y are the bottom-left corner.
        /// </summary>
        public XRect Rectangle { get; set; }

        public ISignatureAppearanceHandler AppearanceHandler { get; set; }
    }

    /// <summary>
    /// Signs with the certificate's private key and SHA-256.
    /// </summary>
    public class DefaultSigner
    {
        public DefaultSigner(X509Certificate2 certificate)
        {
            Certificate = certificate;
        }

        public X509Certificate2 Certificate { get; }
    }

    public class PdfSignatureHandler
    {
        /// <summary>
        /// Documents that already carry this save's digital signature.
        /// </summary>
        private static readonly ConditionalWeakTable<PdfDocument, PdfSignatureHandler> SignedDocuments = new ConditionalWeakTable<PdfDocument, PdfSignatureHandler>();

        private readonly DefaultSigner _signer;
        private readonly Uri _timestampAuthority;
        private readonly PdfSignatureOptions _options;

        public PdfSignatureHandler(DefaultSigner signer, Uri timestampAuthority, PdfSignatureOptions options)
        {
            _signer = signer;
            _timestampAuthority = timestampAuthority;
            _options = options;
        }

        /// <summary>
        /// PDFsharp 6.2.4 takes one digital signature per save: the first signature attached to a
        /// document becomes the signed field with its appearance; each later one is drawn onto
        /// its page at its rectangle, under that digital signature.
        /// </summary>
        public void AttachToDocument(PdfDocument document)
        {
            if (!SignedDocuments.TryGetValue(document, out _))
            {
                SignedDocuments.Add(document, this);
                DigitalSignatureHandler.ForDocument(
                    document,
                    new PdfSharpDefaultSigner(_signer.Certificate, PdfMessageDigestType.SHA256, _timestampAuthority),
                    new DigitalSignatureOptions
                    {
                        Rectangle = _options.Rectangle,
                        PageIndex = _options.PageNum,
                        AppearanceHandler = _options.AppearanceHandler
                    });
                return;
            }

            var page = document.Pages[_options.PageNum];
            var rect = _options.Rectangle;
            using (var gfx = XGraphics.FromPdfPage(page))
            {
                gfx.TranslateTransform(rect.X, page.Height.Point - rect.Y - rect.Height);
                _options.AppearanceHandler?.DrawAppearance(gfx, rect);
            }
        }
    }

    public static class XImageExtensions
    {
        extension(XImage)
        {
            /// <summary>
            /// The image handed to PDFsharp as PNG, which keeps its transparency.
            /// </summary>
            public static XImage FromGdiPlusImage(Image image)
            {
                var stream = new MemoryStream();
                image.Save(stream, ImageFormat.Png);
                stream.Position = 0;
                return XImage.FromStream(stream);
            }
        }
    }
}
