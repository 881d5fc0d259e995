namespace Selberix.EA.Tools
{
    partial class frmGeoserver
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
            this.label1 = new System.Windows.Forms.Label();
            this.txtHost = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtPort = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtDatabase = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.txtBruker = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.txtPassord = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.txtSkjema = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.cbKoordinatsystem = new System.Windows.Forms.ComboBox();
            this.label8 = new System.Windows.Forms.Label();
            this.txtGmlIdPrefiks = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.txtGMLApplikasjonsskjema = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.txtGMLXmlns = new System.Windows.Forms.TextBox();
            this.txtGMLns = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.txtGeoserverDatadir = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.txtGeoserverUri = new System.Windows.Forms.TextBox();
            this.chSOSI = new System.Windows.Forms.CheckBox();
            this.chLokalid = new System.Windows.Forms.CheckBox();
            this.lblAdvarsel = new System.Windows.Forms.Label();
            this.btnGenerer = new System.Windows.Forms.Button();
            this.btnLukk = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(14, 29);
            this.label1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(124, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Host";
            // 
            // txtHost
            // 
            this.txtHost.Location = new System.Drawing.Point(142, 25);
            this.txtHost.Margin = new System.Windows.Forms.Padding(2);
            this.txtHost.Name = "txtHost";
            this.txtHost.Size = new System.Drawing.Size(248, 20);
            this.txtHost.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(14, 52);
            this.label2.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(124, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Port";
            // 
            // txtPort
            // 
            this.txtPort.Location = new System.Drawing.Point(142, 48);
            this.txtPort.Margin = new System.Windows.Forms.Padding(2);
            this.txtPort.Name = "txtPort";
            this.txtPort.Size = new System.Drawing.Size(248, 20);
            this.txtPort.TabIndex = 3;
            this.txtPort.Text = "5432";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(14, 75);
            this.label3.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(124, 13);
            this.label3.TabIndex = 4;
            this.label3.Text = "Database";
            // 
            // txtDatabase
            // 
            this.txtDatabase.Location = new System.Drawing.Point(142, 71);
            this.txtDatabase.Margin = new System.Windows.Forms.Padding(2);
            this.txtDatabase.Name = "txtDatabase";
            this.txtDatabase.Size = new System.Drawing.Size(248, 20);
            this.txtDatabase.TabIndex = 5;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(14, 98);
            this.label4.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(124, 13);
            this.label4.TabIndex = 6;
            this.label4.Text = "Bruker";
            // 
            // txtBruker
            // 
            this.txtBruker.Location = new System.Drawing.Point(142, 94);
            this.txtBruker.Margin = new System.Windows.Forms.Padding(2);
            this.txtBruker.Name = "txtBruker";
            this.txtBruker.Size = new System.Drawing.Size(248, 20);
            this.txtBruker.TabIndex = 7;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(14, 121);
            this.label5.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(124, 13);
            this.label5.TabIndex = 8;
            this.label5.Text = "Passord";
            // 
            // txtPassord
            // 
            this.txtPassord.Location = new System.Drawing.Point(142, 117);
            this.txtPassord.Margin = new System.Windows.Forms.Padding(2);
            this.txtPassord.Name = "txtPassord";
            this.txtPassord.PasswordChar = '*';
            this.txtPassord.Size = new System.Drawing.Size(248, 20);
            this.txtPassord.TabIndex = 9;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(14, 144);
            this.label6.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(124, 13);
            this.label6.TabIndex = 10;
            this.label6.Text = "Databaseskjema";
            // 
            // txtSkjema
            // 
            this.txtSkjema.Location = new System.Drawing.Point(142, 140);
            this.txtSkjema.Margin = new System.Windows.Forms.Padding(2);
            this.txtSkjema.Name = "txtSkjema";
            this.txtSkjema.Size = new System.Drawing.Size(248, 20);
            this.txtSkjema.TabIndex = 11;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(14, 167);
            this.label7.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(124, 13);
            this.label7.TabIndex = 12;
            this.label7.Text = "Koordinatsystem";
            // 
            // cbKoordinatsystem
            // 
            this.cbKoordinatsystem.FormattingEnabled = true;
            this.cbKoordinatsystem.Location = new System.Drawing.Point(142, 163);
            this.cbKoordinatsystem.Margin = new System.Windows.Forms.Padding(2);
            this.cbKoordinatsystem.Name = "cbKoordinatsystem";
            this.cbKoordinatsystem.Size = new System.Drawing.Size(248, 21);
            this.cbKoordinatsystem.TabIndex = 13;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(14, 190);
            this.label8.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(124, 13);
            this.label8.TabIndex = 14;
            this.label8.Text = "Gml Id prefiks";
            // 
            // txtGmlIdPrefiks
            // 
            this.txtGmlIdPrefiks.Location = new System.Drawing.Point(142, 186);
            this.txtGmlIdPrefiks.Margin = new System.Windows.Forms.Padding(2);
            this.txtGmlIdPrefiks.Name = "txtGmlIdPrefiks";
            this.txtGmlIdPrefiks.Size = new System.Drawing.Size(248, 20);
            this.txtGmlIdPrefiks.TabIndex = 15;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(14, 213);
            this.label9.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(124, 13);
            this.label9.TabIndex = 16;
            this.label9.Text = "GML applikasjonsskjema";
            // 
            // txtGMLApplikasjonsskjema
            // 
            this.txtGMLApplikasjonsskjema.Location = new System.Drawing.Point(142, 209);
            this.txtGMLApplikasjonsskjema.Margin = new System.Windows.Forms.Padding(2);
            this.txtGMLApplikasjonsskjema.Name = "txtGMLApplikasjonsskjema";
            this.txtGMLApplikasjonsskjema.Size = new System.Drawing.Size(248, 20);
            this.txtGMLApplikasjonsskjema.TabIndex = 17;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(14, 236);
            this.label10.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(124, 13);
            this.label10.TabIndex = 18;
            this.label10.Text = "GML navnerom";
            // 
            // txtGMLXmlns
            // 
            this.txtGMLXmlns.Enabled = false;
            this.txtGMLXmlns.Location = new System.Drawing.Point(142, 232);
            this.txtGMLXmlns.Margin = new System.Windows.Forms.Padding(2);
            this.txtGMLXmlns.Name = "txtGMLXmlns";
            this.txtGMLXmlns.ReadOnly = true;
            this.txtGMLXmlns.Size = new System.Drawing.Size(42, 20);
            this.txtGMLXmlns.TabIndex = 19;
            // 
            // txtGMLns
            // 
            this.txtGMLns.Enabled = false;
            this.txtGMLns.Location = new System.Drawing.Point(186, 232);
            this.txtGMLns.Margin = new System.Windows.Forms.Padding(2);
            this.txtGMLns.Name = "txtGMLns";
            this.txtGMLns.ReadOnly = true;
            this.txtGMLns.Size = new System.Drawing.Size(204, 20);
            this.txtGMLns.TabIndex = 20;
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(14, 259);
            this.label11.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(124, 13);
            this.label11.TabIndex = 21;
            this.label11.Text = "Geoserver datakatalog";
            // 
            // txtGeoserverDatadir
            // 
            this.txtGeoserverDatadir.Location = new System.Drawing.Point(142, 255);
            this.txtGeoserverDatadir.Margin = new System.Windows.Forms.Padding(2);
            this.txtGeoserverDatadir.Name = "txtGeoserverDatadir";
            this.txtGeoserverDatadir.Size = new System.Drawing.Size(248, 20);
            this.txtGeoserverDatadir.TabIndex = 22;
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(14, 282);
            this.label12.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(124, 13);
            this.label12.TabIndex = 23;
            this.label12.Text = "Geoserver URI";
            // 
            // txtGeoserverUri
            // 
            this.txtGeoserverUri.Location = new System.Drawing.Point(142, 278);
            this.txtGeoserverUri.Margin = new System.Windows.Forms.Padding(2);
            this.txtGeoserverUri.Name = "txtGeoserverUri";
            this.txtGeoserverUri.Size = new System.Drawing.Size(248, 20);
            this.txtGeoserverUri.TabIndex = 24;
            // 
            // chSOSI
            // 
            this.chSOSI.AutoSize = true;
            this.chSOSI.Location = new System.Drawing.Point(141, 301);
            this.chSOSI.Margin = new System.Windows.Forms.Padding(2);
            this.chSOSI.Name = "chSOSI";
            this.chSOSI.Size = new System.Drawing.Size(195, 17);
            this.chSOSI.TabIndex = 25;
            this.chSOSI.Text = "Det er brukt SOSI navn i databasen";
            this.chSOSI.UseVisualStyleBackColor = true;
            // 
            // chLokalid
            // 
            this.chLokalid.AutoSize = true;
            this.chLokalid.Location = new System.Drawing.Point(141, 322);
            this.chLokalid.Margin = new System.Windows.Forms.Padding(2);
            this.chLokalid.Name = "chLokalid";
            this.chLokalid.Size = new System.Drawing.Size(138, 17);
            this.chLokalid.TabIndex = 26;
            this.chLokalid.Text = "Bruk lokalid i gml id";
            this.chLokalid.UseVisualStyleBackColor = true;
            // 
            // lblAdvarsel
            // 
            this.lblAdvarsel.AutoSize = true;
            this.lblAdvarsel.Location = new System.Drawing.Point(14, 347);
            this.lblAdvarsel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblAdvarsel.Name = "lblAdvarsel";
            this.lblAdvarsel.Size = new System.Drawing.Size(470, 13);
            this.lblAdvarsel.TabIndex = 27;
            this.lblAdvarsel.Text = "NB: Katalogen workspaces\\<navnerom> i datakatalogen slettes før filene skrives.";
            // 
            // btnGenerer
            // 
            this.btnGenerer.Location = new System.Drawing.Point(401, 25);
            this.btnGenerer.Margin = new System.Windows.Forms.Padding(2);
            this.btnGenerer.Name = "btnGenerer";
            this.btnGenerer.Size = new System.Drawing.Size(83, 25);
            this.btnGenerer.TabIndex = 28;
            this.btnGenerer.Text = "Generer";
            this.btnGenerer.UseVisualStyleBackColor = true;
            this.btnGenerer.Click += new System.EventHandler(this.btnGenerer_Click);
            // 
            // btnLukk
            // 
            this.btnLukk.Location = new System.Drawing.Point(401, 54);
            this.btnLukk.Margin = new System.Windows.Forms.Padding(2);
            this.btnLukk.Name = "btnLukk";
            this.btnLukk.Size = new System.Drawing.Size(83, 25);
            this.btnLukk.TabIndex = 29;
            this.btnLukk.Text = "Lukk";
            this.btnLukk.UseVisualStyleBackColor = true;
            this.btnLukk.Click += new System.EventHandler(this.btnLukk_Click);
            // 
            // frmGeoserver
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(489, 377);
            this.Controls.Add(this.btnLukk);
            this.Controls.Add(this.btnGenerer);
            this.Controls.Add(this.lblAdvarsel);
            this.Controls.Add(this.chLokalid);
            this.Controls.Add(this.chSOSI);
            this.Controls.Add(this.txtGeoserverUri);
            this.Controls.Add(this.label12);
            this.Controls.Add(this.txtGeoserverDatadir);
            this.Controls.Add(this.label11);
            this.Controls.Add(this.txtGMLns);
            this.Controls.Add(this.txtGMLXmlns);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.txtGMLApplikasjonsskjema);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.txtGmlIdPrefiks);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.cbKoordinatsystem);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.txtSkjema);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.txtPassord);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.txtBruker);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.txtDatabase);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.txtPort);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txtHost);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "frmGeoserver";
            this.Text = "Geoserver app-schema mapping";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtHost;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtPort;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtDatabase;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txtBruker;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox txtPassord;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox txtSkjema;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.ComboBox cbKoordinatsystem;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox txtGmlIdPrefiks;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox txtGMLApplikasjonsskjema;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.TextBox txtGMLXmlns;
        private System.Windows.Forms.TextBox txtGMLns;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.TextBox txtGeoserverDatadir;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.TextBox txtGeoserverUri;
        private System.Windows.Forms.CheckBox chSOSI;
        private System.Windows.Forms.CheckBox chLokalid;
        private System.Windows.Forms.Label lblAdvarsel;
        private System.Windows.Forms.Button btnGenerer;
        private System.Windows.Forms.Button btnLukk;
    }
}
