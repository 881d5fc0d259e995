/*
 * Converts the package selected in the EA project tree into a new ArcGIS model made of coded value
 * domains, object classes, feature classes and relationship classes with foreign-key fields.
 * TransformerGMLUML_ArcGISUML runs fixed phases in order, and later phases find earlier output
 * only through the dictionaries filled by AddToElementCache and AddToGeometryCache, so no phase
 * can move ahead of the one that feeds it. Each ArcGIS element points back to its UML source
 * through its Tag, which holds the UML ElementID as text. Relationship handling walks
 * generalization hierarchies, expands abstract ends into concrete descendants and keeps key sets
 * so each relationship is made once.
 */
using Selberix.GISTools.Generators;
using EA;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using Geometri = Selberix.GISTools.Generators.ArcGIS.Geometri;
using Attribute = EA.Attribute;
using GeometryBuilder = Selberix.GISTools.Generators.ArcGIS.GeometryBuilder;

namespace Selberix.EA.Tools
{
    /// <summary>
    /// Holds all state of one transformation run: the created root packages, the settings and the
    /// lookup dictionaries. ResetCache at the start of TransformerGMLUML_ArcGISUML replaces the
    /// dictionaries, so the same instance can run again without stale mappings.
    /// </summary>
    public class GeneratorSOSI_ArcGISTransformasjon : BaseGenerator
    {
        // For backgroundworker
        private readonly BackgroundWorker _worker;
        /// <summary>
        /// Running progress value in percent; it is rounded with Convert.ToInt32 only when it is
        /// sent to the worker.
        /// </summary>
        private double _statusProsent;
        /// <summary>
        /// Counted by HentKodelisteClassifierID and HentElementClassifierID on each name lookup,
        /// and written to the debug log when the run ends.
        /// </summary>
        private int _cacheHit,
                    _cacheMiss;

        // Felles for alle genereringer
        private Package _umlPackage,
                        _featurePackage,
                        _domainPackage,
                        _mainPackage;

        /// <summary>
        /// Read throughout the run to choose field names, key types, splitting of geometry,
        /// topology rules and whether multi-valued attributes get their own object classes.
        /// </summary>
        private ArcGISGeneratorSettings _settings;

        #region Util

        /// <summary>
        /// Makes a name usable on the ArcGIS side by spelling out the Norwegian letters and turning
        /// hyphen, space and dot into underscores. Example: "Bygg-område.A" becomes
        /// "Bygg_omraade_A". The same function is applied both when elements are cached and when
        /// they are looked up by name, so both sides must keep using it for the lookups to match.
        /// </summary>
        private static string ReplaceÆøå(string tekst)
        {
            // A null input is returned as null without any replacement.
            if (tekst != null)
            {
                tekst = tekst.Replace("æ", "ae");
                tekst = tekst.Replace("ø", "oe");
                tekst = tekst.Replace("å", "aa");
                tekst = tekst.Replace("Æ", "AE");
                tekst = tekst.Replace("Ø", "OE");
                tekst = tekst.Replace("Å", "AA");
                tekst = tekst.Replace("-", "_");
                tekst = tekst.Replace(" ", "_");
                tekst = tekst.Replace(".", "_");
            }
            return tekst;
        }

        #endregion

        #region "Cache"

        /// <summary>
        /// Maps a normalised element name to an ArcGIS ElementID. Coded value domains, object
        /// classes, feature classes and link tables all share it, so SkrivAttributter finds a code
        /// list by type name here, and a name already present blocks the next element with that
        /// name from every cache in AddToElementCache.
        /// </summary>
        private IDictionary<string, int> _classifierIdCache = new Dictionary<string, int>();
        /// <summary>
        /// Counts how often each generated name has been handed out; LeggTilLopenummerForNavn uses
        /// it to append a running number to repeated names.
        /// </summary>
        private IDictionary<string, int> _navnOversikt = new Dictionary<string, int>();
        /// <summary>
        /// Maps an ArcGIS ElementID to the element object, letting HentElementMedClassifierId skip
        /// a repository call.
        /// </summary>
        private IDictionary<int, Element> _elementCache = new Dictionary<int, Element>();
        /// <summary>
        /// Maps a UML ElementID, taken from the ArcGIS element's Tag, to the ArcGIS element built
        /// for it; the relationship phase uses it to find the two ends of a UML connector. The
        /// first element stored for an ID wins.
        /// </summary>
        private IDictionary<int, Element> _arcElementMappedWithUmlId = new Dictionary<int, Element>();
        /// <summary>
        /// Maps a UML ElementID to the feature class that carries its geometry; OpprettTopologi
        /// reads it to find the classes to put into a topology.
        /// </summary>
        private IDictionary<int, Element> _arcGeometryElementMappedWithUmlId = new Dictionary<int, Element>();
        /// <summary>
        /// Holds the ConnectorIDs of UML connectors already handled, as strings, so a connector
        /// reached from both of its ends, or again in a later package pass, is processed only once
        /// per run.
        /// </summary>
        private IDictionary<string, bool> relasjonsliste = new Dictionary<string, bool>();
        /// <summary>
        /// Emptied by NullstillBehandledeRelasjoner before each element's connectors are handled.
        /// </summary>
        private List<int> _behandletRelasjoner = new List<int>();
        // som key settes kilde+mål som tallet dens
        private IDictionary<string, bool> _behandletRelasjon = new Dictionary<string, bool>();

        #endregion

        /// <summary>
        /// Stores the settings and optional worker and passes the repository to BaseGenerator; no
        /// model content is read or written until TransformerGMLUML_ArcGISUML is called.
        /// </summary>
        public GeneratorSOSI_ArcGISTransformasjon(ArcGISGeneratorSettings settings,
                                                  Repository repository,
                                                  BackgroundWorker worker = null)
            : base(repository)
        {
            _settings = settings;
            _worker = worker;
            _statusProsent = 0;
        }

  #region UML til ArcGIS

        /// <summary>
        /// Runs the whole conversion. Order matters: code list domains must be cached before
        /// feature and object classes look up attribute types by name, and every object and feature
        /// class must be in the UML-to-ArcGIS mappings before relationships and topologies are
        /// built, because those steps only resolve ends through the mappings.
        /// </summary>
        public void TransformerGMLUML_ArcGISUML()
        {
            try
            {
                // Clears the dictionaries from any earlier run, so names and mappings of a
                // previous model cannot be matched against this one.
                ResetCache();
                _statusProsent = 0;

                OppdaterStatus(10, "Oppretter pakker");

                // The "ArcGIS" tab receives the messages written through _repository.WriteOutput
                // later in the run.
                _repository.CreateOutputTab("ArcGIS");
                _repository.CreateOutputTab("GISTools-debug");

                // Hent valgt pakke i treet i EA
                _umlPackage = _repository.GetTreeSelectedPackage();

                // Builds the new model with its ArcGIS root package and returns the feature
                // dataset and domain packages through the out fields, which every later phase
                // writes into.
                _mainPackage = SettOppArcGISPakke(_umlPackage, out _featurePackage, out _domainPackage);

                OppdaterStatus(15, "Oppretter kodelister");
                OpprettKodelister(_umlPackage, _domainPackage);
                // Refreshes the collection so the domain elements just added are visible to later
                // enumerations of the package.
                _domainPackage.Elements.Refresh();

                OppdaterStatus(20, "Lager objektklasser for datatyper");
                // Runs before the feature types so the object classes for types and data types
                // exist when feature classes and relationships look them up.
                LagObjektklasserForTyperOgDatatyper(_umlPackage, _mainPackage, _featurePackage,
                                                    _domainPackage);

                OppdaterStatus(60, "Lager objektklasser for feature typer");
                LagObjektklasserForFeatureTyper(_umlPackage, _mainPackage, _featurePackage, _domainPackage);

                OppdaterStatus(80, "Henter attributter fra relasjoner");
                // Walks both generated trees and, for each element with a UML source, follows the
                // source's supertype chain.
                LeggTilAttributter(_featurePackage);
                LeggTilAttributter(_mainPackage);

                OppdaterStatus(90, "Setter opp relasjoner");
                // The feature package is handled first; the main package pass then also descends
                // into its subpackages, which include the feature package again, but
                // relasjonsliste stops those connectors from being handled a second time.
                BehandleRelasjonerForPakke(_featurePackage);
                BehandleRelasjonerForPakke(_mainPackage);

                OppdaterStatus(100, "Ferdig");


                // The hit and miss counts show how often the name lookups were answered from
                // _classifierIdCache.
                LogDebug("----------------", "System");
                LogDebug("Cache hit: " + _cacheHit, "System");
                LogDebug("Cache miss: " + _cacheMiss, "System");
            }
            catch (Exception ex)
            {
                // Any exception that escapes a phase ends the whole run here; the phases after it
                // are skipped and only the message is logged.
                LogDebug(ex.Message, "System");
            }
        }

        /// <summary>
        /// Replaces every dictionary and list with a new instance rather than clearing them, so the
        /// run starts with empty mappings.
        /// </summary>
        private void ResetCache()
        {
            _classifierIdCache = new Dictionary<string, int>();
            _navnOversikt = new Dictionary<string, int>();
            _elementCache = new Dictionary<int, Element>();
            _arcElementMappedWithUmlId = new Dictionary<int, Element>();
            _arcGeometryElementMappedWithUmlId = new Dictionary<int, Element>();
            relasjonsliste = new Dictionary<string, bool>();
            _behandletRelasjoner = new List<int>();
            _behandletRelasjon = new Dictionary<string, bool>();
        }

        /// <summary>
        /// Visits every element of the package, then recurses into each subpackage, so the whole
        /// tree under the given package is processed depth first.
        /// </summary>
        private void BehandleRelasjonerForPakke(Package package)
        {
            LogDebug(string.Format("Package: {0}", package.Name), "System");
            // Her startes også ArcGIS-spesifikk oppretting av relasjoner mellom objektklassene
            foreach (Element arcElement in package.Elements)
            {
                LogDebug($"- {arcElement.Name} - [{arcElement.Tag}]", "System");
                BehandleRelasjoner(arcElement);
                LogDebug("----------------------------------------------", "System");
            }

            // Guards the recursion for a package whose Packages collection is null.
            if (package.Packages != null)
            {
                foreach (Package p in package.Packages)
                {
                    BehandleRelasjonerForPakke(p);
                } 
            }
        }

        private void BehandleRelasjoner(Element arcElement)
        {

            // Relationship-class elements and elements without a Tag have no UML source, so they
            // are skipped; this covers link tables made by LagMangeTilMangeArcGISConnector and the
            // spatial reference element.
            if (arcElement.Stereotype != "RelationshipClass" && !string.IsNullOrWhiteSpace(arcElement.Tag))
            {
                // The Tag must hold a number; a non-numeric Tag throws here, and nothing in this
                // method catches it, so the exception reaches the top-level catch and ends the
                // run.
                Element umlElement = _repository.GetElementByID(int.Parse(arcElement.Tag));
                // Finn først alle relasjoner på de ulike elementene - deres også hvis supertypene har relasjoner - og lager deretter connectors etter hvert.
                LeggTilAttributterFraKildeRelasjoner(arcElement, umlElement);

                // Hands the UML source and its ArcGIS counterpart to the overload that turns the
                // UML connectors into ArcGIS relationships.
                BehandleRelasjoner(umlElement, arcElement);
            }
        }

        /// <summary>
        /// Walks the package tree the same way as BehandleRelasjonerForPakke, and for each element
        /// with a numeric Tag follows the generalizations of its UML source.
        /// </summary>
        private void LeggTilAttributter(Package package)
        {
            foreach (Element arcElement in package.Elements)
            {
                LogDebug($"Legger til attributter for {arcElement.Name} - [{arcElement.Tag}]", "System");
                if (arcElement.Stereotype != "RelationshipClass" && !string.IsNullOrWhiteSpace(arcElement.Tag))
                {
                    Element umlElement = _repository.GetElementByID(int.Parse(arcElement.Tag));
                    LeggTilAttributterFraRelasjoner(arcElement,
                                                    umlElement);
                }
                LogDebug("----------------------------------------------", "System");
            }

            if (package.Packages != null)
            {
                foreach (Package p in package.Packages)
                {
                    LeggTilAttributter(p);
                } 
            }
        }
        /// <summary>
        /// Behandler konnektorer/relasjonshåndteringen, rekursivt nedover i typene/datatypene (og deres direkte koblede objektklasser).
        /// <para>Skjer først når alle elementer er laget i ArcGIS-pakkene.</para>
        /// </summary>
        /// <param name="opprinneligUmlElement"></param>
        /// <param name="opprinneligArcElement"></param>
        private void BehandleRelasjoner(Element opprinneligUmlElement,
                                        Element opprinneligArcElement)
        {
            // Only this list is emptied per element; relasjonsliste and _behandletRelasjon keep
            // their entries for the whole run.
            NullstillBehandledeRelasjoner();

            foreach (Connector conn in opprinneligUmlElement.Connectors)
            {
                // Each connector has its own try, so a connector that fails is logged as a warning
                // and the rest of the element's connectors are still handled.
                try
                {
                    var supplierElement = _repository.GetElementByID(conn.SupplierID);
                    var clientElement = _repository.GetElementByID(conn.ClientID);

                    // The connector is marked as handled before its work is done, so even a
                    // connector whose handling throws is not tried again from its other end.
                    if (!relasjonsliste.ContainsKey(conn.ConnectorID.ToString()))
                    {
                        relasjonsliste.Add(conn.ConnectorID.ToString(), true);

                        LogDebug(string.Format("Behandler relasjon: {0} mellom {1} og {2}",
                                                conn.MetaType,
                                                supplierElement.Name,
                                                clientElement.Name), "System");

                        // Nedarvning av relasjoner til datatyper / typer
                        if (conn.MetaType == "Generalization")
                        {
                            // Noen relasjoner må arves nedover i arvehierarkiet - feltnavn skal være det samme som feltnavnet på den konkrete klassen som man arver fra.
                            LogDebug(string.Format("Arv av relasjoner fra: {0}", supplierElement.Name), "System");

                            Element generaliseringElement = supplierElement;

                            // The supertype is the supplier of the generalization; its own
                            // associations are re-created for the current subtype by
                            // LagRelasjonerFraGeneralisering.
                            LagRelasjonerFraGeneralisering(opprinneligArcElement, opprinneligUmlElement, generaliseringElement);
                        }
                        // Andre relasjoner opprettes mellom typen og aktuell feature-type
                        else if (conn.MetaType == "Association" ||
                                 conn.MetaType == "Aggregation")
                        {
                            // The stereotype is compared in lower case, so "Topo" and "topo" both
                            // lead to a topology instead of a relationship class.
                            if (conn.Stereotype.ToLower() == "topo")
                            {
                                OpprettTopologi(supplierElement, clientElement);
                            }
                            else if (conn.Stereotype.ToLower() == "nettverk")
                            {
                                // no-op - håndteres i geometri-delen
                            }
                            else
                            {
                                // An abstract end has no ArcGIS class of its own, so the
                                // relationship is made to each of its concrete descendants
                                // instead; the supplier is checked first, so when both ends are
                                // abstract only the supplier side is expanded.
                                if (supplierElement.Abstract != "0")
                                {
                                    LogDebug(string.Format("Supplier er abstrakt {0}", supplierElement.Name), "System");
                                    OpprettRelasjonTilBarnAvAbstraktElement(opprinneligArcElement, conn, supplierElement);
                                }
                                else if (clientElement.Abstract != "0")
                                {
                                    LogDebug(string.Format("Client er abstrakt {0}", clientElement.Name), "System");
                                    OpprettRelasjonTilBarnAvAbstraktElement(opprinneligArcElement, conn, clientElement);
                                }
                                else
                                {
                                    // The connector's SOSI_navn tagged value is passed on as the
                                    // preferred relationship name; FinnConnectorNavn falls back to
                                    // other names when it is blank.
                                    string connektorNavn = GetTaggedValueFromCollection(conn.TaggedValues, "SOSI_navn");
                                    LogDebug(string.Format("Instansierbart objekt fra connector {0}->{1} [SOSI_navn={2}]", supplierElement.Name, clientElement.Name, connektorNavn), "System");

                                    // Both ends are resolved through _arcElementMappedWithUmlId,
                                    // which only holds elements that were created with a Tag by
                                    // the earlier phases.
                                    Element arcSupplier = FinnArcElementForUmlElement(supplierElement.ElementID);
                                    Element arcClient = FinnArcElementForUmlElement(clientElement.ElementID);

                                    // When either end has no ArcGIS class, no relationship is made
                                    // and the two UML names and IDs are logged instead.
                                    if (arcSupplier != null && arcClient != null)
                                    {
                                        LagNyArcGISRelasjon(conn, arcSupplier, arcClient, connektorNavn);
                                    }
                                    else
                                    {
                                        LogDebug("Klart ikke å opprette relasjon - objektet ble ikke funnet:" + supplierElement.Name + " [" + supplierElement.ElementID + "], " + clientElement.Name + "[" + clientElement.ElementID + "]", "System");
                                    }
                                }
                            }
                        }

                    }
                }
                catch (Exception ex)
                {
                    Log("Warning: BehandleRelasjoner " + ex.Message, "System");
                }
            }
        }

        /// <summary>
        /// EA stores the abstract flag as a string; any value other than "0" counts as abstract,
        /// the same test the other methods write inline.
        /// </summary>
        private bool ErAbstrakt(Element element)
        {
            return element.Abstract != "0";
        }

        /// <summary>
        /// Re-creates, for the subtype's ArcGIS element, the associations and aggregations attached
        /// to one supertype. It looks at every connector of the supertype and decides by which end
        /// the supertype is on. Relationship names differ per subtype, so the de-duplication in
        /// LagNyArcGISRelasjon lets each subtype get its own copy.
        /// </summary>
        private void LagRelasjonerFraGeneralisering(Element opprinneligArcElement,
                                                    Element opprinneligUmlElement,
                                                    Element generaliseringElement)
        {
            foreach (Connector c in generaliseringElement.Connectors)
            {
                string connektorNavn = GetTaggedValueFromCollection(c.TaggedValues, "SOSI_navn");
                Element supplier = _repository.GetElementByID(c.SupplierID);
                Element client = _repository.GetElementByID(c.ClientID);
                LogDebug(string.Format("Connector: {0}, type={1}, client={2}[{3}], supplier={4}[{5}]",
                                connektorNavn, c.MetaType, client.Name, client.ElementID, supplier.Name, supplier.ElementID), "System");

                // ClientID er supplier, og supplier er client - angir _motsatt_ rettning e.o..
                if (c.SupplierID == generaliseringElement.ElementID)
                {
                    // This is the generalization that links the supertype to the subtype being
                    // processed, so it carries no association to copy.
                    if (c.ClientID == opprinneligUmlElement.ElementID)
                    {
                        LogDebug("ClientID på connector matcher opprinnelig uml element, hopp over.", "System");
                        // no-op
                        continue;
                    }
                    else if (c.MetaType == "Generalization")
                    {
                        // Another generalization where the supertype is the supplier leads to a
                        // sibling subtype; following it could loop between sub- and supertypes, so
                        // it is skipped.
                        LogDebug("connector er generalisering hvor  " + generaliseringElement.Name + " er supplier. Skal ikke forfølges videre nedover. ", "System");
                        // Ikke test, kan føre til rekursjon som aldri stopper.
                        continue;
                    }
                    else if (c.MetaType == "Association" || c.MetaType == "Aggregation")
                    {
                        // An abstract client is skipped here rather than expanded, unlike an
                        // abstract supplier in the other branch.
                        if (ErAbstrakt(client))
                        {
                            LogDebug("Client til relasjonen er abstrakt, hopp over", "System");
                            continue;
                        }
                        else
                        {
                            LogDebug("Client er konkret - kan opprette relasjon direkte til " + client.Name, "System");
                            string clientConnektorNavn = GetTaggedValueFromCollection(c.TaggedValues, "SOSI_navn");
                            Element arcClient = FinnArcElementForUmlElement(client.ElementID);
                            // The subtype's ArcGIS element takes the place of the supertype as the
                            // supplier of the new relationship; the connector's cardinalities are
                            // kept as they are.
                            LagNyArcGISRelasjon(c, opprinneligArcElement, arcClient, clientConnektorNavn);
                        }

                    }
                }
                else // Gene.element is client - angir motsatt rettning e.o..
                {
                    // Here the supertype is the client, so the other end of the connector is the
                    // supplier.
                    LogDebug("generaliserings element er client i en annen relasjon.", "System");
                    // Assosiasjoner/aggregeringer utgår fra genererings-elementet
                    if (c.MetaType == "Association" || c.MetaType == "Aggregation")
                    {
                        if (ErAbstrakt(supplier))
                        {
                            LogDebug("Supplier til relasjonen er abstrakt", "System");
                            // An abstract supplier is replaced by all of its concrete descendants,
                            // each getting its own relationship to the subtype.
                            OpprettRelasjonTilBarnAvAbstraktElement(opprinneligArcElement, c, supplier);
                        }
                        else
                        {
                            LogDebug("supplier er konkret - kan opprette relasjon direkte til " + supplier.Name, "System");
                            string supplierConnektorNavn = GetTaggedValueFromCollection(c.TaggedValues, "SOSI_navn");
                            Element arcSupplier = FinnArcElementForUmlElement(supplier.ElementID);
                            LagNyArcGISRelasjon(c, opprinneligArcElement, arcSupplier, supplierConnektorNavn);
                        }
                    }
                    else
                    {
                        LogDebug("Ikke assosiasjon eller aggregering - hopper over.", "System");
                    }
                }
            }
        }

        /// <summary>
        /// Creates one relationship from the given ArcGIS element to the ArcGIS class of every
        /// concrete descendant of the abstract UML element, using the same connector and the same
        /// SOSI_navn name for each.
        /// </summary>
        private void OpprettRelasjonTilBarnAvAbstraktElement(Element opprinneligArcElement,
                                                             Connector connector,
                                                             Element foreldreUmlElement)
        {
            LogDebug("Oppretter relasjoner til barn av abstrakt element: " + foreldreUmlElement.Name, "System");

            List<Element> konkreteBarn = FinnKonkreteBarnTilAbstraktElement(foreldreUmlElement);
            string navn = GetTaggedValueFromCollection(connector.TaggedValues, "SOSI_navn");
            foreach (var umlElement in konkreteBarn)
            {
                Element arcElement = FinnArcElementForUmlElement(umlElement.ElementID);
                LagNyArcGISRelasjon(connector, opprinneligArcElement, arcElement, navn);
            }
        }

        /// <summary>
        /// Collects concrete descendants by following generalizations where the element is the
        /// supplier, and recurses into abstract children. Example: abstract A with concrete child B
        /// and abstract child C, where C has concrete child D, gives [B, D]. An element with no
        /// children gives an empty list.
        /// </summary>
        private List<Element> FinnKonkreteBarnTilAbstraktElement(Element element)
        {
            var konkreteBarn = new List<Element>();
            foreach (Connector c in element.Connectors)
            {
                // Genererings-elementet sjekkes for om den er supplier eller klient.
                if (c.SupplierID == element.ElementID)
                {
                    // Hvis supplier, er klient en spesialisering av aktuelt element
                    if (c.MetaType == "Generalization")
                    {
                        Element gene = _repository.GetElementByID(c.ClientID);
                        // Skal dykke ned i tre hvis det finnes.
                        if (gene.Abstract != "0")
                        {
                            LogDebug("Barnet er abstrakt, dykk ned videre i generaliseringen.", "System");
                            // Concat builds a new list, so the results of deeper levels are
                            // appended after the children found so far.
                            konkreteBarn = konkreteBarn.Concat(FinnKonkreteBarnTilAbstraktElement(gene)).ToList();
                        }
                        else // Konkret klasse, legg til i listen
                        {
                            LogDebug("Fant barn av " + element.Name + ": " + gene.Name, "System");
                            konkreteBarn.Add(gene);
                        }
                    }
                }
            }
            return konkreteBarn;
        }

        /// <summary>
        /// Puts the geometry feature classes of both UML ends into one topology package under the
        /// feature dataset and, when the setting is on, adds a topology rule between them. Both
        /// ends must already be in _arcGeometryElementMappedWithUmlId, which SkrivFeature and
        /// SkrivUtvidetFeatureMedEgenGeometri fill during the feature type phase.
        /// </summary>
        private void OpprettTopologi(Element supplierElement,
                                     Element clientElement)
        {
            Element arcSupplier = FinnArcGeometriFeatureForUmlElement(supplierElement.ElementID);
            Element arcClient = FinnArcGeometriFeatureForUmlElement(clientElement.ElementID);

            // The topology is named after the supplier's feature class, so several topo connectors
            // from the same supplier share one topology package.
            var topologyName = arcSupplier.Name + "_Topology";

            LogDebug($"Oppretter topologi: {topologyName} med {clientElement.Name} og {supplierElement.Name}", "System");

            // An existing package of that name is reused; 0 means none was found and a new package
            // is created.
            var featurePackageId = HentPackageID(topologyName, _featurePackage);
            if (featurePackageId == 0)
            {
                Package featurePackage = _featurePackage.Packages.AddNew(topologyName, "");
                featurePackage.Update();
                featurePackage.Element.Stereotype = "Topology";
                featurePackage.Update();
                featurePackageId = featurePackage.PackageID;
            }

            // Moving a class is done by changing its PackageID, so the feature classes leave the
            // feature dataset's top level and live inside the topology package.
            arcSupplier.PackageID = featurePackageId;
            arcSupplier.Update();
            arcClient.PackageID = featurePackageId;
            arcClient.Update();

            // Refreshes both collections so later enumerations of the feature dataset see the new
            // subpackage and the moved elements.
            _featurePackage.Packages.Refresh();
            _featurePackage.Elements.Refresh();

            if (_settings.AddTopologyRules)
            {
                var ruleConnector = (Connector)arcSupplier.Connectors.AddNew("Regel", "Association");
                ruleConnector.Stereotype = "TopologyRule";
                ruleConnector.StereotypeEx = "ArcGIS::TopologyRule";
                ruleConnector.SupplierID = arcSupplier.ElementID;
                ruleConnector.ClientID = arcClient.ElementID;
                ruleConnector.Update();
                arcSupplier.Connectors.Refresh();

                // Only a tagged value named TopologyRuleType that already exists on the connector
                // is set; AddTaggedValues adds no new tags.
                AddTaggedValues(ruleConnector.TaggedValues, new Dictionary<string, string> { { "TopologyRuleType", "esriTRTAreaBoundaryCoveredByLine" } });
                ruleConnector.Update();
                arcSupplier.Connectors.Refresh();
            }
        }

        /// <summary>
        /// Returns null when no geometry feature class was made for the UML element.
        /// </summary>
        private Element FinnArcGeometriFeatureForUmlElement(int elementId)
        {
            if (!_arcGeometryElementMappedWithUmlId.ContainsKey(elementId))
            {
                return null;
            }
            return _arcGeometryElementMappedWithUmlId[elementId];
        }

        /// <summary>
        /// Empties the per-element list before BehandleRelasjoner handles an element's connectors.
        /// </summary>
        private void NullstillBehandledeRelasjoner()
        {
            _behandletRelasjoner.Clear();
        }

        /// <summary>
        /// For each generalization on the UML element, looks up its supplier and continues up the
        /// chain with LeggTilAttributterFraKildeRelasjoner, logging each supertype reached.
        /// </summary>
        private void LeggTilAttributterFraRelasjoner(Element arcElement, Element supplierElement)
        {
            foreach (Connector c in supplierElement.Connectors)
            {
                if (c.MetaType == "Generalization")
                {
                    Element supplier = _repository.GetElementByID(c.SupplierID);
                    LogDebug(string.Format("Arv av attributter og connectorer fra: {0}", supplier.Name), "System");
                    LeggTilAttributterFraKildeRelasjoner(arcElement, supplier);
                }
            }
        }

        /// <summary>
        /// Recurses only through generalizations where the current element is the client, so the
        /// walk climbs from subtype to supertype and stops at a type with no supertype.
        /// </summary>
        private void LeggTilAttributterFraKildeRelasjoner(Element arcElement, Element supplierElement)
        {
            foreach (Connector c in supplierElement.Connectors)
            {
                if (c.ClientID == supplierElement.ElementID && c.MetaType == "Generalization")
                {
                    Element supplier = _repository.GetElementByID(c.SupplierID);
                    LogDebug(string.Format("Arv av attributter og connectorer fra: {0}", supplier.Name), "System");
                    LeggTilAttributterFraKildeRelasjoner(arcElement, supplier);
                }
            }
        }

        /// <summary>
        /// Returns the ArcGIS element built for a UML ElementID, or null with a debug entry when
        /// none was cached.
        /// </summary>
        private Element FinnArcElementForUmlElement(int elementId)
        {
            if (_arcElementMappedWithUmlId.ContainsKey(elementId))
            {
                return _arcElementMappedWithUmlId[elementId];
            }
            LogDebug("Missing object in FinnArcElementForUmlElement/_arcElementMappedWithUmlId " + elementId, "System");
            return null;
        }

        /// <summary>
        /// Sets the progress to an absolute value; when no worker was given the stored value is not
        /// changed either.
        /// </summary>
        private void OppdaterStatus(double prosent, string text)
        {
            if (_worker != null)
            {
                _statusProsent = prosent;
                _worker.ReportProgress(Convert.ToInt32(_statusProsent), text);
            }
        }

        /// <summary>
        /// Adds to the running progress and reports the new total without status text.
        /// </summary>
        private void InkrementerStatus(double prosent)
        {
            if (_worker != null)
            {
                _statusProsent += prosent;
                _worker.ReportProgress(Convert.ToInt32(_statusProsent), null);
            }
        }

        /// <summary>
        /// Creates a new model named after the selected package with this layout: an "ArcGIS" root
        /// package holding a FeatureDataset package, a "Domains" package and a "Spatial References"
        /// package with one SpatialReference element. Returns the root and hands back the feature
        /// dataset and domain packages.
        /// </summary>
        private Package SettOppArcGISPakke(Package valgtPakke,
                                           out Package featurePackage,
                                           out Package domainPackage)
        {
            // The result is typed dynamic, so the following Packages.AddNew call is resolved at
            // run time.
            dynamic arcGisModel = _repository.Models.AddNew("ArcGIS - " + valgtPakke.Name, "");
            arcGisModel.Update();

            Package arcPackage = arcGisModel.Packages.AddNew(ReplaceÆøå(valgtPakke.Name), "Nothing");
            arcPackage.Update();
            arcPackage.Element.Stereotype = "ArcGIS";
            arcPackage.Update();

            featurePackage = arcPackage.Packages.AddNew(ReplaceÆøå(valgtPakke.Name), "");
            featurePackage.Update();
            featurePackage.Element.Stereotype = "FeatureDataset";
            featurePackage.Update();

            domainPackage = arcPackage.Packages.AddNew("Domains", "");
            domainPackage.Update();

            Package spatialReferencePackage = arcPackage.Packages.AddNew("Spatial References", "");
            spatialReferencePackage.Update();
            // A single spatial reference element is created per run; the feature dataset points to
            // it by GUID below.
            Element spatialReferenceElement = spatialReferencePackage.Elements.AddNew("SpatialReference", "Class");
            spatialReferenceElement.Stereotype = "SpatialReference";
            spatialReferenceElement.Gentype = "ArcGIS";
            spatialReferenceElement.Update();

            // Set spatial reference tagged value
            foreach (TaggedValue tv in featurePackage.Element.TaggedValues)
            {
                // Only an existing tagged value named SpatialReference is set, and the loop stops
                // at the first match; when the package element has no such tag the reference stays
                // unset.
                if (tv.Name == "SpatialReference")
                {
                    tv.Value = spatialReferenceElement.ElementGUID;
                    tv.Update();
                    break;
                }
            }

            return arcPackage;
        }

        /// <summary>
        /// Registers a newly created ArcGIS element in the name cache, the element cache and, when
        /// it has a Tag, the UML-to-ArcGIS mapping. Errors are logged and swallowed, so a failure
        /// here never stops the caller.
        /// </summary>
        private void AddToElementCache(Element element)
        {
            try
            {
                LogDebug("Adding to classifier id cache: " + ReplaceÆøå(element.Name) + " (" + element.ElementID + ")", "System");
                // Dictionary.Add throws on a name already in the cache; the exception jumps to the
                // catch, so such an element is also left out of the element cache and the UML
                // mapping.
                _classifierIdCache.Add(ReplaceÆøå(element.Name), element.ElementID);
                LogDebug("Adding to element cache: " + element.ElementID + "", "System");
                _elementCache.Add(element.ElementID, element);

                // Elements without a Tag, such as link tables and the classes made for
                // multi-valued attributes, are not mapped to a UML element.
                if (!string.IsNullOrWhiteSpace(element.Tag))
                {
                    // When two ArcGIS elements carry the same UML ElementID, the first keeps the
                    // mapping and the later one is only logged.
                    if (!_arcElementMappedWithUmlId.ContainsKey(int.Parse(element.Tag)))
                    {
                        LogDebug("Adding to ElementMapped cache: " + element.Tag + "", "System");
                        _arcElementMappedWithUmlId.Add(int.Parse(element.Tag), element);
                    }
                    else
                    {
                        LogDebug("Samme nøkkel finnes allerede: " + element.Tag + "[" + element.Name  + "] eksisterende element=" + _arcElementMappedWithUmlId[int.Parse(element.Tag)].Name, "System");
                    }

                }
            }
            catch (Exception ex)
            {
                LogDebug("Exception: " + ex.Message, "System");
            }
        }


        /// <summary>
        /// Creates a CodedValueDomain in the domain package for each non-abstract class stereotyped
        /// codelist or enumeration (compared in lower case), then recurses into subpackages, so all
        /// code lists of the tree end up flat in one package.
        /// </summary>
        private void OpprettKodelister(Package valgtPakke, Package dpkg)
        {
            foreach (Element el in valgtPakke.Elements)
            {
                if (el.Type == "Class")
                {
                    if (el.Stereotype.ToLower() == "codelist" || el.Stereotype.ToLower() == "enumeration")
                    {
                        if (el.Abstract == "0")
                        {
                            Element codedValueDomain = dpkg.Elements.AddNew(ReplaceÆøå(el.Name), "Class");
                            codedValueDomain.Stereotype = "CodedValueDomain";
                            codedValueDomain.Notes = el.Notes;
                            codedValueDomain.Gentype = "ArcGIS";
                            // The Tag links the domain back to its UML code list, and
                            // AddToElementCache caches it by its normalised name, which is how
                            // SkrivAttributter later finds it from an attribute's type.
                            codedValueDomain.Tag = el.ElementID.ToString();
                            codedValueDomain.Update();

                            AddToElementCache(codedValueDomain);

                            // The Description tag receives the literal text "Notes" as its value
                            // and the code list's notes as its tag notes.
                            foreach (TaggedValue tv in codedValueDomain.TaggedValues)
                            {
                                if (tv.Name == "Description")
                                {
                                    tv.Value = "Notes";
                                    tv.Notes = el.Notes;
                                    tv.Update();
                                    break;
                                }
                            }

                            Attribute strAttribute = codedValueDomain.Attributes.AddNew("FieldType",
                                                                                        "esriFieldType");
                            // A code list whose SOSI_datatype tag is "H" gets integer codes; any
                            // other value, or no tag, gives string codes.
                            if (GetTaggedValueFromElement(el,
                                                             "SOSI_datatype") == "H")
                            {
                                strAttribute.Default = "esriFieldTypeInteger";
                            }
                            else
                            {
                                strAttribute.Default = "esriFieldTypeString";
                            }
                            strAttribute.Update();

                            Attribute mergeAttribute = codedValueDomain.Attributes.AddNew("MergePolicy",
                                                                                          "esriMergePolicyType");
                            mergeAttribute.Default = "esriMPTDefaultValue";
                            mergeAttribute.Update();

                            Attribute splitAttribute = codedValueDomain.Attributes.AddNew("SplitPolicy",
                                                                                          "esriSplitPolicyType");
                            splitAttribute.Default = "esriSPTDuplicate";
                            splitAttribute.Update();

                            // Each UML literal becomes one DomainCodedValue whose code is the
                            // literal's trimmed default, or its trimmed name when the default is
                            // blank. Example: literal "asfalt" with no default gets code "asfalt";
                            // a literal with default " 1 " gets code "1".
                            foreach (Attribute att in el.Attributes)
                            {
                                Attribute domainCodedValue = codedValueDomain.Attributes.AddNew(att.Name, "");
                                domainCodedValue.Stereotype = "DomainCodedValue";
                                if (att.Default.Trim().Length == 0)
                                {
                                    domainCodedValue.Default = att.Name.Trim();
                                }
                                else
                                {
                                    domainCodedValue.Default = att.Default.Trim();
                                }
                                domainCodedValue.Update();
                            }
                            codedValueDomain.Update();

                        }
                    }
                }
            }
            // Subpackages are processed after the package's own elements, all writing into the
            // same domain package.
            foreach (Package pkg in valgtPakke.Packages)
            {
                OpprettKodelister(pkg, dpkg);
            }
        }

        /// <summary>
        /// Turns each non-abstract featuretype class in the tree into ArcGIS classes according to
        /// its geometries. The first geometry found gives the main feature class, each further
        /// geometry gets its own extended feature class linked one-to-one, and a feature type with
        /// no geometry becomes a plain object class.
        /// </summary>
        private void LagObjektklasserForFeatureTyper(Package umlPackage,
                                                     Package mainPackage,
                                                     Package featurePackage,
                                                     Package domainPackage)
        {
            LogDebug("Lag objektklasser for featuretyper i pakken: " + umlPackage.Name, "System");
            foreach (Element el in umlPackage.Elements)
            {
                LogDebug("Prosesserer elementet: " + el.Name, "System");
                try
                {
                    // The stereotype is compared in lower case and abstract feature types are
                    // skipped, since only concrete types become tables.
                    if (el.Type == "Class" &&
                        el.Stereotype.ToLower() == "featuretype" &&
                        el.Abstract == "0")
                    {
                        // Hent 'geometri-klasser' (rene datatyper) tilknyttet gitt featureType via attributtene.
                        List<Geometri> geometries = HentGeometrier(el);

                        // HentGeometrier lists the element's own geometries before those inherited
                        // from supertypes, so an own geometry, when present, becomes the primary
                        // one.
                        if (geometries.Count > 0)
                        {
                            int i = 0;
                            foreach (Geometri g in geometries)
                            {
                                // Only the first geometry is marked primary; the counter is the
                                // sole way the loop tells the first geometry from the rest.
                                if (i == 0)
                                {
                                    g.primær = true;

                                    Log("INFO: Lager FeatureClass for : " + el.Name, "ArcGIS");

                                    // In split mode the attributes go to an object class in the
                                    // main package and the first geometry gets an extended feature
                                    // class that refers to it, instead of one feature class
                                    // holding both.
                                    if (_settings.SplitGeometryAndAttributesIntoSeparateClasses)
                                    {
                                        Log("INFO: Splittet FeatureClass med egen geometri for : " + el.Name, "System");
                                        LagObjectClass(mainPackage, featurePackage, domainPackage, el);

                                        Log("INFO: Lager utvidet FeatureClass med egen geometri for : " + el.Name, "System");
                                        SkrivUtvidetFeatureMedEgenGeometri(g, mainPackage, featurePackage, domainPackage, el);
                                    }
                                    else
                                    {
                                        SkrivFeature(g, mainPackage, featurePackage, domainPackage, el);
                                    }

                                }
                                else
                                {
                                    // Each further geometry gets a separate feature class tied to
                                    // the feature type's class by
                                    // SkrivUtvidetFeatureMedEgenGeometri.
                                    Log("INFO: Lager utvidet FeatureClass med egen geometri for : " + el.Name + " " + g.attributtnavn, "ArcGIS");
                                    SkrivUtvidetFeatureMedEgenGeometri(g, mainPackage, featurePackage, domainPackage, el);
                                }
                                i += 1;
                            }
                        }
                        else
                        {
                            // A feature type with no geometry still becomes a table, as an
                            // ObjectClass in the main package.
                            Log("INFO: Lager ObjectClass for featuretype uten geometri på: " + el.Name, "ArcGIS");
                            LagObjectClass(mainPackage, featurePackage, domainPackage, el);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log("Warning: " + ex.Message, "System");                    
                }
            }

            foreach (Package pkg in umlPackage.Packages)
            {
                LagObjektklasserForFeatureTyper(pkg, mainPackage, featurePackage, domainPackage);
            }
        }

        /// <summary>
        /// Creates ObjectClasses for non-abstract classes stereotyped type or datatype, compared in
        /// lower case, but only when the type must be its own table: it has an association or
        /// aggregation with "*" at either end, or it takes part in a generalization. All other
        /// types are not created here; SkrivAttributter copies their attributes into the class that
        /// uses them.
        /// </summary>
        private void LagObjektklasserForTyperOgDatatyper(Package valgtPakke,
                                                         Package package,
                                                         Package fetpkg,
                                                         Package dpkg)
        {
            LogDebug("Lager objektklasser for pakke: " + valgtPakke.Name, "System");

            foreach (Element el in valgtPakke.Elements)
            {
                LogDebug("Processing element: " + el.Name, "System");

                bool isClass = el.Type == "Class";
                bool isType = el.Stereotype.ToLower() == "type" || el.Stereotype.ToLower() == "datatype";
                bool isNotAbstract = el.Abstract == "0";
                
                string dbgstr = "Element: " + el.Name + " [type=" + el.Type + ", stereotype=" + el.Stereotype + ", abstract=" + el.Abstract;

                if (isClass && isNotAbstract && isType)
                {
                    bool harAssosiasjon = false;
                    bool harGeneralisering = false;

                    // The loop stops at the first connector that qualifies, so harAssosiasjon and
                    // harGeneralisering are never both true.
                    foreach (Connector c in el.Connectors)
                    {
                        if (c.MetaType == "Association" || c.MetaType == "Aggregation")
                        {
                            // An association with no "*" at either end is one-to-one or optional,
                            // which does not call for a table, so the search goes on with the next
                            // connector.
                            if (!c.ClientEnd.Cardinality.Contains("*") && !c.SupplierEnd.Cardinality.Contains("*"))
                                continue;

                            harAssosiasjon = true;
                            break;
                        }
                        else if (c.MetaType == "Generalization")
                        {
                            harGeneralisering = true;
                            break;
                        }
                    }

                    // A generalization in either direction counts, so both supertypes and subtypes
                    // get their own object class.
                    if (harAssosiasjon || harGeneralisering)
                    {
                        Log("INFO: Lager objektklasse for " + dbgstr, "ArcGIS");
                        LagObjectClass(package, fetpkg, dpkg, el);
                    }
                    else
                    {
                        string begrunnelse = "Er ikke del av et arvehierarki.";
                        if (!harAssosiasjon)
                            begrunnelse = "Blir forflatet, har ingen 1-til-mange assosiasjoner.";

                        LogDebug("Objektklasse blir _ikke_ opprettet for " + dbgstr + ". " + begrunnelse, "System");
                    }
                }
                else
                {
                    string begrunnelse = "Elementet ikke en klasse.";
                    if (!isNotAbstract)
                    {
                        begrunnelse = "Elementet er abstrakt.";
                    }
                    else if (!isType)
                    {
                        begrunnelse = "Elementer er ikk en datatype eller type.";
                    }

                    LogDebug("Objektklasse blir _ikke_ opprettet for " + dbgstr + ". " + begrunnelse, "System");
                }
            }

            foreach (Package pkg in valgtPakke.Packages)
            {
                LagObjektklasserForTyperOgDatatyper(pkg, package, fetpkg, dpkg);
            }
        }

        /// <summary>
        /// Creates an ArcGIS ObjectClass for a UML element, caches it with its Tag, adds OBJECTID
        /// and its index, then writes the element's attributes, including inherited and flattened
        /// ones, through SkrivAttributter.
        /// </summary>
        private void LagObjectClass(Package package,
                                    Package fetpkg,
                                    Package dpkg,
                                    Element el)
        {
            Element arcfeat = package.Elements.AddNew(ReplaceÆøå(el.Name), "Class");
            arcfeat.Stereotype = "ObjectClass";
            arcfeat.Gentype = "ArcGIS";
            // The UML ElementID in the Tag is what AddToElementCache and the relationship phase
            // use to connect the object class back to its source.
            arcfeat.Tag = el.ElementID.ToString();

            arcfeat.Update();
            AddToElementCache(arcfeat);
            package.Elements.Refresh();

            // System fields are added before the domain fields, so OBJECTID exists when
            // FinnPrimærNøkkel later searches the class for a key.
            AddSystemfieldsForObjectclass(ref arcfeat);
            SkrivAttributter(dpkg,
                             el,
                             arcfeat,
                             package,
                             fetpkg, "");
        }

        /// <summary>
        /// Adds the OBJECTID field with its required-field tags and an OBJECTID_IDX index to an
        /// object class, and points the class's OIDFieldName tag to the new field's GUID.
        /// </summary>
        private static void AddSystemfieldsForObjectclass(ref Element arcfeat)
        {
            // Lage systemfelt
            Attribute objectIdField = arcfeat.Attributes.AddNew("OBJECTID", "esriFieldTypeOID");
            objectIdField.Stereotype = "RequiredField";
            objectIdField.StereotypeEx = "ArcGIS::RequiredField";
            objectIdField.Update();
            foreach (AttributeTag tgv in objectIdField.TaggedValues)
            {
                if (tgv.Name == "DomainFixed")
                {
                    tgv.Value = "true";
                    tgv.Update();
                }
                else if (tgv.Name == "ModelName")
                {
                    tgv.Value = "OBJECTID";
                    tgv.Update();
                }
                else if (tgv.Name == "Length")
                {
                    tgv.Value = "4";
                    tgv.Update();
                }
                else if (tgv.Name == "Required")
                {
                    tgv.Value = "true";
                    tgv.Update();
                }
            }

            // Typed dynamic, so the stereotype members below are resolved at run time.
            dynamic indexOfObjectIdField = arcfeat.Attributes.AddNew("OBJECTID_IDX", "");
            indexOfObjectIdField.Stereotype = "AttributeIndex";
            indexOfObjectIdField.StereotypeEx = "ArcGIS::AttributeIndex";
            indexOfObjectIdField.Update();
            // tag index

            foreach (TaggedValue tv in arcfeat.TaggedValues)
            {
                // Only a tag already present on the class is set; the field is referenced by its
                // AttributeGUID, not by its name.
                if (tv.Name == "OIDFieldName")
                {
                    tv.Value = objectIdField.AttributeGUID.ToString();
                    tv.Update();
                }
            }
            arcfeat.Attributes.Refresh();
            arcfeat.Update();
        }

        /// <summary>
        /// Creates an attribute with a null default; the other overloads build on this one or on
        /// the overload with a default.
        /// </summary>
        private Attribute CreateAttributeOnElement(Element element, string name, string type, string stereotype, string stereotypeEx)
        {
            return CreateAttributeOnElement(element, name, type, stereotype, stereotypeEx, (string)null);
        }

        /// <summary>
        /// Adds the attribute, sets stereotype, extended stereotype and default, and saves it with
        /// Update before returning it, so callers can read its AttributeGUID at once.
        /// </summary>
        private Attribute CreateAttributeOnElement(Element element, string name, string type, string stereotype, string stereotypeEx, string defaultValue)
        {
            Attribute att = element.Attributes.AddNew(name, type);
            att.Stereotype = stereotype;
            att.StereotypeEx = stereotypeEx;
            att.Default = defaultValue;
            att.Update();
            return att;
        }
        
        /// <param name="taggedValues">Nøkkel-verdi-par som skal settes på den tagged values på attributtet.</param>
        private Attribute CreateAttributeOnElement(Element element,
                                                   string name,
                                                   string type,
                                                   string stereotype,
                                                   string stereotypeEx,
                                                   string defaultValue,
                                                   Dictionary<string, string> taggedValues)
        {
            // Tags are set after the attribute is saved; AddTaggedValues only changes tags that
            // already exist on the attribute.
            var att = CreateAttributeOnElement(element, name, type, stereotype, stereotypeEx, defaultValue);
            AddTaggedValues(att.TaggedValues, taggedValues);
            return att;
        }

        /// <param name="taggedValues">Nøkkel-verdi-par som skal settes på den tagged values på attributtet.</param>
        private Attribute CreateAttributeOnElement(Element element,
                                                   string name,
                                                   string type,
                                                   string stereotype,
                                                   string stereotypeEx,
                                                   Dictionary<string, string> taggedValues)
        {
            // Same as the overload with a default value, but the default stays null.
            var att = CreateAttributeOnElement(element, name, type, stereotype, stereotypeEx);
            AddTaggedValues(att.TaggedValues, taggedValues);
            return att;
        }

        /// <summary>
        /// This overload sets both the value and the notes of each matching tag, which the Shape
        /// field needs for its GeometryDef.
        /// </summary>
        private Attribute CreateAttributeOnElement(Element element,
                                                   string name,
                                                   string type,
                                                   string stereotype,
                                                   string stereotypeEx,
                                                   Dictionary<string, AttributeValueAndNotes> taggedValues)
        {
            var att = CreateAttributeOnElement(element, name, type, stereotype, stereotypeEx);
            AddTaggedValues(att.TaggedValues, taggedValues);
            return att;
        }

        /// <summary>
        /// Builds the text stored as notes on a Shape field's GeometryDef tag: four "key=value;"
        /// entries joined with Environment.NewLine and no trailing newline.
        /// </summary>
        private string CreateGeometryDefinition()
        {
            var def = new StringBuilder();
            def.Append("AvgNumPoints=0;");
            def.Append(Environment.NewLine);
            def.Append("HasM=false;");
            def.Append(Environment.NewLine);
            def.Append("HasZ=false;");
            def.Append(Environment.NewLine);
            def.Append("GridSize0=0;");

            return def.ToString();
        }

        /// <summary>
        /// Creates a feature class for one geometry of a feature type and links it one-to-one to
        /// the class that holds the type's attributes. The new class gets OBJECTID, Shape, their
        /// indexes, length and area fields as its geometry type requires, an OBJTYPE field holding
        /// the UML name and a foreign key to that class. It has no Tag and is not put in the name
        /// cache, so the relationship phases skip it.
        /// </summary>
        private void SkrivUtvidetFeatureMedEgenGeometri(Geometri geometri,
                                                        Package mainPackage,
                                                        Package featurePackage,
                                                        Package domainPackage,
                                                        Element el)
        {
            Attribute lengthAtt = null,
                      areaAtt = null;

            // The name comes from the geometry's SF_NAME-style value or "<type>_<attribute>", then
            // gets a running number if repeated and is cut to 31 characters.
            string navn = FinnFeatureNavnForUtvidetFeature(geometri, el);
            Element featureElement = featurePackage.Elements.AddNew(navn, "Class");
            featureElement.Stereotype = geometri.geometritype;
            featureElement.Gentype = "ArcGIS";

            featureElement.Update();

            // A second geometry class for the same UML element makes the dictionary Add throw; it
            // is caught here, so only the first geometry class of a feature type is used by
            // OpprettTopologi.
            try
            {
                AddToGeometryCache(featureElement, el.ElementID);
            }
            catch (Exception ex)
            {
                Log("Warning: AddToGeometryCache " + ex.Message, "System");                
            }
            featurePackage.Elements.Refresh();

            // The tag set matches the one AddSystemfieldsForObjectclass writes on object classes.
            Attribute objectIdFeld = CreateAttributeOnElement(featureElement, "OBJECTID", "esriFieldTypeOID", "RequiredField", "ArcGIS::RequiredField", new Dictionary<string, string>()
                                                                                                                                                       {
                                                                                                                                                           { "DomainFixed", "true" },
                                                                                                                                                           { "ModelName", "OBJECTID" },
                                                                                                                                                           { "Length", "4" },
                                                                                                                                                           { "Required", "true" }
                                                                                                                              });

            Attribute shapeField = CreateAttributeOnElement(featureElement, "Shape", "esriFieldTypeGeometry", "RequiredField", "ArcGIS::RequiredField", new Dictionary<string, AttributeValueAndNotes>()
                                                                                                                                                            {
                                                                                                                                                                { "GeometryDef", new AttributeValueAndNotes{Value="esriGeometryPolygon", Notes=CreateGeometryDefinition()} },
                                                                                                                                                                { "DomainFixed", new AttributeValueAndNotes{Value="true"} },
                                                                                                                                                                { "Required", new AttributeValueAndNotes{Value="true"} }
                                                                                            });

            Attribute idxOfIdField = CreateAttributeOnElement(featureElement, "OBJECTID_IDX", "", "AttributeIndex", "ArcGIS::AttributeIndex");
            Attribute idxOfShapeField = CreateAttributeOnElement(featureElement, "Shape_IDX", "", "SpatialIndex", "ArcGIS::SpatialIndex");
            
            // The geometry type is used directly as the stereotype, so it decides which measure
            // fields exist: Polyline gets Shape_Length, Polygon gets Shape_Length and Shape_Area,
            // anything else neither.
            if (featureElement.Stereotype == "Polyline" || featureElement.Stereotype == "Polygon")
            {
                lengthAtt = CreateAttributeOnElement(featureElement, "Shape_Length", "esriFieldTypeDouble", "RequiredField", "ArcGIS::RequiredField", new Dictionary<string, string>()
                                                                                                                                                     {
                                                                                                                                                         { "DomainFixed", "false" },
                                                                                                                                                         { "Length", "8" },
                                                                                                                                                         { "Required", "true" }
                                                                                    });
            }

            if (featureElement.Stereotype == "Polygon")
            {
                areaAtt = CreateAttributeOnElement(featureElement, "Shape_Area", "esriFieldTypeDouble", "RequiredField", "ArcGIS::RequiredField", new Dictionary<string, string>()
                                                                                                                                                  {
                                                                                                                                                      { "DomainFixed", "false" },
                                                                                                                                                      { "Length", "8" },
                                                                                                                                                      { "Required", "true" }
                                                                                                 });
            }


            // The class-level tags refer to the fields by GUID; the length and area entries are
            // added only when those fields were made.
            var arcFeatureTags = new Dictionary<string, string> { 
                { "OIDFieldName", objectIdFeld.AttributeGUID },
                { "ShapeFieldName", shapeField.AttributeGUID },
            };
            if (lengthAtt != null)
            {
                arcFeatureTags.Add("LengthFieldName", lengthAtt.AttributeGUID);
            }
            if (areaAtt != null)
            {
                arcFeatureTags.Add("AreaFieldName", areaAtt.AttributeGUID);
            }        
            AddTaggedValues(featureElement.TaggedValues, arcFeatureTags);
            // OBJTYPE is always added here, holding the feature type's UML name as default, unlike
            // SkrivFeature where it depends on UseSOSINamesAsFieldName.
            CreateAttributeOnElement(featureElement, "OBJTYPE", "esriFieldTypeString", "Field", "Field", el.Name, new Dictionary<string, string>
                                                                                                                  {
                                                                                                                      { "DomainFixed", "false" },
                                                                                                                      { "Length", "32" },
                                                                                                                      { "Required", "true" }
                                        });

            // The class holding the feature type's attributes is looked up by name, first in the
            // main package (split mode puts it there) and then in the feature dataset (where
            // SkrivFeature puts it).
            int element_classifier_Id = HentElementClassifierID(ReplaceÆøå(el.Name), mainPackage);
            if (element_classifier_Id == 0)
            {
                element_classifier_Id = HentElementClassifierID(ReplaceÆøå(el.Name), featurePackage);
            }

            Element ptFromElement = _repository.GetElementByID(element_classifier_Id);

            Connector conn;
            // The relationship goes from the new geometry class (supplier) to the attribute class
            // (client), one to one, with role names from the project's resources.
            conn = featureElement.Connectors.AddNew("Utvidelse", "Association");
            conn.Direction = "Source -> Destination";
            conn.SupplierEnd.Cardinality = "1";
            conn.SupplierEnd.Role = Properties.Resources.ArcGis_RelationExpandedWith;
            conn.ClientEnd.Cardinality = "1";
            conn.ClientEnd.Role = Properties.Resources.ArcGis_RelationPartOf;
            conn.Stereotype = "RelationshipClass";
            conn.StereotypeEx = "ArcGIS::RelationshipClass";
            conn.SupplierID = featureElement.ElementID;
            conn.ClientID = ptFromElement.ElementID;
            conn.Name = ReplaceÆøå(ptFromElement.Name) + ReplaceÆøå(featureElement.Name);
            // Names longer than 31 characters keep their last 31. Example: a 40-character name
            // gives Substring(9, 31).
            if (conn.Name.Length > 31)
            {
                conn.Name = conn.Name.Substring((conn.Name.Length - 31), 31);
            }

            conn.Update();
            featureElement.Connectors.Refresh();

            // The origin key is taken from the attribute class: LOKALID when a synchronizable
            // dataset is made and the class has one, otherwise OBJECTID.
            Attribute primaryKeyAtt = FinnPrimærNøkkel(ptFromElement);

            string fieldName = ptFromElement.Name;
            if (_settings.UseSOSINamesAsFieldName)
            {
                fieldName = fieldName.ToUpper();
            }

            // The key type follows only the CreateSynchronizableDataset setting here, not the type
            // of the found primary key as FinnFremmednøkkelType does.
            string foreignKeyFieldType = "esriFieldTypeInteger";
            if (_settings.CreateSynchronizableDataset)
            {
                foreignKeyFieldType = "esriFieldTypeGUID";
            }

            // The field is named after the attribute class plus "FKID" and cut to its last 31
            // characters when longer.
            string foreignKeyFieldName = ReplaceÆøå(fieldName) + "FKID";
            if (foreignKeyFieldName.Length > 31)
            {
                foreignKeyFieldName = foreignKeyFieldName.Substring(foreignKeyFieldName.Length - 31, 31);
            }

            var foreignKeyField = CreateAttributeOnElement(featureElement, foreignKeyFieldName, foreignKeyFieldType, "Field", "Field", new Dictionary<string, string> { { "Precision", "0" } });
            featureElement.Attributes.Refresh();

            // A connector without tagged values is reported on the ArcGIS tab, but the method goes
            // on.
            if (conn.TaggedValues.Count == 0)
            {
                _repository.WriteOutput("ArcGIS", "FEIL: Får ikke satt tagged values på relasjon " + conn.Name, 0);
            }

            // Without a primary key the relationship keeps no key tags; the error is reported and
            // the method stops here.
            if (primaryKeyAtt == null || foreignKeyField == null)
            {
                _repository.WriteOutput("ArcGIS", "FEIL: Får ikke satt tagged values på relasjon " + conn.Name + " mangler primærnøkkel eller fremmednøkkel", 0);
                return;
            }

            var arcRelationTags = new Dictionary<string, string> { 
                { "IsComposite", "true" }, 
                { "OriginPrimaryKey", primaryKeyAtt.AttributeGUID },
                { "OriginForeignKey", foreignKeyField.AttributeGUID },
            };
            AddTaggedValues(conn.TaggedValues, arcRelationTags);
        }

        /// <summary>
        /// Dictionary.Add throws when a geometry class is already stored for the same UML
        /// ElementID.
        /// </summary>
        private void AddToGeometryCache(Element arcFeatureTypeElement, int elementId)
        {
            _arcGeometryElementMappedWithUmlId.Add(elementId, arcFeatureTypeElement);
        }

        /// <summary>
        /// Sets the value of every tag in the collection whose name is a key in the dictionary.
        /// Tags are never created, so a key without a matching tag has no effect, and tags that are
        /// not in the dictionary keep their values.
        /// </summary>
        private void AddTaggedValues(Collection taggedValues, Dictionary<string, string> keyValuePairs)
        {
            foreach (dynamic tagValue in taggedValues)
            {
                string tagName = (string)tagValue.Name;
                if (keyValuePairs.ContainsKey(tagName))
                {
                    tagValue.Value = keyValuePairs[tagName];
                    tagValue.Update();
                }
            }
        }
        /// <summary>
        /// Same matching as the string overload, but writes both Value and Notes from each entry.
        /// </summary>
        private void AddTaggedValues(Collection taggedValues, Dictionary<string, AttributeValueAndNotes> keyValuePairs)
        {
            foreach (dynamic tagValue in taggedValues)
            {
                string tagName = (string)tagValue.Name;
                if (keyValuePairs.ContainsKey(tagName))
                {
                    tagValue.Value = keyValuePairs[tagName].Value;
                    tagValue.Notes = keyValuePairs[tagName].Notes;
                    tagValue.Update();
                }
            }
        }

        /// <summary>
        /// Uses the attribute's SF_NAME tagged value as the table name when it is not blank,
        /// otherwise "&lt;element&gt;_&lt;attribute&gt;" normalised by ReplaceÆøå. Example: element
        /// "Bygning" and attribute "adresse" give "Bygning_adresse".
        /// </summary>
        private string FinnFeatureNavnForEnTilMangeDatatype(Element element, Attribute attribute)
        {
            string featureNavn = GetTaggedValueFromAttribute(attribute, "SF_NAME");

            if (string.IsNullOrWhiteSpace(featureNavn))
            {
                featureNavn = ReplaceÆøå(element.Name + "_" + attribute.Name);
            }
            return featureNavn;
        }
         
        /// <summary>
        /// Unlike FinnFeatureNavnForEnTilMangeDatatype, this adds a running number and cuts the
        /// result to 31 characters, so repeated geometry names stay apart before the cut.
        /// </summary>
        private string FinnFeatureNavnForUtvidetFeature(Geometri geometri, Element el)
        {
            string featureNavn = geometri.TaggedValueSfName;
            if (string.IsNullOrWhiteSpace(featureNavn))
            {
                featureNavn = el.Name + "_" + geometri.attributtnavn;
            }
            featureNavn = ReplaceÆøå(featureNavn);
            featureNavn = LeggTilLopenummerForNavn(featureNavn);
            if (featureNavn.Length > 31)
            {
                featureNavn = featureNavn.Substring((featureNavn.Length - 31), 31);
            }
            return featureNavn;
        }

        /// <summary>
        /// Creates the main feature class of a feature type in the feature dataset, with OBJECTID,
        /// Shape, their indexes and the measure fields its geometry type needs, caches it under
        /// both the UML mapping and the geometry mapping, then writes the type's attributes into
        /// it.
        /// </summary>
        private void SkrivFeature(Geometri geometri, 
                                      Package package, 
                                      Package fetpkg,
                                      Package dpkg, 
                                      Element el)
        {
            Attribute lengthAtt = null,
                      areaAtt = null;

            string navn = el.Name;
            // A geometry not marked primary gets its attribute name appended to the class name.
            if (geometri.primær == false)
            {
                navn = navn + "_" + geometri.attributtnavn;
            }
            Element featureElement = fetpkg.Elements.AddNew(ReplaceÆøå(navn), "Class");
            featureElement.Stereotype = geometri.geometritype;
            featureElement.Gentype = "ArcGIS";

            // The name is cut to its last 31 characters before saving, and the cut name is what
            // AddToElementCache stores in the name cache.
            if (featureElement.Name.Length > 31)
            {
                featureElement.Name = featureElement.Name.Substring((featureElement.Name.Length - 31), 31);
            }
            featureElement.Tag = el.ElementID.ToString();

            featureElement.Update();
            // Cached in both mappings, so the class serves as the relationship end for the UML
            // element and as its geometry class for topologies.
            AddToElementCache(featureElement);
            AddToGeometryCache(featureElement, el.ElementID);
            fetpkg.Elements.Refresh();
            
            Attribute objectIdFeld = featureElement.Attributes.AddNew("OBJECTID", "esriFieldTypeOID");
            objectIdFeld.Stereotype = "RequiredField";
            objectIdFeld.StereotypeEx = "ArcGIS::RequiredField";
            objectIdFeld.Update();
            foreach (AttributeTag tgv in objectIdFeld.TaggedValues)
            {
                if (tgv.Name == "DomainFixed")
                {
                    tgv.Value = "true";
                    tgv.Update();
                }
                else if (tgv.Name == "ModelName")
                {
                    tgv.Value = "OBJECTID";
                    tgv.Update();
                }
                else if (tgv.Name == "Length")
                {
                    tgv.Value = "4";
                    tgv.Update();
                }
                else if (tgv.Name == "Required")
                {
                    tgv.Value = "true";
                    tgv.Update();
                }
            }

            // tag index
            dynamic idxOfIdField = featureElement.Attributes.AddNew("OBJECTID_IDX", "");
            idxOfIdField.Stereotype = "AttributeIndex";
            idxOfIdField.StereotypeEx = "ArcGIS::AttributeIndex";
            idxOfIdField.Update();

            // The OBJECTID index points to the OBJECTID field by GUID through its Fields tag; only
            // the first tag named Fields is set.
            foreach (AttributeTag tv in idxOfIdField.TaggedValues)
            {
                if (tv.Name == "Fields")
                {
                    tv.Value = objectIdFeld.AttributeGUID;
                    tv.Update();
                    break;
                }
            }

            dynamic shapeField = featureElement.Attributes.AddNew("Shape", "esriFieldTypeGeometry");
            shapeField.Stereotype = "RequiredField";
            shapeField.StereotypeEx = "ArcGIS::RequiredField";
            shapeField.Update();

            foreach (AttributeTag tgv in shapeField.TaggedValues)
            {
                // GeometryDef gets the same text that CreateGeometryDefinition builds, with
                // "esriGeometryPolygon" as the value.
                if (tgv.Name == "GeometryDef")
                {
                    string geometryDef = "AvgNumPoints=0;";
                    geometryDef = geometryDef + Environment.NewLine + "HasM=false;";
                    geometryDef = geometryDef + Environment.NewLine + "HasZ=false;";
                    geometryDef = geometryDef + Environment.NewLine + "GridSize0=0;";
                    tgv.Notes = geometryDef;
                    tgv.Value = "esriGeometryPolygon";
                    tgv.Update();
                }
                else if (tgv.Name == "DomainFixed")
                {
                    tgv.Value = "true";
                    tgv.Update();
                }
                else if (tgv.Name == "Required")
                {
                    tgv.Value = "true";
                    tgv.Update();
                }
            }

            dynamic idxOfShapeField = featureElement.Attributes.AddNew("Shape_IDX", "");
            idxOfShapeField.Stereotype = "SpatialIndex";
            idxOfShapeField.StereotypeEx = "ArcGIS::SpatialIndex";
            idxOfShapeField.Update();

            // Polyline gets Shape_Length, Polygon gets Shape_Length and Shape_Area; the references
            // stay null otherwise, which the class tags below check.
            if (featureElement.Stereotype == "Polyline" || featureElement.Stereotype == "Polygon")
            {
                lengthAtt = featureElement.Attributes.AddNew("Shape_Length", "esriFieldTypeDouble");
                lengthAtt.Stereotype = "RequiredField";
                lengthAtt.StereotypeEx = "ArcGIS::RequiredField";
                lengthAtt.Update();
                foreach (AttributeTag atag in lengthAtt.TaggedValues)
                {
                    if (atag.Name == "DomainFixed")
                    {
                        atag.Value = "false";
                        atag.Update();
                    }
                    else if (atag.Name == "Length")
                    {
                        atag.Value = "8";
                        atag.Update();
                    }
                    else if (atag.Name == "Required")
                    {
                        atag.Value = "true";
                        atag.Update();
                    }
                }
            }

            if (featureElement.Stereotype == "Polygon")
            {
                areaAtt = featureElement.Attributes.AddNew("Shape_Area", "esriFieldTypeDouble");
                areaAtt.Stereotype = "RequiredField";
                areaAtt.StereotypeEx = "ArcGIS::RequiredField";
                areaAtt.Update();
                foreach (AttributeTag aatag in areaAtt.TaggedValues)
                {
                    if (aatag.Name == "DomainFixed")
                    {
                        aatag.Value = "false";
                        aatag.Update();
                    }
                    else if (aatag.Name == "Length")
                    {
                        aatag.Value = "8";
                        aatag.Update();
                    }
                    else if (aatag.Name == "Required")
                    {
                        aatag.Value = "true";
                        aatag.Update();
                    }
                }
            }

            // Each class-level field tag points to the matching field's GUID; LengthFieldName and
            // AreaFieldName stay unset when those fields were not made.
            foreach (TaggedValue tgv in featureElement.TaggedValues)
            {
                if (tgv.Name == "OIDFieldName")
                {
                    tgv.Value = objectIdFeld.AttributeGUID.ToString();
                    tgv.Update();
                }
                else if (tgv.Name == "ShapeFieldName")
                {
                    tgv.Value = shapeField.AttributeGUID.ToString();
                    tgv.Update();
                }
                else if (tgv.Name == "LengthFieldName")
                {
                    if (lengthAtt != null)
                    {
                        tgv.Value = lengthAtt.AttributeGUID.ToString();
                        tgv.Update();
                    }
                }
                else if (tgv.Name == "AreaFieldName")
                {
                    if (areaAtt != null)
                    {
                        tgv.Value = areaAtt.AttributeGUID.ToString();
                        tgv.Update();
                    }
                }
            }

            // OBJTYPE, holding the UML name as default, is only added when SOSI names are used as
            // field names.
            if (_settings.UseSOSINamesAsFieldName)
            {
                Attribute attOBJTYPE = featureElement.Attributes.AddNew("OBJTYPE", "esriFieldTypeString");
                attOBJTYPE.Stereotype = "Field";
                attOBJTYPE.StereotypeEx = "Field";
                attOBJTYPE.Default = el.Name;
                attOBJTYPE.Update();
                foreach (AttributeTag tgv in attOBJTYPE.TaggedValues)
                {
                    if (tgv.Name == "DomainFixed")
                    {
                        tgv.Value = "false";
                        tgv.Update();
                    }
                    else if (tgv.Name == "Length")
                    {
                        tgv.Value = "32";
                        tgv.Update();
                    }
                    else if (tgv.Name == "Required")
                    {
                        tgv.Value = "true";
                        tgv.Update();
                    }
                }
            }

            featureElement.Attributes.Refresh();

            // Attributes are written after all system fields exist, so the class's OBJECTID can
            // act as primary key for relationships made while writing them.
            SkrivAttributter(dpkg, el, featureElement, package, fetpkg, "");
        }

        /// <summary>
        /// Writes the fields of a UML element into an ArcGIS class. It first recurses into every
        /// supertype, so inherited fields come before the element's own. Each non-geometry
        /// attribute then becomes a plain field, a coded-value field, a separate table joined by a
        /// relationship, or the data type's own fields flattened into the same class, depending on
        /// its type and multiplicity.
        /// </summary>
        private void SkrivAttributter(Package dpkg, Element element, Element arcfeat, Package rootpackage, Package fetpkg, string arvFraObjekt)
        {
            LogDebug("Skriver attributter for elementet:" + element.Name, "System");            
            foreach (Connector c in element.Connectors)
            {
                if (c.MetaType == "Generalization")
                {
                    LogDebug("Fant generalisering til objektet med supplierId: " + c.SupplierID, "System");
                    try
                    {
                        Element supplierElement = _repository.GetElementByID(c.SupplierID);
                        // When the element is itself the supplier of a generalization, the
                        // looked-up supplier is the element, so the name check stops it from
                        // recursing into itself; only real supertypes are followed.
                        if (!element.Name.Equals(supplierElement.Name))
                        {
                            LogDebug("Arver: " + supplierElement.Name + " på " + element.Name, "System");
                            SkrivAttributter(dpkg, supplierElement, arcfeat,
                                             rootpackage, fetpkg, supplierElement.Name);
                        }
                    }
                    catch (Exception ex)
                    {
                        Log("ERROR: Couldn't find element on the connector supplier end with ID " + c.SupplierID + ". :" + ex.Message, "System");                        
                    }
                }
            }

            LogDebug(element.Attributes.Count + " attributter fra " + element.Name, "System");
            foreach (Attribute att in element.Attributes)
            {
                LogDebug("Attributt: " + att.Name + " " + att.Type + " på " + element.Name, "System");
                // Geometry attributes are left out here because the feature class's Shape field
                // already carries the geometry.
                if (!GeometryBuilder.IsGeometryType(att.Type.ToLower()))
                {
                    // An empty result means the type is not one of the simple types, so it is
                    // resolved as a code list or a classifier element instead.
                    string esriType = FinnEsriTypeForAttributt(att);

                    if (esriType == "")
                    {
                        // The lookup uses the normalised type name in _classifierIdCache, so it
                        // finds any cached ArcGIS element of that name, not only coded value
                        // domains; 0 means no match.
                        int classifierKodeliste = HentKodelisteClassifierID(ReplaceÆøå(att.Type), dpkg);
                        if (classifierKodeliste != 0)
                        {
                            // A multi-valued code list attribute becomes its own table when the
                            // setting is on, since one field cannot hold several codes.
                            if (_settings.CreateObjectClassesForDatatypesWithMultiplicityGreaterThanOne && IsMoreThanOne(att.UpperBound))
                            {
                                // A numeric upper bound above one is widened to "*" in the
                                // database, and a warning says so. Example: "0..3" is reported as
                                // becoming "0..*".
                                if (!att.UpperBound.Equals("*"))
                                {
                                    Log("Warning: The attribute [" + element.Name + "." + att.Name + "]'s multiplicity " +
                                    att.LowerBound + ".." + att.UpperBound + " will become " + att.LowerBound + "..* in the database.", "System");
                                }
                                // The new table is named from the UML element and attribute, and
                                // it is not given a running number.
                                string featureNavn = FinnFeatureNavnForEnTilMangeDatatype(element, att);

                                Element featureElement = rootpackage.Elements.AddNew(featureNavn, "Class");
                                featureElement.Stereotype = "ObjectClass";
                                featureElement.Gentype = "ArcGIS";
                                featureElement.Update();
                                rootpackage.Elements.Refresh();

                                AddSystemfieldsForObjectclass(ref featureElement);

                                Element codedValueKlasse = HentElementMedClassifierId(classifierKodeliste);
                                // When the cached element is a coded value domain the table gets
                                // one code field limited to one value; otherwise the table only
                                // records the attribute's classifier in its Tag.
                                if (codedValueKlasse.Stereotype.ToLower() == "codedvaluedomain")
                                {
                                    Attribute codedValueAttributt;
                                    if (_settings.UseSOSINamesAsFieldName)
                                    {
                                        codedValueAttributt = featureElement.Attributes.AddNew(HentSOSI_Navn(att), esriType);
                                    }
                                    else
                                    {
                                        codedValueAttributt = featureElement.Attributes.AddNew(ReplaceÆøå(att.Name), esriType);
                                    }

                                    codedValueAttributt.ClassifierID = classifierKodeliste;
                                    codedValueAttributt.Type = ReplaceÆøå(att.Type);
                                    codedValueAttributt.Stereotype = "Field";
                                    codedValueAttributt.StereotypeEx = "Field";
                                    codedValueAttributt.LowerBound = att.LowerBound;
                                    codedValueAttributt.UpperBound = "1";
                                    codedValueAttributt.Default = att.Default;
                                    codedValueAttributt.Alias = att.Name;
                                    codedValueAttributt.Update();
                                }
                                else
                                {
                                    // This Tag holds the classifier's ElementID, so
                                    // AddToElementCache is never called for this table and it does
                                    // not enter any mapping.
                                    featureElement.Tag = att.ClassifierID.ToString();
                                    featureElement.Update();
                                }
                                featureElement.Attributes.Refresh();
                                arcfeat.Attributes.Refresh();

                                // The relationship runs from the new table (supplier, 0..*) to the
                                // owning class (client, 1), and the foreign key goes on the new
                                // table.
                                Connector conn = arcfeat.Connectors.AddNew(featureNavn, "Association");
                                conn.Direction = "Source -> Destination";
                                conn.SupplierEnd.Cardinality = "0..*";
                                conn.SupplierEnd.Role = ReplaceÆøå(att.Name);
                                conn.ClientEnd.Cardinality = "1";
                                conn.ClientEnd.Role = ReplaceÆøå(arcfeat.Name);
                                conn.Stereotype = "RelationshipClass";
                                conn.StereotypeEx = "ArcGIS::RelationshipClass";
                                conn.SupplierID = featureElement.ElementID;
                                conn.ClientID = arcfeat.ElementID;
                                conn.Update();
                                arcfeat.Connectors.Refresh();

                                // The owning class's OBJECTID, or its LOKALID in a synchronizable
                                // dataset, is the key the new table refers to.
                                Attribute primaryKeyAtt = FinnPrimærNøkkel(arcfeat);

                                if (primaryKeyAtt == null)
                                {
                                    LogDebug("Finner ikke primærnøkkel på " + arcfeat.Name, "System");
                                }

                                // With UseRoleNameAsForeignKey the client role, which is the
                                // owning class's normalised name, gives the key name; a blank role
                                // keeps the class name.
                                string fieldName = arcfeat.Name;
                                if (_settings.UseRoleNameAsForeignKey)
                                {
                                    var roleName = conn.ClientEnd.Role.Replace(" ", "_");
                                    if (!string.IsNullOrWhiteSpace(roleName))
                                    {
                                        fieldName = roleName;
                                    }
                                }

                                if (_settings.UseSOSINamesAsFieldName)
                                {
                                    fieldName = fieldName.ToUpper();
                                }

                                // The key type is GUID only when the owning class's key is a
                                // GlobalID field in a synchronizable dataset, otherwise integer.
                                var foreignKeyFieldType = FinnFremmednøkkelType(primaryKeyAtt.Type);
                                Attribute foreignKeyAttribute = featureElement.Attributes.AddNew(ReplaceÆøå(fieldName) + "FKID", foreignKeyFieldType);
                                foreignKeyAttribute.Stereotype = "Field";
                                foreignKeyAttribute.StereotypeEx = "Field";
                                foreignKeyAttribute.Update();
                                featureElement.Attributes.Refresh();
                                foreach (AttributeTag attgTv in foreignKeyAttribute.TaggedValues)
                                {
                                    if (attgTv.Name == "Precision")
                                    {
                                        attgTv.Value = "0";
                                        attgTv.Update();
                                    }
                                }

                                if (conn.TaggedValues.Count == 0)
                                {
                                    LogDebug("FEIL: Får ikke satt tagged values på relasjon " + conn.Name, "ArcGIS");
                                }
                                foreach (ConnectorTag ctv in conn.TaggedValues)
                                {
                                    if (ctv.Name == "OriginPrimaryKey")
                                    {
                                        ctv.Value = primaryKeyAtt.AttributeGUID.ToString();
                                        ctv.Update();
                                    }
                                    if (ctv.Name == "OriginForeignKey")
                                    {
                                        ctv.Value = foreignKeyAttribute.AttributeGUID.ToString();
                                        ctv.Update();
                                    }
                                    if (ctv.Name == "IsComposite")
                                    {
                                        ctv.Value = "true";
                                        ctv.Update();
                                    }
                                }


                            }
                            else // not create object classes on datatype
                            {
                                // A single-valued code list attribute becomes one field on the
                                // class whose ClassifierID points to the domain; the two branches
                                // differ only in the field name.
                                if (_settings.UseSOSINamesAsFieldName)
                                {
                                    Attribute codedValueAttribute = arcfeat.Attributes.AddNew(HentSOSI_Navn(att), esriType);
                                    codedValueAttribute.ClassifierID = classifierKodeliste;
                                    codedValueAttribute.Type = ReplaceÆøå(att.Type);
                                    codedValueAttribute.Stereotype = "Field";
                                    codedValueAttribute.StereotypeEx = "Field";
                                    codedValueAttribute.LowerBound = att.LowerBound;
                                    codedValueAttribute.UpperBound = att.UpperBound;
                                    codedValueAttribute.Default = att.Default;
                                    codedValueAttribute.Alias = att.Name;
                                    codedValueAttribute.Update();
                                }
                                else
                                {
                                    Attribute codedValueAttribute = arcfeat.Attributes.AddNew(ReplaceÆøå(att.Name), esriType);
                                    codedValueAttribute.ClassifierID = classifierKodeliste;
                                    codedValueAttribute.Type = ReplaceÆøå(att.Type);
                                    codedValueAttribute.Stereotype = "Field";
                                    codedValueAttribute.StereotypeEx = "Field";
                                    codedValueAttribute.LowerBound = att.LowerBound;
                                    codedValueAttribute.UpperBound = att.UpperBound;
                                    codedValueAttribute.Default = att.Default;
                                    codedValueAttribute.Alias = att.Name;
                                    codedValueAttribute.Update();
                                }
                            }
                        }
                        else if (att.ClassifierID != 0)
                        {
                            // The classifier is read from the element cache or, failing that, from
                            // the repository.
                            Element classifierElementNode = HentElementMedClassifierId(att.ClassifierID);
                            if (_settings.CreateObjectClassesForDatatypesWithMultiplicityGreaterThanOne && IsMoreThanOne(att.UpperBound))
                            {
                                if (!att.UpperBound.Equals("*"))
                                {
                                    Log("Warning: The attribute [" + element.Name + "." + att.Name + "]'s multiplicity " +
                                    att.LowerBound + ".." + att.UpperBound + " will become " + att.LowerBound + "..* in the database.", "System");
                                }

                                // A multi-valued data type attribute gets its own ObjectClass
                                // built from the data type, with the data type's fields written
                                // into it.
                                LagObjectClass(rootpackage, fetpkg, dpkg, classifierElementNode);

                                // The new object class is found by the normalised type name in the
                                // root package; if that name was already cached, the class found
                                // is the earlier one.
                                int classifier_id = HentElementClassifierID(ReplaceÆøå(att.Type), rootpackage);
                                Element featureElement = HentElementMedClassifierId(classifier_id);

                                string featureNavn = FinnFeatureNavnForEnTilMangeDatatype(arcfeat, att);

                                Connector conn = arcfeat.Connectors.AddNew(featureNavn, "Association");
                                conn.Direction = "Source -> Destination";
                                conn.SupplierEnd.Cardinality = "0..*";
                                conn.SupplierEnd.Role = ReplaceÆøå(att.Name);
                                conn.ClientEnd.Cardinality = "1";
                                conn.ClientEnd.Role = ReplaceÆøå(arcfeat.Name);
                                conn.Stereotype = "RelationshipClass";
                                conn.StereotypeEx = "ArcGIS::RelationshipClass";
                                conn.SupplierID = featureElement.ElementID;
                                conn.ClientID = arcfeat.ElementID;
                                conn.Update();
                                arcfeat.Connectors.Refresh();

                                Attribute primaryKeyAtt = FinnPrimærNøkkel(arcfeat);

                                if (primaryKeyAtt == null)
                                {
                                    LogDebug("Finner ikke primærnøkkel på " + arcfeat.Name, "System");
                                }

                                string fieldName = arcfeat.Name;
                                if (_settings.UseRoleNameAsForeignKey)
                                {
                                    string roleName = conn.ClientEnd.Role.Replace(" ", "_");
                                    if (!string.IsNullOrWhiteSpace(roleName))
                                    {
                                        fieldName = roleName;
                                    }
                                }

                                if (_settings.UseSOSINamesAsFieldName)
                                {
                                    fieldName = fieldName.ToUpper();
                                }

                                var foreignKeyFieldType = FinnFremmednøkkelType(primaryKeyAtt.Type);

                                Attribute foreignKeyAttribute = featureElement.Attributes.AddNew(ReplaceÆøå(fieldName) + "FKID", foreignKeyFieldType);
                                foreignKeyAttribute.Stereotype = "Field";
                                foreignKeyAttribute.StereotypeEx = "Field";
                                foreignKeyAttribute.Update();
                                featureElement.Attributes.Refresh();
                                foreach (AttributeTag attgTv in foreignKeyAttribute.TaggedValues)
                                {
                                    if (attgTv.Name == "Precision")
                                    {
                                        attgTv.Value = "0";
                                        attgTv.Update();
                                    }
                                }

                                if (conn.TaggedValues.Count == 0)
                                {
                                    LogDebug("FEIL: Får ikke satt tagged values på relasjon " + conn.Name, "ArcGIS");
                                }
                                foreach (ConnectorTag ctv in conn.TaggedValues)
                                {
                                    if (ctv.Name == "OriginPrimaryKey")
                                    {
                                        ctv.Value = primaryKeyAtt.AttributeGUID.ToString();
                                        ctv.Update();
                                    }
                                    if (ctv.Name == "OriginForeignKey")
                                    {
                                        ctv.Value = foreignKeyAttribute.AttributeGUID.ToString();
                                        ctv.Update();
                                    }
                                    if (ctv.Name == "IsComposite")
                                    {
                                        ctv.Value = "true";
                                        ctv.Update();
                                    }
                                }
                            }
                            else
                            {
                                // A single-valued data type is flattened: its attributes, and
                                // those of its supertypes, are written into the same class, with
                                // no separate table.
                                SkrivAttributter(dpkg, classifierElementNode, arcfeat, rootpackage, fetpkg, "");
                            }

                        }
                        else
                        {
                            // An attribute whose type is neither simple, a cached name, nor linked
                            // to a classifier is reported as not properly connected and gets no
                            // field.
                            LogDebug(att.Type + " på " + element.Name + " er ikke riktig tilkoblet", "ArcGIS");
                            Log("FEIL: " + att.Type + " på " + element.Name + " er ikke riktig tilkoblet", "ArcGIS");
                        }
                    }
                    else if (_settings.CreateObjectClassesForDatatypesWithMultiplicityGreaterThanOne && IsMoreThanOne(att.UpperBound))
                    {
                        LogDebug("TODO: " + att.Type + " på " + element.Name + " er ikke realisert", "ArcGIS");
                    }
                    else
                    {
                        // The field name is the SOSI name when that setting is on, otherwise the
                        // normalised attribute name; the original name is kept as alias.
                        string attName = _settings.UseSOSINamesAsFieldName ? HentSOSI_Navn(att) : ReplaceÆøå(att.Name);
                        Attribute newAtt = arcfeat.Attributes.AddNew(attName, esriType);
                        newAtt.Stereotype = "Field";
                        newAtt.StereotypeEx = "Field";
                        newAtt.LowerBound = att.LowerBound;
                        newAtt.UpperBound = att.UpperBound;
                        newAtt.Default = att.Default;
                        newAtt.Alias = att.Name;
                        newAtt.Update();

                        // Adds a GlobalIDFieldName tagged value to the new field before the
                        // field's tags are set.
                        newAtt.TaggedValues.AddNew("GlobalIDFieldName", "");
                        foreach (AttributeTag tgv in newAtt.TaggedValues)
                        {
                            string tgvVal = null;
                            if (tgv.Name == "DomainFixed")
                            {
                                tgvVal = "false";
                            }
                            else if (tgv.Name == "ModelName")
                            {
                                tgvVal = att.Name;
                            }
                            else if (tgv.Name == "Precision")
                            {
                                // Integer fields get precision 0; Real fields get precision 9 and
                                // scale 2; other types leave these tags unchanged.
                                if (att.Type.ToLower() == "integer")
                                {
                                    tgvVal = "0";
                                }
                                else if (att.Type.ToLower() == "real")
                                {
                                    tgvVal = "9";
                                }
                            }
                            else if (tgv.Name == "Scale")
                            {
                                if (att.Type.ToLower() == "real")
                                {
                                    tgvVal = "2";
                                }
                            }
                            else if (tgv.Name == "Length")
                            {
                                // String-like types take their length from SOSI_Lengde or Length,
                                // and "0", meaning none found, leaves the tag untouched; Boolean
                                // gets length 1.
                                if (att.Type.ToLower() == "characterstring" || att.Type.ToLower() == "link" || att.Type.ToLower() == "uri")
                                {
                                    string attLengde = HentAttributtLengde(att);
                                    if (attLengde != "0")
                                    {
                                        tgvVal = attLengde;
                                    }
                                }
                                else if (att.Type.ToLower() == "boolean")
                                {
                                    tgvVal = "1";
                                }
                            }
                            
                            if (tgvVal != null)
                            {
                                tgv.Value = tgvVal;
                                tgv.Update();
                            }
                        }
                    }


                }

                if (att.Name.Length > 31)
                {
                    att.Name = att.Name.Substring((att.Name.Length - 31), 31);
                }

            }
        }

        /// <summary>
        /// Tells whether an upper bound allows more than one value. Any "*" counts, and so does a
        /// whole number above one. Examples: "*" and "0..*" give true, "2" gives true, "1" gives
        /// false, and "1..2" gives false because it does not parse as a number.
        /// </summary>
        private bool IsMoreThanOne(string p)
        {
            bool flerverdi = false;
            if (p.Contains("*"))
            {
                flerverdi = true;
            }
            else
            {
                int number;
                bool result = Int32.TryParse(p, out number);
                if (result && number > 1)
                {
                    flerverdi = true;
                }
            }
            return flerverdi;
        }

        /// <summary>
        /// Maps a UML attribute type to an ArcGIS field type, comparing in lower case. An attribute
        /// named lokalid becomes a GlobalID field in a synchronizable dataset; an unknown type
        /// gives "", which SkrivAttributter reads as a code list or classifier type.
        /// </summary>
        private string FinnEsriTypeForAttributt(Attribute att)
        {
            string esriType = "";
            // The name test is case-insensitive, so "lokalId" and "LOKALID" both match.
            if (att.Name.ToLower() == "lokalid" && _settings.CreateSynchronizableDataset)
            {
                esriType = "esriFieldTypeGlobalID";
            }

            string dataType = att.Type.ToLower();
            if (string.IsNullOrWhiteSpace(esriType))
            {
                switch (dataType)
                {
                    case "characterstring":
                        esriType = "esriFieldTypeString";
                        break;
                    case "integer":
                        esriType = "esriFieldTypeInteger";
                        break;
                    case "real":
                        esriType = "esriFieldTypeDouble";
                        break;
                    case "date":
                        esriType = "esriFieldTypeDate";
                        break;
                    case "datetime":
                        esriType = "esriFieldTypeDate";
                        break;
                    case "boolean":
                        esriType = "esriFieldTypeSmallInteger";
                        break;
                    case "link":
                        esriType = "esriFieldTypeString";
                        break;
                    case "uri":
                        esriType = "esriFieldTypeString";
                        break;
                }
            }
            return esriType;
        }

        /// <summary>
        /// Creates one ArcGIS relationship between two ArcGIS elements from the cardinalities of a
        /// UML connector, skipping pairs already made. The cardinalities choose the builder: 1 and
        /// 1 gives one-to-one, "*" on both ends gives many-to-many through a link table, "*" on the
        /// supplier gives one-to-many with the key on the supplier, and anything else gives the
        /// reversed one-to-many with the key on the client.
        /// </summary>
        private void LagNyArcGISRelasjon(Connector connector,
                                         Element supplierElement,
                                         Element clientElement,
                                         string opprinneligConnectorNavn)
        {
            LogDebug(string.Format("Lag ny ArcGIS relasjon: {0} -> {1} [{2}..{3}]",
                                         supplierElement.Name,
                                         clientElement.Name,
                                         connector.SupplierEnd.Cardinality,
                                         connector.ClientEnd.Cardinality), "System");

            // The key joins supplier role, both element names, client role and connector name; the
            // second test swaps only the element names, so the same pair in the other order is
            // also caught. Example: roles "eier" and "eiendom" between "Bygning" and "Person" with
            // no name give "eierBygningPersoneiendom" and the swapped "eierPersonBygningeiendom".
            if (_behandletRelasjon.ContainsKey(connector.SupplierEnd.Role + supplierElement.Name + clientElement.Name + connector.ClientEnd.Role + opprinneligConnectorNavn) ||
                _behandletRelasjon.ContainsKey(connector.SupplierEnd.Role + clientElement.Name + supplierElement.Name + connector.ClientEnd.Role + opprinneligConnectorNavn))
            {
                // no-op (jump out of function, hopp over)
                LogDebug("Allerede behandlet relasjon! hopper over", "System");
                return;
            }
            // Only the forward key is stored; the swapped test above covers the reverse order.
            _behandletRelasjon.Add(connector.SupplierEnd.Role + supplierElement.Name + clientElement.Name + connector.ClientEnd.Role + opprinneligConnectorNavn, true);

            int arcsId = supplierElement.ElementID;
            int arccId = clientElement.ElementID;

            // Der ClientEnd.Cardinality og SupplierEnd.Cardinality er like betyr det at vi må lage relasjonsklasse mellom klassene
            string supplierMulti = connector.SupplierEnd.Cardinality;
            string clientMulti = connector.ClientEnd.Cardinality;
            Element tmpchild = _repository.GetElementByID(arcsId);
            Element tmpparent = _repository.GetElementByID(arccId);
            // Cardinalities are compared as raw text, so "1..1" does not count as "1" here and
            // falls through to the later branches.
            if (supplierMulti == "1" && clientMulti == "1")
            {
                LagEnTilEnArcGISConnector(connector,
                                          arcsId,
                                          arccId,
                                          opprinneligConnectorNavn);
            }
            else if (supplierMulti.Contains("*") && clientMulti.Contains("*"))
            {
                // Both ends contain "*", for example "0..*" and "1..*", so the pair is joined
                // through a link table in the feature dataset.
                LagMangeTilMangeArcGISConnector(connector,
                                                arcsId,
                                                arccId,
                                                _featurePackage,
                                                opprinneligConnectorNavn);
            }
            else if (supplierMulti.Contains("*") &&
                     (tmpchild != null && tmpchild.Name == supplierElement.Name))
            {
                // The supplier is re-read from the repository by its ElementID and its name
                // compared with the element passed in before the supplier side is treated as the
                // many side.
                LagEnTilMangeArcGISConnector(connector,
                                             arcsId,
                                             arccId,
                                             opprinneligConnectorNavn);
            }
            else
            {
                // Every remaining case, for example supplier "0..1" and client "1", puts the
                // foreign key on the client side.
                LagEnTilMangeSnuddArcGISConnector(connector,
                                                  arcsId,
                                                  arccId,
                                                  opprinneligConnectorNavn);
            }
        }

        /// <summary>
        /// Builds a one-to-one relationship class from the supplier's ArcGIS element (child) to the
        /// client's (parent) and adds a foreign-key field on the child that refers to the parent's
        /// primary key. Any exception is logged as an error and leaves the relationship as far as
        /// it was built.
        /// </summary>
        private void LagEnTilEnArcGISConnector(Connector connector,
                                               int arcsid,
                                               int arccid,
                                               string opprinneligConnectorNavn)
        {
            try
            {
                Element childElement = _repository.GetElementByID(arcsid);
                Element parentElement = _repository.GetElementByID(arccid);

                // The name is worked out before the connector is added, so it receives its running
                // number once.
                var navn = FinnConnectorNavn(connector, parentElement.Name, childElement.Name, opprinneligConnectorNavn);

                Connector childConnector = childElement.Connectors.AddNew(navn, "Association");
                childConnector.Direction = "Source -> Destination";
                childConnector.SupplierEnd.Cardinality = "1";
                childConnector.SupplierEnd.Role = ReplaceÆøå(connector.SupplierEnd.Role);
                childConnector.ClientEnd.Cardinality = "1";
                childConnector.ClientEnd.Role = ReplaceÆøå(connector.ClientEnd.Role);
                childConnector.Stereotype = "RelationshipClass";
                childConnector.StereotypeEx = "ArcGIS::RelationshipClass";
                childConnector.SupplierID = childElement.ElementID;
                childConnector.ClientID = parentElement.ElementID;
                childConnector.Update();
                childElement.Connectors.Refresh();

                // When the parent has no OBJECTID or LOKALID the result is null and the following
                // key steps throw into the catch, after the connector has been created.
                Attribute primaryKeyAtt = FinnPrimærNøkkel(parentElement);

                if (primaryKeyAtt == null)
                {
                    LogDebug("Finner ikke primærnøkkel på " + parentElement.Name, "System");
                }

                string fieldName = parentElement.Name;
                if (_settings.UseSOSINamesAsFieldName)
                {
                    fieldName = fieldName.ToUpper();
                }

                // The key type follows the parent key: GUID for a GlobalID key in a synchronizable
                // dataset, integer otherwise.
                var foreignKeyFieldType = FinnFremmednøkkelType(primaryKeyAtt.Type);

                Attribute foreignKeyAttribute = childElement.Attributes.AddNew(ReplaceÆøå(fieldName) + "FKID", foreignKeyFieldType);
                foreignKeyAttribute.Stereotype = "Field";
                foreignKeyAttribute.StereotypeEx = "Field";
                foreignKeyAttribute.Update();
                childElement.Attributes.Refresh();

                foreach (AttributeTag attgTv in foreignKeyAttribute.TaggedValues)
                {
                    if (attgTv.Name == "Precision")
                    {
                        attgTv.Value = "0";
                        attgTv.Update();
                    }
                }

                if (childConnector.TaggedValues.Count == 0)
                {
                    _repository.WriteOutput("ArcGIS", "FEIL: Får ikke satt tagged values på relasjon " + childConnector.Name, 0);
                }

                var arcRelationTags = new Dictionary<string, string> { 
                    { "IsComposite", "true" }, 
                    { "OriginPrimaryKey", primaryKeyAtt.AttributeGUID },
                    { "OriginForeignKey", foreignKeyAttribute.AttributeGUID },
                };
                AddTaggedValues(childConnector.TaggedValues, arcRelationTags);
            }
            catch (Exception ex)
            {
                Log("ERROR: LagEnTilEnArcGISConnector " + ex.Message, "System");                
            }

        }

        /// <summary>
        /// Builds a many-to-many relationship: a connector from the supplier's ArcGIS element to
        /// the client's, plus a link table in the given package holding one foreign key to each
        /// side. The connector is tied to the table through its TransitionEvent and tagged with
        /// origin and destination keys.
        /// </summary>
        private void LagMangeTilMangeArcGISConnector(Connector connector, 
                                                     int arcsid,
                                                     int arccid,
                                                     Package fetpkg, 
                                                     string opprinneligConnectorNavn)
        {
            try
            {
                Element childElement = _repository.GetElementByID(arcsid);
                Element parentElement = _repository.GetElementByID(arccid);

                Connector childConnector = childElement.Connectors.AddNew(connector.Name, "Association");

                childConnector.Name = FinnConnectorNavn(connector, parentElement.Name, childElement.Name, opprinneligConnectorNavn);

                childConnector.Direction = "Bi-Directional";
                childConnector.SupplierEnd.Cardinality = connector.SupplierEnd.Cardinality;
                // Every branch sets "0..*", so the supplier end of a many-to-many relationship is
                // always "0..*" whatever the UML said.
                if (connector.SupplierEnd.Cardinality == "*")
                {
                    childConnector.SupplierEnd.Cardinality = "0..*";
                }
                else if (connector.SupplierEnd.Cardinality == "1..")
                {
                    childConnector.SupplierEnd.Cardinality = "0..*";
                }
                else if (connector.SupplierEnd.Cardinality == "1..*")
                {
                    childConnector.SupplierEnd.Cardinality = "0..*";
                }
                else
                {
                    childConnector.SupplierEnd.Cardinality = "0..*";
                }
                childConnector.SupplierEnd.Role = ReplaceÆøå(connector.SupplierEnd.Role);
                // As on the supplier end, every branch gives "0..*".
                if (connector.ClientEnd.Cardinality == "")
                {
                    childConnector.ClientEnd.Cardinality = "0..*";
                }
                else if (connector.ClientEnd.Cardinality == "1..")
                {
                    childConnector.ClientEnd.Cardinality = "0..*";
                }
                else if (connector.ClientEnd.Cardinality == "1..*")
                {
                    childConnector.ClientEnd.Cardinality = "0..*";
                }
                else
                {
                    childConnector.ClientEnd.Cardinality = "0..*";
                }
                childConnector.ClientEnd.Role = ReplaceÆøå(connector.ClientEnd.Role);
                childConnector.Stereotype = "RelationshipClass";
                childConnector.StereotypeEx = "ArcGIS::RelationshipClass";
                childConnector.SupplierID = childElement.ElementID;
                childConnector.ClientID = parentElement.ElementID;
                childConnector.Update();
                childElement.Connectors.Refresh();

                Attribute primaryKeyFromAtt = FinnPrimærNøkkel(parentElement);
                Attribute primaryKeyToAtt = FinnPrimærNøkkel(childElement);

                string fieldNameToElement = parentElement.Name;
                if (_settings.UseSOSINamesAsFieldName)
                {
                    fieldNameToElement = fieldNameToElement.ToUpper();
                }

                string fieldNameFromElement = childElement.Name;
                if (_settings.UseSOSINamesAsFieldName)
                {
                    fieldNameFromElement = fieldNameFromElement.ToUpper();
                }

                var tableName = childConnector.Name;
                if (tableName.Length > 31)
                {
                    tableName = tableName.Substring(tableName.Length - 31, 31);
                }
                // The link table is named after the relationship, cut to its last 31 characters,
                // and cached by name; it has no Tag, so it stays out of the UML mapping.
                Element linkTable = fetpkg.Elements.AddNew(tableName, "Class");
                linkTable.Stereotype = "RelationshipClass";
                linkTable.StereotypeEx = "ArcGIS::RelationshipClass";
                linkTable.Gentype = "ArcGIS";
                linkTable.Update();
                AddToElementCache(linkTable);
                fetpkg.Elements.Refresh();

                // TransitionEvent carries the link table's ElementID as text, which is how the
                // connector refers to its table; the start and end points are fixed values set on
                // every such connector.
                childConnector.TransitionEvent = linkTable.ElementID.ToString();
                childConnector.EndPointX = 552;
                childConnector.EndPointY = -229;
                childConnector.StartPointX = 331;
                childConnector.StartPointY = -260;
                childConnector.Subtype = "Class";
                childConnector.Update();

                string foreignKeyFromType = FinnFremmednøkkelType(primaryKeyFromAtt.Type);

                // Each key field on the link table is named after the side it refers to, plus
                // "FKID", and typed from that side's primary key.
                Attribute foreignKeyFromAttribute = linkTable.Attributes.AddNew(ReplaceÆøå(fieldNameToElement) + "FKID", foreignKeyFromType);
                foreignKeyFromAttribute.Stereotype = "Field";
                foreignKeyFromAttribute.StereotypeEx = "Field";
                foreignKeyFromAttribute.Update();
                linkTable.Attributes.Refresh();
                foreach (AttributeTag attgTv1 in foreignKeyFromAttribute.TaggedValues)
                {
                    if (attgTv1.Name == "Precision")
                    {
                        attgTv1.Value = "0";
                        attgTv1.Update();
                    }
                }

                string foreignKeyToType = FinnFremmednøkkelType(primaryKeyToAtt.Type);

                Attribute foreignKeyToAttribute = linkTable.Attributes.AddNew(ReplaceÆøå(fieldNameFromElement) + "FKID", foreignKeyToType);
                foreignKeyToAttribute.Stereotype = "Field";
                foreignKeyToAttribute.StereotypeEx = "Field";
                foreignKeyToAttribute.Update();
                linkTable.Attributes.Refresh();
                foreach (AttributeTag attgTv2 in foreignKeyToAttribute.TaggedValues)
                {
                    if (attgTv2.Name == "Precision")
                    {
                        attgTv2.Value = "0";
                        attgTv2.Update();
                    }
                }

                if (childConnector.TaggedValues.Count == 0)
                {
                    LogDebug("FEIL: Får ikke satt tagged values på relasjon " + childConnector.Name, "ArcGIS");
                }

                // Origin keys refer to the client's ArcGIS element, destination keys to the
                // supplier's.
                var arcRelationTags = new Dictionary<string, string> { 
                    { "OriginPrimaryKey", primaryKeyFromAtt.AttributeGUID },
                    { "OriginForeignKey", foreignKeyFromAttribute.AttributeGUID},
                    { "DestinationPrimaryKey", primaryKeyToAtt.AttributeGUID},
                    { "DestinationForeignKey", foreignKeyToAttribute.AttributeGUID},
                };
                AddTaggedValues(childConnector.TaggedValues, arcRelationTags);
            }
            catch (Exception ex)
            {
                Log("Warning: LagMangeTilMangeArcGISConnector " + ex.Message, "System");                
            }

        }

        /// <summary>
        /// Picks a relationship name: the given name, else the connector's SOSI_navn tag, else the
        /// client name followed by the supplier name, each normalised. A running number is then
        /// appended for repeats and the result cut to 31 characters. Example: no names, parent
        /// "Eiendom" and child "Bygning" give "EiendomBygning", then "EiendomBygning2" the second
        /// time.
        /// </summary>
        private string FinnConnectorNavn(Connector connector, 
                                         string clientNavn,
                                         string supplierNavn, 
                                         string opprinneligConnectorNavn)
        {
            string navn = ReplaceÆøå(opprinneligConnectorNavn);

            if (string.IsNullOrWhiteSpace(navn))
            {
                navn = GetTaggedValueFromCollection(connector.TaggedValues, "SOSI_navn");
                if (string.IsNullOrWhiteSpace(navn))
                {
                    navn = ReplaceÆøå(clientNavn) + ReplaceÆøå(supplierNavn);
                }
            }

            // The running number is added before shortening, so the counter tracks the full name.
            navn = LeggTilLopenummerForNavn(navn);
            navn = ForkortingAvConnectorNavn(navn);
            return navn;
        }

        /// <summary>
        /// Keeps the last 31 characters of a longer name; shorter names are returned unchanged.
        /// </summary>
        private string ForkortingAvConnectorNavn(string connectorNavn)
        {
            if (connectorNavn.Length > 31)
            {
                connectorNavn = connectorNavn.Substring((connectorNavn.Length - 31), 31);
            }
            return connectorNavn;
        }

        /// <summary>
        /// Makes repeated names distinct within a run by counting uses in _navnOversikt. Example:
        /// "Vei" is returned as "Vei" the first time, "Vei2" the second and "Vei3" the third.
        /// </summary>
        private string LeggTilLopenummerForNavn(string navn)
        {
            if (_navnOversikt.ContainsKey(navn))
            {
                int lopenummer = _navnOversikt[navn];
                lopenummer = lopenummer + 1;
                _navnOversikt[navn] = lopenummer;
                navn = navn + lopenummer.ToString();
            }
            else
            {
                _navnOversikt[navn] = 1;
            }
            return navn;
        }

        /// <summary>
        /// Builds a one-to-many relationship class in which the supplier's ArcGIS element is the
        /// many side (child) and the client's the one side (parent); the child gets a foreign key
        /// to the parent's primary key.
        /// </summary>
        private void LagEnTilMangeArcGISConnector(Connector connector,
                                                  int arcsid,
                                                  int arccid,
                                                  string opprinneligConnectorNavn)
        {
            try
            {
                Element childElement = _repository.GetElementByID(arcsid);
                Element parentElement = _repository.GetElementByID(arccid);

                Connector childConnector = childElement.Connectors.AddNew(connector.Name, "Association");

                childConnector.Name = FinnConnectorNavn(connector, parentElement.Name, childElement.Name, opprinneligConnectorNavn);

                childConnector.Direction = "Source -> Destination";
                childConnector.SupplierEnd.Cardinality = connector.SupplierEnd.Cardinality;
                // The child end always ends up as "0..*", whatever cardinality the UML gave.
                if (connector.SupplierEnd.Cardinality == "*")
                {
                    childConnector.SupplierEnd.Cardinality = "0..*";
                }
                else if (connector.SupplierEnd.Cardinality == "1..")
                {
                    childConnector.SupplierEnd.Cardinality = "0..*";
                }
                else if (connector.SupplierEnd.Cardinality == "1..*")
                {
                    childConnector.SupplierEnd.Cardinality = "0..*";
                }
                else
                {
                    childConnector.SupplierEnd.Cardinality = "0..*";
                }
                childConnector.SupplierEnd.Role = ReplaceÆøå(connector.SupplierEnd.Role);
                // The parent end always ends up as "1", whatever cardinality the UML gave.
                if (connector.ClientEnd.Cardinality == "")
                {
                    childConnector.ClientEnd.Cardinality = "1";
                }
                else if (connector.ClientEnd.Cardinality == "1")
                {
                    childConnector.ClientEnd.Cardinality = "1";
                }
                else if (connector.ClientEnd.Cardinality == "1..1")
                {
                    childConnector.ClientEnd.Cardinality = "1";
                }
                else
                {
                    childConnector.ClientEnd.Cardinality = "1";
                }
                childConnector.ClientEnd.Role = ReplaceÆøå(connector.ClientEnd.Role);
                childConnector.Stereotype = "RelationshipClass";
                childConnector.StereotypeEx = "ArcGIS::RelationshipClass";
                childConnector.SupplierID = childElement.ElementID;
                childConnector.ClientID = parentElement.ElementID;
                childConnector.Update();
                childElement.Connectors.Refresh();

                Attribute primaryKeyAtt = FinnPrimærNøkkel(parentElement);

                string fieldName = parentElement.Name;
                // With UseRoleNameAsForeignKey the parent's UML role, with spaces turned into
                // underscores, names the key field, unless it is blank.
                if (_settings.UseRoleNameAsForeignKey)
                {
                    string roleName = connector.ClientEnd.Role.Replace(" ", "_");
                    if (!string.IsNullOrWhiteSpace(roleName))
                    {
                        fieldName = roleName;
                    }
                }

                if (_settings.UseSOSINamesAsFieldName)
                {
                    fieldName = fieldName.ToUpper();
                }

                var foreignKeyFieldType = FinnFremmednøkkelType(primaryKeyAtt.Type);
                Attribute foreignKeyAttribute = childElement.Attributes.AddNew(ReplaceÆøå(fieldName) + "FKID", foreignKeyFieldType);
                foreignKeyAttribute.Stereotype = "Field";
                foreignKeyAttribute.StereotypeEx = "Field";
                foreignKeyAttribute.Update();
                childElement.Attributes.Refresh();
                foreach (AttributeTag attgTv in foreignKeyAttribute.TaggedValues)
                {
                    if (attgTv.Name == "Precision")
                    {
                        attgTv.Value = "0";
                        attgTv.Update();
                    }
                }

                if (childConnector.TaggedValues.Count == 0)
                {
                    LogDebug("FEIL: Får ikke satt tagged values på relasjon " + childConnector.Name, "ArcGIS");
                }
                foreach (ConnectorTag ctv in childConnector.TaggedValues)
                {
                    if (ctv.Name == "OriginPrimaryKey")
                    {
                        ctv.Value = primaryKeyAtt.AttributeGUID.ToString();
                        ctv.Update();
                    }
                    if (ctv.Name == "OriginForeignKey")
                    {
                        ctv.Value = foreignKeyAttribute.AttributeGUID.ToString();
                        ctv.Update();
                    }
                    if (ctv.Name == "IsComposite")
                    {
                        // IsComposite is set to "true" only when either end of the UML connector
                        // has an Aggregation value of 2; otherwise the tag keeps its value.
                        if (connector.SupplierEnd.Aggregation == 2 ||
                            connector.ClientEnd.Aggregation == 2)
                        {
                            ctv.Value = "true";
                            ctv.Update();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log("Warning: LagEnTilMangeArcGISConnector " + ex.Message, "System");                
            }

        }

        /// <summary>
        /// Returns the first attribute whose upper-cased name equals the given name, or null. The
        /// given name is not upper-cased, so callers pass it in capitals.
        /// </summary>
        private Attribute FinnAttributtMedNavn(Collection attributter, string navn)
        {
            Attribute attribute = null;
            foreach (Attribute att in attributter)
            {
                if (att.Name.ToUpper() == navn)
                {
                    attribute = att;
                    break;
                }
            }
            return attribute;
        }

        /// <summary>
        /// Builds a one-to-many relationship in which the client's ArcGIS element is the many side
        /// (child) and the supplier's the one side (parent), for connectors where the supplier end
        /// has no "*". The UML ends are swapped, so the child's end takes the client role and the
        /// parent's end the supplier role.
        /// </summary>
        private void LagEnTilMangeSnuddArcGISConnector(Connector connector,
                                                       int arcsid,
                                                       int arccid,
                                                       string opprinneligConnectorNavn)
        {
            try
            {
                // The IDs are read crosswise compared with LagEnTilMangeArcGISConnector, so the
                // foreign key lands on the client's element.
                Element childElement = _repository.GetElementByID(arccid);
                Element parentElement = _repository.GetElementByID(arcsid);

                Connector childConnector = childElement.Connectors.AddNew(connector.Name, "Association");

                childConnector.Name = FinnConnectorNavn(connector, parentElement.Name, childElement.Name, opprinneligConnectorNavn);

                childConnector.Direction = "Source -> Destination";
                // All branches give "0..*" for the child end.
                if (connector.ClientEnd.Cardinality == "*")
                {
                    childConnector.SupplierEnd.Cardinality = "0..*";
                }
                else if (connector.ClientEnd.Cardinality == "1..")
                {
                    childConnector.SupplierEnd.Cardinality = "0..*";
                }
                else if (connector.ClientEnd.Cardinality == "1..*")
                {
                    childConnector.SupplierEnd.Cardinality = "0..*";
                }
                else
                {
                    childConnector.SupplierEnd.Cardinality = "0..*";
                }
                childConnector.SupplierEnd.Role = ReplaceÆøå(connector.ClientEnd.Role);
                // All branches give "1" for the parent end.
                childConnector.ClientEnd.Cardinality = connector.SupplierEnd.Cardinality;
                if (connector.SupplierEnd.Cardinality == "1..")
                {
                    childConnector.ClientEnd.Cardinality = "1";
                }
                else if (connector.SupplierEnd.Cardinality == "1")
                {
                    childConnector.ClientEnd.Cardinality = "1";
                }
                else if (connector.SupplierEnd.Cardinality == "1..1")
                {
                    childConnector.ClientEnd.Cardinality = "1";
                }
                else
                {
                    childConnector.ClientEnd.Cardinality = "1";
                }
                childConnector.ClientEnd.Role = ReplaceÆøå(connector.SupplierEnd.Role);
                childConnector.Stereotype = "RelationshipClass";
                childConnector.StereotypeEx = "ArcGIS::RelationshipClass";
                childConnector.SupplierID = childElement.ElementID;
                childConnector.ClientID = parentElement.ElementID;
                childConnector.Update();
                childElement.Connectors.Refresh();

                Attribute primaryKeyAtt = FinnPrimærNøkkel(parentElement);

                string fieldName = parentElement.Name;
                if (_settings.UseRoleNameAsForeignKey)
                {
                    // The role name is taken from the parent's end, here the source supplier end.
                    string roleName = connector.SupplierEnd.Role.Replace(" ", "_");
                    if (!string.IsNullOrWhiteSpace(roleName))
                    {
                        fieldName = roleName;
                    }
                }

                if (_settings.UseSOSINamesAsFieldName)
                {
                    fieldName = fieldName.ToUpper();
                }

                var foreignKeyFieldType = FinnFremmednøkkelType(primaryKeyAtt.Type);
                Attribute foreignKeyAttribute = childElement.Attributes.AddNew(ReplaceÆøå(fieldName) + "FKID", foreignKeyFieldType);
                foreignKeyAttribute.Stereotype = "Field";
                foreignKeyAttribute.StereotypeEx = "Field";
                foreignKeyAttribute.Update();
                childElement.Attributes.Refresh();
                foreach (AttributeTag attgTv in foreignKeyAttribute.TaggedValues)
                {
                    if (attgTv.Name == "Precision")
                    {
                        attgTv.Value = "0";
                        attgTv.Update();
                    }
                }

                if (childConnector.TaggedValues.Count == 0)
                {
                    LogDebug("FEIL: Får ikke satt tagged values på relasjon " + childConnector.Name, "ArcGIS");
                }
                foreach (ConnectorTag ctv in childConnector.TaggedValues)
                {
                    if (ctv.Name == "OriginPrimaryKey")
                    {
                        ctv.Value = primaryKeyAtt.AttributeGUID.ToString();
                        ctv.Update();
                    }
                    if (ctv.Name == "OriginForeignKey")
                    {
                        ctv.Value = foreignKeyAttribute.AttributeGUID.ToString();
                        ctv.Update();
                    }
                    if (ctv.Name == "IsComposite")
                    {
                        if (connector.SupplierEnd.Aggregation == 2 ||
                            connector.ClientEnd.Aggregation == 2)
                        {
                            ctv.Value = "true";
                            ctv.Update();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log("ERROR: LagEnTilMangeSnuddArcGISConnector " + ex.Message, "System");                
            }
        }

        /// <summary>
        /// Returns "esriFieldTypeGUID" only when a synchronizable dataset is made and the
        /// referenced key is a GlobalID field; every other case gives "esriFieldTypeInteger".
        /// </summary>
        private string FinnFremmednøkkelType(string primærnøkkelType)
        {
            string foreignKeyFieldType = "esriFieldTypeInteger";
            if (_settings.CreateSynchronizableDataset &&
                primærnøkkelType == "esriFieldTypeGlobalID")
            {
                foreignKeyFieldType = "esriFieldTypeGUID";
            }
            return foreignKeyFieldType;
        }

        /// <summary>
        /// Chooses the key that foreign keys refer to: LOKALID when a synchronizable dataset is
        /// made and the element has it, otherwise OBJECTID. Returns null when neither is found.
        /// </summary>
        private Attribute FinnPrimærNøkkel(Element element)
        {
            Collection attributter = element.Attributes;
            Attribute primaryKeyAtt = FinnAttributtMedNavn(attributter, "OBJECTID");

            Attribute lokalidAttribute = null;

            if (_settings.CreateSynchronizableDataset)
            {
                lokalidAttribute = FinnAttributtMedNavn(attributter, "LOKALID");
                if (lokalidAttribute == null)
                {
                    LogDebug("ADVARSEL: LOKALID-attributt finnes ikke på element: " + element.Name, "ArcGIS");
                    LogDebug("ADVARSEL: LOKALID-attributt finnes ikke på element: " + element.Name, "System");
                }
            }

            // A missing LOKALID is only warned about, and OBJECTID is used in its place.
            return lokalidAttribute != null ? lokalidAttribute : primaryKeyAtt;
        }

        /// <summary>
        /// Reads the length from an SOSI_Lengde or Length tagged value, with the name compared in
        /// lower case; if several match, the last one wins, and "0" means no length was found.
        /// </summary>
        private string HentAttributtLengde(Attribute att)
        {
            string attLengde = "0";
            foreach (dynamic tgv in att.TaggedValues)
            {
                if (((string)tgv.Name).ToLower() == "sosi_lengde" || ((string)tgv.Name).ToLower() == "length")
                {
                    attLengde = (string)tgv.Value;
                }
            }
            return attLengde;
        }

        /// <summary>
        /// Finds the SOSI name of an attribute: its own sosi_navn tag, else the tag on its
        /// classifier element, else the attribute name with a warning on the ArcGIS tab. The result
        /// is normalised by ReplaceÆøå.
        /// </summary>
        private string HentSOSI_Navn(Attribute att)
        {
            string sosi_navn = att.Name;

            string tv = GetTaggedValueFromAttribute(att, "sosi_navn");
            if (!string.IsNullOrWhiteSpace(tv))
            {
                sosi_navn = tv;
            }
            // Attributtet har ikke en tagged value - let i datatypens tagged values
            else if (att.ClassifierID != 0)
            {
                Element classifier = _repository.GetElementByID(att.ClassifierID);

                string tv1 = GetTaggedValueFromCollection(classifier.TaggedValues, "sosi_navn");
                if (!string.IsNullOrWhiteSpace(tv1))
                {
                    sosi_navn = tv1;
                }
            }

            // The warning is also written when a tag exists but holds the attribute's own name,
            // since only the resulting text is compared.
            if (sosi_navn == att.Name)
            {
                _repository.WriteOutput("ArcGIS",
                                            "ADVARSEL: Mangler tagged value SOSI_navn på attributt: " + att.Name +
                                            ". Attributtnavnet blir brukt videre", 0);
            }
            return ReplaceÆøå(sosi_navn);
        }

        /// <summary>
        /// Looks up a code list's ArcGIS ElementID by normalised name in _classifierIdCache only,
        /// without searching the package; 0 means not cached and counts as a miss.
        /// </summary>
        private int HentKodelisteClassifierID(string datatypenavn, Package dpkg)
        {
            int classifierId = 0;

            if (_classifierIdCache.ContainsKey(datatypenavn))
            {
                classifierId = _classifierIdCache[datatypenavn];
                _cacheHit++;
            }
            else
            {
                LogDebug("Cache miss - kodeliste: " + datatypenavn, "System");
                _cacheMiss++;
            }
            return classifierId;
        }

        /// <summary>
        /// Looks in the element cache first and falls back to the repository; a failed repository
        /// lookup is logged and null is returned.
        /// </summary>
        private Element HentElementMedClassifierId(int classifierId)
        {
            Element element = null;
            if (_elementCache.ContainsKey(classifierId))
            {
                element = _elementCache[classifierId];
            }
            if (element == null)
            {
                LogDebug("Cache miss element med classifier id: " + classifierId, "System");

                try
                {
                    element = _repository.GetElementByID(classifierId);
                }
                catch (Exception ex)
                {
                    Log("Warning: HentElementMedClassifierId " + ex.Message, "System");                    
                }
            }
            return element;
        }

        /// <summary>
        /// Finds an element's ID by exact name: first in _classifierIdCache, then among the
        /// package's elements, then depth first through its subpackages. Each level that misses the
        /// cache adds one miss, and 0 means the name was found nowhere.
        /// </summary>
        private int HentElementClassifierID(string elementnavn, Package dpkg)
        {
            int classifierId = 0;

            if (_classifierIdCache.ContainsKey(elementnavn))
            {
                classifierId = _classifierIdCache[elementnavn];
                _cacheHit++;
            }
            else
            {
                LogDebug("Cache miss - element: " + elementnavn + ", pkg: " + dpkg.Name, "System");                        
                _cacheMiss++;

                foreach (Element element in dpkg.Elements)
                {
                    if (element.Name == elementnavn)
                    {
                        classifierId = element.ElementID;
                        break;
                    }
                }

                // Subpackage collections are refreshed before searching, so packages and elements
                // added during this run are seen.
                if (classifierId == 0)
                {
                    dpkg.Packages.Refresh();
                    foreach (Package pkg in dpkg.Packages)
                    {
                        pkg.Elements.Refresh();
                        classifierId = HentElementClassifierID(elementnavn, pkg);
                        if (classifierId != 0)
                            break;
                    }
                }

            }
            return classifierId;
        }

        /// <summary>
        /// Returns the ID of a direct subpackage with the given name, the last one if several
        /// match, or 0 when none does.
        /// </summary>
        private int HentPackageID(string pakkenavn, Package dpkg)
        {
            int pkgId = 0;

            foreach (Package pkg in dpkg.Packages)
            {
                if (pkg.Name == pakkenavn)
                {
                    pkgId = pkg.PackageID;
                }
            }
            return pkgId;
        }

        /// <summary>
        /// Collects the element's own geometry attributes first and then those inherited from every
        /// supertype.
        /// </summary>
        private List<Geometri> HentGeometrier(Element element)
        {
            var geometries = GeometryBuilder.GetGeometriesFromAttributes(element.Attributes, _repository);
            geometries.AddRange(HentGeometrierFraSupertyper(element));
            return geometries;
        }

        /// <summary>
        /// Climbs the generalization tree from the element to each supertype and gathers their
        /// geometry attributes, recursing so grandparent geometries are included after the
        /// parent's.
        /// </summary>
        private List<Geometri> HentGeometrierFraSupertyper(Element element)
        {
            var geometries = new List<Geometri>();
            LogDebug($"Fetching geometries from the supertype of {RepositoryUtil.GetElementNameWithAliasForPrinting(element)}", "System");
            foreach (Connector c in element.Connectors)
            {
                if (c.MetaType == "Generalization")
                {
                    try
                    {
                        Element supertypeElement = _repository.GetElementByID(c.SupplierID);
                        Element potentialSubtypeOfSupertype = _repository.GetElementByID(c.ClientID);
                        // Only generalizations where the element is the client lead to a
                        // supertype; those where it is the supplier lead down to subtypes and are
                        // skipped.
                        if (element.ElementID == potentialSubtypeOfSupertype.ElementID)
                        {
                            LogDebug($"Generalization found between {element.Name} -> {supertypeElement.Name}", "System");
                            List<Geometri> supertypeGeometries = GeometryBuilder.GetGeometriesFromAttributes(supertypeElement.Attributes, _repository);
                            var supertypeElementName = RepositoryUtil.GetElementNameWithAliasForPrinting(supertypeElement);
                            if (supertypeGeometries.Any())
                            {
                                geometries.AddRange(supertypeGeometries);
                                LogDebug($"Found geometries from attributes on element: {supertypeElementName}", "System");
                                foreach (var g in supertypeGeometries)
                                {
                                    LogDebug($"* {g.geometritype}", "System");
                                }
                            }
                            LogDebug($"Fetching inherited geometries for element{supertypeElementName}", "System");
                            geometries.AddRange(HentGeometrierFraSupertyper(supertypeElement));
                            LogDebug($"*** DONE Fetching inherited geometries for element{supertypeElementName}", "System");
                        }
                    }
                    catch (Exception ex)
                    {
                        LogDebug($"Exception while looking up generalization on element" +
                            $"{RepositoryUtil.GetElementNameWithAliasForPrinting(element)}: {ex.Message}", "System");
                        // The exception is rethrown after logging, so in
                        // LagObjektklasserForFeatureTyper the whole feature type is skipped with a
                        // warning.
                        throw;
                    }
                }
            }
            return geometries;
        }

        /// <summary>
        /// The category argument is ignored; every debug message goes to the "System" category of
        /// the base class.
        /// </summary>
        private void LogDebug(string message,
                              string category = "System")
        {
            base.LogDebug(message, "System");
        }

        #endregion

    }
}
