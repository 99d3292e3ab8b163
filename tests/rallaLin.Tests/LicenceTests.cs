/*
 * These tests run LicenseHelper.ValidateLicense against licence files written per device id, and
 * check the failure text for each kind of bad input. RegInfo writes the file as LicenseInfo XML,
 * taking the public key from the test certificate when asked to. No licence here carries a valid
 * signature, so the window opens with its editing buttons disabled. The About dialog shows the
 * licence state and, through InstallLicense, copies a chosen file into the device's licence path
 * and checks it again. Each test deletes the licence file it made in finally, so later tests still
 * find no licence.
 */
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using rallaLin.Core.Helper;
using rallaLin.Core.Helpers;
using rallaLin.Core.Licensing;
using Xunit;

namespace rallaLin.Tests
{
    /// <summary>
    /// The licence check behind the toolbar, and the dialog that installs a licence. No valid
    /// licence exists, so every check here fails, each with its own reason.
    /// </summary>
    public class LicenceTests
    {
        /// <summary>
        /// This is a marker, not a key: RegInfo swaps it for the certificate's public key.
        /// </summary>
        private const string CertificateKey = "certificate's public key";

        /// <summary>
        /// A licence for the device, in force until 2099, whose signature is not one.
        /// </summary>
        private const string UnsignedLicence = "<License><Customer><Name>{0}</Name></Customer><Expiration>2099-01-01T00:00:00Z</Expiration><Signature>AAAA</Signature></License>";

        /// <summary>
        /// ToXmlString(false) gives only the public RSAKeyValue, which is the form the licence
        /// signature check reads.
        /// </summary>
        private static string RegInfo(string publicKey, string license)
        {
            var certificate = new X509Certificate2(Path.Combine(DirectoryHelper.GetCurrentExecutableAssemblyDirectory(), "cert.pfx"), "certpassword");
            return new LicenseInfo
            {
                PublicKey = publicKey == CertificateKey ? certificate.PublicKey.Key.ToXmlString(false) : publicKey,
                License = license
            }.ToXmlString();
        }

        private static ToolStripItem Button(MainForm form, string name) => Ui.Field<ToolStripItem>(form, name);

        [Theory]
        [InlineData(null, null, "Отсутствует файл лицензии")]
        [InlineData(null, "licence", "Отсутствуют данные о публичном ключе")]
        [InlineData(CertificateKey, null, "Отсутствуют данные о лицензии")]
        [InlineData(CertificateKey, "not a licence", "При чтении лицензии произошла ошибка")]
        [InlineData(CertificateKey, UnsignedLicence, "The licence signature is invalid")]
        [InlineData(CertificateKey, "<License><Customer><Name>another device</Name></Customer><Expiration>2000-01-01</Expiration><Signature>AAAA</Signature></License>", "The licence has expired")]
        public void ValidateLicense_FailsWithItsReason(string publicKey, string license, string reason)
        {
            // The id comes from a hash of the row's inputs, so rows use different file names. With
            // both inputs null it hashes the empty string.
            var deviceId = "TEST-" + (publicKey + license).GetHashCode().ToString("X");
            var file = LicenseHelper.GetFileName(deviceId);
            // With no key and no licence no file is written, which gives the missing-file reason.
            if (publicKey != null || license != null)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                // string.Format puts the device id into {0}. Texts without {0} pass through
                // unchanged, so the expired row keeps "another device" as its customer.
                File.WriteAllText(file, RegInfo(publicKey, license == null ? null : string.Format(license, deviceId)));
            }
            try
            {
                // failLog collects every failure, so the expired row also has to show the
                // not-this-device failure, and the other rows must not show it.
                Assert.False(LicenseHelper.ValidateLicense(deviceId, out var failLog));
                Assert.Contains(reason, failLog);
                Assert.Equal(license != null && license.Contains("another device"), failLog.Contains(new NotThisDeviceLicenseFailure().Message));
            }
            finally
            {
                // Runs even when a check fails; File.Delete does not throw for a file that does
                // not exist.
                File.Delete(file);
            }
        }

        [Fact]
        public void WithoutALicence_TheWindowOpensWithSignEraseSaveAndCancelDisabled()
        {
            foreach (var provider in new[] { "TouchScreen", "Virtual" })
            {
                Samples.InWindow(c => c.SetTabletProvider(provider), form =>
                {
                    var name = provider == "Virtual" ? "Виртуальный планшет" : "Тач-скрин";
                    Assert.Equal("Подписание документа. Текущий тип: " + name, form.Text);
                    // Without a licence Sign, Erase, Save and Cancel are disabled, while Save to
                    // PDF and About stay enabled.
                    Assert.Equal(new[] { false, false, false, false, true, true },
                        new[] { "tsbSign", "tsbErase", "tsbSave", "tsbCancel", "tsbSaveToPDF", "tsbAbout" }.Select(b => Button(form, b).Enabled));
                });
            }
        }

        [Fact]
        public void About_ShowsVersionDeviceAndLicenceState_AndInstallsALicenceFile()
        {
            var deviceId = KnownDeviceHelper.Default.GetConnectedDeviceId();
            var installed = LicenseHelper.GetFileName(deviceId);
            // A temp file holds the licence handed to InstallLicense; the installed copy goes to
            // the device's own path.
            var chosen = Path.GetTempFileName();
            File.WriteAllText(chosen, RegInfo(CertificateKey, string.Format(UnsignedLicence, deviceId)));
            try
            {
                Samples.InWindow(c => { }, form =>
                {
                    Ui.When<AboutForm>(about =>
                    {
                        var state = Ui.Field<Label>(about, "lblLicenseState");
                        Assert.Contains(new Component().GetComponentVersion(), Ui.Field<Label>(about, "lblVersion").Text);
                        Assert.Contains(deviceId, Ui.Field<Label>(about, "lblDeviceId").Text);
                        Assert.Contains("Отсутствует файл лицензии", state.Text);

                        // Installing copies the file byte for byte and checks again, so the state
                        // moves from no file to a bad signature.
                        about.InstallLicense(chosen);
                        Assert.Equal(File.ReadAllText(chosen), File.ReadAllText(installed));
                        Assert.Contains("The licence signature is invalid", state.Text);
                        about.Close();
                    });
                    // The About handler runs while the dialog is open. After it closes, Sign is
                    // still disabled because the installed licence fails.
                    Ui.Click(form, "tsbAbout_Click");
                    Assert.False(Button(form, "tsbSign").Enabled);
                });
            }
            finally
            {
                // Removing the installed licence keeps the no-licence state for the other tests.
                File.Delete(installed);
            }
        }
    }
}
