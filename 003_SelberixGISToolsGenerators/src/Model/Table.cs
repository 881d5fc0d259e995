using System.Collections.Generic;
using System.Linq;
using Selberix.GISTools.Generators.Model.Constraints;
using Selberix.GISTools.Generators.PostGIS;

namespace Selberix.GISTools.Generators.Model
{
    /// <summary>
    /// A table of the SQL model: its SQL name, the UML name it came from, its columns in order
    /// and its keys. Placeholder columns keep the place of multi-valued attributes in AllColumns
    /// and are left out of Columns.
    /// </summary>
    public class Table
    {
        public string Name { get; }

        public string NameNotTranslated { get; }

        public TableType Type { get; set; }

        public List<Column> AllColumns { get; } = new List<Column>();

        public List<Column> Columns => Column.FilterPlaceholderColumns(AllColumns).ToList();

        public List<Constraint> Constraints { get; } = new List<Constraint>();

        public bool IsCodelist { get; set; }

        public IList<DataCodelist> DataCodelist { get; set; } = new List<DataCodelist>();

        public Table(string name, TransliterationStrategy transliterationStrategy, TableType type)
        {
            NameNotTranslated = name;
            Name = name.PrepareString(transliterationStrategy);
            Type = type;
        }

        public void AddColumns(params Column[] columns)
        {
            AllColumns.AddRange(columns);
        }

        public void AddConstraints(params Constraint[] constraints)
        {
            Constraints.AddRange(constraints);
        }

        public void AddPrimaryKey(string dataType, string columnName)
        {
            var column = new Column
            {
                OriginalAttributeName = columnName,
                ResolvedName = columnName,
                DataType = dataType,
                IsPrimaryKeyColumn = true
            };
            AddColumns(column);
            AddConstraints(new PrimaryKeyConstraint(Name, new List<Column> { column }));
        }

        public void AddRelation(Relation relation)
        {
            AddColumns(relation.Column);
            if (relation.ForeignKeyConstraint != null)
            {
                AddConstraints(relation.ForeignKeyConstraint);
            }
        }

        public List<string> GetNameOfColumnsWithGeometryDatatype(bool useSosiName, TransliterationStrategy transliterationStrategy)
        {
            return Column.GetNameOfColumnsWithGeometryDatatype(Columns, useSosiName, transliterationStrategy);
        }

        /// <summary>
        /// A code-list table is a lookup table, none of the table kinds.
        /// </summary>
        public bool Is(TableType type)
        {
            return !IsCodelist && Type == type;
        }
    }
}
