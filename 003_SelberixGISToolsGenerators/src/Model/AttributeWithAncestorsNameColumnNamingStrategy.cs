/*
 * Assigns final column names table by table: every column first takes its original attribute name,
 * columns are grouped by that name, and the groups decide which columns get their ancestor name
 * appended instead. A column is renamed when its attribute name occurs more than once in the same
 * table. It is also renamed when it is the only column with its name but shares an origin with one
 * of those colliding columns. The grouping dictionary is rebuilt for each table, so equal names in
 * different tables never collide.
 */
using System.Collections.Generic;
using System.Linq;

namespace Selberix.GISTools.Generators.Model
{
    public class AttributeWithAncestorsNameColumnNamingStrategy : ColumnNamingStrategy
    {
        public void ResolveColumnNames(SqlModel model)
        {
            foreach (var table in model.Tables)
            {
                // Keys are resolved names; each list holds the columns of this table that share
                // that name.
                var columnsMappedByOriginalAttributeName = new Dictionary<string, List<Column>>();

                foreach (var column in table.Columns)
                {
                    UseOriginalAttributeNameAsResolvedColumnName(column, columnsMappedByOriginalAttributeName);
                }

                // Example: columns a, a and b give a group a with two columns and a group b with
                // one, so both a columns are collisions here.
                var columnsWithSameName = FindNameCollisions(columnsMappedByOriginalAttributeName);
                // Only single-column groups can qualify here, so this list and the collision list
                // never share a column and the concatenation below holds no duplicates.
                var columnsWithSameAncestor = FindColumnsWithSameAncestor(columnsMappedByOriginalAttributeName,
                                                                          columnsWithSameName);
                var columnsToAppendAncestorName =
                    columnsWithSameName.Concat(columnsWithSameAncestor).ToList();
                UseAncestorNameInColumnName(columnsToAppendAncestorName);
            }
        }

        private static void UseOriginalAttributeNameAsResolvedColumnName(Column column,
                                                                         Dictionary<string, List<Column>>
                                                                             columnsMappedByOriginalAttributeName)
        {
            // Must run before the dictionary lookup, since the key is the freshly resolved name.
            column.SetResolvedNameToOriginalAttributeName();

            if (!columnsMappedByOriginalAttributeName.ContainsKey(column.ResolvedName))
            {
                columnsMappedByOriginalAttributeName[column.ResolvedName] = new List<Column>();
            }

            columnsMappedByOriginalAttributeName[column.ResolvedName].Add(column);
        }

        private void UseAncestorNameInColumnName(List<Column> columns)
        {
            foreach (var column in columns)
            {
                column.SetResolvedNameToOriginalAttributeNamePlusAncestorName();
            }
        }

        private List<Column> FindNameCollisions(Dictionary<string, List<Column>> columnsMappedByOriginalAttributeName)
        {
            var columnsWithSameName = new List<Column>();
            foreach (var attributeName in columnsMappedByOriginalAttributeName.Keys)
            {
                var columnsForAttribute = columnsMappedByOriginalAttributeName[attributeName];
                if (columnsForAttribute.Count > 1)
                {
                    columnsWithSameName.AddRange(columnsForAttribute);
                }
            }

            return columnsWithSameName;
        }

        private List<Column> FindColumnsWithSameAncestor(Dictionary<string, List<Column>> columnsMappedByOriginalAttributeName,
                                                         List<Column> columns)
        {
            var columnsWithSameAncestor = new List<Column>();
            foreach (var attributeName in columnsMappedByOriginalAttributeName.Keys)
            {
                var columnsForAttribute = columnsMappedByOriginalAttributeName[attributeName];
                if (HasSameAncestor(columnsForAttribute, columns))
                {
                    columnsWithSameAncestor.AddRange(columnsForAttribute);
                }
            }

            return columnsWithSameAncestor;
        }

        /// <summary>
        /// True only for a group of exactly one column when some colliding column has origin data
        /// and HasSameOrigin reports a match with it; larger groups are already handled as
        /// collisions.
        /// </summary>
        private bool HasSameAncestor(List<Column> columnsForKey, List<Column> columns)
        {
            if (columnsForKey.Count == 1)
            {
                foreach (var column in columns)
                {
                    if (column.HasOriginData() && column.HasSameOrigin(columnsForKey[0]))
                    {
                        return true;
                    }
                }
            }

            return false;
        }
    }
}
