/*
 * Drives the add-in's Main the way EA calls it: EA_MenuClick for the menu jobs, and
 * EA_OnInitializeUserRules followed by the EA_OnRun…Rule calls for model validation. Each test
 * writes a model as XML through Open and clicks menu labels, taken from Resources or written out.
 * It then checks the files the jobs leave under the test folder (arcgis, postgis, csv, a
 * translated .eap), the repository's Output lines, or the rules and results on its project
 * interface. xUnit makes a new instance per test, so each test gets its own empty folder and
 * Dispose removes it with everything the jobs wrote.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using EA;
using Selberix.EA.Tools;
using Selberix.EA.Tools.Properties;
using Xunit;
using Attribute = EA.Attribute;

namespace Selberix.Tests.AddIn
{
    /// <summary>
    /// Main's jobs whose generators live in 003, the tag jobs over geoUtil, and EA's model validation
    /// (ValideringSOSI), each through Main as EA calls it, on small models of the EA stand-in.
    /// </summary>
    public class AddInTests : IDisposable
    {
        /// <summary>
        /// A random name under the temp path keeps runs apart. Open writes modell.eap here, and the
        /// jobs write their output subfolders beside it, which is where File1 and the other reads
        /// look.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public AddInTests()
        {
            Directory.CreateDirectory(_folder);
            // The menu labels from resources in the language Main compares them in.
            Main.SetCurrentLanguage();
        }

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        private Repository Open(string package)
        {
            // Every call overwrites the same modell.eap and wraps the given XML in a root package
            // named Model, so a test package Bygg is reached as Model/Bygg, the path SelectPackage
            // uses below.
            var path = Path.Combine(_folder, "modell.eap");
            File.WriteAllText(path, "<model><package name='Model'>" + package + "</package></model>");
            var repository = new Repository();
            repository.OpenFile(path);
            return repository;
        }

        /// <summary>
        /// Clicks a menu item. A job ends by opening its result with Process.Start, which Mono here
        /// cannot hand to a program (Win32Exception; the alternative-language job rethrows it).
        /// </summary>
        private static void Click(Repository repository, string item)
        {
            // Main matches the label against the item argument, with MainMenu as location and an
            // empty menu name. Only Win32Exception is swallowed, so any other failure in a job
            // still fails the test.
            try
            {
                new Main().EA_MenuClick(repository, "MainMenu", "", item);
            }
            catch (Win32Exception)
            {
            }
        }

        /// <summary>
        /// Single throws unless the subfolder holds exactly one file, so this helper only works
        /// while a single job has written there.
        /// </summary>
        private string File1(string subfolder) => Directory.GetFiles(Path.Combine(_folder, subfolder)).Single();

        /// <summary>
        /// Bygning, Adresse and Post are ObjectClass tables, and each RelationshipClass connector
        /// names its key columns by attribute guid in OriginPrimaryKey and OriginForeignKey. The
        /// plain Post–Bygning association has no such tags. Vegnett holds one one-to-many and one
        /// many-to-many relation between Veg and Kant.
        /// </summary>
        private const string ArcGisPackage = @"<package name='Bygg' stereotype='ArcGIS'>
  <element name='Bygning' type='Class' stereotype='ObjectClass'>
    <attribute name='OBJECTID' type='esriFieldTypeOID' guid='{A1}'/><attribute name='adresseid' type='esriFieldTypeInteger' guid='{A2}'/>
  </element>
  <element name='Adresse' type='Class' stereotype='ObjectClass'><attribute name='adresseid' type='esriFieldTypeInteger' guid='{A3}'/><attribute name='bygningid' type='esriFieldTypeInteger' guid='{A7}'/></element>
  <element name='Post' type='Class' stereotype='ObjectClass'><attribute name='adresseid' type='esriFieldTypeInteger' guid='{A8}'/></element>
  <package name='Domains'><element name='Farge' type='Class' stereotype='CodedValueDomain'/></package>
  <connector type='Association' stereotype='RelationshipClass' client='Bygning' supplier='Adresse'>
    <tag name='OriginPrimaryKey' value='{A3}'/><tag name='OriginForeignKey' value='{A2}'/>
    <client cardinality='1'/><supplier cardinality='0..*'/>
  </connector>
  <connector type='Association' stereotype='RelationshipClass' client='Bygning' supplier='Adresse'>
    <tag name='OriginPrimaryKey' value='{A1}'/><tag name='OriginForeignKey' value='{A7}'/><client cardinality='1'/><supplier cardinality='0..*'/></connector>
  <connector type='Association' stereotype='RelationshipClass' client='Post' supplier='Adresse'>
    <tag name='OriginPrimaryKey' value='{A3}'/><tag name='OriginForeignKey' value='{A8}'/><client cardinality='1'/><supplier cardinality='0..*'/></connector>
  <connector type='Association' client='Post' supplier='Bygning'><client cardinality='1'/><supplier cardinality='0..*'/></connector>
  <package name='Vegnett' stereotype='FeatureDataset'>
    <element name='Veg' type='Class' stereotype='Polyline'><attribute name='OBJECTID' type='esriFieldTypeOID' guid='{A4}'/></element>
    <element name='Kant' type='Class' stereotype='Polyline'><attribute name='VegFKID' type='esriFieldTypeInteger' guid='{A5}'/></element>
    <element name='VegKant' type='Class' stereotype='RelationshipClass'><attribute name='KantFKID' type='esriFieldTypeInteger' guid='{A6}'/></element>
    <connector type='Association' stereotype='RelationshipClass' client='Veg' supplier='Kant'>
      <tag name='OriginPrimaryKey' value='{A4}'/><tag name='OriginForeignKey' value='{A5}'/><client cardinality='1'/><supplier cardinality='0..*'/></connector>
    <connector type='Association' stereotype='RelationshipClass' client='Veg' supplier='Kant'>
      <tag name='OriginPrimaryKey' value='{A4}'/><tag name='OriginForeignKey' value='{A6}'/><client cardinality='0..*'/><supplier cardinality='0..*'/></connector>
  </package>
</package>";

        [Fact]
        public void ArcGisJobs_WriteCodelistViewsAndForeignKeyScriptOfTheArcGisPackage()
        {
            var repository = Open(ArcGisPackage);

            // The two jobs write into different subfolders, arcgis for the views and postgis for
            // the script, so File1 finds one file in each.
            Click(repository, Resources.MenuArcGis_CreateSqlViewsForCodelists);
            Click(repository, Resources.MenuArcGis_GenerateSqlScriptWithForeignKeyConstraints);

            // Farge, the CodedValueDomain in Domains, gives the view FargeCodelist. In the
            // expected script, the first relation pairs Adresse.adresseid ({A3}) with
            // Bygning.adresseid ({A2}), giving a unique index on Bygning(adresseid) and
            // FK_Adresse_Bygning_adresseid. The second pairs Bygning.OBJECTID ({A1}) with
            // Adresse.bygningid ({A7}) and gets a constraint but no index. The Post relation
            // repeats the first pattern with Post.
            Assert.Contains("CREATE VIEW FargeCodelist AS", File.ReadAllText(File1("arcgis")));
            // Two relations between the same tables, same-named key columns in two tables and an association
            // without key tags (skipped): every index and constraint gets a name of its own.
            Assert.Equal(new[] {
                "CREATE UNIQUE INDEX IDX_bygning_adresseid ON Bygning(adresseid);",
                "ALTER TABLE Adresse ADD CONSTRAINT FK_Adresse_Bygning_adresseid FOREIGN KEY (adresseid) REFERENCES Bygning(adresseid);",
                "ALTER TABLE Adresse ADD CONSTRAINT FK_Adresse_Bygning_bygningid FOREIGN KEY (bygningid) REFERENCES Bygning(OBJECTID);",
                "CREATE UNIQUE INDEX IDX_post_adresseid ON Post(adresseid);",
                "ALTER TABLE Adresse ADD CONSTRAINT FK_Adresse_Post_adresseid FOREIGN KEY (adresseid) REFERENCES Post(adresseid);" },
                File.ReadAllLines(File1("postgis")).Where(l => l.StartsWith("CREATE") || l.StartsWith("ALTER")));
            Assert.Equal(2, repository.Output.Count(l => l.StartsWith("[System] SQL")));

            // The FeatureDataset package holds the feature classes; its many-to-many relation has no key to script.
            repository.SelectPackage("Model/Bygg/Vegnett");
            // Expected result from Vegnett: the one-to-many pair Veg.OBJECTID ({A4}) and
            // Kant.VegFKID ({A5}) gives FK_Kant_Veg_VegFKID, the file's only ALTER line.
            Click(repository, Resources.MenuArcGis_GenerateSqlScriptWithForeignKeyConstraints);
            // The postgis folder now holds two scripts, so File1 would throw; the Vegnett script
            // is picked by its name instead.
            var features = File.ReadAllLines(Directory.GetFiles(Path.Combine(_folder, "postgis"), "*Vegnett*").Single());
            Assert.Equal(new[] { "ALTER TABLE Kant ADD CONSTRAINT FK_Kant_Veg_VegFKID FOREIGN KEY (VegFKID) REFERENCES Veg(OBJECTID);" }, features.Where(l => l.StartsWith("ALTER")));
        }

        [Fact]
        public void ExportModelWithAlternativeLanguage_WritesTheTranslatedModel()
        {
            // Each designation tag holds a quoted name with an @en suffix, and the translated
            // model takes that name. So Bygg becomes Buildings, the class Bygning becomes
            // Building, and navn becomes Straße_navn, with the non-ASCII letter and underscore
            // kept.
            var repository = Open(@"<package name='Bygg' stereotype='applicationSchema'><tag name='designation' value='""Buildings""@en'/>
  <element name='Bygning' type='Class' stereotype='featureType'><tag name='designation' value='""Building""@en'/>
    <attribute name='navn' type='CharacterString'><tag name='designation' value='""Straße_navn""@en'/></attribute></element></package>");

            Click(repository, Resources.Menu_ExportModelAndApplyAlternativeLanguage);

            // A second Repository reads Bygg_translated.eap, which the job writes beside
            // modell.eap, so the checks see the written file rather than the open model.
            var translated = new Repository();
            translated.OpenFile(Path.Combine(_folder, "Bygg_translated.eap"));
            var package = (Package)translated.GetTreeSelectedPackage().Packages.GetAt(0);
            var element = (Element)package.Elements.GetAt(0);
            Assert.Equal("Buildings", package.Name);
            Assert.Equal("Building", element.Name);
            Assert.Equal("Straße_navn", ((Attribute)element.Attributes.GetAt(0)).Name);
        }

        /// <summary>
        /// The package guid {P1} is what the validation link reported by "Valider UML modell" ends
        /// with.
        /// </summary>
        private const string AppSchema = @"<package name='Bygg' stereotype='applicationSchema' guid='{P1}'>
  <element name='Bygning' type='Class' stereotype='featureType' notes='Et bygg.'><attribute name='høyde' type='Real'/></element></package>";

        [Fact]
        public void ExportCsvAndValidateUmlModel_WriteTheCsvAndReportTheValidationLink()
        {
            var repository = Open(AppSchema);

            // These labels are written out rather than taken from Resources; they must equal the
            // text Main compares in the language set by the constructor.
            Click(repository, "Eksporter til CSV");
            Click(repository, "Valider UML modell");

            var csv = File.ReadAllText(Path.Combine(_folder, "csv", "Bygg.csv"));
            Assert.Contains("Bygning", csv);
            Assert.Contains("høyde", csv);
            Assert.Contains("[System] Valideringsresultat: https://sosi-validation.example/validation/package/{P1}", repository.Output);
        }

        /// <summary>
        /// codeList, defaultCodeSpace and the topo ends' xsdEncodingRule set the tag where it exists
        /// and add it where not, so a second run changes nothing; REST_REL appends every value.
        /// </summary>
        [Fact]
        public void TagJobs_SetOneTagButAppendRestRel()
        {
            var repository = Open(@"<package name='Bygg' stereotype='applicationSchema'><tag name='targetNamespace' value='http://ex.org/bygg'/>
  <element name='Status' type='Class' stereotype='codeList'><tag name='asDictionary' value='true'/><tag name='codeList' value='gammel'/></element>
  <element name='Bygning' type='Class' stereotype='featureType'><attribute name='status' type='Status' classifier='Status'/></element>
  <element name='Flate' type='Class' stereotype='featureType'/>
  <connector type='Association' stereotype='topo' client='Bygning' supplier='Flate'>
    <client role='bygning'><tag name='xsdEncodingRule' value='sosi'/></client><supplier role='avgrensning'/></connector>
</package>");
            // Two full runs of the four jobs: a tag that is set must come out once, while REST_REL
            // values pile up with each run.
            foreach (var run in new[] { 1, 2 })
            {
                Click(repository, "Legg inn codeList url for kodelister");
                Click(repository, "Legg inn defaultCodeSpace url for kodeliste attributter");
                Click(repository, "Fix topo for GML");
                Click(repository, "Generer REST_REL tagged value");
            }

            var package = repository.GetTreeSelectedPackage();
            var status = (Element)package.Elements.GetByName("Status");
            var bygning = (Element)package.Elements.GetByName("Bygning");
            // Every codeList tag is selected, not just the first, so a duplicate added by the
            // second run would fail the equality.
            var codeList = status.TaggedValues.Cast<TaggedValue>().Where(t => t.Name == "codeList").Select(t => t.Value);
            Assert.Equal(new[] { "http://ex.org/bygg/Status.xml" }, codeList);
            var attributeTags = ((Attribute)bygning.Attributes.GetAt(0)).TaggedValues.Cast<AttributeTag>();
            Assert.Equal(new[] { "http://ex.org/bygg/Status.xml" }, attributeTags.Where(t => t.Name == "defaultCodeSpace").Select(t => t.Value));
            var topo = (Connector)bygning.Connectors.GetAt(0);
            foreach (var end in new[] { topo.ClientEnd, topo.SupplierEnd })
            {
                // End tags are read through dynamic, by Tag and Value. Both ends must hold a
                // single notEncoded: the client's sosi is overwritten and the supplier's tag is
                // added.
                Assert.Equal(new[] { "notEncoded" }, end.TaggedValues.Cast<dynamic>().Where(t => t.Tag == "xsdEncodingRule").Select(t => (string)t.Value));
            }
            var restRel = bygning.TaggedValues.Cast<TaggedValue>().Where(t => t.Name == "REST_REL").Select(t => t.Value).ToList();
            // Twelve values after two runs means six per run, with self once per run.
            Assert.Equal(2 * 6, restRel.Count);
            Assert.Equal(2, restRel.Count(v => v == "self"));
            Assert.Contains("http://rel.kxml.no/noark5/v4/api/bygg/status/", restRel);
        }

        /// <summary>
        /// The validation tests use this model. It has a lower-case class name bygning, a code-list
        /// value with a space (ikke gyldig) beside a plain one, and an association whose navigable
        /// supplier end has an empty cardinality.
        /// </summary>
        private const string FaultyModel = @"<package name='Bygg' stereotype='applicationSchema' notes='Bygg.'>
  <element name='bygning' type='Class' stereotype='featureType' notes='Et bygg.'/>
  <element name='Adresse' type='Class' stereotype='featureType' notes='En adresse.'/>
  <element name='Status' type='Class' stereotype='codeList' notes='Status.'><attribute name='ikke gyldig' type=''/><attribute name='gyldig' type=''/></element>
  <connector type='Association' client='bygning' supplier='Adresse' direction='Source -&gt; Destination'>
    <client role='bygning' cardinality='1'/><supplier role='adresse' navigable='true' cardinality=''/></connector>
</package>";

        /// <summary>
        /// The three rows cover no rule set, SOSI syntax only, and Geosynk rules only.
        /// </summary>
        [Theory]
        [InlineData(false, false)]
        [InlineData(true, false)]
        [InlineData(false, true)]
        public void InitializeUserRules_DefinesTheValidatorsRulesForTheChosenRuleSets(bool sosi, bool geosynk)
        {
            var repository = Open(FaultyModel);
            // Both settings are written on Settings.Default before EA_OnInitializeUserRules, which
            // is expected to define the rules from them.
            Settings.Default.ValiderSOSISyntaks = sosi;
            Settings.Default.ValiderGeosynkregler = geosynk;

            new Main().EA_OnInitializeUserRules(repository);

            var project = repository.GetProjectInterface();
            Assert.Equal(new[] { "GISTools for UML" }, project.RuleCategories);
            // Worked values: (false, false) gives 0 rules and either true gives 22, while the one
            // category is registered in all three rows.
            Assert.Equal(sosi || geosynk ? 22 : 0, project.Rules.Count);
            Assert.All(project.Rules, r => Assert.Equal("Category1", r.Category));
            if (sosi || geosynk)
            {
                // The space after the id limits the match to V1027 itself. With geosynk off, the
                // rule is still defined, but its message ends with (Deaktivert/Disabled).
                var gmlNamespace = project.Rules.Single(r => r.Message.StartsWith("V1027 "));
                Assert.Equal(!geosynk, gmlNamespace.Message.EndsWith("(Deaktivert/Disabled)"));
            }
        }

        /// <summary>
        /// As EA runs a validation: every rule on every element, connector and attribute.
        /// </summary>
        [Fact]
        public void RunRules_PublishElementConnectorAndAttributeFaultsUnderTheirRules()
        {
            var repository = Open(FaultyModel);
            Settings.Default.ValiderSOSISyntaks = true;
            Settings.Default.ValiderGeosynkregler = false;
            var main = new Main();
            main.EA_OnInitializeUserRules(repository);
            var project = repository.GetProjectInterface();
            var elements = repository.GetTreeSelectedPackage().Elements.Cast<Element>().ToList();

            // Every rule runs on each element, on the one association reached through the first
            // element's connectors, and on each attribute, passed by its guid with its owning
            // element's id.
            foreach (var rule in project.Rules)
            {
                elements.ForEach(e => main.EA_OnRunElementRule(repository, rule.Id, e));
                main.EA_OnRunConnectorRule(repository, rule.Id, ((Connector)elements[0].Connectors.GetAt(0)).ConnectorID);
                elements.ForEach(e => e.Attributes.Cast<Attribute>().ToList().ForEach(a => main.EA_OnRunAttributeRule(repository, rule.Id, a.AttributeGUID, e.ElementID)));
            }

            // Maps a validator id such as V1024 to the id EA gave its rule, found by the message
            // prefix.
            string RuleOf(string validatorId) => project.Rules.Single(r => r.Message.StartsWith(validatorId + " ")).Id;
            var results = project.Results.Select(r => (r.RuleId, r.Type)).ToList();
            Assert.Equal(new[] { (RuleOf("V1024"), EnumMVErrorType.mvWarning) }, results.Where(r => r.RuleId == RuleOf("V1024")));
            Assert.Equal(new[] { (RuleOf("V1005"), EnumMVErrorType.mvError) }, results.Where(r => r.RuleId == RuleOf("V1005")));
            Assert.Equal(new[] { (RuleOf("V1017"), EnumMVErrorType.mvWarning) }, results.Where(r => r.RuleId == RuleOf("V1017")));
            Assert.Contains(project.Results, r => r.RuleId == RuleOf("V1017") && r.Message.Contains("ikke gyldig"));
            // Three results in all, one each from V1024, V1005 and V1017, with V1017's naming ikke
            // gyldig. So no other rule reports, and the value gyldig raises nothing.
            Assert.Equal(3, project.Results.Count);
        }
    }
}
