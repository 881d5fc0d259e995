/*
 * Builds a Windows Forms dialog that turns the Enterprise Architect package selected in the tree
 * into a deegree mapping document and shows it in the result box. The constructor fills the
 * coordinate system and transliteration lists and restores saved field values. SetRep must be
 * called before generating, because it stores the repository that generation reads and fills the
 * namespace fields from the package's tagged values. Generate reads every field into settings,
 * builds a SQL model from the selected package, resolves column names and renders the mapping.
 * Close saves the schema name and gml id prefix for the next session.
 */
using System;
using System.Windows.Forms;
using Selberix.GISTools.Generators.Deegree;
using Selberix.GISTools.Generators.Model;
using Selberix.GISTools.Generators.PostGIS;
using EA;
using System.Data;
using System.Collections.Generic;
using System.Diagnostics;

namespace Selberix.EA.Tools
{
    public partial class frmDeegree : Form
    {
        /// <summary>
        /// Stays null until SetRep runs, so clicking Generate before that has no repository to read
        /// from.
        /// </summary>
        private Repository Repository;
        private DataSet dsKoord = new DataSet("koordinatsystemer");

        public frmDeegree()
        {
            InitializeComponent();
            InitComboxBoxForTransliteration();


            // Initialisere koordinatsystemene
            dsKoord.ReadXml(GetType().Assembly.GetManifestResourceStream("Selberix.EA.Tools.Koordinatsystem.xml"));
            // Each row of the embedded XML is one coordinate system: the Srid column becomes the
            // selected value used as the EPSG code, and Beskrivelse is the text shown.
            cbKoordinatsystem.DataSource = dsKoord.Tables[0];
            cbKoordinatsystem.ValueMember = "Srid";
            cbKoordinatsystem.DisplayMember = "Beskrivelse";

            // Initialisere inputfelter
            txtDatabase.Text = "";
            txtSkjema.Text = Properties.Settings.Default.PostGISSkjema;
            txtGmlIdPrefiks.Text = Properties.Settings.Default.GeoserverGmlID;
        }

        private void InitComboxBoxForTransliteration()
        {
            // Value strings here must match the literal that btnGenerer_Click compares against;
            // any other value falls through to the single-character strategy.
            var dict = new List<dynamic>
            {
                new { Name = "æ=>ae, ø=>oe, å=>aa", Value = "transliterate-norwegian-characters-to-two-chars" },
                new { Name = "æ=>e, ø=>o, å=>a", Value = "transliterate-norwegian-characters-to-single-char" }
            };

            comboBoxTransliteration.DataSource = dict;
            comboBoxTransliteration.DisplayMember = "Name";
            comboBoxTransliteration.ValueMember = "Value";
            comboBoxTransliteration.SelectedValue = "transliterate-norwegian-characters-to-two-chars";
        }

        public void SetRep(Repository rep)
        {
            Repository = rep;

            string xmlns = "app";
            string xsddoc = "";
            string ns = "http://fix.no";

            // Any failure while reading tags is only reported in a message box, and the defaults
            // above are kept.
            try
            {
                // Henter taggede verdier for navneromforkortelse og applikasjonsskjema
                foreach (TaggedValue tag in Repository.GetTreeSelectedPackage().Element.TaggedValues)
                {
                    // Tag names are matched case-insensitively; a repeated tag name leaves the
                    // last value read.
                    switch (tag.Name.ToLower())
                    {
                        case "xmlns":
                            xmlns = tag.Value;
                            break;
                        case "targetnamespace":
                            ns = tag.Value;
                            break;
                        case "xsddocument":
                            xsddoc = tag.Value;
                            break;
                        default:
                            break;
                    }
                }
            } catch(Exception ex)
            {
                MessageBox.Show( ex.Message);
            }

            // With a namespace of "X" and no xsdDocument tag this gives "X/", with a trailing
            // slash.
            txtGMLApplikasjonsskjema.Text = ns + "/" + xsddoc;
            txtGMLXmlns.Text = xmlns;
            txtGMLns.Text = ns;

        }

        private void btnGenerer_Click(object sender, EventArgs e)
        {
            // Generation needs both a chosen coordinate system and a non-empty schema name;
            // otherwise only a prompt is shown.
            if (cbKoordinatsystem.SelectedItem != null && txtSkjema.Text.Length > 0)
            {
                var epsg = cbKoordinatsystem.SelectedValue.ToString();
                TransliterationStrategy transliterationStrategy;

                if (comboBoxTransliteration.SelectedValue.Equals("transliterate-norwegian-characters-to-two-chars"))
                {
                    transliterationStrategy = new TransliterateNorwegianCharatersToTwoChars();
                } 
                else
                {
                    transliterationStrategy = new TransliterateNorwegianCharatersToSingleChar();
                }

                var settings = new DeegreeMappingSettings
                {
                    CompatibleWithGeosynkronisering = chgeosynk.Checked,
                    DatabaseJdbcConnectionString = txtDatabase.Text,
                    DatabaseSchemaName = txtSkjema.Text,
                    EpsgCode = epsg,
                    GmlApplicationSchema = txtGMLApplikasjonsskjema.Text,
                    GmlIdPrefix = txtGmlIdPrefiks.Text,
                    TargetNamespace = txtGMLns.Text,
                    TargetNamespacePrefix = txtGMLXmlns.Text,
                    UseLocalId = chLokalid.Checked,
                    UseSosiName = chSOSI.Checked
                };

                // The same transliteration strategy instance goes to both the model generator and
                // the mapping generator, so both apply the same character rules.
                var model = new SqlModelGenerator(Repository, new PrimaryKeySettings("integer", chLokalid.Checked, "characterstring", false), transliterationStrategy).Generate(Repository.GetTreeSelectedPackage());

                // Column names are resolved on the model before the mapping is generated, which
                // reads the resulting model.
                new AttributeWithAncestorsNameColumnNamingStrategy().ResolveColumnNames(model);

                string result = new DeegreeMappingGenerator(settings, transliterationStrategy).GenerateMapping(model);

                txtResult.Text = result;
            }
            else
            {
                MessageBox.Show("Vennligst velg koordinatsystem og angi navn på databaseskjema.");
            }
        }

        private void btnLukk_Click(object sender, EventArgs e)
        {
            // Only the schema name and gml id prefix are kept; the database connection text is
            // cleared on every start.
            Properties.Settings.Default.PostGISSkjema = txtSkjema.Text;
            Properties.Settings.Default.GeoserverGmlID = txtGmlIdPrefiks.Text;
            Properties.Settings.Default.Save();
            Close();
        }

        private void btnHelp_Click(object sender, EventArgs e)
        {
            ProcessStartInfo psi = new ProcessStartInfo("https://docs.example/wiki/display/gistools/Deegree+mapping");
            Process.Start(psi);
        }
    }
}
