// Stand-in for the PdfiumViewer library: the scrollable page view of rallaLin's MainForm.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace PdfiumViewer
{
    /// <summary>
    /// Shows the pages of a document one below the other, each scaled to the client width times
    /// Zoom, with no gaps, so that page display heights are in proportion to page heights. Child
    /// controls move with the content when it scrolls.
    /// </summary>
    public class PdfRenderer : Control
    {
        private readonly VScrollBar _vScroll = new VScrollBar { Dock = DockStyle.Right };
        private readonly HScrollBar _hScroll = new HScrollBar { Dock = DockStyle.Bottom, Visible = false };
        private readonly Dictionary<int, Bitmap> _renderedPages = new Dictionary<int, Bitmap>();
        /// <summary>
        /// The top of each page in points below the top of the first, then the height of all.
        /// </summary>
        private double[] _pageTops;
        private double _widestPage;
        private Point _offset;
        private double _scale;
        private double _zoom = 1;

        public PdfRenderer()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
            BackColor = Color.Gray;
            _vScroll.Scroll += (o, e) => ScrollTo(new Point(_offset.X, e.NewValue));
            _hScroll.Scroll += (o, e) => ScrollTo(new Point(e.NewValue, _offset.Y));
            Controls.Add(_vScroll);
            Controls.Add(_hScroll);
        }

        public PdfDocument Document { get; private set; }

        public PdfViewerZoomMode ZoomMode { get; set; }

        public PdfRotation Rotation { get; set; }

        public MouseWheelMode MouseWheelMode { get; set; }

        /// <summary>
        /// 1 fits the page width to the client width. A change lays the pages out anew and raises
        /// Resize, as a change of size does, so that listeners re-place their overlays.
        /// </summary>
        public double Zoom
        {
            get { return _zoom; }
            set
            {
                _zoom = value;
                OnResize(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Zero-based page at the top of the view; setting it brings that page's top into view.
        /// </summary>
        public int Page
        {
            get { return Math.Max(0, PageAt(0)); }
            set
            {
                if (Document == null) return;
                var page = Math.Max(0, Math.Min(value, Document.PageSizes.Count - 1));
                ScrollTo(new Point(_offset.X, (int)Math.Round(PageTop(page) * _scale)));
            }
        }

        /// <summary>
        /// The whole stack of pages in client coordinates: X and Y are negative by the scroll
        /// offset. This hides Control.DisplayRectangle, so the layout of the scroll bars still
        /// uses the client area.
        /// </summary>
        public new Rectangle DisplayRectangle => new Rectangle(-_offset.X, -_offset.Y, Math.Max(ViewSize.Width, ContentSize.Width), ContentSize.Height);

        public void Load(PdfDocument document)
        {
            Document = document;
            _pageTops = new double[document.PageSizes.Count + 1];
            for (int i = 0; i < document.PageSizes.Count; i++)
            {
                _pageTops[i + 1] = _pageTops[i] + document.PageSizes[i].Height;
            }
            _widestPage = document.PageSizes.Select(s => (double)s.Width).DefaultIfEmpty().Max();
            _offset = Point.Empty;
            _scale = 0;
            Relayout();
            Invalidate();
        }

        public void SetDisplayRectLocation(Point location)
        {
            ScrollTo(new Point(-location.X, -location.Y));
        }

        public PdfPoint PointToPdf(Point location)
        {
            return new PdfPoint(PageAt(location.Y));
        }

        /// <summary>
        /// The place of an on-screen rectangle on the page under its top-left corner: that corner
        /// in PDF user space, and a negative height, since y runs upwards there.
        /// </summary>
        public PdfRectangle BoundsToPdf(Rectangle bounds)
        {
            var page = PageAt(bounds.Y);
            if (page < 0) return new PdfRectangle(-1, RectangleF.Empty);

            var origin = PageOrigin(page);
            return new PdfRectangle(page, new RectangleF(
                (float)((bounds.X - origin.X) / _scale),
                (float)(Document.PageSizes[page].Height - (bounds.Y - origin.Y) / _scale),
                (float)(bounds.Width / _scale),
                (float)(-bounds.Height / _scale)));
        }

        public Rectangle BoundsFromPdf(PdfRectangle bounds)
        {
            var origin = PageOrigin(bounds.Page);
            var b = bounds.Bounds;
            var top = Document.PageSizes[bounds.Page].Height - Math.Max(b.Y, b.Y + b.Height);
            return Rectangle.Round(new RectangleF(
                (float)(origin.X + Math.Min(b.X, b.X + b.Width) * _scale),
                (float)(origin.Y + top * _scale),
                (float)(Math.Abs(b.Width) * _scale),
                (float)(Math.Abs(b.Height) * _scale)));
        }

        private Size ViewSize => new Size(ClientSize.Width - _vScroll.Width, ClientSize.Height - (_hScroll.Visible ? _hScroll.Height : 0));

        private Size ContentSize => Document == null ? Size.Empty : new Size(
            (int)Math.Round(_widestPage * _scale),
            (int)Math.Round(_pageTops[_pageTops.Length - 1] * _scale));

        private double PageTop(int page) => _pageTops[page];

        /// <summary>
        /// Top-left corner of a page in client coordinates; narrower pages are centred.
        /// </summary>
        private PointF PageOrigin(int page)
        {
            var display = DisplayRectangle;
            return new PointF(
                (float)(display.X + (display.Width - Document.PageSizes[page].Width * _scale) / 2),
                (float)(display.Y + PageTop(page) * _scale));
        }

        /// <summary>
        /// The page whose rows of pixels hold y, -1 for none.
        /// </summary>
        private int PageAt(int y)
        {
            if (Document == null) return -1;
            var row = y - DisplayRectangle.Y;
            for (int i = 0; i < Document.PageSizes.Count; i++)
            {
                if (row >= Math.Round(PageTop(i) * _scale) && row < Math.Round(PageTop(i + 1) * _scale)) return i;
            }
            return -1;
        }

        private void ScrollTo(Point target)
        {
            var next = ClampOffset(target);
            var dx = _offset.X - next.X;
            var dy = _offset.Y - next.Y;
            if (dx == 0 && dy == 0) return;

            _offset = next;
            foreach (Control child in Controls)
            {
                if (child != _vScroll && child != _hScroll)
                {
                    child.Location = new Point(child.Left + dx, child.Top + dy);
                }
            }
            UpdateScrollBars();
            Invalidate();
        }

        private Point ClampOffset(Point offset)
        {
            var max = new Size(Math.Max(0, ContentSize.Width - ViewSize.Width), Math.Max(0, ContentSize.Height - ViewSize.Height));
            return new Point(Math.Max(0, Math.Min(offset.X, max.Width)), Math.Max(0, Math.Min(offset.Y, max.Height)));
        }

        /// <summary>
        /// Scales the pages to the current width and zoom, keeping the same part of the document
        /// in view.
        /// </summary>
        private void Relayout()
        {
            foreach (var bitmap in _renderedPages.Values) bitmap.Dispose();
            _renderedPages.Clear();
            if (Document == null || Document.PageSizes.Count == 0) return;

            var width = ClientSize.Width - _vScroll.Width;
            _hScroll.Visible = _zoom > 1;
            var scale = Math.Max(1, width) * _zoom / _widestPage;
            if (_scale > 0)
            {
                _offset = new Point((int)(_offset.X * scale / _scale), (int)(_offset.Y * scale / _scale));
            }
            _scale = scale;
            _offset = ClampOffset(_offset);
            UpdateScrollBars();
        }

        private void UpdateScrollBars()
        {
            _vScroll.Maximum = Math.Max(0, ContentSize.Height);
            _vScroll.LargeChange = Math.Max(1, ViewSize.Height);
            _vScroll.SmallChange = 20;
            _vScroll.Value = Math.Min(_offset.Y, _vScroll.Maximum);
            _hScroll.Maximum = Math.Max(0, ContentSize.Width);
            _hScroll.LargeChange = Math.Max(1, ViewSize.Width);
            _hScroll.SmallChange = 20;
            _hScroll.Value = Math.Min(_offset.X, _hScroll.Maximum);
        }

        protected override void OnResize(EventArgs e)
        {
            Relayout();
            base.OnResize(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            Focus();
            base.OnMouseDown(e);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            if (MouseWheelMode == MouseWheelMode.Zoom)
            {
                Zoom = Math.Max(0.25, Math.Min(4, Zoom * (e.Delta > 0 ? 1.1 : 1 / 1.1)));
            }
            else
            {
                ScrollTo(new Point(_offset.X, _offset.Y - e.Delta));
            }
            base.OnMouseWheel(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (Document == null || _scale <= 0) return;

            for (int i = 0; i < Document.PageSizes.Count; i++)
            {
                var origin = PageOrigin(i);
                var bounds = new Rectangle(Point.Round(origin), new Size(
                    (int)Math.Round(Document.PageSizes[i].Width * _scale),
                    (int)Math.Round(Document.PageSizes[i].Height * _scale)));
                if (!bounds.IntersectsWith(e.ClipRectangle)) continue;

                if (!_renderedPages.TryGetValue(i, out var bitmap))
                {
                    bitmap = Document.RenderPage(i, bounds.Width, bounds.Height, Rotation);
                    _renderedPages[i] = bitmap;
                }
                e.Graphics.DrawImageUnscaled(bitmap, bounds.Location);
            }
        }
    }
}
