namespace Selberix.GISTools.Generators.PostGIS
{
    /// <summary>
    /// How Norwegian letters in names are written in SQL identifiers.
    /// </summary>
    public interface TransliterationStrategy
    {
        string Transliterate(string input);
    }
}
