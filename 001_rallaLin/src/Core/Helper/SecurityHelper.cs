/*
 * Loads the signing certificate from cert.pfx next to this assembly and stores its private key in
 * the current user's key set; if the password setting is missing, a null password is passed.
 */
using System;
using System.Configuration;
using System.IO;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;

namespace rallaLin.Core.Helper
{
    public static class SecurityHelper
    {
        public static X509Certificate2 GetCertificate()
        {
           // The key file's password is the CertificatePassword setting of this library's config.
           var config = ConfigurationManager.OpenExeConfiguration(new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath);
           return new X509Certificate2(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "cert.pfx"), config.AppSettings.Settings["CertificatePassword"]?.Value, X509KeyStorageFlags.UserKeySet);
        }
    }
}
