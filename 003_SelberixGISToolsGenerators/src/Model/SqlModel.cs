/*
 * Accumulates the tables and UML elements of a generated schema and offers lookups by element id
 * and by UML attribute. A table registered with an element id, or as a relation table, is always
 * also appended to Tables, so iterating Tables sees everything. UML elements must be added before
 * GetUmlElement can find them; the relation parsers rely on that lookup for connector ends.
 */
using System.Collections.Generic;
using System.Linq;

namespace Selberix.GISTools.Generators.Model
{
    public class SqlModel
    {
        public List<Table> Tables { get; set; }
        private readonly Dictionary<int, Table> _tablesMappedByElementId = new Dictionary<int, Table>();
        private readonly List<UmlElement> _umlElements = new List<UmlElement>();
        private readonly Dictionary<UmlAttribute, Table> _relationTables = new Dictionary<UmlAttribute, Table>();

        public SqlModel()
        {
            Tables = new List<Table>();
        }

        public void AddUmlElement(UmlElement umlElement)
        {
            _umlElements.Add(umlElement);
        }

        public void AddTable(Table table, int elementId)
        {
            Tables.Add(table);
            // Dictionary.Add throws if the element id is already mapped, and it does so after the
            // table has been appended to Tables.
            _tablesMappedByElementId.Add(elementId, table);
        }

        public void AddTable(Table table)
        {
            Tables.Add(table);
        }

        public void AddTables(List<Table> listOfTables)
        {
            if (listOfTables.Any())
            {
                Tables.AddRange(listOfTables);
            }
        }

        public Table FindTableByElementId(int elementId)
        {
            // Returns null for an element id with no table.
            return _tablesMappedByElementId.ContainsKey(elementId) ? _tablesMappedByElementId[elementId] : null;
        }

        public UmlElement GetUmlElement(int elementId)
        {
            // A linear search returning the first element with the id, or null if none matches.
            return _umlElements.FirstOrDefault(u => u.GetId() == elementId);
        }

        public IEnumerable<UmlElement> GetUmlElements()
        {
            return _umlElements;
        }

        public void AddRelationTable(Table table, UmlAttribute attribute)
        {
            AddTable(table);
            UpgradeTableToRelationTable (table, attribute);
        }

        public Table FindRelationTableFor(UmlAttribute attribute)
        {
            return _relationTables.TryGetValue(attribute, out var table) ? table : null;
        }

        internal void UpgradeTableToRelationTable (Table table, UmlAttribute attribute)
        {
            // Throws if the attribute already has a relation table.
            _relationTables.Add(attribute, table);
        }
    }
}
