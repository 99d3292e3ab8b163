/*
 * Validation failure that LicenseHelper adds when a license's customer name differs from the
 * device id; both texts are fixed Russian strings, and the setters discard any assigned value.
 */
using Portable.Licensing.Validation;

namespace rallaLin.Core.Helper
{
    public class NotThisDeviceLicenseFailure : IValidationFailure
    {
        public string Message
        {
            get
            {
                return "Лицензия не принадлежит подключенному планшету";
            }
            set
            {
            }
        }

        public string HowToResolve
        {
            get
            {
                return "Получить корректный файл лицензии для подключенного планшета";
            }
            set
            {
            }
        }
    }
}
