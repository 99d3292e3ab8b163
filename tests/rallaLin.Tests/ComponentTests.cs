/*
 * These tests drive Component through the document-signing window end to end inside Ui.Run. Each
 * test first registers, with Ui.When, what to do on a window of a given type, then makes the
 * blocking call that opens it: the Runner's Main or ProcessDocumentSync. The handlers draw or
 * place a signature and press Save or Cancel, which closes the window and lets the call return.
 * The checks then read what the call gave or wrote. Component settings such as the font land in
 * the shared AppSettings.Instance.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using PdfSharp.Pdf.IO;
using rallaLin.Core;
using rallaLin.Core.Helpers;
using rallaLin.UserControls;
using Xunit;

namespace rallaLin.Tests
{
    public class ComponentTests
    {
        /// <summary>
        /// The Runner's sequence on its samples, LoadDocument first.
        /// </summary>
        private static Component RunnerComponent()
        {
            var component = new Component();
            component.LoadDocument(Ui.Base64("pdf.pdf"));
            component.SetTabletFont("Arial; 18pt");
            component.SetTabletProvider("TouchScreen");
            component.SetShowFramesMode(true);
            component.SetSignatureThickness(10d);
            component.AddStampText(File.ReadAllText("stamp.xml"), false);
            return component;
        }

        [Fact]
        public void Runner_WithAStrokeSignedAndSaved_WritesTheImageDrawnWithItsSettings()
        {
            Ui.Run(() =>
            {
                // An older result file would let the read after Main pass even if this run wrote
                // nothing.
                File.Delete("SignResultList_res.xml");
                // Any line the Runner reads from the console gets an empty line at once, so the
                // test does not wait on input.
                Console.SetIn(new StringReader(Environment.NewLine));
                // Handlers go in before Main, because Main opens these windows and returns only
                // after they close.
                Ui.When<TouchScreenSignatureArea>(area => { Samples.DrawStroke(area); area.AcceptButton.PerformClick(); });
                Ui.When<MainForm>(form =>
                {
                    // The Runner applies the same font text as RunnerComponent, "Arial; 18pt", so
                    // the parsed size is 18.
                    Assert.Equal(18, AppSettings.Instance.TabletFont.Size);
                    Samples.PlaceSignature(form, new Point(250, 200));
                    Ui.Click(form, "tsbSave_Click");
                });

                // Main is static and non-public, so it is found by reflection and called with an
                // empty argument array.
                Assembly.Load("rallaLinRunner").GetType("rallaLin.Runner.Program").GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { new string[0] });

                // Despite its name, the result file holds the signature image as Base64 text,
                // decoded here into a bitmap.
                using (var image = new Bitmap(new MemoryStream(Convert.FromBase64String(File.ReadAllText("SignResultList_res.xml")))))
                {
                    // The count of opaque pixels down column 250, rows 0 to 299, is the stroke's
                    // width where it crosses that column. With the thickness 10 the range allows
                    // up to 3 extra pixels of softened edge.
                    var stroke = Enumerable.Range(0, 300).Count(y => image.GetPixel(250, y).A > 128);
                    Assert.InRange(stroke, 10, 13);
                    // Transparent far from the stroke: the image background is not filled.
                    Assert.Equal(0, image.GetPixel(600, 500).A);
                }
            });
        }

        [Fact]
        public void ProcessDocumentSync0_WithASignatureSaved_GivesTheSignResult()
        {
            Ui.Run(() =>
            {
                var component = RunnerComponent();
                Ui.When<TouchScreenSignatureArea>(area => { Samples.DrawStroke(area); area.AcceptButton.PerformClick(); });
                Ui.When<MainForm>(form =>
                {
                    Samples.PlaceSignature(form, new Point(250, 200));
                    Ui.Click(form, "tsbSave_Click");
                });

                // ProcessDocumentSync blocks until the window closes, then gives the sign result
                // as XML.
                var result = XmlHelper.FromXmlString<SignResult>(component.ProcessDocumentSync(0));

                Assert.Equal("TouchScreenTabletProvider", result.TabletProviderName);
                // The result counts pages from 1, while the view counts from 0.
                Assert.Equal(1, result.Page);
                Assert.Null(result.Error);
                // PdfBounds uses the PDF's bottom-up y, so its Y is the top edge and its height is
                // negative.
                Assert.True(result.PdfBounds.Value.Height < 0);
                // PdfBoundsAdapt.Y counts from the top of the 842-point page. For example,
                // PdfBounds.Y 742 gives 100.
                Assert.Equal(842 - result.PdfBounds.Value.Y, result.PdfBoundsAdapt.Value.Y, 3);
                Assert.NotEmpty(result.ImageBase64);
            });
        }

        [Fact]
        public void ProcessDocumentSync_Closed_GivesTheFormClosedText_AndSaveUnsignedOnlyWarns()
        {
            Ui.Run(() =>
            {
                var warned = false;
                var component = RunnerComponent();
                Ui.When<MainForm>(form => Ui.Click(form, "tsbCancel_Click"));
                // On Cancel the call gives this closed-window text instead of result XML.
                Assert.Equal("Форма закрыта 1C_SignPush", component.ProcessDocumentSync(0));

                component = RunnerComponent();
                // The next message box is closed, and the flag records that one appeared.
                Ui.CloseMessageBox(() => warned = true);
                Ui.When<MainForm>(form =>
                {
                    Ui.Click(form, "tsbSave_Click");
                    // Save with no signature only warns: the window stays open, so Cancel is still
                    // needed to end the call.
                    Assert.Equal(DialogResult.None, form.DialogResult);
                    Ui.Click(form, "tsbCancel_Click");
                });

                Assert.Equal("Форма закрыта 1C_SignPush", component.ProcessDocumentSync(0));
                Assert.True(warned);
            });
        }

        [Fact]
        public void LoadDocument_WithAStampText_ShowsTheStampAtTheBottomOfTheLastPage()
        {
            Ui.Run(() =>
            {
                var component = RunnerComponent();
                using (var stamp = new Bitmap(new MemoryStream(AppSettings.Instance.DefaultStampImage)))
                using (var font = new Font("Arial", 8))
                {
                    // The borders of the two signer rows: each row is as tall as the text in it.
                    var border = Color.FromArgb(83, 106, 194).ToArgb();
                    // Only rows whose pixels at x 25, 158 and 230 all have the border colour
                    // count, which picks out the full-width horizontal lines. The three lines
                    // bound the two rows, so the gap between the first two is one Arial 8 line.
                    var lines = Enumerable.Range(1, stamp.Height - 2).Where(y => new[] { 25, 158, 230 }.All(x => stamp.GetPixel(x, y).ToArgb() == border)).ToList();
                    Assert.Equal(3, lines.Count);
                    Assert.Equal(font.Height, lines[1] - lines[0]);
                }
                Ui.When<MainForm>(form =>
                {
                    // pdfFile is the document as the window shows it, with the stamp already drawn
                    // in.
                    using (var shown = PdfReader.Open(new MemoryStream(Ui.Field<byte[]>(form, "pdfFile"))))
                    {
                        Assert.Empty(Samples.ImagesDrawn(shown.Pages[0]));
                        var stamp = Samples.ImagesDrawn(shown.Pages[1]).Single();
                        Assert.Equal(20, stamp.Top, 1.0);
                        // The stamp is centred on the 595-point page width: its centre falls at
                        // 297.5.
                        Assert.Equal(595 / 2.0, stamp.X + stamp.Width / 2, 1.0);
                    }
                    Ui.Click(form, "tsbCancel_Click");
                });
                // This opens the window, whose handler above checks the pages and cancels.
                component.ProcessDocumentSync(0);
            });
        }
    }
}
