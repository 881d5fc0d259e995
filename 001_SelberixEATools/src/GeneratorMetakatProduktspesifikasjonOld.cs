/*
 * Copies chosen model elements from an Enterprise Architect repository into a target package and
 * builds class diagrams over the result. OpprettProduktspesifikasjon copies each selected element
 * with its chain of supertypes, then walks the package to bring in the classes and datatypes that
 * attribute types refer to, repointing those attributes at the copies. Elements are matched by
 * name within the package throughout, so an element already there under the same name is reused
 * rather than copied again. Each copy carries tagged values with its source's GUID and name, which
 * LagDiagram later reads to draw realisation links from copies back to their sources.
 */
using System;
using System.Collections.Generic;
using EA;
using Attribute = EA.Attribute;

namespace Selberix.EA.Tools
{
    public class GeneratorMetakatProduktspesifikasjonOld : BaseGenerator
    {
        public GeneratorMetakatProduktspesifikasjonOld(Repository repository) : base(repository) { }

        /// <summary>
        /// Any exception in the run is caught here and only its message is logged, so a failure
        /// partway leaves whatever was already copied in the package.
        /// </summary>
        public void OpprettProduktspesifikasjon(List<Element> valgteObjekter, Package pk)
        {
            try
            {

                LogDebug("----------------", "System");
                LogDebug("Til valgt pakke: " + pk.Name, "System");

                foreach (Element j in valgteObjekter)
                {
                    // lage identisk objekt i metakatalog
                    LogDebug("kopierer: " + j.Name, "System");
                    // The returned copy is not used here. A selected element whose name already
                    // exists in the package is not copied again, but it still gets any missing
                    // supertype links.
                    KopierElementMedArv(pk, j);
                }

                // sjekke at dem som inngår i produktspek er alle i samme pakken
                pk.Elements.Refresh();
                LogDebug("kopierer relaterte objekter og datatyper ", "System");
                // This first pass sees the package after the selected elements and their
                // supertypes have been added.
                KopierTilProduktspek(_repository, pk);

                // The second call walks the package again, which now also holds the types the
                // first call copied in. Attributes already repointed find their classifier by name
                // in the package and are written back with the same ID.
                KopierTilProduktspek(_repository, pk);

                LogDebug("kopierer relaterte objekter og datatyper ", "System");
                LogDebug("Kopiering ferdig", "System");
            }
            catch (Exception ex)
            {
                LogDebug(ex.Message, "System");
            }

        }

        /// <summary>
        /// Returns true if any connector on elm is a generalization with elm as the subtype and a
        /// supertype named like elm2. Every connector is checked without stopping early.
        /// </summary>
        private bool FinnesArvAlt(Element elm, Element elm2)
        {
            bool finnes = false;

            foreach (Connector con in elm.Connectors)
            {
                // The link points at the package copy of the supertype, which is found by name, as
                // everywhere here.
                if (con.MetaType == "Generalization" && con.ClientID == elm.ElementID && _repository.GetElementByID(con.SupplierID).Name == elm2.Name)
                {
                    finnes = true;
                }
            }

            return finnes;
        }

        /// <summary>
        /// Copies item into pk unless an element of that name is already there, then recreates
        /// item's supertype links on the copy. It recurses, so each supertype is copied with its
        /// own supertypes before the link to it is drawn. For example, with B inheriting A, copying
        /// B adds B, then copies A and adds a generalization from B to A's copy. A second run finds
        /// B by name, sees the link and adds nothing.
        /// </summary>
        private Element KopierElementMedArv(Package pk, Element item)
        {

            // legge inn arv til objektet eller kodelisten ?
            Element elm;


            int findObject = FinnesObjektIPakke(item.Name, pk);
            if (findObject == 0)
            {
                // lage notater i objekter eller kodeld

                elm = pk.Elements.AddNew(item.Name, item.Type);
                KopierElement(item, elm, pk);
            }
            else
            {
                elm = _repository.GetElementByID(findObject);
            }

            foreach (Connector con in item.Connectors)
            {
                if (con.MetaType == "Generalization")
                {
                    Element e = _repository.GetElementByID(con.SupplierID);
                    // Generalizations where item is the supertype also appear in item.Connectors.
                    // For those the supplier is item itself, whose name equals the copy's, so this
                    // check skips them, along with any supertype sharing the subtype's name.
                    if (e.Name != elm.Name)
                    {
                        if (!FinnesArvAlt(elm, e))
                        {
                            Element e2 = KopierElementMedArv(pk, e);
                            LogDebug("Arv til : " + e2.Name, "System");

                            // The new link keeps the original direction: the copy is the client
                            // (subtype) and the supertype's copy is the supplier.
                            Connector conn = elm.Connectors.AddNew("", "Generalization");
                            conn.SupplierID = e2.ElementID;
                            conn.ClientID = elm.ElementID;

                            conn.Update();
                        }
                    }
                }
            }

            return elm;
        }



        /// <summary>
        /// For each class in the package not stereotyped codelist, points every attribute whose
        /// type is a modelled class or datatype at an element inside this package, copying the
        /// classifier in when it lives elsewhere. Attributes with ClassifierID 0 are skipped, as
        /// are the built-in and geometry type names listed below, compared case-insensitively.
        /// </summary>
        private void KopierTilProduktspek(Repository repository, Package valgtPakke)
        {

            LogDebug("Til valgt pakke: " + valgtPakke.Name, "System");

            // lage liste over alle objektbeskrivelser i valgt pakke for å finne attributter etc
            foreach (Element ellm in valgtPakke.Elements)
            {
                if (ellm.Type == "Class" && ellm.Stereotype.ToLower() != "codelist")
                {

                    foreach (Attribute attr in ellm.Attributes)
                    {
                        // kopiere koder til her !!


                        if (attr.ClassifierID != 0 && attr.Type.ToLower() != "characterstring" && attr.Type.ToLower() != "integer" && attr.Type.ToLower() != "real" && attr.Type.ToLower() != "boolean" && attr.Type.ToLower() != "date" && attr.Type.ToLower() != "datetime" && attr.Type.ToLower() != "punkt" && attr.Type.ToLower() != "kurve" && attr.Type.ToLower() != "flate")
                        {

                            // Each attribute type considered is logged to the Kopiering output
                            // tab.
                            repository.WriteOutput("Kopiering", attr.Type, 0);
                            // Failures are handled per attribute, so one bad classifier is logged
                            // and the loop moves on to the next.
                            try
                            {
                                // A package element carrying the attribute's type name is taken
                                // first, even if it is not the element the attribute currently
                                // points at.
                                int classifier = FinnesObjektIPakke(attr.Type, valgtPakke);
                                if (classifier == 0)
                                {

                                    Element elm = repository.GetElementByID(attr.ClassifierID);

                                    // A classifier that already lives in the target package is
                                    // left as it is, and the attribute keeps pointing at it.
                                    classifier = elm.ElementID;
                                    if (valgtPakke.PackageID != elm.PackageID)
                                    {

                                        // kode or datatype manglar i pakken !!!

                                        Element kopi = valgtPakke.Elements.AddNew(elm.Name, elm.Type);
                                        // The classifier copy gets plain element copying only,
                                        // without its supertypes. Its associations are kept only
                                        // towards elements already in the package.
                                        KopierElement(elm, kopi, valgtPakke);
                                        kopi.PackageID = valgtPakke.PackageID;
                                        kopi.Update();
                                        classifier = kopi.ElementID;

                                    }
                                }

                                // This is written even when the value is unchanged, for example
                                // when the classifier was found by name in the package.
                                attr.ClassifierID = classifier;
                                attr.Update();
                            }
                            catch (Exception ex)
                            {
                                repository.WriteOutput("Kopiering", ex.Message, 0);
                            }
                        }

                    }
                }
            }





        }


        /// <summary>
        /// Returns the ElementID of the package element with exactly this name (case-sensitive), or
        /// 0 when there is none. With duplicate names the last one in collection order wins,
        /// because the loop does not stop at the first match. The refresh makes elements added
        /// since the collection was read visible to the scan.
        /// </summary>
        private int FinnesObjektIPakke(string navn, Package valgtPakke)
        {
            int classifier = 0;

            valgtPakke.Elements.Refresh();

            foreach (Element ell in valgtPakke.Elements)
            {
                if (ell.Name == navn)
                {
                    classifier = ell.ElementID;
                }
            }

            return classifier;
        }

        /// <summary>
        /// Fills the new element e1 from e: basic properties, provenance tags, tagged values,
        /// attributes and associations. Attribute classifiers are copied as they are, still
        /// pointing at the original types, and KopierTilProduktspek later repoints them into the
        /// package.
        /// </summary>
        private void KopierElement(Element e, Element e1, Package valgtPakke)
        {

            // copy notes from original element to new !


            LogDebug("Kopierer element : " + e.Name, "System");
            e1.Abstract = e.Abstract;
            e1.Stereotype = e.Stereotype;
            e1.Notes = e.Notes;
            // The new element is saved before anything refers to it, so its ElementID is available
            // for the self-check and connector ends below.
            e1.Update();

            // taggedvalue med referanse til objektet i andre pakke
            TaggedValue tv = e1.TaggedValues.AddNew("Meta-CopyFrom", "");
            // Meta-CopyFrom holds the source GUID. LagDiagram resolves it to find the source and
            // draw the realisation link back.
            tv.Value = e.ElementGUID;
            tv.Update();

            TaggedValue tv2 = e1.TaggedValues.AddNew("Meta-CopyFromName", "");
            tv2.Value = e.Name;
            tv2.Update();

            // Every tagged value of the source is added anew on the copy, including any provenance
            // tags the source carries itself.
            foreach (TaggedValue t in e.TaggedValues)
            {
                TaggedValue tv3 = e1.TaggedValues.AddNew(t.Name, "");
                tv3.Value = t.Value;
                tv3.Update();


            }

            foreach (Attribute attr in e.Attributes)
            {
                Attribute a = e1.Attributes.AddNew(attr.Name, attr.Type);
                a.Default = attr.Default;
                a.Notes = attr.Notes;
                a.ClassifierID = attr.ClassifierID;
                a.LowerBound = attr.LowerBound;
                a.UpperBound = attr.UpperBound;
                a.Update();

                foreach (AttributeTag at in attr.TaggedValues)
                {
                    AttributeTag at2 = a.TaggedValues.AddNew(at.Name, "");
                    at2.Value = at.Value;
                    at2.Update();
                }
            }

            foreach (Connector con in e.Connectors)
            {
                // fiks assosiasjon til andre element

                if (con.MetaType == "Association" || con.MetaType == "Aggregation")
                {
                    // Only connectors whose other end names an element already present in the
                    // package are recreated. Links to classes not yet copied are dropped, not
                    // deferred.
                    bool erKlient = con.ClientID == e.ElementID;
                    Element e2 = _repository.GetElementByID(erKlient ? con.SupplierID : con.ClientID);


                    int id = FinnesObjektIPakke(e2.Name, valgtPakke);
                    // The id check leaves out reflexive associations. For those the other end is e
                    // itself, whose name resolves to the copy in the package.
                    if (id != 0 && id != e1.ElementID)
                    {
                        Connector conn = e1.Connectors.AddNew(con.Name, con.Type);
                        conn.MetaType = con.MetaType;
                        // The copy takes the original's end, so the roles copied below stay at
                        // their ends.
                        conn.SupplierID = erKlient ? id : e1.ElementID;
                        conn.ClientID = erKlient ? e1.ElementID : id;
                        conn.Stereotype = con.Stereotype;
                        conn.Update();

                        conn.ClientEnd.Cardinality = con.ClientEnd.Cardinality;
                        conn.ClientEnd.Role = con.ClientEnd.Role;
                        conn.ClientEnd.Aggregation = con.ClientEnd.Aggregation;
                        conn.Direction = con.Direction;

                        conn.SupplierEnd.Cardinality = con.SupplierEnd.Cardinality;
                        conn.SupplierEnd.Role = con.SupplierEnd.Role;
                        conn.SupplierEnd.Aggregation = con.SupplierEnd.Aggregation;
                        conn.Update();

                    }
                }
            }


        }

        /// <summary>
        /// Builds four class diagrams in the package selected in the project tree: one for feature
        /// types, one for codelists and datatypes, and two realisation views with attributes hidden
        /// that pair each copy with its source. It depends on the Meta-CopyFrom tags, so it gives
        /// the realisation views content only after copying has run.
        /// </summary>
        internal void LagDiagram()
        {
            Package pk = _repository.GetTreeSelectedPackage();

            // Diagrams are added without looking for existing ones, so each call creates a fresh
            // set of four.
            Diagram d = pk.Diagrams.AddNew("Hovedmodell", "SOSI::Klassediagram");
            d.Update();

            dynamic d2 = pk.Diagrams.AddNew("Datatyper og kodelister", "SOSI::Klassediagram");
            d2.Update();

            dynamic d3 = pk.Diagrams.AddNew("Realisering fra fagområder", "SOSI::Klassediagram");
            // Replace changes the style only if it contains the exact text HideAtts=0. Otherwise
            // the diagram keeps its default style.
            d3.ExtendedStyle = d3.ExtendedStyle.Replace("HideAtts=0", "HideAtts=1");
            d3.Update();


            dynamic d4 = pk.Diagrams.AddNew("Realisering fra fagområder (datatyper og kodelister)", "SOSI::Klassediagram");
            d4.ExtendedStyle = d4.ExtendedStyle.Replace("HideAtts=0", "HideAtts=1");
            d4.Update();

            // flytte alle featuretyper inn i hovedmodellen
            foreach (Element e in pk.Elements)
            {
                if (e.Type == "Class" && e.Stereotype.ToLower() == "featuretype")
                {
                    // A diagram object is bound to its element through ElementID and saved with
                    // Update.
                    dynamic dObject = d.DiagramObjects.AddNew("", "");
                    dObject.ElementID = e.ElementID;
                    dObject.Update();
                }
            }

            // flytte alle datatyper og kodelister inn i diagram
            foreach (Element e in pk.Elements)
            {
                if (e.Type == "Class")
                {
                    if (e.Stereotype.ToLower() == "codelist" || e.Stereotype.ToLower() == "datatype")
                    {

                        dynamic dObject = d2.DiagramObjects.AddNew("", "");
                        dObject.ElementID = e.ElementID;
                        dObject.Update();
                    }
                }
            }

            // vise arv fra objekter i eksterne fagområder

            foreach (Element element in pk.Elements)
            {
                if (element.Type == "Class" && element.Stereotype.ToLower() == "featuretype")
                {
                    dynamic dObject = d3.DiagramObjects.AddNew("", "");
                    dObject.ElementID = element.ElementID;
                    dObject.Update();

                    // The value read from the copy's Meta-CopyFrom tag is used as the source
                    // element's GUID. The null check below covers copies for which no source
                    // element comes back.
                    string metaCopyFrom = geoUtil.GetTaggedValueFromElement(element, "Meta-CopyFrom");

                    Element e = _repository.GetElementByGuid(metaCopyFrom);

                    bool finnes = false;

                    if (e != null)
                    {

                        foreach (Connector con in element.Connectors)
                        {
                            // Any connector from this copy to its source counts, whatever its
                            // type. An existing generalization or an earlier realisation therefore
                            // prevents a second link when the method runs again.
                            if (con.SupplierID == e.ElementID && con.ClientID == element.ElementID)
                            {
                                finnes = true;
                            }
                        }

                        if (!finnes)
                        {
                            Connector conn = element.Connectors.AddNew("", "Realisation");
                            conn.SupplierID = e.ElementID;
                            conn.ClientID = element.ElementID;
                            conn.Update();
                        }


                        // The source element is placed on the same diagram so the realisation link
                        // between the two shows.
                        dynamic dObject2 = d3.DiagramObjects.AddNew("", "");
                        dObject2.ElementID = e.ElementID;
                        dObject2.Update();
                    }


                }
            }


            // These are the same steps as the feature type loop above, applied to codelists and
            // datatypes on the fourth diagram.
            foreach (Element element in pk.Elements)
            {
                if (element.Type == "Class")
                {
                    if (element.Stereotype.ToLower() == "codelist" || element.Stereotype.ToLower() == "datatype")
                    {

                        dynamic dObject = d4.DiagramObjects.AddNew("", "");
                        dObject.ElementID = element.ElementID;
                        dObject.Update();

                        // finne originalkoden i metakatalog og vise diagram med generalisering til kode og datatype

                        // hent tagged value til objektet
                        string metaCopyFrom = geoUtil.GetTaggedValueFromElement(element, "Meta-CopyFrom");

                        Element e = _repository.GetElementByGuid(metaCopyFrom);

                        bool finnes = false;

                        if (e != null)
                        {

                            foreach (Connector con in element.Connectors)
                            {
                                if (con.SupplierID == e.ElementID && con.ClientID == element.ElementID)
                                {
                                    finnes = true;
                                }
                            }

                            if (!finnes)
                            {
                                Connector conn = element.Connectors.AddNew("", "Realisation");
                                conn.SupplierID = e.ElementID;
                                conn.ClientID = element.ElementID;
                                conn.Update();
                            }


                            dynamic dObject2 = d4.DiagramObjects.AddNew("", "");
                            dObject2.ElementID = e.ElementID;
                            dObject2.Update();
                        }
                    }
                }
            }

        }
    }
}
