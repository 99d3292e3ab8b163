// Stand-in for the PdfiumViewer library: the value types and enums its callers use.
using System.Drawing;

namespace PdfiumViewer
{
    /// <summary>
    /// A place in PDF user space (points, origin at the page's bottom-left, y upwards) on a
    /// zero-based page; page -1 is no page.
    /// </summary>
    public struct PdfRectangle
    {
        public PdfRectangle(int page, RectangleF bounds)
        {
            Page = page;
            Bounds = bounds;
        }

        public int Page { get; }

        public RectangleF Bounds { get; }

        public bool IsValid => Page >= 0;
    }

    /// <summary>
    /// The zero-based page under a point of the view, -1 when it is on no page.
    /// </summary>
    public struct PdfPoint
    {
        public PdfPoint(int page)
        {
            Page = page;
        }

        public int Page { get; }
    }

    public enum PdfViewerZoomMode
    {
        FitWidth
    }

    public enum PdfRotation
    {
        Rotate0
    }

    public enum MouseWheelMode
    {
        Pan,
        Zoom
    }
}
