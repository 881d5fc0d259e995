/*
 * Builds a SQL Server script that creates one view per coded value domain found in a package tree
 * and saves it as a file. Each view lists the codes and names of one domain, read from the
 * geodatabase item tables. GenerateSqlFileForCodelistView calls GenerateSqlForCodelistViews, which
 * gets domain names from the recursive GetCodelistsFromPackage and fills the shared template once
 * per name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Selberix.EA.Tools;
using EA;

namespace Selberix.GISTools.Generators.ArcGIS
{
    public class ArcGISCodelistViewGenerator
    {
        private readonly Repository _repository;

        /// <summary>
        /// {0} is a schema prefix put before GDB_ITEMS and GDB_ITEMTYPES. {1} is the domain name,
        /// used both in the view name and in the WHERE filter: an empty prefix and RoadType give
        /// view RoadTypeCodelist over GDB_ITEMS. CROSS APPLY turns each CodedValue node of the
        /// domain's XML definition into a row. ISNULL gives ROW_NUMBER a non-null fallback, so SQL
        /// Server types the ID column as not nullable.
        /// </summary>
        private string sqlTemplateSelectCodelistValues = "\r\n" +
"CREATE VIEW {1}Codelist AS\r\n" +
"SELECT        \r\n" +
"ISNULL(ROW_NUMBER() OVER (ORDER BY items.Name DESC), - 1) AS ID, \r\n" +
"codedValue.value('Code[1]', 'nvarchar(max)') AS [Code], \r\n" +
"codedValue.value('Name[1]', 'nvarchar(max)') AS [Name]\r\n" +
"FROM {0}GDB_ITEMS AS items \r\n" +
"INNER JOIN\r\n" +
"{0}GDB_ITEMTYPES AS itemtypes ON items.Type = itemtypes.UUID \r\n" +
"CROSS APPLY items.Definition.nodes('/GPCodedValueDomain2/CodedValues/CodedValue') AS CodedValues(codedValue)\r\n" +
"WHERE        \r\n" +
"itemtypes.Name = 'Coded Value Domain'\r\n" +
"AND\r\n" +
"items.Name = '{1}';\r\n" +
"GO";

        public ArcGISCodelistViewGenerator(Repository repository)
        {
            _repository = repository;
        }

       

        public GeneratedFile GenerateSqlFileForCodelistView(Package package)
        {
            var script = GenerateSqlForCodelistViews(package);

            // The UTC timestamp to the second goes into the file name, so runs in different
            // seconds write separate files into an arcgis folder beside the connection string
            // path.
            string dateTimeString = DateTime.UtcNow.ToString("yyyy-MM-dd_HHmmss");
            var generatedFile = new GeneratedFile
            {
                Directory = Path.GetDirectoryName(_repository.ConnectionString) + @"\" + "arcgis\\",
                Filename = "create-codelist-views-" + package.Name + "-" + dateTimeString + ".sql"
            };

            if (!System.IO.Directory.Exists(generatedFile.Directory))
            {
                System.IO.Directory.CreateDirectory(generatedFile.Directory);
            }

            using (var outputFile = new StreamWriter(generatedFile.GetFilePath()))
            {
                outputFile.Write(script);
            }

            return generatedFile;
        }

        public string GenerateSqlForCodelistViews(Package package)
        {
            // With an empty prefix the views refer to GDB_ITEMS and GDB_ITEMTYPES with no schema.
            string arcgisGeodatabaseSchema = "";
            List<string> codelistNames = GetCodelistsFromPackage(package);

            StringBuilder stringBuilder = new StringBuilder();
            foreach (var codelistName in codelistNames)
            {
                // Each block ends in GO, so the blocks join into one batch-separated script; a
                // tree with no domains yields an empty string.
                stringBuilder.Append(string.Format(sqlTemplateSelectCodelistValues, arcgisGeodatabaseSchema, codelistName));
            }

            return stringBuilder.ToString();
        }

        /// <summary>
        /// Depth-first: a package's own domains come before those of its child packages, and a
        /// repeated name gives a repeated view.
        /// </summary>
        private static List<string> GetCodelistsFromPackage(Package package)
        {
            List<string> codelistNames = new List<string>();

            if (package.Elements != null)
            {
                foreach (Element element in package.Elements)
                {
                    if (IsCodelist(element))
                    {
                        codelistNames.Add(element.Name);
                    }
                }
            }

            if (package.Packages != null)
            {
                foreach (Package childPackage in package.Packages)
                {
                    List<string> childPackageCodelistNames = GetCodelistsFromPackage(childPackage);
                    if (childPackageCodelistNames.Count > 0)
                    {
                        codelistNames.AddRange(childPackageCodelistNames);
                    }
                }
            }

            return codelistNames;
        }

        private static bool IsCodelist(Element element)
        {
            // An exact, case-sensitive match on the stereotype.
            return element.Stereotype.Equals("CodedValueDomain");
        }
    }
}
