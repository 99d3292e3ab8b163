/*
 * These tests drive MainForm's page view on the two-page sample of 595 by 842 points, using the
 * PdfiumViewer stubs. Samples.Scale gives view pixels per PDF point, and it converts between a
 * placeholder's control bounds and its PdfBounds. The tests place, drag, resize, zoom and delete
 * SignaturePlaceholder controls through their private handlers. After each edit they check the
 * placeholder's PDF place and the sign result that form.GetResult gives. The result counts pages
 * from 1, while the renderer and PdfRectangle count from 0.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using PdfiumViewer;
using rallaLin.Core;
using rallaLin.Core.Helpers;
using Xunit;

namespace rallaLin.Tests
{
    /// <summary>
    /// The page view (stubs/PdfiumViewer) as MainForm builds it, and editing on the page.
    /// </summary>
    public class PageViewTests
    {
        /// <summary>
        /// GetResult gives XML even while the window is open, so each edit can be checked at once.
        /// </summary>
        private static SignResult Result(MainForm form) => XmlHelper.FromXmlString<SignResult>(form.GetResult());

        [Fact]
        public void APlaceOnPage2_GivesPage2AndItsPdfPlace_AndAPlaceOffThePagesIsInvalid()
        {
            Samples.InWindow(c => c.SetTabletProvider("Virtual"), form =>
            {
                var renderer = Samples.Renderer(form);
                var scale = Samples.Scale(renderer);
                Assert.Equal(2, renderer.Document.PageSizes.Count);
                // The page fills the view width: 595 points times the scale.
                Assert.Equal(renderer.DisplayRectangle.Width, 595 * scale, 1.0);

                renderer.Page = 1;
                Assert.Equal(1, renderer.Page);
                // Page 1 begins one page height down with no gap, so showing it scrolls the view
                // up by 842 points.
                Assert.Equal(-842 * scale, renderer.DisplayRectangle.Y, 1.0);

                Samples.PlaceSignature(form, new Point(250, 200));
                var placeholder = Samples.Current(form);
                var result = Result(form);
                // This gives the top in points from page 2's top. For example, with scale 1 and
                // the view at -842, a top of 200 gives (200 + 842) - 842 = 200.
                var top = (placeholder.Top - renderer.DisplayRectangle.Y) / scale - 842;
                Assert.Equal(2, result.Page);
                Assert.Equal((placeholder.Left - renderer.DisplayRectangle.X) / scale, result.PdfBounds.Value.X, 1.0);
                Assert.Equal(842 - top, result.PdfBounds.Value.Y, 1.0);
                Assert.Equal(-placeholder.Height / scale, result.PdfBounds.Value.Height, 1.0);
                Assert.Equal(top, result.PdfBoundsAdapt.Value.Y, 1.0);
                Assert.Equal(placeholder.Width / scale, result.PdfBoundsAdapt.Value.Width, 1.0);
                // Converting the PDF place back gives the same control bounds, so the two
                // conversions agree.
                Assert.Equal(placeholder.Bounds, renderer.BoundsFromPdf(placeholder.PdfBounds));

                placeholder.Top = renderer.DisplayRectangle.Bottom + 10;
                // Mouse-up checks the place again; below the last page it is on no page, and the
                // result turns into an error.
                Ui.Call(placeholder, "Sign_MouseUp", null, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
                Assert.Equal("Расположение подписи не валидно", Result(form).Error);
            });
        }

        [Fact]
        public void ADragOnThePage_PlacesTheSignatureInTheDraggedBox()
        {
            Samples.InWindow(c => c.SetTabletProvider("Virtual"), form =>
            {
                Samples.PlaceSignature(form, new Point(300, 250), new Point(100, 100));
                // A drag from (300,250) to (100,100) gives the box (100,100,200,150): the corners
                // are sorted whichever way the drag runs.
                Assert.Equal(new Rectangle(100, 100, 200, 150), Samples.Current(form).Bounds);
            });
        }

        [Fact]
        public void DraggingAPlaceholder_MovesItsPdfPlaceToTheNextPage_AndZoomKeepsIt()
        {
            Samples.InWindow(c => c.SetTabletProvider("Virtual"), form =>
            {
                var renderer = Samples.Renderer(form);
                var scale = Samples.Scale(renderer);
                // The placeholder goes 800 points down page 0, near its 842-point bottom.
                Samples.PlaceSignature(form, new Point(250, (int)(800 * scale)));
                var placeholder = Samples.Current(form);
                var panel = Ui.Field<Panel>(placeholder, "signPanel");
                var before = placeholder.PdfBounds;

                Ui.Call(placeholder, "Sign_MouseDown", panel, new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
                // The move is 30 pixels right and 100 points down, which takes the top past 842
                // and onto page 1. X moves by 30 / scale points.
                Ui.Call(placeholder, "Sign_MouseMove", panel, new MouseEventArgs(MouseButtons.Left, 0, 35, (int)(100 * scale) + 5, 0));
                Ui.Call(placeholder, "Sign_MouseUp", panel, new MouseEventArgs(MouseButtons.Left, 1, 35, (int)(100 * scale) + 5, 0));

                Assert.Equal(0, before.Page);
                Assert.Equal(1, placeholder.PdfBounds.Page);
                Assert.Equal(1, placeholder.Page);
                Assert.Equal(before.Bounds.X + 30 / scale, placeholder.PdfBounds.Bounds.X, 1.0);
                Assert.Equal(2, Result(form).Page);

                var width = placeholder.Width;
                // One wheel notch of 120 zooms by a factor of 1.1; the placeholder grows with the
                // page while its PDF place stays.
                Ui.Call(renderer, "OnMouseWheel", new MouseEventArgs(MouseButtons.None, 0, 100, 100, 120));
                Assert.Equal(1.1, renderer.Zoom, 3);
                Assert.Equal(width * 1.1, placeholder.Width, 1.0);
                Assert.Equal(placeholder.Bounds, renderer.BoundsFromPdf(renderer.BoundsToPdf(placeholder.Bounds)));
                Assert.Equal(placeholder.PdfBounds.Bounds.Y, renderer.BoundsToPdf(placeholder.Bounds).Bounds.Y, 1.0);
            });
        }

        [Fact]
        public void ACornerHandle_ResizesKeepingTheAspectRatio()
        {
            Samples.InWindow(c => c.SetTabletProvider("Virtual"), form =>
            {
                Samples.PlaceSignature(form, new Point(250, 200));
                var placeholder = Samples.Current(form);
                var handle = Ui.Field<Button>(placeholder, "button4");
                var start = placeholder.Bounds;

                // The resize handlers read Cursor.Position and ignore the event coordinates, which
                // are zero here.
                Cursor.Position = new Point(300, 300);
                Ui.Call(placeholder, "ResizeBtn_MouseDown", handle, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
                Cursor.Position = new Point(400, 300);
                Ui.Call(placeholder, "button4_MouseMove", handle, new MouseEventArgs(MouseButtons.Left, 0, 0, 0, 0));
                Ui.Call(placeholder, "ResizeBtn_MouseUp", handle, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));

                Assert.Equal(start.Location, placeholder.Location);
                Assert.Equal(start.Width + 100, placeholder.Width);
                // Height follows the width with the same ratio. For example, 200×150 widened by
                // 100 gives 300×225.
                Assert.Equal(placeholder.Width * (double)start.Height / start.Width, placeholder.Height, 1.0);
                // The new height also goes into PdfBounds, negative and in points.
                Assert.Equal(-placeholder.Height / Samples.Scale(Samples.Renderer(form)), placeholder.PdfBounds.Bounds.Height, 1.0);
            });
        }

        [Fact]
        public void EraseAndTheContextMenu_RemoveThePlaceholder()
        {
            Samples.InWindow(c => c.SetTabletProvider("Virtual"), form =>
            {
                var renderer = Samples.Renderer(form);
                Samples.PlaceSignature(form, new Point(250, 200));
                Ui.Click(form, "tsbErase_Click");
                Assert.Empty(renderer.Controls.OfType<SignaturePlaceholder>());
                // With the placeholder erased, the result is a no-signature error.
                Assert.Equal("Подпись не добавлена", Result(form).Error);

                Samples.PlaceSignature(form, new Point(250, 200));
                Ui.Field<ToolStripMenuItem>(Samples.Current(form), "deleteSignToolStripMenuItem").PerformClick();
                Assert.Empty(renderer.Controls.OfType<SignaturePlaceholder>());
                Assert.Null(Samples.Current(form));
            });
        }

        [Fact]
        public void AClickOnAThumbnailPage_ShowsThatPage()
        {
            Samples.InWindow(c => { }, form =>
            {
                var thumbnails = Ui.Field<PdfRenderer>(form, "pdfRenderer2");
                // Three-quarters down the thumbnail strip's two equal pages falls in the second
                // page, which the main view then shows.
                var y = thumbnails.DisplayRectangle.Y + thumbnails.DisplayRectangle.Height * 3 / 4;
                Ui.Call(thumbnails, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, 50, y, 0));
                Assert.Equal(1, Samples.Renderer(form).Page);
            });
        }
    }
}
