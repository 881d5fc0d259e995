/*
 * Checks that a CryptoLicense built from text and a key that cannot be decrypted reports Invalid,
 * enables no feature and has empty user data.
 */
using Selberix.GISTools.CryptoLicensing;
using Xunit;

namespace Selberix.Tests.Licensing
{
    public class CryptoLicenseTests
    {
        [Fact]
        public void ALicenceThatCannotBeDecryptedIsInvalidAndUnlocksNothing()
        {
            var license = new CryptoLicense("not a licence", "not a key");
            Assert.Equal(LicenseStatus.Invalid, license.Status);
            Assert.False(license.IsFeaturePresentEx(1));
            Assert.Equal("", license.UserData);
        }
    }
}
