/*
 * Holds two shared string constants naming identifier properties.
 */
namespace Selberix.GISTools.Generators
{
    public class MappingConstants
    {
        public const string IdPropertyNameLocalId = "lokalid";
        public const string IdPropertyNameObjectId = "objid";
    }
}
