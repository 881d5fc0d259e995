/*
 * Generates XML schema files from a package in the EA repository by running the ShapeChange jar as
 * an external Java process. MakeXSD writes a ShapeChange configuration file and a one-line batch
 * script into a config subfolder of the output directory. It then runs the script with no console
 * window, waits for it to finish, and returns the files found in the INPUT subfolder. WriteConfig
 * and WriteRun must both finish and close their files before the process starts, because the
 * script reads the configuration.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Xml;
using EA;

namespace Selberix.GISTools.Generators
{
    public class GeneratorGMLXSDShapeChange : EA.Tools.BaseGenerator
    {
        public GeneratorGMLXSDShapeChange(Repository repository) : base(repository)
        {
        }

        /// <returns>List of filenames generated</returns>
        public List<string> MakeXSD(Package selectedPackage, string outputdirectory)
        {
            // CodeBase is a URI, so its path is percent-escaped. Unescaping turns %20 back into
            // spaces, and GetDirectoryName strips the assembly filename, leaving the folder where
            // ShapeChange.jar is expected.
            var uri = new UriBuilder(Assembly.GetExecutingAssembly().CodeBase);
            var pluginDirectory = Path.GetDirectoryName(Uri.UnescapeDataString(uri.Path));

            var shapeChangeFile = pluginDirectory + "\\ShapeChange.jar";
            // The repository connection string becomes the inputFile parameter that ShapeChange
            // reads the model from.
            var eapFile = _repository.ConnectionString;
            // Paths are joined with a literal backslash, so outputdirectory is expected without a
            // trailing one; for example C:\out gives C:\out\config.
            var configDirectory = outputdirectory + "\\config";


            // CreateDirectory also builds any missing parent folders; an existing config folder is
            // reused, and the files written below replace earlier ones.
            if (!Directory.Exists(configDirectory))
            {
                Directory.CreateDirectory(configDirectory);
            }

            const string java = "java";
            WriteConfig(eapFile, outputdirectory, configDirectory, configDirectory + "\\shapechangeconfig.xml",
                selectedPackage.Name);
            WriteRun(configDirectory + "\\runshapechange.bat", java, shapeChangeFile,
                configDirectory + "\\shapechangeconfig.xml");


            // UseShellExecute false together with CreateNoWindow runs the batch file without a
            // visible console; the using declaration disposes the process when the method returns.
            using var p = new Process
            {
                StartInfo =
                {
                    FileName = configDirectory + "\\runshapechange.bat",
                    CreateNoWindow = true,
                    UseShellExecute = false,
                    WindowStyle = ProcessWindowStyle.Hidden
                }
            };
            p.Start();
            // Blocking until the script exits means ShapeChange has finished writing before the
            // output folder is listed.
            p.WaitForExit();

            var list = new List<string>();
            // GetFiles returns full paths of top-level files only, and throws
            // DirectoryNotFoundException if no INPUT folder exists after the run.
            foreach (var file in Directory.GetFiles(outputdirectory + "\\INPUT"))
            {
                list.Add(file);
            }

            return list;
        }

        /// <summary>
        /// Overwrites batFile with one command line in which every path is quoted so that spaces
        /// survive. The -Dfile.encoding=UTF-8 option sets the JVM default encoding, and -c names
        /// the configuration file, giving "java" -Dfile.encoding=UTF-8 -jar "jar path" -c "config
        /// path".
        /// </summary>
        private void WriteRun(string batFile, string java, string jar, string shapeChangeConfigFile)
        {
            var r = new StreamWriter(batFile);
            r.WriteLine("\"" + java + "\" -Dfile.encoding=UTF-8 -jar \"" + jar + "\" -c \"" + shapeChangeConfigFile +
                        "\"");
            r.Close();
        }

        /// <summary>
        /// Writes the configuration in three sections, in order: input (model type, repository
        /// file, schema name, tagged value lists and an alias include), log (INFO level, log.xml in
        /// the config folder) and targets (an XML Schema target and a codelist dictionary target,
        /// both writing to outputdirectory). A null encoding makes XmlTextWriter emit UTF-8 with no
        /// encoding attribute in the declaration.
        /// </summary>
        private void WriteConfig(string eapFile, string outputdirectory, string configDirectory,
            string shapeChangeConfigFile, string packageName)
        {
            var scWriter = new XmlTextWriter(shapeChangeConfigFile, null);
            scWriter.WriteStartDocument();
            scWriter.WriteStartElement("ShapeChangeConfiguration",
                "http://www.interactive-instruments.de/ShapeChange/Configuration/1.1");
            // Declaring the xi prefix on the root makes every later include element written in the
            // XInclude namespace come out as xi:include.
            scWriter.WriteAttributeString("xmlns", "xi", null, "http://www.w3.org/2001/XInclude");
            scWriter.WriteAttributeString("xmlns", "xsi", null, "http://www.w3.org/2001/XMLSchema-instance");
            scWriter.WriteAttributeString("xmlns", "sc", null,
                "http://www.interactive-instruments.de/ShapeChange/Configuration/1.1");
            scWriter.WriteAttributeString("xsi", "schemaLocation", null,
                "http://www.interactive-instruments.de/ShapeChange/Configuration/1.1 http://shapechange.net/resources/schema/ShapeChangeConfiguration.xsd");
            scWriter.WriteStartElement("input");
            scWriter.WriteStartElement("parameter");
            scWriter.WriteStartAttribute("name");
            scWriter.WriteString("inputModelType");
            scWriter.WriteEndAttribute();
            scWriter.WriteStartAttribute("value");
            scWriter.WriteString("EA7");
            scWriter.WriteEndAttribute();
            scWriter.WriteEndElement();
            scWriter.WriteStartElement("parameter");
            scWriter.WriteStartAttribute("name");
            scWriter.WriteString("inputFile");
            scWriter.WriteEndAttribute();
            scWriter.WriteStartAttribute("value");
            scWriter.WriteString(eapFile);
            scWriter.WriteEndAttribute();
            scWriter.WriteEndElement();
            scWriter.WriteStartElement("parameter");
            scWriter.WriteStartAttribute("name");
            scWriter.WriteString("appSchemaName");
            scWriter.WriteEndAttribute();
            scWriter.WriteStartAttribute("value");
            // Trim drops surrounding whitespace from the package name, so " Veg " becomes "Veg".
            scWriter.WriteString(packageName.Trim());
            scWriter.WriteEndAttribute();
            scWriter.WriteEndElement();
            scWriter.WriteStartElement("parameter");
            scWriter.WriteStartAttribute("name");
            scWriter.WriteString("addTaggedValues");
            scWriter.WriteEndAttribute();
            scWriter.WriteStartAttribute("value");
            // These comma-separated names are written as one attribute value; the
            // representTaggedValues list below repeats them and adds five more.
            scWriter.WriteString("SOSI_navn,NVDB_ID,sameAs,sameAsName,SOSI_verdi");
            scWriter.WriteEndAttribute();
            scWriter.WriteEndElement();
            scWriter.WriteStartElement("parameter");
            scWriter.WriteStartAttribute("name");
            scWriter.WriteString("representTaggedValues");
            scWriter.WriteEndAttribute();
            scWriter.WriteStartAttribute("value");
            scWriter.WriteString(
                "alwaysVoid,neverVoid,Code,lastChange,appliesTo,SOSI_navn,NVDB_ID,sameAs,sameAsName,SOSI_verdi");
            scWriter.WriteEndAttribute();
            scWriter.WriteEndElement();
            scWriter.WriteStartElement("include", "http://www.w3.org/2001/XInclude");
            scWriter.WriteAttributeString("href",
                "http://shapechange.net/resources/config/StandardAliases.xml");
            scWriter.WriteEndElement();
            // Each WriteEndElement closes the innermost open element, so this one closes input.
            // The later bare calls close log, TargetXmlSchema, Target, targets and the root, in
            // that order.
            scWriter.WriteEndElement();
            scWriter.WriteStartElement("log");
            scWriter.WriteStartElement("parameter");
            scWriter.WriteStartAttribute("name");
            scWriter.WriteString("reportLevel");
            scWriter.WriteEndAttribute();
            scWriter.WriteStartAttribute("value");
            scWriter.WriteString("INFO");
            scWriter.WriteEndAttribute();
            scWriter.WriteEndElement();
            scWriter.WriteStartElement("parameter");
            scWriter.WriteStartAttribute("name");
            scWriter.WriteString("logFile");
            scWriter.WriteEndAttribute();
            scWriter.WriteStartAttribute("value");
            scWriter.WriteString(configDirectory + "\\log.xml");
            scWriter.WriteEndAttribute();
            scWriter.WriteEndElement();
            scWriter.WriteEndElement();
            scWriter.WriteStartElement("targets");

            scWriter.WriteStartElement("TargetXmlSchema");
            scWriter.WriteStartAttribute("class");
            scWriter.WriteString("de.interactive_instruments.ShapeChange.Target.XmlSchema.XmlSchema");
            scWriter.WriteEndAttribute();
            scWriter.WriteAttributeString("mode", "enabled");
            scWriter.WriteStartElement("targetParameter");
            scWriter.WriteStartAttribute("name");
            scWriter.WriteString("outputDirectory");
            scWriter.WriteEndAttribute();
            scWriter.WriteStartAttribute("value");
            scWriter.WriteString(outputdirectory);
            scWriter.WriteEndAttribute();
            scWriter.WriteEndElement();
            scWriter.WriteStartElement("targetParameter");
            scWriter.WriteStartAttribute("name");
            scWriter.WriteString("defaultEncodingRule");
            scWriter.WriteEndAttribute();
            scWriter.WriteStartAttribute("value");
            scWriter.WriteString("sosi");
            scWriter.WriteEndAttribute();
            scWriter.WriteEndElement();

            // Three includes sit inside the XML Schema target, each referenced by URL rather than
            // copied into the file.
            scWriter.WriteStartElement("include", "http://www.w3.org/2001/XInclude");
            scWriter.WriteAttributeString("href", 
                "http://sosi-rules.example/files/sosi/StandardRules.xml");
            scWriter.WriteEndElement();
            scWriter.WriteStartElement("include", "http://www.w3.org/2001/XInclude");
            scWriter.WriteAttributeString("href", 
                "http://shapechange.net/resources/config/StandardNamespaces.xml");
            scWriter.WriteEndElement();
            scWriter.WriteStartElement("include", "http://www.w3.org/2001/XInclude");
            scWriter.WriteAttributeString("href", 
                "http://sosi-rules.example/files/sosi/StandardMapEntries.xml");
            scWriter.WriteEndElement();

            scWriter.WriteEndElement();
            // This second target is also enabled and writes to the same output directory as the
            // schema target.
            scWriter.WriteStartElement("Target");
            scWriter.WriteStartAttribute("class");
            scWriter.WriteString("de.interactive_instruments.ShapeChange.Target.Codelists.CodelistDictionaries");
            scWriter.WriteEndAttribute();
            scWriter.WriteAttributeString("mode", "enabled");
            scWriter.WriteStartElement("targetParameter");
            scWriter.WriteStartAttribute("name");
            scWriter.WriteString("outputDirectory");
            scWriter.WriteEndAttribute();
            scWriter.WriteStartAttribute("value");
            scWriter.WriteString(outputdirectory);
            scWriter.WriteEndAttribute();
            scWriter.WriteEndElement();
            scWriter.WriteEndElement();
            scWriter.WriteEndElement();

            scWriter.WriteEndElement();
            scWriter.WriteEndDocument();
            // Close flushes the buffered XML; without it, the batch run could read an incomplete
            // configuration.
            scWriter.Close();
        }
    }
}
