/*
 * Dialog for two validation options kept in application settings: the constructor loads
 * ValiderSOSISyntaks and ValiderGeosynkregler into the checkboxes, Bruk writes them back and
 * saves, and Lukk closes without writing anything.
 */
using Microsoft.Win32;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Selberix.EA.Tools
{
    public class frmValideringsliste : Form
    {
        public frmValideringsliste()
        {
            InitializeComponent();
            chSOSI.Checked = Properties.Settings.Default.ValiderSOSISyntaks;            
            chGeosynk.Checked = Properties.Settings.Default.ValiderGeosynkregler;
        }

        private void btnGenerer_Click(object sender, EventArgs e)
        {
            Properties.Settings.Default.ValiderSOSISyntaks = chSOSI.Checked;
            Properties.Settings.Default.ValiderGeosynkregler = chGeosynk.Checked;


            // Save persists the values so a later session starts from them; without it the change
            // lasts only until the process ends.
            Properties.Settings.Default.Save();
            Close();
        }

        private void btnLukk_Click(object sender, EventArgs e)
        {
            Close();
        }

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
            this.chSOSI = new System.Windows.Forms.CheckBox();
            this.chGeosynk = new System.Windows.Forms.CheckBox();
            this.btnLukk = new System.Windows.Forms.Button();
            this.btnGenerer = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // chSOSI
            // 
            this.chSOSI.AutoSize = true;
            this.chSOSI.Location = new System.Drawing.Point(40, 29);
            this.chSOSI.Name = "chSOSI";
            this.chSOSI.Size = new System.Drawing.Size(145, 17);
            this.chSOSI.TabIndex = 0;
            this.chSOSI.Text = "Valider ihht SOSI syntaks";
            this.chSOSI.UseVisualStyleBackColor = true;
            // 
            // chGeosynk
            // 
            this.chGeosynk.AutoSize = true;
            this.chGeosynk.Location = new System.Drawing.Point(40, 53);
            this.chGeosynk.Name = "chGeosynk";
            this.chGeosynk.Size = new System.Drawing.Size(197, 17);
            this.chGeosynk.TabIndex = 1;
            this.chGeosynk.Text = "Valider ihht Geosynkronisering regler";
            this.chGeosynk.UseVisualStyleBackColor = true;
            // 
            // btnLukk
            // 
            this.btnLukk.Location = new System.Drawing.Point(284, 55);
            this.btnLukk.Margin = new System.Windows.Forms.Padding(2);
            this.btnLukk.Name = "btnLukk";
            this.btnLukk.Size = new System.Drawing.Size(66, 25);
            this.btnLukk.TabIndex = 7;
            this.btnLukk.Text = "Lukk";
            this.btnLukk.UseVisualStyleBackColor = true;
            this.btnLukk.Click += new System.EventHandler(this.btnLukk_Click);
            // 
            // btnGenerer
            // 
            this.btnGenerer.Location = new System.Drawing.Point(284, 21);
            this.btnGenerer.Margin = new System.Windows.Forms.Padding(2);
            this.btnGenerer.Name = "btnGenerer";
            this.btnGenerer.Size = new System.Drawing.Size(66, 25);
            this.btnGenerer.TabIndex = 6;
            this.btnGenerer.Text = "Bruk";
            this.btnGenerer.UseVisualStyleBackColor = true;
            this.btnGenerer.Click += new System.EventHandler(this.btnGenerer_Click);
            // 
            // frmValideringsliste
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(361, 131);
            this.Controls.Add(this.btnLukk);
            this.Controls.Add(this.btnGenerer);
            this.Controls.Add(this.chGeosynk);
            this.Controls.Add(this.chSOSI);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "frmValideringsliste";
            this.Text = "Validering av modell";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.CheckBox chSOSI;
        private System.Windows.Forms.CheckBox chGeosynk;
        private System.Windows.Forms.Button btnLukk;
        private System.Windows.Forms.Button btnGenerer;
    }
}
