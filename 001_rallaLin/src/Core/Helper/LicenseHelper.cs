/*
 * Finds, reads and checks a per-device license file. Both readers map a device id to a .reginfo
 * file in a Licensing folder beside this assembly and deserialize it as LicenseInfo.
 * ValidateLicense then requires a public key and a license, and runs Portable.Licensing checks for
 * expiry, signature and a customer name equal to the device id. Failure reasons are gathered as
 * Russian text, which is returned only when validation fails.
 */
using rallaLin.Core.Helpers;
using rallaLin.Core.Licensing;
using Portable.Licensing;
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml;

namespace rallaLin.Core.Helper
{
    public static class LicenseHelper
    {
        /// <summary>
        /// Returns null when the file is absent; errors while reading are not caught here, unlike
        /// in ValidateLicense.
        /// </summary>
        public static LicenseInfo GetLicenseInfo(string deviceId)
        {
            string regInfo = GetFileName(deviceId);
            if (File.Exists(regInfo))
            {
                return XmlHelper.FromXml<LicenseInfo>(regInfo);
            }
            return null;
        }

        public static string GetFileName(string deviceId)
        {
            string path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            string fileName = deviceId + ".reginfo";
            // The id is used verbatim, so id ABC maps to the Licensing folder's file ABC.reginfo
            // next to the executing assembly.
            return Path.Combine(path, "Licensing", fileName);
        }

        /// <summary>
        /// Returns true only when all checks pass; failLog is empty on success and otherwise holds
        /// the header followed by each reason.
        /// </summary>
        public static bool ValidateLicense(string deviceId, out string failLog)
        {
            bool result = false;
            failLog = string.Empty;
            StringBuilder failSb = new StringBuilder("Ошибки валидации: ");

            string regInfo = GetFileName(deviceId);
            if (File.Exists(regInfo))
            {
                // Only IOException, NotImplementedException, InvalidOperationException and
                // XmlException become fail text; any other exception leaves this method.
                try
                {
                    LicenseInfo licenseInfo = XmlHelper.FromXml<LicenseInfo>(regInfo);
                    // A null deserialization result adds no reason, so failLog is then just the
                    // header.
                    if (licenseInfo != null)
                    {
                        if (string.IsNullOrEmpty(licenseInfo.PublicKey))
                        {
                            failSb.AppendLine("Отсутствуют данные о публичном ключе");
                        }
                        else
                        {
                            if (string.IsNullOrEmpty(licenseInfo.License))
                            {
                                failSb.AppendLine("Отсутствуют данные о лицензии");
                            }
                            else
                            {
                                // And() chains each check; the assertion compares the customer
                                // name with the device id using case-sensitive ordinal Equals and
                                // reports NotThisDeviceLicenseFailure on a mismatch.
                                var failures = License.Load(licenseInfo.License).Validate()
                                                               .ExpirationDate().And()
                                                               .Signature(licenseInfo.PublicKey).And()
                                                               .AssertThat(lic => lic.Customer.Name.Equals(deviceId), new NotThisDeviceLicenseFailure())
                                                               .AssertValidLicense().ToList();
                                if (failures is null)
                                {
                                    result = true;
                                }
                                else if (failures is not null && !failures.Any())
                                {
                                    result = true;
                                }
                                else
                                {
                                    // Each failure message goes on its own line after the header.
                                    foreach (var validationFailure in failures)
                                    {
                                        failSb.AppendLine(validationFailure.Message);
                                    }
                                }
                            }
                        }
                    }
                }
                catch (IOException ex)
                {
                    failSb.AppendFormat("При чтении лицензии произошла ошибка: {0}", ex.Message);
                }
                catch (NotImplementedException ex)
                {
                    failSb.AppendFormat("При чтении лицензии произошла ошибка: {0}", ex.Message);
                }
                catch (InvalidOperationException ex)
                {
                    failSb.AppendFormat("При чтении лицензии произошла ошибка: {0}", ex.Message);
                }
                catch (XmlException ex)
                {
                    failSb.AppendFormat("При чтении лицензии произошла ошибка: {0}", ex.Message);
                }
            }
            else
            {
                failSb.AppendLine("Отсутствует файл лицензии " + regInfo);
            }

            if (!result)
            {
                // failLog is set only on failure, so a successful call leaves it empty.
                failLog = failSb.ToString();
            }
            return result;
        }
    }
}
