/*
 * Classifies EA connectors (association, aggregation, generalization, and the "topo" and
 * "nettverk" stereotypes) and builds foreign-key columns, constraints and relations for the
 * parsers that derive from this class. The repository, primary key settings and transliteration
 * strategy are fixed at construction and shared by every helper here.
 * FindRealizableSubTypeElements walks generalizations downward from an element, orienting each
 * connector with ElementRelativeGeneralization, and hands each concrete subtype to an
 * AssociatedElementScout. The scout accumulates AssociatedElement records whose role or name later
 * becomes part of a table name. ElementRelativeOneToManyAssociation orients an association the
 * same way, by comparing the element's name with the client end's element.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selberix.GISTools.Generators.Model.Constraints;
using Selberix.GISTools.Generators.PostGIS;
using EA;
using Attribute = EA.Attribute;

namespace Selberix.GISTools.Generators.Model
{
    public abstract class BaseRelationParser
    {
        protected readonly Repository Repository;
        protected readonly PrimaryKeySettings PrimaryKeySettings;
        protected readonly TransliterationStrategy TransliterationStrategy;

        protected BaseRelationParser(Repository repository, PrimaryKeySettings primaryKeySettings, TransliterationStrategy transliterationStrategy)
        {
            Repository = repository;
            PrimaryKeySettings = primaryKeySettings;
            TransliterationStrategy = transliterationStrategy;
        }

        protected bool IsOneToManyAssociation(Connector connector)
        {
            // Only a many-to-many association is excluded, so an association whose ends are both
            // single (for example 1 and 0..1) also counts as one-to-many here.
            return IsAssociationOrAggregation(connector) && !IsManyToManyAssociation(connector) && !IsTopology(connector) && !IsNetworkAggregation(connector);
        }

        protected bool IsNetworkAggregation(Connector connector)
        {
            // The stereotype is lowercased before comparing, so "Nettverk" and "NETTVERK" both
            // match.
            return connector.Stereotype.ToLower() == "nettverk";
        }

        protected static bool IsTopology(Connector connector)
        {
            return connector.Stereotype.ToLower() == "topo";
        }

        protected bool IsSelfAssociation(Connector connector)
        {
            // Both ends point at the same element id.
            return connector.SupplierID == connector.ClientID;
        }

        protected bool IsManyToManyAssociation(Connector connector)
        {
            // Both ends must be many; an end with no cardinality counts as single.
            return CardinalityIsMany(connector.ClientEnd) && CardinalityIsMany(connector.SupplierEnd);
        }

        protected static bool IsGeneralization(Connector connector)
        {
            return connector.MetaType.Equals("Generalization", StringComparison.InvariantCultureIgnoreCase);
        }

        public static bool CardinalityIsMany(ConnectorEnd connectorEnd)
        {
            // A missing or blank cardinality is treated as single, not many.
            if (string.IsNullOrWhiteSpace(connectorEnd.Cardinality))
            {
                return false;
            }

            // Only the upper bound counts: "0..*" gives "*" (many), "1..5" gives "5" (many),
            // "0..1" gives "1" (single), and "1" has no ".." so the whole string is used. A bound
            // that is neither "*" nor a number, such as "n", gives false.
            var lastPartOfCardinalityString = connectorEnd.Cardinality.Split(new[] { ".." }, StringSplitOptions.None).Last().Trim();
            return lastPartOfCardinalityString == "*" || int.TryParse(lastPartOfCardinalityString, out var individualCardinalityNumber) && individualCardinalityNumber > 1;
        }

        protected bool IsAssociationOrAggregation(Connector connector)
        {
            return connector.MetaType.Equals("Association", StringComparison.InvariantCultureIgnoreCase) ||
                   connector.MetaType.Equals("Aggregation", StringComparison.InvariantCultureIgnoreCase);
        }

        protected Column CreateForeignKeyColumn(string columnName, string columnDataType, string referencedTableName)
        {
            // OriginalAttributeName gets the "_fk" suffix from GetKeyName, and ResolveName then
            // fills ResolvedName with the lowercased, transliterated form.
            var column = new Column
            {
                OriginalAttributeName = GetKeyName(columnName, referencedTableName),
                DataType = columnDataType,
                IsForeignKeyColumn = true,
            };
            column.ResolveName(TransliterationStrategy);
            return column;
        }

        protected ForeignKeyConstraint CreateForeignKeyConstraint(string tableName, Column foreignKeyColumn, string referencedTable, string referencedColumn, string cascade)
        {
            return new ForeignKeyConstraint(tableName, foreignKeyColumn, referencedTable, referencedColumn, cascade);
        }

        private string GetKeyName(string name, string referencedTableName)
        {
            // A null or empty name falls back to the referenced table: name "eier" gives
            // "eier_fk", and no name with table "bygning" gives "bygning_fk".
            return string.IsNullOrEmpty(name) ? referencedTableName + "_fk" : name + "_fk";
        }

        /// <summary>
        /// The same column instance goes into the Relation and into its constraint. The
        /// specification text is passed as the constraint's cascade argument.
        /// </summary>
        protected Relation CreateRelation(string tableName, string foreignKeyColumnName, string foreignKeyColumnDataType, string referencedTableName, string referencedColumnName, string insertAndUpdateSpesification = "MATCH SIMPLE ON UPDATE NO ACTION ON DELETE NO ACTION")
        {
            var column = CreateForeignKeyColumn(foreignKeyColumnName, foreignKeyColumnDataType, referencedTableName);

            return new Relation(column, CreateForeignKeyConstraint(tableName, column, referencedTableName, referencedColumnName, insertAndUpdateSpesification));
        }

        /// <summary>
        /// The element itself is never collected here; callers add it if they want it. Abstract
        /// subtypes are skipped but still recursed into, so concrete grandchildren below an
        /// abstract middle type are collected as well.
        /// </summary>
        protected void FindRealizableSubTypeElements(UmlElement element, AssociatedElementScout associatedElementScout, SqlModel sqlModel)
        {
            foreach (var connector in element.GetConnectors())
            {
                if (IsGeneralization(connector))
                {
                    var generalization = new ElementRelativeGeneralization(element, connector, Repository, sqlModel);
                    // Only generalizations where this element is the supertype are followed, so
                    // the walk goes down the hierarchy and never up.
                    if (generalization.ElementIsSuperType())
                    {
                        var otherSideElement = generalization.GetOtherSideElement();

                        if (!otherSideElement.IsAbstract())
                        {
                            associatedElementScout.Collect(otherSideElement);
                        }

                        FindRealizableSubTypeElements(otherSideElement, associatedElementScout, sqlModel);
                    }
                }
            }
        }

        protected class ElementRelativeGeneralization
        {
            private readonly UmlElement _otherSideElement;
            private readonly bool _elementIsSuperType;

            /// <summary>
            /// In EA a generalization's client is the subtype and its supplier the supertype.
            /// </summary>
            public ElementRelativeGeneralization(UmlElement element, Connector connector, Repository repository, SqlModel sqlModel)
            {
                // The element is matched to the client end by name, not by id. Any other name
                // places it on the supplier end, the supertype.
                var clientElement = sqlModel.GetUmlElement(connector.ClientID);
                var supplierElement = sqlModel.GetUmlElement(connector.SupplierID);

                if (clientElement.GetName().Equals(element.GetName()))
                {
                    _otherSideElement = supplierElement;
                }
                else
                {
                    _otherSideElement = clientElement;
                    _elementIsSuperType = true;
                }
            }

            public bool ElementIsSuperType()
            {
                return _elementIsSuperType;
            }

            /// <summary>
            /// Always the opposite of ElementIsSuperType; a generalization from an element to
            /// itself counts as a subtype.
            /// </summary>
            public bool ElementIsSubType()
            {
                return !_elementIsSuperType;
            }

            public UmlElement GetOtherSideElement()
            {
                return _otherSideElement;
            }
        }

        /// <summary>
        /// Orients an association connector around a given element, keeping the element's own end,
        /// the far end and the far element.
        /// </summary>
        protected class ElementRelativeOneToManyAssociation
        {
            private readonly ConnectorEnd _elementSideConnectorEnd;
            private readonly ConnectorEnd _otherSideConnectorEnd;
            private readonly UmlElement _otherSideElement;

            public ElementRelativeOneToManyAssociation(UmlElement element, Connector connector, Repository repository, SqlModel sqlModel)
            {
                var supplierElement = sqlModel.GetUmlElement(connector.SupplierID);
                var clientElement = sqlModel.GetUmlElement(connector.ClientID);

                // Same orientation rule as the generalization helper: a name match with the client
                // element means the element is the client.
                if (clientElement.GetName().Equals(element.GetName()))
                {
                    _elementSideConnectorEnd = connector.ClientEnd;
                    _otherSideConnectorEnd = connector.SupplierEnd;
                    _otherSideElement = supplierElement;
                }
                else
                {
                    _elementSideConnectorEnd = connector.SupplierEnd;
                    _otherSideConnectorEnd = connector.ClientEnd;
                    _otherSideElement = clientElement;
                }
            }

            /// <summary>
            /// Judged by the cardinality on the element's own end.
            /// </summary>
            public bool ElementIsOnTheManySide()
            {
                return CardinalityIsMany(_elementSideConnectorEnd);
            }

            /// <summary>
            /// The role comes from the far end of the connector.
            /// </summary>
            public string GetOtherSideRole()
            {
                return _otherSideConnectorEnd.Role;
            }

            public UmlElement GetOtherSideElement()
            {
                return _otherSideElement;
            }

            public bool IsComposite()
            {
                // An Aggregation value of 2 on either end makes the association count as
                // composite.
                return _elementSideConnectorEnd.Aggregation == 2 ||
                       _otherSideConnectorEnd.Aggregation == 2;
            }
        }

        /// <summary>
        /// Collects the concrete elements that can stand in for one end of an association.
        /// CurrentAssociationRole must be set before the one-argument Collect so that subtypes get
        /// a prefixed role.
        /// </summary>
        protected class AssociatedElementScout
        {
            public string CurrentAssociationRole { get; set; }

            public void Collect(UmlElement element)
            {
                // With role "eier" and element "Person" the stored role is "eier_Person"; with no
                // current role it is empty, so RoleOrName later falls back to the element name.
                // This overload never marks the element as composite.
                var role = !string.IsNullOrEmpty(CurrentAssociationRole) ? CurrentAssociationRole + "_" + element.GetName() : string.Empty;
                Collect(element, role, false);
            }

            public void Collect(UmlElement element, string role, bool composite)
            {
                _associatedElements.Add(new AssociatedElement(element, role, composite));
            }

            public List<AssociatedElement> GetAssociatedElements()
            {
                // Returns the scout's own list, so later Collect calls show up in a list already
                // handed out.
                return _associatedElements;
            }

            public class AssociatedElement
            {
                private readonly UmlElement _element;

                public string Name
                {
                    get
                    {
                        return _element.GetName();
                    }
                }
                public string Role { get; }

                public string RoleOrName()
                {
                    // An empty role falls back to the element's name, and the result is used to
                    // build junction table names.
                    return string.IsNullOrEmpty(Role) ? Name : Role;
                }

                public Attribute GetFirstIdAttribute ()
                {
                    // Delegates to the element; callers treat null as "no id attribute".
                    return _element.GetIdAttribute();
                }
                public bool Composite { get; set; }

                public AssociatedElement(UmlElement element, string role, bool composite)
                {
                    _element = element;
                    Role = role;
                    Composite = composite;
                }
            }
            /// <summary>
            /// Created with the scout, so GetAssociatedElements returns an empty list, not null,
            /// before anything is collected.
            /// </summary>
            private readonly List<AssociatedElement> _associatedElements = new List<AssociatedElement>();
        }
    }
}
