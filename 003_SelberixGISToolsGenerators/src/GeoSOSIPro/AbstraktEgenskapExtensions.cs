using Selberix.Kartverket.SOSI.Model;

namespace Selberix.GISTools.Generators.GeoSOSIPro
{
    public static class AbstraktEgenskapExtensions
    {
        /// <summary>
        /// Reads single characters at fixed positions of the multiplicity string. With "[0..*]",
        /// position 1 gives "0" and position 4 gives "*". A bound of two or more digits is cut to
        /// its first digit.
        /// </summary>
        public static string MultiplisitetLower(this AbstraktEgenskap attribute)
        {
            return attribute.Multiplisitet[1].ToString();
        }

        /// <summary>
        /// An unbounded "*" becomes SOSI's "$N".
        /// </summary>
        public static string MultiplisitetUpper(this AbstraktEgenskap attribute)
        {
            string upperLimit = attribute.Multiplisitet[4].ToString();
            return upperLimit == "*" ? "$N" : upperLimit;
        }
    }
}
