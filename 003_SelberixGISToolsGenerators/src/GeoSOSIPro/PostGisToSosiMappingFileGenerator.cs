using System.Collections.Generic;
using System.IO;
using System.Linq;
using Selberix.EA.Tools;
using Selberix.GISTools.Generators.Model;
using Selberix.GISTools.Generators.PostGIS;
using Selberix.Kartverket.SOSI.Model;

namespace Selberix.GISTools.Generators.GeoSOSIPro
{
    /// <summary>
    /// Writes a CSV that maps each PostGIS table and column to the SOSI name it holds. The names
    /// are made as the PostGIS generator makes them: Table and the column naming strategy with the
    /// transliteration given, and the model short name as schema. Attributes are walked through
    /// Egenskaper and Inkluder as SosiDefinitionFileGenerator walks them.
    /// </summary>
    public class PostGisToSosiMappingFileGenerator
    {
        /// <summary>
        /// A table row (empty column) gives the object type's OBJTYPE value, a column row the SOSI
        /// name of the basis element in that column.
        /// </summary>
        public void Generate(List<Objekttype> objectTypes, string outputDirectoryName, string modelShortName, TransliterationStrategy transliterationStrategy)
        {
            var schemaName = new PostGISSettings { SchemaName = modelShortName }.GetSchemaNameWithDot();
            var csv = new CsvExport();

            foreach (var objectType in objectTypes.Where(objectType => !objectType.ErOpprettetMaskinelt))
            {
                var model = new SqlModel();
                var table = new Table(objectType.UML_Navn, transliterationStrategy, TableType.Regular);
                model.AddTable(table);
                for (var type = objectType; type != null; type = type.Inkluder)
                {
                    AddColumns(table, type.Egenskaper, new ColumnOriginData());
                }
                new AttributeWithAncestorsNameColumnNamingStrategy().ResolveColumnNames(model);

                AddRow(csv, schemaName + table.Name, string.Empty, objectType.UML_Navn);
                foreach (var column in table.Columns)
                {
                    AddRow(csv, schemaName + table.Name, column.FindColumnName(false, transliterationStrategy), column.SosiName);
                }
            }

            csv.ExportToFile(Path.Combine(outputDirectoryName, Resources.PostGisToSosiMappingFileName));
        }

        /// <summary>
        /// As the PostGIS generator lays them out: a single-valued basis element is a column of the
        /// object type's table, and a single-valued group is flattened into it with the group's name
        /// as ancestor. Multi-valued elements are left out: their values lie in relation tables whose
        /// names and columns come from types the SOSI model does not name (a code list's column is
        /// named after the code list, a group's table after its datatype).
        /// </summary>
        private static void AddColumns(Table table, List<AbstraktEgenskap> attributes, ColumnOriginData originData)
        {
            foreach (var attribute in attributes.Where(attribute => attribute.Multiplisitet.EndsWith("..1]")))
            {
                if (attribute is Gruppeelement groupElement)
                {
                    var originDataForChildren = new ColumnOriginData(originData, new Ancestor(groupElement.UML_Navn));
                    for (var group = groupElement; group != null; group = group.Inkluder)
                    {
                        AddColumns(table, group.Egenskaper, originDataForChildren);
                    }
                }
                else
                {
                    table.AddColumns(new Column { OriginalAttributeName = attribute.UML_Navn, SosiName = attribute.SOSI_Navn, Origin = originData });
                }
            }
        }

        private static void AddRow(CsvExport csv, string table, string column, string sosiName)
        {
            csv.AddRow();
            csv["PostGIS table"] = table;
            csv["PostGIS column"] = column;
            csv["SOSI name"] = sosiName;
        }
    }
}
