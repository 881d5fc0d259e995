namespace Selberix.EA.Tools
{
    partial class frmPostGIS
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmPostGIS));
            this.txtDBSkjema = new System.Windows.Forms.TextBox();
            this.labelDbSkjema = new System.Windows.Forms.Label();
            this.btnGenerer = new System.Windows.Forms.Button();
            this.btnLukk = new System.Windows.Forms.Button();
            this.chSOSI = new System.Windows.Forms.CheckBox();
            this.labelBruker = new System.Windows.Forms.Label();
            this.txtBruker = new System.Windows.Forms.TextBox();
            this.lblDatatypePrimaernokkel = new System.Windows.Forms.Label();
            this.groupBoxDbSchema = new System.Windows.Forms.GroupBox();
            this.checkBoxEnableSchema = new System.Windows.Forms.CheckBox();
            this.txtUsageUserName = new System.Windows.Forms.TextBox();
            this.labelUsageUserName = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.chValidateModel = new System.Windows.Forms.CheckBox();
            this.comboPrimaryKey = new System.Windows.Forms.ComboBox();
            this.btnHelp = new System.Windows.Forms.Button();
            this.chCreateConstraints = new System.Windows.Forms.CheckBox();
            this.chCreateConstraintsNotNull = new System.Windows.Forms.CheckBox();
            this.comboBoxTransliteration = new System.Windows.Forms.ComboBox();
            this.labelTransliterate = new System.Windows.Forms.Label();
            this.chUseGenericGeometryType = new System.Windows.Forms.CheckBox();
            this.chAllowZValues = new System.Windows.Forms.CheckBox();
            this.zValuesWith2DCoordSysWarnIcon = new System.Windows.Forms.PictureBox();
            this.zValuesWith2DCoordSysWarnToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.lbChooseRefSys = new System.Windows.Forms.Label();
            this.rdAllVerticalSystems = new System.Windows.Forms.RadioButton();
            this.rdAllProjections = new System.Windows.Forms.RadioButton();
            this.rdNoneVerticalSystems = new System.Windows.Forms.RadioButton();
            this.rdNN54 = new System.Windows.Forms.RadioButton();
            this.rdNN2000 = new System.Windows.Forms.RadioButton();
            this.rdUTM = new System.Windows.Forms.RadioButton();
            this.rdNTM = new System.Windows.Forms.RadioButton();
            this.rdOtherProjections = new System.Windows.Forms.RadioButton();
            this.labelFilterOnVerticalSystem = new System.Windows.Forms.Label();
            this.cbKoordinatsystem = new System.Windows.Forms.ComboBox();
            this.labelFilterOnProjection = new System.Windows.Forms.Label();
            this.tableLayoutProjection = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutHeightSystem = new System.Windows.Forms.TableLayoutPanel();
            this.grpBoxGeometryDatatypes = new System.Windows.Forms.GroupBox();
            this.groupBoxCoordinateSystem = new System.Windows.Forms.GroupBox();
            this.groupBoxDbConstraints = new System.Windows.Forms.GroupBox();
            this.groupBoxPrimaryKeys = new System.Windows.Forms.GroupBox();
            this.checkBoxUseIdAttributesAsPrimaryKeys = new System.Windows.Forms.CheckBox();
            this.groupBoxDbSchema.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.zValuesWith2DCoordSysWarnIcon)).BeginInit();
            this.tableLayoutProjection.SuspendLayout();
            this.tableLayoutHeightSystem.SuspendLayout();
            this.grpBoxGeometryDatatypes.SuspendLayout();
            this.groupBoxCoordinateSystem.SuspendLayout();
            this.groupBoxDbConstraints.SuspendLayout();
            this.groupBoxPrimaryKeys.SuspendLayout();
            this.SuspendLayout();
            // 
            // txtDBSkjema
            // 
            this.txtDBSkjema.Enabled = false;
            this.txtDBSkjema.Location = new System.Drawing.Point(166, 61);
            this.txtDBSkjema.Margin = new System.Windows.Forms.Padding(2);
            this.txtDBSkjema.Name = "txtDBSkjema";
            this.txtDBSkjema.Size = new System.Drawing.Size(262, 20);
            this.txtDBSkjema.TabIndex = 0;
            // 
            // labelDbSkjema
            // 
            this.labelDbSkjema.AutoSize = true;
            this.labelDbSkjema.Location = new System.Drawing.Point(15, 63);
            this.labelDbSkjema.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelDbSkjema.Name = "labelDbSkjema";
            this.labelDbSkjema.Size = new System.Drawing.Size(46, 13);
            this.labelDbSkjema.TabIndex = 2;
            this.labelDbSkjema.Text = "Schema";
            // 
            // btnGenerer
            // 
            this.btnGenerer.Location = new System.Drawing.Point(134, 712);
            this.btnGenerer.Margin = new System.Windows.Forms.Padding(2);
            this.btnGenerer.Name = "btnGenerer";
            this.btnGenerer.Size = new System.Drawing.Size(83, 25);
            this.btnGenerer.TabIndex = 4;
            this.btnGenerer.Text = global::Selberix.EA.Tools.Properties.Resources.FormGeneral_BtnGenerate;
            this.btnGenerer.UseVisualStyleBackColor = true;
            this.btnGenerer.Enabled = true;
            this.btnGenerer.Click += new System.EventHandler(this.btnGenerer_Click);
            // 
            // btnLukk
            // 
            this.btnLukk.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnLukk.Location = new System.Drawing.Point(376, 712);
            this.btnLukk.Margin = new System.Windows.Forms.Padding(2);
            this.btnLukk.Name = "btnLukk";
            this.btnLukk.Size = new System.Drawing.Size(83, 25);
            this.btnLukk.TabIndex = 5;
            this.btnLukk.Text = global::Selberix.EA.Tools.Properties.Resources.FormGeneral_BtnClose;
            this.btnLukk.UseVisualStyleBackColor = true;
            this.btnLukk.Click += new System.EventHandler(this.btnLukk_Click);
            // 
            // chSOSI
            // 
            this.chSOSI.AutoSize = true;
            this.chSOSI.Location = new System.Drawing.Point(11, 652);
            this.chSOSI.Margin = new System.Windows.Forms.Padding(2);
            this.chSOSI.Name = "chSOSI";
            this.chSOSI.Size = new System.Drawing.Size(158, 17);
            this.chSOSI.TabIndex = 6;
            this.chSOSI.Text = global::Selberix.EA.Tools.Properties.Resources.FormPostGisUseSosiName;
            this.chSOSI.UseVisualStyleBackColor = true;
            // 
            // labelBruker
            // 
            this.labelBruker.AutoSize = true;
            this.labelBruker.Location = new System.Drawing.Point(15, 84);
            this.labelBruker.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelBruker.Name = "labelBruker";
            this.labelBruker.Size = new System.Drawing.Size(29, 13);
            this.labelBruker.TabIndex = 15;
            this.labelBruker.Text = "User";
            // 
            // txtBruker
            // 
            this.txtBruker.Enabled = false;
            this.txtBruker.Location = new System.Drawing.Point(166, 82);
            this.txtBruker.Margin = new System.Windows.Forms.Padding(2);
            this.txtBruker.Name = "txtBruker";
            this.txtBruker.Size = new System.Drawing.Size(262, 20);
            this.txtBruker.TabIndex = 14;
            // 
            // lblDatatypePrimaernokkel
            // 
            this.lblDatatypePrimaernokkel.AutoSize = true;
            this.lblDatatypePrimaernokkel.Location = new System.Drawing.Point(12, 28);
            this.lblDatatypePrimaernokkel.Name = "lblDatatypePrimaernokkel";
            this.lblDatatypePrimaernokkel.Size = new System.Drawing.Size(196, 13);
            this.lblDatatypePrimaernokkel.TabIndex = 20;
            this.lblDatatypePrimaernokkel.Text = "Datatype for standard primary key (objid)";
            // 
            // groupBoxDbSchema
            // 
            this.groupBoxDbSchema.Controls.Add(this.checkBoxEnableSchema);
            this.groupBoxDbSchema.Controls.Add(this.txtDBSkjema);
            this.groupBoxDbSchema.Controls.Add(this.txtUsageUserName);
            this.groupBoxDbSchema.Controls.Add(this.labelDbSkjema);
            this.groupBoxDbSchema.Controls.Add(this.labelUsageUserName);
            this.groupBoxDbSchema.Controls.Add(this.labelBruker);
            this.groupBoxDbSchema.Controls.Add(this.txtBruker);
            this.groupBoxDbSchema.Location = new System.Drawing.Point(12, 254);
            this.groupBoxDbSchema.Name = "groupBoxDbSchema";
            this.groupBoxDbSchema.Size = new System.Drawing.Size(447, 136);
            this.groupBoxDbSchema.TabIndex = 21;
            this.groupBoxDbSchema.TabStop = false;
            this.groupBoxDbSchema.Text = "Database schema";
            // 
            // checkBoxEnableSchema
            // 
            this.checkBoxEnableSchema.AutoSize = true;
            this.checkBoxEnableSchema.Location = new System.Drawing.Point(15, 32);
            this.checkBoxEnableSchema.Margin = new System.Windows.Forms.Padding(2);
            this.checkBoxEnableSchema.Name = "checkBoxEnableSchema";
            this.checkBoxEnableSchema.Size = new System.Drawing.Size(172, 17);
            this.checkBoxEnableSchema.TabIndex = 20;
            this.checkBoxEnableSchema.Text = "Generate schema for database";
            this.checkBoxEnableSchema.UseVisualStyleBackColor = true;
            this.checkBoxEnableSchema.CheckedChanged += new System.EventHandler(this.CheckBoxEnableSchema_CheckedChanged);
            // 
            // txtUsageUserName
            // 
            this.txtUsageUserName.Enabled = false;
            this.txtUsageUserName.Location = new System.Drawing.Point(166, 103);
            this.txtUsageUserName.Margin = new System.Windows.Forms.Padding(2);
            this.txtUsageUserName.Name = "txtUsageUserName";
            this.txtUsageUserName.Size = new System.Drawing.Size(262, 20);
            this.txtUsageUserName.TabIndex = 19;
            // 
            // labelUsageUserName
            // 
            this.labelUsageUserName.AutoSize = true;
            this.labelUsageUserName.Location = new System.Drawing.Point(15, 106);
            this.labelUsageUserName.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelUsageUserName.Name = "labelUsageUserName";
            this.labelUsageUserName.Size = new System.Drawing.Size(134, 13);
            this.labelUsageUserName.TabIndex = 18;
            this.labelUsageUserName.Text = "User with read-access only";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(372, 9);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(87, 26);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 34;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.Click += new System.EventHandler(this.pictureBox1_Click);
            // 
            // chValidateModel
            // 
            this.chValidateModel.AutoSize = true;
            this.chValidateModel.Checked = true;
            this.chValidateModel.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chValidateModel.Location = new System.Drawing.Point(12, 716);
            this.chValidateModel.Name = "chValidateModel";
            this.chValidateModel.Size = new System.Drawing.Size(95, 17);
            this.chValidateModel.TabIndex = 35;
            this.chValidateModel.Text = global::Selberix.EA.Tools.Properties.Resources.FormGeneral_OptionValidateModel;
            this.chValidateModel.UseVisualStyleBackColor = true;
            // 
            // comboPrimaryKey
            // 
            this.comboPrimaryKey.FormattingEnabled = true;
            this.comboPrimaryKey.Location = new System.Drawing.Point(236, 25);
            this.comboPrimaryKey.Name = "comboPrimaryKey";
            this.comboPrimaryKey.Size = new System.Drawing.Size(193, 21);
            this.comboPrimaryKey.TabIndex = 36;
            // 
            // btnHelp
            // 
            this.btnHelp.Location = new System.Drawing.Point(289, 712);
            this.btnHelp.Margin = new System.Windows.Forms.Padding(2);
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Size = new System.Drawing.Size(83, 25);
            this.btnHelp.TabIndex = 37;
            this.btnHelp.Text = global::Selberix.EA.Tools.Properties.Resources.FormGeneral_BtnHelp;
            this.btnHelp.UseVisualStyleBackColor = true;
            this.btnHelp.Visible = false;
            this.btnHelp.Enabled = false;
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // chCreateConstraints
            // 
            this.chCreateConstraints.AutoSize = true;
            this.chCreateConstraints.Checked = true;
            this.chCreateConstraints.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chCreateConstraints.Location = new System.Drawing.Point(14, 28);
            this.chCreateConstraints.Name = "chCreateConstraints";
            this.chCreateConstraints.Size = new System.Drawing.Size(236, 17);
            this.chCreateConstraints.TabIndex = 38;
            this.chCreateConstraints.Text = global::Selberix.EA.Tools.Properties.Resources.FormPostGisCreateConstraints;
            this.chCreateConstraints.UseVisualStyleBackColor = true;
            // 
            // chCreateConstraintsNotNull
            // 
            this.chCreateConstraintsNotNull.AutoSize = true;
            this.chCreateConstraintsNotNull.Checked = true;
            this.chCreateConstraintsNotNull.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chCreateConstraintsNotNull.Location = new System.Drawing.Point(14, 52);
            this.chCreateConstraintsNotNull.Name = "chCreateConstraintsNotNull";
            this.chCreateConstraintsNotNull.Size = new System.Drawing.Size(181, 17);
            this.chCreateConstraintsNotNull.TabIndex = 39;
            this.chCreateConstraintsNotNull.Text = global::Selberix.EA.Tools.Properties.Resources.FormPostGisCreateConstraintsNotNull;
            this.chCreateConstraintsNotNull.UseVisualStyleBackColor = true;
            // 
            // comboBoxTransliteration
            // 
            this.comboBoxTransliteration.FormattingEnabled = true;
            this.comboBoxTransliteration.Location = new System.Drawing.Point(247, 624);
            this.comboBoxTransliteration.Name = "comboBoxTransliteration";
            this.comboBoxTransliteration.Size = new System.Drawing.Size(193, 21);
            this.comboBoxTransliteration.TabIndex = 40;
            // 
            // labelTransliterate
            // 
            this.labelTransliterate.AutoSize = true;
            this.labelTransliterate.Location = new System.Drawing.Point(9, 627);
            this.labelTransliterate.Name = "labelTransliterate";
            this.labelTransliterate.Size = new System.Drawing.Size(125, 13);
            this.labelTransliterate.TabIndex = 40;
            this.labelTransliterate.Text = "Transliteration for æ, ø, å";
            // 
            // chUseGenericGeometryType
            // 
            this.chUseGenericGeometryType.AutoSize = true;
            this.chUseGenericGeometryType.Location = new System.Drawing.Point(14, 173);
            this.chUseGenericGeometryType.Name = "chUseGenericGeometryType";
            this.chUseGenericGeometryType.Size = new System.Drawing.Size(164, 17);
            this.chUseGenericGeometryType.TabIndex = 43;
            this.chUseGenericGeometryType.Text = global::Selberix.EA.Tools.Properties.Resources.FormPostGISReplaceGeometriesWithGenericType;
            this.chUseGenericGeometryType.UseVisualStyleBackColor = true;
            // 
            // chAllowZValues
            // 
            this.chAllowZValues.AutoSize = true;
            this.chAllowZValues.Location = new System.Drawing.Point(14, 150);
            this.chAllowZValues.Name = "chAllowZValues";
            this.chAllowZValues.Size = new System.Drawing.Size(95, 17);
            this.chAllowZValues.TabIndex = 44;
            this.chAllowZValues.Text = global::Selberix.EA.Tools.Properties.Resources.FormPostGisAllowZValues;
            this.chAllowZValues.UseVisualStyleBackColor = true;
            this.chAllowZValues.CheckedChanged += new System.EventHandler(this.chAllowZValues_CheckedChanged);
            // 
            // zValuesWith2DCoordSysWarnIcon
            // 
            this.zValuesWith2DCoordSysWarnIcon.Image = ((System.Drawing.Image)(resources.GetObject("zValuesWith2DCoordSysWarnIcon.Image")));
            this.zValuesWith2DCoordSysWarnIcon.Location = new System.Drawing.Point(122, 148);
            this.zValuesWith2DCoordSysWarnIcon.Name = "zValuesWith2DCoordSysWarnIcon";
            this.zValuesWith2DCoordSysWarnIcon.Size = new System.Drawing.Size(19, 19);
            this.zValuesWith2DCoordSysWarnIcon.TabIndex = 45;
            this.zValuesWith2DCoordSysWarnIcon.TabStop = false;
            this.zValuesWith2DCoordSysWarnToolTip.SetToolTip(this.zValuesWith2DCoordSysWarnIcon, global::Selberix.EA.Tools.Properties.Resources.FormPostGISZValuesWarning);
            this.zValuesWith2DCoordSysWarnIcon.Visible = false;
            // 
            // lbChooseRefSys
            // 
            this.lbChooseRefSys.AutoSize = true;
            this.lbChooseRefSys.Location = new System.Drawing.Point(8, 80);
            this.lbChooseRefSys.Name = "lbChooseRefSys";
            this.lbChooseRefSys.Size = new System.Drawing.Size(101, 13);
            this.lbChooseRefSys.TabIndex = 75;
            this.lbChooseRefSys.Text = "Coord. systems ({0})";
            // 
            // rdAllVerticalSystems
            // 
            this.rdAllVerticalSystems.AutoSize = true;
            this.rdAllVerticalSystems.Location = new System.Drawing.Point(3, 3);
            this.rdAllVerticalSystems.Name = "rdAllVerticalSystems";
            this.rdAllVerticalSystems.Size = new System.Drawing.Size(36, 17);
            this.rdAllVerticalSystems.TabIndex = 74;
            this.rdAllVerticalSystems.TabStop = true;
            this.rdAllVerticalSystems.Text = global::Selberix.EA.Tools.Properties.Resources.FormGeneralAll;
            this.rdAllVerticalSystems.UseVisualStyleBackColor = true;
            this.rdAllVerticalSystems.CheckedChanged += new System.EventHandler(this.rdAllHeightSystems_CheckedChanged);
            // 
            // rdAllProjections
            // 
            this.rdAllProjections.AutoSize = true;
            this.rdAllProjections.Location = new System.Drawing.Point(3, 3);
            this.rdAllProjections.Name = "rdAllProjections";
            this.rdAllProjections.Size = new System.Drawing.Size(36, 17);
            this.rdAllProjections.TabIndex = 73;
            this.rdAllProjections.TabStop = true;
            this.rdAllProjections.Text = global::Selberix.EA.Tools.Properties.Resources.FormGeneralAll;
            this.rdAllProjections.UseVisualStyleBackColor = true;
            this.rdAllProjections.CheckedChanged += new System.EventHandler(this.rdAllProjections_CheckedChanged);
            // 
            // rdNoneVerticalSystems
            // 
            this.rdNoneVerticalSystems.AutoSize = true;
            this.rdNoneVerticalSystems.Location = new System.Drawing.Point(182, 3);
            this.rdNoneVerticalSystems.Name = "rdNoneVerticalSystems";
            this.rdNoneVerticalSystems.Size = new System.Drawing.Size(74, 17);
            this.rdNoneVerticalSystems.TabIndex = 72;
            this.rdNoneVerticalSystems.TabStop = true;
            this.rdNoneVerticalSystems.Text = global::Selberix.EA.Tools.Properties.Resources.FormPostGisVerticalSysNone;
            this.rdNoneVerticalSystems.UseVisualStyleBackColor = true;
            this.rdNoneVerticalSystems.CheckedChanged += new System.EventHandler(this.rdNoneHeightSystems_CheckedChanged);
            // 
            // rdNN54
            // 
            this.rdNN54.AutoSize = true;
            this.rdNN54.Location = new System.Drawing.Point(123, 3);
            this.rdNN54.Name = "rdNN54";
            this.rdNN54.Size = new System.Drawing.Size(53, 17);
            this.rdNN54.TabIndex = 71;
            this.rdNN54.TabStop = true;
            this.rdNN54.Text = "NN54";
            this.rdNN54.UseVisualStyleBackColor = true;
            this.rdNN54.CheckedChanged += new System.EventHandler(this.rdNN54_CheckedChanged);
            // 
            // rdNN2000
            // 
            this.rdNN2000.AutoSize = true;
            this.rdNN2000.Location = new System.Drawing.Point(51, 3);
            this.rdNN2000.Name = "rdNN2000";
            this.rdNN2000.Size = new System.Drawing.Size(65, 17);
            this.rdNN2000.TabIndex = 70;
            this.rdNN2000.TabStop = true;
            this.rdNN2000.Text = "NN2000";
            this.rdNN2000.UseVisualStyleBackColor = true;
            this.rdNN2000.CheckedChanged += new System.EventHandler(this.rdNN2000_CheckedChanged);
            // 
            // rdUTM
            // 
            this.rdUTM.AutoSize = true;
            this.rdUTM.Location = new System.Drawing.Point(51, 3);
            this.rdUTM.Name = "rdUTM";
            this.rdUTM.Size = new System.Drawing.Size(49, 17);
            this.rdUTM.TabIndex = 69;
            this.rdUTM.TabStop = true;
            this.rdUTM.Text = "UTM";
            this.rdUTM.UseVisualStyleBackColor = true;
            this.rdUTM.CheckedChanged += new System.EventHandler(this.rdUTM_CheckedChanged);
            // 
            // rdNTM
            // 
            this.rdNTM.AutoSize = true;
            this.rdNTM.Location = new System.Drawing.Point(123, 3);
            this.rdNTM.Name = "rdNTM";
            this.rdNTM.Size = new System.Drawing.Size(49, 17);
            this.rdNTM.TabIndex = 68;
            this.rdNTM.TabStop = true;
            this.rdNTM.Text = "NTM";
            this.rdNTM.UseVisualStyleBackColor = true;
            this.rdNTM.CheckedChanged += new System.EventHandler(this.rdNTM_CheckedChanged);
            // 
            // rdOtherProjections
            // 
            this.rdOtherProjections.AutoSize = true;
            this.rdOtherProjections.Location = new System.Drawing.Point(182, 3);
            this.rdOtherProjections.Name = "rdOtherProjections";
            this.rdOtherProjections.Size = new System.Drawing.Size(51, 17);
            this.rdOtherProjections.TabIndex = 67;
            this.rdOtherProjections.TabStop = true;
            this.rdOtherProjections.Text = global::Selberix.EA.Tools.Properties.Resources.FormGeneralOther;
            this.rdOtherProjections.UseVisualStyleBackColor = true;
            this.rdOtherProjections.CheckedChanged += new System.EventHandler(this.rdOtherProjections_CheckedChanged);
            // 
            // labelFilterOnVerticalSystem
            // 
            this.labelFilterOnVerticalSystem.AutoSize = true;
            this.labelFilterOnVerticalSystem.Location = new System.Drawing.Point(8, 57);
            this.labelFilterOnVerticalSystem.Name = "labelFilterOnVerticalSystem";
            this.labelFilterOnVerticalSystem.Size = new System.Drawing.Size(116, 13);
            this.labelFilterOnVerticalSystem.TabIndex = 66;
            this.labelFilterOnVerticalSystem.Text = "Filter on vertical system";
            // 
            // cbKoordinatsystem
            // 
            this.cbKoordinatsystem.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbKoordinatsystem.FormattingEnabled = true;
            this.cbKoordinatsystem.Location = new System.Drawing.Point(159, 79);
            this.cbKoordinatsystem.Margin = new System.Windows.Forms.Padding(2);
            this.cbKoordinatsystem.Name = "cbKoordinatsystem";
            this.cbKoordinatsystem.Size = new System.Drawing.Size(262, 21);
            this.cbKoordinatsystem.TabIndex = 64;
            this.cbKoordinatsystem.SelectedIndexChanged += new System.EventHandler(this.cbKoordinatsystem_SelectedIndexChanged);
            // 
            // labelFilterOnProjection
            // 
            this.labelFilterOnProjection.AutoSize = true;
            this.labelFilterOnProjection.Location = new System.Drawing.Point(8, 32);
            this.labelFilterOnProjection.Name = "labelFilterOnProjection";
            this.labelFilterOnProjection.Size = new System.Drawing.Size(93, 13);
            this.labelFilterOnProjection.TabIndex = 65;
            this.labelFilterOnProjection.Text = "Filter on projection";
            // 
            // tableLayoutProjection
            // 
            this.tableLayoutProjection.ColumnCount = 4;
            this.tableLayoutProjection.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 18.49645F));
            this.tableLayoutProjection.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 27.96935F));
            this.tableLayoutProjection.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 22.98851F));
            this.tableLayoutProjection.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 31.03448F));
            this.tableLayoutProjection.Controls.Add(this.rdOtherProjections, 3, 0);
            this.tableLayoutProjection.Controls.Add(this.rdNTM, 2, 0);
            this.tableLayoutProjection.Controls.Add(this.rdUTM, 1, 0);
            this.tableLayoutProjection.Controls.Add(this.rdAllProjections, 0, 0);
            this.tableLayoutProjection.Location = new System.Drawing.Point(159, 29);
            this.tableLayoutProjection.Name = "tableLayoutProjection";
            this.tableLayoutProjection.RowCount = 1;
            this.tableLayoutProjection.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutProjection.Size = new System.Drawing.Size(261, 23);
            this.tableLayoutProjection.TabIndex = 79;
            // 
            // tableLayoutHeightSystem
            // 
            this.tableLayoutHeightSystem.ColumnCount = 4;
            this.tableLayoutHeightSystem.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 18.49645F));
            this.tableLayoutHeightSystem.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 27.96935F));
            this.tableLayoutHeightSystem.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 22.98851F));
            this.tableLayoutHeightSystem.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 31.03448F));
            this.tableLayoutHeightSystem.Controls.Add(this.rdNoneVerticalSystems, 3, 0);
            this.tableLayoutHeightSystem.Controls.Add(this.rdNN54, 2, 0);
            this.tableLayoutHeightSystem.Controls.Add(this.rdNN2000, 1, 0);
            this.tableLayoutHeightSystem.Controls.Add(this.rdAllVerticalSystems, 0, 0);
            this.tableLayoutHeightSystem.Location = new System.Drawing.Point(159, 54);
            this.tableLayoutHeightSystem.Name = "tableLayoutHeightSystem";
            this.tableLayoutHeightSystem.RowCount = 1;
            this.tableLayoutHeightSystem.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutHeightSystem.Size = new System.Drawing.Size(261, 23);
            this.tableLayoutHeightSystem.TabIndex = 80;
            // 
            // grpBoxGeometryDatatypes
            // 
            this.grpBoxGeometryDatatypes.Controls.Add(this.groupBoxCoordinateSystem);
            this.grpBoxGeometryDatatypes.Controls.Add(this.chAllowZValues);
            this.grpBoxGeometryDatatypes.Controls.Add(this.chUseGenericGeometryType);
            this.grpBoxGeometryDatatypes.Controls.Add(this.zValuesWith2DCoordSysWarnIcon);
            this.grpBoxGeometryDatatypes.Location = new System.Drawing.Point(12, 402);
            this.grpBoxGeometryDatatypes.Name = "grpBoxGeometryDatatypes";
            this.grpBoxGeometryDatatypes.Size = new System.Drawing.Size(447, 206);
            this.grpBoxGeometryDatatypes.TabIndex = 81;
            this.grpBoxGeometryDatatypes.TabStop = false;
            this.grpBoxGeometryDatatypes.Text = "Geometry datatypes";
            // 
            // groupBoxCoordinateSystem
            // 
            this.groupBoxCoordinateSystem.Controls.Add(this.labelFilterOnProjection);
            this.groupBoxCoordinateSystem.Controls.Add(this.tableLayoutHeightSystem);
            this.groupBoxCoordinateSystem.Controls.Add(this.lbChooseRefSys);
            this.groupBoxCoordinateSystem.Controls.Add(this.tableLayoutProjection);
            this.groupBoxCoordinateSystem.Controls.Add(this.labelFilterOnVerticalSystem);
            this.groupBoxCoordinateSystem.Controls.Add(this.cbKoordinatsystem);
            this.groupBoxCoordinateSystem.Location = new System.Drawing.Point(7, 32);
            this.groupBoxCoordinateSystem.Margin = new System.Windows.Forms.Padding(2);
            this.groupBoxCoordinateSystem.Name = "groupBoxCoordinateSystem";
            this.groupBoxCoordinateSystem.Padding = new System.Windows.Forms.Padding(2);
            this.groupBoxCoordinateSystem.Size = new System.Drawing.Size(435, 108);
            this.groupBoxCoordinateSystem.TabIndex = 0;
            this.groupBoxCoordinateSystem.TabStop = false;
            this.groupBoxCoordinateSystem.Text = "Coordinate system";
            // 
            // groupBoxDbConstraints
            // 
            this.groupBoxDbConstraints.Controls.Add(this.chCreateConstraints);
            this.groupBoxDbConstraints.Controls.Add(this.chCreateConstraintsNotNull);
            this.groupBoxDbConstraints.Location = new System.Drawing.Point(12, 157);
            this.groupBoxDbConstraints.Name = "groupBoxDbConstraints";
            this.groupBoxDbConstraints.Size = new System.Drawing.Size(447, 84);
            this.groupBoxDbConstraints.TabIndex = 83;
            this.groupBoxDbConstraints.TabStop = false;
            this.groupBoxDbConstraints.Text = "Database constraints";
            // 
            // groupBoxPrimaryKeys
            // 
            this.groupBoxPrimaryKeys.Controls.Add(this.checkBoxUseIdAttributesAsPrimaryKeys);
            this.groupBoxPrimaryKeys.Controls.Add(this.lblDatatypePrimaernokkel);
            this.groupBoxPrimaryKeys.Controls.Add(this.comboPrimaryKey);
            this.groupBoxPrimaryKeys.Location = new System.Drawing.Point(11, 54);
            this.groupBoxPrimaryKeys.Name = "groupBoxPrimaryKeys";
            this.groupBoxPrimaryKeys.Size = new System.Drawing.Size(448, 92);
            this.groupBoxPrimaryKeys.TabIndex = 84;
            this.groupBoxPrimaryKeys.TabStop = false;
            this.groupBoxPrimaryKeys.Text = "Primary keys";
            // 
            // checkBoxUseIdAttributesAsPrimaryKeys
            // 
            this.checkBoxUseIdAttributesAsPrimaryKeys.AutoSize = true;
            this.checkBoxUseIdAttributesAsPrimaryKeys.Location = new System.Drawing.Point(15, 52);
            this.checkBoxUseIdAttributesAsPrimaryKeys.Name = "checkBoxUseIdAttributesAsPrimaryKeys";
            this.checkBoxUseIdAttributesAsPrimaryKeys.Size = new System.Drawing.Size(238, 17);
            this.checkBoxUseIdAttributesAsPrimaryKeys.TabIndex = 39;
            this.checkBoxUseIdAttributesAsPrimaryKeys.Text = "Generate primary keys based on ID attributes";
            this.checkBoxUseIdAttributesAsPrimaryKeys.UseVisualStyleBackColor = true;
            // 
            // frmPostGIS
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnLukk;
            this.ClientSize = new System.Drawing.Size(471, 750);
            this.Controls.Add(this.groupBoxPrimaryKeys);
            this.Controls.Add(this.groupBoxDbConstraints);
            this.Controls.Add(this.chSOSI);
            this.Controls.Add(this.labelTransliterate);
            this.Controls.Add(this.comboBoxTransliteration);
            this.Controls.Add(this.btnHelp);
            this.Controls.Add(this.chValidateModel);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.groupBoxDbSchema);
            this.Controls.Add(this.btnLukk);
            this.Controls.Add(this.btnGenerer);
            this.Controls.Add(this.grpBoxGeometryDatatypes);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "frmPostGIS";
            this.Text = "Generate DDL script for PostGIS";
            this.groupBoxDbSchema.ResumeLayout(false);
            this.groupBoxDbSchema.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.zValuesWith2DCoordSysWarnIcon)).EndInit();
            this.tableLayoutProjection.ResumeLayout(false);
            this.tableLayoutProjection.PerformLayout();
            this.tableLayoutHeightSystem.ResumeLayout(false);
            this.tableLayoutHeightSystem.PerformLayout();
            this.grpBoxGeometryDatatypes.ResumeLayout(false);
            this.grpBoxGeometryDatatypes.PerformLayout();
            this.groupBoxCoordinateSystem.ResumeLayout(false);
            this.groupBoxCoordinateSystem.PerformLayout();
            this.groupBoxDbConstraints.ResumeLayout(false);
            this.groupBoxDbConstraints.PerformLayout();
            this.groupBoxPrimaryKeys.ResumeLayout(false);
            this.groupBoxPrimaryKeys.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.TextBox txtDBSkjema;
        private System.Windows.Forms.Label labelDbSkjema;
        private System.Windows.Forms.Button btnGenerer;
        private System.Windows.Forms.Button btnLukk;
        private System.Windows.Forms.CheckBox chSOSI;
        private System.Windows.Forms.Label labelBruker;
        private System.Windows.Forms.TextBox txtBruker;
        private System.Windows.Forms.Label lblDatatypePrimaernokkel;
        private System.Windows.Forms.GroupBox groupBoxDbSchema;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.CheckBox chValidateModel;
        private System.Windows.Forms.ComboBox comboPrimaryKey;
        private System.Windows.Forms.Button btnHelp;
        private System.Windows.Forms.CheckBox chCreateConstraints;
        private System.Windows.Forms.CheckBox chCreateConstraintsNotNull;
        private System.Windows.Forms.ComboBox comboBoxTransliteration;
        private System.Windows.Forms.Label labelTransliterate;
        private System.Windows.Forms.CheckBox chUseGenericGeometryType;
        private System.Windows.Forms.CheckBox chAllowZValues;
        private System.Windows.Forms.PictureBox zValuesWith2DCoordSysWarnIcon;
        private System.Windows.Forms.ToolTip zValuesWith2DCoordSysWarnToolTip;
        private System.Windows.Forms.Label lbChooseRefSys;
        private System.Windows.Forms.RadioButton rdAllVerticalSystems;
        private System.Windows.Forms.RadioButton rdAllProjections;
        private System.Windows.Forms.RadioButton rdNoneVerticalSystems;
        private System.Windows.Forms.RadioButton rdNN54;
        private System.Windows.Forms.RadioButton rdNN2000;
        private System.Windows.Forms.RadioButton rdUTM;
        private System.Windows.Forms.RadioButton rdNTM;
        private System.Windows.Forms.RadioButton rdOtherProjections;
        private System.Windows.Forms.Label labelFilterOnVerticalSystem;
        private System.Windows.Forms.ComboBox cbKoordinatsystem;
        private System.Windows.Forms.Label labelFilterOnProjection;
        private System.Windows.Forms.TableLayoutPanel tableLayoutProjection;
        private System.Windows.Forms.TableLayoutPanel tableLayoutHeightSystem;
        private System.Windows.Forms.GroupBox grpBoxGeometryDatatypes;
        private System.Windows.Forms.Label labelUsageUserName;
        private System.Windows.Forms.TextBox txtUsageUserName;
        private System.Windows.Forms.GroupBox groupBoxDbConstraints;
        private System.Windows.Forms.CheckBox checkBoxEnableSchema;
        private System.Windows.Forms.GroupBox groupBoxCoordinateSystem;
        private System.Windows.Forms.GroupBox groupBoxPrimaryKeys;
        private System.Windows.Forms.CheckBox checkBoxUseIdAttributesAsPrimaryKeys;
    }
}
