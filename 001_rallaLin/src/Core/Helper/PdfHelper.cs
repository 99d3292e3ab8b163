/*
 * Edits PDFs held as byte arrays with PDFsharp. Each byte-array method opens the document from
 * memory, changes it and returns the saved bytes. InsertSignaturesToPdf attaches one signature
 * field per container, signed with SecurityHelper's certificate and drawn from the container's
 * bitmap by SignAppearanceHandler. InsertStampToPdf centres an image near the bottom of the last
 * page through the document-level InsertImageToPdf. Apart from InsertStampToPdf, failures show a
 * message box and are rethrown.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using rallaLin.Core.Extensions;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using PdfSharp.Pdf.Signatures;

namespace rallaLin.Core.Helper
{
    public static class PdfHelper
    {
        public static byte[] InsertSignaturesToPdf(byte[] pdfFile, IEnumerable<SignatureContainer> sdrs)
        {
            try
            {
                using (var mem = new MemoryStream(pdfFile))
                using (var pdfDocument = PdfReader.Open(mem))
                {
                    foreach (var item in sdrs)
                    {
                        var fieldName = item.SignInfo.SignatureFieldName.ToString();
                        var rect = item.PdfBounds;
                            int pageNum = item.Page;
                            // Only a fifth of the name text height is added to the field height.
                            int divider = 5;
                            var bitmapInfo = item.SignBitmap;

                            // Width becomes its absolute value, while x stays rect.X in both
                            // cases.
                            var width = rect.Width >= 0 ? rect.Width : rect.Width * -1;
                            float height, y;
                            // With Height 100 and FullNameTextHeight 50, height is 110 and y is
                            // rect.Y; with Height -100, height is (-100 - 10) * -1 = 110 and y is
                            // rect.Y - 110, so the field still grows upward from its top.
                            if (rect.Height >= 0)
                            {
                                height = rect.Height + bitmapInfo.FullNameTextHeight / divider;
                                y = rect.Y;
                            }
                            else
                            {
                                height = (rect.Height - bitmapInfo.FullNameTextHeight / divider) * -1;
                                y = rect.Y - height;
                            }

                            PdfSignatureOptions options = new PdfSignatureOptions(fieldName, pageNum)
                            {
                                Rectangle = new XRect(rect.X, y, width, height),
                                AppearanceHandler = new SignAppearanceHandler(bitmapInfo.Bitmap),
                            };
                            // A new signer, handler and certificate load are created for every
                            // container, and each attaches its field to the open document before
                            // the single save below.
                            new PdfSignatureHandler(new DefaultSigner(SecurityHelper.GetCertificate()), null, options)
                                .AttachToDocument(pdfDocument);
                        
                    }
                    using (var result = new MemoryStream())
                    {
                        pdfDocument.Save(result);
                        return result.ToArray();
                    }
                }
            }
            catch (Exception)
            {
                // The message box appears on the calling thread, and the exception is still
                // rethrown, so callers must also handle it.
                MessageBox.Show("Ошибка. Операция не завершена");
                throw;
            }
        }

        public static byte[] InsertImageToPdf(byte[] pdfFile, byte[] imageBytes, int page, XPoint coords)
        {
            try
            {
                using (var mem = new MemoryStream(pdfFile))
                using (var pdfDocument = PdfReader.Open(mem))
                {
                    InsertImageToPdf(pdfDocument, imageBytes, page, coords);
                    using (var result = new MemoryStream())
                    {
                        pdfDocument.Save(result);
                        return result.ToArray();
                    }
                }
            }
            catch (Exception)
            {
                MessageBox.Show("Ошибка. Операция не завершена");
                throw;
            }
        }

        /// <summary>
        /// page is a zero-based index into Pages; because the graphics use the Downwards direction,
        /// coords are points measured from the top-left corner.
        /// </summary>
        public static void InsertImageToPdf(PdfDocument pdfDocument, byte[] imageBytes, int page, XPoint coords)
        {
            try
            {
                PdfPage pdfPage = pdfDocument.Pages[page];
                using (XGraphics graph = XGraphics.FromPdfPage(pdfPage, XPageDirection.Downwards))
                using (MemoryStream mss = new MemoryStream(imageBytes))
                {
                    XImage img = XImage.FromStream(mss);
                    // Drawn at 0.75 point per pixel (96 dpi), the size InsertStampToPdf places it
                    // by, whatever resolution the image file states or lacks.
                    graph.DrawImage(img, coords.X, coords.Y, 0.75 * img.PixelWidth, 0.75 * img.PixelHeight);
                }
            }
            catch (Exception)
            {
                MessageBox.Show("Ошибка. Операция не завершена");
                throw;
            }
        }

        /// <summary>
        /// There is no catch here, so errors while opening the PDF go straight to the caller, while
        /// errors inside InsertImageToPdf still show the message box first.
        /// </summary>
        public static byte[] InsertStampToPdf(byte[] pdfFile, byte[] stampImage)
        {

            using (var mem = new MemoryStream(pdfFile))
            using (var pdfDocument = PdfReader.Open(mem))
            {
                int page = pdfDocument.PageCount - 1;
                var pdfPage = pdfDocument.Pages[page];

                // Decoded only for its Width and Height, which give the placement.
                var stamp = stampImage.FromBytes();

                // On a 595 by 842 point page, a 400 by 200 pixel stamp is 300 by 150 points, so X
                // = (595 - 300) / 2 = 147.5 and Y = 842 - 150 - 20 = 672, which leaves 20 points
                // below it.
                InsertImageToPdf(pdfDocument, stampImage, page,new XPoint
                {
                    X = (pdfPage.Width - (0.75 * stamp.Width)) / 2,
                    Y = pdfPage.Height - (0.75 * stamp.Height) - 20
                });

                using (var result = new MemoryStream())
                {
                    pdfDocument.Save(result);
                    return result.ToArray();
                }
            }
        }

        /// <summary>
        /// The bitmap is converted once at construction and then stretched over the whole
        /// appearance rectangle, without keeping its aspect ratio.
        /// </summary>
        internal class SignAppearanceHandler : ISignatureAppearanceHandler
        {
            XImage image;
            public SignAppearanceHandler(Bitmap bitmap)
            {
                image = XImage.FromGdiPlusImage(bitmap);
            }
            public void DrawAppearance(XGraphics gfx, XRect rect)
            {
                if (image is not null)
                {
                    gfx.DrawImage(image, 0, 0, rect.Width, rect.Height);
                }
            }
        }
    }
}
