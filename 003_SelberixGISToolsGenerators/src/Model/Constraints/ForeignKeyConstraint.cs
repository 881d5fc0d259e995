using System.Collections.Generic;

namespace Selberix.GISTools.Generators.Model.Constraints
{
    /// <summary>
    /// With no referenced column named, NamesReferencedColumns is empty and the key targets the
    /// referenced table's primary key.
    /// </summary>
    public class ForeignKeyConstraint : Constraint
    {
        public string ReferencedTable { get; }

        public List<string> NamesReferencedColumns { get; } = new List<string>();

        public string Cascade { get; }

        public ForeignKeyConstraint(string tableName, Column keyColumn, string referencedTable, string referencedColumn, string cascade)
            : base(tableName, new List<Column> { keyColumn })
        {
            ReferencedTable = referencedTable;
            if (!string.IsNullOrEmpty(referencedColumn))
            {
                NamesReferencedColumns.Add(referencedColumn);
            }
            Cascade = cascade;
        }

        public override int Order => 1;
    }
}
