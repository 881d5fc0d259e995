namespace Selberix.EA.Tools
{
    partial class frmGeoSOSIProCompletionSettings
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
            this.groupBoxNonCompact = new System.Windows.Forms.GroupBox();
            this.checkBoxSelectAllGroupElements = new System.Windows.Forms.CheckBox();
            this.checkedListBoxUseNonCompact = new System.Windows.Forms.CheckedListBox();
            this.btnGenerate = new System.Windows.Forms.Button();
            this.labelTransliterateChars = new System.Windows.Forms.Label();
            this.comboBoxTransliteration = new System.Windows.Forms.ComboBox();
            this.groupBoxNonCompact.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxNonCompact
            // 
            this.groupBoxNonCompact.Controls.Add(this.checkBoxSelectAllGroupElements);
            this.groupBoxNonCompact.Controls.Add(this.checkedListBoxUseNonCompact);
            this.groupBoxNonCompact.Location = new System.Drawing.Point(12, 12);
            this.groupBoxNonCompact.Name = "groupBoxNonCompact";
            this.groupBoxNonCompact.Size = new System.Drawing.Size(404, 346);
            this.groupBoxNonCompact.TabIndex = 7;
            this.groupBoxNonCompact.TabStop = false;
            this.groupBoxNonCompact.Text = global::Selberix.EA.Tools.Properties.Resources.FormGeoSosiPro_GroupBoxApplyNonCompact;
            // 
            // checkBoxSelectAllGroupElements
            // 
            this.checkBoxSelectAllGroupElements.AutoSize = true;
            this.checkBoxSelectAllGroupElements.Location = new System.Drawing.Point(22, 34);
            this.checkBoxSelectAllGroupElements.Name = "checkBoxSelectAllGroupElements";
            this.checkBoxSelectAllGroupElements.Size = new System.Drawing.Size(87, 21);
            this.checkBoxSelectAllGroupElements.TabIndex = 6;
            this.checkBoxSelectAllGroupElements.Text = global::Selberix.EA.Tools.Properties.Resources.FormGeneral_SelectAll;
            this.checkBoxSelectAllGroupElements.UseVisualStyleBackColor = true;
            this.checkBoxSelectAllGroupElements.CheckedChanged += new System.EventHandler(this.checkBoxSelectAllGroupElements_CheckedChanged);
            // 
            // checkedListBoxUseNonCompact
            // 
            this.checkedListBoxUseNonCompact.FormattingEnabled = true;
            this.checkedListBoxUseNonCompact.Location = new System.Drawing.Point(22, 76);
            this.checkedListBoxUseNonCompact.Name = "checkedListBoxUseNonCompact";
            this.checkedListBoxUseNonCompact.Size = new System.Drawing.Size(293, 208);
            this.checkedListBoxUseNonCompact.TabIndex = 5;
            // 
            // btnGenerate
            // 
            this.btnGenerate.Location = new System.Drawing.Point(639, 374);
            this.btnGenerate.Name = "btnGenerate";
            this.btnGenerate.Size = new System.Drawing.Size(123, 49);
            this.btnGenerate.TabIndex = 8;
            this.btnGenerate.Text = global::Selberix.EA.Tools.Properties.Resources.FormGeneral_BtnGenerate;
            this.btnGenerate.UseVisualStyleBackColor = true;
            this.btnGenerate.Click += new System.EventHandler(this.button1_Click);
            // 
            // labelTransliterateChars
            // 
            this.labelTransliterateChars.AutoSize = true;
            this.labelTransliterateChars.Location = new System.Drawing.Point(435, 81);
            this.labelTransliterateChars.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelTransliterateChars.Name = "labelTransliterateChars";
            this.labelTransliterateChars.Size = new System.Drawing.Size(159, 17);
            this.labelTransliterateChars.TabIndex = 43;
            this.labelTransliterateChars.Text = global::Selberix.EA.Tools.Properties.Resources.FormPostGisTransliterateNorwegianCharacters;
            // 
            // comboBoxTransliteration
            // 
            this.comboBoxTransliteration.FormattingEnabled = true;
            this.comboBoxTransliteration.Location = new System.Drawing.Point(602, 78);
            this.comboBoxTransliteration.Margin = new System.Windows.Forms.Padding(4);
            this.comboBoxTransliteration.Name = "comboBoxTransliteration";
            this.comboBoxTransliteration.Size = new System.Drawing.Size(185, 24);
            this.comboBoxTransliteration.TabIndex = 44;
            // 
            // frmGeoSOSIProCompletionSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 450);
            this.Controls.Add(this.labelTransliterateChars);
            this.Controls.Add(this.comboBoxTransliteration);
            this.Controls.Add(this.btnGenerate);
            this.Controls.Add(this.groupBoxNonCompact);
            this.Name = "frmGeoSOSIProCompletionSettings";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = global::Selberix.EA.Tools.Properties.Resources.FormGeoSosiPro_FormTitleOptions;
            this.groupBoxNonCompact.ResumeLayout(false);
            this.groupBoxNonCompact.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
        private System.Windows.Forms.GroupBox groupBoxNonCompact;
        private System.Windows.Forms.CheckBox checkBoxSelectAllGroupElements;
        private System.Windows.Forms.CheckedListBox checkedListBoxUseNonCompact;
        private System.Windows.Forms.Button btnGenerate;
        private System.Windows.Forms.Label labelTransliterateChars;
        private System.Windows.Forms.ComboBox comboBoxTransliteration;
    }
}
