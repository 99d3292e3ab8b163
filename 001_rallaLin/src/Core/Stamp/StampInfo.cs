/*
 * Input for a stamp: file name, hash, size, creation and modification dates, and the signers drawn
 * as table rows.
 */
using System;
using System.Collections.Generic;

namespace rallaLin.Core.Stamp
{
    public class StampInfo
    {
        public string Name { get; set; }
        public string Hash { get; set; }
        public long Size { get; set; }
        public DateTime CreationDate { get; set; }
        public DateTime ModificationDate { get; set; }
        public List<SignerInfo> Signers { get; set; }
    }
}
