/*
 * Finds multi-valued attributes of non-abstract elements in a package and adds a relation table to
 * the SqlModel for each one. Parse resolves the owning element's key name and type once per
 * element and passes them to ParseAttributes, which chooses by attribute type. Primitives get a
 * new table holding the values, and codelists and enumerations get a link table of owner key and
 * code. Datatypes reuse the table already generated for the datatype and add a foreign key back to
 * the owner. The SqlModel is shared state and must already hold the UmlElements and, for
 * datatypes, the classifier tables, or those attributes are skipped with a warning.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Selberix.GISTools.Generators.Model.Constraints;
using Selberix.GISTools.Generators.PostGIS;
using EA;

namespace Selberix.GISTools.Generators.Model
{
    public class OneToManyAttributeRelationParser : BaseRelationParser
    {
        /// <summary>
        /// Type names that count as primitive, compared after lower-casing, so "Integer" or
        /// "CharacterString" also match.
        /// </summary>
        private readonly List<string> _listOfPrimitives = new List<string>
        {
            "integer",
            "characterstring",
            "decimal",
            "real",
            "date",
            "datetime",
            "boolean",
            "link"
        };

        private readonly RepositoryLogger _logger;

        public OneToManyAttributeRelationParser(Repository repository, PrimaryKeySettings primaryKeySettings,
            TransliterationStrategy transliterationStrategy) : base(repository, primaryKeySettings,
            transliterationStrategy)
        {
            _logger = new RepositoryLogger(repository);
        }

        public void Parse(Package package, SqlModel sqlModel)
        {
            foreach (Element element in package.Elements)
            {
                var umlElement = sqlModel.GetUmlElement(element.ElementID);
                // Elements with no UmlElement in the model, and abstract elements, get no relation
                // tables.
                if (umlElement == null || umlElement.IsAbstract()) continue;

                _logger.LogDebug(
                    "Parsing attributes in element " + umlElement.GetName() + " looking for one-to-many relations.",
                    "System");

                string primaryKeyName;
                string primaryKeyType;

                // Uses the element's own identifying attribute when the settings allow it and one
                // exists; otherwise uses the configured foreign-key reference column name and data
                // type. CreateTableForOneToManyCodelist repeats the same rule.
                var idAttribute = PrimaryKeySettings.UseIdAttributesAsPrimaryKeys()
                    ? umlElement.GetIdAttribute()
                    : null;
                if (idAttribute != null)
                {
                    primaryKeyName = idAttribute.Name;
                    primaryKeyType = idAttribute.Type;
                }
                else
                {
                    primaryKeyName = PrimaryKeySettings.GetNameOfForeignKeyReferenceColumn();
                    primaryKeyType = PrimaryKeySettings.GetDataTypeForForeignKeys();
                }

                // GetAttributes returns both own and inherited attributes, so an inherited
                // multi-valued attribute gets a table named after this subclass.
                ParseAttributes(umlElement, umlElement.GetAttributes(), primaryKeyName, primaryKeyType, sqlModel);
            }
        }

        /// <summary>
        /// Any attribute whose upper bound is not exactly "1" is treated as many-valued. Attributes
        /// that are neither primitive nor group elements match no branch and produce nothing here.
        /// </summary>
        private void ParseAttributes(UmlElement element, IEnumerable attributes, string elementPrimaryKeyName,
            string elementPrimaryKeyType, SqlModel sqlModel)
        {
            foreach (global::EA.Attribute attribute in attributes)
            {
                if (attribute.UpperBound.Equals("1"))
                    continue;

                // Bounds other than "*" are not carried into the schema: an attribute declared
                // 0..5 is logged and stored as 0..*.
                if (!attribute.UpperBound.Equals("*"))
                    _logger.Log("Warning: The attribute [" + element.GetName() + "." + attribute.Name +
                                "]'s multiplicity " + attribute.LowerBound + ".." + attribute.UpperBound +
                                " will become " + attribute.LowerBound + "..* in the database.", "System");

                if (IsPrimitive(attribute.Type))
                {
                    sqlModel.AddRelationTable(
                        CreateTableForOneToManyPrimitive(element.GetName(), attribute, elementPrimaryKeyName,
                            elementPrimaryKeyType), new UmlAttribute(attribute));
                }
                else if (SqlModelGenerator.IsGroupElement(attribute))
                {
                    // A failure while resolving or building one attribute's table is logged as a
                    // warning, and the loop continues with the next attribute.
                    try
                    {
                        var classifierById = Repository.GetElementByID(attribute.ClassifierID);
                        // Group-element classifiers that are neither codelist, enumeration nor
                        // datatype are ignored.
                        if (SqlModelGenerator.IsCodelist(classifierById) ||
                            SqlModelGenerator.IsEnumeration(classifierById))
                        {
                            var tableForOneToManyCodelist =
                                CreateTableForOneToManyCodelist(element, attribute, classifierById);
                            sqlModel.AddRelationTable(tableForOneToManyCodelist, new UmlAttribute(attribute));
                        }
                        else if (SqlModelGenerator.IsDatatype(classifierById))
                        {
                            CreateRelationForOneToManyDatatype(sqlModel, classifierById, element.GetName(),
                                attribute,
                                elementPrimaryKeyName, elementPrimaryKeyType);
                        }
                    }
                    catch (Exception e)
                    {
                        _logger.Log("Warning: " + e.Message, "System");
                    }
                }
            }
        }

        private bool IsPrimitive(string attributeType)
        {
            if (string.IsNullOrWhiteSpace(attributeType)) return false;
            return _listOfPrimitives.Contains(attributeType.ToLowerInvariant());
        }

        /// <summary>
        /// Does not create a new table. Instead, the table already generated for the datatype
        /// element gains a foreign key to the owner, is retyped as a one-to-many datatype relation
        /// table and is registered with the owning attribute through UpgradeTableToRelationTable.
        /// The lookup uses the classifier element id, so every owner attribute typed with the same
        /// datatype adds its relation to that one table. A missing table only produces a warning.
        /// </summary>
        private void CreateRelationForOneToManyDatatype(SqlModel sqlModel, Element classifierElement,
            string elementName, global::EA.Attribute ownerAttribute,
            string elementPrimaryKeyName, string elementPrimaryKeyType)
        {
            _logger.LogDebug(
                "Creating table for one-to-many datatype: " + elementName + " (classifier: " + classifierElement.Name +
                ")", "System");
            var tableForClassifierElement = sqlModel.FindTableByElementId(classifierElement.ElementID);
            if (tableForClassifierElement != null)
            {
                var relation = CreateRelation(classifierElement.Name, elementName,
                    elementPrimaryKeyType, elementName, elementPrimaryKeyName,
                    "MATCH SIMPLE ON UPDATE NO ACTION ON DELETE NO ACTION");
                // Marks the foreign key column on the datatype table as the many side of the
                // original UML multiplicity.
                relation.ForeignKeyConstraint.KeyColumns.First().IsOriginalManySide = true;
                tableForClassifierElement.AddRelation(relation);
                tableForClassifierElement.Type = TableType.OneToManyDatatypeRelationTable;
                sqlModel.UpgradeTableToRelationTable(tableForClassifierElement, new UmlAttribute(ownerAttribute));
            }
            else
            {
                _logger.Log(
                    "Warning: Unable to create one-to-many relation for attribute: " + ownerAttribute.Name +
                    " with datatype: " + classifierElement.Name + " on element: " + elementName, "System");
            }
        }

        /// <summary>
        /// Builds a link table named owner_attribute; for example, element Building with attribute
        /// usage gives "Building_usage". The table has one foreign key column to the owner and one
        /// to the codelist table. The codelist column is typed CharacterString and references that
        /// table's "identifier" column, so codes are linked by identifier. The composite primary
        /// key over both columns stops the same code from being linked twice to one owner.
        /// </summary>
        private Table CreateTableForOneToManyCodelist(UmlElement element, global::EA.Attribute attribute,
            Element classifierElement)
        {
            var relationTableName = element.GetName() + "_" + attribute.Name;
            _logger.LogDebug("Creating table for one-to-many codelist: " + relationTableName, "System");
            var relationTable =
                new Table(relationTableName, TransliterationStrategy, TableType.OneToManyCodeListRelationTable);

            // Column names and referenced table names are prepared with the transliteration
            // strategy, while the table name is given raw to Table together with the strategy.
            var preparedElementName = SqlModelHelper.PrepareString(element.GetName(), TransliterationStrategy);
            var preparedClassifierElementName =
                SqlModelHelper.PrepareString(classifierElement.Name, TransliterationStrategy);

            string primaryKeyName;
            string primaryKeyType;

            var idAttribute = PrimaryKeySettings.UseIdAttributesAsPrimaryKeys()
                ? element.GetIdAttribute()
                : null;
            if (idAttribute != null)
            {
                primaryKeyName = idAttribute.Name;
                primaryKeyType = idAttribute.Type;
            }
            else
            {
                primaryKeyName = PrimaryKeySettings.GetNameOfForeignKeyReferenceColumn();
                primaryKeyType = PrimaryKeySettings.GetDataTypeForForeignKeys();
            }

            var originElementColumn = CreateForeignKeyColumn(preparedElementName, primaryKeyType, "");
            var targetElementColumn =
                CreateForeignKeyColumn(preparedClassifierElementName, "CharacterString", "");
            // Here the codelist column carries the many-side flag, whereas the primitive table
            // puts it on the owner column.
            targetElementColumn.IsOriginalManySide = true;
            relationTable.AddColumns(originElementColumn, targetElementColumn);

            var fkConstraintOriginElement = CreateForeignKeyConstraint(relationTableName, originElementColumn,
                preparedElementName, primaryKeyName,
                "MATCH SIMPLE ON UPDATE NO ACTION ON DELETE NO ACTION");
            var fkConstraintClassifierElement =
                new ForeignKeyConstraint(relationTableName, targetElementColumn, preparedClassifierElementName,
                    "identifier", "MATCH SIMPLE ON UPDATE NO ACTION ON DELETE NO ACTION");
            var pkConstraint = new PrimaryKeyConstraint(relationTable.Name,
                new List<Column> { originElementColumn, targetElementColumn });
            relationTable.AddConstraints(fkConstraintOriginElement, fkConstraintClassifierElement, pkConstraint);

            return relationTable;
        }

        /// <summary>
        /// Builds a value table named owner_attribute, so each value of a multi-valued primitive
        /// becomes one row. The table has a surrogate key "objid" of the configured primary-key
        /// datatype, a foreign key column to the owner, and one column made from the attribute
        /// itself. Unlike the codelist table, its key is not composite.
        /// </summary>
        private Table CreateTableForOneToManyPrimitive(string elementName, global::EA.Attribute attribute,
            string elementPrimaryKeyName,
            string elementPrimaryKeyType)
        {
            var relationTableName = elementName + "_" + attribute.Name;
            _logger.LogDebug("Creating table for one-to-many primitive: " + relationTableName, "System");
            var relationTable =
                new Table(relationTableName, TransliterationStrategy, TableType.OneToManyPrimitiveRelationTable);
            relationTable.AddPrimaryKey(PrimaryKeySettings.PrimaryKeyDatatype(), "objid");

            var originElementColumn =
                CreateForeignKeyColumn(elementName, elementPrimaryKeyType, "");
            originElementColumn.IsOriginalManySide = true;

            var primitiveColumn = SqlModelGenerator.CreateColumnForAttribute(attribute);
            relationTable.AddColumns(originElementColumn, primitiveColumn);

            var fkConstraint =
                CreateForeignKeyConstraint(relationTableName, originElementColumn, elementName,
                    elementPrimaryKeyName,
                    "MATCH SIMPLE ON UPDATE NO ACTION ON DELETE NO ACTION");
            relationTable.AddConstraints(fkConstraint);

            return relationTable;
        }
    }
}
