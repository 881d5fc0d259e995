using System.Collections.Generic;
using System.Linq;
using Selberix.EA.Tools;
using Selberix.GISTools.Generators.Model.Constraints;
using Selberix.GISTools.Generators.PostGIS;
using EA;
using Attribute = EA.Attribute;

namespace Selberix.GISTools.Generators.Model
{
    /// <summary>
    /// Builds the SQL model of a package and its sub-packages: a code-list table with its values
    /// per code list or enumeration, a table per concrete class and per datatype with key columns
    /// and a column per single-valued attribute, then the relations the parsers find. A datatype
    /// table that no multi-valued attribute turns into a relation table is dropped again, since
    /// single-valued datatypes are flattened into their owners.
    /// </summary>
    public class SqlModelGenerator
    {
        /// <summary>
        /// Lower-case type names that are columns of their own, also when the attribute's type is
        /// a model element (such as a GM_Surface class).
        /// </summary>
        public static readonly List<string> BasicTypes = new List<string>
        {
            "integer", "characterstring", "decimal", "real", "date", "datetime", "boolean", "link",
            "bigint", "uuid", "uuid-auto", "serial", "gm_object",
            "flate", "punkt", "kurve", "sverm", "gm_surface", "gm_multisurface", "gm_point", "gm_curve", "gm_multipoint"
        };

        private readonly Repository _repository;
        private readonly PrimaryKeySettings _primaryKeySettings;
        private readonly TransliterationStrategy _transliterationStrategy;

        public SqlModelGenerator(Repository repository, PrimaryKeySettings primaryKeySettings, TransliterationStrategy transliterationStrategy)
        {
            _repository = repository;
            _primaryKeySettings = primaryKeySettings;
            _transliterationStrategy = transliterationStrategy;
        }

        public SqlModel Generate(Package package)
        {
            var sqlModel = new SqlModel();
            var packages = new List<Package>();
            CollectPackages(package, packages);

            var factory = new UmlElementFactory(_repository);
            foreach (var element in packages.SelectMany(p => p.Elements.Cast<Element>()))
            {
                if (element.Type == "Class" || element.Type == "Enumeration")
                {
                    sqlModel.AddUmlElement(factory.CreateUmlElement(element));
                }
            }

            var elementTables = new List<(UmlElement Element, Table Table)>();
            foreach (var umlElement in sqlModel.GetUmlElements())
            {
                if (umlElement.IsCodelist())
                {
                    sqlModel.AddTable(CreateCodelistTable(umlElement), umlElement.GetId());
                }
                else if (!umlElement.IsAbstract())
                {
                    var table = CreateTable(umlElement);
                    sqlModel.AddTable(table, umlElement.GetId());
                    elementTables.Add((umlElement, table));
                }
            }

            var oneToManyRelationParser = new OneToManyRelationParser(_repository, _primaryKeySettings, _transliterationStrategy);
            var groupElementRelationParser = new GroupElementRelationParser(_repository, _primaryKeySettings, _transliterationStrategy);
            foreach (var elementTable in elementTables)
            {
                oneToManyRelationParser.Parse(elementTable.Element, sqlModel).ForEach(elementTable.Table.AddRelation);
                groupElementRelationParser.Parse(elementTable.Element).ForEach(elementTable.Table.AddRelation);
            }

            // Abstract elements are parsed too, so an association between two of them links their subtypes.
            var manyToManyRelationParser = new ManyToManyRelationParser(_repository, _primaryKeySettings, _transliterationStrategy);
            foreach (var umlElement in sqlModel.GetUmlElements())
            {
                sqlModel.AddTables(manyToManyRelationParser.Parse(umlElement, sqlModel));
            }

            var oneToManyAttributeRelationParser = new OneToManyAttributeRelationParser(_repository, _primaryKeySettings, _transliterationStrategy);
            packages.ForEach(p => oneToManyAttributeRelationParser.Parse(p, sqlModel));

            sqlModel.Tables.RemoveAll(t => t.Is(TableType.Regular) && elementTables.Any(e => e.Table == t && e.Element.IsDatatype()));
            return sqlModel;
        }

        private static void CollectPackages(Package package, List<Package> packages)
        {
            packages.Add(package);
            foreach (Package subPackage in package.Packages)
            {
                CollectPackages(subPackage, packages);
            }
        }

        /// <summary>
        /// Codes go in "identifier", the primary key that code-list foreign keys reference.
        /// </summary>
        private Table CreateCodelistTable(UmlElement umlElement)
        {
            var table = new Table(umlElement.GetName(), _transliterationStrategy, TableType.Regular)
            {
                IsCodelist = true,
                DataCodelist = umlElement.GetAttributesAsCodeList()
            };
            table.AddPrimaryKey("characterstring", "identifier");
            table.AddColumns(new Column { OriginalAttributeName = "description", ResolvedName = "description", DataType = "characterstring" });
            return table;
        }

        /// <summary>
        /// The key is the element's id attribute when the settings allow it and it has one, else
        /// an "objid" column first. Multi-valued attributes get a placeholder for their relation
        /// table; single-valued attributes typed by a model element are left to the group element
        /// parser. With local ids, a "lokalid" column (the model's own or an added one) is unique,
        /// as foreign keys reference it.
        /// </summary>
        private Table CreateTable(UmlElement umlElement)
        {
            var table = new Table(umlElement.GetName(), _transliterationStrategy, TableType.Regular);
            var useIdAttribute = _primaryKeySettings.UseIdAttributesAsPrimaryKeys() && umlElement.GetIdAttribute() != null;
            if (!useIdAttribute)
            {
                table.AddPrimaryKey(_primaryKeySettings.PrimaryKeyDatatype(), "objid");
            }

            foreach (var umlAttribute in umlElement.GetUmlAttributes())
            {
                if (umlAttribute.UpperBoundIsMany())
                {
                    table.AddColumns(new PlaceholderColumn(umlAttribute));
                }
                else if (!umlAttribute.IsGroupElement())
                {
                    var column = CreateColumnForAttribute(umlAttribute);
                    table.AddColumns(column);
                    if (useIdAttribute && umlElement.IsResolvedIdAttribute(umlAttribute))
                    {
                        column.IsPrimaryKeyColumn = true;
                        table.AddConstraints(new PrimaryKeyConstraint(table.Name, new List<Column> { column }));
                    }
                }
            }

            if (_primaryKeySettings.UseLocalId() && !umlElement.IsDatatype())
            {
                var localIdColumn = table.Columns.FirstOrDefault(c => c.HasEqualName(Column.ColumnNameForLocalId));
                if (localIdColumn == null)
                {
                    localIdColumn = new Column { OriginalAttributeName = Column.ColumnNameForLocalId, ResolvedName = Column.ColumnNameForLocalId, DataType = _primaryKeySettings.GetDataTypeLocalId() };
                    table.AddColumns(localIdColumn);
                }
                localIdColumn.Unique = true;
            }

            return table;
        }

        /// <summary>
        /// A lower bound resolved through inlining counts before the model's value.
        /// </summary>
        public static Column CreateColumnForAttribute(UmlAttribute attribute)
        {
            var column = CreateColumnForAttribute(attribute.Attribute, attribute.GetOrigin());
            column.IsRequired = (attribute.ResolvedLowerBound ?? attribute.Attribute.LowerBound) != "0";
            return column;
        }

        public static Column CreateColumnForAttribute(Attribute attribute)
        {
            return CreateColumnForAttribute(attribute, null);
        }

        /// <summary>
        /// Origin data is kept only with a concrete ancestor: columns inherited from abstract
        /// supertypes alone are plain columns of the table.
        /// </summary>
        public static Column CreateColumnForAttribute(Attribute attribute, ColumnOriginData originData)
        {
            var column = new Column
            {
                OriginalAttributeName = attribute.Name,
                ResolvedName = attribute.Name,
                SosiName = RepositoryUtil.GetTaggedValueFromAttribute(attribute, "SOSI_navn"),
                DataType = attribute.Type,
                IsRequired = attribute.LowerBound != "0",
                DefaultValue = attribute.Default,
                ClassifierId = attribute.ClassifierID,
                Origin = originData
            };
            if (column.HasOriginData() && !column.OriginHasConcreteAncestor())
            {
                column.Origin = null;
            }
            return column;
        }

        public static bool IsGroupElement(Attribute attribute)
        {
            return new UmlAttribute(attribute).IsGroupElement();
        }

        public static bool IsDatatype(Element element)
        {
            return new UmlElement(element).IsDatatype();
        }

        public static bool IsCodelist(Element element)
        {
            return element.Stereotype.ToLower() == "codelist";
        }

        public static bool IsEnumeration(Element element)
        {
            return element.Stereotype.ToLower() == "enumeration" || element.MetaType.ToLower() == "enumeration";
        }
    }
}
