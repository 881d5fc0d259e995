/*
 * Holds an encrypted license string and a key, and answers status, user and feature questions by
 * passing both to LicenseController, which decrypts and parses the license again on every call.
 */
namespace Selberix.GISTools.CryptoLicensing
{
    public class CryptoLicense
    {
        private readonly string _key;

        public string UserData { get { return GetUserData(); } }
        public string LicenseCode { get; set; }
        /// <summary>
        /// Computed on each read, so assigning LicenseCode changes what the next read returns.
        /// </summary>
        public LicenseStatus Status { get { return Validate(); } }

        public CryptoLicense(string cipheredLicense, string key)
        {
            LicenseCode = cipheredLicense;
            _key = key;
        }

        public bool IsFeaturePresentEx(int feature)
        {
            return LicenseController.LicenseHasEnabledFeature(LicenseCode, feature, _key);
        }

        private LicenseStatus Validate()
        {
            return LicenseController.Validate(LicenseCode, _key);
        }

        private string GetUserData()
        {
            return LicenseController.GetUserData(LicenseCode, _key);
        }
    }
}
