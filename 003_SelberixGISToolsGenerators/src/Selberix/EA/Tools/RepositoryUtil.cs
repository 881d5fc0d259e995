using System.Text.RegularExpressions;
using System.Xml;
using EA;
using Attribute = EA.Attribute;

namespace Selberix.EA.Tools
{
    /// <summary>
    /// Helpers over EA model objects shared by the add-in and the generators.
    /// </summary>
    public static class RepositoryUtil
    {
        /// <summary>
        /// The value of the first tag with this name, matched in any letter case; null when there
        /// is none. The collection may hold element, attribute or connector tags.
        /// </summary>
        public static string GetTaggedValue(Collection taggedValues, string taggedValueName)
        {
            foreach (dynamic taggedValue in taggedValues)
            {
                if (string.Equals((string)taggedValue.Name, taggedValueName, System.StringComparison.OrdinalIgnoreCase))
                {
                    return taggedValue.Value;
                }
            }

            return null;
        }

        public static string GetTaggedValueFromElement(Element element, string taggedValueName)
        {
            return GetTaggedValue(element.TaggedValues, taggedValueName);
        }

        public static string GetTaggedValueFromAttribute(Attribute attribute, string taggedValueName)
        {
            return GetTaggedValue(attribute.TaggedValues, taggedValueName);
        }

        /// <summary>
        /// True when the name is a valid XML NCName (a name without a colon), as GML needs.
        /// </summary>
        public static bool IsNCName(string name)
        {
            try
            {
                XmlConvert.VerifyNCName(name);
                return true;
            }
            catch (System.Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Replaces every character that is not a letter, a digit or '_' by '_', so "vei-lenke
        /// nr" becomes "vei_lenke_nr". Norwegian letters are left for transliteration.
        /// </summary>
        public static string ReplaceSpecialChars(string input)
        {
            return Regex.Replace(input, @"[^\w]", "_");
        }

        /// <summary>
        /// Writes Norwegian letters as SOSI-friendly pairs: "Bru på øy" becomes "Bru paa oey".
        /// </summary>
        public static string Æøåfix(string input)
        {
            return input.Replace("æ", "ae").Replace("ø", "oe").Replace("å", "aa")
                .Replace("Æ", "Ae").Replace("Ø", "Oe").Replace("Å", "Aa");
        }

        public static string GetElementNameWithAliasForPrinting(Element element)
        {
            return NameWithAlias(element.Name, element.Alias);
        }

        public static string GetAttributeNameWithAliasForPrinting(Attribute attribute)
        {
            return NameWithAlias(attribute.Name, attribute.Alias);
        }

        private static string NameWithAlias(string name, string alias)
        {
            return string.IsNullOrEmpty(alias) ? name : name + " (" + alias + ")";
        }
    }
}
