/*
 * Exports a package tree to one CSV file with the columns Egenskap and Versjon, placed in a csv
 * folder beside the connection string path. ExportPackage recurses through the packages. For each
 * concrete class with an accepted stereotype it writes a feature row, then rows for the class's
 * own attributes, then rows for attributes inherited through generalizations. Attributes typed by
 * a datatype or union with attributes are expanded into their inner attributes. A parents list
 * tracks the current nesting path, and CreateAttributeOutput uses it to build the Egenskap text.
 */
using System;
using System.Collections.Generic;
using Selberix.EA.Tools;
using EA;
using Attribute = EA.Attribute;
using System.IO;

namespace Selberix.GISTools.Generators.CSV
{
    public class GeneratorCSV : BaseGenerator
    {
        private readonly FmeMappingSettings _sourceSettings;
        private readonly FmeMappingSettings _destinationSettings;

        public GeneratorCSV(Repository repository) : base(repository)
        {
            // Source cells use the attribute name with the parent path; the destination set reads
            // the MappingByggsøk tagged value.
            _sourceSettings = new FmeMappingSettings(true, false, false, "", false, false);
            _destinationSettings = new FmeMappingSettings(false, false, true, "MappingByggsøk", false, false);
        }

        public string ExportCSV(Package selectedPackage)
        {
            string outputDirectory = Path.GetDirectoryName(_repository.ConnectionString) + @"\" + "csv";
            CreateDirectoryIfNotExists(outputDirectory);

            CsvExport csv = new CsvExport();
            ExportPackage(selectedPackage, csv);

            // The file is named after the package alone, with no timestamp; the folder is returned
            // rather than the file path.
            var fileNameCSV = outputDirectory + @"\" + selectedPackage.Name + ".csv";
            csv.ExportToFile(fileNameCSV);

            return outputDirectory;
        }

        private void ExportPackage(Package selectedPackage, CsvExport csv)
        {
            // A package's own classes are written before those of its child packages, so rows
            // follow depth-first order.
            foreach (Element element in selectedPackage.Elements)
            {
                if (element.Type == "Class")
                {
                    // The stereotype is compared without case, and an empty stereotype is
                    // accepted.
                    if (element.Stereotype.Length == 0
                        || element.Stereotype.ToLower() == "type"
                        || element.Stereotype.ToLower() == "featuretype"
                        || element.Stereotype.ToLower() == "meldingsmodell"
                        || element.Stereotype.ToLower() == "begrepsmodell") 
                    {
                        // Only classes whose Abstract flag is the string 0 are exported, so
                        // abstract classes appear only through their subclasses' inherited rows.
                        if (element.Abstract == "0")
                        {
                            Log("Parsing element: " + element.Name, "System");

                            // Each class starts with a header row carrying its name, and its
                            // attribute rows follow it.
                            WriteFeature(element.Name, element.Name, csv);
                            WriteFirstLevelAttributes(element, new List<Attribute>(), csv);
                            WriteInheritedAttributes(element, csv);

                            Log(
                                $"-- FINISHED Parsing element: {element.Name}",
                                "System");
                            Log("--------------------------------------------------------", "System");
                        }
                    }
                }
            }

            foreach (Package childPackage in selectedPackage.Packages)
            {
                ExportPackage(childPackage, csv);
            }
        }

        private void CreateDirectoryIfNotExists(string outputDirectory)
        {
            if (!System.IO.Directory.Exists(outputDirectory))
            {
                Log("Creating new directory: " + outputDirectory, "System");
                System.IO.Directory.CreateDirectory(outputDirectory);
            }
        }

        private void WriteInheritedAttributes(Element currentElement, CsvExport csv)
        {
            //Connected element
            Log(
                $"Writing inherited attributes [element: {currentElement.Name}]",
                "System");

            foreach (Connector connector in currentElement.Connectors)
            {
                // A generalization is listed on both the subclass and the parent class, and
                // SupplierID points to the parent side.
                if (connector.MetaType == "Generalization")
                {
                    Element connectedElement = _repository.GetElementByID(connector.SupplierID);

                    Log(
                        $"Connected element - Generalization - supplier={connectedElement.Name}",
                        "System");

                    // When the current element is itself the supplier, connectedElement is the
                    // current element and the names match, so it does not recurse into itself.
                    // Passing null starts inherited attributes with no parent path. The recursion
                    // then climbs the chain one parent at a time.
                    if (currentElement.Name != connectedElement.Name)
                    {
                        WriteFirstLevelAttributes(connectedElement, null, csv);
                        WriteInheritedAttributes(connectedElement, csv);
                    }


                }
            }

            Log(
                $"-- FINISHED Writing inherited attributes [element: {currentElement.Name}]",
                "System");
        }

        /// <summary>
        /// parents is the list of enclosing group attributes; it is shared through the recursion
        /// and changed in place.
        /// </summary>
        private void WriteFirstLevelAttributes(Element currentElement, List<Attribute> parents, CsvExport csv)
        {
            Log(
                $"Writing first level attributes [element: {currentElement.Name}]",
                "System");

            foreach (Attribute attribute in currentElement.Attributes)
            {
                if (AttributeIsGroupElement(attribute))
                {
                    Element classifier =
                        GetElementByClassifierId(attribute);

                    // When no classifier is found for a group element, the attribute writes no
                    // row.
                    if (classifier != null)
                    {
                        if (classifier.Stereotype.ToLower() == "datatype" || classifier.Stereotype.ToLower() == "union")
                        {
                            Log(
                                $"* {attribute.Name} - Group element [stereotype={classifier.Stereotype}] start",
                                "System");

                            // A datatype or union with no attributes writes no row and is only
                            // logged.
                            if (classifier.Attributes.Count == 0)
                            {
                                // The group element has no attributes - it is only used as a datatype or primitive.
                                Log("TODO: Group element has no attributes, using it as a primitive.", "System");
                            }
                            else
                            {
                                // Inherited calls pass null, so a list is made here; later
                                // attributes in this loop reuse it.
                                if (parents == null)
                                {
                                    parents = new List<Attribute>();
                                }

                                // The group attribute is pushed before the recursion and removed
                                // after it. Without the removal, later sibling attributes would
                                // carry this group as a prefix. Example: address of datatype
                                // Address with attribute street gives the Egenskap cell
                                // address/Address/street.
                                parents.Add(attribute);

                                Log(
                                    $"Adding new parent: {attribute.Name}",
                                    "System");

                                WriteFirstLevelAttributes(classifier, parents, csv);

                                Log(
                                    $"Removing parent: {attribute.Name}",
                                    "System");

                                parents.Remove(attribute);
                            }

                            Log(
                                $"* {attribute.Name} - Group element finished",
                                "System");
                        }
                        else
                        {
                            Log(
                                $"* {attribute.Name} ({classifier.Stereotype.ToLower()})",
                                "System");

                            // Classifiers with any other stereotype are written as a single
                            // attribute row, under the current parent path.
                            WriteAttribute(currentElement.Name, attribute, parents, csv);
                        }
                    }
                }
                else
                {
                    Log($"* {attribute.Name}", "System");

                    WriteAttribute(currentElement.Name, attribute, parents, csv);
                }
            }

            Log(
                $"-- FINISHED Writing first level attributes [element: {currentElement.Name}]",
                "System");
        }

        private void WriteAttribute(string source, Attribute attribute, List<Attribute> parents, CsvExport csv)
        {
            var ShortNameSource = CreateAttributeOutput(attribute, parents, new FmeMappingSettings(false, false, true, "MappingByggsøk", false, false));
            var ShortNameTarget = CreateAttributeOutput(attribute, parents, new FmeMappingSettings(false, false, true, "MappingIFC", false, false));
            var ShortNameLaw = CreateAttributeOutput(attribute, parents, new FmeMappingSettings(false, false, true, "LOV", false, false));
            var ShortNameRegulation = CreateAttributeOutput(attribute, parents, new FmeMappingSettings(false, false, true, "FORSKRIFT", false, false));
            var newField = CreateAttributeOutput(attribute, parents, new FmeMappingSettings(false, false, true, "NEW", false, false));

            // Egenskap gets the name path built with _sourceSettings, and Versjon gets the
            // attribute's NEW tagged value.
            var sourceField = CreateAttributeOutput(attribute, parents, _sourceSettings);
            csv.AddRow();
            csv["Egenskap"] = sourceField;
            csv["Versjon"] = newField;
        }

        

        private void WriteFeature(string source, string destination, CsvExport csv)
        {
            csv.AddRow();
            // _sourceSettings has conversion off, so the class name is written unchanged, and
            // Versjon stays empty for feature rows.
            var field = CreateFeatureOutput(source, _sourceSettings);
            csv["Egenskap"] = field;
            csv["Versjon"] = "";            
        }


       
        private string ApplySpecialCharConversion(string input)
        {
            // A null input stays null instead of reaching the conversion.
            return input == null ? null : RepositoryUtil.Æøåfix(input);
        }

        private string CreateFeatureOutput(string feature, FmeMappingSettings settings)
        {
            var currentAttribute = feature;

            if (settings.SpecialCharConversion)
            {
                currentAttribute = ApplySpecialCharConversion(currentAttribute);
            }

            return currentAttribute;
        }


        private string CreateAttributeOutput(Attribute attribute, List<Attribute> parents, FmeMappingSettings settings)
        {
            string currentAttribute = "";

            // Precedence is tagged value, then name, then alias; with none of them set the result
            // is an empty string.
            if (settings.MapTaggedValue)
            {
                currentAttribute += GetTaggedValueFromAttribute(attribute, settings.TaggedValueName);
                
            }
            else if (settings.MapAttributeName)
            {
                if (parents != null)
                {
                    if (!settings.ComplexTypesIsFlattened)
                    {
                        foreach (Attribute parentAttribute in parents)
                        {
                            // Each parent adds its name and type, so parents [address of type
                            // Address] with attribute street give address/Address/street.
                            currentAttribute += parentAttribute.Name + "/" + parentAttribute.Type + "/";
                        }
                    }
                }

                currentAttribute += attribute.Name;
            }
            else if (settings.MapAttributeAlias)
            {
                if (parents != null)
                {
                    if (!settings.ComplexTypesIsFlattened)
                    {
                        foreach (Attribute parentAttribute in parents)
                        {
                            // The alias path adds only each parent's alias, so the same case gives
                            // the address alias, a slash, then the street alias.
                            currentAttribute += parentAttribute.Alias + "/";
                        }
                    }
                }

                currentAttribute += attribute.Alias;
            }


            // Conversion runs on the whole built string, including the parent path.
            if (settings.SpecialCharConversion)
            {
                currentAttribute = ApplySpecialCharConversion(currentAttribute);
            }

            return currentAttribute;
        }
    }
}
