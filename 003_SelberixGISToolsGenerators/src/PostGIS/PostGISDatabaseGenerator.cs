/*
 * Produces one SQL script for a whole model in a fixed order: optional CREATE SCHEMA, CREATE TABLE
 * statements with codelist inserts, optional key constraints, geometry constraints and optional
 * grants. The order matters: tables must exist before ALTER TABLE can add keys to them. Grants on
 * ALL TABLES also cover only the tables that already exist when they run.
 */
using System.Text;

using Selberix.GISTools.Generators.Model;

namespace Selberix.GISTools.Generators.PostGIS
{
    public class PostGISDatabaseGenerator
    {
        private readonly TableWriter _tableWriter;
        private readonly GeometryWriter _geometryWriter;
        private readonly ConstraintsWriter _constraintsWriter;
        private readonly PostGISSettings _settings;

        /// <summary>
        /// All three writers share this settings object and read what they need from it.
        /// </summary>
        public PostGISDatabaseGenerator(PostGISSettings settings)
        {
            _settings = settings;
            _tableWriter = new TableWriter(settings);
            _constraintsWriter = new ConstraintsWriter(settings);
            _geometryWriter = new GeometryWriter(settings);
        }

        public string GenerateSql(SqlModel model)
        {
            var builder = new StringBuilder();

            AddCreateSchemaStatement(builder);

            //Create tables and, if the codelist is enumerated, insert values.
            _tableWriter.WriteCreateStatements(model.Tables, builder);

            if (_constraintsWriter.IsEnabled())
            {
                _constraintsWriter.WriteConstraints(model.Tables, builder);
            }

            //Geometry constraint have to be added after data has been written
            _geometryWriter.WriteGeometryConstraints(model.Tables, builder);

            AddGrantUsageStatement(builder);

            return builder.ToString();
        }

        /// <summary>
        /// Grants read access to the schema, its tables and its sequences, but only when a usage
        /// user is configured.
        /// </summary>
        private void AddGrantUsageStatement(StringBuilder builder)
        {
            if (!string.IsNullOrEmpty(_settings.DatabaseUsageUsername))
            {
                builder.AppendLine("GRANT USAGE ON SCHEMA " + _settings.SchemaName + " TO " +
                                   _settings.DatabaseUsageUsername + ";");
                builder.AppendLine("GRANT SELECT ON ALL TABLES IN SCHEMA " + _settings.SchemaName + " TO " +
                                   _settings.DatabaseUsageUsername + ";");
                builder.AppendLine("GRANT SELECT ON ALL SEQUENCES IN SCHEMA " + _settings.SchemaName + " TO " +
                                   _settings.DatabaseUsageUsername + ";");
            }
        }

        /// <summary>
        /// A blank schema name writes nothing here, and table names then stay unqualified; the
        /// AUTHORIZATION clause is added only when a database owner name is set.
        /// </summary>
        private void AddCreateSchemaStatement(StringBuilder builder)
        {
            if (string.IsNullOrWhiteSpace(_settings.SchemaName))
            {
                return;
            }
            builder.Append("CREATE SCHEMA ").Append(_settings.SchemaName);
            if (!string.IsNullOrEmpty(_settings.DatabaseUsername))
            {
                builder.Append(" AUTHORIZATION ").Append(_settings.DatabaseUsername);
            }
            builder.AppendLine(";");
        }
    }
}
