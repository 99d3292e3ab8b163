using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using rallaLin.Core.Helper;

namespace rallaLin
{
    /// <summary>
    /// Shows the component version, the id of the connected device a licence is issued for and
    /// that licence's state, and installs a licence file for that device.
    /// </summary>
    public partial class AboutForm : Form
    {
        private readonly string deviceId;

        public AboutForm()
        {
            InitializeComponent();
            deviceId = KnownDeviceHelper.Default.GetConnectedDeviceId();
            lblVersion.Text = "Версия компоненты: " + Assembly.GetExecutingAssembly().GetName().Version;
            lblDeviceId.Text = "Идентификатор устройства: " + deviceId;
            RefreshLicenseState();
        }

        private void RefreshLicenseState()
        {
            lblLicenseState.Text = LicenseHelper.ValidateLicense(deviceId, out var errors) ? "Лицензия действительна" : errors;
        }

        /// <summary>
        /// Copies the licence file (LicenseInfo XML) to the device's place in the Licensing
        /// folder, then shows the new state.
        /// </summary>
        internal void InstallLicense(string licenseFile)
        {
            var fileName = LicenseHelper.GetFileName(deviceId);
            Directory.CreateDirectory(Path.GetDirectoryName(fileName));
            File.Copy(licenseFile, fileName, true);
            RefreshLicenseState();
        }

        private void bInstallLicense_Click(object sender, EventArgs e)
        {
            using (var dialog = new OpenFileDialog { Filter = "Файл лицензии|*.reginfo|Все файлы|*.*" })
            {
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    InstallLicense(dialog.FileName);
                }
            }
        }
    }
}
