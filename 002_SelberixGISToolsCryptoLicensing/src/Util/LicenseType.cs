/*
 * License terms; each value decides how the expiration is derived and checked.
 */
namespace Selberix.GISTools.CryptoLicensing.Util
{
    internal enum LicenseType
    {
        Perpetual,
        Annual,
        Monthly,
        Educational,
        Trial
    }
}
