/*
 * Emits PostgreSQL ALTER TABLE statements that add primary and foreign keys once all tables exist.
 * Constraints from every table are pooled and sorted by Order, and each is then written as one
 * statement. Key columns are named the same way as in TableWriter's CREATE TABLE, and table names
 * pass through the configured transliteration. Whether this runs at all is decided by the caller
 * through IsEnabled.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Selberix.GISTools.Generators.Model;
using Selberix.GISTools.Generators.Model.Constraints;

namespace Selberix.GISTools.Generators.PostGIS
{
    public class ConstraintsWriter
    {
        private readonly string _schemaName;
        private bool _createConstraints;
        private readonly bool _useSosiName;
        private TransliterationStrategy _transliterationStrategyOfNorwegianCharacters;

        public ConstraintsWriter(PostGISSettings settings)
        {
            // Empty when no schema is set, so table names stay unqualified.
            _schemaName = settings.GetSchemaNameWithDot();
            _createConstraints = settings.CreateConstraints;
            _useSosiName = settings.UseSosiName;
            _transliterationStrategyOfNorwegianCharacters = settings.TransliterationStrategyOfNorwegianCharacters;
        }

        public void WriteConstraints(List<Table> tables, StringBuilder builder)
        {
            var constraints = new List<Constraint>();
            foreach (var table in tables)
            {
                constraints.AddRange(table.Constraints);
            }
            // OrderBy is stable, so constraints with equal Order keep the table order and each
            // table's list order.
            var sortedConstraints = constraints.OrderBy(c => c.Order);

            WriteConstraints(sortedConstraints, builder);
        }

        private void WriteConstraints(IOrderedEnumerable<Constraint> sortedConstraints, StringBuilder builder)
        {
            foreach (var constraint in sortedConstraints)
            {
                // The prefix is written for every constraint; the GetType comparisons below match
                // exact types only, not subclasses.
                string start = "ALTER TABLE " + _schemaName + PrepareString(constraint.TableName) + " ADD ";
                builder.Append(start);
                if (constraint.GetType() == typeof(PrimaryKeyConstraint))
                {
                    WritePrimaryKeyConstraint(constraint, builder);
                }
                if (constraint.GetType() == typeof(ForeignKeyConstraint))
                {
                    WriteForeignKeyConstraint(constraint, builder);
                }
            }
        }

        private void WritePrimaryKeyConstraint(Constraint constraint, StringBuilder builder)
        {
            var primaryKeyConstraint = (PrimaryKeyConstraint) constraint;
            builder.Append("PRIMARY KEY (");
            AppendSequenceOfColumnNames(GetKeyColumnNames(primaryKeyConstraint), builder);
            builder.AppendLine("); ");
        }

        private void WriteForeignKeyConstraint(Constraint constraint, StringBuilder builder)
        {
            var foreignKeyConstraint = (ForeignKeyConstraint) constraint;
            builder.Append("FOREIGN KEY (");
            AppendSequenceOfColumnNames(GetKeyColumnNames(foreignKeyConstraint), builder);
            builder.Append(") ");

            builder.Append("REFERENCES ");
            builder.Append(_schemaName);
            builder.Append(PrepareString(foreignKeyConstraint.ReferencedTable));

            // Without a column list, PostgreSQL references the referenced table's primary key.
            if (foreignKeyConstraint.NamesReferencedColumns.Any())
            {
                builder.Append("(");
                AppendSequenceOfColumnNames(foreignKeyConstraint.NamesReferencedColumns.Select(PrepareString).ToList(), builder);
                builder.Append(")");
            }

            // The cascade text is appended verbatim after the reference, for example ON DELETE
            // CASCADE.
            if (!string.IsNullOrWhiteSpace(foreignKeyConstraint.Cascade))
            {
                builder.Append(" ").Append(foreignKeyConstraint.Cascade);
            }

            builder.AppendLine(";");
        }

        /// <summary>
        /// Joins names with ", ": a, b, c gives "a, b, c". The list must be non-empty, since Last
        /// throws on an empty sequence.
        /// </summary>
        private void AppendSequenceOfColumnNames(List<string> columnNames, StringBuilder builder)
        {
            var lastColumn = columnNames.Last();
            foreach (var columnName in columnNames)
            {
                builder.Append(columnName);
                if (columnName != lastColumn)
                {
                    builder.Append(", ");
                }
            }
        }

        /// <summary>
        /// The key columns are named as CREATE TABLE names them (TableWriter).
        /// </summary>
        private List<string> GetKeyColumnNames(Constraint constraint)
        {
            return constraint.KeyColumns.Select(c => c.FindColumnName(_useSosiName, _transliterationStrategyOfNorwegianCharacters)).ToList();
        }

        /// <summary>
        /// Applies the same SqlModelHelper preparation and transliteration to table names and
        /// referenced column names.
        /// </summary>
        private string PrepareString(string name)
        {
            return SqlModelHelper.PrepareString(name, _transliterationStrategyOfNorwegianCharacters);
        }

        /// <summary>
        /// Mirrors the CreateConstraints setting read at construction.
        /// </summary>
        public bool IsEnabled()
        {
            return _createConstraints;
        }
    }
}
