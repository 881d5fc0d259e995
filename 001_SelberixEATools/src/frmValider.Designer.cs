namespace Selberix.EA.Tools
{
    partial class frmValider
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
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(frmValider));
            this.chGML = new System.Windows.Forms.CheckBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.chSOSI = new System.Windows.Forms.CheckBox();
            this.btnLukk = new System.Windows.Forms.Button();
            this.btnGenerer = new System.Windows.Forms.Button();
            this.btnHelp = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // chGML
            // 
            this.chGML.AutoSize = true;
            this.chGML.Location = new System.Drawing.Point(16, 43);
            this.chGML.Name = "chGML";
            this.chGML.Size = new System.Drawing.Size(78, 17);
            this.chGML.TabIndex = 41;
            this.chGML.Text = global::Selberix.EA.Tools.Properties.Resources.FormValidateModel_OptGmlRules;
            this.chGML.UseVisualStyleBackColor = true;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(16, 123);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(147, 54);
            this.pictureBox1.TabIndex = 40;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.Click += new System.EventHandler(this.pictureBox1_Click);
            // 
            // chSOSI
            // 
            this.chSOSI.AutoSize = true;
            this.chSOSI.Location = new System.Drawing.Point(16, 21);
            this.chSOSI.Margin = new System.Windows.Forms.Padding(2);
            this.chSOSI.Name = "chSOSI";
            this.chSOSI.Size = new System.Drawing.Size(119, 17);
            this.chSOSI.TabIndex = 39;
            this.chSOSI.Text = global::Selberix.EA.Tools.Properties.Resources.FormValidateModel_OptSosiSyntaxRules;
            this.chSOSI.UseVisualStyleBackColor = true;
            // 
            // btnLukk
            // 
            this.btnLukk.Location = new System.Drawing.Point(334, 38);
            this.btnLukk.Margin = new System.Windows.Forms.Padding(2);
            this.btnLukk.Name = "btnLukk";
            this.btnLukk.Size = new System.Drawing.Size(83, 25);
            this.btnLukk.TabIndex = 38;
            this.btnLukk.Text = global::Selberix.EA.Tools.Properties.Resources.FormGeneral_BtnClose;
            this.btnLukk.UseVisualStyleBackColor = true;
            this.btnLukk.Click += new System.EventHandler(this.btnLukk_Click);
            // 
            // btnGenerer
            // 
            this.btnGenerer.Location = new System.Drawing.Point(334, 9);
            this.btnGenerer.Margin = new System.Windows.Forms.Padding(2);
            this.btnGenerer.Name = "btnGenerer";
            this.btnGenerer.Size = new System.Drawing.Size(83, 25);
            this.btnGenerer.TabIndex = 37;
            this.btnGenerer.Text = global::Selberix.EA.Tools.Properties.Resources.FormValidateModel_BtnValidate;
            this.btnGenerer.UseVisualStyleBackColor = true;
            this.btnGenerer.Click += new System.EventHandler(this.btnGenerer_Click);
            // 
            // btnHelp
            // 
            this.btnHelp.Location = new System.Drawing.Point(334, 153);
            this.btnHelp.Margin = new System.Windows.Forms.Padding(2);
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Size = new System.Drawing.Size(83, 25);
            this.btnHelp.TabIndex = 44;
            this.btnHelp.Text = global::Selberix.EA.Tools.Properties.Resources.FormGeneral_BtnHelp;
            this.btnHelp.UseVisualStyleBackColor = true;
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // frmValider
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(425, 189);
            this.ControlBox = false;
            this.Controls.Add(this.btnHelp);
            this.Controls.Add(this.chGML);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.chSOSI);
            this.Controls.Add(this.btnLukk);
            this.Controls.Add(this.btnGenerer);
            this.Name = "frmValider";
            this.Text = global::Selberix.EA.Tools.Properties.Resources.FormValidateModel_BtnValidate;
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.CheckBox chGML;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.CheckBox chSOSI;
        private System.Windows.Forms.Button btnLukk;
        private System.Windows.Forms.Button btnGenerer;
        private System.Windows.Forms.Button btnHelp;
    }
}
