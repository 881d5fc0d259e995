/*
 * Holds fixed options that decide how GeneratorCSV turns a model attribute into text: by a named
 * tagged value, by attribute name or by alias. The options also turn special-character conversion
 * on or off and decide whether parent group prefixes are dropped. FmeMappingSetup pairs one set
 * for the source side with one for the destination side.
 */
namespace Selberix.GISTools.Generators.CSV
{
    public class FmeMappingSettings
    {
        public readonly bool MapAttributeName;
        public readonly bool MapAttributeAlias;
        public readonly bool MapTaggedValue;
        public readonly string TaggedValueName;
        public readonly bool SpecialCharConversion;
        /// <summary>
        /// When true, CreateAttributeOutput leaves out the parent path and writes only the
        /// attribute's own name or alias.
        /// </summary>
        public readonly bool ComplexTypesIsFlattened;

        public FmeMappingSettings(bool mapAttributeName, bool mapAttributeAlias, bool mapTaggedValue, string taggedValueName, bool specialCharConversion, bool complexTypesIsFlattened)
        {
            MapAttributeName = mapAttributeName;
            MapAttributeAlias = mapAttributeAlias;
            MapTaggedValue = mapTaggedValue;
            TaggedValueName = taggedValueName;
            SpecialCharConversion = specialCharConversion;
            ComplexTypesIsFlattened = complexTypesIsFlattened;
        }
    }

    public class FmeMappingSetup
    {
        public FmeMappingSettings SourceSettings { get; set; }
        public FmeMappingSettings DestinationSettings { get; set; }
    }
}
