/*
 * Builds foreign-key relations for a UML element from the one-to-many associations in which it
 * sits on the many side, including associations inherited through generalizations. Parse first
 * calls FindRealizableAssociatedElements, which walks the element's connectors, recurses into
 * supertypes and fills one AssociatedElementScout shared across the whole walk. Parse then turns
 * each collected target into a Relation, choosing the reference column from the primary key
 * settings. Composite associations get cascading update and delete rules.
 */
using EA;
using System.Collections.Generic;

namespace Selberix.GISTools.Generators.Model {
    public class OneToManyRelationParser : BaseRelationParser {
        public OneToManyRelationParser(Repository repository, PrimaryKeySettings primaryKeySettings, PostGIS.TransliterationStrategy transliterationStrategy) : base(repository, primaryKeySettings, transliterationStrategy) {
        }

        public List<Relation> Parse(UmlElement element, SqlModel sqlModel) {
            AssociatedElementScout associatedElementScout = new AssociatedElementScout();
            
            FindRealizableAssociatedElements(element, associatedElementScout, sqlModel);

            List<Relation> relations = new List<Relation>();

            foreach (AssociatedElementScout.AssociatedElement associatedElement in associatedElementScout.GetAssociatedElements()) {
                string referenceColumn, referenceColumnType;

                // The target's first id attribute supplies the reference name and type only when
                // this setting is on and such an attribute exists; otherwise the configured
                // default column and type are used.
                if (PrimaryKeySettings.UseIdAttributesAsPrimaryKeys()) {
                    var firstIdAttribute = associatedElement.GetFirstIdAttribute();

                    if (firstIdAttribute != null) {
                        referenceColumn = firstIdAttribute.Name;
                        referenceColumnType = firstIdAttribute.Type;
                    } else {
                        referenceColumn = PrimaryKeySettings.GetNameOfForeignKeyReferenceColumn();
                        referenceColumnType = PrimaryKeySettings.GetDataTypeForForeignKeys();
                    }
                } else {
                    referenceColumn = PrimaryKeySettings.GetNameOfForeignKeyReferenceColumn();
                    referenceColumnType = PrimaryKeySettings.GetDataTypeForForeignKeys();
                }

                // Composite ends cascade updates and deletes of the referenced row to the
                // referencing rows, while other associations use NO ACTION.
                relations.Add(CreateRelation(element.GetName(), associatedElement.Role, referenceColumnType, associatedElement.Name, referenceColumn, associatedElement.Composite ? "MATCH SIMPLE ON UPDATE CASCADE ON DELETE CASCADE" : "MATCH SIMPLE ON UPDATE NO ACTION ON DELETE NO ACTION"));
            }

            return relations;
        }

        private void FindRealizableAssociatedElements(UmlElement element, AssociatedElementScout associatedElementScout , SqlModel sqlModel) {
            foreach (Connector connector in element.GetConnectors()) {
                // When this element is the subtype, the walk continues on the parent, so
                // associations declared on supertypes also yield relations here, all gathered in
                // the same scout.
                if (IsGeneralization(connector)) {
                    var generalization = new ElementRelativeGeneralization(element, connector, Repository, sqlModel);
                    if (generalization.ElementIsSubType()) {
                        UmlElement parent = generalization.GetOtherSideElement();
                        FindRealizableAssociatedElements(parent, associatedElementScout , sqlModel);
                    }
                }

                // Self-associations are skipped.
                if (IsOneToManyAssociation(connector) && !IsSelfAssociation(connector)) {
                    ElementRelativeOneToManyAssociation oneToManyAssociation = new ElementRelativeOneToManyAssociation(element, connector, Repository, sqlModel);
                    if (oneToManyAssociation.ElementIsOnTheManySide()) {
                        UmlElement associationElement = oneToManyAssociation.GetOtherSideElement();
                        // The role is set before the abstract check, so it is in place for the
                        // subtype search below even when the target is abstract.
                        associatedElementScout.CurrentAssociationRole = oneToManyAssociation.GetOtherSideRole();
                        // Abstract targets are not collected themselves, but the subtype search
                        // below still runs on them.
                        if (!associationElement.IsAbstract()) {
                            associatedElementScout.Collect(associationElement, oneToManyAssociation.GetOtherSideRole(), oneToManyAssociation.IsComposite());
                        }
                        FindRealizableSubTypeElements(associationElement, associatedElementScout , sqlModel);
                    }
                }
            }
        }
    }
}
