/*
 * Normalizes a name for SQL by lowercasing it, replacing special characters and then
 * transliterating Norwegian characters, so the transliteration only sees lowercase text.
 */
using Selberix.EA.Tools;
using Selberix.GISTools.Generators.PostGIS;

namespace Selberix.GISTools.Generators.Model
{
    public static class SqlModelHelper
    {
        public static string PrepareString(this string input, TransliterationStrategy transliterationStrategyOfNorwegianCharacters)
        {
            var replacedSpecialChars = input.ToLower();
            replacedSpecialChars = RepositoryUtil.ReplaceSpecialChars(replacedSpecialChars);
            replacedSpecialChars = transliterationStrategyOfNorwegianCharacters.Transliterate(replacedSpecialChars);

            return replacedSpecialChars;
        }
    }
}
