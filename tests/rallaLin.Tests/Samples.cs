using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using PdfSharp.Pdf.Content;
using PdfSharp.Pdf.Content.Objects;
using System.Windows.Forms;
using PdfiumViewer;
using rallaLin.Core.Extensions;
using rallaLin.UserControls;
using Xunit;

namespace rallaLin.Tests
{
    /// <summary>
    /// Input made in the tests, and the user's part in the signing window.
    /// </summary>
    internal static class Samples
    {
        public static byte[] TwoPagePdf()
        {
            using (var document = new PdfSharp.Pdf.PdfDocument())
            using (var stream = new MemoryStream())
            {
                document.AddPage();
                document.AddPage();
                document.Save(stream);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Where the page's content draws images: each image's unit square through the current
        /// transformation, in PDF user space.
        /// </summary>
        public static List<RectangleF> ImagesDrawn(PdfSharp.Pdf.PdfPage page)
        {
            var drawn = new List<RectangleF>();
            var states = new Stack<double[]>();
            var ctm = new double[] { 1, 0, 0, 1, 0, 0 };
            foreach (var op in ContentReader.ReadContent(page).OfType<COperator>())
            {
                switch (op.OpCode.Name)
                {
                    case "q":
                        states.Push(ctm);
                        break;
                    case "Q":
                        ctm = states.Pop();
                        break;
                    case "cm":
                        var m = op.Operands.Select(o => o is CInteger i ? i.Value : ((CReal)o).Value).ToArray();
                        ctm = new[]
                        {
                            m[0] * ctm[0] + m[1] * ctm[2], m[0] * ctm[1] + m[1] * ctm[3],
                            m[2] * ctm[0] + m[3] * ctm[2], m[2] * ctm[1] + m[3] * ctm[3],
                            m[4] * ctm[0] + m[5] * ctm[2] + ctm[4], m[4] * ctm[1] + m[5] * ctm[3] + ctm[5]
                        };
                        break;
                    case "Do":
                        var x = new[] { ctm[4], ctm[4] + ctm[0] };
                        var y = new[] { ctm[5], ctm[5] + ctm[3] };
                        drawn.Add(RectangleF.FromLTRB((float)x.Min(), (float)y.Min(), (float)x.Max(), (float)y.Max()));
                        break;
                }
            }
            return drawn;
        }

        /// <summary>
        /// Opens the signing window on the document as Component.ProcessDocumentSync does, runs
        /// act in it, closes it with Cancel unless act closed it, and gives the result.
        /// </summary>
        public static string InWindow(Action<Component> setup, Action<MainForm> act, int mode = 0, byte[] pdf = null)
        {
            string output = null;
            Ui.Run(() =>
            {
                var component = new Component();
                component.LoadDocument(Convert.ToBase64String(pdf ?? TwoPagePdf()));
                setup(component);
                Ui.When<MainForm>(form =>
                {
                    act(form);
                    if (form.Visible) Ui.Click(form, "tsbCancel_Click");
                });
                output = component.ProcessDocumentSync(mode);
            });
            return output;
        }

        /// <summary>
        /// Pixels per PDF point of the two-page document's A4 pages.
        /// </summary>
        public static double Scale(PdfRenderer renderer)
        {
            return renderer.DisplayRectangle.Height / (2 * 842.0);
        }

        public static SignaturePlaceholder Current(MainForm form)
        {
            return Ui.Field<SignaturePlaceholder>(form, "<_currentPlaceholder>k__BackingField");
        }

        /// <summary>
        /// A PNG of the given size, red with a blue top-left pixel, as Base64.
        /// </summary>
        public static string Png(int width, int height)
        {
            using (var image = new Bitmap(width, height))
            using (var gfx = Graphics.FromImage(image))
            {
                gfx.Clear(Color.Red);
                image.SetPixel(0, 0, Color.Blue);
                return Convert.ToBase64String(image.GetBytes());
            }
        }

        public static PdfRenderer Renderer(MainForm form)
        {
            return Ui.Field<PdfRenderer>(form, "pdfRenderer1");
        }

        /// <summary>
        /// Sign, then a press on the page at the given point of the renderer and a release there
        /// or, dragged, at another.
        /// </summary>
        public static void PlaceSignature(MainForm form, Point click, Point? release = null)
        {
            Ui.Click(form, "tsbSign_Click");
            var catcher = Renderer(form).Controls.OfType<PlaceholderBoundsCatcher>().Single();
            Assert.Equal(0, Renderer(form).Controls.GetChildIndex(catcher));
            Ui.Call(catcher, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, click.X, click.Y, 0));
            var up = release ?? click;
            Ui.Call(catcher, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, up.X, up.Y, 0));
        }

        /// <summary>
        /// Draws one stroke in the touch screen dialog, from (100,100) to (400,250).
        /// </summary>
        public static void DrawStroke(TouchScreenSignatureArea area)
        {
            var pictureBox = Ui.Field<PictureBox>(area, "pictureBox1");
            Ui.Call(area, "pictureBox1_MouseDown", pictureBox, new MouseEventArgs(MouseButtons.Left, 1, 100, 100, 0));
            Ui.Call(area, "pictureBox1_MouseMove", pictureBox, new MouseEventArgs(MouseButtons.Left, 0, 250, 180, 0));
            Ui.Call(area, "pictureBox1_MouseMove", pictureBox, new MouseEventArgs(MouseButtons.Left, 0, 400, 250, 0));
            Ui.Call(area, "pictureBox1_MouseUp", pictureBox, new MouseEventArgs(MouseButtons.Left, 1, 400, 250, 0));
        }
    }
}
