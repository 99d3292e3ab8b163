/*
 * Extends SignPenData with the two-bit type field decoded from bits 3–4 of each point record's
 * sixth byte.
 */
namespace rallaLin.Core.TabletProviders.ShenzhenTechnology {
    internal class ShenzhenTechnologySignPenData : SignPenData {
        public byte type { get; set; }
    }
}
