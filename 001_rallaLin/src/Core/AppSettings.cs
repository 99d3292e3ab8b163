using rallaLin.Core.Stamp;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Drawing;
using System.Reflection;

namespace rallaLin.Core
{
    /// <summary>
    /// Class for application settings that you want to keep after applications shut down
    /// This class is partially singleton
    /// </summary>
    public class AppSettings
    {
        /// <summary>
        /// Backing field for Instance; it stays null until first read and again after Clear.
        /// </summary>
        private static AppSettings instance;

        /// <summary>
        /// Default tablet that is selected after application start
        /// </summary>
        public string TabletProvider { get; private set; }

        /// <summary>
        /// Source of capture of the selected tablet.
        /// If TabletMode is set to TabletDevice mode then use actual signature device to get signatures
        /// If it is set to VirtualDevice then read all signatures from folder
        /// </summary>
        public string TabletMode { get; private set; }

        /// <summary>
        /// Folder with virtual signature images, used when TabletProvider is set to "VirtualDevice"
        /// </summary>
        public string VirtualSignaturePath { get; private set; }

        /// <summary>
        /// Font type of text to be rendered around the signatures when they are placed in the PDF
        /// </summary>
        public Font TabletFont { get; private set; }

        /// <summary>
        /// Only this flag, and none of the placeholder, image or stamp defaults, is read by Load
        /// and written by Save.
        /// </summary>
        public bool ShowFrames { get; private set; }

        /// <summary>
        /// Configuration of page and location area where the signature should be placed in the PDF output
        /// </summary>
        public SignDefaultPlaceholder DefaultSignaturePlaceholder { get; private set; }

        /// <summary>
        /// The default signature if you only want to sign using a specific signature in PDF
        /// </summary>
        public byte[] DefaultSignatureImage { get; private set; }

        /// <summary>
        /// List of sign results which would be rendered at first or are rendered in virtual signature mode
        /// </summary>
        public List<SignResult> DefaultSignatures { get; private set; }

        /// <summary>
        /// The default sticker if you only want to sign using a specific sticker in PDF
        /// </summary>
        public byte[] DefaultStampImage { get; private set; }

        /// <summary>
        /// Hide additional buttons for set sign coordinates and set sign key
        /// </summary>
        public bool DefaultSimpleButtonMode { get; private set; }

        /// <summary>
        /// Set only through SetFullScreenMode and not persisted, so it starts false after each
        /// Load.
        /// </summary>
        public bool DefaultFullScreenMode { get; private set; }

        /// <summary>
        /// Factor to calibrate touch tablets
        /// </summary>
        public double CalibrationFactor { get; private set; } = 1;

        /// <summary>
        /// Signature thickness in pixels
        /// </summary>
        public double SignatureThickness { get; private set; }

        /// <summary>
        /// Singleton instance
        /// </summary>
        public static AppSettings Instance => instance = instance ?? Load();

        /// <summary>
        /// Empty class constructor
        /// </summary>
        public AppSettings()
        { }

        /// <summary>
        /// The setters below change only the in-memory singleton; of these values only font,
        /// calibration factor, tablet and frame settings reach the config file, and only when Save
        /// is called.
        /// </summary>
        internal void AddDefaultSignaturePlaceholder(SignDefaultPlaceholder signaturePlaceholder)
        {
            DefaultSignaturePlaceholder = signaturePlaceholder;
        }

        internal void AddDefaultSignature(byte[] signatureImage)
        {
            DefaultSignatureImage = signatureImage;
        }

        internal void LoadSignatures(List<SignResult> signatures)
        {
            DefaultSignatures = signatures;
        }

        internal void AddStampImage(byte[] stampImage)
        {
            DefaultStampImage = stampImage;
        }

        internal void AddStampText(StampInfo stampInfo, bool transparent)
        {
            // The stamp text is rendered to an image now, replacing any stamp image set before.
            DefaultStampImage = StampBuilder.GenerateImage(stampInfo, transparent);
        }

        internal void SetFullScreenMode(bool fullScreenMode)
        {
            DefaultFullScreenMode = fullScreenMode;
        }

        internal void SetSimpleButtonsMode(bool simpleButtonMode)
        {
            DefaultSimpleButtonMode = simpleButtonMode;
        }

        internal void SetTabletFont(string font)
        {
            // An unparsable font string throws here, and a converter result that is not a Font
            // leaves TabletFont null.
            TabletFont = TypeDescriptor.GetConverter(typeof(Font)).ConvertFromString(font) as Font;
        }

        internal void SetCalibrationFactor(double calibrationFactor)
        {
            CalibrationFactor = calibrationFactor;
        }

        internal void SetShowFramesMode(bool showFrames)
        {
            ShowFrames = showFrames;
        }

        internal void SetSignatureThickness(double thickness)
        {
            SignatureThickness = thickness;
        }

        /// <summary>
        /// Event raised when the tablet provider is changed
        /// </summary>
        public event EventHandler TabletProviderChanged;

        internal void SetTabletProvider(string tabletProvider, params string[] parameters)
        {
            TabletProvider = tabletProvider;

            // Parameters are positional: the first is the tablet mode, the second the virtual
            // signature folder. Missing ones keep their previous values.
            if (parameters.Length > 0)
                TabletMode = parameters[0];

            if (parameters.Length > 1)
                VirtualSignaturePath = parameters[1];

            TabletProviders.TabletProviderFactory.CleanCurrentTabletProvider();

            // Raised after all three values are set, so handlers see the new mode and path
            // together.
            TabletProviderChanged?.Invoke(this, null);
        }

        /// <summary>
        /// Reads the settings from the configuration file of the library that invokes esign
        /// </summary>
        public static AppSettings Load()
        {
            try
            {
                // The config file belongs to this library's assembly, not the host executable, so
                // settings go with the DLL.
                Configuration config = ConfigurationManager.OpenExeConfiguration(new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath);

                // A missing key gives a null setting and so an exception, as does a bad font,
                // number or boolean; any such failure drops every setting.
                AppSettings appSettings = new AppSettings
                {
                    TabletFont = TypeDescriptor.GetConverter(typeof(Font)).ConvertFromString(config.AppSettings.Settings["TabletFont"].Value) as Font,
                    TabletMode = config.AppSettings.Settings["TabletMode"].Value,
                    TabletProvider = config.AppSettings.Settings["TabletProvider"].Value,
                    VirtualSignaturePath = config.AppSettings.Settings["VirtualSignaturePath"].Value,
                    CalibrationFactor = double.Parse(config.AppSettings.Settings["CalibrationFactor"].Value),
                    ShowFrames = bool.Parse(config.AppSettings.Settings["ShowFrames"].Value)
                };

                return appSettings;
            }
            catch
            {
                // On any failure the defaults apply: CalibrationFactor 1, thickness 0, no font and
                // no provider.
                return new AppSettings();
            }
        }

        /// <summary>
        /// Saves the configuration as a local library file
        /// </summary>
        /// <param name="appSettings"></param>
        public static void Save(AppSettings appSettings)
        {
            try
            {
                Configuration config = ConfigurationManager.OpenExeConfiguration(new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath);
                // Assigning to an indexer result that is null throws, so Save only updates keys
                // already present in the file; it never adds them.
                config.AppSettings.Settings["TabletFont"].Value = TypeDescriptor.GetConverter(typeof(Font)).ConvertToString(appSettings.TabletFont);
                config.AppSettings.Settings["TabletMode"].Value = appSettings.TabletMode;
                config.AppSettings.Settings["TabletProvider"].Value = appSettings.TabletProvider;
                config.AppSettings.Settings["VirtualSignaturePath"].Value = appSettings.VirtualSignaturePath;
                config.AppSettings.Settings["CalibrationFactor"].Value = appSettings.CalibrationFactor.ToString();
                config.AppSettings.Settings["ShowFrames"].Value = appSettings.ShowFrames.ToString();
                // Modified mode writes only the changed values; RefreshSection makes later reads
                // in this process see them.
                config.Save(ConfigurationSaveMode.Modified);
                ConfigurationManager.RefreshSection(config.AppSettings.SectionInformation.Name);
            }
            catch { }
        }

        /// <summary>
        /// Resets singleton configuration instance 
        /// </summary>
        public static void Clear()
        {
            instance = null;
            TabletProviders.TabletProviderFactory.CleanCurrentTabletProvider();
        }
    }
}
