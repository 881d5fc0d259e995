/*
 * Drives three generators, two through their dialogs and one through Main.EA_MenuClick, against
 * one schema package, and reads back the XML they write into subfolders beside the model file. The
 * package's xmlns, targetNamespace and xsdDocument tags give the prefix bygg and the schema URI
 * the outputs refer to. Objekt is abstract and Bygning inherits from it, so the outputs also show
 * how inheritance and abstract types are handled. The dialog tests fill in named controls, click
 * btnGenerer through TestModel.OpensResult, then close the form and inspect the files.
 */
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using EA;
using Selberix.EA.Tools;
using Selberix.EA.Tools.Properties;
using Xunit;

namespace Selberix.Tests.Forms
{
    /// <summary>
    /// "&amp;Generer app-schema mappingfiler..." (frmGeoserver), "Generer GML Eksempel..." (frmGMLEx) and
    /// "Generer GML &amp;mapping" (GeneratorPostGISGeosynkMapping), each writing beside the model file.
    /// </summary>
    public class FormsTests
    {
        private const string Model = @"<model><package name='Model'>
  <package name='Bygg' stereotype='applicationSchema'>
    <tag name='xmlns' value='bygg'/><tag name='targetNamespace' value='http://example.org/bygg'/><tag name='xsdDocument' value='bygg.xsd'/>
    <element name='Objekt' type='Class' stereotype='featureType' abstract='1'>
      <attribute name='navn' type='CharacterString' lower='1' upper='1'/>
    </element>
    <element name='Bygning' type='Class' stereotype='featureType'>
      <attribute name='etasjer' type='Integer' lower='1' upper='1'/>
      <attribute name='posisjon' type='Punkt' lower='1' upper='1'/>
      <attribute name='status' type='Status' classifier='Status' lower='1' upper='1'/>
      <attribute name='adresse' type='Adresse' classifier='Adresse' lower='0' upper='1'/>
    </element>
    <element name='Adresse' type='Class' stereotype='dataType'>
      <attribute name='gate' type='CharacterString' lower='1' upper='1'/>
    </element>
    <element name='Status' type='Class' stereotype='codeList'>
      <attribute name='aktiv' type=''/><attribute name='revet' type=''/>
    </element>
    <connector type='Generalization' client='Bygning' supplier='Objekt'/>
  </package>
</package></model>";

        private static Repository Open() => TestModel.Open(Model);

        private static T Find<T>(Form form, string name) where T : Control => TestModel.Find<T>(form, name);

        private static void Click(Form form, string button) => TestModel.OpensResult(() => Find<Button>(form, button).PerformClick());

        [Fact]
        public void Geoserver_WritesMappingAndFeatureTypesIntoAFreshWorkspace()
        {
            // Brukant is the client of a many-to-many association, mapped from both ends.
            var repository = TestModel.Open(Model.Replace("<attribute name='etasjer'", "<attribute name='punkter' type='Sverm' lower='0' upper='1'/><attribute name='etasjer'")
                .Replace("<connector ", @"<element name='Veg' type='Class' stereotype='featureType'/><element name='Brukant' type='Class' stereotype='featureType'/>
    <connector type='Association' direction='Bi-Directional' client='Brukant' supplier='Veg'><client role='kant' cardinality='0..*'/><supplier role='tilgrensendeVeg' cardinality='0..*'/></connector>
    <connector "));
            // gammel.xml is placed in the datastore folder beforehand; it must be gone after the
            // run, because the workspace is written fresh.
            var datastore = Path.Combine(Path.GetDirectoryName(repository.ConnectionString), "geoserver", "workspaces", "bygg", "byggDatastore");
            Directory.CreateDirectory(datastore);
            File.WriteAllText(Path.Combine(datastore, "gammel.xml"), "");

            var form = new frmGeoserver();
            form.SetRep(repository);
            form.Show();
            Find<TextBox>(form, "txtHost").Text = "127.0.0.1";
            Find<TextBox>(form, "txtDatabase").Text = "byggdb";
            Find<TextBox>(form, "txtSkjema").Text = "byggskjema";
            Find<TextBox>(form, "txtGmlIdPrefiks").Text = "no.bygg.";
            Find<TextBox>(form, "txtGeoserverUri").Text = "http://example.org/wfs";
            var koordinatsystem = Find<ComboBox>(form, "cbKoordinatsystem");
            // NotNull confirms that 25832 is one of the listed systems. It then appears as
            // EPSG:25832 and as the ETRS89 / UTM zone 32N definition.
            koordinatsystem.SelectedValue = "25832";
            Assert.NotNull(koordinatsystem.SelectedItem);
            Click(form, "btnGenerer");
            form.Close();

            Assert.False(File.Exists(Path.Combine(datastore, "gammel.xml")));
            var mapping = File.ReadAllText(Path.Combine(datastore, "byggFeatureType-mapping-file.xml"));
            Assert.Contains("<targetElement>bygg:Bygning</targetElement>", mapping);
            Assert.Contains("<value>byggskjema</value>", mapping);
            Assert.Contains("<value>127.0.0.1</value>", mapping);
            Assert.Contains("<schemaUri>http://example.org/bygg/bygg.xsd</schemaUri>", mapping);
            // A feature id is the prefix, the class name and a dot, followed by the objid column,
            // e.g. no.bygg.Bygning.<objid>.
            Assert.Contains("strConcat('no.bygg.Bygning.', objid)", mapping);
            // The Sverm attribute punkter maps to a multi-point GML node.
            Assert.Equal("gml:MultiPointType", XDocument.Parse(mapping).Descendants("AttributeMapping")
                .Single(m => m.Element("targetAttribute").Value == "bygg:Bygning/bygg:punkter").Element("targetAttributeNode").Value);
            var featureType = XDocument.Load(Path.Combine(datastore, "Bygning", "featuretype.xml")).Root;
            Assert.Equal("EPSG:25832", featureType.Element("srs").Value);
            Assert.StartsWith("PROJCS[\"ETRS89 / UTM zone 32N\",", featureType.Element("latLonBoundingBox").Element("crs").Value);
            // Only the association mappings are kept, identified by a linkField other than
            // FEATURE_LINK. Each end links by the opposite role, with an xlink built from
            // txtGeoserverUri and the other class's feature id prefix.
            var associations = XDocument.Load(Path.Combine(datastore, "byggFeatureType-mapping-file.xml")).Descendants("AttributeMapping")
                .Where(m => m.Descendants("linkField").Any(l => l.Value != "FEATURE_LINK"))
                .Select(m => m.Element("targetAttribute").Value + " " + m.Descendants("linkField").Single().Value + " " + m.Descendants("value").Last().Value);
            Assert.Equal(new[] { "bygg:Veg/bygg:kant bygg:tilgrensendeVeg strConcat('http://example.org/wfs?service=WFS&version=2.0.0&request=GetFeature&typename=bygg:Brukant&featureid=no.bygg.Brukant.',objid)",
                "bygg:Brukant/bygg:tilgrensendeVeg bygg:kant strConcat('http://example.org/wfs?service=WFS&version=2.0.0&request=GetFeature&typename=bygg:Veg&featureid=no.bygg.Veg.',objid)" }, associations);
            // Abstract Objekt gets no featuretype folder.
            Assert.False(Directory.Exists(Path.Combine(datastore, "Objekt")));
            Assert.Contains(repository.Output, l => l.Contains("Geoserver mappingfiler skrevet til"));
        }

        [Fact]
        public void GmlEksempel_WritesOneFeatureMemberPerConcreteFeatureType()
        {
            var repository = Open();
            var form = new frmGMLEx();
            form.SetRep(repository);
            form.Show();
            Click(form, "btnGenerer");
            form.Close();

            XNamespace gml = "http://www.opengis.net/gml/3.2", bygg = "http://example.org/bygg";
            var document = XDocument.Load(Path.Combine(Path.GetDirectoryName(repository.ConnectionString), "gml", "Bygg.gml"));
            // Single holds because only Bygning is a concrete feature type; Objekt is abstract,
            // and Adresse and Status are not feature types.
            var bygning = document.Root.Elements(gml + "featureMember").Elements().Single();
            Assert.Equal(bygg + "Bygning", bygning.Name);
            Assert.Equal("Bygning.1", bygning.Attribute(gml + "id").Value);
            // Inherited navn comes first, then the own attributes in order. The sample values are
            // 1 for Integer, "0 0" for a point, the first code "aktiv", and a nested Adresse whose
            // gate holds its own name.
            Assert.Equal(new[] { "navn", "etasjer", "posisjon", "status", "adresse" }, bygning.Elements().Select(e => e.Name.LocalName));
            Assert.Equal("1", bygning.Element(bygg + "etasjer").Value);
            Assert.Equal("0 0", bygning.Element(bygg + "posisjon").Element(gml + "Point").Element(gml + "pos").Value);
            Assert.Equal("aktiv", bygning.Element(bygg + "status").Value);
            Assert.Equal("gate", bygning.Element(bygg + "adresse").Element(bygg + "Adresse").Element(bygg + "gate").Value);
        }

        [Fact]
        public void GeosynkMapping_WritesTheMappingForTheSchemaWithLokalidAndGeosynkIds()
        {
            var repository = Open();
            // The generator reads these settings. 25833 becomes StorageCRS, the GML id prefix plus
            // "Bygning_" becomes the FID prefix, and the schema prefixes the lower-cased table
            // name.
            Settings.Default.PostGISSkjema = "byggskjema";
            Settings.Default.GeoserverGmlID = "no.bygg.";
            Settings.Default.PostGISKoordinatsystem = "25833";

            new Main().EA_MenuClick(repository, "MainMenu", "-&PostGIS", "Generer GML &mapping");

            var file = Path.Combine(Path.GetDirectoryName(repository.ConnectionString), "geosynk", "Bygg.xml");
            XNamespace dg = "http://www.deegree.org/datasource/feature/sql";
            var store = XDocument.Load(file).Root;
            Assert.Equal("EPSG:25833", store.Element(dg + "StorageCRS").Value);
            Assert.Equal("http://example.org/bygg/bygg.xsd", store.Element(dg + "GMLSchema").Value);
            var bygning = store.Elements(dg + "FeatureTypeMapping").Single(m => m.Attribute("name").Value == "bygg:Bygning");
            Assert.Equal("byggskjema.bygning", bygning.Attribute("table").Value);
            Assert.Equal("no.bygg.Bygning_", bygning.Element(dg + "FIDMapping").Attribute("prefix").Value);
            Assert.Equal("lokalid", bygning.Element(dg + "FIDMapping").Element(dg + "Column").Attribute("name").Value);
            // The logged path is accepted with either the platform separator or a backslash.
            Assert.Contains(repository.Output, l => l.Contains(Path.Combine("geosynk", "Bygg.xml")) || l.Contains("geosynk\\Bygg.xml"));
        }
    }
}
