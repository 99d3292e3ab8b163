/*
 * Captures a signature from the USB pad through Fp430sApi and decodes the raw buffer into pen
 * samples. CaptureSign opens the device, fills a 1 MiB buffer, and closes the device before it
 * either returns or throws. parseSignaturePenData reads a 3-byte length header, cuts out the
 * trajectory bytes that start at offset 6, and skips their first four. It then splits the rest
 * into 6-byte records, and parsePoint turns each record into one sample.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using rallaLin.Core.TabletProviders.ShenzhenTechnologyTablet;

namespace rallaLin.Core.TabletProviders.ShenzhenTechnology {
    public class ShenzhenTechnologyTabletProvider : TabletProvider {
        private const int POINT_SIZE = 6;

        public override Signature CaptureSign(SignInfo signInfo) {
            var fp430sApi = new Fp430sApi();
            // The native calls report success as 0. Any other open result means no device, so the
            // method throws without calling close.
            if (fp430sApi.Api_USB_Open() == 0) {
                var signatureBinaryRawData = new byte[1024*1024];
                // Encryption type 0 and a timeout of 60000 are passed straight to the native call,
                // which writes into the pinned managed buffer.
                if (fp430sApi.Api_GetSignature(0, signatureBinaryRawData, 60000) == 0) {
                    fp430sApi.Api_USB_Close();
                    return new ShenzhenTechnologySignature(parseSignaturePenData(signatureBinaryRawData).Cast<SignPenData>().ToList());
                }
                fp430sApi.Api_USB_Close();
                throw new Exception("ShenzhenTechnology provider: singature was not captured");
            }
            throw new Exception("ShenzhenTechnology provider: device not found or some troubles with driver/USB port/etc");
        }

        private List<ShenzhenTechnologySignPenData> parseSignaturePenData(byte[] signatureBinaryRawData) {
            // The trajectory must hold at least four bytes, or RemoveRange throws, and length + 6
            // must fit inside the buffer.
            var trajectoryDataLength = getSignatureTrajectoryDataLength(signatureBinaryRawData);
            var trajectoryData = extractSignatureTrajectoryData(signatureBinaryRawData, trajectoryDataLength);
            trajectoryData.RemoveRange(0, 4);
            // Groups bytes by index / 6. With 256 trajectory bytes, 252 remain after the first
            // four are skipped, which gives 42 points. A trailing group shorter than six bytes
            // makes parsePoint throw.
            var grouped = trajectoryData.Select((b, i) => new {Index = i, Value = b}).GroupBy(x => x.Index/POINT_SIZE);
            return grouped.Select(point => point.Select(v => v.Value).ToList()).Select(point => parsePoint(point)).ToList();
        }

        private int getSignatureTrajectoryDataLength(byte[] signatureData) {
            // Rejects only buffers shorter than the six-byte header; the buffer used here is
            // always 1 MiB.
            if (signatureData.Length < 6) {
                throw new ArgumentException("size of signature data is incorrect");
            }

            // Reads the length as a 24-bit big-endian value, so the header bytes 0x00, 0x02, 0x1C
            // give 2×256 + 28 = 540.
            return (signatureData[0] * 256 * 256) + (signatureData[1] * 256) + signatureData[2];
        }

        private List<byte> extractSignatureTrajectoryData(byte[] binary, int length) {
            var result = new List<byte>();

            for (int i = 6; i < (length + 6); i++) {
                result.Add(binary[i]);
            }

            return result;
        }

        private ShenzhenTechnologySignPenData parsePoint(List<byte> point) {
            // X and Y are little-endian 16-bit values in bytes 0–3. Pressure is byte 4 plus the
            // low three bits of byte 5 times 256, which gives a range of 0–2047. With byte 5 =
            // 0x13, pressure is byte 4 + 768 and type is (0x10 >> 3) = 2.
            var penData = new ShenzhenTechnologySignPenData {
                                                                x = (ushort)((point[1] * 256) + point[0]), 
                                                                y = (ushort)((point[3] * 256) + point[2]),
                                                                pressure = (ushort)(point[4] + ((point[5] & 0x7) * 256)),
                                                                rdy = true,
                                                                type = (byte)((point[5] & 0x18) >> 3)
                                                            };
            // Marks a sample as pen-down only when it has pressure and type 2. The renderer breaks
            // strokes at any sample whose sw is 0.
            penData.sw = (byte)((penData.pressure > 0) && (penData.type == 2) ? 1 : 0);
            return penData;
        }
    }
}
