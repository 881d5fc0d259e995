using System.Collections.Generic;
using System.Linq;

namespace Selberix.GISTools.CryptoLicensing.Util
{
    internal static class Extensions
    {
        /// <summary>
        /// Formats the features as "[A,B]", the form License.Parse expects; an empty sequence gives
        /// "[]".
        /// </summary>
        public static string AsString(this IEnumerable<Feature> features)
        {
            return features.Aggregate("[", (current, feature) => current + $"{feature},").TrimEnd(',') + "]";
        }
    }
}
