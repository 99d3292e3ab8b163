/*
 * Provider for Android tablets; CaptureSign always throws NotSupportedException.
 */
using System;

namespace rallaLin.Core.TabletProviders.Android {
    public class AndroidTabletProvider : TabletProvider {

        public override Signature CaptureSign(SignInfo signInfo) {
            throw new NotSupportedException();
        }

    }

}
