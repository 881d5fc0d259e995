/*
 * Collects options for generating a PostGIS DDL script from a model package, stores them as user
 * settings and runs the generation. The constructor builds the controls, replaces their texts with
 * localized resources, fills the coordinate system, primary key and transliteration lists, and
 * then restores saved choices, so saved values can match list items. SetRep must supply the
 * repository before the generate button is used. The two radio button groups combine into a row
 * filter on the coordinate system list. The chosen system then sets the Z-value checkbox and its
 * warning icon. Generation checks input, can validate the model, builds an SQL model, renders SQL
 * and writes it to a time-stamped file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selberix.GISTools.Generators.Model;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using System.Data;
using Selberix.EA.Tools.Properties;
using Selberix.GISTools.Generators;
using Selberix.GISTools.Generators.PostGIS;
using Selberix.GISTools.Generators.Validator;

namespace Selberix.EA.Tools
{
    public partial class frmPostGIS : Form
    {
        /// <summary>
        /// Set only through SetRep. Validation, SQL model generation, output tabs and the output
        /// folder all read it, so it must be assigned before btnGenerer_Click runs.
        /// </summary>
        private global::EA.Repository _repository;
        // DataView used for filtering the rows of coordinate systems
        private DataView _coordSysDefaultView;

        public frmPostGIS()
        {
            // Order matters. LocalizeForm puts the raw count format text into lbChooseRefSys, and
            // InitComboBoxForCoordinateSystem then replaces it with the real row count. Settings
            // load last, because assigning SelectedValue only works once each combo box has its
            // data source.
            InitializeComponent();
            LocalizeForm();
            InitComboBoxForCoordinateSystem();
            InitComboBoxForPrimaryKey();
            InitComboxBoxForTransliteration();
            LoadInputValuesFromSettings();
        }

        /// <summary>
        /// Assigning Checked and SelectedValue here fires the same event handlers a user click
        /// would, so the radio filters and the Z-value logic run while loading. The Z flag is
        /// restored after the coordinate system, so the saved value overrides what
        /// cbKoordinatsystem_SelectedIndexChanged just set.
        /// </summary>
        private void LoadInputValuesFromSettings()
        {
            txtDBSkjema.Text = global::Selberix.EA.Tools.Properties.Settings.Default.PostGISSkjema;
            txtBruker.Text = global::Selberix.EA.Tools.Properties.Settings.Default.PostGISBruker;
            rdAllProjections.Checked = global::Selberix.EA.Tools.Properties.Settings.Default.PostGISAllProjections;
            rdAllVerticalSystems.Checked = global::Selberix.EA.Tools.Properties.Settings.Default.PostGISAllVerticalSystems;
            cbKoordinatsystem.SelectedValue = global::Selberix.EA.Tools.Properties.Settings.Default.PostGISKoordinatsystem;
            chAllowZValues.Checked = global::Selberix.EA.Tools.Properties.Settings.Default.PostGISAllowZValues;
            chUseGenericGeometryType.Checked = global::Selberix.EA.Tools.Properties.Settings.Default.PostGISUseGenericGeometryType;
            comboPrimaryKey.SelectedValue = global::Selberix.EA.Tools.Properties.Settings.Default.PostGISPrimaryKey;
            chSOSI.Checked = global::Selberix.EA.Tools.Properties.Settings.Default.PostGISSOSI;
            chCreateConstraints.Checked = global::Selberix.EA.Tools.Properties.Settings.Default.PostGISCreateConstraints;
            comboBoxTransliteration.SelectedValue = global::Selberix.EA.Tools.Properties.Settings.Default.PostGISTransliteration;
        }

        /// <summary>
        /// Binds anonymous objects. DisplayMember and ValueMember name their properties, so the
        /// user sees Name while SelectedValue and the saved setting hold Datatype.
        /// </summary>
        private void InitComboBoxForPrimaryKey()
        {
            comboPrimaryKey.DataSource = new List<Object> {
                new { Name = "serial - integer med autogenerering", Datatype = "serial" },
                new { Name = "uuid - med autogenerering", Datatype = "uuid-auto" },
                new { Name = "uuid", Datatype = "uuid" },
                new { Name = "integer", Datatype = "integer" },
                new { Name = "string", Datatype = "string" },
                new { Name = "text", Datatype = "text" }
            };
            comboPrimaryKey.DisplayMember = "Name";
            comboPrimaryKey.ValueMember = "Datatype";
            // Default choice. LoadInputValuesFromSettings may replace it later.
            comboPrimaryKey.SelectedValue = "serial";
        }

        private void InitComboBoxForCoordinateSystem()
        {
            // Reads coordinate systems from xml file, creates dataview for filtering options and attaches to combo box for display to user
            var coordSysDataSet = new DataSet("CoordinateSystems");
            // The table is the first one read from the embedded XML resource. Its columns, such as
            // epsgCode, label, projection and verticalSystem, are what the display, value and row
            // filter expressions below refer to.
            coordSysDataSet.ReadXml(GetType().Assembly.GetManifestResourceStream("Selberix.EA.Tools.CoordinateSystems.xml"));
            DataTable coordSysDataTable = coordSysDataSet.Tables[0];
            _coordSysDefaultView = coordSysDataTable.DefaultView;
            // A computed expression column. For example, a row with epsgCode 1234 and label Foo is
            // shown as "1234: Foo", while the value sent to the generator stays epsgCode.
            coordSysDataTable.Columns.Add("epsgCodePrependedLabel", typeof(String), "epsgCode + ': ' + label");
            cbKoordinatsystem.DataSource = coordSysDataTable;
            cbKoordinatsystem.ValueMember = "epsgCode";
            cbKoordinatsystem.DisplayMember = "epsgCodePrependedLabel";
            // Starts with no system chosen, so ValidateUserInput rejects generation until the user
            // or the saved settings pick one.
            cbKoordinatsystem.SelectedIndex = -1;
            DisplayNumberOfRows(_coordSysDefaultView.Count);
        }

        /// <summary>
        /// The Value strings chosen here are compared literally in ResolveTransliterationStrategy
        /// and saved to settings, so all three places must stay in step.
        /// </summary>
        private void InitComboxBoxForTransliteration()
        {
            comboBoxTransliteration.DataSource = new List<Object> {
                new { Name = "ae, oe, aa", Value = "transliterate-norwegian-characters-to-two-chars" },
                new { Name = "e, o, a", Value = "transliterate-norwegian-characters-to-single-char" }
            };
            comboBoxTransliteration.DisplayMember = "Name";
            comboBoxTransliteration.ValueMember = "Value";
            comboBoxTransliteration.SelectedValue = "transliterate-norwegian-characters-to-two-chars";
        }

        public void SetRep(global::EA.Repository rep)
        {
            this._repository = rep;
        }

        /// <summary>
        /// Settings are saved before validation, so the user's entries persist even if generation
        /// is refused. The button is enabled again only on the paths that return early. After a
        /// successful run the form closes.
        /// </summary>
        private void btnGenerer_Click(object sender, EventArgs e)
        {
            // Disable button while code is running
            btnGenerer.Enabled = false;

            SaveInputValuesToSettings();

            List<string> errors = ValidateUserInput();
            if (errors.Any())
            {
                ShowErrors(errors);
                btnGenerer.Enabled = true;
                return;
            }

            // Short-circuit order: the model is validated only when chValidateModel is on, and the
            // user is asked only when validation fails. The generation then aborts only if the
            // user answers No.
            if (chValidateModel.Checked && !ModelIsValid() && UserAbortsDueToInvalidModel())
            {
                btnGenerer.Enabled = true;
                return;
            }

            RunGeneratorV2();
            Close();
        }

        /// <summary>
        /// Gathers every problem instead of stopping at the first one. A schema name is required
        /// only while schema generation is enabled, because only then is it passed to the
        /// generator.
        /// </summary>
        private List<string> ValidateUserInput()
        {
            List<string> errorMessages = new List<string>();
            if (cbKoordinatsystem.SelectedItem == null)
            {
                errorMessages.Add(Resources.FormPostGISPleaseChooseCoordSys);
            }

            if (checkBoxEnableSchema.Checked && string.IsNullOrWhiteSpace(txtDBSkjema.Text))
            {
                errorMessages.Add(Resources.FormPostGISMissingNameOnDatabaseSchema);
            }
            return errorMessages;
        }

        /// <summary>
        /// Builds one message box: a heading line, then one "* " line per error.
        /// </summary>
        private void ShowErrors(List<string> errors)
        {
            var sb = new System.Text.StringBuilder();
            sb.AppendLine(Resources.FormPostGISErrorsInInputDialog);
            errors.ForEach(error => sb.Append("* ").AppendLine(error));
            MessageBox.Show(sb.ToString());
        }

        /// <summary>
        /// Validates the package currently selected in the repository tree. It is the same package
        /// RunGeneratorV2 later generates from. The chSOSI option is passed to the validator
        /// settings.
        /// </summary>
        private bool ModelIsValid()
        {
            var allowSosiNames = chSOSI.Checked;
            var validatorSettings = new ValidatorSettings(false, allowSosiNames, true);
            var validator = new UMLValidator(_repository, validatorSettings);
            var package = this._repository.GetTreeSelectedPackage();
            return validator.IsValid(package);
        }

        /// <summary>
        /// Returns true only when the user answers No to continuing despite a failed validation.
        /// Yes lets generation go ahead.
        /// </summary>
        private bool UserAbortsDueToInvalidModel()
        {
            string title = "Validering av UML-modell";
            return MessageBox.Show("Modellen validerer ikke ihht. SOSI-UML modelleringsregler. Se meldinger i Output vindu. Vil du etablere databasen likevel?", title, MessageBoxButtons.YesNo) == DialogResult.No;
        }

        /// <summary>
        /// Settings come straight from the controls. By this point ValidateUserInput has ensured a
        /// coordinate system is selected, which SelectedValue.ToString depends on.
        /// </summary>
        private void RunGeneratorV2()
        {
            var settings = new PostGISSettings
            {
                CoordinateSystem = cbKoordinatsystem.SelectedValue.ToString(),
                AllowZValues = chAllowZValues.Checked,
                UseGenericGeometryType = chUseGenericGeometryType.Checked,
                UseSosiName = chSOSI.Checked,
                CreateConstraints = chCreateConstraints.Checked,
                CreateConstraintsNotNull = chCreateConstraintsNotNull.Checked,
                TransliterationStrategyOfNorwegianCharacters = ResolveTransliterationStrategy()
            };

            // Schema name and both user names are copied only when schema generation is on.
            // Otherwise these properties are left unset here, whatever the disabled text boxes
            // contain.
            if (checkBoxEnableSchema.Checked)
            {
                settings.SchemaName = txtDBSkjema.Text;
                settings.DatabaseUsername = txtBruker.Text;
                settings.DatabaseUsageUsername = txtUsageUserName.Text;
            }

            // Prepares the output tabs before the generators run, so messages written during
            // generation have a place to appear.
            CreateDebugOutputTab();

            // Generate SQL model
            SqlModelGenerator sqlModelGenerator = new SqlModelGenerator(_repository, GetPrimaryKeySettings(), settings.TransliterationStrategyOfNorwegianCharacters);
            var package = _repository.GetTreeSelectedPackage();
            // Column names are resolved on the SQL model after it is built and before any SQL is
            // rendered from it. The PostGIS generator therefore sees the final names.
            SqlModel sqlModel = sqlModelGenerator.Generate(package);
            new AttributeWithAncestorsNameColumnNamingStrategy().ResolveColumnNames(sqlModel);

            // Generate DDL
            PostGISDatabaseGenerator postGISDatabaseGenerator = new PostGISDatabaseGenerator(settings);
            string sql = postGISDatabaseGenerator.GenerateSql(sqlModel);
            var file = WriteToFile(sql, package.Name);

            // Logs the full path so the user can find the file. The file is also complete by now,
            // because WriteToFile closes the writer before returning.
            _repository.WriteOutput("System", "PostGIS-database written to file: " + file.GetFilePath(), 0);

            // Show file in windows file explorer
            Process.Start(file.Directory);
        }

        /// <summary>
        /// Any value other than the two-character option falls back to the single-character
        /// strategy.
        /// </summary>
        private TransliterationStrategy ResolveTransliterationStrategy()
        {
            TransliterationStrategy ts;
            if (comboBoxTransliteration.SelectedValue.Equals("transliterate-norwegian-characters-to-two-chars"))
            {
                ts = new TransliterateNorwegianCharatersToTwoChars();
            }
            else
            {
                ts = new TransliterateNorwegianCharatersToSingleChar();
            }
            return ts;
        }

        private void CreateDebugOutputTab()
        {
            _repository.CreateOutputTab("GISTools-debug");
            _repository.EnsureOutputVisible("System");
        }

        /// <summary>
        /// Combines the chosen key datatype with the ID-attribute checkbox. The other two arguments
        /// are fixed here.
        /// </summary>
        private PrimaryKeySettings GetPrimaryKeySettings()
        {
            var pkDataType = (string)comboPrimaryKey.SelectedValue;
            var useIdAttributesAsPrimaryKeys = this.checkBoxUseIdAttributesAsPrimaryKeys.Checked;
            
            return new PrimaryKeySettings(pkDataType, false, "characterstring", useIdAttributesAsPrimaryKeys);
        }

        /// <summary>
        /// The file goes into a postgis subfolder next to the path in the repository connection
        /// string. It is named create-&lt;package&gt;-&lt;UTC timestamp&gt;.sql; for example,
        /// package Roads gives create-Roads-&lt;timestamp&gt;.sql. The timestamp has one-second
        /// resolution, so two runs on the same package within one second target the same path, and
        /// StreamWriter overwrites it.
        /// </summary>
        private GeneratedFile WriteToFile(string sql, string packageName)
        {
            DateTime utcNow = DateTime.UtcNow;
            string date = utcNow.ToString("yyyy-MM-dd_HHmmss");
            GeneratedFile generatedFile = new GeneratedFile
            {
                Directory = Path.GetDirectoryName(_repository.ConnectionString) + "\\postgis\\",
                Filename = "create-" + packageName + "-" + date + ".sql"
            };

            // Creates the folder on first use. Without this the StreamWriter below could not open
            // the file.
            if (!Directory.Exists(generatedFile.Directory))
            {
                Directory.CreateDirectory(generatedFile.Directory);
            }

            using (StreamWriter streamWriter = new StreamWriter(generatedFile.GetFilePath()))
            {
                streamWriter.Write(sql);
            }

            return generatedFile;
        }

        private void btnLukk_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Mirrors LoadInputValuesFromSettings, and Save persists the values for the next time the
        /// form opens. The casts yield null when a combo box has no selection. Only the coordinate
        /// system is turned into an empty string.
        /// </summary>
        private void SaveInputValuesToSettings()
        {
            global::Selberix.EA.Tools.Properties.Settings.Default.PostGISSkjema = this.txtDBSkjema.Text;
            global::Selberix.EA.Tools.Properties.Settings.Default.PostGISBruker = this.txtBruker.Text;
            global::Selberix.EA.Tools.Properties.Settings.Default.PostGISAllProjections = this.rdAllProjections.Checked;
            global::Selberix.EA.Tools.Properties.Settings.Default.PostGISAllVerticalSystems = this.rdAllVerticalSystems.Checked;
            // With no coordinate system selected, an empty value is stored.
            global::Selberix.EA.Tools.Properties.Settings.Default.PostGISKoordinatsystem = (string)this.cbKoordinatsystem.SelectedValue ?? "";
            global::Selberix.EA.Tools.Properties.Settings.Default.PostGISAllowZValues = this.chAllowZValues.Checked;
            global::Selberix.EA.Tools.Properties.Settings.Default.PostGISUseGenericGeometryType = this.chUseGenericGeometryType.Checked;
            global::Selberix.EA.Tools.Properties.Settings.Default.PostGISPrimaryKey = (string) this.comboPrimaryKey.SelectedValue;
            global::Selberix.EA.Tools.Properties.Settings.Default.PostGISSOSI = this.chSOSI.Checked;
            global::Selberix.EA.Tools.Properties.Settings.Default.PostGISCreateConstraints = this.chCreateConstraints.Checked;
            global::Selberix.EA.Tools.Properties.Settings.Default.PostGISTransliteration = (string) this.comboBoxTransliteration.SelectedValue;

            global::Selberix.EA.Tools.Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Opens a web page in the default browser through the shell.
        /// </summary>
        private void pictureBox1_Click(object sender, EventArgs e)
        {
            Process.Start(new ProcessStartInfo("http://www.selberix.no/produkter/gistools-for-uml/"));
        }

        private void btnHelp_Click(object sender, EventArgs e)
        {
            Process.Start(new ProcessStartInfo("https://selberix.atlassian.net/wiki/display/gistools/PostGIS+etablering"));
        }

        #region Coordinate system filtering and zValues

        /// <summary>
        /// Hides any stale warning, then ties Z values to the chosen system. A 3D-capable system
        /// forces Z on and locks the checkbox. A 2D system or no selection turns Z off and unlocks
        /// it. Changing Checked fires chAllowZValues_CheckedChanged, which updates the label and
        /// icon.
        /// </summary>
        private void cbKoordinatsystem_SelectedIndexChanged(object sender, EventArgs e)
        {
            zValuesWith2DCoordSysWarnIcon.Visible = false;
            bool supports3D = CoordinateSystemSupports3D(cbKoordinatsystem.SelectedItem);
            chAllowZValues.Checked = supports3D;
            chAllowZValues.Enabled = !supports3D;
        }

        /// <summary>
        /// Keeps the generic-type checkbox label in step with the Z choice, "GeometryZ" or
        /// "Geometry". The warning icon shows only when Z is on but the chosen system is not
        /// 3D-capable.
        /// </summary>
        private void chAllowZValues_CheckedChanged(object sender, EventArgs e)
        {
            var use3DGeomatryTypes = chAllowZValues.Checked;
            if (use3DGeomatryTypes)
            {
                chUseGenericGeometryType.Text = string.Format(Resources.FormPostGISReplaceGeometriesWithGenericType, "GeometryZ");

                var supports3D = CoordinateSystemSupports3D(cbKoordinatsystem.SelectedItem);
                if (!supports3D)
                {
                    zValuesWith2DCoordSysWarnIcon.Visible = true;
                }
            }
            else
            {
                chUseGenericGeometryType.Text = string.Format(Resources.FormPostGISReplaceGeometriesWithGenericType, "Geometry");
                zValuesWith2DCoordSysWarnIcon.Visible = false;
            }
        }

        /// <summary>
        /// Null means no selection and counts as 2D. Otherwise it reads the fourth column of the
        /// row by position. DBNull.ToString gives an empty string, so a missing value also counts
        /// as 2D.
        /// </summary>
        private static bool CoordinateSystemSupports3D(object coordinateSystem)
        {
            if (coordinateSystem == null)
            {
                return false;
            }
            var vertialSystem = ((DataRowView)coordinateSystem).Row.ItemArray[3];
            return !string.IsNullOrEmpty(vertialSystem?.ToString());
        }


        /// <summary>
        /// Each handler rebuilds the whole filter from the projection choice it stands for plus the
        /// current state of the other group. "All" adds no projection condition. An empty string
        /// clears the filter and shows every row.
        /// </summary>
        private void rdAllProjections_CheckedChanged(object sender, EventArgs e)
        {
            FilterRadioValueChanged(sender,
                rdNN2000.Checked
                    ? "verticalSystem = 'NN2000'"
                    : (rdNN54.Checked
                        ? "verticalSystem = 'NN54'"
                        : (rdNoneVerticalSystems.Checked ? "verticalSystem IS NULL" : "")));
        }
        
        /// <summary>
        /// For example, with NN2000 checked this gives "verticalSystem = 'NN2000' AND projection =
        /// 'UTM'".
        /// </summary>
        private void rdUTM_CheckedChanged(object sender, EventArgs e)
        {
            FilterRadioValueChanged(sender, 
                (rdNN2000.Checked 
                    ? "verticalSystem = 'NN2000' AND " 
                    : (rdNN54.Checked 
                        ? "verticalSystem = 'NN54' AND " 
                        : (rdNoneVerticalSystems.Checked ? "verticalSystem IS NULL AND " : ""))) + "projection = 'UTM'");
        }

        private void rdNTM_CheckedChanged(object sender, EventArgs e)
        {
            FilterRadioValueChanged(sender,
                (rdNN2000.Checked
                    ? "verticalSystem = 'NN2000' AND "
                    : (rdNN54.Checked
                        ? "verticalSystem = 'NN54' AND "
                        : (rdNoneVerticalSystems.Checked ? "verticalSystem IS NULL AND " : ""))) + "projection = 'NTM'");
        }

        /// <summary>
        /// The "other" condition is wrapped in parentheses because AND binds tighter than OR.
        /// Without them, the vertical system condition would apply only to the IS NULL branch.
        /// </summary>
        private void rdOtherProjections_CheckedChanged(object sender, EventArgs e)
        {
            FilterRadioValueChanged(sender,
                (rdNN2000.Checked
                    ? "verticalSystem = 'NN2000' AND "
                    : (rdNN54.Checked
                        ? "verticalSystem = 'NN54' AND "
                        : (rdNoneVerticalSystems.Checked ? "verticalSystem IS NULL AND " : ""))) +
                "(projection IS NULL OR projection NOT IN ('UTM', 'NTM'))");
        }
        
        /// <summary>
        /// Alone, the "other" condition needs no parentheses. It is only combined with AND in the
        /// handlers below.
        /// </summary>
        private void rdAllHeightSystems_CheckedChanged(object sender, EventArgs e)
        {
            FilterRadioValueChanged(sender, 
                rdUTM.Checked 
                    ? "projection = 'UTM'" 
                    : (rdNTM.Checked 
                        ? "projection = 'NTM'" 
                        : (rdOtherProjections.Checked ? "projection IS NULL OR projection NOT IN ('UTM', 'NTM')" : "")));
        }

        private void rdNN2000_CheckedChanged(object sender, EventArgs e)
        {
            FilterRadioValueChanged(sender, 
                (rdUTM.Checked 
                    ? "projection = 'UTM' AND " 
                    : (rdNTM.Checked 
                        ? "projection = 'NTM' AND " 
                        : (rdOtherProjections.Checked ? "(projection IS NULL OR projection NOT IN ('UTM', 'NTM')) AND " : ""))) + "verticalSystem = 'NN2000'");
        }

        private void rdNN54_CheckedChanged(object sender, EventArgs e)
        {
            FilterRadioValueChanged(sender, 
                (rdUTM.Checked 
                    ? "projection = 'UTM' AND " 
                    : (rdNTM.Checked 
                        ? "projection = 'NTM' AND " 
                        : (rdOtherProjections.Checked ? "(projection IS NULL OR projection NOT IN ('UTM', 'NTM')) AND " : ""))) + "verticalSystem = 'NN54'");
        }

        private void rdNoneHeightSystems_CheckedChanged(object sender, EventArgs e)
        {
            FilterRadioValueChanged(sender,
                (rdUTM.Checked 
                    ? "projection = 'UTM' AND " 
                    : (rdNTM.Checked 
                        ? "projection = 'NTM' AND " 
                        : (rdOtherProjections.Checked ? "(projection IS NULL OR projection NOT IN ('UTM', 'NTM')) AND " : ""))) + "verticalSystem IS NULL");
        }

        /// <summary>
        /// Checking a radio button unchecks its partner in the same table layout panel, and both
        /// fire CheckedChanged. Returning on the unchecked one applies each filter once. Clearing
        /// the selection drops a choice the new filter may hide, and it also resets the Z checkbox
        /// through cbKoordinatsystem_SelectedIndexChanged.
        /// </summary>
        private void FilterRadioValueChanged(object sender, string projectionFilter)
        {
            if (!((RadioButton)sender).Checked)
                return;

            _coordSysDefaultView.RowFilter = projectionFilter;
            cbKoordinatsystem.SelectedIndex = -1;
            DisplayNumberOfRows(_coordSysDefaultView.Count);
        }

        /// <summary>
        /// FormPostGisNumberOfCoordSys is a format string whose {0} receives the count of rows that
        /// are currently visible.
        /// </summary>
        private void DisplayNumberOfRows(int numberOfRows)
        {
            lbChooseRefSys.Text = string.Format(Resources.FormPostGisNumberOfCoordSys, numberOfRows);
        }

        #endregion

        /// <summary>
        /// The three schema text boxes start disabled and are editable only while schema generation
        /// is on. This matches when RunGeneratorV2 reads them.
        /// </summary>
        private void CheckBoxEnableSchema_CheckedChanged(object sender, EventArgs e)
        {
            var schemaCheckbox = sender as CheckBox;
            var schemaCheckboxChecked = schemaCheckbox.Checked;
            this.txtBruker.Enabled = schemaCheckboxChecked;
            this.txtDBSkjema.Enabled = schemaCheckboxChecked;
            this.txtUsageUserName.Enabled = schemaCheckboxChecked;
        }

        /// <summary>
        /// Replaces the designer texts with resource strings. The generic-type label is formatted
        /// for the Z-off state, and chAllowZValues_CheckedChanged changes it later.
        /// </summary>
        private void LocalizeForm()
        {
            Text = Resources.FormPostGis_FormTitle;

            groupBoxPrimaryKeys.Text = Resources.FormPostGisPrimaryKeysGroup;
            lblDatatypePrimaernokkel.Text = Resources.FormPostGisDatatypeForPrimaryKey;
            checkBoxUseIdAttributesAsPrimaryKeys.Text = Resources.FormPostGisUseIdAttributesAsPrimaryKeys;

            groupBoxDbConstraints.Text = Resources.FormPostGisDbConstraints;
            chCreateConstraints.Text = Resources.FormPostGisCreateConstraints;
            chCreateConstraintsNotNull.Text = Resources.FormPostGisCreateConstraintsNotNull;

            groupBoxDbSchema.Text = Resources.FormPostGisDbSchemaGroup;
            checkBoxEnableSchema.Text = Resources.FormPostGisGenerateSchemaForDb;
            labelDbSkjema.Text = Resources.FormPostGisDbSchema;
            labelBruker.Text = Resources.FormPostGisDbUsername;
            labelUsageUserName.Text = Resources.FormPostGisReadAccessForUser;

            grpBoxGeometryDatatypes.Text = Resources.FormPostGisGeometryDataTypes;
            chAllowZValues.Text = Resources.FormPostGisAllowZValues;
            chUseGenericGeometryType.Text = string.Format(Resources.FormPostGISReplaceGeometriesWithGenericType, "Geometry");

            groupBoxCoordinateSystem.Text = Resources.FormPostGisCoordinateSystem;
            labelFilterOnProjection.Text = Resources.FormPostGisFilterOnProjection;
            rdAllProjections.Text = Resources.FormGeneralAll;
            rdOtherProjections.Text = Resources.FormGeneralOther;
            labelFilterOnVerticalSystem.Text = Resources.FormPostGisFilterOnVerticalSystem;
            rdAllVerticalSystems.Text = Resources.FormGeneralAll;
            rdNoneVerticalSystems.Text = Resources.FormPostGisVerticalSysNone;
            lbChooseRefSys.Text = Resources.FormPostGisNumberOfCoordSys;

            labelTransliterate.Text = Resources.FormPostGisTransliterateNorwegianCharacters;
            chSOSI.Text = Resources.FormPostGisUseSosiName;

            chValidateModel.Text = Resources.FormGeneral_OptionValidateModel;

            btnGenerer.Text = Resources.FormGeneral_BtnGenerate;
            btnHelp.Text = Resources.FormGeneral_BtnHelp;
            btnLukk.Text = Resources.FormGeneral_BtnClose;
        }
    }
}
