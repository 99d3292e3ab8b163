// Stand-in for the PdfiumViewer library, which no registry here serves: own code written from
// rallaLin's callers. Pages are read and drawn by PDFium (package bblanchon.PDFium.Linux).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;

namespace PdfiumViewer
{
    /// <summary>
    /// A PDF opened by PDFium from memory. The bytes stay in unmanaged memory while the document
    /// lives, as FPDF_LoadMemDocument requires.
    /// </summary>
    public class PdfDocument
    {
        private readonly IntPtr _document;

        /// <summary>
        /// One size per page, in PDF points.
        /// </summary>
        public IList<SizeF> PageSizes { get; }

        /// <summary>
        /// Unlike PdfiumViewer's PdfDocument, which is IDisposable and closes the PDFium document
        /// on Dispose, this stub has no Dispose, so neither the document handle nor the unmanaged
        /// copy of the bytes is ever released once loading succeeds.
        /// </summary>
        private PdfDocument(byte[] bytes)
        {
            var buffer = Marshal.AllocHGlobal(bytes.Length);
            Marshal.Copy(bytes, 0, buffer, bytes.Length);
            _document = NativeMethods.FPDF_LoadMemDocument(buffer, bytes.Length, null);
            if (_document == IntPtr.Zero)
            {
                Marshal.FreeHGlobal(buffer);
                throw new IOException("PDFium could not open the document, error " + NativeMethods.FPDF_GetLastError());
            }

            var pageSizes = new List<SizeF>();
            for (int i = 0; i < NativeMethods.FPDF_GetPageCount(_document); i++)
            {
                NativeMethods.FPDF_GetPageSizeByIndex(_document, i, out var width, out var height);
                pageSizes.Add(new SizeF((float)width, (float)height));
            }
            PageSizes = pageSizes.AsReadOnly();
        }

        public static PdfDocument Load(Stream stream)
        {
            using (var ms = new MemoryStream())
            {
                stream.CopyTo(ms);
                return new PdfDocument(ms.ToArray());
            }
        }

        /// <summary>
        /// Draws one page on a white bitmap of the given pixel size.
        /// </summary>
        internal Bitmap RenderPage(int page, int width, int height, PdfRotation rotation)
        {
            var bitmap = new Bitmap(Math.Max(1, width), Math.Max(1, height), PixelFormat.Format32bppArgb);
            var data = bitmap.LockBits(new Rectangle(Point.Empty, bitmap.Size), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
            var pageHandle = NativeMethods.FPDF_LoadPage(_document, page);
            var pdfBitmap = NativeMethods.FPDFBitmap_CreateEx(data.Width, data.Height, NativeMethods.FPDFBitmap_BGRA, data.Scan0, data.Stride);
            try
            {
                NativeMethods.FPDFBitmap_FillRect(pdfBitmap, 0, 0, data.Width, data.Height, 0xFFFFFFFF);
                NativeMethods.FPDF_RenderPageBitmap(pdfBitmap, pageHandle, 0, 0, data.Width, data.Height, (int)rotation, NativeMethods.FPDF_ANNOT);
            }
            finally
            {
                NativeMethods.FPDFBitmap_Destroy(pdfBitmap);
                NativeMethods.FPDF_ClosePage(pageHandle);
                bitmap.UnlockBits(data);
            }
            return bitmap;
        }
    }

    internal static class NativeMethods
    {
        internal const int FPDFBitmap_BGRA = 4;
        internal const int FPDF_ANNOT = 0x01;

        static NativeMethods()
        {
            FPDF_InitLibrary();
        }

        [DllImport("pdfium")]
        private static extern void FPDF_InitLibrary();

        [DllImport("pdfium")]
        internal static extern IntPtr FPDF_LoadMemDocument(IntPtr data, int size, string password);

        [DllImport("pdfium")]
        internal static extern uint FPDF_GetLastError();

        [DllImport("pdfium")]
        internal static extern int FPDF_GetPageCount(IntPtr document);

        [DllImport("pdfium")]
        internal static extern int FPDF_GetPageSizeByIndex(IntPtr document, int index, out double width, out double height);

        [DllImport("pdfium")]
        internal static extern IntPtr FPDF_LoadPage(IntPtr document, int index);

        [DllImport("pdfium")]
        internal static extern void FPDF_ClosePage(IntPtr page);

        [DllImport("pdfium")]
        internal static extern IntPtr FPDFBitmap_CreateEx(int width, int height, int format, IntPtr firstScan, int stride);

        [DllImport("pdfium")]
        internal static extern void FPDFBitmap_FillRect(IntPtr bitmap, int left, int top, int width, int height, uint color);

        [DllImport("pdfium")]
        internal static extern void FPDF_RenderPageBitmap(IntPtr bitmap, IntPtr page, int startX, int startY, int sizeX, int sizeY, int rotate, int flags);

        [DllImport("pdfium")]
        internal static extern void FPDFBitmap_Destroy(IntPtr bitmap);
    }
}
