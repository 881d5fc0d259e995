/*
 * Builds the GeoServer configuration files for the package selected in the EA project tree. It
 * writes a workspace, a namespace and an app-schema data store, plus a feature type and a layer
 * file for each concrete class stereotyped featuretype. LagMappingfiler drives the run: it deletes
 * and recreates the workspace folder, writes the per-class files while walking the package, and
 * collects one FeatureTypeMapping per class into the mapping file. SkrivAttributter builds the
 * attribute mappings, recursing into data types, unions and supertypes, and hands associations to
 * the two SkrivAssosiasjon methods. The generated files refer to each other through ids built from
 * the xmlns prefix, so one call uses that prefix throughout.
 */
using Selberix.GISTools.Generators;
using System;
using System.Xml.Linq;
using System.Windows.Forms;
using System.IO;
using System.Collections.Generic;
using System.Text;

namespace Selberix.EA.Tools
{
    /// <summary>
    /// Holds the service address used for association xlink:href values and the two XML namespaces
    /// of the mapping file root; _repository is not declared here and comes from BaseGenerator.
    /// </summary>
    public class GeneratorGeoserverMappingfiler : BaseGenerator
    {
        /// <summary>
        /// Base address written into association xlink:href values; when it is empty, the hrefs
        /// become local '#' references to the linked gml id instead of GetFeature requests.
        /// </summary>
        string _geoserverUri;

        /// <summary>
        /// Namespace of the mapping file root element AppSchemaDataAccess, bound to the prefix 'as'
        /// by SetupNamespaces.
        /// </summary>
        readonly XNamespace _as = "http://www.geotools.org/app-schema";
        /// <summary>
        /// Schema instance namespace, needed only for the xsi:schemaLocation attribute on the
        /// mapping file root.
        /// </summary>
        readonly XNamespace _xsi = "http://www.w3.org/2001/XMLSchema-instance";

        /// <summary>
        /// The address is stored as given, and its Length is read when association hrefs are built.
        /// An empty string is the switch for local references, so callers pass empty rather than
        /// null.
        /// </summary>
        public GeneratorGeoserverMappingfiler(global::EA.Repository repository, string geoserverUri) : base(repository)
        {
            _geoserverUri = geoserverUri;
        }

        /// <summary>
        ///  Skriv feature type fil og layer definisjon.
        /// </summary>
        public string LagMappingfiler (string xmlns, string targetnamespace, string gmlIdPrefix, string xsdDoc, string host, string database, string skjema, string port, string bruker, string passord, string geoserverdatadir, bool sosi, string epsg, string proj, bool lokalid_mapping)
        {
            // Root folder that every file is written under; it is also the return value, so the
            // caller learns which folder was actually used.
            string datadir = "";

            //Hvis ikke oppgitt skal data ligge i katalogen til modellen.
            if (geoserverdatadir.Length == 0)
            {
                // Path.GetDirectoryName strips the file part, so a connection string of D\m.eap
                // gives D\geoserver; this works when the connection string is a file path.
                datadir = Path.GetDirectoryName(_repository.ConnectionString) + @"\geoserver";
            }
            else
            {
                datadir = geoserverdatadir;
            }

            // Every path hangs off datadir\workspaces\<xmlns>. With xmlns 'app', the mapping file
            // is datadir\workspaces\app\appDatastore\appFeatureType-mapping-file.xml, and the url
            // entry in datastore.xml must spell the same relative path.
            string namespacefil = datadir + @"\workspaces\" + xmlns + @"\namespace.xml";
            string workspacefil = datadir + @"\workspaces\" + xmlns + @"\workspace.xml";
            string datastorefil = datadir + @"\workspaces\" + xmlns + @"\" + xmlns + "Datastore" + @"\datastore.xml";
            string mappingfil = datadir + @"\workspaces\" + xmlns + @"\" + xmlns + "Datastore" + @"\" + xmlns + "FeatureType-mapping-file.xml";
            // Data store folder, ending in a backslash so that a class name can be appended
            // directly for each feature type folder.
            string datastoredir = datadir + @"\workspaces\" + xmlns + @"\" + xmlns + "Datastore" + @"\";

            //Slett katalog for workspace denne situasjonen.
            var workspacedir = Path.GetDirectoryName(workspacefil);

            // Removing the whole workspace folder first means files left by classes that were
            // dropped or renamed since an earlier run do not linger; everything below is written
            // fresh.
            if (Directory.Exists(workspacedir))
            {
                Directory.Delete(workspacedir, true);
            }
            //Opprett katalog for datastore.
            var datastorefildir = Path.GetDirectoryName(datastorefil);
            // CreateDirectory also creates the workspace folder above it, so the later saves of
            // workspace.xml and namespace.xml find their folder.
            if (!Directory.Exists(datastorefildir))
            {
                Directory.CreateDirectory(datastorefildir);
            }

            // Only elements of this package are mapped, so the selection in the project tree
            // decides what the run covers.
            global::EA.Package package = _repository.GetTreeSelectedPackage();

            // Collects one FeatureTypeMapping per qualifying class; after the loop it becomes the
            // typeMappings element of the mapping file.
            List<XElement> featuretypemappings = new List<XElement>();
            //Skriv layer og featuretype.
            foreach (global::EA.Element element in package.Elements)
            {
                // Abstract is compared as the string '0', and the stereotype is lower-cased, so
                // 'FeatureType' also matches. Abstract classes get no files of their own, but
                // their attributes can still reach concrete subclasses through the Generalization
                // branch of SkrivAttributter.
                if (element.Type == "Class" && element.Stereotype.ToLower() == "featuretype" && element.Abstract == "0")
                {
                    // Each feature type gets a folder named after the class inside the data store
                    // folder, and that folder holds featuretype.xml and layer.xml.
                    string featuretype = datastoredir + element.Name + @"\featuretype.xml";
                    string layer = datastoredir + element.Name + @"\layer.xml";

                    var featuretypedir = Path.GetDirectoryName(featuretype);
                    if (!Directory.Exists(featuretypedir))
                    {
                        Directory.CreateDirectory(featuretypedir);
                    }

                    // WKT text for the latLonBoundingBox crs. Only the three codes in the switch
                    // produce one; any other epsg leaves it empty, while srs and nativeBoundingBox
                    // still carry the code as given.
                    string rs = "";

                    // The match is exact and case-sensitive, so 'epsg:4326' falls through and
                    // leaves rs empty.
                    switch (epsg)
                    {
                        case "EPSG:4326":
                            rs = @"GEOGCS[""WGS 84"",";
                            rs = rs + @"   DATUM[""WGS_1984"",";
                            rs = rs + @"   SPHEROID[""WGS 84"",6378137,298.257223563,";
                            rs = rs + @"   AUTHORITY[""EPSG"",""7030""]],";
                            rs = rs + @"   AUTHORITY[""EPSG"",""6326""]],";
                            rs = rs + @"   PRIMEM[""Greenwich"",0,";
                            rs = rs + @"   AUTHORITY[""EPSG"",""8901""]],";
                            rs = rs + @"   UNIT[""degree"",0.01745329251994328,";
                            rs = rs + @"   AUTHORITY[""EPSG"",""9122""]],";
                            rs = rs + @"   AUTHORITY[""EPSG"",""4326""]]";
                            break;
                        case "EPSG:4258":
                            rs = @"GEOGCS[""ETRS89"",";
                            rs = rs + @"   DATUM[""European_Terrestrial_Reference_System_1989"",";
                            rs = rs + @"   SPHEROID[""GRS 1980"",6378137,298.257222101,";
                            rs = rs + @"   AUTHORITY[""EPSG"",""7019""]],";
                            rs = rs + @"   AUTHORITY[""EPSG"",""6258""]],";
                            rs = rs + @"   PRIMEM[""Greenwich"",0,";
                            rs = rs + @"   AUTHORITY[""EPSG"",""8901""]],";
                            rs = rs + @"   UNIT[""degree"",0.01745329251994328,";
                            rs = rs + @"   AUTHORITY[""EPSG"",""9122""]],";
                            rs = rs + @"   AUTHORITY[""EPSG"",""4258""]]";
                            break;
                        case "EPSG:25832":
                            rs = @"PROJCS[""ETRS89 / UTM zone 32N"",";
                            rs = rs + @"   GEOGCS[""ETRS89"",";
                            rs = rs + @"   DATUM[""European_Terrestrial_Reference_System_1989"",";
                            rs = rs + @"   SPHEROID[""GRS 1980"",6378137,298.257222101,";
                            rs = rs + @"   AUTHORITY[""EPSG"",""7019""]],";
                            rs = rs + @"   AUTHORITY[""EPSG"",""6258""]],";
                            rs = rs + @"   PRIMEM[""Greenwich"",0,";
                            rs = rs + @"   AUTHORITY[""EPSG"",""8901""]],";
                            rs = rs + @"   UNIT[""degree"",0.01745329251994328,";
                            rs = rs + @"   AUTHORITY[""EPSG"",""9122""]],";
                            rs = rs + @"   UNIT[""metre"",1,";
                            rs = rs + @"   AUTHORITY[""EPSG"",""9001""]],";
                            rs = rs + @"   PROJECTION[""Transverse_Mercator""],";
                            rs = rs + @"   PARAMETER[""latitude_of_origin"",0],";
                            rs = rs + @"   PARAMETER[""central_meridian"",9],";
                            rs = rs + @"   PARAMETER[""scale_factor"",0.9996],";
                            rs = rs + @"   PARAMETER[""false_easting"",500000],";
                            rs = rs + @"   PARAMETER[""false_northing"",0],";
                            rs = rs + @"   AUTHORITY[""EPSG"",""25832""],";
                            rs = rs + @"   AXIS[""Easting"",EAST],";
                            rs = rs + @"   AXIS[""Northing"",NORTH]]";
                            break;
                    }

                    // The feature type refers to its namespace and data store by id. These ids
                    // must equal the ones written to namespace.xml and datastore.xml, and its own
                    // id must equal the layer's resource id. All bounding box values are written
                    // as zero.
                    XDocument featureTypeXml = new XDocument(

                        new XElement("featureType",

                            new XElement("id", "featuretype-" + xmlns + "-" + element.Name),
                            new XElement("name", element.Name),
                            new XElement("nativeName", element.Name),
                            new XElement("title", element.Name),

                            new XElement("namespace",
                                new XElement("id", "namespace-" + xmlns)),

                            new XElement("keywords",
                                new XElement("string", element.Name),
                                new XElement("string", "features")),

                            new XElement("srs", epsg),

                            new XElement("nativeBoundingBox",
                                new XElement("minx", "0"),
                                new XElement("maxx", "0"),
                                new XElement("miny", "0"),
                                new XElement("maxy", "0"),
                                new XElement("crs", epsg)),

                            new XElement("latLonBoundingBox",
                                new XElement("minx", "0"),
                                new XElement("maxx", "0"),
                                new XElement("miny", "0"),
                                new XElement("maxy", "0"),
                                new XElement("crs", rs)),

                            new XElement("projectionPolicy", "FORCE_DECLARED"),
                            new XElement("enabled", "true"),

                            new XElement("store",
                                new XElement("id", "datastore-" + xmlns),
                                new XAttribute("class", "dataStore")),

                            new XElement("maxFeatures", "0"),
                            new XElement("numDecimals", "0")

                        )
                    );

                    // The declaration is set after construction so that Save writes a utf-8 XML
                    // header.
                    featureTypeXml.Declaration = new XDeclaration("1.0", "utf-8", null);

                    // Save overwrites any featuretype.xml already in the class folder created
                    // above.
                    featureTypeXml.Save(featuretype);
                    // The layer points at its feature type by the same featuretype-<xmlns>-<class>
                    // id, and at a default style with the id style-<xmlns>.
                    XDocument layerXml = new XDocument(

                        new XElement("layer",

                            new XElement("id", "layer-" + xmlns + "-" + element.Name),
                            new XElement("name", element.Name),
                            new XElement("type", "VECTOR"),

                            new XElement("defaultStyle",
                                new XElement("id", "style-" + xmlns)),

                            new XElement("resource",
                                new XElement("id", "featuretype-" + xmlns + "-" + element.Name),
                                new XAttribute("class", "featureType")),

                            new XElement("enabled", "true"),

                            new XElement("attribution",
                                new XElement("logoWidth", "0"),
                                new XElement("logoHeight", "0"))
                        )
                    );

                    layerXml.Declaration = new XDeclaration("1.0", "utf-8", null);
                    layerXml.Save(layer);

                    // Mappings for this class, in the order they are added: the id mapping, then
                    // the attribute and association mappings from SkrivAttributter, then
                    // FEATURE_LINK.
                    List<XElement> attributeMappings = new List<XElement>();

                    // Builds the gml id expression. With lokalid_mapping it is the prefix plus the
                    // lokalid column. Otherwise it is the prefix, the adjusted class name and a
                    // dot before objid; for example, prefix 'app.' and a class 'Vei' that
                    // geoUtil.Æøåfix leaves unchanged give strConcat('app.Vei.', objid).
                    XElement OCQL_id;
                    if (lokalid_mapping)
                    {
                        OCQL_id = new XElement("OCQL", "strConcat('" + gmlIdPrefix + "', lokalid)");
                    }
                    else
                    {
                        OCQL_id = new XElement("OCQL", "strConcat('" + gmlIdPrefix + geoUtil.Æøåfix(element.Name) + ".', objid)");
                    }

                    // This first mapping targets the feature element itself and carries only the
                    // id, with no source expression.
                    XElement target = new XElement("AttributeMapping",
                        new XElement("targetAttribute", xmlns + ":" + element.Name),
                        new XElement("idExpression", OCQL_id)
                    );
                    attributeMappings.Add(target);

                    // A null superelement makes SkrivAttributter name the targets after element
                    // itself, and the empty prefix makes every path start at xmlns:<class>.
                    global::EA.Element superelement = null;
                    SkrivAttributter(xmlns, targetnamespace, gmlIdPrefix, sosi, element, attributeMappings, superelement, "");

                    // FEATURE_LINK exposes objid as the field that single-valued association
                    // mappings in other types join against through linkField FEATURE_LINK.
                    XElement fid = new XElement("AttributeMapping",
                    new XElement("targetAttribute", "FEATURE_LINK"),
                    new XElement("sourceExpression",
                        new XElement("OCQL", "objid")
                        )
                    );
                    attributeMappings.Add(fid);

                    // sourceDataStore must match the DataStore id 'datastore' under
                    // sourceDataStores. sourceType is the lower-cased class name passed through
                    // geoUtil.Æøåfix, and it names what is read from that store.
                    XElement ftm = new XElement("FeatureTypeMapping",
                        new XElement("sourceDataStore", "datastore"),
                        new XElement("sourceType", geoUtil.Æøåfix(element.Name.ToLower())),
                        new XElement("targetElement", xmlns + ":" + element.Name),
                        new XElement("attributeMappings", attributeMappings)
                    );

                    featuretypemappings.Add(ftm);

                }
            }

            // If no class qualified, typeMappings is written empty, but the other files are still
            // produced.
            XElement featuretypeMappings = new XElement("typeMappings", featuretypemappings);

            // The xmlns prefix declared here is the one used in every targetAttribute and
            // targetElement path, and it is bound to targetnamespace.
            XElement namespaces = new XElement("namespaces",

                new XElement("Namespace",
                    new XElement("prefix", "gml"),
                    new XElement("uri", "http://www.opengis.net/gml/3.2")),

                new XElement("Namespace",
                    new XElement("prefix", "xlink"),
                    new XElement("uri", "http://www.w3.org/1999/xlink")),

                new XElement("Namespace",
                    new XElement("prefix", xmlns),
                    new XElement("uri", targetnamespace))
            );

            // xsdDoc is written unchanged as the schema location of the target types.
            XElement targetTypes = new XElement("targetTypes",
                new XElement("FeatureType",
                    new XElement("schemaUri", xsdDoc)
                )
            );

            // A single source store with the id 'datastore' serves every feature type in the file;
            // its connection values come straight from the method arguments as text.
            XElement sourceDataStores = new XElement("sourceDataStores",

                new XElement("DataStore",

                    new XElement("id", "datastore"),

                    new XElement("parameters",

                        new XElement("Parameter",
                            new XElement("name", "dbtype"),
                            new XElement("value", "postgisng")),

                        new XElement("Parameter",
                            new XElement("name", "host"),
                            new XElement("value", host)),

                        new XElement("Parameter",
                         new XElement("name", "port"),
                         new XElement("value", port)),

                        new XElement("Parameter",
                            new XElement("name", "database"),
                            new XElement("value", database)),

                        new XElement("Parameter",
                            new XElement("name", "schema"),
                            new XElement("value", skjema)),

                        new XElement("Parameter",
                            new XElement("name", "user"),
                            new XElement("value", bruker)),

                        new XElement("Parameter",
                            new XElement("name", "passwd"),
                            new XElement("value", passord)),

                        new XElement("Parameter",
                            new XElement("name", "Expose primary keys"),
                            new XElement("value", "true"))

                        )
                    )
                );

             // SetupNamespaces returns an object array, and the XElement constructor adds its
             // items one by one as attributes of the root, next to the child elements.
             XDocument AppSchemaDataAccess = new XDocument(

                new XElement(_as + "AppSchemaDataAccess",

                    SetupNamespaces(),

                    namespaces,

                    sourceDataStores,

                    targetTypes,

                    featuretypeMappings
                )
            );

            // Only the mapping file is declared windows-1252; the other files declare utf-8.
            AppSchemaDataAccess.Declaration = new XDeclaration("1.0", "windows-1252", null);
            // The document is first serialized to a string and then written with code page 1252,
            // so the bytes on disk use the encoding named in the declaration.
            var stringwriter = new Windows1252StringWriter();
            AppSchemaDataAccess.Save(stringwriter, SaveOptions.None);

            // The false argument overwrites an existing mapping file, and the using block closes
            // the file before datastore.xml, which names it, is written.
            using (StreamWriter fil = new StreamWriter(mappingfil, false, Encoding.GetEncoding(1252)))
            {
                fil.Write(stringwriter.ToString());
                Log("Write mapping file: " + mappingfil, "System");
            };


            // The url entry is relative to the data folder and must mirror the location of
            // mappingfil. The namespace entry must equal the targetnamespace bound to the prefix
            // in the mapping file.
            XDocument dataStore = new XDocument(

                new XElement("dataStore",

                    new XElement("id", "datastore-" + xmlns),
                    new XElement("name", xmlns + "Datastore"),
                    new XElement("type", "Application Schema DataAccess"),
                    new XElement("enabled", "true"),

                    new XElement("workspace",
                        new XElement("id", "workspace-" + xmlns)),

                    new XElement("connectionParameters",

                        new XElement("entry", targetnamespace,
                            new XAttribute("key", "namespace")),

                        new XElement("entry", "file:workspaces/" + xmlns + "/" + xmlns + "Datastore/" + xmlns + "FeatureType-mapping-file.xml",
                            new XAttribute("key", "url")),

                        new XElement("entry", "app-schema",
                            new XAttribute("key", "dbtype"))
                        ),
                    new XElement("__default", "false")
                )
            );

            dataStore.Declaration = new XDeclaration("1.0", "utf-8", null);
            dataStore.Save(datastorefil);

            // namespace.xml repeats the id namespace-<xmlns>, which every featuretype.xml refers
            // to, and binds the prefix to targetnamespace.
            XDocument nameSpace = new XDocument(

                new XElement("namespace",

                    new XElement("id", "namespace-" + xmlns),
                    new XElement("prefix", xmlns),
                    new XElement("uri", targetnamespace)
                )
            );

            nameSpace.Declaration = new XDeclaration("1.0", "utf-8", null);
            nameSpace.Save(namespacefil);

            // workspace.xml carries the id workspace-<xmlns> that datastore.xml names; its folder
            // exists because the data store folder below it was created at the start.
            XDocument workspace = new XDocument(

                new XElement("workspace",

                    new XElement("id", "workspace-" + xmlns),
                    new XElement("name", xmlns)
                )
            );

            workspace.Declaration = new XDeclaration("1.0", "utf-8", null);
            workspace.Save(workspacefil);


            // When geoserverdatadir was empty, the returned folder differs from the argument.
            return datadir;
        }

        /// <summary>
        /// Appends mappings for el's attributes and associations to the shared list, recursing for
        /// data types, unions and supertypes. When superelement is set, it is the class whose
        /// element path the mappings belong to; targetPrefiks is the path of the enclosing property
        /// for nested data types.
        /// </summary>
        private void SkrivAttributter(string xmlns, string targetnamespace, string gmlIdPrefix, bool sosi, global::EA.Element el, List<XElement> attributeMappings, global::EA.Element superelement, string targetPrefiks)
        {

            // Only a non-empty prefix gets the separator, so top-level paths start directly with
            // xmlns:.
            if (targetPrefiks.Length > 0)
            {
                targetPrefiks = targetPrefiks + @"/";
            }
            // Types are compared lower-cased. An attribute whose type matches none of the branches
            // and whose ClassifierID is 0 is skipped without a log entry.
            foreach (global::EA.Attribute a in el.Attributes)
            {
                // Simple types map directly to a column read from the feature's own source.
                if (a.Type.ToLower() == "characterstring" ||
                    a.Type.ToLower() == "integer" ||
                    a.Type.ToLower() == "real" ||
                    a.Type.ToLower() == "date" ||
                    a.Type.ToLower() == "datetime" ||
                    a.Type.ToLower() == "boolean")
                {
                    string m = "";
                    // With sosi the column name comes from geoUtil.HentSOSI_Navn; otherwise it is
                    // the lower-cased attribute name passed through geoUtil.Æøåfix. Either way,
                    // the OCQL value is lower-cased again below.
                    if (sosi)
                    {
                        m = geoUtil.HentSOSI_Navn(a, _repository);
                    }
                    else
                    {
                        m = geoUtil.Æøåfix(a.Name.ToLower());
                    }
                    string Targetelement = "";

                    // For inherited attributes, superelement is the subclass being mapped, so the
                    // path names that class rather than the supertype that declares the attribute.
                    if (superelement == null)
                    {
                        Targetelement = el.Name;
                    }
                    else
                    {
                        Targetelement = superelement.Name;
                    }

                    // With xmlns 'app', class 'Vei', attribute 'navn' and an empty prefix,
                    // targetAttribute becomes app:Vei/app:navn.
                    XElement attr = new XElement("AttributeMapping",

                        new XElement("targetAttribute", targetPrefiks + xmlns + ":" + Targetelement + @"/" + xmlns + ":" + a.Name),
                        new XElement("sourceExpression",
                            new XElement("OCQL",
                            m.ToLower())
                        )
                    );
                    attributeMappings.Add(attr);
                }
                else if (a.Type.ToLower() == "flate")
                {
                    // For surface geometry, the mapping gives the GML node type and its own
                    // geometry id in addition to the column.
                    string m = "";
                    if (sosi)
                    {
                        m = geoUtil.HentSOSI_Navn(a, _repository);
                    }
                    else
                    {
                        m = geoUtil.Æøåfix(a.Name.ToLower());
                    }

                    string Targetelement = "";

                    if (superelement == null)
                    {
                        Targetelement = el.Name;
                    }
                    else
                    {
                        Targetelement = superelement.Name;
                    }

                    // The geometry id is the prefix, the element name and '.GEOM.' before objid;
                    // prefix 'app.' and element 'Vei' give strConcat('app.Vei.GEOM.', objid).
                    XElement target = new XElement("AttributeMapping",
                        new XElement("targetAttribute", targetPrefiks + xmlns + ":" + Targetelement + @"/" + xmlns + ":" + a.Name),
                        new XElement("targetAttributeNode", "gml:SurfaceType"),
                      new XElement("idExpression",
                      new XElement("OCQL", "strConcat('" + gmlIdPrefix + Targetelement + ".GEOM.', objid)")),
                        new XElement("sourceExpression",
                        new XElement("OCQL", m.ToLower())
                        )
                    );

                    attributeMappings.Add(target);
                }
                else if (a.Type.ToLower() == "kurve")
                {
                    // For curve geometry, the mapping is built the same way as for surfaces, with
                    // gml:CurveType as the node type.
                    string m = "";
                    if (sosi)
                    {
                        m = geoUtil.HentSOSI_Navn(a, _repository);
                    }
                    else
                    {
                        m = geoUtil.Æøåfix(a.Name.ToLower());
                    }

                    string Targetelement = "";

                    if (superelement == null)
                    {
                        Targetelement = el.Name;
                    }
                    else
                    {
                        Targetelement = superelement.Name;
                    }

                    XElement target = new XElement("AttributeMapping",
                        new XElement("targetAttribute", targetPrefiks + xmlns + ":" + Targetelement + @"/" + xmlns + ":" + a.Name),
                        new XElement("targetAttributeNode", "gml:CurveType"),
                      new XElement("idExpression",
                      new XElement("OCQL", "strConcat('" + gmlIdPrefix + Targetelement + ".GEOM.', objid)")),
                        new XElement("sourceExpression",
                        new XElement("OCQL", m.ToLower())
                        )
                    );

                    attributeMappings.Add(target);
                }
                else if (a.Type.ToLower() == "punkt")
                {
                    // For point geometry, the mapping is built the same way as for surfaces, with
                    // gml:PointType as the node type.
                    string m = "";
                    if (sosi)
                    {
                        m = geoUtil.HentSOSI_Navn(a, _repository);
                    }
                    else
                    {
                        m = geoUtil.Æøåfix(a.Name.ToLower());
                    }

                    string Targetelement = "";

                    if (superelement == null)
                    {
                        Targetelement = el.Name;
                    }
                    else
                    {
                        Targetelement = superelement.Name;
                    }

                    XElement target = new XElement("AttributeMapping",
                        new XElement("targetAttribute", targetPrefiks + xmlns + ":" + Targetelement + @"/" + xmlns + ":" + a.Name),
                        new XElement("targetAttributeNode", "gml:PointType"),
                      new XElement("idExpression",
                      new XElement("OCQL", "strConcat('" + gmlIdPrefix + Targetelement + ".GEOM.', objid)")),
                        new XElement("sourceExpression",
                        new XElement("OCQL", m.ToLower())
                        )
                    );

                    attributeMappings.Add(target);
                }
                else if (a.Type.ToLower() == "sverm")
                {
                    // For multi-point geometry, the mapping is built the same way as for surfaces,
                    // with gml:MultiPointType as the node type.
                    string m = "";
                    if (sosi)
                    {
                        m = geoUtil.HentSOSI_Navn(a, _repository);
                    }
                    else
                    {
                        m = geoUtil.Æøåfix(a.Name.ToLower());
                    }

                    string Targetelement = "";

                    if (superelement == null)
                    {
                        Targetelement = el.Name;
                    }
                    else
                    {
                        Targetelement = superelement.Name;
                    }

                    XElement target = new XElement("AttributeMapping",
                        new XElement("targetAttribute", targetPrefiks + xmlns + ":" + Targetelement + @"/" + xmlns + ":" + a.Name),
                        new XElement("targetAttributeNode", "gml:MultiPointType"),
                      new XElement("idExpression",
                      new XElement("OCQL", "strConcat('" + gmlIdPrefix + Targetelement + ".GEOM.', objid)")),
                        new XElement("sourceExpression",
                        new XElement("OCQL", m.ToLower())
                        )
                    );

                    attributeMappings.Add(target);
                }
                else if (a.ClassifierID != 0)
                {
                    // The lookup, the stereotype checks and any data type recursion share one try
                    // block. An exception is logged and only this attribute is given up; mappings
                    // already added by a partly finished recursion stay in the list.
                    try
                    {
                        global::EA.Element codeelement = _repository.GetElementByID(a.ClassifierID);
                        // A codelist value is read from the column, and a codeSpace client
                        // property is added to it.
                        if (codeelement.Stereotype.ToLower() == "codelist")
                        {
                            string m = "";
                            if (sosi)
                            {
                                m = geoUtil.HentSOSI_Navn(a, _repository);
                            }
                            else
                            {
                                m = geoUtil.Æøåfix(a.Name.ToLower());
                            }

                            string Targetelement = "";

                            if (superelement == null)
                            {
                                Targetelement = el.Name;
                            }
                            else
                            {
                                Targetelement = superelement.Name;
                            }

                            // The codeSpace value is wrapped in single quotes so that OCQL reads
                            // it as a string literal: targetnamespace, a slash, the attribute type
                            // name and '.xml'.
                            XElement target = new XElement("AttributeMapping",
                                new XElement("targetAttribute", targetPrefiks + xmlns + ":" + Targetelement + @"/" + xmlns + ":" + a.Name),

                                new XElement("sourceExpression",
                                new XElement("OCQL",
                                m.ToLower())),

                                new XElement("ClientProperty",
                                new XElement("name", "codeSpace"),
                                new XElement("value", "'" + targetnamespace + "/" + a.Type + ".xml'"))
                            );
                            attributeMappings.Add(target);
                        }
                        else if (codeelement.Stereotype.ToLower() == "enumeration")
                        {
                            // An enumeration value is mapped as a plain column, with no code
                            // space.
                            string m = "";
                            if (sosi)
                            {
                                m = geoUtil.HentSOSI_Navn(a, _repository);
                            }
                            else
                            {
                                m = geoUtil.Æøåfix(a.Name.ToLower());
                            }

                            string Targetelement = "";

                            if (superelement == null)
                            {
                                Targetelement = el.Name;
                            }
                            else
                            {
                                Targetelement = superelement.Name;
                            }

                            XElement target = new XElement("AttributeMapping",
                                new XElement("targetAttribute", targetPrefiks + xmlns + ":" + Targetelement + @"/" + xmlns + ":" + a.Name),
                                new XElement("sourceExpression",
                                new XElement("OCQL", m.ToLower()))
                            );
                            attributeMappings.Add(target);
                        }
                        else if (codeelement.Stereotype.ToLower() == "datatype" || codeelement.Stereotype.ToLower() == "union")
                        {
                            string m = "";
                            if (sosi)
                            {
                                m = geoUtil.HentSOSI_Navn(a, _repository);
                            }
                            else
                            {
                                m = geoUtil.Æøåfix(a.Name.ToLower());
                            }

                            string Targetelement = "";

                            if (superelement == null)
                            {
                                Targetelement = el.Name;
                            }
                            else
                            {
                                Targetelement = superelement.Name;
                            }

                            // The recursion passes null as superelement and the path to this
                            // attribute as the prefix. For class Vei with attribute adresse of
                            // data type Adresse holding gate, the nested target is
                            // app:Vei/app:adresse/app:Adresse/app:gate.
                            SkrivAttributter(xmlns, targetnamespace, gmlIdPrefix, sosi, codeelement, attributeMappings, null, targetPrefiks + xmlns + ":" + Targetelement + @"/" + xmlns + ":" + a.Name);
                        }
                    }
                    catch (Exception e)
                    {
                        // The log entry names the attribute and the exception message, and the
                        // loop goes on with the next attribute.
                        Log("FEIL: Finner ikke datatype for " + a.Name + " " + e.Message, "System");
                    }
                }
            }
            //Finn navn på den aktuelle 'from role' på egen klasse.
            foreach (global::EA.Connector connector in el.Connectors)
            {
                // Only associations and aggregations become link mappings; generalizations are
                // handled further down in the same loop.
                if (connector.MetaType == "Association" || connector.MetaType == "Aggregation")
                {
                    //Ikke med topo, ved disse stikkes det innom geometri.
                    if (connector.Stereotype.ToLower() != "topo")
                    {
                        // Both ends are looked up before the self-link check, because the
                        // Unspecified log entry uses both names.
                        global::EA.Element supplier = _repository.GetElementByID(connector.SupplierID);
                        global::EA.Element client = _repository.GetElementByID(connector.ClientID);
                        // A connector whose two ends are the same element produces no mapping.
                        if (connector.SupplierID != connector.ClientID)
                        {
                            // The direction decides which end el must be. Here el must be the
                            // client, and the supplier is the linked type. Ends are matched by
                            // class name.
                            if (connector.Direction == "Destination -> Source")
                            {
                                if (client.Name == el.Name)
                                {
                                    // A '*' in the linked end's cardinality, as in '0..*', selects
                                    // the multi-valued form; anything else, such as '1' or '0..1',
                                    // selects the single form.
                                    if (connector.SupplierEnd.Cardinality.Contains("*"))
                                    {
                                        SkrivAssosiasjonMangeXElement(xmlns, gmlIdPrefix, el, attributeMappings, superelement, targetPrefiks, connector, supplier);
                                    }
                                    else if (!connector.SupplierEnd.Cardinality.Contains("*"))
                                    {
                                        SkrivAssosiasjonEnXElement(xmlns, gmlIdPrefix, el, attributeMappings, superelement, targetPrefiks, connector, supplier);
                                    }
                                }
                            }
                            else if (connector.Direction == "Source -> Destination")
                            {
                                // From source to destination, el must be the supplier, and the
                                // client is the linked type.
                                if (supplier.Name == el.Name)
                                {
                                    if (connector.ClientEnd.Cardinality.Contains("*"))
                                    {
                                        SkrivAssosiasjonMangeXElement(xmlns, gmlIdPrefix, el, attributeMappings, superelement, targetPrefiks, connector, client);
                                    }
                                    else if (!connector.ClientEnd.Cardinality.Contains("*"))
                                    {
                                        SkrivAssosiasjonEnXElement(xmlns, gmlIdPrefix, el, attributeMappings, superelement, targetPrefiks, connector, client);
                                    }
                                }
                            }
                            else if (connector.Direction == "Bi-Directional")
                            {
                                //Den ene/ene enden
                                if (supplier.Name == el.Name)
                                {
                                    // For a bi-directional connector where el is the supplier, the
                                    // client is the linked type, and its end's cardinality is
                                    // checked.
                                    if (connector.ClientEnd.Cardinality.Contains("*"))
                                    {
                                        SkrivAssosiasjonMangeXElement(xmlns, gmlIdPrefix, el, attributeMappings, superelement, targetPrefiks, connector, client);
                                    }
                                    else if (!connector.ClientEnd.Cardinality.Contains("*"))
                                    {
                                        SkrivAssosiasjonEnXElement(xmlns, gmlIdPrefix, el, attributeMappings, superelement, targetPrefiks, connector, client);
                                    }
                                }
                                else 
                                //De andre enden
                                if (connector.SupplierEnd.Cardinality.Contains("*"))
                                {
                                    // In the other bi-directional case, the supplier is the linked
                                    // type, and its end's cardinality decides the form.
                                    SkrivAssosiasjonMangeXElement(xmlns, gmlIdPrefix, el, attributeMappings, superelement, targetPrefiks, connector, supplier);
                                }
                                else if (!connector.SupplierEnd.Cardinality.Contains("*"))
                                {
                                    SkrivAssosiasjonEnXElement(xmlns, gmlIdPrefix, el, attributeMappings, superelement, targetPrefiks, connector, supplier);
                                }
                            }
                            else if (connector.Direction == "Unspecified")
                            {
                                // An Unspecified direction gives no mapping, only a log entry
                                // naming both classes; any other Direction text is passed over
                                // silently.
                                Log("FEIL: Asossiasjonen mangler angivelse av 'Direction' mellom " + supplier.Name + " og " + client.Name, "System");
                            }
                        }
                    }
                }

                //Finn eventuelle supertyper og legg til deres attributter.
                if (connector.MetaType == "Generalization")
                {
                    // The supplier of a generalization is the supertype.
                    global::EA.Element superElement = _repository.GetElementByID(connector.SupplierID);

                    // A generalization also appears in the supertype's own connectors, with the
                    // supertype as supplier. There the names are equal and nothing is recursed, so
                    // recursion only walks upward.
                    if (el.Name != superElement.Name)
                    {
                        // The supertype's attributes are mapped with el as superelement and an
                        // empty prefix, so they land under el's element path.
                        SkrivAttributter(xmlns, targetnamespace, gmlIdPrefix, sosi, superElement, attributeMappings, el, "");
                    }
                }
            }
        }

        /// <summary>
        /// Writes a single-valued association property. Its target is the far end's role under the
        /// mapped element, filled by joining this source's '&lt;role&gt;fk' column to the linked
        /// type's FEATURE_LINK.
        /// </summary>
        private void SkrivAssosiasjonEnXElement(string xmlns, string gmlIdPrefix, global::EA.Element el, List<XElement> attributeMappings, global::EA.Element superelement, string targetPrefiks, global::EA.Connector connector, global::EA.Element source)
        {
            string Targetelement = "";

            if (superelement == null)
            {
                Targetelement = el.Name;
            }
            else
            {
                Targetelement = superelement.Name;
            }

            string uri = "";

            // With no service address, the href is a local reference to the linked feature's gml
            // id; prefix 'app.' and source 'Vei' give strConcat('#app.Vei.',objid). Otherwise the
            // href is a GetFeature request for that feature id.
            if (_geoserverUri.Length == 0)
            {
             uri = "strConcat('#" + gmlIdPrefix + geoUtil.Æøåfix(source.Name) + ".',objid)";
            }
            else
            {
                // The typename uses the source name unchanged, while the feature id uses the
                // geoUtil.Æøåfix form, in the same way as the objid-based idExpression in
                // LagMappingfiler.
                uri = "strConcat('" + _geoserverUri + @"?service=WFS&version=2.0.0&request=GetFeature&typename=" + xmlns + ":" + source.Name + @"&featureid=" + gmlIdPrefix + geoUtil.Æøåfix(source.Name) + ".',objid)";
            }

            // farEnd is the linked type's end, and its role names the property; nearEnd is el's
            // own end, and its role names the key column.
            var (farEnd, nearEnd) = FinnEnder(connector, source);

             // A near-end role 'eier' that geoUtil.Æøåfix leaves unchanged gives the OCQL
             // 'eierfk'. isMultiple false allows at most one linked feature.
             XElement con = new XElement("AttributeMapping",

                new XElement("targetAttribute", targetPrefiks + xmlns + ":" + Targetelement + @"/" + xmlns + ":" + farEnd.Role),
                new XElement("sourceExpression",
                new XElement("OCQL", geoUtil.Æøåfix(nearEnd.Role.ToLower()) + "fk"),
                        new XElement("linkElement", xmlns + ":" + source.Name),
                        new XElement("linkField", "FEATURE_LINK")),
                new XElement("isMultiple", "false"),
                new XElement("ClientProperty",
                new XElement("name", "xlink:href"),
                new XElement("value", uri)
                ));

            attributeMappings.Add(con);
        }

        /// <summary>
        /// Builds the same target path and href as SkrivAssosiasjonEnXElement; only the join and
        /// isMultiple differ.
        /// </summary>
        private void SkrivAssosiasjonMangeXElement(string xmlns, string gmlIdPrefix, global::EA.Element el, List<XElement> attributeMappings, global::EA.Element superelement, string targetPrefiks, global::EA.Connector connector, global::EA.Element source)
        {
            string Targetelement = "";

            if (superelement == null)
            {
                Targetelement = el.Name;
            }
            else
            {
                Targetelement = superelement.Name;
            }

            string uri = "";

            // The href rule is identical to the one in the single-valued form, so a change to one
            // is a change to both.
            if (_geoserverUri.Length == 0)
            {
                uri = "strConcat('#" + gmlIdPrefix + geoUtil.Æøåfix(source.Name) + ".',objid)";
            }
            else
            {
                uri = "strConcat('" + _geoserverUri + @"?service=WFS&version=2.0.0&request=GetFeature&typename=" + xmlns + ":" + source.Name + @"&featureid=" + gmlIdPrefix + geoUtil.Æøåfix(source.Name) + ".',objid)";
            }

            var (farEnd, nearEnd) = FinnEnder(connector, source);

            // For the many side, the own objid is matched against the linked type's attribute
            // named after the class's own role, and isMultiple allows several linked features.
            XElement con = new XElement("AttributeMapping",

                new XElement("targetAttribute", targetPrefiks + xmlns + ":" + Targetelement + @"/" + xmlns + ":" + farEnd.Role),

                new XElement("sourceExpression",
                new XElement("OCQL", "objid"),
                        new XElement("linkElement", xmlns + ":" + source.Name),
                        new XElement("linkField", xmlns + ":" + nearEnd.Role)),
                new XElement("isMultiple", "true"),
                new XElement("ClientProperty",
                new XElement("name", "xlink:href"),
                new XElement("value", uri)
                ));

            attributeMappings.Add(con);
        }

        /// <summary>
        /// The far end is the end of source, the near end the mapped class's own, whichever end the
        /// class is: the property is the far end's role, the link the near end's.
        /// </summary>
        private static (global::EA.ConnectorEnd, global::EA.ConnectorEnd) FinnEnder(global::EA.Connector connector, global::EA.Element source)
        {
            // Ends are picked by ElementID, not by name. Self-links are filtered out before this
            // is called, so the two cases cannot both apply. For example, supplier id 12 and
            // source id 12 give (SupplierEnd, ClientEnd).
            return connector.SupplierID == source.ElementID
                ? (connector.SupplierEnd, connector.ClientEnd)
                : (connector.ClientEnd, connector.SupplierEnd);
        }

        /// <summary>
        /// Binds the prefix 'as' so that the root is written as as:AppSchemaDataAccess, while the
        /// unprefixed child elements stay in no namespace; schemaLocation pairs that namespace with
        /// AppSchemaDataAccess.xsd.
        /// </summary>
        private object[] SetupNamespaces()
        {
            return new object[] {
                new XAttribute(XNamespace.Xmlns + "as", _as),
                new XAttribute(XNamespace.Xmlns + "xsi", _xsi),
                new XAttribute(_xsi + "schemaLocation",  "http://www.geotools.org/app-schema AppSchemaDataAccess.xsd")
            };
        }
    }
}
