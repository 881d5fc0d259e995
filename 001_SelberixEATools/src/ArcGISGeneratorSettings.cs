/*
 * Holds the on/off options for a generator. Each option starts false, and all except
 * CreateSynchronizableDataset can be set from outside this assembly.
 */
namespace Selberix.EA.Tools
{
    public class ArcGISGeneratorSettings
    {
        public bool AddPrefixOnComplexAttributes { get; set; }

        public bool AddTopologyRules { get; set; }

        public bool CreateObjectClassesForDatatypesWithMultiplicityGreaterThanOne { get; set; }

        public bool CreateSynchronizableDataset { get; internal set; }

        public bool SplitGeometryAndAttributesIntoSeparateClasses { get; set; }

        public bool UseRoleNameAsForeignKey { get; set; }

        public bool UseSOSINamesAsFieldName { get; set; }
    }
}
