/*
 * Drives the add-in's Main entry points and its WinForms dialogs the way EA calls them, against
 * small XML models opened through TestModel, and checks menus, saved settings, validation output
 * and generated files. Model builds one package of classes, and its stereotype and package tags
 * can be swapped, so the same classes serve both the accepted and the refused cases. Tests that
 * change Settings.Default read the old values first and write them back and save in finally,
 * because the settings outlive a single test. Dialogs are driven by finding controls by name and
 * calling PerformClick on their buttons, with boxes collecting the message-box texts a step
 * raises.
 */
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using EA;
using Selberix.EA.Tools;
using Selberix.EA.Tools.Properties;
using Xunit;

namespace Selberix.Tests.AddIn
{
    /// <summary>
    /// The add-in as EA joins it: load, menu and menu state, "&amp;Om", validate model, validation rules, GeoSOSI PRO,
    /// and the package check the jobs rest on. The tests of one class run one after another (they share the settings);
    /// a message box of a test class running beside them may be closed here too, so the texts are looked for, not counted.
    /// </summary>
    public class MenuAndDialogsTests
    {
        /// <summary>
        /// Bygning's navn attribute (0..1, SOSI_navn NAVN, SOSI_lengde 80) and its Punkt posisjon
        /// reappear in the GeoSOSI output, and vegkant has a Kurve attribute. Of the two
        /// associations, only the second carries the topo stereotype. Passing tags: "" removes the
        /// SOSI_versjon tag that GeoSOSI PRO requires, and passing another stereotype exercises the
        /// package check.
        /// </summary>
        private static string Model(string stereotype = "applicationSchema", string tags = "<tag name='SOSI_versjon' value='4.5'/>") => @"<model><package name='Model'>
  <package name='App' stereotype='" + stereotype + "'>" + tags + @"
    <element name='Bygning' type='Class' stereotype='featureType' notes='n'>
      <attribute name='navn' type='CharacterString' lower='0' upper='1'><tag name='SOSI_navn' value='NAVN'/><tag name='SOSI_lengde' value='80'/></attribute>
      <attribute name='posisjon' type='Punkt' lower='1' upper='1'/>
    </element>
    <element name='vegkant' type='Class' stereotype='featureType' notes='n'>
      <attribute name='grense' type='Kurve' lower='1' upper='1'/>
    </element>
    <element name='Status' type='Class' stereotype='codeList'><attribute name='aktiv'/></element>
    <connector type='Association' direction='Source -&gt; Destination' client='Bygning' supplier='vegkant'>
      <client cardinality='1'/><supplier role='kant' cardinality='0..*' navigable='true'/>
    </connector>
    <connector type='Association' stereotype='topo' client='Bygning' supplier='vegkant'><supplier role='avgrensning'/></connector>
  </package>
</package></model>";

        [Fact]
        public void Connect_menu_menu_state_and_disconnect()
        {
            var repository = TestModel.Open(Model());
            var main = new Main();
            // The licence is kept so that finally can restore it after the test sets an invalid
            // one.
            var lisens = Settings.Default.Lisens;
            try
            {
                // EA_Connect is expected to return the literal "a string" and to leave
                // UpdateRequired false; finally sets the flag back to true, not to its old value.
                Assert.Equal("a string", main.EA_Connect(repository));
                Assert.False(Settings.Default.UpdateRequired);

                // With an empty parent menu, EA_GetMenuItems returns a single string, the top menu
                // name, whose leading "-" marks it as a sub-menu in EA.
                var top = (string)main.EA_GetMenuItems(repository, "MainMenu", "");
                Assert.Equal("-&GISTools for UML", top);
                using (var boxes = new MessageBoxes())
                {
                    // With an invalid licence, asking for the top menu's children leaves only
                    // "&Om". A box reports the failure and quotes the licence text.
                    Settings.Default.Lisens = "ugyldig";
                    Assert.Equal(new[] { "&Om" }, (string[])main.EA_GetMenuItems(repository, "MainMenu", top));
                    Assert.Contains("License validation failed: ugyldig", boxes.Texts);
                }
                // The licence is still invalid here, yet the ArcGIS, GeoSOSI PRO and SOSI
                // sub-menus keep their items, so the check shown limits only the top menu's
                // children.
                Assert.Equal(new[] { Resources.MenuArcGis_TransformToArcGisUml, Resources.MenuArcGis_CreateSqlViewsForCodelists,
                    Resources.MenuArcGis_GenerateSqlScriptWithForeignKeyConstraints, Resources.Menu_ValidateModel },
                    (string[])main.EA_GetMenuItems(repository, "MainMenu", "-&ArcGIS"));
                Assert.Equal(new[] { Resources.MenuGeoSosiPro_GenerateFiles }, (string[])main.EA_GetMenuItems(repository, "MainMenu", "-Ge&oSOSI PRO"));
                Assert.Contains("&Valideringsregler...", (string[])main.EA_GetMenuItems(repository, "MainMenu", "-&SOSI"));
                // An unknown parent menu gets an empty string, not an empty array.
                Assert.Equal("", main.EA_GetMenuItems(repository, "MainMenu", "-Ukjent"));

                // With a model open EA's enabled state stays and "&Om" is not checked; with none only "&Om" is enabled.
                bool enabled = true, check = true;
                main.EA_GetMenuState(repository, "MainMenu", top, "&Om", ref enabled, ref check);
                Assert.True(enabled);
                Assert.False(check);
                // enabled is passed by ref and comes back unchanged while a model is open, so the
                // true left by the previous call is what gets checked.
                main.EA_GetMenuState(repository, "MainMenu", "-&ArcGIS", Resources.Menu_ValidateModel, ref enabled, ref check);
                Assert.True(enabled);
                // A Repository with no file opened stands for EA with no model loaded.
                var none = new Repository();
                main.EA_GetMenuState(none, "MainMenu", "-&ArcGIS", Resources.Menu_ValidateModel, ref enabled, ref check);
                Assert.False(enabled);
                main.EA_GetMenuState(none, "MainMenu", top, "&Om", ref enabled, ref check);
                Assert.True(enabled);

                main.EA_Disconnect();
            }
            finally
            {
                Settings.Default.Lisens = lisens;
                Settings.Default.UpdateRequired = true;
                Settings.Default.Save();
            }
        }

        /// <summary>
        /// The licence, the language and the thread's UI culture are saved, because the dialog
        /// stores both settings and the language switch changes the culture seen by later dialogs.
        /// </summary>
        [Fact]
        public void About_saves_the_licence_reports_it_invalid_and_changes_language()
        {
            var lisens = Settings.Default.Lisens;
            var language = Settings.Default.Language;
            var culture = Thread.CurrentThread.CurrentUICulture;
            try
            {
                new Main();
                var about = new frmAbout();
                about.Show();
                // ABC-123 does not pass validation, yet btnLic still stores it. Validation shows
                // the failure message, and the code checks that the licence is in
                // Settings.Default, in a fresh Settings that reads the saved store, and in the
                // text box of a new dialog.
                TestModel.Find<TextBox>(about, "txtLisens").Text = "ABC-123";
                using (var boxes = new MessageBoxes())
                {
                    TestModel.Find<Button>(about, "btnLic").PerformClick();
                    Assert.Contains(FrmAboutResources.LicenseValidationFailedMessage, boxes.Texts);
                }
                about.Close();
                Assert.Equal("ABC-123", Settings.Default.Lisens);
                Assert.Equal("ABC-123", new Settings().Lisens);
                Assert.Equal("ABC-123", TestModel.Find<TextBox>(new frmAbout(), "txtLisens").Text);

                // Each pass picks a culture code and clicks button1. The dialog must then be
                // hidden, the code must be saved, and a new dialog's button1 caption must be in
                // that language, e.g. nb-NO gives "Bytt språk".
                foreach (var (code, text) in new[] { ("en-US", "Change language"), ("nb-NO", "Bytt språk") })
                {
                    about = new frmAbout();
                    about.Show();
                    TestModel.Find<ComboBox>(about, "comboBoxLanguages").SelectedValue = code;
                    TestModel.Find<Button>(about, "button1").PerformClick();
                    Assert.False(about.Visible);
                    Assert.Equal(code, new Settings().Language);
                    Assert.Equal(text, TestModel.Find<Button>(new frmAbout(), "button1").Text);
                }
            }
            finally
            {
                Settings.Default.Lisens = lisens;
                Settings.Default.Language = language;
                Settings.Default.Save();
                Thread.CurrentThread.CurrentUICulture = culture;
            }
        }

        [Fact]
        public void Validate_model_writes_the_faults_to_the_output_tab()
        {
            var repository = TestModel.Open(Model());
            var form = new frmValider();
            form.SetRep(repository);
            form.Show();
            // With both SOSI and GML checks on, the Output tab must show a "[System] " line that
            // names vegkant, the only class whose name starts in lower case. It must also show a
            // line that mentions xsdDocument, a tag the App package does not carry.
            TestModel.Find<CheckBox>(form, "chSOSI").Checked = true;
            TestModel.Find<CheckBox>(form, "chGML").Checked = true;
            using (var boxes = new MessageBoxes())
            {
                TestModel.Find<Button>(form, "btnGenerer").PerformClick();
                Assert.Contains(Resources.MsgValidateModelValidationCompleted_MsgText, boxes.Texts);
            }
            Assert.False(form.Visible);
            Assert.Contains(repository.Output, line => line.StartsWith("[System] ") && line.Contains("vegkant"));
            Assert.Contains(repository.Output, line => line.Contains("xsdDocument"));
        }

        [Fact]
        public void Validation_rules_dialog_saves_its_two_settings()
        {
            var sosi = Settings.Default.ValiderSOSISyntaks;
            var geosynk = Settings.Default.ValiderGeosynkregler;
            try
            {
                var form = new frmValideringsliste();
                form.Show();
                // Each box is set to the opposite of the saved value, so a change is seen whatever
                // the starting state. btnGenerer saves both settings, as a fresh Settings and a
                // new dialog then show.
                TestModel.Find<CheckBox>(form, "chSOSI").Checked = !sosi;
                TestModel.Find<CheckBox>(form, "chGeosynk").Checked = !geosynk;
                TestModel.Find<Button>(form, "btnGenerer").PerformClick();
                Assert.Equal((!sosi, !geosynk), (new Settings().ValiderSOSISyntaks, new Settings().ValiderGeosynkregler));
                Assert.Equal(!sosi, TestModel.Find<CheckBox>(new frmValideringsliste(), "chSOSI").Checked);
            }
            finally
            {
                Settings.Default.ValiderSOSISyntaks = sosi;
                Settings.Default.ValiderGeosynkregler = geosynk;
                Settings.Default.Save();
            }
        }

        [Fact]
        public void GeoSosiPro_checks_the_required_tag_then_writes_the_three_files()
        {
            var main = new Main();
            using (var boxes = new MessageBoxes())
            {
                // Without SOSI_versjon the click only reports the missing tag, spelt sosi_versjon
                // in the message, and no frmGeoSOSIPro window opens.
                main.EA_MenuClick(TestModel.Open(Model(tags: "")), "MainMenu", "-Ge&oSOSI PRO", Resources.MenuGeoSosiPro_GenerateFiles);
                Assert.Contains(string.Format(Resources.PackageMissingRequiredTags, "sosi_versjon"), boxes.Texts);
                Assert.Empty(Application.OpenForms.OfType<frmGeoSOSIPro>());
            }

            // A felt attribute (Integer, 2..12) is added to vegkant ahead of grense, so the output
            // shows a mandatory attribute with its own bounds.
            var repository = TestModel.Open(Model().Replace("<attribute name='grense'", "<attribute name='felt' type='Integer' lower='2' upper='12'/><attribute name='grense'"));
            main.EA_MenuClick(repository, "MainMenu", "-Ge&oSOSI PRO", Resources.MenuGeoSosiPro_GenerateFiles);
            var form = Application.OpenForms.OfType<frmGeoSOSIPro>().Single();
            // Validation is switched off so that btnGenerate goes straight to building the SOSI
            // model.
            TestModel.Find<CheckBox>(form, "checkBoxValidateModel").Checked = false;
            TestModel.Find<Button>(form, "btnGenerate").PerformClick();
            Assert.Empty(Application.OpenForms.OfType<frmGeoSOSIPro>());
            Assert.Contains("[System] " + Resources.GeoSosiProLogMessageBuildSosiModelFinish, repository.Output);

            // Closing frmGeoSOSIPro leaves frmGeoSOSIProCompletionSettings open. Its own
            // btnGenerate writes the three files into geososipro_App in the model's folder.
            var settings = Application.OpenForms.OfType<frmGeoSOSIProCompletionSettings>().Single();
            TestModel.OpensResult(() => TestModel.Find<Button>(settings, "btnGenerate").PerformClick());
            settings.Close();
            var folder = Path.Combine(TestModel.Folder(repository), "geososipro_App");
            // The file is read as code page 1252 and CRLF is turned into LF, so the expected
            // fragments below can use plain \n.
            var sosi = File.ReadAllText(Path.Combine(folder, "sosi-v45-def.sosi"), Encoding.GetEncoding(1252)).Replace("\r\n", "\n");
            // Worked through: navn is 0..1 with length 80, which gives "T80 $CARMIN (0) $CARMAX
            // (1)" without $MAN. felt is 2..12, which gives "H $MAN $CARMIN (2) $CARMAX (12)". The
            // Punkt and Kurve attributes set $GEOMETRY to PUNKT and KURVE.
            Assert.Contains(".OBJDEF\n..OBJTYPE Bygning $GEOMETRY (PUNKT)\n...NAVN T80 $CARMIN (0) $CARMAX (1)\n", sosi);
            Assert.Contains("..OBJTYPE vegkant $GEOMETRY (KURVE)\n...felt H $MAN $CARMIN (2) $CARMAX (12)\n", sosi);
            // Skip(1) drops the header row. Each row maps a lower-cased package.class, with an
            // optional column, to a SOSI name, e.g. app.bygning,navn,..NAVN.
            Assert.Equal(new[] { "app.bygning,,Bygning", "app.bygning,navn,..NAVN", "app.vegkant,,vegkant" },
                File.ReadAllLines(Path.Combine(folder, "postgis-sosi-mapping.csv")).Skip(1));
            // The topo association between Bygning and vegkant yields a topology entry with
            // vegkant as the child type.
            Assert.Contains("<TopoEntry ChildTopologyObjectType=\"vegkant\"", File.ReadAllText(Path.Combine(folder, "topology-rules.xml")));
        }

        [Theory]
        [InlineData("ApplicationSchema", "Model/App", true)]
        [InlineData("underArbeid", "Model/App", true)]
        [InlineData("Under Arbeid", "Model/App", true)]
        [InlineData("Leaf", "Model/App", false)]
        [InlineData("applicationSchema", "Model", false)]
        public void Package_check_lets_only_an_application_schema_through(string stereotype, string path, bool accepted)
        {
            // The stereotype match ignores case and also accepts underArbeid and "Under Arbeid",
            // while Leaf is refused. Selecting the parent Model package is refused even though App
            // beneath it is an applicationSchema.
            var repository = TestModel.Open(Model(stereotype));
            repository.SelectPackage(path);
            using (var boxes = new MessageBoxes())
            {
                // "&Legg inn Nillable" serves as the probe. When the package is refused it shows
                // Msg_ChooseApplicationSchemaPackage and changes nothing.
                new Main().EA_MenuClick(repository, "MainMenu", "-Prototype", "&Legg inn Nillable");
                Assert.Equal(!accepted, boxes.Texts.Contains(Resources.Msg_ChooseApplicationSchemaPackage));
            }
            var elements = repository.SelectPackage("Model/App").Elements.Cast<Element>().ToList();
            var nillable = elements.SelectMany(e => e.Attributes.Cast<global::EA.Attribute>())
                .Select(a => a.Name + "=" + string.Join(",", a.TaggedValues.Cast<AttributeTag>().Where(t => t.Name == "nillable").Select(t => t.Value)));
            // Every attribute is checked with its nillable values joined. Even when accepted,
            // aktiv in the codeList Status gets none, so it reads "aktiv=".
            Assert.Equal(accepted ? new[] { "navn=true", "posisjon=true", "grense=true", "aktiv=" } : new[] { "navn=", "posisjon=", "grense=", "aktiv=" }, nillable);
        }
    }
}
