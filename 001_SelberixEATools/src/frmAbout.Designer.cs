namespace Selberix.EA.Tools
{
    partial class frmAbout
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.Label labelDescription;
        private System.Windows.Forms.LinkLabel linkLabelMore;
        private System.Windows.Forms.TextBox txtLisens;
        private System.Windows.Forms.Label labelLicense;
        private System.Windows.Forms.Button btnLic;
        private System.Windows.Forms.TextBox txtLicTil;
        private System.Windows.Forms.Label labelLicensedTo;
        private System.Windows.Forms.Label lblVersjon;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.ComboBox comboBoxLanguages;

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

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmAbout));
            this.labelDescription = new System.Windows.Forms.Label();
            this.linkLabelMore = new System.Windows.Forms.LinkLabel();
            this.txtLisens = new System.Windows.Forms.TextBox();
            this.labelLicense = new System.Windows.Forms.Label();
            this.btnLic = new System.Windows.Forms.Button();
            this.txtLicTil = new System.Windows.Forms.TextBox();
            this.labelLicensedTo = new System.Windows.Forms.Label();
            this.lblVersjon = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.button1 = new System.Windows.Forms.Button();
            this.comboBoxLanguages = new System.Windows.Forms.ComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // labelDescription
            // 
            this.labelDescription.Location = new System.Drawing.Point(10, 7);
            this.labelDescription.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelDescription.Name = "labelDescription";
            this.labelDescription.Size = new System.Drawing.Size(362, 39);
            this.labelDescription.TabIndex = 0;
            this.labelDescription.Text = "GISTools for UML er en samling med verktøy for å effektivisere modelldrevet utvikling mot GIS.";
            // 
            // linkLabelMore
            // 
            this.linkLabelMore.AutoSize = true;
            this.linkLabelMore.Location = new System.Drawing.Point(9, 337);
            this.linkLabelMore.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.linkLabelMore.Name = "linkLabelMore";
            this.linkLabelMore.Size = new System.Drawing.Size(89, 13);
            this.linkLabelMore.TabIndex = 1;
            this.linkLabelMore.TabStop = true;
            this.linkLabelMore.Text = "Mer om verktøyet";
            this.linkLabelMore.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
            // 
            // txtLisens
            // 
            this.txtLisens.Location = new System.Drawing.Point(9, 118);
            this.txtLisens.Margin = new System.Windows.Forms.Padding(2);
            this.txtLisens.Multiline = true;
            this.txtLisens.Name = "txtLisens";
            this.txtLisens.Size = new System.Drawing.Size(364, 72);
            this.txtLisens.TabIndex = 3;
            // 
            // labelLicense
            // 
            this.labelLicense.AutoSize = true;
            this.labelLicense.Location = new System.Drawing.Point(9, 101);
            this.labelLicense.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelLicense.Name = "labelLicense";
            this.labelLicense.Size = new System.Drawing.Size(37, 13);
            this.labelLicense.TabIndex = 4;
            this.labelLicense.Text = "Lisens";
            // 
            // btnLic
            // 
            this.btnLic.Location = new System.Drawing.Point(280, 194);
            this.btnLic.Margin = new System.Windows.Forms.Padding(2);
            this.btnLic.Name = "btnLic";
            this.btnLic.Size = new System.Drawing.Size(92, 22);
            this.btnLic.TabIndex = 5;
            this.btnLic.Text = "Valider lisens";
            this.btnLic.UseVisualStyleBackColor = true;
            this.btnLic.Click += new System.EventHandler(this.btnLic_Click);
            // 
            // txtLicTil
            // 
            this.txtLicTil.Enabled = false;
            this.txtLicTil.Location = new System.Drawing.Point(9, 240);
            this.txtLicTil.Margin = new System.Windows.Forms.Padding(2);
            this.txtLicTil.Multiline = true;
            this.txtLicTil.Name = "txtLicTil";
            this.txtLicTil.Size = new System.Drawing.Size(364, 45);
            this.txtLicTil.TabIndex = 6;
            // 
            // labelLicensedTo
            // 
            this.labelLicensedTo.AutoSize = true;
            this.labelLicensedTo.Location = new System.Drawing.Point(9, 216);
            this.labelLicensedTo.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelLicensedTo.Name = "labelLicensedTo";
            this.labelLicensedTo.Size = new System.Drawing.Size(61, 13);
            this.labelLicensedTo.TabIndex = 7;
            this.labelLicensedTo.Text = "Lisensiert til";
            // 
            // lblVersjon
            // 
            this.lblVersjon.AutoSize = true;
            this.lblVersjon.Location = new System.Drawing.Point(9, 308);
            this.lblVersjon.Name = "lblVersjon";
            this.lblVersjon.Size = new System.Drawing.Size(45, 13);
            this.lblVersjon.TabIndex = 8;
            this.lblVersjon.Text = "Versjon:";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(225, 303);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(147, 54);
            this.pictureBox1.TabIndex = 34;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.Click += new System.EventHandler(this.pictureBox1_Click);
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(240, 61);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(132, 23);
            this.button1.TabIndex = 36;
            this.button1.Text = "Change language";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // comboBoxLanguages
            // 
            this.comboBoxLanguages.FormattingEnabled = true;
            this.comboBoxLanguages.Location = new System.Drawing.Point(93, 61);
            this.comboBoxLanguages.Name = "comboBoxLanguages";
            this.comboBoxLanguages.Size = new System.Drawing.Size(121, 21);
            this.comboBoxLanguages.TabIndex = 37;
            // 
            // frmAbout
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(393, 387);
            this.Controls.Add(this.comboBoxLanguages);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.lblVersjon);
            this.Controls.Add(this.labelLicensedTo);
            this.Controls.Add(this.txtLicTil);
            this.Controls.Add(this.btnLic);
            this.Controls.Add(this.labelLicense);
            this.Controls.Add(this.txtLisens);
            this.Controls.Add(this.linkLabelMore);
            this.Controls.Add(this.labelDescription);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "frmAbout";
            this.Text = "GISTools for UML";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmAbout_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
