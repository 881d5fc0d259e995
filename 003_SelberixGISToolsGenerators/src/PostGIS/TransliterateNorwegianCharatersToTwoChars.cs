/*
 * Replaces each of the Norwegian letters æ, ø and å, and their capitals, with two Latin letters,
 * so "blåbær" becomes "blaabaer".
 */
namespace Selberix.GISTools.Generators.PostGIS
{
    public class TransliterateNorwegianCharatersToTwoChars : TransliterationStrategy
    {
        public const string Identifier = "transliterate-norwegian-characters-to-two-chars";
        public string Transliterate(string input)
        {
            return input.Replace("æ", "ae").Replace("ø", "oe").Replace("å", "aa")
                .Replace("Æ", "AE").Replace("Ø", "OE").Replace("Å", "AA");
        }
    }
}
