/*
 * Builds a CSV mapping table from the package selected in the EA repository tree, with one feature
 * row for each concrete class stereotyped type or featuretype, followed by one attribute row for
 * each attribute. CreateMappingFiles drives the walk: it writes the feature row, then the class's
 * own attributes, then the attributes of each generalization parent, recursively. Attributes typed
 * by a datatype or union class are expanded into their member attributes, and the group attributes
 * are kept in a shared stack that becomes a path prefix. Each attribute cell is built twice, once
 * with the source FmeMappingSettings and once with the destination settings, so the two columns
 * can differ only by those settings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Selberix.GISTools.Generators;
using EA;
using Attribute = EA.Attribute;

namespace Selberix.EA.Tools
{
    /// <summary>
    /// Holds one source and one destination settings object, both fixed at construction, and
    /// applies them to the same model walk.
    /// </summary>
    public class GeneratorFMEmapping : BaseGenerator
    {
        private readonly FmeMappingSettings _sourceSettings;
        private readonly FmeMappingSettings _destinationSettings;

        public GeneratorFMEmapping(Repository repository, FmeMappingSettings sourceSettings, FmeMappingSettings destinationSettings) : base(repository)
        {
            _sourceSettings = sourceSettings;
            _destinationSettings = destinationSettings;
        }

        /// <summary>
        /// Generate FME mapping file
        /// </summary>
        /// <returns></returns>
        public string CreateMappingFiles()
        {
            // The output folder sits next to the repository file. For example, a connection string
            // of C:\models\a.eap gives C:\models\fme.
            var outputDirectory = Path.GetDirectoryName(_repository.ConnectionString) + @"\fme";

            CreateDirectoryIfNotExists(outputDirectory);

            var selectedPackage = _repository.GetTreeSelectedPackage();

            var csv = new CsvExport();

            // Only elements of type Class in the selected package are considered. The stereotype
            // test lowercases the value, so Type and FeatureType both match.
            foreach (Element element in selectedPackage.Elements)
            {
                //check if its a class
                if (element.Type == "Class")
                {
                    if (element.Stereotype.ToLower() == "type" ||
                        element.Stereotype.ToLower() == "featuretype")
                    {
                        // Only elements whose Abstract value is the string "0" are written, so
                        // abstract classes get no feature row of their own.
                        if (element.Abstract == "0")
                        {
                            Log("Parsing element: " + element.Name, "System");

                            // create new row for feature
                            WriteFeature(element.Name, element.Name, csv);
                            // The order is feature row, then own attributes, then inherited
                            // attributes, so every attribute row follows the feature row it
                            // belongs to. The empty list means paths start with no prefix.
                            WriteFirstLevelAttributes(element, new List<Attribute>(), csv);
                            WriteInheritedAttributes(element, csv);

                            Log("-- FINISHED Parsing element: " + element.Name, "System");
                            Log("--------------------------------------------------------", "System");
                        }
                    }
                }
            }

            // The CSV is named after the selected package. The method returns the folder, not the
            // file path.
            csv.ExportToFile(outputDirectory + @"\" + selectedPackage.Name + ".csv");

            return outputDirectory;
        }

        private void CreateDirectoryIfNotExists(string outputDirectory)
        {
            if (!Directory.Exists(outputDirectory))
            {
                Log("Creating new directory: " + outputDirectory, "System");
                Directory.CreateDirectory(outputDirectory);
            }
        }


        /// <summary>
        /// Walks generalization connectors upward, writing each ancestor's attributes after the
        /// child's in depth-first order. If a connector has the current element as its supplier,
        /// the fetched element is the current one, and the name check skips it.
        /// </summary>
        private void WriteInheritedAttributes(Element currentElement, CsvExport csv)
        {
            Log("Writing inherited attributes [element: " + currentElement.Name + "]", "System");

            foreach (Connector connector in currentElement.Connectors)
            {
                if (connector.MetaType == "Generalization")
                {
                    //generalization means that this element is inheriting 
                    //or is a subtype of the supplier element

                    Element supplierElement = _repository.GetElementByID(connector.SupplierID);
                    Log("Connected element - Generalization - supplier=" + supplierElement.Name, "System");

                    //Avoiding infinite loop (parent has same name as child)
                    if (currentElement.Name != supplierElement.Name)
                    {
                        // Inherited attributes start with null parents. WriteFirstLevelAttributes
                        // creates a list only if it meets a group attribute.
                        WriteFirstLevelAttributes(supplierElement, null, csv);

                        //recursive loop
                        WriteInheritedAttributes(supplierElement, csv);
                    }
                }
            }

            Log("-- FINISHED Writing inherited attributes [element: " + currentElement.Name + "]", "System");
        }

        /// <summary>
        /// Recursively expands attributes. Plain attributes get a row at once, while datatype or
        /// union attributes descend into their classifier with the attribute pushed onto parents.
        /// </summary>
        private void WriteFirstLevelAttributes(Element currentElement, List<Attribute> parents, CsvExport csv)
        {
            Log("Writing first level attributes [element: " + currentElement.Name + "]", "System");

            //find all attributes for current element:
            foreach (Attribute attribute in currentElement.Attributes)
            {
                if (AttributeIsGroupElement(attribute))
                {
                    Element element = GetElementByClassifierId(attribute);

                    // When no classifier element is returned, the attribute writes no row.
                    if (element != null)
                    {
                        // - «DataType»     : Complex Type with no identity (objects of that type can have no independent existence)
                        // - «union»        : Union Complex Type
                        if (element.Stereotype.ToLower() == "datatype" ||
                            element.Stereotype.ToLower() == "union")
                        {
                            Log("* " + attribute.Name + " - Group element [stereotype=" + element.Stereotype + "] start", "System");

                            // A datatype or union class with no attributes is only logged, so that
                            // attribute produces no row.
                            if (element.Attributes.Count == 0)
                            {
                                Log("TODO: Group element has no attributes, using it as a primitive.", "System");
                            }
                            else
                            {
                                // A null list comes from the inherited-attribute path and is
                                // replaced by a fresh one here. The caller's null is not changed.
                                if (parents == null)
                                {
                                    parents = new List<Attribute>();
                                }

                                //same level elements: we add them to the list of parents:
                                parents.Add(attribute);
                                // The list is shared across recursion levels. The push before the
                                // recursive call and the remove after it keep the prefix valid for
                                // sibling attributes. For example, group address containing zip
                                // yields the parents [address] only while zip is written.
                                Log("Adding new parent: " + attribute.Name, "System");

                                //recursive loop:
                                //run the same code again, checking attributes on the same class
                                WriteFirstLevelAttributes(element, parents, csv);

                                //same level elements: we remove them after processing:
                                Log("Removing parent: " + attribute.Name, "System");
                                parents.Remove(attribute);
                            }

                            Log("* " + attribute.Name + " - Group element finished", "System");
                        }
                        else
                        {
                            Log("* " + attribute.Name + " (" + element.Stereotype.ToLower() + ")", "System");

                            // A classifier with any other stereotype is treated as a plain value,
                            // written with the current prefix.
                            WriteAttribute(attribute, parents, csv);
                        }
                    }
                }
                else
                {
                    Log("* " + attribute.Name, "System");
                    WriteAttribute(attribute, parents, csv);
                }
            }
            Log("-- FINISHED Writing first level attributes [element: " + currentElement.Name + "]", "System");
        }

        private void WriteAttribute(Attribute attribute, List<Attribute> parents, CsvExport csv)
        {
            // create new row for feature
            csv.AddRow();
            // Attribute rows use the literal codes "4" and "Attribute". They leave the feature and
            // value columns empty and put "default" in Default value.
            csv["Type"] = "4";
            csv["Mapping type"] = "Attribute";

            csv["Source feature"] = "";
            csv["Source Attribute"] = CreateAttributeOutput(attribute, parents, _sourceSettings);
            csv["Source Value"] = "";
            csv["Destination feature"] = "";
            csv["Destination Attribute"] = CreateAttributeOutput(attribute, parents, _destinationSettings);
            csv["Destination value"] = "";
            csv["Default value"] = "default";
            csv["Comments"] = "";
        }

        private void WriteFeature(string source, string destination, CsvExport csv)
        {
            // create new row for feature
            csv.AddRow();
            // Feature rows use "1" and "Feature". CreateMappingFiles passes the class name as both
            // source and destination, so the two cells differ only by the special-character
            // setting.
            csv["Type"] = "1";
            csv["Mapping type"] = "Feature";

            csv["Source feature"] = CreateFeatureOutput(source, _sourceSettings);
            csv["Source Attribute"] = "";
            csv["Source Value"] = "";
            csv["Destination feature"] = CreateFeatureOutput(destination, _destinationSettings);
            csv["Destination Attribute"] = "";
            csv["Destination value"] = "";
            csv["Default value"] = "";
            csv["Comments"] = "";
        }

        /// <summary>
        /// Convert string to use SOSI friendly special chars
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        private string ApplySpecialCharConversion(string input)
        {
            // A null input is returned as null and is not passed on to geoUtil.Æøåfix.
            if (input == null)
            {
                return input;
            }
            return geoUtil.Æøåfix(input);
        }

        private string CreateFeatureOutput(string feature, FmeMappingSettings settings)
        {
            string output = feature;

            if (settings.SpecialCharConversion)
            {
                output = ApplySpecialCharConversion(output);
            }
            return output;
        }

        /// <summary>
        /// Chooses exactly one naming source, checked in this order: tagged value, then attribute
        /// name, then alias. If none is set, the result is an empty string. When parents exist and
        /// flattening is off, each parent adds a prefix segment ending in a slash.
        /// </summary>
        private string CreateAttributeOutput(Attribute attribute, List<Attribute> parents,
            FmeMappingSettings settings)
        {
            string output = "";

            if (settings.MapTaggedValue)
            {
                // With tagged values, parents p1 and p2 give tag(p1)/tag(p2)/tag(attr). With
                // ComplexTypesIsFlattened set, only tag(attr) remains.
                if (parents != null && !settings.ComplexTypesIsFlattened)
                    foreach (Attribute parent in parents)
                        output = output + GetTaggedValueFromAttribute(parent, settings.TaggedValueName) + "/";
                output = output + GetTaggedValueFromAttribute(attribute, settings.TaggedValueName);
            }
            else if (settings.MapAttributeName)
            {
                if (parents != null && !settings.ComplexTypesIsFlattened)
                    foreach (Attribute parent in parents)
                        output = output + parent.Name + "/" + parent.Type + "/";
                output = output + attribute.Name;
            }
            else if (settings.MapAttributeAlias)
            {
                if (parents != null && !settings.ComplexTypesIsFlattened)
                    foreach (Attribute parent in parents)
                        output = output + parent.Alias + "/";
                output = output + attribute.Alias;
            }

            // Conversion runs on the whole joined path, slashes included, after the prefix has
            // been built.
            if (settings.SpecialCharConversion)
            {
                output = ApplySpecialCharConversion(output);
            }

            return output;
        }
    }

    /// <summary>
    /// Immutable per-side options read by CreateAttributeOutput and CreateFeatureOutput.
    /// </summary>
    public class FmeMappingSettings
    {
        public readonly bool MapAttributeName;
        public readonly bool MapAttributeAlias;
        /// <summary>
        /// MapTaggedValue takes precedence over MapAttributeName and MapAttributeAlias whenever
        /// more than one flag is true.
        /// </summary>
        public readonly bool MapTaggedValue;
        /// <summary>
        /// Used only when MapTaggedValue is true. It names the tag looked up on each attribute and
        /// parent.
        /// </summary>
        public readonly String TaggedValueName;
        public readonly bool SpecialCharConversion;
        /// <summary>
        /// When true, group parents are left out of attribute paths, but their member attributes
        /// still get their own rows.
        /// </summary>
        public readonly bool ComplexTypesIsFlattened;

        public FmeMappingSettings(bool mapAttributeName, bool mapAttributeAlias, bool mapTaggedValue, String taggedValueName, bool specialCharConversion, bool complexTypesIsFlattened)
        {
            MapAttributeName = mapAttributeName;
            MapAttributeAlias = mapAttributeAlias;
            MapTaggedValue = mapTaggedValue;
            TaggedValueName = taggedValueName;
            SpecialCharConversion = specialCharConversion;
            ComplexTypesIsFlattened = complexTypesIsFlattened;
        }
    }

    /// <summary>
    /// Setup of translations to create the mapping file
    /// </summary>
    public class FmeMappingSetup
    {
        /// <summary>
        /// Matches the sourceSettings argument of the GeneratorFMEmapping constructor, while
        /// DestinationSettings matches destinationSettings.
        /// </summary>
        public FmeMappingSettings SourceSettings { get; set; }
        public FmeMappingSettings DestinationSettings { get; set; }
    }
}
