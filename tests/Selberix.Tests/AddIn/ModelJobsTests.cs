/*
 * Runs the add-in's package jobs through EA_MenuClick, giving only the item label, on a model
 * where App copies types from Fag. Each test opens a fresh model with App selected, clicks one or
 * two jobs, and reads the result back from the same repository or from the new model file the job
 * wrote. Read refreshes a collection before enumerating it, so objects held from before a job show
 * what the job changed. Jobs that copy the package into a new file are checked by opening that
 * file in a second Repository and going through the package Mal points to.
 */
using System.Collections.Generic;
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
    /// The add-in's jobs that change the selected package in place or copy it into a new model file, each through
    /// Main.EA_MenuClick as EA calls it, on a product specification (App) realising a subject area (Fag).
    /// </summary>
    public class ModelJobsTests
    {
        /// <summary>
        /// Fixed GUIDs let App's Meta-CopyFrom tags, and the Realizes checks, name Fag's Bygg and
        /// Status.
        /// </summary>
        private const string Bygg = "{B0000000-0000-0000-0000-000000000001}", Status = "{B0000000-0000-0000-0000-000000000002}";
        /// <summary>
        /// GUID of the package in the exported model file; OpenCopy returns the single package
        /// under it.
        /// </summary>
        private const string Mal = "{DF4541FF-7C2B-4f20-8340-F8592A3C03D2}";

        /// <summary>
        /// Bygg is abstract and Bygning is not, and their names differ, which feeds "Dokumenter
        /// tillegg". Bygning's status and forrigeStatus both use Fag's Status, and adresse uses
        /// Adresse. Diagram D has UseAlias=0, while Uten has no UseAlias key. Annet has no
        /// stereotype and serves the package check.
        /// </summary>
        private const string Model = @"<model><package name='Model'>
  <package name='Fag' stereotype='applicationSchema'>
    <element name='Bygg' type='Class' stereotype='featureType' abstract='1' guid='" + Bygg + @"'><attribute name='navn' type='CharacterString'/></element>
    <element name='Status' type='Class' stereotype='codeList' guid='" + Status + @"'>
      <tag name='codeList' value='http://register.example/Status'/><attribute name='aktiv'/>
    </element>
    <element name='Adresse' type='Class' stereotype='dataType'><attribute name='gate' type='CharacterString'/></element>
  </package>
  <package name='App' stereotype='applicationSchema'>
    <element name='Bygning' type='Class' stereotype='featureType'><tag name='Meta-CopyFrom' value='" + Bygg + @"'/>
      <attribute name='navn' type='CharacterString'><tag name='sosi_navn' value='NAVN'/></attribute>
      <attribute name='status' type='Status' classifier='Status'><tag name='defaultCodeSpace' value='gammel'/></attribute>
      <attribute name='adresse' type='Adresse' classifier='Adresse'/>
      <attribute name='forrigeStatus' type='Status' classifier='Status'/>
    </element>
    <element name='Veg' type='Class' stereotype='featureType'><attribute name='høyde' type='Real'/></element>
    <element name='Matrikkel' type='Class' stereotype='dataType'/>
    <element name='Lokal' type='Class' stereotype='codeList'><tag name='Meta-CopyFrom' value='" + Status + @"'/><attribute name='a'/></element>
    <connector type='Realisation' client='Bygning' supplier='Bygg'/>
    <connector type='Association' client='Bygning' supplier='Veg'><client role='bygning'/><supplier role='veg'/></connector>
    <connector type='Association' stereotype='topo' client='Veg' supplier='Bygning'>
      <client role='a'><tag name='xsdEncodingRule' value='iso19136_2007'/></client><supplier role='b'/>
    </connector>
    <diagram name='D' extendedStyle='UseAlias=0;HideAtts=0;'/>
    <diagram name='Uten' extendedStyle='HideAtts=0;'/>
  </package>
  <package name='Annet'/>
</package></model>";

        private static Repository Open()
        {
            var repository = TestModel.Open(Model);
            repository.SelectPackage("Model/App");
            return repository;
        }

        /// <summary>
        /// Location and menu name are passed empty, so the jobs are told apart by label alone.
        /// </summary>
        private static void Click(Repository repository, string label) =>
            TestModel.OpensResult(() => new Main().EA_MenuClick(repository, "", "", label));

        /// <summary>
        /// Refresh makes a collection taken before a job list what the job added or removed.
        /// </summary>
        private static List<T> Read<T>(Collection collection)
        {
            collection.Refresh();
            return collection.Cast<T>().ToList();
        }

        private static Element Get(Package package, string name) => Read<Element>(package.Elements).Single(e => e.Name == name);
        private static Attribute Att(Element element, string name) => Read<Attribute>(element.Attributes).Single(a => a.Name == name);
        private static List<string> Tags(Attribute a, string name) => Read<AttributeTag>(a.TaggedValues).Where(t => t.Name == name).Select(t => t.Value).ToList();
        private static List<string> Tags(ConnectorEnd end, string name) => Read<RoleTag>(end.TaggedValues).Where(t => t.Tag == name).Select(t => t.Value).ToList();
        /// <summary>
        /// Picks one of Veg's connectors by stereotype: "" is the plain association to Bygning and
        /// "topo" the topo one. Single fails if a job duplicates a connector.
        /// </summary>
        private static Connector Con(Package app, string stereotype) => Read<Connector>(Get(app, "Veg").Connectors).Single(c => c.Stereotype == stereotype);

        [Fact]
        public void AliasToggle_FlipsUseAliasOnEachDiagramThatHasIt()
        {
            var repository = Open();
            var app = repository.GetTreeSelectedPackage();
            // The package is fetched again by ID on each call, so the style is read from the
            // stored diagrams.
            string Style(string name) => Read<Diagram>(repository.GetPackageByID(app.PackageID).Diagrams).Single(d => d.Name == name).ExtendedStyle;

            // UseAlias=0 turns into 1 and back into 0 on a second click. Uten has no UseAlias key
            // and keeps its style, with no key added.
            Click(repository, "&Slå på/av alias i diagram");
            Assert.Equal("UseAlias=1;HideAtts=0;", Style("D"));
            Assert.Equal("HideAtts=0;", Style("Uten"));
            Click(repository, "&Slå på/av alias i diagram");
            Assert.Equal("UseAlias=0;HideAtts=0;", Style("D"));
        }

        [Fact]
        public void InheritedAttributesToggle_OnlyAsksForADiagram()
        {
            var repository = Open();
            using (var boxes = new MessageBoxes())
            {
                // With no diagram selected, the job only asks for one. After a diagram is selected
                // it runs without another box, so the count stays at one.
                Click(repository, "&Slå på/av visning av arvede egenskaper");
                Assert.Equal(new[] { "Vennligst velg et diagram i Project Browser." }, boxes.Texts);
                repository.SelectedObject = Read<Diagram>(repository.GetTreeSelectedPackage().Diagrams).First();
                Click(repository, "&Slå på/av visning av arvede egenskaper");
                Assert.Single(boxes.Texts);
            }
        }

        /// <summary>
        /// The copy is written beside the source model, so it is opened from that model's folder.
        /// </summary>
        private static Package OpenCopy(Repository repository, string file)
        {
            var copy = new Repository();
            Assert.True(copy.OpenFile(Path.Combine(TestModel.Folder(repository), file)));
            return Read<Package>(copy.GetPackageByGuid(Mal).Packages).Single();
        }

        [Fact]
        public void ExportToNewModel_PutsThePackageUnderTheTemplatePackage()
        {
            var repository = Open();
            // The export writes App.eap holding App's four elements, and Bygning keeps all four of
            // its attributes.
            Click(repository, "&Eksporter valgt produktspesifikasjon til ny modell");

            var app = OpenCopy(repository, "App.eap");
            Assert.Equal("App", app.Name);
            Assert.Equal(new[] { "Bygning", "Lokal", "Matrikkel", "Veg" }, Read<Element>(app.Elements).Select(e => e.Name).OrderBy(n => n));
            Assert.Equal(4, Read<Attribute>(Get(app, "Bygning").Attributes).Count);
        }

        [Fact]
        public void Seres_CopiesThePackageWithSeresStereotypes()
        {
            var repository = Open();
            // The SERES copy maps featureType to Komplekstype, dataType Matrikkel to Objekttype,
            // and codeList to Kodeliste with Kodelisteelement values. The source package keeps its
            // stereotypes, as checked on Bygning.
            Click(repository, "Transformer til SERES");

            var app = OpenCopy(repository, "App_SERES.eap");
            Assert.Equal(new Dictionary<string, string> { ["Bygning"] = "Komplekstype", ["Veg"] = "Komplekstype", ["Matrikkel"] = "Objekttype", ["Lokal"] = "Kodeliste" },
                Read<Element>(app.Elements).ToDictionary(e => e.Name, e => e.Stereotype));
            Assert.Equal("Kodelisteelement", Att(Get(app, "Lokal"), "a").Stereotype);
            Assert.Equal("featureType", Get(repository.GetTreeSelectedPackage(), "Bygning").Stereotype);
        }

        [Fact]
        public void CopyRelatedTypes_CopiesEachTypeOnceAndRelinksTheAttributes()
        {
            var repository = Open();
            var app = repository.GetTreeSelectedPackage();
            // Status is used by two attributes but must appear once in App, since Get uses Single.
            // All three attributes are relinked to the copies by ClassifierID. The copy records
            // its source GUID and name and keeps the codeList tag and the aktiv value.
            Click(repository, "Kopier &relaterte datatyper/kodelister til produktspesifikasjonen");

            var status = Get(app, "Status");
            var adresse = Get(app, "Adresse");
            var bygning = Get(app, "Bygning");
            Assert.Equal(status.ElementID, Att(bygning, "status").ClassifierID);
            Assert.Equal(status.ElementID, Att(bygning, "forrigeStatus").ClassifierID);
            Assert.Equal(adresse.ElementID, Att(bygning, "adresse").ClassifierID);
            Assert.Equal(Status, geoUtil.GetTaggedValueFromElement(status, "Meta-CopyFrom"));
            Assert.Equal("Status", geoUtil.GetTaggedValueFromElement(status, "Meta-CopyFromName"));
            Assert.Equal("http://register.example/Status", geoUtil.GetTaggedValueFromElement(status, "codeList"));
            Assert.Equal(new[] { "aktiv" }, Read<Attribute>(status.Attributes).Select(a => a.Name));
        }

        [Fact]
        public void DocumentAdditions_ReportsChangesAgainstTheRealizedElement()
        {
            var repository = Open();
            // The exact output, in order: Bygning is compared with Bygg through Meta-CopyFrom, so
            // the abstract flag and the name are reported changed. navn exists in Bygg and is not
            // listed, while the other three attributes are new. Veg and Matrikkel have no
            // Meta-CopyFrom and count as new classes. Lokal does have one and is not listed.
            Click(repository, "Dokumenter tillegg");
            Assert.Equal(new[]
            {
                "[System] Sjekk av tillegg i produktspesifikasjon:",
                "[System] Bygning abstrakt er endret",
                "[System] Bygning navn er endret fra Bygg",
                "[System] Bygning:status ny attributt som ikke finnes i fagområde",
                "[System] Bygning:adresse ny attributt som ikke finnes i fagområde",
                "[System] Bygning:forrigeStatus ny attributt som ikke finnes i fagområde",
                "[System] Veg ny klasse som ikke finnes i fagområde",
                "[System] Matrikkel ny klasse som ikke finnes i fagområde",
            }, repository.Output);
        }

        [Fact]
        public void MakeDiagrams_PlacesTheClassesAndRealisesCopiesOnce()
        {
            var repository = Open();
            var app = repository.GetTreeSelectedPackage();
            // Feature types go to Hovedmodell, and Matrikkel and Lokal go to the datatype/codelist
            // diagram. The realisation diagrams add the Fag sources, with attributes hidden.
            // Bygning already realises Bygg, and it is still linked only once afterwards.
            Click(repository, "Lag diagram");

            var diagrams = Read<Diagram>(app.Diagrams).ToDictionary(d => d.Name);
            string Objects(string name) => string.Join(",", Read<DiagramObject>(diagrams[name].DiagramObjects).Select(o => repository.GetElementByID(o.ElementID).Name));
            Assert.Equal("Bygning,Veg", Objects("Hovedmodell"));
            Assert.Equal("Matrikkel,Lokal", Objects("Datatyper og kodelister"));
            Assert.Equal("Bygning,Bygg,Veg", Objects("Realisering fra fagområder"));
            Assert.Equal("Matrikkel,Lokal,Status", Objects("Realisering fra fagområder (datatyper og kodelister)"));
            Assert.Contains("HideAtts=1", diagrams["Realisering fra fagområder"].ExtendedStyle);
            Assert.Equal(Status, Read<Element>(Get(app, "Lokal").Realizes).Single().ElementGUID);
            Assert.Equal(Bygg, Read<Element>(Get(app, "Bygning").Realizes).Single().ElementGUID);
        }

        [Fact]
        public void Nillable_TagsAttributesAndNonTopoRolesAndAppendsOnASecondRun()
        {
            var repository = Open();
            var app = repository.GetTreeSelectedPackage();
            // Attributes of feature and data types get nillable=true, but codeList attributes do
            // not. Both ends of the plain association are tagged, while the topo ends are not.
            Click(repository, "&Legg inn Nillable");
            // The connector is taken once and reused after the second run; Tags re-reads its ends
            // through Read.
            var association = Con(app, "");
            Assert.Equal(new[] { "true" }, Tags(Att(Get(app, "Veg"), "høyde"), "nillable"));
            Assert.Equal(new[] { "true" }, Tags(Att(Get(app, "Bygning"), "adresse"), "nillable"));
            Assert.Empty(Tags(Att(Get(app, "Lokal"), "a"), "nillable"));
            // Once each, though the association is reached from both of its classes.
            Assert.Equal(new[] { "true" }, Tags(association.SupplierEnd, "nillable"));
            Assert.Equal(new[] { "true" }, Tags(association.ClientEnd, "nillable"));
            Assert.Empty(Tags(Con(app, "topo").ClientEnd, "nillable").Concat(Tags(Con(app, "topo").SupplierEnd, "nillable")));

            // A second run appends another "true" instead of finding the existing one.
            Click(repository, "&Legg inn Nillable");
            Assert.Equal(new[] { "true", "true" }, Tags(Att(Get(app, "Veg"), "høyde"), "nillable"));
            Assert.Equal(new[] { "true", "true" }, Tags(association.SupplierEnd, "nillable"));
        }

        [Fact]
        public void SosiNavn_AddsTheUpperCaseNameOnceWhateverTheCaseOfAnExistingTag()
        {
            var repository = Open();
            // Between the two runs the model is closed and opened again, so the second run starts
            // from stored data.
            Click(repository, "Legg inn SOSI_navn");
            // Saved and opened again: EA hands each run objects read afresh from the model.
            var file = repository.ConnectionString;
            repository.Exit();
            repository.OpenFile(file);
            var app = repository.SelectPackage("Model/App");
            Click(repository, "Legg inn SOSI_navn");

            var navn = Att(Get(app, "Bygning"), "navn");
            // navn already has a lower-case sosi_navn tag, so no SOSI_navn is added, whatever the
            // case. The other attributes get their name in upper case, e.g. høyde gives HØYDE,
            // once over both runs, while the codeList value a gets none.
            Assert.Equal(new[] { "sosi_navn" }, Read<AttributeTag>(navn.TaggedValues).Select(t => t.Name));
            Assert.Equal(new[] { "STATUS" }, Tags(Att(Get(app, "Bygning"), "status"), "SOSI_navn"));
            Assert.Equal(new[] { "HØYDE" }, Tags(Att(Get(app, "Veg"), "høyde"), "SOSI_navn"));
            Assert.Empty(Tags(Att(Get(app, "Lokal"), "a"), "SOSI_navn"));
        }

        [Theory]
        [InlineData("Model/Annet")]
        public void PackageCheck_JobsOnAnotherPackageOnlyShowAMessage(string path)
        {
            // Annet has no stereotype. The six jobs raise five boxes: three with the standard
            // message, then two asking for an SOSI/GML or KXML applicationSchema. No job writes to
            // Output.
            var repository = TestModel.Open(Model);
            repository.SelectPackage(path);
            using (var boxes = new MessageBoxes())
            {
                foreach (var label in new[] { "&Legg inn Nillable", "Legg inn SOSI_navn", "Kopier &relaterte datatyper/kodelister til produktspesifikasjonen", "Dokumenter tillegg", "Fix topo for GML", "Legg inn defaultCodeSpace url for kodeliste attributter" })
                    Click(repository, label);
                var message = Resources.Msg_ChooseApplicationSchemaPackage;
                const string kxml = "Vennligst velg en pakke med stereotype applicationSchema ihht SOSI/GML UML profil eller KXML profil.";
                Assert.Equal(new[] { message, message, message, kxml, kxml }, boxes.Texts);
            }
            Assert.Empty(repository.Output);
        }
    }
}
