/*
 * Replaces each of the Norwegian letters æ, ø and å, and their capitals, with one Latin letter, so
 * "blåbær" becomes "blaber".
 */
namespace Selberix.GISTools.Generators.PostGIS
{
    public class TransliterateNorwegianCharatersToSingleChar : TransliterationStrategy
    {
        public const string Identifier = "transliterate-norwegian-characters-to-single-char";
        public string Transliterate(string input)
        {
            return input.Replace("æ", "e").Replace("ø", "o").Replace("å", "a")
              .Replace("Æ", "E").Replace("Ø", "O").Replace("Å", "A");
        }
    }
}
