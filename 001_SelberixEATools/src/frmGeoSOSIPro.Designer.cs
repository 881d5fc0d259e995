namespace Selberix.EA.Tools
{
    partial class frmGeoSOSIPro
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
            this.btnGenerate = new System.Windows.Forms.Button();
            this.checkBoxValidateModel = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // btnGenerate
            // 
            this.btnGenerate.Location = new System.Drawing.Point(198, 27);
            this.btnGenerate.Name = "btnGenerate";
            this.btnGenerate.Size = new System.Drawing.Size(144, 42);
            this.btnGenerate.TabIndex = 0;
            this.btnGenerate.Text = global::Selberix.EA.Tools.Properties.Resources.FormGeoSosiPro_BtnBuildSosiModel;
            this.btnGenerate.UseVisualStyleBackColor = true;
            this.btnGenerate.Click += new System.EventHandler(this.btnGenerate_Click);
            // 
            // checkBoxValidateModel
            // 
            this.checkBoxValidateModel.AutoSize = true;
            this.checkBoxValidateModel.Checked = true;
            this.checkBoxValidateModel.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxValidateModel.Location = new System.Drawing.Point(36, 39);
            this.checkBoxValidateModel.Name = "checkBoxValidateModel";
            this.checkBoxValidateModel.Size = new System.Drawing.Size(123, 21);
            this.checkBoxValidateModel.TabIndex = 43;
            this.checkBoxValidateModel.Text = global::Selberix.EA.Tools.Properties.Resources.FormGeneral_OptionValidateModel;
            this.checkBoxValidateModel.UseVisualStyleBackColor = true;
            // 
            // frmGeoSOSIPro
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(384, 109);
            this.Controls.Add(this.checkBoxValidateModel);
            this.Controls.Add(this.btnGenerate);
            this.Name = "frmGeoSOSIPro";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = global::Selberix.EA.Tools.Properties.Resources.FormGeoSosiPro_FormTitleGenerate;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Button btnGenerate;
        private System.Windows.Forms.CheckBox checkBoxValidateModel;
    }
}
