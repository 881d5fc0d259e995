/*
 * Wraps an EA element together with two UmlAttribute lists: its own attributes and those gathered
 * from ancestors, which the factory fills through AddAttributes and AddInheritedAttributes.
 * Readers receive them in different orders: GetAttributes lists own attributes before inherited
 * ones, while GetUmlAttributes and the ID lookup list inherited ones first. Classification helpers
 * read the element's stereotype, metatype and abstract flag, and codelists expose their attributes
 * as code entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EA;
using Attribute = EA.Attribute;

namespace Selberix.GISTools.Generators.Model
{
    public class UmlElement
    {
        private readonly Element _element;
        private readonly List<UmlAttribute> _attributes = new List<UmlAttribute>();
        private readonly List<UmlAttribute> _inheritedAttributes = new List<UmlAttribute>();

        public UmlElement(Element element)
        {
            _element = element;
        }

        public List<Attribute> GetAttributes()
        {
            var attributes = new List<Attribute>();
            attributes.AddRange(GetEaAttributes(_attributes));
            attributes.AddRange(GetEaAttributes(_inheritedAttributes));
            return attributes;
        }

        /// <summary>
        /// Picks the last attribute that is marked IsID, has an upper bound of one and a lower
        /// bound of "1", with ResolvedLowerBound taking precedence over the declared bound when it
        /// is set. Inherited attributes come first, so an own ID wins: if an inherited gid and an
        /// own objid both qualify, objid is returned. An ID inlined from an optional datatype has
        /// ResolvedLowerBound "0" and does not qualify. With no match, the result is null.
        /// </summary>
        public Attribute GetIdAttribute()
        {
            var lastAttribute = _inheritedAttributes.Concat(_attributes)
                .LastOrDefault(a => a.Attribute.IsID && a.UpperBoundIsOne() &&
                                    (a.ResolvedLowerBound ?? a.Attribute.LowerBound).Equals("1"));
            return lastAttribute?.Attribute;
        }

        /// <summary>
        /// True only when the attribute is itself IsID and is the same attribute, compared by GUID,
        /// that GetIdAttribute selects.
        /// </summary>
        public bool IsResolvedIdAttribute(UmlAttribute umlAttribute)
        {
            if (umlAttribute.Attribute.IsID)
            {
                Attribute idAttribute = GetIdAttribute();
                if (idAttribute != null) return idAttribute.AttributeGUID.Equals(umlAttribute.Attribute.AttributeGUID);
            }

            return false;
        }

        private List<Attribute> GetEaAttributes(List<UmlAttribute> umlAttributes)
        {
            var eaAttributes = new List<Attribute>();
            foreach (var umlAttribute in umlAttributes)
            {
                eaAttributes.Add(umlAttribute.Attribute);
            }

            return eaAttributes;
        }

        public virtual void AddAttributes(List<UmlAttribute> attributes)
        {
            _attributes.AddRange(attributes);
        }

        public void AddInheritedAttributes(List<UmlAttribute> attributes)
        {
            _inheritedAttributes.AddRange(attributes);
        }

        public bool IsAbstract()
        {
            // Any Abstract value other than "0" counts as abstract.
            return !_element.Abstract.Equals("0");
        }

        public bool IsCodelist()
        {
            // Stereotype matching is case-insensitive through ToLower, and an enumeration is
            // recognised either by stereotype or by metatype.
            return _element.Stereotype.ToLower() == "codelist" || _element.Stereotype.ToLower() == "enumeration" ||
                   _element.MetaType.ToLower() == "enumeration";
        }

        public int GetId()
        {
            return _element.ElementID;
        }

        public string GetName()
        {
            return _element.Name;
        }

        public List<UmlAttribute> GetUmlAttributes()
        {
            var umlAttributes = new List<UmlAttribute>();
            umlAttributes.AddRange(_inheritedAttributes);
            umlAttributes.AddRange(_attributes);
            return umlAttributes;
        }

        public bool IsDatatype()
        {
            return _element.Stereotype.Equals("datatype", StringComparison.InvariantCultureIgnoreCase);
        }

        public IEnumerable<Connector> GetConnectors()
        {
            return _element.Connectors.Cast<Connector>();
        }

        public virtual IList<DataCodelist> GetAttributesAsCodeList()
        {
            var codeList = new List<DataCodelist>();
            foreach (Attribute attribute in GetAttributes())
            {
                codeList.Add(new DataCodelist {Identifier = Identifier(attribute), Description = attribute.Name});
            }

            return codeList;
        }

        /// <summary>
        /// Uses the attribute's default value as the code when it holds more than whitespace,
        /// returning it untrimmed; otherwise uses the attribute name.
        /// </summary>
        protected string Identifier(Attribute value)
        {
            if (value.Default.Trim().Length > 0)
                return value.Default;
            return value.Name;
        }
    }
}
