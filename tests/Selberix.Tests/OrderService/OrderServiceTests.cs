/*
 * xUnit creates a new instance for each test, so each test gets its own data folder and server
 * from the constructor, and Dispose removes both afterwards. A test writes a model file into that
 * folder and opens it as a repository. It then drives a form or menu entry by control name and
 * checks the package, the Word document or the SQL file the job produced. The server address is
 * written to the shared Settings.Default before any form runs, so the jobs reach this instance's
 * port.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using DocumentFormat.OpenXml.Packaging;
using EA;
using Selberix.EA.Tools;
using Selberix.EA.Tools.Properties;
using Xunit;

namespace Selberix.Tests.OrderService
{
    /// <summary>
    /// The order service and code-list register jobs against the web stand-in (stubs/Web), started on a free
    /// loopback port over a data folder holding order 42 and one register code list.
    /// </summary>
    public class OrderServiceTests : IDisposable
    {
        /// <summary>
        /// Order 42 as the server returns it: one GML delivery format, and a feature type whose
        /// status attribute refers by id {K} to a code list tagged asDictionary. The build test
        /// expects these to become package tags, a featureType, a codeList and a resolved
        /// classifier link.
        /// </summary>
        private const string Order = @"{""Id"": 42, ""Status"": ""Innsendt"", ""Produktspesifikasjon"": {
  ""Kortnavn"": ""Bygg"", ""FulltNavn"": ""Produktspesifikasjon for bygg"", ""Versjon"": ""1.0"",
  ""AnsvarligOrganisasjon"": ""Kartverket"", ""Formaal"": ""Bygningsdata"", ""Innledning"": ""Innledning om bygg"",
  ""Leveranseformater"": [{""Formatnavn"": ""GML"", ""TargetNamespace"": ""http://example.org/bygg"", ""xsdDocument"": ""bygg.xsd""}],
  ""Objekter"": [
    {""UmlKlasseEAID"": ""{B}"", ""UmlName"": ""Bygning"", ""Navn"": ""Bygning"", ""Stereotype"": ""Objekttype"", ""Abstract"": ""0"",
     ""TaggedValues"": [], ""Attributes"": [{""Name"": ""status"", ""Type"": ""Bygningsstatus"", ""ClassifierID"": ""{K}"", ""LowerBound"": ""1"", ""UpperBound"": ""1""}]},
    {""UmlKlasseEAID"": ""{K}"", ""UmlName"": ""Bygningsstatus"", ""Navn"": ""Bygningsstatus"", ""Stereotype"": ""Kodeliste"",
     ""TaggedValues"": [{""Key"": ""asDictionary"", ""Value"": ""true""}], ""Attributes"": [{""Name"": ""aktiv""}]}]}}";

        /// <summary>
        /// GML 3.2 dictionary with two entries; the PostGIS test expects their identifier and
        /// description texts in the script in place of the code list's own attribute.
        /// </summary>
        private const string Register = @"<gml:Dictionary xmlns:gml=""http://www.opengis.net/gml/3.2"">
  <gml:dictionaryEntry><gml:Definition><gml:identifier>iBruk</gml:identifier><gml:description>Tatt i bruk</gml:description></gml:Definition></gml:dictionaryEntry>
  <gml:dictionaryEntry><gml:Definition><gml:identifier>revet</gml:identifier><gml:description>Revet bygning</gml:description></gml:Definition></gml:dictionaryEntry>
</gml:Dictionary>";

        /// <summary>
        /// Random temporary folder per test instance; it also holds the model file, and the tests
        /// read the jobs' output from sub-folders of it.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        private readonly int _port;
        private readonly HttpListener _web;

        public OrderServiceTests()
        {
            // The PostGIS test's code list URL /kodelister/Bygningsstatus.gml matches this file's
            // path under data, and the order file is named by its id.
            Directory.CreateDirectory(Path.Combine(_folder, "data", "api", "admin", "Bestilling"));
            Directory.CreateDirectory(Path.Combine(_folder, "data", "kodelister"));
            File.WriteAllText(Path.Combine(_folder, "data", "api", "admin", "Bestilling", "42.json"), Order);
            File.WriteAllText(Path.Combine(_folder, "data", "kodelister", "Bygningsstatus.gml"), Register);
            // Binding port 0 lets the OS choose a free loopback port; the listener is stopped
            // again so the HTTP server can take that port.
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            _port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            _web = Web.Program.Start(Path.Combine(_folder, "data"), _port);
            // The add-in takes the service address from this setting, so it must name this
            // instance's port before any form fetches.
            Settings.Default.Metakat_baseurl = "http://127.0.0.1:" + _port + "/";
        }

        public void Dispose()
        {
            // Runs after every test, including the one that has already closed the server itself.
            _web.Close();
            Directory.Delete(_folder, true);
        }

        /// <summary>
        /// Wraps the given packages in a root package Model, writes them to modell.eap in the test
        /// folder and opens that file; each call overwrites the same file.
        /// </summary>
        private Repository Open(string packages)
        {
            var path = Path.Combine(_folder, "modell.eap");
            File.WriteAllText(path, "<model><package name='Model'>" + packages + "</package></model>");
            var repository = new Repository();
            repository.OpenFile(path);
            return repository;
        }

        private static T Find<T>(Form form, string name) where T : Control => TestModel.Find<T>(form, name);

        private static void OpensResult(Action job) => TestModel.OpensResult(job);

        /// <summary>
        /// Opens the order form on the repository, enters the order id and clicks btnHent, then
        /// returns the form so the test can read its label and button states.
        /// </summary>
        private static frmMetakatBestillinger Fetch(Repository repository, string ordreid)
        {
            var form = new frmMetakatBestillinger();
            form.SetRep(repository);
            form.Show();
            Find<TextBox>(form, "txtOrdreId").Text = ordreid;
            Find<Button>(form, "btnHent").PerformClick();
            return form;
        }

        [Fact]
        public void HentProduktspesifikasjon_BuildsTheOrderIntoTheSelectedPackage()
        {
            var repository = Open("<package name='Bygg' stereotype='applicationSchema'/>");
            var form = Fetch(repository, "42");
            Assert.Equal("Bygg", Find<Label>(form, "lblProduktspesifikasjon").Text);

            // btnOpprett builds the fetched order into the package selected in the tree, which the
            // test then reads back.
            Find<Button>(form, "btnOpprett").PerformClick();

            // The collections are refreshed so the elements and diagrams the job added are
            // visible.
            var package = repository.GetTreeSelectedPackage();
            package.Elements.Refresh();
            package.Diagrams.Refresh();
            var tags = package.Element.TaggedValues.Cast<TaggedValue>().ToDictionary(t => t.Name, t => t.Value);
            Assert.Equal("42", tags["Meta-OrdreId"]);
            Assert.Equal("Bygg", tags["SOSI_kortnavn"]);
            Assert.Equal("http://example.org/bygg", tags["targetNamespace"]);
            var bygning = (Element)package.Elements.GetByName("Bygning");
            var status = (Element)package.Elements.GetByName("Bygningsstatus");
            // The order's stereotypes Objekttype and Kodeliste come out as featureType and
            // codeList.
            Assert.Equal("featureType", bygning.Stereotype);
            Assert.Equal("codeList", status.Stereotype);
            // The attribute's ClassifierID must be the new code list element's id, showing that
            // the order's {K} reference was resolved to the created element.
            Assert.Equal(status.ElementID, ((global::EA.Attribute)bygning.Attributes.GetAt(0)).ClassifierID);
            Assert.NotEqual(0, package.Diagrams.Count);
        }

        [Theory]
        [InlineData("99", true)]
        [InlineData("42", false)]
        public void HentProduktspesifikasjon_AFailedFetchIsReportedAndLeavesThePackage(string ordreid, bool serviceRuns)
        {
            // Row "99" keeps the server running but asks for an order it has no file for; row "42"
            // closes the server so the fetch cannot connect. Either way the label names the id,
            // btnOpprett stays disabled, and the package gains no elements or tags.
            if (!serviceRuns)
            {
                _web.Close();
            }
            var repository = Open("<package name='Bygg' stereotype='applicationSchema'/>");
            var form = Fetch(repository, ordreid);

            Assert.Contains(ordreid, Find<Label>(form, "lblProduktspesifikasjon").Text);
            Assert.False(Find<Button>(form, "btnOpprett").Enabled);
            var package = repository.GetTreeSelectedPackage();
            Assert.Equal(0, package.Elements.Count);
            Assert.Equal(0, package.Element.TaggedValues.Count);
        }

        /// <summary>
        /// An order the service does not hold still gives the document, with the sections' empty texts.
        /// </summary>
        [Theory]
        [InlineData("42", true)]
        [InlineData("99", false)]
        public void GenererDokumentasjon_WritesTheOrdersTextsToTheDocument(string ordreid, bool known)
        {
            // The package's Meta-OrdreId tag tells the documentation job which order to fetch.
            // Order 99 has no file, so the order's texts are expected to be missing, but the
            // document is still written with the element name.
            var repository = Open("<package name='Bygg' stereotype='applicationSchema'><tag name='Meta-OrdreId' value='" + ordreid + "'/>"
                                  + "<element name='Bygning' type='Class' stereotype='featureType'/></package>");

            OpensResult(() => new Main().EA_MenuClick(repository, "MainMenu", "-Produktspesifikasjon", "Generer dokumentasjon..."));

            // The document is written as dokumentasjon/<package name>.docx in the folder of the
            // model file.
            using (var document = WordprocessingDocument.Open(Path.Combine(_folder, "dokumentasjon", "Bygg.docx"), false))
            {
                var text = document.MainDocumentPart.Document.InnerText;
                Assert.Equal(known, text.Contains("Innledning om bygg"));
                Assert.Equal(known, text.Contains("Produktspesifikasjon for bygg"));
                Assert.Contains("Bygning", text);
            }
        }

        [Fact]
        public void PostGIS_ACodeListAsDictionaryGetsTheRegistersValues()
        {
            // The code list's codeList tag points at the register file on this test's server; its
            // own attribute lokal must not appear in the script.
            var repository = Open("<package name='App' stereotype='applicationSchema'>"
                + "<element name='Bygning' type='Class' stereotype='featureType'><attribute name='status' type='Bygningsstatus' classifier='Bygningsstatus'/></element>"
                + "<element name='Bygningsstatus' type='Class' stereotype='codeList'><tag name='asDictionary' value='true'/>"
                + "<tag name='codeList' value='http://127.0.0.1:" + _port + "/kodelister/Bygningsstatus.gml'/><attribute name='lokal'/></element></package>");
            var form = new frmPostGIS();
            form.SetRep(repository);
            form.Show();
            Find<ComboBox>(form, "cbKoordinatsystem").SelectedValue = "25832";
            Find<CheckBox>(form, "chValidateModel").Checked = false;

            OpensResult(() => Find<Button>(form, "btnGenerer").PerformClick());

            // Single() requires exactly one create-App-*.sql in the postgis folder; the wildcard
            // covers the rest of the generated file name.
            var sql = File.ReadAllText(Directory.GetFiles(Path.Combine(_folder, "postgis"), "create-App-*.sql").Single());
            Assert.Contains("'iBruk'", sql);
            Assert.Contains("'Revet bygning'", sql);
            Assert.DoesNotContain("'lokal'", sql);
        }
    }
}
