using System;
using Selberix.Kartverket.SOSI.Model;

namespace Selberix.GISTools.Generators.GeoSOSIPro
{
    public static class AbstraktEgenskapExtensions
    {
        /// <summary>
        /// Reads the bounds between "[", ".." and "]" of the multiplicity string. With "[0..*]",
        /// the lower bound is "0" and the upper bound "*".
        /// </summary>
        public static string MultiplisitetLower(this AbstraktEgenskap attribute)
        {
            return attribute.Multiplisitet.Trim('[', ']').Split(new[] { ".." }, StringSplitOptions.None)[0];
        }

        /// <summary>
        /// An unbounded "*" becomes SOSI's "$N".
        /// </summary>
        public static string MultiplisitetUpper(this AbstraktEgenskap attribute)
        {
            string upperLimit = attribute.Multiplisitet.Trim('[', ']').Split(new[] { ".." }, StringSplitOptions.None)[1];
            return upperLimit == "*" ? "$N" : upperLimit;
        }
    }
}
