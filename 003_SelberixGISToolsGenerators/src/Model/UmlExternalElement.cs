/*
 * A codelist element whose codes come from an external source; the list given at construction
 * replaces the one derived from attributes.
 */
using System.Collections.Generic;
using EA;

namespace Selberix.GISTools.Generators.Model
{
    public class UmlExternalElement : UmlElement
    {
        private readonly IList<DataCodelist> _codes;

        public UmlExternalElement(Element element, IList<DataCodelist> codes) : base(element)
        {
            _codes = codes;
        }

        public override IList<DataCodelist> GetAttributesAsCodeList()
        {
            return _codes;
        }
    }
}
