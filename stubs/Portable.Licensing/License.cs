// Stand-in for Portable.Licensing, which no registry here serves: own code written from
// rallaLin's callers, on its own plain licence format:
//
//   <License>
//     <Customer><Name>device id</Name></Customer>
//     <Expiration>2030-12-31T00:00:00Z</Expiration>
//     <Signature>Base64 signature</Signature>
//   </License>
//
// The signature is RSA PKCS#1 v1.5 with SHA-256 over the UTF-8 bytes of the License element
// without its Signature element, written unindented. The public key is the XML RSAKeyValue
// that RSA.ToXmlString(false) gives. No key pair and no licence ship with this stand-in.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;
using Portable.Licensing.Validation;

namespace Portable.Licensing
{
    public class License
    {
        private readonly XElement _xml;

        private License(XElement xml)
        {
            _xml = xml;
            Customer = new Customer((string)xml.Element("Customer")?.Element("Name") ?? throw NotALicence("Customer/Name"));
            if (!DateTime.TryParse((string)xml.Element("Expiration"), CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal, out var expiration))
            {
                throw NotALicence("Expiration");
            }
            Expiration = expiration;
        }

        public Customer Customer { get; }

        public DateTime Expiration { get; }

        /// <summary>
        /// Throws XmlException for text that is not XML, InvalidOperationException for XML that
        /// is not a licence.
        /// </summary>
        public static License Load(string xml)
        {
            var element = XElement.Parse(xml);
            if (element.Name != "License") throw NotALicence("License");
            return new License(element);
        }

        public LicenseValidator Validate()
        {
            return new LicenseValidator(this);
        }

        internal bool VerifySignature(string publicKey)
        {
            try
            {
                var content = new XElement(_xml);
                content.Element("Signature")?.Remove();
                using (var rsa = new RSACryptoServiceProvider())
                {
                    rsa.FromXmlString(publicKey);
                    return rsa.VerifyData(
                        Encoding.UTF8.GetBytes(content.ToString(SaveOptions.DisableFormatting)),
                        Convert.FromBase64String((string)_xml.Element("Signature") ?? string.Empty),
                        HashAlgorithmName.SHA256,
                        RSASignaturePadding.Pkcs1);
                }
            }
            catch (Exception)
            {
                // A key or a signature that cannot be read verifies nothing.
                return false;
            }
        }

        private static InvalidOperationException NotALicence(string missing)
        {
            return new InvalidOperationException("Not a licence: " + missing + " is missing");
        }
    }

    public class Customer
    {
        public Customer(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}

namespace Portable.Licensing.Validation
{
    public interface IValidationFailure
    {
        string Message { get; set; }

        string HowToResolve { get; set; }
    }

    public class ValidationFailure : IValidationFailure
    {
        public string Message { get; set; }

        public string HowToResolve { get; set; }
    }

    /// <summary>
    /// The rules a licence must pass; AssertValidLicense checks them all and gives the failures.
    /// </summary>
    public class LicenseValidator
    {
        private readonly License _license;
        private readonly List<Func<License, IValidationFailure>> _rules = new List<Func<License, IValidationFailure>>();

        internal LicenseValidator(License license)
        {
            _license = license;
        }

        public LicenseValidator ExpirationDate()
        {
            return AssertThat(license => license.Expiration >= DateTime.UtcNow, new ValidationFailure
            {
                Message = "The licence has expired",
                HowToResolve = "Get a licence that is in force"
            });
        }

        public LicenseValidator Signature(string publicKey)
        {
            return AssertThat(license => license.VerifySignature(publicKey), new ValidationFailure
            {
                Message = "The licence signature is invalid",
                HowToResolve = "Get a licence signed for this public key"
            });
        }

        public LicenseValidator AssertThat(Predicate<License> predicate, IValidationFailure failure)
        {
            _rules.Add(license => predicate(license) ? null : failure);
            return this;
        }

        public LicenseValidator And()
        {
            return this;
        }

        public IEnumerable<IValidationFailure> AssertValidLicense()
        {
            return _rules.Select(rule => rule(_license)).Where(failure => failure != null).ToList();
        }
    }
}
