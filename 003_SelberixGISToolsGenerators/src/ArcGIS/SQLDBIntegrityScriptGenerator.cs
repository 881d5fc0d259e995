/*
 * Builds a SQL script of foreign key constraints for the associations between elements of one
 * package and writes it to a timestamped file. GenerateScriptContents clears the index record,
 * writes a comment header, then walks each element's connectors. For each association it picks the
 * key and referenced tables from the end cardinalities and gets the column names from tagged
 * values. Before each constraint it writes a unique index on the referenced column, unless one was
 * already written or the column is OBJECTID.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using EA;
using Selberix.EA.Tools;

namespace Selberix.GISTools.Generators.ArcGIS
{
    public class SQLDBIntegrityScriptGenerator
    {
        /// <summary>
        /// Table.Column keys whose unique index is already in the script, so several foreign keys
        /// to one column create it once. GenerateScriptContents clears it, so a reused generator
        /// starts each script fresh.
        /// </summary>
        private Dictionary<string, bool> _createdIndexes = new Dictionary<string, bool>();

        private readonly Repository _repository;

        public SQLDBIntegrityScriptGenerator(Repository repository)
        {
            _repository = repository;
        }

        public GeneratedFile GenerateScriptFile(Package package)
        {
            var script = GenerateScriptContents(package);

            string dateTimeString = DateTime.UtcNow.ToString("yyyy-MM-dd_HHmmss");
            // The file goes into a postgis folder beside the connection string path, and its name
            // carries the package name and a UTC timestamp.
            var generatedFile = new GeneratedFile
            {
                Directory = Path.GetDirectoryName(_repository.ConnectionString) + @"\" + "postgis\\",
                Filename = "add-integrity-constraints-to-" + package.Name + "-db-" + dateTimeString + ".sql"
            };

            if (!System.IO.Directory.Exists(generatedFile.Directory))
            {
                System.IO.Directory.CreateDirectory(generatedFile.Directory);
            }

            using (var outputFile = new StreamWriter(generatedFile.GetFilePath()))
            {
                outputFile.Write(script);
                outputFile.Close();
            }

            return generatedFile;
        }

        public String GenerateScriptContents(Package package)
        {
            _createdIndexes.Clear();

            StringBuilder stringBuilder = new StringBuilder();
            // The header comes first, then for each association an optional CREATE UNIQUE INDEX
            // followed by its ALTER TABLE.
            WriteScriptHeader(package, stringBuilder);
            GenerateForeignKeyConstraintsSql(package, stringBuilder);

            return stringBuilder.ToString();
        }

        /// <summary>
        /// Only elements placed directly in this package are scanned. An association appears in the
        /// Connectors of both of its ends, so IDs already handled are skipped. An ID is recorded
        /// even when WriteForeignKeyConstraint writes nothing.
        /// </summary>
        private void GenerateForeignKeyConstraintsSql(Package package, StringBuilder stringBuilder)
        {
            var connectorIDsParsed = new List<int>();

            foreach (Element element in package.Elements)
            {
                foreach (Connector connector in element.Connectors)
                {
                    if(!connectorIDsParsed.Contains(connector.ConnectorID))
                    {
                        if(IsRelation(connector))
                        {
                            WriteForeignKeyConstraint(connector, element, stringBuilder);
                            connectorIDsParsed.Add(connector.ConnectorID);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Picks which end holds the primary key from the cardinalities. Anything else, for example
        /// "0..1" on both ends, writes nothing. The key columns come from the OriginForeignKey and
        /// OriginPrimaryKey tagged values, which hold attribute GUIDs; an association without them
        /// writes nothing either.
        /// </summary>
        private void WriteForeignKeyConstraint(Connector connector, Element currentElement, StringBuilder stringBuilder)
        {
            Element clientElement = _repository.GetElementByID(connector.ClientID);
            Element supplierElement = _repository.GetElementByID(connector.SupplierID);
            Element primaryKeyElement = null;
            Element foreignKeyElement = null;

            string supplierCardinality = connector.SupplierEnd.Cardinality;
            string clientCardinality = connector.ClientEnd.Cardinality;

            //cardinality 1-1
            if (supplierCardinality.Equals("1") && clientCardinality.Equals("1"))
            {
                // With 1 on both ends, navigability picks the side: a navigable client end makes
                // the client table hold the foreign key.
                if (connector.ClientEnd.IsNavigable)
                {
                    foreignKeyElement = clientElement;
                    primaryKeyElement = supplierElement;
                }
                else
                {
                    foreignKeyElement = supplierElement;
                    primaryKeyElement = clientElement;
                }
            }
            // en til mange
            else if (supplierCardinality.Contains("*") && !clientCardinality.Contains("*"))
            {
                // Example: supplier 0..* and client 1 land here, so the supplier table gets the
                // foreign key and references the client table.
                foreignKeyElement = supplierElement;
                primaryKeyElement = clientElement;
            }
            // mange til en
            else if (clientCardinality.Contains("*") && !supplierCardinality.Contains("*"))
            {
                foreignKeyElement = clientElement;
                primaryKeyElement = supplierElement;
            }
            // mange til mange - ikke mulig å tegne i SQL
            else
            {
                // Reached when both ends contain *, or when neither end contains * and they are
                // not both 1, such as 0..1 with 1.
                return;
            }

            string nameCurrentTable = foreignKeyElement.Name;

            string nameForeignKeyTaggedValue = RepositoryUtil.GetTaggedValue(connector.TaggedValues, "OriginForeignKey");
            // If no attribute is found, ?. gives a null column name, and the check below stops the
            // constraint.
            string nameForeignKeyColumn = _repository.GetAttributeByGuid(nameForeignKeyTaggedValue)?.Name;

            string nameReferencedTable = primaryKeyElement.Name;

            string nameReferencedColumnTaggedValue = RepositoryUtil.GetTaggedValue(connector.TaggedValues, "OriginPrimaryKey");
            string nameReferencedColumn = _repository.GetAttributeByGuid(nameReferencedColumnTaggedValue)?.Name;
            if (nameForeignKeyColumn == null || nameReferencedColumn == null)
            {
                return;
            }

            // The index is written before the constraint because a foreign key needs a unique
            // index or key on the referenced column.
            CreateIndexForReferencedColumn(nameReferencedTable, nameReferencedColumn, stringBuilder);

            // Example: Building referencing Parcel on parcelId writes ALTER TABLE Building ADD
            // CONSTRAINT FK_Building_Parcel_parcelId FOREIGN KEY (parcelId) REFERENCES
            // Parcel(parcelId);
            stringBuilder.Append("ALTER TABLE ").Append(nameCurrentTable);
            stringBuilder.Append(" ADD CONSTRAINT ")
                .Append("FK_").Append(nameCurrentTable).Append("_").Append(nameReferencedTable).Append("_").Append(nameForeignKeyColumn);
            stringBuilder.Append(" FOREIGN KEY (").Append(nameForeignKeyColumn).Append(")");
            stringBuilder.Append(" REFERENCES ").Append(nameReferencedTable).Append("(").Append(nameReferencedColumn).Append(");");
            stringBuilder.AppendLine();
        }

        private void CreateIndexForReferencedColumn(string nameReferencedTable, string nameReferencedColumn, StringBuilder stringBuilder)
        {
            string fullyQualifiedColumnName = nameReferencedTable + "." + nameReferencedColumn;

            // The key keeps the names' letter case, while the index name below is lowercased.
            if (_createdIndexes.ContainsKey(fullyQualifiedColumnName))
            {
                return;
            }

            // An OBJECTID column, in any letter case, gets no index and is not recorded.
            if (nameReferencedColumn.ToUpper().Equals("OBJECTID"))
            {
                return;
            }

            // Index names are unique per schema, so the index is named after the table and the column.
            stringBuilder.Append("CREATE UNIQUE INDEX IDX_").Append(nameReferencedTable.ToLower()).Append("_").Append(nameReferencedColumn.ToLower()).Append(" ON ").Append(nameReferencedTable).Append("(")
                .Append(nameReferencedColumn).AppendLine(");");

            // Example: Parcel and parcelId write CREATE UNIQUE INDEX IDX_parcel_parcelid ON
            // Parcel(parcelId); and record Parcel.parcelId.
            _createdIndexes.Add(fullyQualifiedColumnName, true);
        }

        private bool IsRelation(Connector connector)
        {
            // Only connectors whose type is exactly Association count; generalizations and other
            // types are left out.
            return connector.Type == "Association";
        }

        private void WriteScriptHeader(Package package, StringBuilder stringBuilder)
        {
            // Layout: one blank line, a framed block of three comment lines, then three blank
            // lines before the first statement.
            SQLComment("", stringBuilder, 1);
            SQLComment("-------------------------------------------------------------------------------------------", stringBuilder);
            SQLComment("SQL to supply intergrity constraints to the ArcGIS database for " + package.Name, stringBuilder);
            SQLComment("The script is generated with GISTools for UML - an EA-plugin from Selberix AS", stringBuilder);
            SQLComment("-------------------------------------------------------------------------------------------", stringBuilder, 3);
        }

        /// <summary>
        /// Empty text writes only the blank lines. linesUnder counts down to zero, so 3 adds three
        /// blank lines and zero or less adds none.
        /// </summary>
        private void SQLComment(string commentText, StringBuilder stringBuilder, int linesUnder = 0)
        {
            if (!String.IsNullOrEmpty(commentText))
            {
                stringBuilder.AppendLine("-- " + commentText);
            }

            while (linesUnder-- > 0)
            {
                stringBuilder.AppendLine();
            }
        }
    }
}
