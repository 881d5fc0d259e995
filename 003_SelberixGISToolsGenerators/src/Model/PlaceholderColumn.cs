/*
 * A Column that carries the UmlAttribute it was made for and adds no other behaviour.
 */
namespace Selberix.GISTools.Generators.Model
{
    internal class PlaceholderColumn : Column
    {
        public UmlAttribute Attribute { get; }

        public PlaceholderColumn(UmlAttribute attribute)
        {
            Attribute = attribute;
        }
    }
}
