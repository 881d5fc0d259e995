using System;
using System.Diagnostics;
using Selberix.GISTools.CryptoLicensing;
using System.Windows.Forms;
using Selberix.EA.Tools.Properties;
using System.Collections.Generic;

namespace Selberix.EA.Tools
{
    public partial class frmAbout : Form
    {
        /// <summary>
        /// Validates license.
        /// </summary>
        private CryptoLicense license;

        /// <summary>
        /// Validation key for finding recipient of project license.
        /// </summary>
        /// <remarks>Should match the validation key used to create a product license.</remarks>
        private string validationKey = "YOUR_LICENSE_VALIDATION_KEY";

        /// <summary>
        /// Initializes a new instance of the <see cref="frmAbout"/> class.
        /// </summary>
        public frmAbout()
        {
            this.InitializeComponent();
            // Runs after InitializeComponent so resource texts replace the designer defaults.
            LocalizeForm();
            this.txtLisens.Text = Settings.Default.Lisens;
            this.license = new CryptoLicense(Settings.Default.Lisens, this.validationKey);
            // Filled from the saved key at open; it is refreshed only when a newly entered key
            // validates.
            txtLicTil.Text = license.UserData;

            comboBoxLanguages.DataSource = new List<dynamic>
            {
                new { Name = "Norsk", LanguageCode = "nb-NO" },
                new { Name = "English", LanguageCode = "en-US" }
            };
            // These names must match the anonymous type's property names, which are looked up by
            // name.
            comboBoxLanguages.DisplayMember = "Name";
            comboBoxLanguages.ValueMember = "LanguageCode";

            // Set after ValueMember, so the saved code is matched against LanguageCode.
            comboBoxLanguages.SelectedValue = Settings.Default.Language;
        }

        /// <summary>
        /// Handles the FormClosing event of the frmAbout control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.FormClosingEventArgs"/> instance containing the event data.</param>
        private void frmAbout_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            //Spara lisensnøkkel                                   
            Settings.Default.Lisens = txtLisens.Text;
            // Saved on every close, whether or not the text ever passed validation; the
            // constructor reads it back on the next open.
            Settings.Default.Save();
        }

        /// <summary>
        /// Handles the Click event of the btnLic control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void btnLic_Click(object sender, EventArgs e)
        {
            // Status is read after the new code is assigned, so it reflects the text just entered.
            this.license.LicenseCode = this.txtLisens.Text;

            if (license.Status != LicenseStatus.Valid)
            {
                MessageBox.Show(FrmAboutResources.LicenseValidationFailedMessage);
                // On failure the licensed-to box keeps its previous value.
                return;
            }

            MessageBox.Show(FrmAboutResources.LicenseValidationOkMessage);

            this.txtLicTil.Text = this.license.UserData;
        }

        /// <summary>
        /// Handles the LinkClicked event of the linkLabel1 control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.LinkLabelLinkClickedEventArgs"/> instance containing the event data.</param>
        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Process.Start("http://www.producer.example/produkter/gistools-for-uml/");
        }

        /// <summary>
        /// Handles the Click event of the pictureBox1 control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void pictureBox1_Click(object sender, EventArgs e)
        {
            Process.Start("http://www.producer.example/produkter/gistools-for-uml/");
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // The cast holds because ValueMember yields the string LanguageCode.
            Settings.Default.Language = (string)comboBoxLanguages.SelectedValue;

            Main.SetCurrentLanguage();

            // Close raises FormClosing, whose Save also persists the language just set, since
            // nothing is saved here.
            this.Close();
        }

        private void LocalizeForm()
        {
            var version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();

            button1.Text = FrmAboutResources.ButtonChangeLanguageText;
            btnLic.Text = FrmAboutResources.ButtonValidateLicenseText;
            labelDescription.Text = FrmAboutResources.LabelDescriptionText;
            labelLicensedTo.Text = FrmAboutResources.LabelLicensedToText;
            labelLicense.Text = FrmAboutResources.LabelLicenseText;
            lblVersjon.Text = string.Format(FrmAboutResources.LabelVersionText, version);
            linkLabelMore.Text = FrmAboutResources.LinkLabelMoreText;
        }
    }
}
