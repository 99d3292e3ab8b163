using System.IO;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;

namespace rallaLin.Core.Helper
{
    public static class SecurityHelper
    {
        public static X509Certificate2 GetCertificate()
        {
           return new X509Certificate2(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "cert.pfx"),"certpassword", X509KeyStorageFlags.UserKeySet);
        }
    }
}
