/*
 * Sets a table's key columns. Table.AddPrimaryKey and the id-attribute path in SqlModelGenerator
 * each build one over a single column.
 */
using System.Collections.Generic;

namespace Selberix.GISTools.Generators.Model.Constraints
{
    public class PrimaryKeyConstraint : Constraint
    {
        public PrimaryKeyConstraint(string tableName, List<Column> keyColumns) : base(tableName, keyColumns)
        {
        }

        public override int Order => 0;
    }
}
