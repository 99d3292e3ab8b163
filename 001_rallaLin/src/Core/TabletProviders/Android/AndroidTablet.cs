/*
 * Android tablet that only passes its device id on to Tablet.
 */
namespace rallaLin.Core.TabletProviders.Android {

    public class AndroidTablet : Tablet {

        public AndroidTablet(string deviceId) : base(deviceId) {
        }

    }

}
