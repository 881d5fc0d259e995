/*
 * Builds unencrypted License objects for the generator and, for CryptoLicense, turns an encrypted
 * string plus a key into answers. Each query method decrypts with a new EncryptionService, parses
 * with License.Parse and reads one result. Any exception on the way, such as bad Base64, a failed
 * RSA or AES decryption, or a null from Parse, is caught and mapped to false, Invalid or an empty
 * string.
 */
using Selberix.GISTools.CryptoLicensing.Services;
using Selberix.GISTools.CryptoLicensing.Util;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Selberix.GISTools.CryptoLicensing
{
    internal static class LicenseController
    {
        public static License CreateLicense(LicenseType type, DateTime activationDate, IEnumerable<Feature> enabledFeatures, string user)
        {
            // CreationDate is taken from the local clock at creation, and the expiration is
            // derived from the type.
            return new License
            {
                Type = type,
                CreationDate = DateTime.Now,
                ActivationDate = activationDate,
                ExpirationDate = GetExpirationDate(type, activationDate),
                EnabledFeatures = enabledFeatures,
                User = user
            };
        }

        public static bool LicenseHasEnabledFeature(string encryptedLicense, int feature, string key)
        {
            try
            {
                var encryptionService = new EncryptionService();
                var decryptedLicense = encryptionService.DecryptString(encryptedLicense, key);
                var license = License.Parse(decryptedLicense);
                // The int is cast without a range check; a number not defined in Feature matches
                // none of the parsed features, so the result is false.
                return license.EnabledFeatures.Any((f) => f.Equals((Feature)feature));
            }
            catch
            {
                return false;
            }
        }

        public static LicenseStatus Validate(string encryptedLicense, string key)
        {
            try
            {
                var encryptionService = new EncryptionService();
                var decryptedLicense = encryptionService.DecryptString(encryptedLicense, key);
                var license = License.Parse(decryptedLicense);
                return license.Validate() ? LicenseStatus.Valid : LicenseStatus.Invalid;
            }
            catch
            {
                return LicenseStatus.Invalid;
            }
        }

        public static string GetUserData(string encryptedLicense, string key)
        {
            try
            {
                var encryptionService = new EncryptionService();
                var decryptedLicense = encryptionService.DecryptString(encryptedLicense, key);
                var license = License.Parse(decryptedLicense);
                return license.User;
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Annual and Educational add one calendar year, while Monthly and Trial add a fixed 30
        /// days; these terms must stay in step with License.TypeIsValidWithDates, or licenses
        /// generated here will validate as Invalid. An undefined type throws.
        /// </summary>
        private static DateTime GetExpirationDate(LicenseType type, DateTime activationDate)
        {
            switch (type)
            {
                case LicenseType.Perpetual:
                    return DateTime.MaxValue;
                case LicenseType.Annual:
                    return activationDate.AddYears(1);
                case LicenseType.Monthly:
                    return activationDate.AddDays(30);
                case LicenseType.Educational:
                    return activationDate.AddYears(1);
                case LicenseType.Trial:
                    return activationDate.AddDays(30);
                default:
                    throw new ArgumentOutOfRangeException(nameof(type), type, null);
            }
        }
    }
}
