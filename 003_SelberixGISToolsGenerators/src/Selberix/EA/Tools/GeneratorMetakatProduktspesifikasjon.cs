/*
 * Copies an order's product specification into an Enterprise Architect package, then builds
 * diagrams from what was copied. OpprettProduktspesifikasjon writes the package tags and notes and
 * copies each non-deleted "objekttype" class. KopierElementMedArv and KopierElement call each
 * other, so classes that attribute types refer to are copied on demand, and FinnesObjektIPakke's
 * lookup by name keeps any name from being added twice. _prodspec is set by
 * OpprettProduktspesifikasjon and read by KopierElement, so that method must run before any
 * copying. OpprettDiagram then reads the package's elements back to make one diagram per concrete
 * feature type and overview diagrams of the code lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selberix.GISTools.Generators;
using EA;
using log4net;
using Attribute = EA.Attribute;

namespace Selberix.EA.Tools
{
    public class GeneratorMetakatProduktspesifikasjon : BaseGenerator
    {
        /// <summary>
        /// Written to only when an attribute's type cannot be matched to a class in the package or
        /// in the specification.
        /// </summary>
        private readonly ILog _log;
        /// <summary>
        /// Lower-case type names that are kept as plain type text; KopierElement lowers each
        /// attribute type before comparing, so "CharacterString" matches "characterstring" and is
        /// never resolved to a class.
        /// </summary>
        private static readonly string[] BasicTypes = new[] {"integer","characterstring","real","date","datetime","boolean","flate","punkt","kurve","sverm","decimal","uri", "gm_point", "gm_curve", "gm_surface", "gm_solid", "gm_compositepoint", "gm_compositecurve", "gm_compositesurface", "gm_compositesolid", "gm_multipoint", "gm_multicurve", "gm_multisurface", "gm_multisolid", "gm_object", "length", "directposition", "pt_freetext", "vector", "distance", "angle", "speed", "velocity", "scale", "area", "volume", "measure", "unitofmeasure", "record", "recordtype", "sign", "time", "year", "any", "dictionary", "gm_primitive", "gm_position", "quantity" };
        /// <summary>
        /// Holds the specification whose Objekter KopierElement searches by ClassifierID; it stays
        /// null until OpprettProduktspesifikasjon has run.
        /// </summary>
        private Produktspesifikasjon _prodspec;
        /// <summary>
        /// Code lists with more than this many attributes get every attribute compartment hidden on
        /// the code list diagrams.
        /// </summary>
        private const int ThresholdHideDiagramAttributes = 50;

        public GeneratorMetakatProduktspesifikasjon(Repository repository, ILog log) : base(repository)
        {
            _log = log;
        }

        /// <summary>
        /// Returns true as soon as a non-deleted datatype or objekttype (stereotype compared in
        /// lower case) has a non-deleted attribute whose ClassifierID equals brukesObjekt's
        /// UmlKlasseEAID; an empty list gives false.
        /// </summary>
        private bool BrukesIProduktspesifikasjon(List<Objekt> objekter, Objekt brukesObjekt)
        {
            var funnet = false;

            foreach (var objekt in
                objekter.Where(o => o.Stereotype.ToLower() == "datatype" || o.Stereotype.ToLower() == "objekttype"))
            {
                if (!objekt.IsDeleted)
                {
                    if (objekt.Attributes.Where(o => o.ClassifierID == brukesObjekt.UmlKlasseEAID && !o.Deleted).Count() >
                        0)
                    {
                        funnet = true;
                        break;
                    }
                }
            }

            return funnet;
        }

        public void OpprettProduktspesifikasjon(Ordre ordre, Package pk)
        {

            var prodspec = ordre.Produktspesifikasjon;
            _prodspec = prodspec;
            SaveTaggedValueOnElement(pk.Element, "Meta-OrdreId", ordre.Id.ToString());
            SaveTaggedValueOnElement(pk.Element, "SOSI_organisasjon", prodspec.AnsvarligOrganisasjon);
            SaveTaggedValueOnElement(pk.Element, "SOSI_produsent", prodspec.AnsvarligOrganisasjon);
            SaveTaggedValueOnElement(pk.Element, "SOSI_kortnavn", prodspec.Kortnavn);
            SaveTaggedValueOnElement(pk.Element, "SOSI_spesifikasjonstype", "produktspesifikasjon");
            SaveTaggedValueOnElement(pk.Element, "SOSI_langnavn", prodspec.FulltNavn);
            SaveTaggedValueOnElement(pk.Element, "SOSI_versjon", "4.5");
            // Leveranseformater may be null, and only formats named "gml" in any letter case add
            // the namespace and schema tags.
            if (prodspec.Leveranseformater != null)
            {
                foreach (var leveranseformat in prodspec.Leveranseformater)
                {
                    if (leveranseformat.Formatnavn.ToLower() == "gml")
                    {
                        SaveTaggedValueOnElement(pk.Element, "targetNamespace", leveranseformat.TargetNamespace);
                        SaveTaggedValueOnElement(pk.Element, "xsdDocument", leveranseformat.xsdDocument);
                        SaveTaggedValueOnElement(pk.Element, "xmlns", "app");
                        SaveTaggedValueOnElement(pk.Element, "xsdEncodingRule", "sosi");
                    }
                }
            }

            SaveTaggedValueOnElement(pk.Element, "version", prodspec.Versjon);



            // The notes are saved by the Update call together with the element.
            pk.Element.Notes = prodspec.Formaal;
            pk.Element.Update();
            // Only feature types are copied from here; datatypes, code lists and other classes
            // reach the package only when a copied attribute refers to them.
            foreach (var eaClass in prodspec.Objekter.Where(o => o.Stereotype.ToLower() == "objekttype"))
            {
                if (!eaClass.IsDeleted)
                {
                    KopierElementMedArv(pk, eaClass);
                }
            }

            // Reloads the collection so the classes added during copying are listed for
            // OpprettDiagram.
            pk.Elements.Refresh();
        }

        /// <summary>
        /// Scans every connector of elm, without stopping early, for a generalization whose client
        /// is elm and whose supplier is elm2.
        /// </summary>
        private bool FinnesArvAlt(Element elm, Element elm2)
        {
            var funnet = false;
            foreach (Connector con in elm.Connectors)
            {
                //Arv
                if (con.MetaType == "Generalization" &&
                    con.SupplierID == elm2.ElementID &&
                    con.ClientID == elm.ElementID)
                {
                    funnet = true;
                }
            }

            return funnet;
        }

        /// <summary>
        /// If a class with the same name is already in the package, it is returned as it stands and
        /// nothing is copied or updated; otherwise a new class is added and filled by
        /// KopierElement. Because KopierElement saves the new class before it handles its
        /// attributes, a class referenced again further down the recursion is found by name instead
        /// of being added a second time.
        /// </summary>
        private Element KopierElementMedArv(Package pk, Objekt item)
        {
            Element nyttElement;
            var eksisterendeObjektId = FinnesObjektIPakke(item.Navn, pk);
            if (eksisterendeObjektId == 0)
            {
                nyttElement = pk.Elements.AddNew(item.Navn, "Class");
                KopierElement(item, nyttElement, pk);
            }
            else
            {
                nyttElement = _repository.GetElementByID(eksisterendeObjektId);
            }

            return nyttElement;
        }
        // Sjekker om element finnes i valgtPakke
        private int FinnesObjektIPakke(string navn, Package valgtPakke)
        {
            var elementeksisterer = 0;
            // Reloads the collection first so that classes saved earlier in the same run are
            // included in the search.
            valgtPakke.Elements.Refresh();
            foreach (Element el in valgtPakke.Elements)
            {
                if (el.Name == navn)
                {
                    elementeksisterer = el.ElementID;
                }
            }
            return elementeksisterer;
        }

        private void KopierElement(Objekt e, Element n, Package valgtPakke)
        {
            // SOSI_Objekt is always made abstract, whether it is matched by its source name or its
            // package name.
            if (e.Abstract == "1" || e.UmlName == "SOSI_Objekt" || e.Navn == "SOSI_Objekt")
            {
                n.Abstract = "1";
            }
            else
            {
                n.Abstract = "0";
            }
            // Stereotypes other than these four leave the new class's stereotype as AddNew set it.
            if (e.Stereotype.ToLower() == "objekttype") { n.Stereotype = "featureType"; }
            if (e.Stereotype.ToLower() == "kodeliste") { n.Stereotype = "codeList"; }
            if (e.Stereotype.ToLower() == "datatype") { n.Stereotype = "dataType"; }
            if (e.Stereotype.ToLower() == "enumeration") { n.Stereotype = "enumeration"; }
            n.Notes = e.Beskrivelse;
            // Saving here gives the class its ElementID, which later name lookups and the
            // generalization link below depend on.
            n.Update();

            // The source class id is stored under two tag names and its source name under a third,
            // linking the copy to the class it came from.
            var meta1 = (TaggedValue)n.TaggedValues.AddNew("Meta-CopyFrom", "");
            meta1.Value = e.UmlKlasseEAID;
            meta1.Update();
            var meta2 = (TaggedValue)n.TaggedValues.AddNew("sameAs", "");
            meta2.Value = e.UmlKlasseEAID;
            meta2.Update();
            var meta3 = (TaggedValue)n.TaggedValues.AddNew("Meta-CopyFromName", "");
            meta3.Value = e.UmlName;
            meta3.Update();
            foreach (var tag in e.TaggedValues)
            {
                // Enumerations drop their asDictionary and codeList tags (keys compared in lower
                // case); every other tag is copied as it is.
                if (e.Stereotype.ToLower() == "enumeration" && (tag.Key.ToLower() == "asdictionary" || tag.Key.ToLower() == "codelist"))
                {
                    continue;
                }

                var x = (TaggedValue)n.TaggedValues.AddNew(tag.Key, "");
                x.Value = tag.Value;
                x.Update();
            }

            foreach (var eatt in e.Attributes)
            {
                if (!eatt.Deleted)
                {
                    var attribute = (Attribute)n.Attributes.AddNew(eatt.Name, eatt.Type);
                    attribute.Default = eatt.Default;
                    attribute.Notes = eatt.Description;
                    // Type resolution is skipped for code list and enumeration values, for an
                    // empty type and for basic types. For example, an attribute typed "Adresse"
                    // with no such class in the package is looked up by ClassifierID in the
                    // specification, copied, and then linked.
                    if (e.Stereotype.ToLower() != "kodeliste" && e.Stereotype.ToLower() != "enumeration" && !string.IsNullOrEmpty(eatt.Type) && !BasicTypes.Contains(eatt.Type.ToLower()))
                    {
                        // A class already in the package with the attribute's type name wins over
                        // the specification's own definition.
                        int elementeksisterer = FinnesObjektIPakke(eatt.Type, valgtPakke);
                        if (elementeksisterer != 0)
                        {
                            attribute.ClassifierID = elementeksisterer;
                        }
                        else
                        {
                            var klasseDefinisjon = _prodspec.Objekter.FirstOrDefault(o => o.UmlKlasseEAID == eatt.ClassifierID);
                            if (klasseDefinisjon == null)
                            {
                                // The attribute is still saved, keeping its type text but with no
                                // classifier link.
                                _log.Error("Klassen [" + e.Navn + "] sitt attributt [" + eatt.Name + "] sin type [" + eatt.Type + "] refererer til en klasse som ikke ble funnet.");
                            }
                            else
                            {
                                KopierElementMedArv(valgtPakke, klasseDefinisjon);
                                // The id is looked up again by the definition's Navn, and the
                                // attribute type is renamed to match, because that name can differ
                                // from the attribute's type text.
                                var elementkopiert = FinnesObjektIPakke(klasseDefinisjon.Navn, valgtPakke);
                                if (elementkopiert != 0)
                                {
                                    attribute.ClassifierID = elementkopiert;
                                    attribute.Type = klasseDefinisjon.Navn;
                                }
                            }
                        }
                    }
                    // Bounds are set before Update so they are saved with the attribute; the tags
                    // below are added only after it has been saved.
                    attribute.LowerBound = eatt.LowerBound;
                    attribute.UpperBound = eatt.UpperBound;
                    attribute.Update();

                    if (!string.IsNullOrEmpty(eatt.SOSI_Navn))
                    {
                        var attTag1 = (AttributeTag)attribute.TaggedValues.AddNew("SOSI_Navn", "");
                        attTag1.Value = eatt.SOSI_Navn;
                        attTag1.Update();
                    }

                    // A length is stored under both SOSI_Lengde and Length.
                    if (!string.IsNullOrEmpty(eatt.Length))
                    {
                        var attTag2 = (AttributeTag)attribute.TaggedValues.AddNew("SOSI_Lengde", "");
                        attTag2.Value = eatt.Length;
                        attTag2.Update();
                        var attTag3 = (AttributeTag)attribute.TaggedValues.AddNew("Length", "");
                        attTag3.Value = eatt.Length;
                        attTag3.Update();
                    }

                    if (!string.IsNullOrEmpty(eatt.UmlId))
                    {
                        var attTag4 = (AttributeTag)attribute.TaggedValues.AddNew("sameAs", "");
                        attTag4.Value = eatt.UmlId;
                        attTag4.Update();
                    }

                    if (!string.IsNullOrEmpty(eatt.UmlName))
                    {
                        var attTag5 = (AttributeTag)attribute.TaggedValues.AddNew("sameAsName", "");
                        attTag5.Value = eatt.UmlName;
                        attTag5.Update();
                    }
                }
            }

            // Passes for every class except one whose source name is SOSI_Objekt under a different
            // package name. A copied feature type is linked to SOSI_Objekt only if a class with
            // that name is already in the package at this point, and the id check keeps
            // SOSI_Objekt from being linked to itself.
            if (e.UmlName != "SOSI_Objekt" || e.Navn == "SOSI_Objekt")
            {
                if (e.Stereotype.ToLower() == "objekttype")
                {
                    int eid;
                    eid = FinnesObjektIPakke("SOSI_Objekt", valgtPakke);
                    if (eid != 0 && eid != n.ElementID)
                    {
                        var rel = (Connector)n.Connectors.AddNew("", "Generalization");
                        rel.SupplierID = eid;
                        rel.ClientID = n.ElementID;
                        rel.Update();
                    }
                }
            }
        }

        /// <summary>
        /// Works only on what is already in the package, so it is meant to follow the copying.
        /// </summary>
        public void OpprettDiagram(Package valgtPakke)
        {
            foreach (Element el in valgtPakke.Elements)
            {
                if (el.Type == "Class")
                {
                    // Each concrete feature type gets its own main diagram. The class is placed at
                    // (50,0), followed by the element at the other end of each of its connectors,
                    // and then its datatypes.
                    if (el.Stereotype.ToLower() == "featuretype" && el.Abstract == "0")
                    {
                        List<int> datatyper = new List<int>();
                        Diagram diagram = (Diagram)valgtPakke.Diagrams.AddNew("Hoveddiagram: " + el.Name, "SOSI::Klassediagram");
                        diagram.Update();
                        var objekt = (DiagramObject)diagram.DiagramObjects.AddNew(el.Name, "Class");
                        objekt.ElementID = el.ElementID;
                        objekt.left = 50;
                        objekt.top = 0;
                        objekt.Update();
                        diagram.Update();
                        foreach (Connector c in el.Connectors)
                        {
                            // Adds whichever end of the connector is not this class.
                            if (c.SupplierID != el.ElementID)
                            {
                                var o2 = (DiagramObject)diagram.DiagramObjects.AddNew("", "");
                                o2.ElementID = c.SupplierID;
                                o2.Update();
                                diagram.Update();
                            }
                            else
                            {
                                var o2 = (DiagramObject)diagram.DiagramObjects.AddNew("", "");
                                o2.ElementID = c.ClientID;
                                o2.Update();
                                diagram.Update();
                            }
                        }

                        // hent ut datatyper fra klassens attributter
                        foreach (Attribute attr in el.AttributesEx)
                        {
                            // Attributes without a classifier and the geometry types flate, punkt,
                            // kurve and sverm are left out; only classifiers whose stereotype is
                            // "datatype" are collected.
                            if (attr.ClassifierID != 0 && attr.Type.ToLower() != "flate" && attr.Type.ToLower() != "punkt" && attr.Type.ToLower() != "kurve" && attr.Type.ToLower() != "sverm")
                            {
                                // If a classifier cannot be loaded, that attribute is skipped and
                                // the diagram is still built.
                                try
                                {
                                    Element datatype = _repository.GetElementByID(attr.ClassifierID);
                                    if (datatype.Stereotype.ToLower() == "datatype")
                                    {
                                        // A datatype used by several attributes is listed once.
                                        if (!datatyper.Contains(datatype.ElementID))
                                        {
                                            datatyper.Add(datatype.ElementID);
                                        }
                                    }
                                }
                                catch (Exception) { }
                            }
                        }

                        // Three or more datatypes go on a separate diagram named after the class;
                        // for example, three datatypes give a second diagram, while two are placed
                        // on the main diagram.
                        if (datatyper.Count > 2)
                        {
                            Diagram datatyperdiagram = (Diagram)valgtPakke.Diagrams.AddNew("Hoveddiagram: " + el.Name + " sine datatyper", "SOSI::Klassediagram");
                            datatyperdiagram.Update();
                            foreach (int dt in datatyper)
                            {

                                var ob3 = (DiagramObject)datatyperdiagram.DiagramObjects.AddNew("", "");
                                ob3.ElementID = dt;
                                ob3.Update();
                                datatyperdiagram.Update();
                            }

                            // Layout takes the diagram's GUID in XML form, so it is converted
                            // before the automatic layout is run.
                            string guid2 = _repository.GetProjectInterface().GUIDtoXML(datatyperdiagram.DiagramGUID);
                            _repository.GetProjectInterface().LayoutDiagramEx(guid2, 4, 4, 20, 20, true);
                        }
                        else
                        {
                            foreach (int dt in datatyper)
                            {

                                var ob3 = (DiagramObject)diagram.DiagramObjects.AddNew("", "");
                                ob3.ElementID = dt;
                                ob3.Update();
                                diagram.Update();
                            }
                        }

                        string guid = _repository.GetProjectInterface().GUIDtoXML(diagram.DiagramGUID);
                        _repository.GetProjectInterface().LayoutDiagramEx(guid, 4, 4, 20, 20, true);
                    }
                }
            }

            //Dette er å sette opp listeoversikten som samleside over alle kodelistene for verdibeskrivelse
            List<Element> kodelister = new List<Element>();
            // Collects the concrete code lists and enumerations, which go on the overview diagrams
            // below.
            foreach (Element el in valgtPakke.Elements)
            {
                if (el.Type == "Class")
                {
                    if (el.Stereotype.ToLower() == "codelist" || el.Stereotype.ToLower() == "enumeration")
                    {
                        if (el.Abstract == "0")
                        {
                            kodelister.Add(el);
                        }
                    }
                }
            }

            List<List<Element>> kodelisterTilListeoversikt = new List<List<Element>>();
            // The code lists are split into groups of five. For example, 12 code lists give
            // Math.Ceiling(12/5.0) = 3 groups of 5, 5 and 2; with none, no code list diagram is
            // created.
            var i = Convert.ToInt32(Math.Ceiling((double)kodelister.Count / 5));
            for (int j = 0; j < i; j++)
            {
                List<Element> kode = kodelister.Skip(j * 5).Take(5).ToList();
                kodelisterTilListeoversikt.Add(kode);
            }

            foreach (List<Element> kodeelement in kodelisterTilListeoversikt)
            {
                // Every group diagram gets the same name, "Kodelister".
                Diagram diagram = (Diagram)valgtPakke.Diagrams.AddNew("Kodelister", "SOSI::Klassediagram");
                diagram.Update();
                foreach (Element kodeliste in kodeelement)
                {
                    var objekt = (DiagramObject)diagram.DiagramObjects.AddNew("", "");
                    objekt.ElementID = kodeliste.ElementID;
                    // For example, a code list with 51 attributes has all of its attribute
                    // compartments hidden, while one with exactly 50 shows them.
                    if (kodeliste.Attributes.Count > ThresholdHideDiagramAttributes)
                    {
                        objekt.ShowPrivateAttributes = false;
                        objekt.ShowPublicAttributes = false;
                        objekt.ShowProtectedAttributes = false;
                        objekt.ShowInheritedAttributes = false;
                        objekt.ShowPackageAttributes = false;
                    }

                    objekt.Update();
                    diagram.Update();
                }

                string guid = _repository.GetProjectInterface().GUIDtoXML(diagram.DiagramGUID);
                _repository.GetProjectInterface().LayoutDiagramEx(guid, 4, 4, 20, 20, true);
            }

            // The package is saved once all diagrams have been added.
            valgtPakke.Update();
        }
    }
}
