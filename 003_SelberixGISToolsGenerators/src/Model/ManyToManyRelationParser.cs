/*
 * Builds junction tables for the many-to-many associations and aggregations attached to an
 * element. Each end is expanded to itself when concrete plus every concrete subtype, and one table
 * is made for every client and supplier pairing. Each table holds two foreign key columns, each
 * with its own foreign key constraint, and a composite primary key over both. Processed connector
 * ids are remembered in this instance, so a connector reached again from its other end in a later
 * Parse call is skipped; this only works when one parser instance is reused across the model's
 * elements.
 */
using System.Collections.Generic;
using Selberix.GISTools.Generators.Model.Constraints;
using Selberix.GISTools.Generators.PostGIS;
using EA;
using Attribute = EA.Attribute;

namespace Selberix.GISTools.Generators.Model
{
    public class ManyToManyRelationParser : BaseRelationParser
    {
        /// <summary>
        /// Used as a set of connector ids, and it keeps its contents across Parse calls.
        /// </summary>
        private readonly Dictionary<int, bool> _processedConnectors = new Dictionary<int, bool>();

        public ManyToManyRelationParser(Repository repository, PrimaryKeySettings primaryKeySettings, TransliterationStrategy transliterationStrategy)
            :base(repository, primaryKeySettings, transliterationStrategy)
        {
        }

        public List<Table> Parse(UmlElement element, SqlModel sqlModel)
        {
            var tables = new List<Table>();
            foreach (var connector in element.GetConnectors())
            {
                if (!IsAlreadyProcessed(connector) && IsAssociationOrAggregation(connector) && IsManyToManyAssociation(connector))
                {
                    var clientElement = sqlModel.GetUmlElement(connector.ClientID);
                    var supplierElement = sqlModel.GetUmlElement(connector.SupplierID);

                    // A connector whose ends are not both registered in the SqlModel is skipped
                    // and not marked as processed.
                    if (clientElement != null && supplierElement != null)
                    {
                        var roleClientElement = connector.ClientEnd.Role;
                        var clientAssociatedElements = FindRealizableAssociatedElements(clientElement, roleClientElement, sqlModel);

                        var roleSupplierElement = connector.SupplierEnd.Role;
                        var supplierAssociatedElements = FindRealizableAssociatedElements(supplierElement, roleSupplierElement, sqlModel);

                        // Cross product: two realizable client elements and three realizable
                        // supplier elements give six tables.
                        foreach (var clientAssociatedElement in clientAssociatedElements)
                        {
                            foreach (var supplierAssociatedElement in supplierAssociatedElements)
                            {
                                tables.Add(CreateConnectionTable(clientAssociatedElement, supplierAssociatedElement));
                            }
                        }

                        SetAsProcessed(connector);
                    }
                }
            }

            return tables;
        }

        private Table CreateConnectionTable(AssociatedElementScout.AssociatedElement sideAAssociatedElement, AssociatedElementScout.AssociatedElement sideBAssociatedElement)
        {
            // With side A role "eier" and side B without a role, element "Bygning", the name is
            // "eier_Bygning".
            var name = sideAAssociatedElement.RoleOrName() + "_" + sideBAssociatedElement.RoleOrName();
            var table = new Table(name, TransliterationStrategy, TableType.ManyToManyRelationTable);

            var sideAName = SqlModelHelper.PrepareString(sideAAssociatedElement.Name, TransliterationStrategy);
            string sideAReferenceName;
            string sideATypeName;
            Attribute idAttributeA;
            // The assignment inside the condition only runs when id attributes are enabled. If
            // that setting is off, or the element has no id attribute, the global key name and
            // type are used instead.
            if (PrimaryKeySettings.UseIdAttributesAsPrimaryKeys() && (idAttributeA = sideAAssociatedElement.GetFirstIdAttribute()) != null)
            {
                sideAReferenceName = idAttributeA.Name;
                sideATypeName = idAttributeA.Type;
            }
            else
            {
                sideAReferenceName = PrimaryKeySettings.GetNameOfForeignKeyReferenceColumn();
                sideATypeName = PrimaryKeySettings.GetDataTypeForForeignKeys();
            }
            var sideBName = SqlModelHelper.PrepareString(sideBAssociatedElement.Name, TransliterationStrategy);
            string sideBReferenceName;
            string sideBTypeName;
            Attribute idAttributeB;
            if (PrimaryKeySettings.UseIdAttributesAsPrimaryKeys() && (idAttributeB = sideBAssociatedElement.GetFirstIdAttribute()) != null)
            {
                sideBReferenceName = idAttributeB.Name;
                sideBTypeName = idAttributeB.Type;
            }
            else
            {
                sideBReferenceName = PrimaryKeySettings.GetNameOfForeignKeyReferenceColumn();
                sideBTypeName = PrimaryKeySettings.GetDataTypeForForeignKeys();
            }

            // The column is named after its own side's role plus "_fk", or after the prepared
            // element name when the role is empty. UmlRoleName then records the opposite side's
            // role.
            var sideAColumn = CreateForeignKeyColumn(sideAAssociatedElement.Role, sideATypeName, sideAName);
            sideAColumn.UmlRoleName = sideBAssociatedElement.Role;

            var sideBColumn = CreateForeignKeyColumn(sideBAssociatedElement.Role, sideBTypeName, sideBName);
            sideBColumn.UmlRoleName = sideAAssociatedElement.Role;

            table.AddColumns(sideAColumn, sideBColumn);
            // The referenced table is the prepared element name, never the role, so several
            // role-based columns can point at the same table.
            var sideAForeignKeyConstraint = CreateForeignKeyConstraint(name, sideAColumn, sideAName,sideAReferenceName, "MATCH SIMPLE ON UPDATE NO ACTION ON DELETE NO ACTION");
            var sideBForeignKeyConstraint = CreateForeignKeyConstraint(name, sideBColumn, sideBName,sideBReferenceName, "MATCH SIMPLE ON UPDATE NO ACTION ON DELETE NO ACTION");
            // The composite key over both columns prevents the same pair of rows from being linked
            // twice.
            var primaryKeyConstraint = new PrimaryKeyConstraint(table.Name, new List<Column>
            {
                sideAColumn,
                sideBColumn
            });
            table.AddConstraints(sideAForeignKeyConstraint, sideBForeignKeyConstraint, primaryKeyConstraint);
            return table;
        }

        /// <summary>
        /// The direct element gets the bare role, while subtypes receive "role_SubtypeName" through
        /// CurrentAssociationRole. An abstract hierarchy with no concrete member yields an empty
        /// list, and so no tables for that connector.
        /// </summary>
        private List<AssociatedElementScout.AssociatedElement> FindRealizableAssociatedElements(UmlElement directElement, string roleDirectElement, SqlModel sqlModel)
        {
            var associatedElementScout = new AssociatedElementScout();
            associatedElementScout.CurrentAssociationRole = roleDirectElement;
            if (!directElement.IsAbstract())
            {
                associatedElementScout.Collect(directElement, roleDirectElement, false);
            }

            FindRealizableSubTypeElements(directElement, associatedElementScout, sqlModel);

            return associatedElementScout.GetAssociatedElements();
        }

        private void SetAsProcessed(Connector connector)
        {
            // Dictionary.Add would throw on a repeated id, which the IsAlreadyProcessed check in
            // Parse prevents.
            _processedConnectors.Add(connector.ConnectorID, true);
        }

        private bool IsAlreadyProcessed(Connector connector)
        {
            return _processedConnectors.ContainsKey(connector.ConnectorID);
        }
    }
}
