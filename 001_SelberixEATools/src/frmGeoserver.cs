/*
 * A settings form that collects connection details, coordinate system and GML names, then passes
 * them in one call to GeneratorGeoserverMappingfiler to write GeoServer mapping files and opens
 * the folder it returns. The constructor fills the coordinate-system list from an embedded XML
 * resource and restores the saved schema and GML ID prefix. SetRep must run before generating,
 * because it supplies the repository and the namespace fields. Closing with the Lukk button saves
 * the schema and prefix for the next time the form opens.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Windows.Forms;
using EA;

namespace Selberix.EA.Tools
{
    public partial class frmGeoserver : Form
    {
        /// <summary>
        /// Set only by SetRep, and used by btnGenerer_Click both to build the generator and to
        /// write the output line.
        /// </summary>
        private Repository Repository;
        private DataSet dsKoord = new DataSet("koordinatsystemer");

        public frmGeoserver()
        {
            InitializeComponent();

            // Initialisere koordinatsystemene
            dsKoord.ReadXml(GetType().Assembly.GetManifestResourceStream("Selberix.EA.Tools.Koordinatsystem.xml"));
            // Only the first table of the resource is bound; the selected Srid value is later sent
            // as "EPSG:" plus that value.
            cbKoordinatsystem.DataSource = dsKoord.Tables[0];
            cbKoordinatsystem.ValueMember = "Srid";
            cbKoordinatsystem.DisplayMember = "Beskrivelse";

            // Initialisere inputfelter
            txtSkjema.Text = Properties.Settings.Default.PostGISSkjema;
            txtGmlIdPrefiks.Text = Properties.Settings.Default.GeoserverGmlID;
        }

        public void SetRep(Repository rep)
        {
            Repository = rep;

            string xmlns = "app";
            string xsddoc = "";
            string ns = "http://fix.no";

            // Any exception while reading the package tags is only shown, and the text boxes below
            // are still filled, with defaults where no value was read.
            try
            {
                // Henter taggede verdier for navneromforkortelse og applikasjonsskjema
                Element pakke = Repository.GetTreeSelectedPackage().Element;
                // A null tag value keeps the default set above.
                xmlns = RepositoryUtil.GetTaggedValueFromElement(pakke, "xmlns") ?? xmlns;
                ns = RepositoryUtil.GetTaggedValueFromElement(pakke, "targetNamespace") ?? ns;
                xsddoc = RepositoryUtil.GetTaggedValueFromElement(pakke, "xsdDocument") ?? xsddoc;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

            txtGMLApplikasjonsskjema.Text = ns + "/" + xsddoc;
            txtGMLXmlns.Text = xmlns;
            txtGMLns.Text = ns;
        }

        private void btnGenerer_Click(object sender, EventArgs e)
        {
            // Generation needs a selected coordinate system and a non-empty schema name; other
            // fields are passed unchecked.
            if (cbKoordinatsystem.SelectedItem != null && txtSkjema.Text.Length > 0)
            {
                var generator = new GeneratorGeoserverMappingfiler(Repository, txtGeoserverUri.Text);
                string datadir = generator.LagMappingfiler(txtGMLXmlns.Text, txtGMLns.Text, txtGmlIdPrefiks.Text, txtGMLApplikasjonsskjema.Text,
                    txtHost.Text, txtDatabase.Text, txtSkjema.Text, txtPort.Text, txtBruker.Text, txtPassord.Text, txtGeoserverDatadir.Text,
                    chSOSI.Checked, "EPSG:" + cbKoordinatsystem.SelectedValue, cbKoordinatsystem.Text, chLokalid.Checked);

                Repository.WriteOutput("System", "Geoserver mappingfiler skrevet til: " + datadir, 0);
                // Opens the returned data directory through the shell.
                Process.Start(datadir);
            }
            else
            {
                MessageBox.Show("Vennligst velg koordinatsystem og angi navn på databaseskjema.");
            }
        }

        private void btnLukk_Click(object sender, EventArgs e)
        {
            // Persisting these two values lets the constructor load them into the fields next
            // time.
            Properties.Settings.Default.PostGISSkjema = txtSkjema.Text;
            Properties.Settings.Default.GeoserverGmlID = txtGmlIdPrefiks.Text;
            Properties.Settings.Default.Save();
            Close();
        }
    }
}
