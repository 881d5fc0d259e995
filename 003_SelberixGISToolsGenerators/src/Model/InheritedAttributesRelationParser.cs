/*
 * Turns the attributes an element inherits through generalization into one column relation per
 * attribute. CreateRelationsFromAttributes follows each Generalization connector from the element,
 * as child, to its supplier. It emits a Relation for each supplier attribute and then recurses
 * into the supplier, so the list runs parent attributes first, then grandparent attributes and so
 * on. A ColumnOriginData chain gains one UmlElement per level and is handed to each column,
 * recording which ancestor the column came from.
 */
using System.Collections.Generic;
using Selberix.GISTools.Generators.PostGIS;
using EA;

namespace Selberix.GISTools.Generators.Model
{
    public class InheritedAttributesRelationParser : BaseRelationParser
    {
        private readonly RepositoryLogger _repositoryLogger;

        public InheritedAttributesRelationParser(Repository repository, PrimaryKeySettings primaryKeySettings,
            TransliterationStrategy transliterationStrategy) : base(repository, primaryKeySettings,
            transliterationStrategy)
        {
            _repositoryLogger = new RepositoryLogger(repository);
        }

        /// <summary>
        /// Starts the walk with an empty origin; an element with no Generalization connectors
        /// yields an empty list.
        /// </summary>
        public List<Relation> Parse(Element element)
        {
            var relations = new List<Relation>();
            relations.AddRange(CreateRelationsFromAttributes(element, new ColumnOriginData()));
            return relations;
        }

        private IEnumerable<Relation> CreateRelationsFromAttributes(Element element, 
            ColumnOriginData columnOriginData)
        {
            var list = new List<Relation>();
            foreach (Connector connector in element.Connectors)
            {
                if (connector.MetaType.Equals("Generalization"))
                {
                    Element supplierById = Repository.GetElementByID(connector.SupplierID);
                    var clientById = Repository.GetElementByID(connector.ClientID);
                    // A connector can point either way, and only those whose client is this
                    // element lead to a parent, so subclasses of this element are never walked.
                    if (element.ElementID == clientById.ElementID)
                    {
                        _repositoryLogger.LogDebug(
                            "* Generalization between " + element.Name + " -> " + supplierById.Name, "System");
                        _repositoryLogger.LogDebug("* Adding attributes:", "System");
                        var originData = new ColumnOriginData(columnOriginData, new UmlElement(supplierById));
                        foreach (global::EA.Attribute supplierAttribute in supplierById.Attributes)
                        {
                            var column = SqlModelGenerator.CreateColumnForAttribute(supplierAttribute, originData);
                            list.Add(new Relation(column));
                            _repositoryLogger.LogDebug("** " + supplierAttribute.Name, "System");
                        }

                        list.AddRange(CreateRelationsFromAttributes(supplierById, originData));
                    }
                }
            }

            return list;
        }
    }
}
