/*
 * Emits PostGIS DDL text into a caller-supplied StringBuilder for the geometry columns of the
 * given tables. Per column, one pass writes two ALTER TABLE statements, a dimension check and an
 * SRID check, and a separate pass writes one GIST index. Both public passes ask each Table for its
 * geometry column names with the same settings, so the constraint and index statements name the
 * same columns. The schema prefix, coordinate system and Z-value handling all come from the
 * PostGISSettings given at construction.
 */
using System.Collections.Generic;
using System.Text;
using Selberix.GISTools.Generators.Model;

namespace Selberix.GISTools.Generators.PostGIS
{
    public class GeometryWriter
    {
        private readonly PostGISSettings _settings;

        public GeometryWriter(PostGISSettings settings)
        {
            _settings = settings;
        }

        /// <summary>
        ///   Note: Unlike SQL Server, PostGIS by default does not store correct dimensions, spatial reference system,
        ///   and spatial extents in the database. Hence it is important to write constraints on spatial references and dimensions.
        /// </summary>
        public void WriteGeometryConstraints(List<Table> tables, StringBuilder builder)
        {
            foreach (var table in tables)
            {
                // Column names come back already formatted according to UseSosiName and the
                // transliteration strategy, and are concatenated into the SQL as they are.
                var nameOfColumnsWithGeometryDatatype =
                    table.GetNameOfColumnsWithGeometryDatatype(_settings.UseSosiName,
                        _settings.TransliterationStrategyOfNorwegianCharacters);

                WriteGeometryConstraintsForColumns(table.Name, nameOfColumnsWithGeometryDatatype, builder);
            }
        }


        private void WriteGeometryConstraintsForColumns(string tableName,
            List<string> nameOfColumnsWithGeometryDatatype, StringBuilder builder)
        {
            foreach (var columnName in nameOfColumnsWithGeometryDatatype)
            {
                // Dimension is 3 when AllowZValues is set, else 2. For table veg and column geom
                // without Z values this yields ALTER TABLE veg ADD CONSTRAINT enforce_dims_geom
                // CHECK (st_ndims(geom) = 2);, with the GetSchemaNameWithDot prefix placed
                // directly before veg.
                builder.AppendLine(
                    AddConstraintForTable(tableName, EnforceDimensions(columnName, _settings.AllowZValues ? 3 : 2)));
                builder.AppendLine(
                    AddConstraintForTable(tableName, EnforceSpatialReferenceSystem(columnName)));
            }
        }

        private string AddConstraintForTable(string tableName, string constraint)
        {
            return "ALTER TABLE " + _settings.GetSchemaNameWithDot() + tableName + " ADD CONSTRAINT " + constraint + ";";
        }

        private string EnforceDimensions(string columnName, int dimensions)
        {
            return "enforce_dims_" + columnName + " CHECK (st_ndims(" + columnName + ") = " + dimensions + ")";
        }

        private string EnforceSpatialReferenceSystem(string columnName)
        {
            // CoordinateSystem is concatenated as it is, so it has to hold the SRID text that
            // st_srid is compared against.
            return "enforce_srid_" + columnName + " CHECK (st_srid(" + columnName + ") = " +
                   _settings.CoordinateSystem + ")";
        }


        public void WriteGeometryIndexes(List<Table> tables, StringBuilder builder)
        {
            foreach (var table in tables)
            {
                var nameOfColumnsWithGeometryDatatype =
                    table.GetNameOfColumnsWithGeometryDatatype(_settings.UseSosiName,
                        _settings.TransliterationStrategyOfNorwegianCharacters);

                WriteGeometryIndexesForColumns(table.Name, nameOfColumnsWithGeometryDatatype, builder);
            }
        }

        private void WriteGeometryIndexesForColumns(string tableName,
            List<string> nameOfColumnsWithGeometryDatatype, StringBuilder builder)
        {
            foreach (var columnName in nameOfColumnsWithGeometryDatatype)
            {
                builder.AppendLine(CreateGeometryIndex(tableName, columnName));
            }
        }

        private string CreateGeometryIndex(string tableName, string columnName)
        {
            // Only index statements pass the table name through PrepareString; constraint
            // statements use Table.Name unchanged. The index name has the form
            // <table>_geom_<column>_idx, for example veg_geom_geom_idx.
            var tableNameOfValidFormat = SqlModelHelper.PrepareString(tableName, _settings.TransliterationStrategyOfNorwegianCharacters);
            return "CREATE INDEX " + tableNameOfValidFormat + "_geom_" + columnName + "_idx ON " +
                   _settings.GetSchemaNameWithDot() + tableNameOfValidFormat + " USING GIST (" + columnName + ");";
        }
    }
}
