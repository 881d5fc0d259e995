/*
 * A Windows Forms dialog that turns its checkboxes into ArcGISGeneratorSettings and runs the
 * UML-to-ArcGIS transformation on a BackgroundWorker against an EA repository. SetRep has to be
 * called before Generate is clicked, because the click handler, the validator and the worker all
 * read the stored repository. Generate first checks the library version. It can then validate the
 * selected package and ask whether to continue. Last, it passes the settings to the worker inside
 * an object array. The worker object is also handed to the transformation, and a progress report
 * of 100 turns the buttons back on.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using Selberix.EA.Tools.Properties;
using Selberix.GISTools.Generators;
using Selberix.GISTools.Generators.Validator;
using EA;

namespace Selberix.EA.Tools
{
    public class FrmArcGis : Form
    {
        /// <summary>
        /// Stays null until SetRep runs; btnGenerer_Click reads its LibraryVersion without a null
        /// check.
        /// </summary>
        private Repository _repository;
        private readonly BackgroundWorker _worker = new BackgroundWorker();

        private IContainer components;

        private CheckBox chSOSI;

        private Button btnLukk;

        private Button btnGenerer;

        private PictureBox pictureBox1;

        private CheckBox chkSynchronizableDataset;

        private StatusStrip statusStrip1;

        private ToolStripProgressBar progressBar1;

        private ToolStripStatusLabel lblStatus;

        private CheckBox chkRollenavnSomFremmednokkel;

        private CheckBox chAttributtMultiplisitet;

        private CheckBox chPrefixPåKomplekseAttributter;

        private CheckBox chTopo;

        private CheckBox cbSplittGeometriOgAttributter;
        private Button btnHelp;
        private CheckBox chValidateModel;

        /// <summary>
        /// Stores the reference that the validation step and the background transformation both use
        /// later.
        /// </summary>
        public void SetRep(Repository repository)
        {
            _repository = repository;
        }

        public FrmArcGis()
        {
            InitializeComponent();

            // ReportProgress throws InvalidOperationException unless WorkerReportsProgress is
            // true, and CancelAsync does the same unless WorkerSupportsCancellation is true.
            _worker.WorkerReportsProgress = true;
            _worker.WorkerSupportsCancellation = true;
            _worker.DoWork += KjorArcGisTransformasjon;
            _worker.ProgressChanged += UpdateWorkerProgress;
        }

        /// <summary>
        /// The worker is started from the UI thread, so this handler runs there and may touch the
        /// controls. A value above 100 is clamped because the progress bar's default Maximum is
        /// 100. For example, a report of 130 shows as 100.
        /// </summary>
        private void UpdateWorkerProgress(object sender, ProgressChangedEventArgs e)
        {
            if (e.ProgressPercentage > 100)
            {
                progressBar1.Value = 100;
            }
            else
            {
                progressBar1.Value = e.ProgressPercentage;
            }

            // A report with no message leaves the previous status text in place; any other
            // UserState is cast to string.
            if (e.UserState != null)
            {
                lblStatus.Text = (string) e.UserState;
            }

            // Only a report of exactly 100 turns the buttons back on, and KjorArcGisTransformasjon
            // sends that report when it finishes.
            if (e.ProgressPercentage == 100)
            {
                btnGenerer.Enabled = true;
                btnLukk.Enabled = true;
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread. The argument is the one-element object array built in
        /// btnGenerer_Click. If the transformation throws, the report of 100 is skipped and
        /// Generate stays disabled.
        /// </summary>
        private void KjorArcGisTransformasjon(object sender, DoWorkEventArgs e)
        {
            var arcGisGeneratorSettings = (ArcGISGeneratorSettings)(((object[])e.Argument)[0]);

            _worker.ReportProgress(0, Resources.ProgressMsg_started);

            var umlTilArcGisTransformasjon = new GeneratorSOSI_ArcGISTransformasjon(arcGisGeneratorSettings, _repository, _worker);
            umlTilArcGisTransformasjon.TransformerGMLUML_ArcGISUML();

            _worker.ReportProgress(100, Resources.ProgressMsg_finished);
        }

        private void btnGenerer_Click(object sender, EventArgs e)
        {
            // Repository libraries with a version below 1007 stop here with a message, and nothing
            // is started.
            if (_repository.LibraryVersion < 1007)
            {
                MessageBox.Show(string.Format(Resources.MsgArcGisTransform_VersionNumberMustBeAtLeast, "10.0.1007"));
                return;
            }

            // Validation runs only while the box is checked, which is its default. A failed check
            // continues only if the user answers Yes.
            if (chValidateModel.Checked && !ModelIsValid())
            {
                if (UserAbortsDueToInvalidModel())
                {
                    return;
                }
            }

            var generatorSettings = new ArcGISGeneratorSettings
            {
                UseSOSINamesAsFieldName = chSOSI.Checked,
                CreateSynchronizableDataset = chkSynchronizableDataset.Checked,
                UseRoleNameAsForeignKey = chkRollenavnSomFremmednokkel.Checked,
                AddPrefixOnComplexAttributes = chPrefixPåKomplekseAttributter.Checked,
                AddTopologyRules = chTopo.Checked,
                CreateObjectClassesForDatatypesWithMultiplicityGreaterThanOne = chAttributtMultiplisitet.Checked,
                SplitGeometryAndAttributesIntoSeparateClasses = cbSplittGeometriOgAttributter.Checked

            };

            // The transformation runs on the worker; reporting 100 enables Generate again.
            btnGenerer.Enabled = false;
            // RunWorkerAsync throws if the worker is already busy, so disabling Generate first
            // prevents a second start.
            _worker.RunWorkerAsync(new object[] { generatorSettings });
        }

        /// <summary>
        /// The constructor sets WorkerSupportsCancellation to true, so this branch is always taken.
        /// CancelAsync only sets CancellationPending, and the form closes right away without
        /// waiting for the worker.
        /// </summary>
        private void btnLukk_Click(object sender, EventArgs e)
        {
            if (_worker.WorkerSupportsCancellation)
            {
                // Cancel the asynchronous operation.
                _worker.CancelAsync();
            }

            Close();
        }

        private void pictureBox1_Click(object sender, EventArgs e)
        {
            Process.Start(new ProcessStartInfo("http://www.vendor.example/produkter/gistools-for-uml/"));
        }

        /// <summary>
        /// Checks the package currently selected in the repository tree. The product-spec check is
        /// skipped when SOSI names are chosen.
        /// </summary>
        private bool ModelIsValid()
        {
            var useAbstractClassesWhereApplicable = false;
            var skipCheckForProductSpec = chSOSI.Checked;

            var umlValidator = new UMLValidator(_repository, new ValidatorSettings(useAbstractClassesWhereApplicable, skipCheckForProductSpec, true));

            return umlValidator.IsValid(_repository.GetTreeSelectedPackage());
        }

        /// <summary>
        /// Returns true when the user answers No, which means the generation should not go ahead.
        /// </summary>
        private bool UserAbortsDueToInvalidModel()
        {
            var title = Resources.PromptValidateModelValidationFailed_PromptTitle;
            return MessageBox.Show(Resources.PromptValidateModelValidationFailed_PromptText,
                                   title,
                                   MessageBoxButtons.YesNo) == DialogResult.No;
        }

        private void btnHelp_Click(object sender, EventArgs e)
        {
            Process.Start(new ProcessStartInfo("https://wiki.vendor.example/wiki/display/gistools/ArcGIS+UML+mapping"));
        }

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmArcGis));
            this.chSOSI = new System.Windows.Forms.CheckBox();
            this.btnLukk = new System.Windows.Forms.Button();
            this.btnGenerer = new System.Windows.Forms.Button();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.chkSynchronizableDataset = new System.Windows.Forms.CheckBox();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.progressBar1 = new System.Windows.Forms.ToolStripProgressBar();
            this.lblStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.chkRollenavnSomFremmednokkel = new System.Windows.Forms.CheckBox();
            this.chAttributtMultiplisitet = new System.Windows.Forms.CheckBox();
            this.chPrefixPåKomplekseAttributter = new System.Windows.Forms.CheckBox();
            this.chTopo = new System.Windows.Forms.CheckBox();
            this.cbSplittGeometriOgAttributter = new System.Windows.Forms.CheckBox();
            this.btnHelp = new System.Windows.Forms.Button();
            this.chValidateModel = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // chSOSI
            // 
            this.chSOSI.AutoSize = true;
            this.chSOSI.Location = new System.Drawing.Point(21, 19);
            this.chSOSI.Margin = new System.Windows.Forms.Padding(2);
            this.chSOSI.Name = "chSOSI";
            this.chSOSI.Size = new System.Drawing.Size(167, 17);
            this.chSOSI.TabIndex = 9;
            this.chSOSI.Text = global::Selberix.EA.Tools.Properties.Resources.FormArcGis_UseSosiNameAsFieldName;
            this.chSOSI.UseVisualStyleBackColor = true;
            // 
            // btnLukk
            // 
            this.btnLukk.Location = new System.Drawing.Point(442, 62);
            this.btnLukk.Margin = new System.Windows.Forms.Padding(2);
            this.btnLukk.Name = "btnLukk";
            this.btnLukk.Size = new System.Drawing.Size(83, 25);
            this.btnLukk.TabIndex = 8;
            this.btnLukk.Text = global::Selberix.EA.Tools.Properties.Resources.FormGeneral_BtnClose;
            this.btnLukk.UseVisualStyleBackColor = true;
            this.btnLukk.Click += new System.EventHandler(this.btnLukk_Click);
            // 
            // btnGenerer
            // 
            this.btnGenerer.Location = new System.Drawing.Point(442, 33);
            this.btnGenerer.Margin = new System.Windows.Forms.Padding(2);
            this.btnGenerer.Name = "btnGenerer";
            this.btnGenerer.Size = new System.Drawing.Size(83, 25);
            this.btnGenerer.TabIndex = 7;
            this.btnGenerer.Text = global::Selberix.EA.Tools.Properties.Resources.FormGeneral_BtnGenerate;
            this.btnGenerer.UseVisualStyleBackColor = true;
            this.btnGenerer.Click += new System.EventHandler(this.btnGenerer_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(21, 188);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(147, 54);
            this.pictureBox1.TabIndex = 33;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.Click += new System.EventHandler(this.pictureBox1_Click);
            // 
            // chkSynchronizableDataset
            // 
            this.chkSynchronizableDataset.AutoSize = true;
            this.chkSynchronizableDataset.Location = new System.Drawing.Point(21, 41);
            this.chkSynchronizableDataset.Name = "chkSynchronizableDataset";
            this.chkSynchronizableDataset.Size = new System.Drawing.Size(261, 17);
            this.chkSynchronizableDataset.TabIndex = 36;
            this.chkSynchronizableDataset.Text = "Geosynkronisering: Create synchronizable dataset";
            this.chkSynchronizableDataset.UseVisualStyleBackColor = true;
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.progressBar1,
            this.lblStatus});
            this.statusStrip1.Location = new System.Drawing.Point(0, 245);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(538, 22);
            this.statusStrip1.TabIndex = 37;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // progressBar1
            // 
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(200, 16);
            // 
            // lblStatus
            // 
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(0, 17);
            // 
            // chkRollenavnSomFremmednokkel
            // 
            this.chkRollenavnSomFremmednokkel.AutoSize = true;
            this.chkRollenavnSomFremmednokkel.Location = new System.Drawing.Point(21, 64);
            this.chkRollenavnSomFremmednokkel.Name = "chkRollenavnSomFremmednokkel";
            this.chkRollenavnSomFremmednokkel.Size = new System.Drawing.Size(163, 17);
            this.chkRollenavnSomFremmednokkel.TabIndex = 38;
            this.chkRollenavnSomFremmednokkel.Text = global::Selberix.EA.Tools.Properties.Resources.FormArcGis_UseRoleNameAsForeignKey;
            this.chkRollenavnSomFremmednokkel.UseVisualStyleBackColor = true;
            // 
            // chAttributtMultiplisitet
            // 
            this.chAttributtMultiplisitet.AutoSize = true;
            this.chAttributtMultiplisitet.Checked = true;
            this.chAttributtMultiplisitet.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chAttributtMultiplisitet.Location = new System.Drawing.Point(21, 87);
            this.chAttributtMultiplisitet.Name = "chAttributtMultiplisitet";
            this.chAttributtMultiplisitet.Size = new System.Drawing.Size(388, 17);
            this.chAttributtMultiplisitet.TabIndex = 39;
            this.chAttributtMultiplisitet.Text = global::Selberix.EA.Tools.Properties.Resources.FormArcGis_CreateObjectClassForDatatypesWithMultiplicityGreaterThanOne;
            this.chAttributtMultiplisitet.UseVisualStyleBackColor = true;
            // 
            // chPrefixPåKomplekseAttributter
            // 
            this.chPrefixPåKomplekseAttributter.AutoSize = true;
            this.chPrefixPåKomplekseAttributter.Location = new System.Drawing.Point(21, 153);
            this.chPrefixPåKomplekseAttributter.Name = "chPrefixPåKomplekseAttributter";
            this.chPrefixPåKomplekseAttributter.Size = new System.Drawing.Size(249, 17);
            this.chPrefixPåKomplekseAttributter.TabIndex = 40;
            this.chPrefixPåKomplekseAttributter.Text = global::Selberix.EA.Tools.Properties.Resources.FormArcGis_AddPrefixToComplexAttributes;
            this.chPrefixPåKomplekseAttributter.UseVisualStyleBackColor = true;
            this.chPrefixPåKomplekseAttributter.Visible = false;
            // 
            // chTopo
            // 
            this.chTopo.AutoSize = true;
            this.chTopo.Location = new System.Drawing.Point(21, 107);
            this.chTopo.Name = "chTopo";
            this.chTopo.Size = new System.Drawing.Size(204, 17);
            this.chTopo.TabIndex = 41;
            this.chTopo.Text = global::Selberix.EA.Tools.Properties.Resources.FormArcGis_AddTopologyRulesForStereotypeTopology;
            this.chTopo.UseVisualStyleBackColor = true;
            // 
            // cbSplittGeometriOgAttributter
            // 
            this.cbSplittGeometriOgAttributter.AutoSize = true;
            this.cbSplittGeometriOgAttributter.Location = new System.Drawing.Point(21, 130);
            this.cbSplittGeometriOgAttributter.Name = "cbSplittGeometriOgAttributter";
            this.cbSplittGeometriOgAttributter.Size = new System.Drawing.Size(253, 17);
            this.cbSplittGeometriOgAttributter.TabIndex = 42;
            this.cbSplittGeometriOgAttributter.Text = global::Selberix.EA.Tools.Properties.Resources.FormArcGis_SplitGeometryAndAttributesToSeparateClasses;
            this.cbSplittGeometriOgAttributter.UseVisualStyleBackColor = true;
            // 
            // btnHelp
            // 
            this.btnHelp.Location = new System.Drawing.Point(442, 207);
            this.btnHelp.Margin = new System.Windows.Forms.Padding(2);
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Size = new System.Drawing.Size(83, 25);
            this.btnHelp.TabIndex = 65;
            this.btnHelp.Text = global::Selberix.EA.Tools.Properties.Resources.FormGeneral_BtnHelp;
            this.btnHelp.UseVisualStyleBackColor = true;
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // chValidateModel
            // 
            this.chValidateModel.AutoSize = true;
            this.chValidateModel.Checked = true;
            this.chValidateModel.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chValidateModel.Location = new System.Drawing.Point(442, 11);
            this.chValidateModel.Name = "chValidateModel";
            this.chValidateModel.Size = new System.Drawing.Size(91, 17);
            this.chValidateModel.TabIndex = 66;
            this.chValidateModel.Text = global::Selberix.EA.Tools.Properties.Resources.FormGeneral_OptionValidateModel;
            this.chValidateModel.UseVisualStyleBackColor = true;
            // 
            // FrmArcGis
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(538, 267);
            this.Controls.Add(this.chValidateModel);
            this.Controls.Add(this.btnHelp);
            this.Controls.Add(this.cbSplittGeometriOgAttributter);
            this.Controls.Add(this.chTopo);
            this.Controls.Add(this.chPrefixPåKomplekseAttributter);
            this.Controls.Add(this.chAttributtMultiplisitet);
            this.Controls.Add(this.chkRollenavnSomFremmednokkel);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.chkSynchronizableDataset);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.chSOSI);
            this.Controls.Add(this.btnLukk);
            this.Controls.Add(this.btnGenerer);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "FrmArcGis";
            this.Text = "ArcGIS transformation";
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

    }
}
