/*
 * Writes a CREATE TABLE statement for each table, followed directly by INSERT statements for
 * codelist tables. Each column's resolved data type is lower-cased and looked up first in the
 * geometry table, then in the plain type table, with text as the fallback. Settings are copied
 * into fields at construction, except CreateConstraintsNotNull, which is read from the settings
 * object each time a column is written.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Selberix.GISTools.Generators.Model;

namespace Selberix.GISTools.Generators.PostGIS
{
    public class TableWriter
    {
        /// <summary>
        /// Keys are lower case because MapDataType lower-cases its input before the lookup;
        /// uuid_generate_v4 comes from PostgreSQL's uuid-ossp extension, which must be installed
        /// for uuid-auto columns.
        /// </summary>
        private readonly Dictionary<string, string> _dataTypeMapping = new Dictionary<string, string>()
        {
            {"integer", "int"},
            {"characterstring", "text"},
            {"decimal", "double precision"},
            {"real", "double precision"},
            {"date", "date"},
            {"datetime", "timestamp with time zone"},
            {"boolean", "boolean"},
            {"gm_object", "geometry"},
            {"serial", "serial"},
            {"link", "text"},
            {"uuid-auto", "uuid DEFAULT uuid_generate_v4()"},
            {"uuid", "uuid"},
            {"bigint", "bigint"}
        };

        /// <summary>
        /// Checked before the plain type table; gm_object is not listed here, so it maps to an
        /// untyped geometry column.
        /// </summary>
        private readonly Dictionary<string, string> _geometryTypeMapping = new Dictionary<string, string>
        {
            {"flate", "Polygon"},
            {"gm_surface", "Polygon"},
            {"gm_multisurface", "Multipolygon"},
            {"punkt", "Point"},
            {"gm_point", "Point"},
            {"kurve", "Linestring"},
            {"gm_curve", "Linestring"},
            {"sverm", "Multipoint"},
            {"gm_multipoint", "Multipoint"}
        };

        private readonly bool _useSosiName;
        private readonly string _coordinateSystem;
        private readonly bool _allowZValues;
        private readonly bool _useGenericGeometryType;
        private readonly string _schemaName;
        private TransliterationStrategy _transliterationStrategyOfNorwegianCharacters;
        private PostGISSettings _settings;

        public TableWriter(PostGISSettings settings)
        {
            _settings = settings;
            _useSosiName = settings.UseSosiName;
            _coordinateSystem = settings.CoordinateSystem;
            _allowZValues = settings.AllowZValues;
            _useGenericGeometryType = settings.UseGenericGeometryType;
            _schemaName = settings.GetSchemaNameWithDot();
            _transliterationStrategyOfNorwegianCharacters =
                settings.TransliterationStrategyOfNorwegianCharacters;
        }

        /// <summary>
        /// Each codelist's inserts come right after its own CREATE TABLE, so the table exists
        /// before its rows go in.
        /// </summary>
        public void WriteCreateStatements(IList<Table> tables, StringBuilder builder)
        {
            foreach (Table table in tables)
            {
                Write(table, builder);
                if (table.IsCodelist)
                {
                    WriteInserts(table, builder);
                }
            }
        }

        private void Write(Table table, StringBuilder builder)
        {
            builder.Append("CREATE TABLE");
            builder.Append(" ");
            builder.Append(_schemaName);
            builder.Append(table.Name);
            builder.AppendLine(" (");
            // Placeholder columns are dropped; with none left, lastColumn is null and the table is
            // written with an empty column list.
            var columns = Column.FilterPlaceholderColumns(table.Columns);
            var lastColumn = columns.Any() ? columns.Last() : null;
            foreach (Column column in columns)
            {
                WriteRegularColumn(column, builder);
                // Commas go between columns but not after the last one, found by comparing column
                // references.
                if (column != lastColumn)
                {
                    builder.AppendLine(",");
                }
            }
            builder.AppendLine(")");
            // WITH (OIDS=FALSE) is a PostgreSQL storage parameter that turns off row object
            // identifiers.
            builder.Append(TableStorageParameters());
            builder.AppendLine(";");
            builder.AppendLine("");
        }

        private string TableStorageParameters()
        {
            return "WITH (OIDS=FALSE)";
        }

        /// <summary>
        /// Each value becomes one INSERT into the identifier and description columns; a null value
        /// becomes the empty literal '' because null concatenates as an empty string, not as SQL
        /// NULL.
        /// </summary>
        private void WriteInserts(Table table, StringBuilder builder)
        {
            foreach (DataCodelist dataCodelist in table.DataCodelist)
            {
                builder.Append("INSERT INTO ").Append(_schemaName).Append(table.Name);
                builder.Append(" (identifier, description) VALUES (");
                builder.Append("'" + EscapeLiteral(dataCodelist.Identifier) + "'");
                builder.Append(", ");
                builder.Append("'" + EscapeLiteral(dataCodelist.Description) + "'");
                builder.AppendLine(");");
            }
            builder.AppendLine(" ");
        }

        private void WriteRegularColumn(Column column, StringBuilder builder)
        {
            builder.Append(column.FindColumnName(_useSosiName, _transliterationStrategyOfNorwegianCharacters));
            builder.Append(" ");
            builder.Append(MapDataType(column.GetResolvedDataType()));

            // NOT NULL needs both a required column and the CreateConstraintsNotNull setting.
            if (column.IsRequired && _settings.CreateConstraintsNotNull)
            {
                builder.Append(" NOT NULL");
            }

            if (column.Unique)
            {
                builder.Append(" UNIQUE");
            }

            // Defaults are always written as quoted literals with single quotes doubled, so it's
            // becomes 'it''s'.
            if (column.DefaultValue != null && !string.IsNullOrEmpty(column.DefaultValue.ToString()))
            {
                builder.Append(" DEFAULT '" + EscapeLiteral(column.DefaultValue.ToString()) + "'");
            }
        }

        private static string EscapeLiteral(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Example: "Punkt" becomes punkt and maps to Point; with AllowZValues it becomes PointZ,
        /// giving geometry(PointZ, &lt;coordinate system&gt;). With UseGenericGeometryType every
        /// geometry becomes Geometry or GeometryZ. Unknown types become text.
        /// </summary>
        private string MapDataType(string dataType)
        {
            dataType = dataType.ToLower();

            string mappedDataType;
            if (_geometryTypeMapping.ContainsKey(dataType))
            {
                var geometryType = _useGenericGeometryType ? "Geometry" : _geometryTypeMapping[dataType];
                if (_allowZValues)
                {
                    geometryType = geometryType + "Z";
                }
                mappedDataType = "geometry(" + geometryType + ", " + _coordinateSystem + ")";
            }
            else if (_dataTypeMapping.ContainsKey(dataType))
            {
                mappedDataType = _dataTypeMapping[dataType];
            }
            else
            {
                mappedDataType = "text";
            }
            return mappedDataType;
        }
    }
}
