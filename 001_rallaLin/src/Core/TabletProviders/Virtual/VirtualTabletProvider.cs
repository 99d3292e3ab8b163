/*
 * Produces a VirtualSignature from pen samples without any hardware. The mode chosen at
 * construction decides whether the samples are a fixed Z-shaped stroke, random points, or an XML
 * file. The file is looked up first as given, then next to the executable, and then as an embedded
 * resource.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using rallaLin.Core.Extensions;
using rallaLin.Core.Helpers;

namespace rallaLin.Core.TabletProviders.Virtual {
    public class VirtualTabletProvider : TabletProvider {
        private readonly string _tabletMode;
        private readonly string _signaturePath;
        public VirtualTabletProvider(string tabletMode, string signaturePath) {
            this._tabletMode = tabletMode;
            this._signaturePath = signaturePath;
        }

        public override Signature CaptureSign(SignInfo signInfo) {
            var resultPenData = new List<SignPenData>();
            // An unknown mode gives no pen data, from which no signature image can be built.
            switch (_tabletMode) {
                case "VirtualTablet_StaticSignature":
                    // The four pen-down points are joined in order, giving top edge, diagonal, and
                    // bottom edge. The bounds are 5000×500, so the bitmap is 123×12 at zoom 1.
                    resultPenData.Add(new SignPenData { x = 1000, y = 3200, pressure = 1, rdy = true, sw = 1 });
                    resultPenData.Add(new SignPenData { x = 6000, y = 3200, pressure = 10, rdy = true, sw = 1 });
                    resultPenData.Add(new SignPenData { x = 1000, y = 3700, pressure = 10, rdy = true, sw = 1 });
                    resultPenData.Add(new SignPenData { x = 6000, y = 3700, pressure = 1, rdy = true, sw = 1 });
                    break;
                case "VirtualTablet_RandomSignature":
                    var rand = new Random();
                    var width = 1000;
                    var maxPressure = 100;
                    // The bound is drawn again on each pass, so the loop always adds at least 5
                    // points and never more than 19.
                    for (int i = 0; i < 5 + rand.Next(15); i++) {
                        // Next's upper limit is exclusive, so both coordinates fall in 100–899 and
                        // pressure falls in 0–99.
                        var x = rand.Next((int)(width * 0.1f), (int)(width * 0.9f));
                        var y = rand.Next((int)(width * 0.1f), (int)(width * 0.9f));
                        resultPenData.Add(new SignPenData {x = (ushort) x, y = (ushort) y, pressure = (ushort) rand.Next(maxPressure), rdy = true, sw = 1});
                    }
                    break;
                case "VirtualTablet_FileSignature":
                    // The path is first tried as given, which covers absolute paths and paths
                    // relative to the working directory.
                    if (File.Exists(_signaturePath)) { 
                        resultPenData = XmlHelper.FromXml<SignPenData[]>(_signaturePath).ToList();
                    }
                    else {
                        var curDir = Helper.DirectoryHelper.GetCurrentExecutableAssemblyDirectory();
                        if (File.Exists(Path.Combine(curDir, _signaturePath))) {
                            resultPenData = XmlHelper.FromXml<SignPenData[]>(Path.Combine(curDir, _signaturePath)).ToList();
                        }
                        else {
                            // Last resort: the same name is read from this assembly's resources
                            // and passed to the same XML helper.
                            resultPenData = XmlHelper.FromXml<SignPenData[]>(this.GetType().Assembly.ReadResource(_signaturePath)).ToList();
                        }
                    }
                    break;
            }

            // An empty list reaches RenderImage, and the existing comment there describes the
            // result.
            return new VirtualSignature(resultPenData);
        }
    }
}
