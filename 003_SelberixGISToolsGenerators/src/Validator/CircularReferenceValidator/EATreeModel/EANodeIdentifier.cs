/*
 * Identifies a tree node by its element id and shows it by name.
 */
using Selberix.GISTools.Generators.Validator.CircularReferenceValidator.TreeModel;

namespace Selberix.GISTools.Generators.Validator.CircularReferenceValidator.EATreeModel
{
    public class EANodeIdentifier : NodeIdentifier
    {
        private string _name;
        private int _elementId;

        public EANodeIdentifier(string name, int elementId)
        {
            _name = name;
            _elementId = elementId;
        }

        public bool IsSameIdentifier(object obj)
        {
            // Names are ignored here; obj must be a non-null EANodeIdentifier or the cast or field
            // access throws.
            return this._elementId == ((EANodeIdentifier)obj)._elementId;
        }

        public override string ToString()
        {
            return _name;
        }
    }
}
