/*
 * Represents a decrypted license and converts it to and from a semicolon-separated text of
 * labelled fields, then checks its dates, features, user and type against each other and against
 * the local clock. ToString and Parse share one field order, and Parse reads fields by position:
 * type, creation, activation, expiration, bracketed features, user. Validate runs the individual
 * checks in sequence and stops at the first one that fails.
 */
using Selberix.GISTools.CryptoLicensing.Util;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Selberix.GISTools.CryptoLicensing
{
    internal class License
    {
        public LicenseType Type { get; set; }
        public DateTime CreationDate { get; set; }
        public DateTime ActivationDate { get; set; }
        public DateTime ExpirationDate { get; set; }
        public IEnumerable<Feature> EnabledFeatures { get; set; }
        public string User { get; set; }

        public override string ToString()
        {
            // Dates are written as yyyy-MM-dd, so any time of day is dropped and parses back as
            // midnight; Parse relies on this exact field order.
            return $"Type:{Type};" +
                $"CreationDate:{CreationDate:yyyy-MM-dd};" +
                $"ActivationDate:{ActivationDate:yyyy-MM-dd};" +
                $"ExpirationDate:{ExpirationDate:yyyy-MM-dd};" +
                $"EnabledFeatures:{EnabledFeatures.AsString()};" +
                $"User:{User};";
        }

        public static License Parse(string decryptedLicense)
        {
            try
            {
                // The trailing ';' from ToString yields a seventh, empty entry that is ignored;
                // fewer than six entries makes an index throw, which the catch turns into null.
                var lines = decryptedLicense.Split(';');

                // Replace removes the label wherever it occurs in the entry, not only at the
                // start.
                var typeString = lines[0].Replace("Type:", string.Empty);
                var creationDateString = lines[1].Replace("CreationDate:", string.Empty);
                var activationDateString = lines[2].Replace("ActivationDate:", string.Empty);
                var expirationDateString = lines[3].Replace("ExpirationDate:", string.Empty);
                // An empty list "[]" trims to an empty string, which splits into one empty entry;
                // Enum.Parse rejects it, so a license with no features parses as null.
                var enabledFeatures = lines[4].Replace("EnabledFeatures:", string.Empty).Trim('[', ']').Split(',');
                var user = lines[5].Replace("User:", string.Empty);

                var type = (LicenseType)Enum.Parse(typeof(LicenseType), typeString);
                var creationDate = DateTime.Parse(creationDateString);
                var activationDate = DateTime.Parse(activationDateString);
                var expirationDate = DateTime.Parse(expirationDateString);
                // ToArray forces every feature name to be parsed here, inside the try, rather than
                // lazily in a caller.
                var features = enabledFeatures
                    .Select((f) => (Feature)Enum.Parse(typeof(Feature), f))
                    .ToArray();

                return new License
                {
                    Type = type,
                    CreationDate = creationDate,
                    ActivationDate = activationDate,
                    ExpirationDate = expirationDate,
                    EnabledFeatures = features,
                    User = user
                };
            }
            catch
            {
                // Any malformed field yields null; the LicenseController callers then fail on the
                // null inside their own try and return their failure value.
                return null;
            }
        }

        public bool Validate()
        {
            if (!ActivationDateIsValid()) return false;
            if (!CreationDateIsValid()) return false;
            if (!ExpirationDateIsValid()) return false;
            if (!EnabledFeaturesIsValid()) return false;
            if (!UserIsValid()) return false;
            if (!TypeIsValidWithDates()) return false;
            return true;
        }

        /// <summary>
        /// The expiration must equal the activation plus the type's term exactly, matching
        /// LicenseController.GetExpirationDate; e.g. Monthly activated on day D must expire on D
        /// plus 30 days. A type outside the enum returns false.
        /// </summary>
        private bool TypeIsValidWithDates()
        {
            switch (Type)
            {
                case LicenseType.Perpetual:
                    // Expiration passes through ToString as a date only, so the generator's
                    // DateTime.MaxValue parses back as DateTime.MaxValue.Date, which is the value
                    // compared here.
                    return ExpirationDate.Equals(DateTime.MaxValue.Date);
                case LicenseType.Annual:
                    return ActivationDate.AddYears(1).Equals(ExpirationDate);
                case LicenseType.Monthly:
                    return ActivationDate.AddDays(30).Equals(ExpirationDate);
                case LicenseType.Educational:
                    return ActivationDate.AddYears(1).Equals(ExpirationDate);
                case LicenseType.Trial:
                    return ActivationDate.AddDays(30).Equals(ExpirationDate);
            }
            return false;
        }

        private bool ActivationDateIsValid()
        {
            // Activation must be set and strictly earlier than expiration.
            return ActivationDate != default(DateTime) && ActivationDate.CompareTo(ExpirationDate) < 0;
        }

        private bool CreationDateIsValid()
        {
            // Creation must be set and not later than the current local time.
            return CreationDate != default(DateTime) && DateTime.Now.CompareTo(CreationDate) >= 0;
        }

        private bool ExpirationDateIsValid()
        {
            // ExpirationDate is midnight of its day, so validity ends as soon as the clock passes
            // the start of the expiration day.
            return DateTime.Now.CompareTo(ExpirationDate) <= 0;
        }

        private bool EnabledFeaturesIsValid()
        {
            return EnabledFeatures.Any();
        }

        private bool UserIsValid()
        {
            // An empty or whitespace-only user fails.
            return !string.IsNullOrWhiteSpace(User);
        }

    }
}
