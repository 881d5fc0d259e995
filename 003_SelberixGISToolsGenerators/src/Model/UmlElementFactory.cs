/*
 * Builds UmlElement objects from EA elements by resolving inheritance, inlining single-valued
 * datatype attributes and loading codelist entries. CreateUmlElement is the entry point. Codelists
 * keep their direct attributes or, when flagged as dictionaries, become UmlExternalElements whose
 * codes are fetched from a URL. Other elements receive their ancestors' attributes and their own,
 * each passed through InlineDatatypes. Inlining calls CreateUmlElement for the datatype
 * classifier, so the two recurse while carrying ColumnOriginData that records the ancestors and
 * datatype attributes each column came from. The logger is static, so each new factory replaces it
 * for all instances and for the static parsing methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Selberix.EA.Tools;
using Selberix.GISTools.Generators.PostGIS;
using EA;
using Attribute = EA.Attribute;

namespace Selberix.GISTools.Generators.Model
{
    public class UmlElementFactory
    {
        private readonly Repository _repository;
        private static RepositoryLogger _logger;

        public UmlElementFactory(Repository repository)
        {
            _repository = repository;
            _logger = new RepositoryLogger(repository);
        }

        public UmlElement CreateUmlElement(Element element)
        {
            _logger.LogDebug("Creating UmlElement *" + element.Name + "* [elementId = " +
                             element.ElementID + ", stereotype = " + element.Stereotype + "]", "System");
            var umlElement = new UmlElement(element);
            // Codelists and enumerations skip inheritance and inlining; their direct attributes
            // serve as the code entries.
            if (umlElement.IsCodelist())
            {
                if (RefersToExternalCodelist(element))
                {
                    _logger.Log("* Creating External codelist ", "System");
                    umlElement = new UmlExternalElement(element, GetExternalCodelist(element));
                }
                else
                {
                    umlElement.AddAttributes(GetDirectAttributes(element));
                }
            }
            else
            {
                // Inherited attributes start from an empty origin, which GetInheritedAttributes
                // fills with the ancestors it visits.
                umlElement.AddInheritedAttributes(InlineDatatypes(GetInheritedAttributes(element,
                    new ColumnOriginData())));
                umlElement.AddAttributes(InlineDatatypes(GetDirectAttributes(element)));
            }

            return umlElement;
        }

        /// <summary>
        /// A failure on one attribute is logged and that attribute is left out, so the rest of the
        /// element is still built.
        /// </summary>
        private List<UmlAttribute> InlineDatatypes(List<UmlAttribute> attributes)
        {
            var list = new List<UmlAttribute>();
            foreach (var umlAttribute in attributes)
            {
                try
                {
                    list.AddRange(InlineDatatype(umlAttribute, umlAttribute.GetOrigin()));
                }
                catch (Exception e)
                {
                    _logger.Log("Warning: " + e.Message, "System");
                }
            }

            return list;
        }

        /// <summary>
        /// Returns the attribute itself when it is not a single-valued group element or when its
        /// classifier is not a datatype. Otherwise it returns the datatype's attributes, each
        /// inlined again. Multi-valued datatype attributes stay as they are for
        /// OneToManyAttributeRelationParser to turn into relation tables. On error the warning is
        /// logged and null is returned.
        /// </summary>
        private List<UmlAttribute> InlineDatatype(UmlAttribute attribute, ColumnOriginData originData = null)
        {
            try
            {
                if (originData == null) originData = new ColumnOriginData();
                string message = null;
                
                var formattedStringOfOrigin = originData.FormattedStringOfAncestors();
                if (!string.IsNullOrWhiteSpace(formattedStringOfOrigin))
                {
                    message = ", origin=" + formattedStringOfOrigin;
                }
                
                _logger.LogDebug("Inlining datatype " + attribute.GetName() + " of type " + attribute.Attribute.Type + message, "System");
                
                var list = new List<UmlAttribute>();
                // Only attributes with an upper bound of one are flattened into the owner's
                // columns.
                if (attribute.IsGroupElement() && attribute.UpperBoundIsOne())
                {
                    var elementById = _repository.GetElementByID(attribute.GetClassifier());
                    // Building the classifier through CreateUmlElement gives the datatype its own
                    // inherited and inlined attributes, so nested datatypes are flattened level by
                    // level.
                    var umlElement = CreateUmlElement(elementById);
                    if (umlElement.IsDatatype())
                    {
                        var umlAttributes = umlElement.GetUmlAttributes();
                        _logger.LogDebug("Inlining datatype: " + attribute.GetName(), "System");
                        // The children's origin records the owning attribute's name and then the
                        // datatype element, and is joined with each child's existing origin. This
                        // lets every inlined column be traced to the attribute and datatype it
                        // came from.
                        var originDataForChildren = new ColumnOriginData(originData, new Ancestor(attribute.GetName(), false));
                        originDataForChildren.AddAncestor(umlElement);
                        foreach (var umlAttribute in umlAttributes)
                        {
                            // An optional owner with lower bound "0" makes every inlined member
                            // optional through ResolvedLowerBound, even members declared 1..1.
                            // This is what keeps such a member from qualifying in
                            // UmlElement.GetIdAttribute.
                            if (attribute.Attribute.LowerBound == "0")
                            {
                                umlAttribute.ResolvedLowerBound = "0";
                            }

                            ColumnOriginData childOriginData =
                                ColumnOriginData.Join(originDataForChildren, umlAttribute.GetOrigin());
                            list.AddRange(InlineDatatype(umlAttribute, childOriginData));
                        }
                    }
                    else
                    {
                        _logger.LogDebug("* " + attribute.GetName(), "System");
                        // The attribute keeps its place and records the origin accumulated so far.
                        attribute.UpdateOriginData(originData);
                        list.Add(attribute);
                    }
                }
                else
                {
                    _logger.LogDebug("* " + attribute.GetName(), "System");
                    attribute.UpdateOriginData(originData);
                    list.Add(attribute);
                }

                return list;
            }
            catch (Exception e)
            {
                _logger.Log("Warning: " + e.Message, "System");
                return null;
            }
        }

        private List<UmlAttribute> GetDirectAttributes(Element element)
        {
            var list = new List<UmlAttribute>();
            _logger.LogDebug("Direct attributes: ", "System");
            foreach (Attribute attribute in element.Attributes)
            {
                list.Add(new UmlAttribute(attribute));
                _logger.LogDebug("* " + attribute.Name, "System");
            }

            _logger.LogDebug("-----------", "System");
            return list;
        }

        private List<DataCodelist> GetDirectAttributesAsCodelist(Element element)
        {
            var list = new List<DataCodelist>();
            foreach (Attribute attribute in element.Attributes)
            {
                list.Add(new DataCodelist(attribute));
            }

            return list;
        }

        /// <summary>
        /// Walks the generalization chain upward, keeping only connectors where this element is the
        /// client. For each parent, the parent's own ancestors are collected first by recursion and
        /// then its attributes, so the topmost ancestor's attributes come first. The same
        /// ColumnOriginData instance travels through the whole walk and receives AddAncestor for
        /// each parent once that parent's attributes are listed. Each attribute's origin is created
        /// from that shared instance plus the parent.
        /// </summary>
        private List<UmlAttribute> GetInheritedAttributes(Element element, ColumnOriginData columnOriginData)
        {
            _logger.LogDebug("Get inherited attributes for " + element.Name, "System");
            var list = new List<UmlAttribute>();
            foreach (Connector connector in element.Connectors)
            {
                if (connector.MetaType.Equals("Generalization"))
                {
                    Element supplierById = _repository.GetElementByID(connector.SupplierID);
                    var clientById = _repository.GetElementByID(connector.ClientID);
                    if (element.ElementID == clientById.ElementID)
                    {
                        list.AddRange(GetInheritedAttributes(supplierById, columnOriginData));
                        _logger.LogDebug("Generalization between " + element.Name + " -> " + supplierById.Name,
                            "System");
                        _logger.LogDebug("Inherited attributes:", "System");
                        var umlElement = new UmlElement(supplierById);
                        foreach (Attribute supplierAttribute in supplierById.Attributes)
                        {
                            _logger.LogDebug("* " + supplierAttribute.Name, "System");
                            var originData = new ColumnOriginData(columnOriginData, umlElement);
                            list.Add(new UmlAttribute(supplierAttribute, originData));
                        }

                        columnOriginData.AddAncestor(umlElement);
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// Looks up the codelist URL in the "codeList" tagged value, then in "defaultCodeSpace".
        /// The response format is detected by substring, checked in order: a GML dictionary, an ISO
        /// gmx codelist catalogue, then the INSPIRE registry format. When there is no URL, the
        /// response is empty or unrecognised, or no entries are parsed, the element's own
        /// attributes are used as the codes.
        /// </summary>
        private IList<DataCodelist> GetExternalCodelist(Element element)
        {
            var codeList = new List<DataCodelist>();
            var url = RepositoryUtil.GetTaggedValueFromElement(element, "codeList");
            if (string.IsNullOrEmpty(url))
            {
                url = RepositoryUtil.GetTaggedValueFromElement(element, "defaultCodeSpace");
            }

            if (string.IsNullOrEmpty(url))
            {
                _logger.Log("* No Url to external codelist " + element.Name, "System");
                codeList = GetDirectAttributesAsCodelist(element);
            }
            else
            {
                var fetcher = new ExternalCodelistFetcher(_logger);
                var response = fetcher.FetchAsXml(url);
                if (!string.IsNullOrEmpty(response))
                {
                    if (response.Contains("dictionaryEntry"))
                    {
                        GetGMLCodelist(codeList, response);
                    }
                    else if (response.Contains("CT_CodelistCatalogue"))
                    {
                        GetGMXCodelist(codeList, response, url);
                    }
                    else if (response.Contains("http://inspire.ec.europa.eu/codelist_register/codelist"))
                    {
                        GetInspireCodelist(codeList, response);
                    }
                }
            }

            if (codeList.Count == 0)
            {
                _logger.Log(
                    "* No codes from external codelist - backup from local attributes on " + element.Name,
                    "System");
                codeList = GetDirectAttributesAsCodelist(element);
            }

            return codeList;
        }

        /// <summary>
        /// Reads each value element's label as the identifier and its definition as the
        /// description, skipping values that lack either. XML parse errors are not caught here.
        /// </summary>
        private static IList<DataCodelist> GetInspireCodelist(List<DataCodelist> codeList, string webServiceResponse)
        {
            var xDocument = XDocument.Parse(webServiceResponse);
            foreach (var element in xDocument.Descendants(
                         XName.Get("value", "http://inspire.ec.europa.eu/codelist_register/codelist")))
            {
                var labelElement = element.Element(XName.Get("label", "http://inspire.ec.europa.eu/codelist_register/codelist"));
                var definitionElement = element.Element(
                    XName.Get("definition", "http://inspire.ec.europa.eu/codelist_register/codelist"));
                if (labelElement != null && definitionElement != null)
                {
                    codeList.Add(new DataCodelist
                    {
                        Identifier = labelElement.Value,
                        Description = definitionElement.Value
                    });
                }
            }

            return codeList;
        }

        /// <summary>
        /// The codelist id is the part of the URL after '#': "catalogue#RoofType" gives "RoofType",
        /// and with no '#' IndexOf returns -1, so the whole URL is used. First throws when no
        /// dictionary carries that gml:id. The catch then logs the error and returns whatever
        /// entries were collected, which lets the caller fall back to local attributes.
        /// </summary>
        private static IList<DataCodelist> GetGMXCodelist(List<DataCodelist> codeList, string webServiceResponse,
            string url)
        {
            try
            {
                var xDocument = XDocument.Parse(webServiceResponse);
                var codelistname = url.Substring(url.IndexOf('#') + 1);
                foreach (var element in xDocument
                             .Descendants(XName.Get("ML_CodeListDictionary", "http://www.isotc211.org/2005/gmx"))
                             .First(x =>
                                 x.Attribute(XName.Get("id", "http://www.opengis.net/gml/3.2")).Value == codelistname)
                             .Descendants(XName.Get("ML_CodeDefinition", "http://www.isotc211.org/2005/gmx")))
                {
                    var identifierElement = element.Element(XName.Get("identifier", "http://www.opengis.net/gml/3.2"));
                    var descriptionElement = element.Element(XName.Get("description", "http://www.opengis.net/gml/3.2"));
                    if (identifierElement != null && descriptionElement != null)
                    {
                        codeList.Add(new DataCodelist
                        {
                            Identifier = identifierElement.Value,
                            Description = descriptionElement.Value
                        });
                    }
                }

                return codeList;
            }
            catch (Exception ex)
            {
                _logger.Log("ERROR: No respons from codelist " + url + " " + ex.Message, "System");
                return codeList;
            }
        }

        /// <summary>
        /// Takes the identifier and description from the Definition inside each dictionaryEntry,
        /// skipping entries that lack a Definition or either child. XML parse errors are not caught
        /// here.
        /// </summary>
        private static IList<DataCodelist> GetGMLCodelist(List<DataCodelist> codeList, string webServiceResponse)
        {
            foreach (var element in XDocument.Parse(webServiceResponse)
                         .Descendants(XName.Get("dictionaryEntry", "http://www.opengis.net/gml/3.2")))
            {
                var definitionElement =
                    element.Element(
                        XName.Get("Definition", "http://www.opengis.net/gml/3.2"));
                var identifierElement = definitionElement?.Element(XName.Get("identifier", "http://www.opengis.net/gml/3.2"));
                var descriptionElement = definitionElement?.Element(XName.Get("description", "http://www.opengis.net/gml/3.2"));
                if (identifierElement != null && descriptionElement != null)
                {
                    codeList.Add(new DataCodelist
                    {
                        Identifier = identifierElement.Value,
                        Description = descriptionElement.Value
                    });
                }
            }

            return codeList;
        }

        /// <summary>
        /// Only the exact, case-sensitive value "true" of the "asDictionary" tagged value marks an
        /// external codelist.
        /// </summary>
        private static bool RefersToExternalCodelist(Element element)
        {
            var taggedValue = RepositoryUtil.GetTaggedValueFromElement(element, "asDictionary");
            return !string.IsNullOrEmpty(taggedValue) && taggedValue.Equals("true");
        }
    }
}
