/*
 * Chooses and caches the capture backend named by AppSettings.Instance.TabletProvider and holds
 * the display names for the settings UI. CurrentTabletProvider creates the provider on its first
 * read and returns the same instance until CleanCurrentTabletProvider clears the cache. A changed
 * setting therefore only takes effect after that call.
 */
using System.Collections.Generic;
using rallaLin.Core.TabletProviders.Android;
using rallaLin.Core.TabletProviders.FileSystem;
using rallaLin.Core.TabletProviders.ShenzhenTechnology;
using rallaLin.Core.TabletProviders.TouchScreen;
using rallaLin.Core.TabletProviders.Virtual;
using rallaLin.Core.TabletProviders.Wacom;

namespace rallaLin.Core.TabletProviders {
    public static class TabletProviderFactory {
        /// <summary>
        /// These keys are compared against the settings value in CreateTabletProvider and are also
        /// used as keys of TabletProviderNames.
        /// </summary>
        public const string ANDROID_PROVIDER = "Android";
        public const string WACOM_PROVIDER = "Wacom";
        public const string VIRTUAL_PROVIDER = "Virtual";
        public const string SHENZHEN_PROVIDER = "Shenzhen";
        public const string TOUCH_SCREEN_PROVIDER = "TouchScreen";
        public const string FILE_SYSTEM_PROVIDER = "FileSystem";
        public const string SIMPLE_SIGNATURE_PROVIDER = "SimpleSignature";

        /// <summary>
        /// Display names for the settings UI.
        /// </summary>
        public static IDictionary<string, string> TabletProviderNames = new Dictionary<string, string> {
            { ANDROID_PROVIDER, "Приложение для Android" },
            { WACOM_PROVIDER, "Wacom STU/DTU" },
            { SHENZHEN_PROVIDER, "SZFP FP430S" },
            { TOUCH_SCREEN_PROVIDER, "Тач-скрин" },
            { FILE_SYSTEM_PROVIDER, "Файловая система"},
            { SIMPLE_SIGNATURE_PROVIDER, "Простая электронная подпись"},
            { VIRTUAL_PROVIDER, "Виртуальный планшет"},
        };

        /// <summary>
        /// Null means no provider has been created since start-up or since the last clean.
        /// </summary>
        private static TabletProvider _currentTabletProvider = null;
        public static TabletProvider CurrentTabletProvider {
            get {
                // The setting is read only when the cache is empty.
                var result = _currentTabletProvider ?? CreateTabletProvider();
                _currentTabletProvider = result;
                return result;
            }
        }

        /// <summary>
        /// The settings string is compared exactly, including case.
        /// </summary>
        private static TabletProvider CreateTabletProvider() {
            switch (AppSettings.Instance.TabletProvider) {
                case ANDROID_PROVIDER:
                    return new AndroidTabletProvider();
                case WACOM_PROVIDER:
                    return new WacomSignatureTabletProvider();
                case SHENZHEN_PROVIDER:
                    return new ShenzhenTechnologyTabletProvider();
                case TOUCH_SCREEN_PROVIDER:
                    return new TouchScreenTabletProvider();
                case FILE_SYSTEM_PROVIDER:
                    return new FileSystemTabletProvider();
                case SIMPLE_SIGNATURE_PROVIDER:
                    return new SimpleSignature.SimpleSignatureTabletProvider();
                // VIRTUAL_PROVIDER, along with any unknown or missing setting, falls through to
                // the virtual provider, built with the mode and path read from settings at this
                // moment.
                default:
                    return new VirtualTabletProvider(AppSettings.Instance.TabletMode, AppSettings.Instance.VirtualSignaturePath);
            }
        }

        /// <summary>
        /// The next read of CurrentTabletProvider rebuilds the provider from the settings as they
        /// are then.
        /// </summary>
        public static void CleanCurrentTabletProvider() {
            _currentTabletProvider = null;
        }
    }
}
