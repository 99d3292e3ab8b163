/*
 * Selects tablet providers by name through Component.SetTabletProvider, then reads the provider
 * held in TabletProviderFactory.CurrentTabletProvider and checks what it captures or how it fails.
 * Capture is the common path for this: a fresh Component sets the provider, and the factory's
 * current provider then captures for an empty SignInfo. The current provider is shared static
 * state, so each test sets it itself before using it. Tests that open windows or dialogs run
 * inside Ui.Run or Samples.InWindow, where actions registered beforehand with Ui.When play the
 * user inside each modal loop.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using rallaLin.Core;
using rallaLin.Core.Helpers;
using rallaLin.Core.TabletProviders;
using rallaLin.Core.TabletProviders.FileSystem;
using rallaLin.Core.TabletProviders.ShenzhenTechnology;
using rallaLin.Core.TabletProviders.TouchScreen;
using rallaLin.Core.TabletProviders.Virtual;
using rallaLin.UserControls;
using Xunit;

namespace rallaLin.Tests
{
    /// <summary>
    /// The tablet providers as SetTabletProvider and the factory choose them, and the settings
    /// that rallaLin.dll.config ships.
    /// </summary>
    public class ProviderTests
    {
        private static Signature Capture(string provider)
        {
            // Replaces the factory's shared provider first, so the capture comes from the named
            // provider whatever an earlier test left cached there.
            new Component().SetTabletProvider(provider);
            return TabletProviderFactory.CurrentTabletProvider.CaptureSign(new SignInfo());
        }

        [Fact]
        public void Load_GivesTheShippedSettings()
        {
            // Each assertion pins one value of the shipped config file, so a changed default such
            // as the TouchScreen provider or the 12-point font fails here.
            var settings = AppSettings.Load();

            Assert.Equal("TouchScreen", settings.TabletProvider);
            Assert.Equal("VirtualTablet_FileSignature", settings.TabletMode);
            Assert.Equal("VirtualSignature.xml", settings.VirtualSignaturePath);
            Assert.Equal(1, settings.CalibrationFactor);
            Assert.True(settings.ShowFrames);
            Assert.Equal(12, settings.TabletFont.Size);
        }

        [Fact]
        public void SetTabletProvider_ReplacesTheCachedProvider()
        {
            var component = new Component();
            component.SetTabletProvider("Android");
            Assert.IsType<Core.TabletProviders.Android.AndroidTabletProvider>(TabletProviderFactory.CurrentTabletProvider);

            // If the second call kept the cached Android instance, this type check would fail, so
            // it proves the cache is replaced.
            component.SetTabletProvider("Virtual");
            Assert.IsType<VirtualTabletProvider>(TabletProviderFactory.CurrentTabletProvider);
        }

        [Fact]
        public void VirtualProvider_GivesThePenDataOfItsMode()
        {
            // Each mode gets its own provider instance, and only the file mode is given a path; a
            // null SignInfo is passed to every capture.
            var fixedPoints = ((VirtualSignature)new VirtualTabletProvider("VirtualTablet_StaticSignature", null).CaptureSign(null)).PenData;
            var random = ((VirtualSignature)new VirtualTabletProvider("VirtualTablet_RandomSignature", null).CaptureSign(null)).PenData;
            var shipped = ((VirtualSignature)new VirtualTabletProvider("VirtualTablet_FileSignature", "VirtualSignature.xml").CaptureSign(null)).PenData;

            // The static mode gives these four points in this order, with x running from 1000 to
            // 6000 at y 3200 and 3700.
            Assert.Equal(new[] { "1000,3200", "6000,3200", "1000,3700", "6000,3700" }, fixedPoints.Select(p => p.x + "," + p.y));
            // The random mode's point count and coordinates are only checked against inclusive
            // ranges: 5 to 19 points, each coordinate 100 to 899.
            Assert.InRange(random.Count, 5, 19);
            Assert.All(random, p => { Assert.InRange(p.x, 100, 899); Assert.InRange(p.y, 100, 899); });
            // No VirtualSignature.xml sits beside the executable, so the eight points below are
            // not read from a file in that directory.
            Assert.False(File.Exists(Path.Combine(Core.Helper.DirectoryHelper.GetCurrentExecutableAssemblyDirectory(), "VirtualSignature.xml")));
            Assert.Equal(8, shipped.Count);
            // Exactly one of the eight points has sw 0.
            Assert.Equal(1, shipped.Count(p => p.sw == 0));
        }

        [Fact]
        public void WacomProvider_WithoutAnSdkLicence_FailsWithTheLicenceError()
        {
            // Assert.Throws matches the exact type Exception, so a derived exception type would
            // fail this test.
            var error = Assert.Throws<Exception>(() => Capture("Wacom"));
            Assert.Equal("Wacom Signature SDK: licence key not exist or expired", error.Message);
        }

        [Fact]
        public void ShenzhenProvider_ParsesThePadsRecord_OrFindsNoDevice()
        {
            // x, y, pressure, type: pen down only with pressure and type 2.
            var points = new[] { (100, 200, 50, 2), (900, 600, 80, 2), (500, 400, 0, 2), (700, 300, 40, 1), (1200, 800, 300, 2) };
            // The record's trajectory opens with four zero bytes, followed by six bytes per point.
            var trajectory = new List<byte> { 0, 0, 0, 0 };
            foreach (var (x, y, pressure, type) in points)
            {
                // Each point is packed little-endian: x low and high, y low and high, pressure
                // low, then pressure's high bits with type shifted left by 3; for (1200, 800, 300,
                // 2) this gives B0 04 20 03 2C and 1 | 16 = 17.
                trajectory.AddRange(new[] { (byte)x, (byte)(x >> 8), (byte)y, (byte)(y >> 8), (byte)pressure, (byte)((pressure >> 8) | (type << 3)) });
            }
            var record = Path.GetTempFileName();
            // The six-byte header carries the trajectory length in its third byte: 4 + 5 × 6 = 34,
            // which fits only while the trajectory stays under 256 bytes.
            File.WriteAllBytes(record, new byte[] { 0, 0, (byte)trajectory.Count, 0, 0, 0 }.Concat(trajectory).ToArray());

            // The variable points the provider at the record; clearing it right after the capture
            // leaves the final capture of this test with no record to read.
            Environment.SetEnvironmentVariable("FP430S_SIGNATURE_FILE", record);
            var signature = Assert.IsType<ShenzhenTechnologySignature>(Capture("Shenzhen"));
            Environment.SetEnvironmentVariable("FP430S_SIGNATURE_FILE", null);

            // x, y and pressure come back unchanged, including the zero-pressure point and the
            // type-1 point.
            Assert.Equal(points.Select(p => p.Item1 + "," + p.Item2 + "," + p.Item3), signature.PenData.Select(p => p.x + "," + p.y + "," + p.pressure));
            // The third point drops out on zero pressure and the fourth on type 1, so sw reads 1,
            // 1, 0, 0, 1.
            Assert.Equal(new byte[] { 1, 1, 0, 0, 1 }, signature.PenData.Select(p => p.sw));
            using (var image = new Bitmap(new MemoryStream(signature.GetBytes())))
            {
                // The PNG that GetBytes writes has the size of the UI bounds at factor 1, pinned
                // here at 391 by 213.
                Assert.Equal(signature.GetSignatureBoundsUI(1).Size, image.Size);
                Assert.Equal(new Size(391, 213), image.Size);
            }
            // With the variable cleared, the provider throws an Exception whose message contains
            // "device not found".
            Assert.Contains("device not found", Assert.Throws<Exception>(() => Capture("Shenzhen")).Message);
        }

        [Fact]
        public void TouchScreenArea_DrawsStrokesAsWideAsTheThicknessSet()
        {
            // The thickness is set through a separate Component, yet the area created afterwards
            // must use it.
            new Component().SetSignatureThickness(6);
            var area = new TouchScreenSignatureArea();
            var pictureBox = Ui.Field<PictureBox>(area, "pictureBox1");
            Ui.Call(area, "pictureBox1_MouseDown", pictureBox, new MouseEventArgs(MouseButtons.Left, 1, 100, 100, 0));
            // A straight horizontal drag from (100,100) to (300,100), sent to the private handlers
            // by reflection.
            Ui.Call(area, "pictureBox1_MouseMove", pictureBox, new MouseEventArgs(MouseButtons.Left, 0, 300, 100, 0));

            var image = (Bitmap)area.GetImage();
            // Counts, at column 200 in the middle of the stroke, the rows from 80 to 119 whose
            // alpha exceeds 128; a width of 6 is accepted within one row either way.
            var rows = Enumerable.Range(80, 40).Count(y => image.GetPixel(200, y).A > 128);
            Assert.InRange(rows, 5, 7);
        }

        [Fact]
        public void TouchScreenProvider_Cancelled_AddsNoPlaceholder()
        {
            Samples.InWindow(c => c.SetTabletProvider("TouchScreen"), form =>
            {
                // Cancel is registered before the placement, because placing opens the modal
                // signing dialog and the click can only run inside that dialog's message loop.
                Ui.When<TouchScreenSignatureArea>(area => area.CancelButton.PerformClick());
                Samples.PlaceSignature(form, new Point(250, 200));
                Assert.Empty(Samples.Renderer(form).Controls.OfType<SignaturePlaceholder>());
                // A cancelled capture leaves neither a placeholder on the renderer nor a current
                // placeholder.
                Assert.Null(Samples.Current(form));
            });
        }

        [Fact]
        public void FileSystemProvider_GivesTheChosenImage()
        {
            // A blank 140 by 70 PNG under a fixed name in the temp directory.
            var file = Path.Combine(Path.GetTempPath(), "signature.png");
            using (var image = new Bitmap(140, 70))
            {
                image.Save(file, ImageFormat.Png);
            }
            Ui.Run(() =>
            {
                // The choice is registered before the capture, whose file dialog is modal and
                // would otherwise wait for input.
                Ui.ChooseFile(file);
                var signature = Assert.IsType<FileSystemSignature>(Capture("FileSystem"));
                // The bounds are the image's pixel size, starting at the origin.
                Assert.Equal(new RectangleF(0, 0, 140, 70), signature.GetSignatureBounds());
            });
        }

        [Fact]
        public void AndroidProvider_PlacesA160x90BoxWithNoImage()
        {
            Samples.InWindow(c => c.SetTabletProvider("Android"), form =>
            {
                Samples.PlaceSignature(form, new Point(200, 150));
                var result = XmlHelper.FromXmlString<SignResult>(form.GetResult());

                // The box's top-left corner is the click point, and its size is 160 by 90 pixels.
                Assert.Equal(new Rectangle(200, 150, 160, 90), Samples.Current(form).Bounds);
                Assert.Null(result.ImageBase64);
                // 160 pixels are divided by Samples.Scale, the pixels per PDF point, to give the
                // width in points; with a scale of 0.8 that is 200 points, within a tolerance of
                // one.
                Assert.Equal(160 / Samples.Scale(Samples.Renderer(form)), result.PdfBoundsAdapt.Value.Width, 1.0);
            });
        }

        [Fact]
        public void SimpleSignatureProvider_SignClosesTheWindowWithOK()
        {
            // Sign closes the window itself, so InWindow does not click Cancel; the first run uses
            // mode 0 and the second mode 1.
            var full = Samples.InWindow(c => c.SetTabletProvider("SimpleSignature"), form => Ui.Click(form, "tsbSign_Click"));
            var imageOnly = Samples.InWindow(c => c.SetTabletProvider("SimpleSignature"), form => Ui.Click(form, "tsbSign_Click"), 1);

            // The two modes report different Error texts: mode 0 says no signature was added,
            // while mode 1 says the sign button was pressed.
            Assert.Equal("Подпись не добавлена", XmlHelper.FromXmlString<SignResult>(full).Error);
            Assert.Equal("Нажата кнопка подписать", XmlHelper.FromXmlString<SignResult>(imageOnly).Error);
        }
    }
}
