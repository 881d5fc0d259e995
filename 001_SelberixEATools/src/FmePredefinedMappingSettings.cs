using System;
using System.Collections.Generic;
using System.Linq;

namespace Selberix.EA.Tools
{
    /// <summary>
    /// The presets of frmFME's combo box, keyed by its item texts ("Kilde -> Mål"). Each format
    /// gives the same settings whether it is source or destination.
    /// </summary>
    public static class FmePredefinedMappingSettings
    {
        /// <summary>
        /// Database: names with æ, ø, å converted and complex types flattened into columns. (SOSI)
        /// takes the SOSI_navn tag instead of the name. GML and SOSI keep nested paths unconverted;
        /// Inspire takes the alias.
        /// </summary>
        private static readonly IDictionary<string, FmeMappingSettings> Formater = new Dictionary<string, FmeMappingSettings>
        {
            { "Database", new FmeMappingSettings(true, false, false, "", true, true) },
            { "Database (SOSI)", new FmeMappingSettings(false, false, true, "SOSI_navn", true, true) },
            { "GML", new FmeMappingSettings(true, false, false, "", false, false) },
            { "SOSI", new FmeMappingSettings(false, false, true, "SOSI_navn", false, false) },
            { "Inspire", new FmeMappingSettings(false, true, false, "", false, false) }
        };

        public static IDictionary<string, FmeMappingSetup> GetPredefinedMappingSettings()
        {
            var valg = new[]
            {
                "Database -> GML", "Database (SOSI) -> GML", "Database -> SOSI", "Database (SOSI) -> SOSI",
                "Database -> Inspire", "Database (SOSI) -> Inspire", "GML -> Database", "GML -> Database (SOSI)",
                "GML -> SOSI", "SOSI -> Database", "SOSI -> Database (SOSI)", "SOSI -> GML"
            };
            return valg.ToDictionary(v => v, v =>
            {
                var deler = v.Split(new[] { " -> " }, StringSplitOptions.None);
                return new FmeMappingSetup { SourceSettings = Formater[deler[0]], DestinationSettings = Formater[deler[1]] };
            });
        }
    }
}
