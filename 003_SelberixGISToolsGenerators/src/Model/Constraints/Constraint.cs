using System.Collections.Generic;
using System.Linq;

namespace Selberix.GISTools.Generators.Model.Constraints
{
    /// <summary>
    /// A key over columns of one table. Order sorts the constraints of a script: primary keys
    /// (0) come before the foreign keys (1) that reference them.
    /// </summary>
    public abstract class Constraint
    {
        public string TableName { get; }

        public List<Column> KeyColumns { get; }

        public abstract int Order { get; }

        protected Constraint(string tableName, List<Column> keyColumns)
        {
            TableName = tableName;
            KeyColumns = keyColumns;
        }

        public List<string> GetKeyColumnNames()
        {
            return KeyColumns.Select(c => c.ResolvedName).ToList();
        }
    }
}
