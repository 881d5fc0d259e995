namespace Selberix.EA.Tools
{
    using System;
    using System.Windows.Forms;

    partial class frmFME
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmFME));
            this.btnLukk = new System.Windows.Forms.Button();
            this.btnGenerer = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.chkSrcComplexTypeFlattened = new System.Windows.Forms.CheckBox();
            this.chkSrcSpecialCharConversion = new System.Windows.Forms.CheckBox();
            this.comboSrcTaggedValueName = new System.Windows.Forms.ComboBox();
            this.radioSrcMapTaggedValue = new System.Windows.Forms.RadioButton();
            this.radioSrcMapAlias = new System.Windows.Forms.RadioButton();
            this.radioSrcMapName = new System.Windows.Forms.RadioButton();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.chkDstComplexTypeFlattened = new System.Windows.Forms.CheckBox();
            this.chkDstSpecialCharConversion = new System.Windows.Forms.CheckBox();
            this.comboDstTaggedValueName = new System.Windows.Forms.ComboBox();
            this.radioDstMapTaggedValue = new System.Windows.Forms.RadioButton();
            this.radioDstMapAlias = new System.Windows.Forms.RadioButton();
            this.radioDstMapName = new System.Windows.Forms.RadioButton();
            this.comboBox1 = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.btnHelp = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.groupBox4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // btnLukk
            // 
            this.btnLukk.Location = new System.Drawing.Point(603, 56);
            this.btnLukk.Margin = new System.Windows.Forms.Padding(2);
            this.btnLukk.Name = "btnLukk";
            this.btnLukk.Size = new System.Drawing.Size(83, 25);
            this.btnLukk.TabIndex = 11;
            this.btnLukk.Text = "Avbryt";
            this.btnLukk.UseVisualStyleBackColor = true;
            this.btnLukk.Click += new System.EventHandler(this.btnLukk_Click);
            // 
            // btnGenerer
            // 
            this.btnGenerer.Location = new System.Drawing.Point(603, 27);
            this.btnGenerer.Margin = new System.Windows.Forms.Padding(2);
            this.btnGenerer.Name = "btnGenerer";
            this.btnGenerer.Size = new System.Drawing.Size(83, 25);
            this.btnGenerer.TabIndex = 10;
            this.btnGenerer.Text = "Generer";
            this.btnGenerer.UseVisualStyleBackColor = true;
            this.btnGenerer.Click += new System.EventHandler(this.btnGenerer_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.chkSrcComplexTypeFlattened);
            this.groupBox1.Controls.Add(this.chkSrcSpecialCharConversion);
            this.groupBox1.Controls.Add(this.comboSrcTaggedValueName);
            this.groupBox1.Controls.Add(this.radioSrcMapTaggedValue);
            this.groupBox1.Controls.Add(this.radioSrcMapAlias);
            this.groupBox1.Controls.Add(this.radioSrcMapName);
            this.groupBox1.Location = new System.Drawing.Point(12, 72);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(502, 100);
            this.groupBox1.TabIndex = 28;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Kilde (SourceAttribute)";
            // 
            // chkSrcComplexTypeFlattened
            // 
            this.chkSrcComplexTypeFlattened.AutoSize = true;
            this.chkSrcComplexTypeFlattened.Checked = true;
            this.chkSrcComplexTypeFlattened.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkSrcComplexTypeFlattened.Location = new System.Drawing.Point(248, 59);
            this.chkSrcComplexTypeFlattened.Name = "chkSrcComplexTypeFlattened";
            this.chkSrcComplexTypeFlattened.Size = new System.Drawing.Size(175, 17);
            this.chkSrcComplexTypeFlattened.TabIndex = 3;
            this.chkSrcComplexTypeFlattened.Text = "Komplekse datatyper er flatet ut";
            this.chkSrcComplexTypeFlattened.UseVisualStyleBackColor = true;
            this.chkSrcComplexTypeFlattened.CheckedChanged += new System.EventHandler(this.inputBox_Changed);
            // 
            // chkSrcSpecialCharConversion
            // 
            this.chkSrcSpecialCharConversion.AutoSize = true;
            this.chkSrcSpecialCharConversion.Checked = true;
            this.chkSrcSpecialCharConversion.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkSrcSpecialCharConversion.Location = new System.Drawing.Point(35, 59);
            this.chkSrcSpecialCharConversion.Name = "chkSrcSpecialCharConversion";
            this.chkSrcSpecialCharConversion.Size = new System.Drawing.Size(185, 17);
            this.chkSrcSpecialCharConversion.TabIndex = 2;
            this.chkSrcSpecialCharConversion.Text = "Konverter æ, ø, å til ae, oe, og aa";
            this.chkSrcSpecialCharConversion.UseVisualStyleBackColor = true;
            this.chkSrcSpecialCharConversion.CheckedChanged += new System.EventHandler(this.inputBox_Changed);
            // 
            // comboSrcTaggedValueName
            // 
            this.comboSrcTaggedValueName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboSrcTaggedValueName.FormattingEnabled = true;
            this.comboSrcTaggedValueName.Items.AddRange(new object[] {
            "SOSI_navn"});
            this.comboSrcTaggedValueName.Location = new System.Drawing.Point(347, 25);
            this.comboSrcTaggedValueName.Name = "comboSrcTaggedValueName";
            this.comboSrcTaggedValueName.Size = new System.Drawing.Size(121, 21);
            this.comboSrcTaggedValueName.TabIndex = 1;
            this.comboSrcTaggedValueName.SelectedValueChanged += new System.EventHandler(this.inputBox_Changed);
            // 
            // radioSrcMapTaggedValue
            // 
            this.radioSrcMapTaggedValue.AutoSize = true;
            this.radioSrcMapTaggedValue.Location = new System.Drawing.Point(248, 25);
            this.radioSrcMapTaggedValue.Name = "radioSrcMapTaggedValue";
            this.radioSrcMapTaggedValue.Size = new System.Drawing.Size(92, 17);
            this.radioSrcMapTaggedValue.TabIndex = 0;
            this.radioSrcMapTaggedValue.Text = "Tagged Value";
            this.radioSrcMapTaggedValue.UseVisualStyleBackColor = true;
            this.radioSrcMapTaggedValue.CheckedChanged += new System.EventHandler(this.inputBox_Changed);
            // 
            // radioSrcMapAlias
            // 
            this.radioSrcMapAlias.AutoSize = true;
            this.radioSrcMapAlias.Location = new System.Drawing.Point(143, 25);
            this.radioSrcMapAlias.Name = "radioSrcMapAlias";
            this.radioSrcMapAlias.Size = new System.Drawing.Size(47, 17);
            this.radioSrcMapAlias.TabIndex = 0;
            this.radioSrcMapAlias.Text = "Alias";
            this.radioSrcMapAlias.UseVisualStyleBackColor = true;
            this.radioSrcMapAlias.CheckedChanged += new System.EventHandler(this.inputBox_Changed);
            // 
            // radioSrcMapName
            // 
            this.radioSrcMapName.AutoSize = true;
            this.radioSrcMapName.Checked = true;
            this.radioSrcMapName.Location = new System.Drawing.Point(35, 25);
            this.radioSrcMapName.Name = "radioSrcMapName";
            this.radioSrcMapName.Size = new System.Drawing.Size(51, 17);
            this.radioSrcMapName.TabIndex = 0;
            this.radioSrcMapName.TabStop = true;
            this.radioSrcMapName.Text = "Navn";
            this.radioSrcMapName.UseVisualStyleBackColor = true;
            this.radioSrcMapName.CheckedChanged += new System.EventHandler(this.inputBox_Changed);
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.chkDstComplexTypeFlattened);
            this.groupBox4.Controls.Add(this.chkDstSpecialCharConversion);
            this.groupBox4.Controls.Add(this.comboDstTaggedValueName);
            this.groupBox4.Controls.Add(this.radioDstMapTaggedValue);
            this.groupBox4.Controls.Add(this.radioDstMapAlias);
            this.groupBox4.Controls.Add(this.radioDstMapName);
            this.groupBox4.Location = new System.Drawing.Point(12, 194);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(502, 100);
            this.groupBox4.TabIndex = 29;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Mål (DestinationAttribute)";
            // 
            // chkDstComplexTypeFlattened
            // 
            this.chkDstComplexTypeFlattened.AutoSize = true;
            this.chkDstComplexTypeFlattened.Location = new System.Drawing.Point(248, 59);
            this.chkDstComplexTypeFlattened.Name = "chkDstComplexTypeFlattened";
            this.chkDstComplexTypeFlattened.Size = new System.Drawing.Size(175, 17);
            this.chkDstComplexTypeFlattened.TabIndex = 9;
            this.chkDstComplexTypeFlattened.Text = "Komplekse datatyper er flatet ut";
            this.chkDstComplexTypeFlattened.UseVisualStyleBackColor = true;
            this.chkDstComplexTypeFlattened.CheckedChanged += new System.EventHandler(this.inputBox_Changed);
            // 
            // chkDstSpecialCharConversion
            // 
            this.chkDstSpecialCharConversion.AutoSize = true;
            this.chkDstSpecialCharConversion.Location = new System.Drawing.Point(35, 59);
            this.chkDstSpecialCharConversion.Name = "chkDstSpecialCharConversion";
            this.chkDstSpecialCharConversion.Size = new System.Drawing.Size(185, 17);
            this.chkDstSpecialCharConversion.TabIndex = 8;
            this.chkDstSpecialCharConversion.Text = "Konverter æ, ø, å til ae, oe, og aa";
            this.chkDstSpecialCharConversion.UseVisualStyleBackColor = true;
            this.chkDstSpecialCharConversion.CheckedChanged += new System.EventHandler(this.inputBox_Changed);
            // 
            // comboDstTaggedValueName
            // 
            this.comboDstTaggedValueName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboDstTaggedValueName.FormattingEnabled = true;
            this.comboDstTaggedValueName.Items.AddRange(new object[] {
            "SOSI_navn"});
            this.comboDstTaggedValueName.Location = new System.Drawing.Point(347, 25);
            this.comboDstTaggedValueName.Name = "comboDstTaggedValueName";
            this.comboDstTaggedValueName.Size = new System.Drawing.Size(121, 21);
            this.comboDstTaggedValueName.TabIndex = 7;
            this.comboDstTaggedValueName.SelectedValueChanged += new System.EventHandler(this.inputBox_Changed);
            // 
            // radioDstMapTaggedValue
            // 
            this.radioDstMapTaggedValue.AutoSize = true;
            this.radioDstMapTaggedValue.Location = new System.Drawing.Point(248, 25);
            this.radioDstMapTaggedValue.Name = "radioDstMapTaggedValue";
            this.radioDstMapTaggedValue.Size = new System.Drawing.Size(92, 17);
            this.radioDstMapTaggedValue.TabIndex = 4;
            this.radioDstMapTaggedValue.Text = "Tagged Value";
            this.radioDstMapTaggedValue.UseVisualStyleBackColor = true;
            this.radioDstMapTaggedValue.CheckedChanged += new System.EventHandler(this.inputBox_Changed);
            // 
            // radioDstMapAlias
            // 
            this.radioDstMapAlias.AutoSize = true;
            this.radioDstMapAlias.Location = new System.Drawing.Point(143, 25);
            this.radioDstMapAlias.Name = "radioDstMapAlias";
            this.radioDstMapAlias.Size = new System.Drawing.Size(47, 17);
            this.radioDstMapAlias.TabIndex = 5;
            this.radioDstMapAlias.Text = "Alias";
            this.radioDstMapAlias.UseVisualStyleBackColor = true;
            this.radioDstMapAlias.CheckedChanged += new System.EventHandler(this.inputBox_Changed);
            // 
            // radioDstMapName
            // 
            this.radioDstMapName.AutoSize = true;
            this.radioDstMapName.Checked = true;
            this.radioDstMapName.Location = new System.Drawing.Point(35, 25);
            this.radioDstMapName.Name = "radioDstMapName";
            this.radioDstMapName.Size = new System.Drawing.Size(51, 17);
            this.radioDstMapName.TabIndex = 6;
            this.radioDstMapName.TabStop = true;
            this.radioDstMapName.Text = "Navn";
            this.radioDstMapName.UseVisualStyleBackColor = true;
            this.radioDstMapName.CheckedChanged += new System.EventHandler(this.inputBox_Changed);
            // 
            // comboBox1
            // 
            this.comboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox1.FormattingEnabled = true;
            this.comboBox1.Items.AddRange(new object[] {
            "Database -> GML",
            "Database (SOSI) -> GML",
            "Database -> SOSI",
            "Database (SOSI) -> SOSI",
            "Database -> Inspire",
            "Database (SOSI) -> Inspire",
            "GML -> Database",
            "GML -> Database (SOSI)",
            "GML -> SOSI",
            "SOSI -> Database",
            "SOSI -> Database (SOSI)",
            "SOSI -> GML",
            "Egendefinert"});
            this.comboBox1.Location = new System.Drawing.Point(218, 27);
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.Size = new System.Drawing.Size(202, 21);
            this.comboBox1.TabIndex = 30;
            this.comboBox1.SelectedIndexChanged += new System.EventHandler(this.comboBox1_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(9, 30);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(175, 13);
            this.label1.TabIndex = 31;
            this.label1.Text = "Velg forhåndsutfylt mappingoppsett:";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(539, 240);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(147, 54);
            this.pictureBox1.TabIndex = 32;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.Click += new System.EventHandler(this.pictureBox1_Click);
            // 
            // btnHelp
            // 
            this.btnHelp.Location = new System.Drawing.Point(603, 194);
            this.btnHelp.Margin = new System.Windows.Forms.Padding(2);
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Size = new System.Drawing.Size(83, 25);
            this.btnHelp.TabIndex = 38;
            this.btnHelp.Text = "Hjelp";
            this.btnHelp.UseVisualStyleBackColor = true;
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // frmFME
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(698, 309);
            this.Controls.Add(this.btnHelp);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.comboBox1);
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btnLukk);
            this.Controls.Add(this.btnGenerer);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "frmFME";
            this.Text = "FME SchemaMapper";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.Button btnLukk;
		private System.Windows.Forms.Button btnGenerer;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.CheckBox chkSrcSpecialCharConversion;
        private System.Windows.Forms.ComboBox comboSrcTaggedValueName;
		private System.Windows.Forms.RadioButton radioSrcMapTaggedValue;
		private System.Windows.Forms.RadioButton radioSrcMapAlias;
		private System.Windows.Forms.RadioButton radioSrcMapName;
		private System.Windows.Forms.GroupBox groupBox4;
		private System.Windows.Forms.CheckBox chkSrcComplexTypeFlattened;
        private System.Windows.Forms.CheckBox chkDstComplexTypeFlattened;
        private System.Windows.Forms.CheckBox chkDstSpecialCharConversion;
        private System.Windows.Forms.ComboBox comboDstTaggedValueName;
        private System.Windows.Forms.RadioButton radioDstMapTaggedValue;
        private System.Windows.Forms.RadioButton radioDstMapAlias;
        private System.Windows.Forms.RadioButton radioDstMapName;
        private System.Windows.Forms.ComboBox comboBox1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Button btnHelp;
	}
}
