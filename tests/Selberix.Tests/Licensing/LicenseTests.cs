/*
 * Builds a licence text from each row's type, dates, feature list and user, parses it with
 * License.Parse and compares Validate with the expected flag. Each type is paired with a term that
 * fits and one that doesn't: Perpetual to 9999-12-31, Annual and Educational one year, Monthly and
 * Trial 30 days. Further rows break one field at a time: a future creation date, a minimum
 * creation or activation date, no features, a blank user, an unknown type, and a Monthly term that
 * has run out.
 */
using System;
using Selberix.GISTools.CryptoLicensing;
using Xunit;

namespace Selberix.Tests.Licensing
{
    public class LicenseTests
    {
        // Dates are days from today or a literal date; expiry "+1y"/"+30d" counts from the activation date.
        [Theory]
        [InlineData("Perpetual", "-10", "-10", "9999-12-31", "[ArcGIS]", "Ola", true)]
        [InlineData("Perpetual", "-10", "-10", "+1y", "[ArcGIS]", "Ola", false)]
        [InlineData("Annual", "-10", "-10", "+1y", "[ArcGIS,FME]", "Ola", true)]
        [InlineData("Annual", "-10", "-10", "+30d", "[ArcGIS]", "Ola", false)]
        [InlineData("Monthly", "-10", "-10", "+30d", "[PostGIS]", "Ola", true)]
        [InlineData("Monthly", "-40", "-40", "+30d", "[PostGIS]", "Ola", false)]
        [InlineData("Educational", "-10", "-10", "+1y", "[SOSIAndGML]", "Ola", true)]
        [InlineData("Educational", "-10", "-10", "9999-12-31", "[SOSIAndGML]", "Ola", false)]
        [InlineData("Trial", "-10", "-10", "+30d", "[GeoSOSIPro]", "Ola", true)]
        [InlineData("Trial", "-10", "-10", "+1y", "[GeoSOSIPro]", "Ola", false)]
        [InlineData("Perpetual", "5", "-10", "9999-12-31", "[ArcGIS]", "Ola", false)]
        [InlineData("Perpetual", "0001-01-01", "-10", "9999-12-31", "[ArcGIS]", "Ola", false)]
        [InlineData("Perpetual", "-10", "0001-01-01", "9999-12-31", "[ArcGIS]", "Ola", false)]
        [InlineData("Perpetual", "-10", "-10", "9999-12-31", "[]", "Ola", false)]
        [InlineData("Perpetual", "-10", "-10", "9999-12-31", "[ArcGIS]", " ", false)]
        [InlineData("Lifetime", "-10", "-10", "9999-12-31", "[ArcGIS]", "Ola", false)]
        public void ALicenceIsValidOnlyWithDatesMatchingItsTypeAFeatureAndAUser(string type, string created, string activated, string expires, string features, string user, bool valid)
        {
            var activation = Date(activated);
            // Relative expiries count from the activation date. With activation 10 days ago,
            // "+30d" leaves 20 days to run; with activation 40 days ago, it ended 10 days ago.
            var expiration = expires == "+1y" ? activation.AddYears(1) : expires == "+30d" ? activation.AddDays(30) : Date(expires);
            var text = $"Type:{type};CreationDate:{Date(created):yyyy-MM-dd};ActivationDate:{activation:yyyy-MM-dd};" +
                       $"ExpirationDate:{expiration:yyyy-MM-dd};EnabledFeatures:{features};User:{user};";

            // A text Parse rejects gives null, and null == true is false, so an unparsable licence
            // counts as invalid instead of throwing.
            Assert.Equal(valid, License.Parse(text)?.Validate() == true);
        }

        /// <summary>
        /// A whole number is an offset in days from today, so "-10" means ten days ago; anything
        /// else is parsed as a literal date such as "9999-12-31".
        /// </summary>
        private static DateTime Date(string s) =>
            int.TryParse(s, out var days) ? DateTime.Today.AddDays(days) : DateTime.Parse(s);
    }
}
