/*
 * Data for one signer row of a stamp: name, position, user name and sign date.
 */
using System;

namespace rallaLin.Core.Stamp
{
    public class SignerInfo
    {
        public string Name { get; set; }
        public string Position { get; set; }
        public string UserName { get; set; }
        public DateTime SignDate { get; set; }
    }
}
