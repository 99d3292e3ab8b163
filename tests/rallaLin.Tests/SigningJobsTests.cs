/*
 * Covers what a host sets on Component before the signing window opens: saved signatures, a
 * default place or image, a stamp, toolbar, frame, screen and calibration settings. It also covers
 * the signed PDF that SaveDocument writes. Most tests go through Samples.InWindow, which loads a
 * two-page PDF, applies the setup, runs the user's part inside the modal window and returns the
 * result XML; some read form.GetResult while the window is still open. Private fields and handlers
 * are reached by name through Ui.Field and Ui.Call, so renaming them in MainForm or its controls
 * breaks these tests. Saved files are reopened with PdfSharp and checked with Samples.ImagesDrawn,
 * which maps each drawn image to its rectangle in PDF user space.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using rallaLin.Core;
using rallaLin.Core.Helpers;
using rallaLin.Core.TabletProviders.TouchScreen;
using rallaLin.Core.TabletProviders.Wacom;
using Xunit;

namespace rallaLin.Tests
{
    /// <summary>
    /// What the host sets before the window opens, and the signed copy.
    /// </summary>
    public class SigningJobsTests
    {
        /// <summary>
        /// Parses the XML that GetResult or ProcessDocumentSync returns.
        /// </summary>
        private static SignResult Result(string xml) => XmlHelper.FromXmlString<SignResult>(xml);

        /// <summary>
        /// Reads a toolbar item from the form's private field of that name.
        /// </summary>
        private static ToolStripItem Button(MainForm form, string name) => Ui.Field<ToolStripItem>(form, name);

        [Fact]
        public void LoadSignatures_ShowsEachAtItsPageAndPlace_ReadOnly()
        {
            // Two known providers and one unknown, all with negative heights; the Page values 1
            // and 2 are expected back as renderer pages 0 and 1.
            var signatures = new List<SignResult>
            {
                new SignResult { TabletProviderName = "WacomSignatureTabletProvider", Page = 1, PdfBounds = new RectangleF(100, 700, 150, -60), ImageBase64 = Samples.Png(300, 120) },
                new SignResult { TabletProviderName = "TouchScreenTabletProvider", Page = 2, PdfBounds = new RectangleF(300, 400, 120, -50), ImageBase64 = Samples.Png(240, 100) },
                new SignResult { TabletProviderName = "OtherTabletProvider", Page = 2, PdfBounds = new RectangleF(100, 200, 120, -50), ImageBase64 = Samples.Png(240, 100) }
            };
            // The list goes in as the XML that ToXmlString produces.
            Samples.InWindow(c => c.LoadSignatures(signatures.ToXmlString()), form =>
            {
                var renderer = Samples.Renderer(form);
                // Sorts by page, then puts placeholders with a signature first (false sorts before
                // true), so index 0 is the Wacom one on page 0, index 1 the TouchScreen one on
                // page 1, and the unknown one comes last.
                var shown = renderer.Controls.OfType<SignaturePlaceholder>().OrderBy(p => p.PdfBounds.Page).ThenBy(p => p.Signature == null).ToList();

                Assert.IsType<WacomSignature>(shown[0].Signature);
                Assert.IsType<TouchScreenSignature>(shown[1].Signature);
                for (int i = 0; i < 2; i++)
                {
                    // Maps the on-screen bounds back to PDF space, where X, Y and Height must
                    // match the loaded values within one point; width is not checked.
                    var place = renderer.BoundsToPdf(shown[i].Bounds);
                    Assert.True(shown[i].IsReadOnly);
                    Assert.Equal(i, place.Page);
                    Assert.Equal(signatures[i].PdfBounds.Value.X, place.Bounds.X, 1.0);
                    Assert.Equal(signatures[i].PdfBounds.Value.Y, place.Bounds.Y, 1.0);
                    Assert.Equal(signatures[i].PdfBounds.Value.Height, place.Bounds.Height, 1.0);
                }
                // The title switches to the document-view text, and Sign, Save and Erase are all
                // disabled.
                Assert.Equal("Просмотр документа", form.Text);
                Assert.False(Button(form, "tsbSign").Enabled || Button(form, "tsbSave").Enabled || Button(form, "tsbErase").Enabled);

                // The unknown provider's placeholder has no signature: it paints its frame alone
                // and the saved copy carries the other two.
                var unknown = shown.Single(p => p.Signature == null);
                using (var image = new Bitmap(unknown.Width, unknown.Height))
                using (var gfx = Graphics.FromImage(image))
                {
                    // The paint is only required to run without error while the signature is null.
                    Ui.Call(unknown, "signPanel_Paint", null, new PaintEventArgs(gfx, unknown.ClientRectangle));
                }
                // Only the two placeholders with a signature yield containers.
                Assert.Equal(2, ((IEnumerable<SignatureContainer>)Ui.Call(form, "GetSignatureContainers")).Count());
            });
        }

        [Fact]
        public void AddDefaultSignaturePlaceholder_SignPlacesThereWithoutAClick()
        {
            // A default place on Page 2, with a negative height like the other results.
            var place = new SignDefaultPlaceholder { Page = 2, PdfBounds = new RectangleF(100, 500, 150, -60) };
            Samples.InWindow(c => { c.SetTabletProvider("Virtual"); c.AddDefaultSignaturePlaceholder(place.ToXmlString()); }, form =>
            {
                // Sign alone places the signature, with no click on the page.
                Ui.Click(form, "tsbSign_Click");
                var result = Result(form.GetResult());

                // The result reports the same page number and rectangle that were given, within
                // one point.
                Assert.Equal(2, result.Page);
                Assert.Equal(100, result.PdfBounds.Value.X, 1.0);
                Assert.Equal(500, result.PdfBounds.Value.Y, 1.0);
                Assert.Equal(150, result.PdfBounds.Value.Width, 1.0);
                Assert.Equal(-60, result.PdfBounds.Value.Height, 1.0);
            });
        }

        [Fact]
        public void AddDefaultSignature_SignPlacesThatImage_AsAFileSystemSignature()
        {
            // A 650 by 300 PNG, so the placed box below, 216 by 100 pixels, keeps roughly that
            // width-to-height ratio at a height of 100.
            var image = Samples.Png(650, 300);
            Samples.InWindow(c => { c.SetTabletProvider("Virtual"); c.AddDefaultSignature(image); }, form =>
            {
                Samples.PlaceSignature(form, new Point(120, 140));
                var result = Result(form.GetResult());

                Assert.Equal(new Rectangle(120, 140, 216, 100), Samples.Current(form).Bounds);
                // The result names the file-system provider even though Virtual was set.
                Assert.Equal("FileSystemTabletProvider", result.TabletProviderName);
                using (var sent = new Bitmap(new MemoryStream(Convert.FromBase64String(result.ImageBase64))))
                {
                    // The image sent back keeps its original size, and its blue top-left pixel
                    // shows it is the given image.
                    Assert.Equal(new Size(650, 300), sent.Size);
                    Assert.Equal(Color.Blue.ToArgb(), sent.GetPixel(0, 0).ToArgb());
                }
            });
        }

        [Fact]
        public void AddStampImage_IsDrawnAtTheBottomOfTheLastPage_ShownAndSaved()
        {
            // The temp path serves as the saved copy, and the same path plus ".shown" holds the
            // bytes the window displays.
            var saved = Path.GetTempFileName();
            Samples.InWindow(c => c.AddStampImage(Samples.Png(400, 100)), form =>
            {
                // The private pdfFile field holds the document as shown, and it already carries
                // the stamp.
                File.WriteAllBytes(saved + ".shown", Ui.Field<byte[]>(form, "pdfFile"));
                // Saves with no signatures, so any image found is the stamp.
                form.SaveDocument(Enumerable.Empty<SignatureContainer>(), saved);
            });

            foreach (var file in new[] { saved + ".shown", saved })
            {
                using (var document = PdfReader.Open(file))
                {
                    Assert.Empty(Samples.ImagesDrawn(document.Pages[0]));
                    // Only the last page carries the stamp: 300 by 75 points, keeping the 400:100
                    // ratio, 20 points up, and centred on the 595-point width at x = (595 − 300) /
                    // 2 = 147.5.
                    Assert.Equal(new RectangleF((595 - 300) / 2f, 20, 300, 75), Samples.ImagesDrawn(document.Pages[1]).Single());
                }
            }
        }

        [Fact]
        public void SimpleButtonsMode_ShowsSignAndCancel_AndSignPlacesAndCloses()
        {
            // The scale is read inside the window, where the renderer exists, and used after it
            // closes.
            double scale = 0;
            var output = Samples.InWindow(c => { c.SetTabletProvider("Virtual"); c.SetSimpleButtonsMode(true); }, form =>
            {
                scale = Samples.Scale(Samples.Renderer(form));
                // Only Sign and Cancel stay visible, in that order.
                Assert.Equal(new[] { "tsbSign", "tsbCancel" }, Ui.Field<ToolStrip>(form, "toolStrip1").Items.Cast<ToolStripItem>().Where(i => i.Visible).Select(i => i.Name));
                // Sign both places and closes, so the returned output carries the result.
                Ui.Click(form, "tsbSign_Click");
            });
            var result = Result(output);

            Assert.Equal(1, result.Page);
            // 320 by 180 pixels, divided by the pixels per point, give the size in PDF points.
            Assert.Equal(320 / scale, result.PdfBoundsAdapt.Value.Width, 1.0);
            Assert.Equal(180 / scale, result.PdfBoundsAdapt.Value.Height, 1.0);
        }

        [Fact]
        public void FullScreenMode_OpensTheWindowMaximized()
        {
            // Built by hand instead of through InWindow, so WindowState can be read after Process
            // and before the window shows.
            Ui.Run(() =>
            {
                var component = new Component();
                component.LoadDocument(Convert.ToBase64String(Samples.TwoPagePdf()));
                component.SetFullScreenMode(true);
                // The form that the component holds in its private field.
                var form = Ui.Field<MainForm>(component, "form");
                form.Process();
                Assert.Equal(FormWindowState.Maximized, form.WindowState);
                // Cancel is registered before ShowDialog, which blocks until the window closes.
                Ui.When<MainForm>(shown => Ui.Click(shown, "tsbCancel_Click"));
                form.ShowDialog();
            });
        }

        [Fact]
        public void ShowFramesAndCalibrationFactor_DecideTheFrameAndTheClickPlacedSize()
        {
            // The same placement runs once with frames and once without.
            foreach (var showFrames in new[] { true, false })
            {
                Samples.InWindow(c => { c.SetTabletProvider("Virtual"); c.SetShowFramesMode(showFrames); c.SetCalibrationFactor(2); }, form =>
                {
                    var renderer = Samples.Renderer(form);
                    Samples.PlaceSignature(form, new Point(250, 200));
                    var placeholder = Samples.Current(form);
                    // The placeholder takes the signature's UI bounds at pixels per point times
                    // the calibration factor; a display width of 1190 gives 1190 / 595 × 2 = 4.
                    Assert.Equal(placeholder.Signature.GetSignatureBoundsUI(renderer.DisplayRectangle.Width / 595.0 * 2).Size, placeholder.Size);

                    using (var image = new Bitmap(placeholder.Width, placeholder.Height))
                    using (var gfx = Graphics.FromImage(image))
                    {
                        Ui.Call(placeholder, "signPanel_Paint", null, new PaintEventArgs(gfx, placeholder.ClientRectangle));
                        // The left edge at mid-height is blue exactly when frames are shown.
                        Assert.Equal(showFrames, image.GetPixel(0, placeholder.Height / 2).ToArgb() == Color.Blue.ToArgb());
                    }
                });
            }
        }

        [Fact]
        public void SaveDocument_DrawsEachSignatureInItsPlace_SignedWithTheCertificate()
        {
            var saved = Path.GetTempFileName();
            var places = new List<RectangleF>();
            Samples.InWindow(c => c.SetTabletProvider("Virtual"), form =>
            {
                // One signature on page 0, then the renderer moves to page 1 for the second.
                Samples.PlaceSignature(form, new Point(250, 200));
                Samples.Renderer(form).Page = 1;
                Samples.PlaceSignature(form, new Point(300, 300));
                foreach (var placeholder in Samples.Renderer(form).Controls.OfType<SignaturePlaceholder>().OrderBy(p => p.PdfBounds.Page))
                {
                    var b = placeholder.PdfBounds.Bounds;
                    // Flips each rectangle by moving Y to Y + Height and negating the height, so
                    // (X, 700, W, −60) becomes (X, 640, W, 60), the form the saved PDF is compared
                    // in.
                    places.Add(new RectangleF(b.X, b.Y + b.Height, b.Width, -b.Height));
                }
                // Saves the containers for both placeholders to the temp file.
                form.SaveDocument((IEnumerable<SignatureContainer>)Ui.Call(form, "GetSignatureContainers"), saved);
            });

            using (var document = PdfReader.Open(saved))
            {
                // Page 0 must carry exactly one annotation, whose rectangle matches the first
                // place and which has an appearance stream.
                var widget = document.Pages[0].Annotations.Cast<PdfSharp.Pdf.Annotations.PdfAnnotation>().Single();
                var rect = widget.Rectangle.ToXRect();
                Assert.Equal(places[0].X, rect.X, 1.0);
                Assert.Equal(places[0].Y, rect.Y, 1.0);
                Assert.Equal(places[0].Width, rect.Width, 1.0);
                Assert.NotNull(widget.Elements.GetDictionary("/AP"));

                // On page 1, the second signature must appear as an image drawn in the page
                // content, at the second place.
                var drawn = Samples.ImagesDrawn(document.Pages[1]).Single();
                Assert.Equal(places[1].X, drawn.X, 1.0);
                Assert.Equal(places[1].Y, drawn.Y, 1.0);
                Assert.Equal(places[1].Height, drawn.Height, 1.0);

                // The signature value is taken from the widget itself or, failing that, from its
                // parent field.
                var value = widget.Elements.GetDictionary("/V") ?? widget.Elements.GetDictionary("/Parent").Elements.GetDictionary("/V");
                var cms = new SignedCms();
                // /Contents holds the CMS bytes one per character, so each character is cast back
                // to a byte before decoding.
                cms.Decode(value.Elements.GetString("/Contents").Select(ch => (byte)ch).ToArray());
                // The signer must be the certificate in cert.pfx beside the executable, compared
                // by subject.
                var certificate = new X509Certificate2(Path.Combine(Core.Helper.DirectoryHelper.GetCurrentExecutableAssemblyDirectory(), "cert.pfx"), "certpassword");
                Assert.Equal(certificate.Subject, cms.SignerInfos[0].Certificate.Subject);
            }
        }
    }
}
