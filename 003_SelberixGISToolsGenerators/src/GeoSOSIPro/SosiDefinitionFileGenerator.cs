/*
 * Builds a SOSI definition file from a list of object types and writes it to the output directory.
 * Generate first walks every object type once, appending OBJDEF blocks to one static builder and
 * collecting distinct basis and group elements in static lists. It then turns those lists into DEF
 * blocks in a second builder, and only after that joins the section headers and both builders in a
 * fixed order. All working state is static and only the constructor clears the builders and lists,
 * so a new instance should be created before each Generate call.
 */
using Selberix.Kartverket.SOSI.Model;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Selberix.GISTools.Generators.GeoSOSIPro
{
    public class SosiDefinitionFileGenerator
    {
        #region Private fields

        private static RepositoryLogger _repositoryLogger;

        /// <summary>
        /// OBJDEF text is filled while the object types are walked and DEF text only after the
        /// walk; Generate copies both into the final output.
        /// </summary>
        private static StringBuilder _sosiObjectDefinitionsContent;
        private static StringBuilder _sosiAttributeDefinitionsContent;

        /// <summary>
        /// Distinct elements gathered from all object types and their Inkluder chains; each entry
        /// becomes one DEF block.
        /// </summary>
        private static List<Basiselement> _uniqueBasisElements;
        private static List<Gruppeelement> _uniqueGroupElements;

        /// <summary>
        /// UML names of group elements that get the $NONCOMPACT flag, used for both OBJDEF and DEF
        /// lines.
        /// </summary>
        private static IEnumerable<string> _nonCompactGroupElements;

        #endregion

        #region Constructors

        /// <summary>
        /// Resets the static builders and lists shared by all instances; the non-compact list and
        /// the logger keep their old values until Generate assigns them.
        /// </summary>
        public SosiDefinitionFileGenerator()
        {
            _sosiObjectDefinitionsContent = new StringBuilder();
            _sosiAttributeDefinitionsContent = new StringBuilder();

            _uniqueBasisElements = new List<Basiselement>();
            _uniqueGroupElements = new List<Gruppeelement>();
        }

        #endregion

        #region Public methods

        public void Generate(List<Objekttype> objectTypes, string outputDirectoryName, string sosiVersion, IEnumerable<string> nonCompactGroupElements, RepositoryLogger repositoryLogger)
        {
            // Both must be assigned before CreateSosiDefinitionContent, which logs and reads the
            // non-compact list.
            _nonCompactGroupElements = nonCompactGroupElements;
            _repositoryLogger = repositoryLogger;

            // Must run before the builders are copied below, since it fills both of them.
            CreateSosiDefinitionContent(objectTypes);

            StringBuilder streamBuilder = new StringBuilder();

            WriteSosiDefinitionFileTopSectionHeader(streamBuilder, sosiVersion);
            streamBuilder.AppendLine(string.Empty);
            // The value-domain section gets only its header; nothing is written under it.
            WriteSosiDefinitionFileAttributeValueDomainsSectionHeader(streamBuilder);
            streamBuilder.AppendLine(string.Empty);
            WriteSosiDefinitionFileAttributeDefinitionsSectionHeader(streamBuilder);
            streamBuilder.Append(_sosiAttributeDefinitionsContent);
            streamBuilder.AppendLine(string.Empty);
            WriteSosiDefinitionFileObjectTypeDefinitionsSectionHeader(streamBuilder);
            streamBuilder.Append(_sosiObjectDefinitionsContent);

            // Dots are removed from the version for the file name, so "4.5" is formatted into the
            // Resources pattern as "45".
            WriteToFile(Path.Combine(outputDirectoryName, string.Format(Resources.SosiDefinitionFileName, sosiVersion.Replace(".", string.Empty))), streamBuilder.ToString());
        }

        #endregion

        #region Private Methods

        private static void CreateSosiDefinitionContent(List<Objekttype> objectTypes)
        {
            foreach (var objectType in objectTypes)
            {
                _repositoryLogger.LogDebug($"Processing '{objectType.UML_Navn}' for SosiDefinitionFileGenerator", "GISTools-debug");


                // Machine-created object types get no OBJDEF, but their elements are still
                // collected below and so still get DEF blocks.
                if (!objectType.ErOpprettetMaskinelt)
                {
                    _sosiObjectDefinitionsContent.AppendLine(string.Empty);
                    WriteSosiObjekt(objectType);
                }

                PopulateUniqueSosiElementsLists(objectType);
            }

            // Group DEF blocks are written before basis DEF blocks, each list in the order its
            // elements were first seen.
            WriteSosiSyntaxGroupElements();
            WriteSosiSyntaxBasisElements();
        }

        private static void WriteSosiDefinitionFileTopSectionHeader(StringBuilder stringBuilder, string sosiVersion)
        {
            stringBuilder.AppendLine("!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!");
            stringBuilder.AppendLine("!                         SOSI format v" + sosiVersion + " definition file                     !");
            stringBuilder.AppendLine("!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!");
        }

        private static void WriteSosiDefinitionFileAttributeValueDomainsSectionHeader(StringBuilder stringBuilder)
        {
            stringBuilder.AppendLine("!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!");
            stringBuilder.AppendLine("!                          SOSI attribute value-domains                        !");
            stringBuilder.AppendLine("!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!");
        }

        private static void WriteSosiDefinitionFileAttributeDefinitionsSectionHeader(StringBuilder stringBuilder)
        {
            stringBuilder.AppendLine("!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!");
            stringBuilder.AppendLine("!                           SOSI attribute definitions                         !");
            stringBuilder.AppendLine("!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!");
        }

        private static void WriteSosiDefinitionFileObjectTypeDefinitionsSectionHeader(StringBuilder stringBuilder)
        {
            stringBuilder.AppendLine("!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!");
            stringBuilder.AppendLine("!                            SOSI OBJTYPE definitions                          !");
            stringBuilder.AppendLine("!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!");
        }

        private static void WriteSosiObjekt(Objekttype objectType)
        {
            _sosiObjectDefinitionsContent.AppendLine(".OBJDEF");
            // When the geometry list holds KURVE, only KURVE is written; otherwise all types are
            // joined, so FLATE and PUNKT give "$GEOMETRY (FLATE,PUNKT)".
            _sosiObjectDefinitionsContent.Append("..OBJTYPE ").
                                          Append(objectType.UML_Navn).
                                          Append(" $GEOMETRY (").
                                          Append(objectType.Geometrityper.Contains("KURVE") ? "KURVE" : string.Join(",", objectType.Geometrityper.ToArray())).
                                          AppendLine(")");

            // An attribute named ..OBJTYPE is skipped because the OBJTYPE line was just written
            // above.
            foreach (var attribute in objectType.Egenskaper.Where(attribute => attribute.SOSI_Navn != "..OBJTYPE"))
            {
                WriteSosiEgenskap(attribute);
            }

            // Attributes of the whole Inkluder chain are appended flat into this same OBJDEF,
            // after the type's own attributes.
            if (objectType.Inkluder != null)
            {
                CreateSosiInheritedObject(objectType.Inkluder);
            }
        }

        private static void WriteSosiEgenskap(AbstraktEgenskap attribute)
        {
            Basiselement basisElement = attribute as Basiselement;

            if (basisElement != null)
            {
                WriteSosiBasisEgenskap(basisElement);
            }
            else
            {
                WriteSosiGruppeEgenskap(attribute as Gruppeelement);
            }
        }

        private static void WriteSosiBasisEgenskap(Basiselement basisElement)
        {
            // With Multiplisitet "[1..*]" the lower bound 1 adds $MAN and the line ends "$CARMIN
            // (1) $CARMAX ($N)"; a lower bound that is not an integer makes int.Parse throw.
            bool minCardinalityIsMoreThanZero = int.Parse(basisElement.MultiplisitetLower()) > 0;

            _sosiObjectDefinitionsContent.Append("." + basisElement.SOSI_Navn + " ").
                                          Append(basisElement.Datatype + " ").
                                          Append(minCardinalityIsMoreThanZero ? "$MAN " : string.Empty).
                                          Append("$CARMIN (" + basisElement.MultiplisitetLower() + ") ").
                                          Append("$CARMAX (" + basisElement.MultiplisitetUpper() + ")").
                                          AppendLine(string.Empty);
        }

        private static void WriteSosiGruppeEgenskap(Gruppeelement groupElement)
        {
            // Group lines use * as their data type; the UML name, not the SOSI name, is matched
            // against the non-compact list.
            string nonCompactArg = _nonCompactGroupElements.Contains(groupElement.UML_Navn) ? " $NONCOMPACT" : string.Empty;
            bool minCardinalityIsMoreThanZero = int.Parse(groupElement.MultiplisitetLower()) > 0;

            _sosiObjectDefinitionsContent.Append("." + groupElement.SOSI_Navn + " ").
                                          Append("*" + nonCompactArg + " ").
                                          Append(minCardinalityIsMoreThanZero ? "$MAN " : string.Empty).
                                          Append("$CARMIN (" + groupElement.MultiplisitetLower() + ") ").
                                          Append("$CARMAX (" + groupElement.MultiplisitetUpper() + ")").
                                          AppendLine(string.Empty);

            // Nested attributes follow the group line inside the same OBJDEF, recursing through
            // WriteSosiEgenskap for deeper groups.
            foreach (var attribute in groupElement.Egenskaper)
            {
                WriteSosiEgenskap(attribute);
            }

            // An included group is written as its own group line, with its own multiplicity and
            // members.
            if (groupElement.Inkluder != null)
            {
                WriteSosiGruppeEgenskap(groupElement.Inkluder);
            }
        }

        private static void CreateSosiInheritedObject(Objekttype objectType)
        {
            foreach (var element in objectType.Egenskaper)
            {
                WriteSosiEgenskap(element);
            }

            if (objectType.Inkluder != null)
            {
                CreateSosiInheritedObject(objectType.Inkluder);
            }
        }

        /// <summary>
        /// Walks only the type's direct attributes and its Inkluder chain; members inside groups
        /// are not added here but appear inside their group's DEF block.
        /// </summary>
        private static void PopulateUniqueSosiElementsLists(Objekttype objectType)
        {
            foreach (var attribute in objectType.Egenskaper)
            {
                AddElementToList(attribute);
            }

            if (objectType.Inkluder != null)
            {
                PopulateUniqueSosiElementsLists(objectType.Inkluder);
            }
        }

        private static void AddElementToList(AbstraktEgenskap element)
        {
            if (element is Basiselement basisElement)
            {
                // Basis elements are compared with List.Contains, so what counts as a duplicate
                // depends on the Basiselement type's own equality.
                if (!_uniqueBasisElements.Contains(basisElement)) _uniqueBasisElements.Add(basisElement);
            }
            else if (element is Gruppeelement groupElement)
            {
                // Groups count as duplicates when their SOSI names match after trimming dots, so
                // ".ADRESSE" and "..ADRESSE" collide and the first one seen is kept.
                if (!_uniqueGroupElements.Any(e => e.SOSI_Navn.Trim('.').Equals(groupElement.SOSI_Navn.Trim('.')))) _uniqueGroupElements.Add(groupElement);
            }
            else throw new NotImplementedException($"Unsupported element-type: {element.GetType()}");
        }

        private static void WriteSosiSyntaxGroupElements()
        {
            foreach (var element in _uniqueGroupElements)
            {
                _sosiAttributeDefinitionsContent.AppendLine(string.Empty);
                _sosiAttributeDefinitionsContent.AppendLine(".DEF");
                WriteSosiSyntaxElement(element);
            }
        }

        private static void WriteSosiSyntaxBasisElements()
        {
            foreach (var element in _uniqueBasisElements)
            {
                _sosiAttributeDefinitionsContent.AppendLine(string.Empty);
                _sosiAttributeDefinitionsContent.AppendLine(".DEF");
                WriteSosiSyntaxElement(element);
            }
        }

        private static void WriteSosiSyntaxElement(AbstraktEgenskap element)
        {
            if (element is Basiselement basisElement)
            {
                _sosiAttributeDefinitionsContent.AppendLine(basisElement.SOSI_Navn + " " + basisElement.Datatype);
                return;
            }

            var groupElement = (Gruppeelement)element;
            // Group DEF lines follow the OBJDEF rule: * as the type, plus $NONCOMPACT when the UML
            // name is listed.
            var nonCompactArg = _nonCompactGroupElements.Contains(groupElement.UML_Navn) ? " $NONCOMPACT" : string.Empty;

            _sosiAttributeDefinitionsContent.AppendLine(groupElement.SOSI_Navn + " *" + nonCompactArg);

            // Members are listed recursively right after the group line, without multiplicities;
            // unlike the OBJDEF path, a group's Inkluder is not followed here.
            foreach (var attribute in groupElement.Egenskaper)
            {
                WriteSosiSyntaxElement(attribute);
            }
        }

        private static void WriteToFile(string fullFilePath, string content)
        {
            // Overwrites any existing file and encodes with Windows code page 1252, so characters
            // outside that page cannot be stored as they are.
            using (var streamWriter = new StreamWriter(fullFilePath, false, Encoding.GetEncoding(1252)))
            {
                streamWriter.WriteLine(content);
            }
        }

        #endregion
    }
}
