/*
 * Result of CryptoLicense.Status; every decryption or parse failure reports Invalid.
 */
namespace Selberix.GISTools.CryptoLicensing
{
    public enum LicenseStatus
    {
        Valid = 0,
        Invalid = 1
    }
}
