/*
 * Creates a license from the given terms through LicenseController, serialises it with
 * License.ToString and encrypts it with one shared EncryptionService, returning Base64 text that
 * CryptoLicense can decrypt with a matching key.
 */
using Selberix.GISTools.CryptoLicensing.Services;
using Selberix.GISTools.CryptoLicensing.Util;
using System;
using System.Collections.Generic;

namespace Selberix.GISTools.CryptoLicensing
{
    internal static class LicenseGenerator
    {
        private static readonly IEncryptionService EncryptionService = new EncryptionService();

        public static string Generate(LicenseType type, IEnumerable<Feature> enabledFeatures, string user, DateTime activationDate)
        {
            var license = LicenseController.CreateLicense(type, activationDate, enabledFeatures, user);

            return EncryptionService.EncryptString(license.ToString());
        }
    }
}
