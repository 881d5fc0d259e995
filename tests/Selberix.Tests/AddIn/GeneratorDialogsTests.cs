/*
 * Opens each generator form as Main does, with SetRep then Show, on a model from TestModel. Each
 * test sets the form's controls by name, clicks its buttons, and checks what it produced: new
 * packages and elements in the repository, a script or CSV beside the model, the text of a result
 * box, or copies in a chosen package. Jobs that end by opening their result go through
 * TestModel.OpensResult. The shared Model holds one application schema with a Punkt attribute, a
 * code list with one default, SOSI names on some attributes, and a one-to-many association from
 * Eier to Bygning.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using EA;
using Selberix.EA.Tools;
using Selberix.EA.Tools.Properties;
using Xunit;
using Attribute = EA.Attribute;

namespace Selberix.Tests.AddIn
{
    /// <summary>
    /// The generator dialogs as Main opens them (SetRep, Show), driven through their controls: the ArcGIS transform,
    /// the PostGIS script, the Deegree mapping, the FME SchemaMapper CSV and "&amp;Lag produktspesifikasjon...".
    /// </summary>
    public class GeneratorDialogsTests
    {
        private const string Model = @"<model><package name='Model'>
  <package name='App' stereotype='applicationSchema'>
    <tag name='xmlns' value='app'/><tag name='targetNamespace' value='http://example.org/app'/><tag name='xsdDocument' value='app.xsd'/>
    <element name='Bygning' type='Class' stereotype='featureType'>
      <attribute name='høyde' type='Real' lower='1' upper='1'><tag name='SOSI_navn' value='HØYDE'/></attribute>
      <attribute name='posisjon' type='Punkt' lower='1' upper='1'/>
      <attribute name='status' type='Status' classifier='Status' lower='0' upper='1'><tag name='SOSI_navn' value='BYGNSTAT'/></attribute>
    </element>
    <element name='Eier' type='Class' stereotype='featureType'>
      <attribute name='navn' type='CharacterString' lower='1' upper='1'><tag name='SOSI_navn' value='NAVN'/></attribute>
    </element>
    <element name='Status' type='Class' stereotype='codeList'>
      <attribute name='aktiv' type=''/><attribute name='revet' type='' default='R'/>
    </element>
    <connector type='Association' client='Eier' supplier='Bygning'>
      <client role='eier' cardinality='1'/><supplier role='bygning' cardinality='0..*'/>
    </connector>
  </package>
</package></model>";

        /// <summary>
        /// SetRep is called through dynamic, as the forms share no declared type that offers it.
        /// </summary>
        private static T Shown<T>(T form, Repository repository) where T : Form
        {
            ((dynamic)form).SetRep(repository);
            form.Show();
            return form;
        }

        private static Element Get(Package package, string name) => (Element)package.Elements.GetByName(name);

        /// <summary>
        /// Single throws unless exactly one tag has the name, so a duplicated tag fails the test
        /// too.
        /// </summary>
        private static string Tag(Collection tags, string name) => tags.Cast<dynamic>().Single(t => t.Name == name).Value;

        [Fact]
        public void ArcGis_TransformBuildsAnArcGisModelWithFeatureClassesDomainsAndRelationshipClasses()
        {
            // Bygning holds the key to Veg at the supplier end: the reversed one-to-many. Its extension is typed by itself.
            var repository = TestModel.Open(Model.Replace("<attribute name='posisjon'", "<attribute name='tilbygg' type='Bygning' classifier='Bygning'/><attribute name='posisjon'").Replace("<connector ", @"<element name='Veg' type='Class' stereotype='featureType'/>
    <connector type='Association' client='Bygning' supplier='Veg'><client role='bygning' cardinality='0..*'/><supplier role='adkomstveg' cardinality='0..1'/></connector>
    <connector "));
            var form = Shown(new FrmArcGis(), repository);
            // Validation is turned off so only the transform runs. Role names as foreign keys give
            // the eierFKID and adkomstvegFKID fields checked at the end.
            TestModel.Find<CheckBox>(form, "chValidateModel").Checked = false;
            TestModel.Find<CheckBox>(form, "chkRollenavnSomFremmednokkel").Checked = true;

            var generer = TestModel.Find<Button>(form, "btnGenerer");
            generer.PerformClick();
            // The transform runs on the form's worker; its report of 100 enables Generate again.
            Assert.False(generer.Enabled);
            // DoEvents pumps the message loop on every spin, so the worker's report can reach the
            // form and re-enable the button; after 60 seconds the assert fails.
            Assert.True(SpinWait.SpinUntil(() => { Application.DoEvents(); return generer.Enabled; }, 60000));

            // Any warning, FEIL, exception or ERROR line in Output counts as a failed transform.
            Assert.Empty(repository.Output.Where(l => l.Contains("Warning") || l.Contains("FEIL") || l.Contains("xception") || l.Contains("ERROR")));
            // Refreshed so the new model, ArcGIS - App, can be found by name.
            repository.Models.Refresh();
            var arc = (Package)((Package)repository.Models.GetByName("ArcGIS - App")).Packages.GetByName("App");
            Assert.Equal("ArcGIS", arc.Element.Stereotype);
            // The schema App becomes an ArcGIS package App holding a FeatureDataset App, Domains
            // and Spatial References. The dataset points at the SpatialReference element by its
            // guid.
            Assert.Equal(new[] { "App", "Domains", "Spatial References" }, arc.Packages.Cast<Package>().Select(p => p.Name));
            var features = (Package)arc.Packages.GetByName("App");
            var domains = (Package)arc.Packages.GetByName("Domains");
            Assert.Equal("FeatureDataset", features.Element.Stereotype);
            var spatialReference = Get((Package)arc.Packages.GetByName("Spatial References"), "SpatialReference");
            Assert.Equal(spatialReference.ElementGUID, Tag(features.Element.TaggedValues, "SpatialReference"));

            var status = Get(domains, "Status");
            Assert.Equal("CodedValueDomain", status.Stereotype);
            // The code list becomes a CodedValueDomain whose first three attributes carry its
            // settings and whose rest are name=value pairs. aktiv, with no default, maps to
            // itself, and revet maps to its default R.
            Assert.Equal(new[] { "FieldType=esriFieldTypeString", "MergePolicy=esriMPTDefaultValue", "SplitPolicy=esriSPTDuplicate", "aktiv=aktiv", "revet=R" },
                status.Attributes.Cast<Attribute>().Select(a => a.Name + "=" + a.Default));

            var bygning = Get(features, "Bygning");
            Assert.Equal("Point", bygning.Stereotype);
            // Bygning, with its Punkt attribute, is the dataset's only element, as a Point class.
            // Eier, which has no geometry, sits in the ArcGIS package as an ObjectClass.
            Assert.Equal(new[] { "Bygning" }, features.Elements.Cast<Element>().Select(e => e.Name));
            var fields = bygning.Attributes.Cast<Attribute>().ToDictionary(a => a.Name);
            Assert.Equal("OBJECTID", Tag(fields["OBJECTID"].TaggedValues, "ModelName"));
            Assert.Equal("esriFieldTypeGeometry", fields["Shape"].Type);
            // The field høyde is named hoeyde while its ModelName tag keeps høyde, and the Real
            // type gets Precision 9 and Scale 2.
            Assert.Equal("høyde|9|2", string.Join("|", new[] { "ModelName", "Precision", "Scale" }.Select(n => Tag(fields["hoeyde"].TaggedValues, n))));
            Assert.Equal(status.ElementID, fields["status"].ClassifierID);

            var eier = Get(arc, "Eier");
            Assert.Equal("ObjectClass", eier.Stereotype);
            // The Eier–Bygning association becomes a RelationshipClass with Eier as client, and
            // its OriginForeignKey holds the guid of the eierFKID field on Bygning. Bygning also
            // gets adkomstvegFKID for the reversed one-to-many to Veg.
            var relation = bygning.Connectors.Cast<Connector>().Single(c => c.Stereotype == "RelationshipClass" && c.ClientID == eier.ElementID);
            Assert.Equal(bygning.ElementID, relation.SupplierID);
            bygning.Attributes.Refresh();
            Assert.Equal(((Attribute)bygning.Attributes.GetByName("eierFKID")).AttributeGUID, Tag(relation.TaggedValues, "OriginForeignKey"));
            Assert.NotNull(bygning.Attributes.GetByName("adkomstvegFKID"));
        }

        [Fact]
        public void PostGis_WritesTheScriptBesideTheModelWithTheChosenSridKeyTypeAndSchema()
        {
            // As in a new session: no coordinate system chosen yet.
            Settings.Default.PostGISKoordinatsystem = "";
            // First pass: with no coordinate system chosen, Generate must only show the
            // please-choose message, captured by MessageBoxes.
            var repository = TestModel.Open(Model);
            var form = Shown(new frmPostGIS(), repository);
            using (var boxes = new MessageBoxes())
            {
                TestModel.Find<Button>(form, "btnGenerer").PerformClick();
                Assert.Contains(boxes.Texts, t => t.Contains(Resources.FormPostGISPleaseChooseCoordSys));
            }
            form.Close();

            // A fresh form with SRID 25833, SOSI names, uuid keys and the schema bygg chosen.
            form = Shown(new frmPostGIS(), repository);
            TestModel.Find<ComboBox>(form, "cbKoordinatsystem").SelectedValue = "25833";
            TestModel.Find<CheckBox>(form, "chSOSI").Checked = true;
            TestModel.Find<ComboBox>(form, "comboPrimaryKey").SelectedValue = "uuid";
            TestModel.Find<CheckBox>(form, "checkBoxEnableSchema").Checked = true;
            TestModel.Find<TextBox>(form, "txtDBSkjema").Text = "bygg";
            TestModel.Find<CheckBox>(form, "chValidateModel").Checked = false;

            TestModel.OpensResult(() => TestModel.Find<Button>(form, "btnGenerer").PerformClick());

            // The part of the name between create-App- and .sql is not fixed by the test, so the
            // file is found by pattern.
            var file = Directory.GetFiles(Path.Combine(TestModel.Folder(repository), "postgis"), "create-App-*.sql").Single();
            var sql = File.ReadAllText(file);
            // Worked: the schema bygg qualifies the tables, and posisjon of type Punkt becomes a
            // Point geometry in 25833. Tables get an objid key column of type uuid. The code-list
            // attribute status is written under its SOSI name BYGNSTAT and gets a foreign key.
            Assert.StartsWith("CREATE SCHEMA bygg", sql);
            Assert.Contains("posisjon geometry(Point, 25833)", sql);
            Assert.Contains("CREATE TABLE bygg.eier (" + System.Environment.NewLine + "objid uuid", sql);
            Assert.Contains("ALTER TABLE bygg.bygning ADD PRIMARY KEY (objid);", sql);
            Assert.Contains("BYGNSTAT text", sql);
            Assert.Contains("ALTER TABLE bygg.bygning ADD FOREIGN KEY (BYGNSTAT)", sql);
            Assert.Contains(repository.Output, line => line.Contains("PostGIS-database written to file: ") && line.EndsWith(Path.GetFileName(file)));
        }

        [Fact]
        public void Deegree_ShowsTheMappingForThePackageInTheChosenCrsAndSchema()
        {
            var repository = TestModel.Open(Model);
            var form = Shown(new frmDeegree(), repository);
            Assert.Equal("http://example.org/app/app.xsd", TestModel.Find<TextBox>(form, "txtGMLApplikasjonsskjema").Text);
            TestModel.Find<ComboBox>(form, "cbKoordinatsystem").SelectedValue = "25833";
            TestModel.Find<TextBox>(form, "txtSkjema").Text = "bygg";
            TestModel.Find<TextBox>(form, "txtGmlIdPrefiks").Text = "b_";
            TestModel.Find<CheckBox>(form, "chSOSI").Checked = true;

            TestModel.Find<Button>(form, "btnGenerer").PerformClick();

            var mapping = XDocument.Parse(TestModel.Find<TextBox>(form, "txtResult").Text);
            XNamespace dg = "http://www.deegree.org/datasource/feature/sql";
            // Worked: EPSG: and the chosen 25833 give the storage CRS, and the xmlns tag app
            // prefixes the feature type names. The table is schema.class in lower case, and the id
            // prefix is b_ plus the table name and a dot. The SOSI box maps høyde to HØYDE.
            Assert.Equal("EPSG:25833", mapping.Root.Element(dg + "StorageCRS").Value);
            var features = mapping.Root.Elements(dg + "FeatureTypeMapping").ToList();
            Assert.Equal(new[] { "app:Bygning", "app:Eier" }, features.Select(f => (string)f.Attribute("name")));
            Assert.Equal("bygg.bygning", (string)features[0].Attribute("table"));
            Assert.Equal("b_bygning.", (string)features[0].Element(dg + "FIDMapping").Attribute("prefix"));
            Assert.Contains(features[0].Descendants(), e => (string)e.Attribute("mapping") == "HØYDE");
        }

        [Fact]
        public void Fme_APresetChoosesHowSourceAndDestinationNamesAreWritten()
        {
            var repository = TestModel.Open(Model);
            var form = Shown(new frmFME(), repository);
            // This preset takes SOSI names as source and model names as destination, so høyde is
            // written hoeyde and posisjon, which has no SOSI_navn, has an empty source. The code
            // list Status gets no rows.
            TestModel.Find<ComboBox>(form, "comboBox1").SelectedItem = "SOSI -> Database";

            TestModel.OpensResult(() => TestModel.Find<Button>(form, "btnGenerer").PerformClick());

            var rows = File.ReadAllLines(Path.Combine(TestModel.Folder(repository), "fme", "App.csv"));
            Assert.Equal("Type,Mapping type,Source feature,Source Attribute,Source Value,Destination feature,Destination Attribute,Destination value,Default value,Comments", rows[0]);
            Assert.Equal(new[] { "1,Feature,Bygning,,,Bygning,,,,", "4,Attribute,,HØYDE,,,hoeyde,,default,", "4,Attribute,,,,,posisjon,,default,",
                "4,Attribute,,BYGNSTAT,,,status,,default,", "1,Feature,Eier,,,Eier,,,,", "4,Attribute,,NAVN,,,navn,,default," }, rows.Skip(1));
        }

        [Fact]
        public void Produktspesifikasjon_CopiesChosenFeatureTypesWithSupertypesAndUsedTypesIntoTheSelectedPackage()
        {
            // Sertifisert, found again below by its guid, holds the subject area Bygg. Bygg has an
            // abstract supertype Objekt, a Bygning that uses the code list Status and is
            // associated with Veg, and Skisse in an underArbeid package.
            var repository = TestModel.Open(@"<model><package name='Model'>
  <package name='Spek' stereotype='applicationSchema'/>
  <package name='Eldre' stereotype='applicationSchema'/>
  <package name='Sertifisert' guid='{BBD01CE3-EB57-41b8-830D-D24571CC9A46}'>
    <package name='Bygg'>
      <element name='Objekt' type='Class' stereotype='featureType' abstract='1'><attribute name='id' type='Integer'/></element>
      <element name='Bygning' type='Class' stereotype='featureType' notes='Et bygg'>
        <tag name='SOSI_navn' value='BYGNING'/>
        <attribute name='status' type='Status' classifier='Status' lower='0' upper='1'><tag name='SOSI_navn' value='STATUS'/></attribute>
        <attribute name='posisjon' type='Punkt'/>
      </element>
      <element name='Status' type='Class' stereotype='codeList'><attribute name='aktiv'/></element>
      <element name='Veg' type='Class' stereotype='featureType'/>
      <connector type='Generalization' client='Bygning' supplier='Objekt'/>
      <connector type='Association' client='Bygning' supplier='Veg'><client role='bygning'/><supplier role='veg'/></connector>
      <package name='Utkast' stereotype='underArbeid'><element name='Skisse' type='Class' stereotype='featureType'/></package>
    </package>
  </package>
</package></model>");
            var form = Shown(new frmProduktspesifikasjon(), repository);
            var kandidater = TestModel.Find<ListBox>(form, "lbObjekter");
            // Picking the first subject area offers only Bygning and Veg: not the abstract Objekt,
            // the code list Status, or Skisse.
            TestModel.Find<ListBox>(form, "lbFagomraader").SelectedIndex = 0;
            Assert.Equal(new[] { "Bygning", "Veg" }, kandidater.Items.Cast<Element>().Select(e => e.Name));
            kandidater.SelectedIndex = 0;
            // Selecting a candidate shows its notes in the info box.
            Assert.Equal("Et bygg", TestModel.Find<TextBox>(form, "txtInfo").Text);
            // Added twice: the second copy reuses the first and its generalization.
            TestModel.Find<Button>(form, "btnAdd").PerformClick();
            TestModel.Find<Button>(form, "btnAdd").PerformClick();

            // Bygning is copied into the selected package Spek with its supertype Objekt and the
            // Status its attribute uses, but Veg, at the association's other end, is not copied.
            TestModel.Find<Button>(form, "btnLag").PerformClick();

            var spek = repository.GetTreeSelectedPackage();
            spek.Elements.Refresh();
            Assert.Equal(new[] { "Bygning", "Objekt", "Status" }, spek.Elements.Cast<Element>().Select(e => e.Name).OrderBy(n => n));
            var bygning = Get(spek, "Bygning");
            // The copy keeps stereotype, notes and SOSI_navn, and gains Meta-CopyFromName and
            // Meta-CopyFrom: the source's name and guid.
            Assert.Equal("featureType|Et bygg|BYGNING|Bygning", string.Join("|", bygning.Stereotype, bygning.Notes, Tag(bygning.TaggedValues, "SOSI_navn"), Tag(bygning.TaggedValues, "Meta-CopyFromName")));
            var bygg = (Package)repository.GetPackageByGuid("{BBD01CE3-EB57-41b8-830D-D24571CC9A46}").Packages.GetByName("Bygg");
            Assert.Equal(Get(bygg, "Bygning").ElementGUID, Tag(bygning.TaggedValues, "Meta-CopyFrom"));
            var objekt = Get(spek, "Objekt");
            Assert.Equal("1", objekt.Abstract);
            Assert.Single(bygning.Connectors.Cast<Connector>(), c => c.Type == "Generalization" && c.ClientID == bygning.ElementID && c.SupplierID == objekt.ElementID);
            var status = (Attribute)bygning.Attributes.GetByName("status");
            // The copied attribute's classifier points at the copied Status, and its SOSI_navn tag
            // comes along.
            Assert.Equal(Get(spek, "Status").ElementID, status.ClassifierID);
            Assert.Equal("STATUS", Tag(status.TaggedValues, "SOSI_navn"));

            // The older catalogue copy: Bygning, the client end of the association, comes after Veg, and twice.
            var eldre = (Package)((Package)repository.Models.GetAt(0)).Packages.GetByName("Eldre");
            // Veg, Bygning and Bygning again are copied into Eldre. The Bygning copy must hold, as
            // client, exactly one association to Veg with roles bygning-veg and one generalization
            // to Objekt with empty roles, in that order.
            new GeneratorMetakatProduktspesifikasjonOld(repository).OpprettProduktspesifikasjon(new List<Element> { Get(bygg, "Veg"), Get(bygg, "Bygning"), Get(bygg, "Bygning") }, eldre);
            // The copy is re-read from the repository by its id before its connectors are listed.
            var kopi = repository.GetElementByID(Get(eldre, "Bygning").ElementID);
            Assert.Equal(new[] { "Association Veg bygning-veg", "Generalization Objekt -" }, kopi.Connectors.Cast<Connector>().Where(c => c.ClientID == kopi.ElementID)
                .Select(c => c.Type + " " + repository.GetElementByID(c.SupplierID).Name + " " + c.ClientEnd.Role + "-" + c.SupplierEnd.Role));
        }
    }
}
