namespace Selberix.EA.Tools
{
    partial class frmDeegree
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

        private void InitializeComponent()
        {
            this.txtGMLXmlns = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.txtGMLns = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.txtGMLApplikasjonsskjema = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.txtGmlIdPrefiks = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.txtDatabase = new System.Windows.Forms.TextBox();
            this.chSOSI = new System.Windows.Forms.CheckBox();
            this.btnLukk = new System.Windows.Forms.Button();
            this.btnGenerer = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.cbKoordinatsystem = new System.Windows.Forms.ComboBox();
            this.txtSkjema = new System.Windows.Forms.TextBox();
            this.txtResult = new System.Windows.Forms.TextBox();
            this.chLokalid = new System.Windows.Forms.CheckBox();
            this.btnHelp = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.comboBoxTransliteration = new System.Windows.Forms.ComboBox();
            this.chgeosynk = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // txtGMLXmlns
            // 
            this.txtGMLXmlns.Enabled = false;
            this.txtGMLXmlns.Location = new System.Drawing.Point(141, 166);
            this.txtGMLXmlns.Margin = new System.Windows.Forms.Padding(2);
            this.txtGMLXmlns.Name = "txtGMLXmlns";
            this.txtGMLXmlns.ReadOnly = true;
            this.txtGMLXmlns.Size = new System.Drawing.Size(42, 20);
            this.txtGMLXmlns.TabIndex = 61;
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(14, 168);
            this.label12.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(80, 13);
            this.label12.TabIndex = 60;
            this.label12.Text = "GML navnerom";
            // 
            // txtGMLns
            // 
            this.txtGMLns.Enabled = false;
            this.txtGMLns.Location = new System.Drawing.Point(185, 166);
            this.txtGMLns.Margin = new System.Windows.Forms.Padding(2);
            this.txtGMLns.Name = "txtGMLns";
            this.txtGMLns.ReadOnly = true;
            this.txtGMLns.Size = new System.Drawing.Size(204, 20);
            this.txtGMLns.TabIndex = 59;
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(14, 122);
            this.label11.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(124, 13);
            this.label11.TabIndex = 58;
            this.label11.Text = "GML applikasjonsskjema";
            // 
            // txtGMLApplikasjonsskjema
            // 
            this.txtGMLApplikasjonsskjema.Location = new System.Drawing.Point(142, 118);
            this.txtGMLApplikasjonsskjema.Margin = new System.Windows.Forms.Padding(2);
            this.txtGMLApplikasjonsskjema.Name = "txtGMLApplikasjonsskjema";
            this.txtGMLApplikasjonsskjema.Size = new System.Drawing.Size(248, 20);
            this.txtGMLApplikasjonsskjema.TabIndex = 57;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(14, 99);
            this.label8.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(71, 13);
            this.label8.TabIndex = 56;
            this.label8.Text = "Gml Id prefiks";
            // 
            // txtGmlIdPrefiks
            // 
            this.txtGmlIdPrefiks.Location = new System.Drawing.Point(142, 95);
            this.txtGmlIdPrefiks.Margin = new System.Windows.Forms.Padding(2);
            this.txtGmlIdPrefiks.Name = "txtGmlIdPrefiks";
            this.txtGmlIdPrefiks.Size = new System.Drawing.Size(248, 20);
            this.txtGmlIdPrefiks.TabIndex = 55;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(14, 29);
            this.label5.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(87, 13);
            this.label5.TabIndex = 54;
            this.label5.Text = "Databasekobling";
            // 
            // txtDatabase
            // 
            this.txtDatabase.Location = new System.Drawing.Point(142, 25);
            this.txtDatabase.Margin = new System.Windows.Forms.Padding(2);
            this.txtDatabase.Name = "txtDatabase";
            this.txtDatabase.Size = new System.Drawing.Size(248, 20);
            this.txtDatabase.TabIndex = 53;
            // 
            // chSOSI
            // 
            this.chSOSI.AutoSize = true;
            this.chSOSI.Location = new System.Drawing.Point(141, 188);
            this.chSOSI.Margin = new System.Windows.Forms.Padding(2);
            this.chSOSI.Name = "chSOSI";
            this.chSOSI.Size = new System.Drawing.Size(195, 17);
            this.chSOSI.TabIndex = 52;
            this.chSOSI.Text = "Det er brukt SOSI navn i databasen";
            this.chSOSI.UseVisualStyleBackColor = true;
            // 
            // btnLukk
            // 
            this.btnLukk.Location = new System.Drawing.Point(401, 54);
            this.btnLukk.Margin = new System.Windows.Forms.Padding(2);
            this.btnLukk.Name = "btnLukk";
            this.btnLukk.Size = new System.Drawing.Size(83, 25);
            this.btnLukk.TabIndex = 51;
            this.btnLukk.Text = "Lukk";
            this.btnLukk.UseVisualStyleBackColor = true;
            this.btnLukk.Click += new System.EventHandler(this.btnLukk_Click);
            // 
            // btnGenerer
            // 
            this.btnGenerer.Location = new System.Drawing.Point(401, 25);
            this.btnGenerer.Margin = new System.Windows.Forms.Padding(2);
            this.btnGenerer.Name = "btnGenerer";
            this.btnGenerer.Size = new System.Drawing.Size(83, 25);
            this.btnGenerer.TabIndex = 50;
            this.btnGenerer.Text = "Generer";
            this.btnGenerer.UseVisualStyleBackColor = true;
            this.btnGenerer.Click += new System.EventHandler(this.btnGenerer_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(14, 75);
            this.label2.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(84, 13);
            this.label2.TabIndex = 49;
            this.label2.Text = "Koordinatsystem";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(14, 52);
            this.label1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(86, 13);
            this.label1.TabIndex = 48;
            this.label1.Text = "Databaseskjema";
            // 
            // cbKoordinatsystem
            // 
            this.cbKoordinatsystem.FormattingEnabled = true;
            this.cbKoordinatsystem.Location = new System.Drawing.Point(142, 71);
            this.cbKoordinatsystem.Margin = new System.Windows.Forms.Padding(2);
            this.cbKoordinatsystem.Name = "cbKoordinatsystem";
            this.cbKoordinatsystem.Size = new System.Drawing.Size(248, 21);
            this.cbKoordinatsystem.TabIndex = 47;
            // 
            // txtSkjema
            // 
            this.txtSkjema.Location = new System.Drawing.Point(142, 48);
            this.txtSkjema.Margin = new System.Windows.Forms.Padding(2);
            this.txtSkjema.Name = "txtSkjema";
            this.txtSkjema.Size = new System.Drawing.Size(248, 20);
            this.txtSkjema.TabIndex = 46;
            // 
            // txtResult
            // 
            this.txtResult.Location = new System.Drawing.Point(9, 286);
            this.txtResult.Margin = new System.Windows.Forms.Padding(2);
            this.txtResult.Multiline = true;
            this.txtResult.Name = "txtResult";
            this.txtResult.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtResult.Size = new System.Drawing.Size(475, 251);
            this.txtResult.TabIndex = 62;
            // 
            // chLokalid
            // 
            this.chLokalid.AutoSize = true;
            this.chLokalid.Location = new System.Drawing.Point(141, 209);
            this.chLokalid.Margin = new System.Windows.Forms.Padding(2);
            this.chLokalid.Name = "chLokalid";
            this.chLokalid.Size = new System.Drawing.Size(138, 17);
            this.chLokalid.TabIndex = 63;
            this.chLokalid.Text = "Bruk lokalid som nøkkel";
            this.chLokalid.UseVisualStyleBackColor = true;
            // 
            // btnHelp
            // 
            this.btnHelp.Location = new System.Drawing.Point(401, 226);
            this.btnHelp.Margin = new System.Windows.Forms.Padding(2);
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Size = new System.Drawing.Size(83, 25);
            this.btnHelp.TabIndex = 64;
            this.btnHelp.Text = "Hjelp";
            this.btnHelp.UseVisualStyleBackColor = true;
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(14, 142);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(84, 13);
            this.label3.TabIndex = 66;
            this.label3.Text = "Oversett æ, ø, å";
            // 
            // comboBoxTransliteration
            // 
            this.comboBoxTransliteration.FormattingEnabled = true;
            this.comboBoxTransliteration.Location = new System.Drawing.Point(142, 140);
            this.comboBoxTransliteration.Name = "comboBoxTransliteration";
            this.comboBoxTransliteration.Size = new System.Drawing.Size(248, 21);
            this.comboBoxTransliteration.TabIndex = 65;
            // 
            // chgeosynk
            // 
            this.chgeosynk.AutoSize = true;
            this.chgeosynk.Location = new System.Drawing.Point(141, 231);
            this.chgeosynk.Margin = new System.Windows.Forms.Padding(2);
            this.chgeosynk.Name = "chgeosynk";
            this.chgeosynk.Size = new System.Drawing.Size(200, 17);
            this.chgeosynk.TabIndex = 67;
            this.chgeosynk.Text = "Formater gml id for geosynkronisering";
            this.chgeosynk.UseVisualStyleBackColor = true;
            // 
            // frmDeegree
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(489, 548);
            this.Controls.Add(this.chgeosynk);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.comboBoxTransliteration);
            this.Controls.Add(this.btnHelp);
            this.Controls.Add(this.chLokalid);
            this.Controls.Add(this.txtResult);
            this.Controls.Add(this.txtGMLXmlns);
            this.Controls.Add(this.label12);
            this.Controls.Add(this.txtGMLns);
            this.Controls.Add(this.label11);
            this.Controls.Add(this.txtGMLApplikasjonsskjema);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.txtGmlIdPrefiks);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.txtDatabase);
            this.Controls.Add(this.chSOSI);
            this.Controls.Add(this.btnLukk);
            this.Controls.Add(this.btnGenerer);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cbKoordinatsystem);
            this.Controls.Add(this.txtSkjema);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "frmDeegree";
            this.Text = "Deegree mapping";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.TextBox txtGMLXmlns;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.TextBox txtGMLns;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.TextBox txtGMLApplikasjonsskjema;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox txtGmlIdPrefiks;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox txtDatabase;
        private System.Windows.Forms.CheckBox chSOSI;
        private System.Windows.Forms.Button btnLukk;
        private System.Windows.Forms.Button btnGenerer;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cbKoordinatsystem;
        private System.Windows.Forms.TextBox txtSkjema;
        private System.Windows.Forms.TextBox txtResult;
        private System.Windows.Forms.CheckBox chLokalid;
        private System.Windows.Forms.Button btnHelp;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox comboBoxTransliteration;
        private System.Windows.Forms.CheckBox chgeosynk;
    }
}
