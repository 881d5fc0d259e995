/*
 * Validation dialog that checks the package selected in the repository tree against SOSI rules,
 * GML rules or both, as chosen by two checkboxes. It never checks database rules. SetRep must be
 * called before the validate button is used, because it supplies the repository.
 */
using System;
using System.Windows.Forms;
using Selberix.EA.Tools.Properties;
using Selberix.GISTools.Generators;
using Selberix.GISTools.Generators.Validator;
using EA;

namespace Selberix.EA.Tools
{
    public partial class frmValider : Form
    {
        private Repository Repository;

        public void SetRep(Repository rep)
        {
            Repository = rep;
        }

        public frmValider()
        {
            InitializeComponent();
        }

        #region Button methods

        private void chSchemalocation_CheckedChanged(object sender, EventArgs e)
        {

        }

        private void btnGenerer_Click(object sender, EventArgs e)
        {
            var validateSosiRules = chSOSI.Checked;
            var validateGmlRules = chGML.Checked;

            var validatorSettings = new ValidatorSettings(validateForGml: validateGmlRules, validateForSosi: validateSosiRules,
                validateForDatabase: false);
            var validator = new UMLValidator(Repository, validatorSettings);
            // The result of IsValid is not used. The message box reports only that validation has
            // finished, whatever the outcome, and then the form closes.
            validator.IsValid(Repository.GetTreeSelectedPackage());

            var messageBoxText = Resources.MsgValidateModelValidationCompleted_MsgText;
            var messageBoxTitle = Resources.MsgValidateModelValidationCompleted_MsgTitle;

            MessageBox.Show(messageBoxText, messageBoxTitle, MessageBoxButtons.OK);

            Close();
        }

        /// <summary>
        /// Both link handlers pass their address to the system, which opens it with its default
        /// handler, normally the web browser.
        /// </summary>
        private void pictureBox1_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start(
                new System.Diagnostics.ProcessStartInfo("http://www.vendor.example/produkter/gistools-for-uml/"));
        }

        /// <summary>
        /// The form has no title-bar control box, so this button and a finished validation are the
        /// only ways it closes.
        /// </summary>
        private void btnLukk_Click(object sender, EventArgs e)
        {
            Close();
        }
        #endregion

        private void btnHelp_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start(
                new System.Diagnostics.ProcessStartInfo(
                    "https://wiki.vendor.example/wiki/display/gistools/Valideringsregler"));
        }
    }
}
