namespace rallaLin.Core.Licensing
{
    
    /// <summary>
    /// Class using to keep serialized the Public key and License key together
    /// </summary>
    public class LicenseInfo
    {
        /// <summary>
        ///  Public key
        /// </summary>
        public string PublicKey { get; set; }

        /// <summary>
        ///  License key
        /// </summary>
        public string License { get; set; }
    }
}
