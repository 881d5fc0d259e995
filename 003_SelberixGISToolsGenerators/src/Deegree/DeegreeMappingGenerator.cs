/*
 * Turns a SqlModel into the XML text of a deegree SQLFeatureStore configuration. The root carries
 * namespace declarations, the JDBC connection id, the storage CRS and the GML schema, followed by
 * one FeatureTypeMapping per regular table. Each table's columns become Primitive, Geometry or
 * nested Complex elements, and placeholder columns become Join-based Complex elements built from
 * their relation tables. Many-to-many relation tables are indexed by the table they reference
 * before any table is mapped; each referenced table's mapping then adds a Feature link per key.
 * GenerateMapping stores the model in a field that the placeholder mapping reads later.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Selberix.GISTools.Generators.Model;
using Selberix.GISTools.Generators.Model.Constraints;
using Selberix.GISTools.Generators.PostGIS;

namespace Selberix.GISTools.Generators.Deegree
{
    public class DeegreeMappingGenerator
    {
        /// <summary>
        /// XML namespaces used to qualify element and attribute names. _dg is declared as the
        /// default namespace on the root, so deegree elements are written without a prefix.
        /// </summary>
        readonly XNamespace _dg = "http://www.deegree.org/datasource/feature/sql";
        readonly XNamespace _gml = "http://www.opengis.net/gml/3.2";
        readonly XNamespace _xlink = "http://www.w3.org/1999/xlink";
        readonly XNamespace _xsi = "http://www.w3.org/2001/XMLSchema-instance";

        private readonly DeegreeMappingSettings _settings;
        private SqlModel _model;
        private readonly TransliterationStrategy _transliterationStrategy;
        /// <summary>
        /// Columns whose resolved name is in this list get no property mapping at all, in the main
        /// loop and in datatype relation tables.
        /// </summary>
        private readonly List<string> _columnsToSkipInMapping = new List<string> { "objid", "objtype" };
        /// <summary>
        /// Keyed by referenced table name; each entry lists every many-to-many relation table with
        /// a foreign key to that table, once however many such keys it has.
        /// </summary>
        private Dictionary<string, List<Table>> _manyToManyReferences = new Dictionary<string, List<Table>>();

        public DeegreeMappingGenerator(DeegreeMappingSettings settings, TransliterationStrategy transliterationStrategy)
        {
            _settings = settings;
            _transliterationStrategy = transliterationStrategy;
        }

        public string GenerateMapping(SqlModel model)
        {
            // Stored for FindRelationTableFor when placeholder columns are mapped.
            // XDocument.ToString returns the markup without an XML declaration.
            _model = model;

            var document = new XDocument(
                new XElement(_dg + "SQLFeatureStore",
                    CreateNamespaceContent(),
                    CreateJdbcConnectionContent(),
                    CreateStorageCrsContent(),
                    CreateGmlApplicationSchemaContent(),
                    CreateMappingForTables(model)));

            return document.ToString();
        }

        private List<XElement> CreateMappingForTables(SqlModel model)
        {
            // The many-to-many index has to be complete before any table mapping is built, because
            // CreateMappingForColumns reads it. Only Regular tables get a FeatureTypeMapping;
            // relation tables appear only as join targets.
            CreateListOfManyToManyRelationTables(model.Tables);

            var result = new List<XElement>();
            foreach (var table in model.Tables.Where(t => t.Is(TableType.Regular)))
            {
                result.Add(CreateMappingForTable(table));
            }

            return result;
        }

        private void CreateListOfManyToManyRelationTables(List<Table> tables)
        {
            // Cleared so that a second call with another model does not keep links from the first.
            _manyToManyReferences.Clear();
            foreach (var table in tables.Where(t => t.Is(TableType.ManyToManyRelationTable)))
            {
                var referencesTo = table.Constraints;
                foreach (var reference in referencesTo)
                {
                    if (reference is ForeignKeyConstraint foreignKey) 
                        UpdateIncomingReferencesToTable(foreignKey, table);
                }
            }
        }

        /// <summary>
        /// A relation table with two keys to the same table is listed once for that table; its
        /// mapping then adds a link for each of those keys.
        /// </summary>
        private void UpdateIncomingReferencesToTable(ForeignKeyConstraint foreignKey, Table table)
        {
            List<Table> list;
            var referencedTableName = foreignKey.ReferencedTable;
            if (_manyToManyReferences.ContainsKey(referencedTableName))
                list = _manyToManyReferences[referencedTableName];
            else
            {
                list = new List<Table>();
                _manyToManyReferences.Add(referencedTableName, list);
            }

            if (!list.Contains(table))
                list.Add(table);
        }

        private XElement CreateMappingForTable(Table table)
        {
            // The feature type name uses the untranslated table name, and the table attribute uses
            // the translated one. The type="string" attribute is present only for the lokalid id
            // column; a null content item adds nothing.
            return new XElement(_dg + "FeatureTypeMapping",
                new XAttribute("name", _settings.TargetNamespacePrefix + ":" + table.NameNotTranslated),
                new XAttribute("table", _settings.DatabaseSchemaName + "." + table.Name),
                new XElement(_dg + "FIDMapping",
                    new XAttribute("prefix", GetPrefixOfIdProperty(table)),
                    new XElement(_dg + "Column",
                        new XAttribute("name", GetNameOfIdProperty()),
                        GetNameOfIdProperty() == "lokalid" ? new XAttribute("type", "string") : null
                    )
                ),
                CreateMappingForColumns(table)
            );
        }

        private List<XElement> CreateMappingForColumns(Table table)
        {
            var result = new List<XElement>();

            // The index is passed by ref to the group mapping, which advances it past every column
            // it consumed.
            for (var i = 0; i < table.AllColumns.Count; i++)
            {
                var column = table.AllColumns[i];
                if (ColumnShouldBeSkippedInMapping(column)) continue;

                if (column.IsPlaceholder())
                {
                    // A null result, when no matching relation table or keys are found, stays in
                    // the list and is ignored when the list is added to the XElement.
                    result.Add(CreateComplexMappingForPlaceholderColumn((PlaceholderColumn)column, table));
                    continue;
                }

                if (column.IsGeometryDatatype())
                {
                    result.Add(CreateGeometryMappingForColumn(column));
                    continue;
                }

                if (column.HasOriginData())
                {
                    result.Add(CreateGroupMappingForColumnsOfSameOrigin(table, column, ref i));
                }
                else
                {
                    result.Add(PrimitiveMappingForColumn(column));
                }
            }

            // Looked up by table.Name, the same key the index was built with from
            // ForeignKeyConstraint.ReferencedTable.
            if (_manyToManyReferences.TryGetValue(table.Name, out var relationTables))
            {
                foreach (var relationTable in relationTables)
                {
                    foreach (var reference in relationTable.Constraints)
                    {
                        // Every key of the relation table that points here yields its own link, so
                        // a relation table with two keys to this table produces two Complex
                        // elements. Each is named after the UML role of the key's first column and
                        // joins from the id column to that key column.
                        if (reference is ForeignKeyConstraint foreignKey && foreignKey.ReferencedTable == table.Name)
                        {
                            var referencedColumn = foreignKey.KeyColumns.First();
                            result.Add(
                                new XElement(_dg + "Complex", 
                                    new XAttribute("path", _settings.TargetNamespacePrefix + ":" + referencedColumn.UmlRoleName),
                                    new XElement(_dg + "Feature",
                                        new XAttribute("path", "."),
                                        new XElement(_dg + "Join",
                                            new XAttribute("table", _settings.DatabaseSchemaName + "." + relationTable.Name),
                                            new XAttribute("toColumns", GetMappingName(referencedColumn)),
                                            new XAttribute("fromColumns", GetNameOfIdProperty()))
                                        )
                                    )
                                );
                        }
                    }
                }
            }

            return result;
        }

        private XElement CreateComplexMappingForPlaceholderColumn(PlaceholderColumn column, Table parentTable)
        {
            // Relation table types other than the three handled below also give null.
            var relationTable = _model.FindRelationTableFor(column.Attribute);
            if (relationTable == null) return null;

            XElement result = null;

            if (relationTable.Is(TableType.OneToManyCodeListRelationTable))
                result = CreateOneToManyCodeListMapping(column, relationTable);
            else if (relationTable.Is(TableType.OneToManyDatatypeRelationTable))
                result = CreateOneToManyDatatypeMapping(column, relationTable, parentTable);
            else if (relationTable.Is(TableType.OneToManyPrimitiveRelationTable))
                result = CreateOneToManyPrimitiveMapping(column, relationTable);

            return result;
        }

        private XElement CreateOneToManyCodeListMapping(PlaceholderColumn column, Table relationTable)
        {
            // The key column on the original many side supplies the value, and the other key
            // column is the join target. If several keys fall on the same side, the last one wins;
            // First throws when a key has no columns.
            string foreignKeyFieldName = null, primitiveTypeFieldName = null;
            foreach (var constraint in relationTable.Constraints)
            {
                if (constraint is ForeignKeyConstraint) 
                {
                    var foreignKeyColumn = (constraint as ForeignKeyConstraint).KeyColumns.First();
                    if (foreignKeyColumn != null)
                    {
                        if (foreignKeyColumn.IsOriginalManySide)
                            primitiveTypeFieldName = foreignKeyColumn.ResolvedName;
                        else 
                            foreignKeyFieldName = foreignKeyColumn.ResolvedName;
                    }
                }
            }

            // Both roles must be found, otherwise no element is produced.
            if (string.IsNullOrWhiteSpace(foreignKeyFieldName) || string.IsNullOrWhiteSpace(primitiveTypeFieldName)) return null;

            return
                new XElement(_dg + "Complex",
                    new XAttribute("path", _settings.TargetNamespacePrefix + ":" + column.Attribute.GetName()),
                    new XElement(_dg + "Join",
                        new XAttribute("table", _settings.DatabaseSchemaName + "." + relationTable.Name),
                        new XAttribute("toColumns", foreignKeyFieldName),
                        new XAttribute("fromColumns", GetNameOfIdProperty())
                    ),
                    new XElement(_dg + "Primitive",
                        new XAttribute("path", "text()"),
                        new XAttribute("mapping", primitiveTypeFieldName)
                    )
                );
        }

        private XElement CreateOneToManyDatatypeMapping(PlaceholderColumn column, Table relationTable, Table parentTable)
        {
            // Takes the first key whose referenced table equals the parent's untranslated name.
            // The many-to-many index uses the translated Name instead.
            ForeignKeyConstraint referenceToParent = null;
            foreach (var constraint in relationTable.Constraints)
            {
                if (constraint is ForeignKeyConstraint)
                { 
                    var foreignKey = constraint as ForeignKeyConstraint;
                    if (foreignKey.ReferencedTable == parentTable.NameNotTranslated)
                    {
                        referenceToParent = foreignKey;
                        break;
                    }
                }
            }

            if (referenceToParent == null) return null;

            var parentReferenceFromColumn = referenceToParent.KeyColumns.First().ResolvedName;
            var columnsMapping = new List<XElement>();
            foreach (var relationTableColumn in relationTable.Columns)
            {
                // Left out: columns named with an _fk suffix, skipped names, and the column that
                // holds the parent key. Each remaining column becomes a Primitive inside the
                // datatype element.
                if (ColumnIsForeignKey(relationTableColumn) || ColumnShouldBeSkippedInMapping(relationTableColumn) || ColumnIsSameAsForeignKey(relationTableColumn, parentReferenceFromColumn)) continue;
                columnsMapping.Add(
                    new XElement(_dg + "Primitive",
                        new XAttribute("path", _settings.TargetNamespacePrefix + ":" + relationTableColumn.OriginalAttributeName),
                        new XAttribute("mapping", GetMappingName(relationTableColumn))
                    )
                );
            }

            var nameOfDatatypeInRelationTable = column.Attribute.GetTypeName();
            // Two levels: the outer Complex is named after the attribute and the inner one after
            // the attribute's type name. The join and the value columns sit on the inner level.
            return
                new XElement(_dg + "Complex",
                    new XAttribute("path", _settings.TargetNamespacePrefix + ":" + column.Attribute.GetName()),
                    new XElement(_dg + "Complex", 
                        new XAttribute("path", _settings.TargetNamespacePrefix + ":" + nameOfDatatypeInRelationTable),
                        new XElement(_dg + "Join",
                            new XAttribute("table", _settings.DatabaseSchemaName + "." + relationTable.Name),
                            new XAttribute("toColumns", parentReferenceFromColumn.PrepareString(_transliterationStrategy)),
                            new XAttribute("fromColumns", GetNameOfIdProperty())
                        ),
                        columnsMapping
                    )
                );
        }

        private bool ColumnIsForeignKey(Column relationTableColumn)
        {
            // Decided by the attribute-name suffix alone, not by the table's constraints.
            return relationTableColumn.OriginalAttributeName.EndsWith("_fk");
        }

        private XElement CreateOneToManyPrimitiveMapping(PlaceholderColumn column, Table relationTable)
        {
            ForeignKeyConstraint referenceToParent = null;
            foreach (var constraint in relationTable.Constraints)
            {
                // There is no break, so with several keys the last one is used as the parent
                // reference.
                if (constraint is ForeignKeyConstraint)
                {
                    referenceToParent = constraint as ForeignKeyConstraint;
                }
            }

            if (referenceToParent == null) return null;

            var parentReferenceFromColumn = referenceToParent.KeyColumns.First();

            return
                new XElement(_dg + "Complex", 
                    new XAttribute("path", _settings.TargetNamespacePrefix + ":" + column.Attribute.GetName()),
                    new XElement(_dg + "Join",
                        new XAttribute("table", _settings.DatabaseSchemaName + "." + relationTable.Name),
                        new XAttribute("toColumns", GetMappingName(parentReferenceFromColumn)),
                        new XAttribute("fromColumns", GetNameOfIdProperty())
                    ),
                    new XElement(_dg + "Primitive",
                        new XAttribute("path", "text()"),
                        new XAttribute("mapping", column.Attribute.GetName())
                    )
                );
        }

        private string GetMappingName(Column column)
        {
            // The result depends on the UseSosiName setting and the transliteration strategy.
            return column.FindColumnName(_settings.UseSosiName, _transliterationStrategy);
        }

        private bool ColumnIsSameAsForeignKey(Column column, string foreignKeyFieldName)
        {
            return column.ResolvedName == foreignKeyFieldName;
        }

        private bool ColumnShouldBeSkippedInMapping(Column column)
        {
            return _columnsToSkipInMapping.Contains(column.ResolvedName);
        }

        /// <summary>
        /// Groups the run of consecutive columns carrying origin data into one nested Complex tree;
        /// the run ends at the first column without origin data, or one that the caller maps
        /// otherwise or skips (placeholder, geometry, skipped name).
        /// </summary>
        private XElement CreateGroupMappingForColumnsOfSameOrigin(Table table, Column column, ref int i)
        {
            // The stack is seeded with the first column's ancestor chain. Each following column is
            // added to it, and the stack is resynced only when that column's origin differs from
            // the column just before it, not from the first one.
            var mapping = new DeegreeGroupMappingStack(column.Origin.Ancestors(), _dg, _settings.TargetNamespacePrefix);
            mapping.AddPrimitiveMapping(PrimitiveMappingForColumn(column));

            var previousColumn = column;
            for (var j = i + 1; j < table.AllColumns.Count; j++)
            {
                var next = table.AllColumns[j];
                // These stop conditions match the caller's own branches, so such columns are left
                // for the caller to map or skip.
                if (!next.HasOriginData() || next.IsPlaceholder() || next.IsGeometryDatatype() || ColumnShouldBeSkippedInMapping(next)) break;

                if (!next.HasSameOrigin(previousColumn))
                    mapping.SyncAncestorsWithColumn(next.Origin.Ancestors().ToList());

                mapping.AddPrimitiveMapping(PrimitiveMappingForColumn(next));
                previousColumn = next;

                // Keeps the caller's index on the last consumed column. Example: a run starting at
                // i = 3 that consumes columns 4 and 5 and stops at 6 leaves i = 5, and the
                // caller's loop then moves on to 6.
                i = i + 1;
            }

            return mapping.GetMapping();
        }

        private XElement PrimitiveMappingForColumn(Column column)
        {
            return new XElement(_dg + "Primitive",
                new XAttribute("path", _settings.TargetNamespacePrefix + ":" + column.OriginalAttributeName),
                new XAttribute("mapping", GetMappingName(column))
            );
        }

        private XElement CreateGeometryMappingForColumn(Column column)
        {
            return
                new XElement(_dg + "Complex", 
                    new XAttribute("path", _settings.TargetNamespacePrefix + ":" + column.OriginalAttributeName),
                    new XElement(_dg + "Geometry",
                        new XAttribute("path", "."),
                        new XAttribute("mapping", GetMappingName(column))
                    )
                );
        }

        private string GetPrefixOfIdProperty(Table table)
        {
            // With CompatibleWithGeosynkronisering, the untranslated table name is used with a "_"
            // separator; otherwise the translated name with ".". Example: prefix "P" and table "t"
            // give "Pt_" or "Pt.".
            return
                _settings.CompatibleWithGeosynkronisering
                    ? _settings.GmlIdPrefix + table.NameNotTranslated + "_"
                    : _settings.GmlIdPrefix + table.Name + ".";
        }

        private string GetNameOfIdProperty()
        {
            // The same id column is used as the FID column and as fromColumns in every join.
            return _settings.UseLocalId ? "lokalid" : "objid";
        }

        private XElement CreateGmlApplicationSchemaContent()
        {
            return new XElement(_dg + "GMLSchema", _settings.GmlApplicationSchema);
        }

        private XElement CreateJdbcConnectionContent()
        {
            return new XElement(_dg + "JDBCConnId", _settings.DatabaseJdbcConnectionString);
        }

        private object[] CreateNamespaceContent()
        {
            // Returned as an array so that each attribute lands directly on the root element. The
            // plain xmlns attribute sets the deegree namespace as the default.
            return new object[]
            {
                new XAttribute("xmlns", _dg),
                new XAttribute(XNamespace.Xmlns + _settings.TargetNamespacePrefix, _settings.TargetNamespace),
                new XAttribute(XNamespace.Xmlns + "xlink", _xlink),
                new XAttribute(XNamespace.Xmlns + "gml", _gml),
                new XAttribute(XNamespace.Xmlns + "xsi", _xsi),
                new XAttribute(_xsi + "schemaLocation", "http://www.deegree.org/datasource/feature/sql http://schemas.deegree.org/datasource/feature/sql/3.1.0/sql.xsd"),
                new XAttribute("configVersion", "3.1.0")
            };
        }

        private XElement CreateStorageCrsContent()
        {
            // The element text is the code with an "EPSG:" prefix (code 1234 gives "EPSG:1234"),
            // srid repeats the bare code, and dim is fixed to 2D.
            return new XElement(_dg + "StorageCRS", "EPSG:" + _settings.EpsgCode, new object[]
            {
                new XAttribute("srid", _settings.EpsgCode),
                new XAttribute("dim", "2D")
            });
        }
    }
}
