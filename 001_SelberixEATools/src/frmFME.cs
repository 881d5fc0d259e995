/*
 * Collects separate source and destination attribute-mapping options and hands them to
 * GeneratorFMEmapping. Choosing a preset in comboBox1 copies its stored settings into the
 * controls. Any manual change to a control switches the preset box to Egendefinert. The
 * _ignoreInputChangeEvent flag keeps these two event paths from setting each other off. SetRep
 * must run before Generer is clicked, because _repository is passed straight to the generator.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using EA;
using Selberix.GISTools.Generators;

namespace Selberix.EA.Tools
{
    public partial class frmFME : Form
    {
        private const string Egendefinert = "Egendefinert";
        /// <summary>
        /// Preset name to settings, loaded once in the constructor; comboBox1 items are looked up
        /// here by their display text.
        /// </summary>
        private IDictionary<string, FmeMappingSetup> _predefinedMappingSettings;
        private Repository _repository;
        /// <summary>
        /// True while code, not the user, is changing controls, so change handlers return early.
        /// </summary>
        private bool _ignoreInputChangeEvent;

        public void SetRep(Repository repository)
        {
            _repository = repository;
        }

        public frmFME()
        {
            InitializeComponent();
            _predefinedMappingSettings = FmePredefinedMappingSettings.GetPredefinedMappingSettings();
            _ignoreInputChangeEvent = true;
            // The flag makes comboBox1_SelectedIndexChanged return at once, so the preset at index
            // 0 is not copied in and the designer defaults stay on the controls.
            comboBox1.SelectedIndex = 0;
            _ignoreInputChangeEvent = false;
        }

        private bool InputFieldsAreValid()
        {
            // A side's tagged-value name only counts when its Tagged Value radio is checked. For
            // example, Navn checked with an empty combo is still valid.
            return InputFieldSrcTaggedValueIsValid() && InputFieldDstTaggedValueIsValid();
        }

        private bool InputFieldSrcTaggedValueIsValid()
        {
            return !radioSrcMapTaggedValue.Checked || !string.IsNullOrWhiteSpace(comboSrcTaggedValueName.Text);
        }

        private bool InputFieldDstTaggedValueIsValid()
        {
            return !radioDstMapTaggedValue.Checked || !string.IsNullOrWhiteSpace(comboDstTaggedValueName.Text);
        }

        private void btnGenerer_Click(object sender, EventArgs e)
        {
            if (!InputFieldsAreValid())
            {
                MessageBox.Show("Til- og fra-feltene kan ikke være tomme når mapping med Tagged Values er valgt. ", "FME SchemaMapper - GIS Tools", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }

            var sourceSettings = new FmeMappingSettings(radioSrcMapName.Checked, radioSrcMapAlias.Checked, radioSrcMapTaggedValue.Checked, comboSrcTaggedValueName.Text, chkSrcSpecialCharConversion.Checked, chkSrcComplexTypeFlattened.Checked);
            var destinationSettings = new FmeMappingSettings(radioDstMapName.Checked, radioDstMapAlias.Checked, radioDstMapTaggedValue.Checked, comboDstTaggedValueName.Text, chkDstSpecialCharConversion.Checked, chkDstComplexTypeFlattened.Checked);

            var generator = new GeneratorFMEmapping(_repository, sourceSettings, destinationSettings);
            // Whatever CreateMappingFiles returns is opened through the shell before the form
            // closes.
            Process.Start(generator.CreateMappingFiles());
            Close();
        }

        private void btnLukk_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void pictureBox1_Click(object sender, EventArgs e)
        {
            // Opens a product web page with the default handler.
            Process.Start(new ProcessStartInfo("http://www.vendor.example/produkter/gistools-for-uml/"));
        }

        private void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_ignoreInputChangeEvent) return;

            var key = (string)comboBox1.SelectedItem;
            // Egendefinert has no stored settings, so the controls keep their current values.
            if (key == Egendefinert) return;

            FmeMappingSetup mappingSettings;
            // An unknown key leaves mappingSettings null, and nothing is changed.
            _predefinedMappingSettings.TryGetValue(key, out mappingSettings);
            if (mappingSettings != null)
            {
                // Stops each assignment below from firing inputBox_Changed, which would otherwise
                // switch the preset back to Egendefinert partway through.
                _ignoreInputChangeEvent = true;
                radioSrcMapName.Checked = mappingSettings.SourceSettings.MapAttributeName;
                radioSrcMapAlias.Checked = mappingSettings.SourceSettings.MapAttributeAlias;
                radioSrcMapTaggedValue.Checked = mappingSettings.SourceSettings.MapTaggedValue;
                comboSrcTaggedValueName.Text = mappingSettings.SourceSettings.TaggedValueName;
                chkSrcSpecialCharConversion.Checked = mappingSettings.SourceSettings.SpecialCharConversion;
                chkSrcComplexTypeFlattened.Checked = mappingSettings.SourceSettings.ComplexTypesIsFlattened;

                radioDstMapName.Checked = mappingSettings.DestinationSettings.MapAttributeName;
                radioDstMapAlias.Checked = mappingSettings.DestinationSettings.MapAttributeAlias;
                radioDstMapTaggedValue.Checked = mappingSettings.DestinationSettings.MapTaggedValue;
                comboDstTaggedValueName.Text = mappingSettings.DestinationSettings.TaggedValueName;
                chkDstSpecialCharConversion.Checked = mappingSettings.DestinationSettings.SpecialCharConversion;
                chkDstComplexTypeFlattened.Checked = mappingSettings.DestinationSettings.ComplexTypesIsFlattened;
                _ignoreInputChangeEvent = false;
            }
        }

        private void inputBox_Changed(object sender, EventArgs e)
        {
            if (_ignoreInputChangeEvent || (string)comboBox1.SelectedItem == Egendefinert) return;

            // This re-enters comboBox1_SelectedIndexChanged, which returns at the Egendefinert
            // check, so the edited values are kept.
            comboBox1.SelectedItem = Egendefinert;
        }

        private void btnHelp_Click(object sender, EventArgs e)
        {
            Process.Start(new ProcessStartInfo("https://docs.vendor.example/wiki/display/gistools/FME+Mapping"));
        }
    }
}
