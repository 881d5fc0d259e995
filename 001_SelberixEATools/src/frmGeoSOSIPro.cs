/*
 * Dialog that can first validate the package selected in the repository tree. It then builds a
 * SOSI object-type structure from the repository and passes that structure to a
 * completion-settings form, which it shows before closing itself. Setup must be called after
 * construction and before any click, because the click handler uses the repository and logger it
 * stores.
 */
using System;
using System.Windows.Forms;
using Selberix.EA.Tools.Properties;
using Selberix.GISTools.Generators;
using Selberix.GISTools.Generators.Validator;
using Selberix.Kartverket.SOSI.Model;
using EA;

namespace Selberix.EA.Tools
{
    public partial class frmGeoSOSIPro : Form
    {
        private Repository _repository;
        private RepositoryLogger _repositoryLogger;

        public frmGeoSOSIPro()
        {
            InitializeComponent();
        }

        public void Setup(Repository rep)
        {
            _repository = rep;
            _repositoryLogger = new RepositoryLogger(_repository);
            ShowLoggerOutputTab();
        }

        private void btnGenerate_Click(object sender, EventArgs e)
        {
            btnGenerate.Enabled = false;

            // The order matters: validation runs only when the box is checked, and the user is
            // asked only when validation fails. Answering No re-enables the button and stops here,
            // while Yes carries on with an invalid model.
            if (checkBoxValidateModel.Checked && !ModelIsValid() && UserAbortsDueToInvalidModel())
            {
                btnGenerate.Enabled = true;
                return;
            }

            // Start generating SOSI model structure
            _repositoryLogger.Log(Resources.GeoSosiProLogMessageBuildSosiModelStart);
            var objectTypes = new Sosimodell(_repository).ByggObjektstruktur();
            _repositoryLogger.Log(Resources.GeoSosiProLogMessageBuildSosiModelFinish);
            // Finished

            var geoSosiProOptionsDialog = new frmGeoSOSIProCompletionSettings();
            geoSosiProOptionsDialog.Setup(_repository, objectTypes);

            geoSosiProOptionsDialog.Show();

            // The next form is shown without an owner, so this form can close while that one stays
            // open.
            Close();
        }

        private void ShowLoggerOutputTab()
        {
            _repository.EnsureOutputVisible("System");
        }

        private bool ModelIsValid()
        {
            // Checks SOSI and database rules but not GML rules.
            var validatorSettings = new ValidatorSettings(validateForGml: false, validateForSosi: true, validateForDatabase: true);
            var validator = new UMLValidator(_repository, validatorSettings);
            return validator.IsValid(_repository.GetTreeSelectedPackage());
        }

        private bool UserAbortsDueToInvalidModel()
        {
            var messageBoxTitle = Resources.MsgValidateModelValidationCompleted_MsgTitle;
            var messageBoxText = Resources.PromptValidateModelValidationFailed_PromptText;
            var result = MessageBox.Show(messageBoxText, messageBoxTitle, MessageBoxButtons.YesNo);

            return result == DialogResult.No;
        }
    }
}
