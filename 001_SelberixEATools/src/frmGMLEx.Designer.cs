namespace Selberix.EA.Tools
{
    partial class frmGMLEx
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
            this.txtGMLXmlns = new System.Windows.Forms.TextBox();
            this.txtGMLns = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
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
            this.label1.Size = new System.Drawing.Size(80, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "GML navnerom";
            // 
            // txtGMLXmlns
            // 
            this.txtGMLXmlns.Enabled = false;
            this.txtGMLXmlns.Location = new System.Drawing.Point(142, 25);
            this.txtGMLXmlns.Margin = new System.Windows.Forms.Padding(2);
            this.txtGMLXmlns.Name = "txtGMLXmlns";
            this.txtGMLXmlns.ReadOnly = true;
            this.txtGMLXmlns.Size = new System.Drawing.Size(42, 20);
            this.txtGMLXmlns.TabIndex = 1;
            // 
            // txtGMLns
            // 
            this.txtGMLns.Enabled = false;
            this.txtGMLns.Location = new System.Drawing.Point(186, 25);
            this.txtGMLns.Margin = new System.Windows.Forms.Padding(2);
            this.txtGMLns.Name = "txtGMLns";
            this.txtGMLns.ReadOnly = true;
            this.txtGMLns.Size = new System.Drawing.Size(204, 20);
            this.txtGMLns.TabIndex = 2;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(14, 52);
            this.label2.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(376, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "Eksempelfilen skrives til katalogen gml ved siden av modellen.";
            // 
            // btnGenerer
            // 
            this.btnGenerer.Location = new System.Drawing.Point(401, 25);
            this.btnGenerer.Margin = new System.Windows.Forms.Padding(2);
            this.btnGenerer.Name = "btnGenerer";
            this.btnGenerer.Size = new System.Drawing.Size(83, 25);
            this.btnGenerer.TabIndex = 4;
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
            this.btnLukk.TabIndex = 5;
            this.btnLukk.Text = "Lukk";
            this.btnLukk.UseVisualStyleBackColor = true;
            this.btnLukk.Click += new System.EventHandler(this.btnLukk_Click);
            // 
            // frmGMLEx
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(489, 90);
            this.Controls.Add(this.btnLukk);
            this.Controls.Add(this.btnGenerer);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txtGMLns);
            this.Controls.Add(this.txtGMLXmlns);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "frmGMLEx";
            this.Text = "GML eksempel";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtGMLXmlns;
        private System.Windows.Forms.TextBox txtGMLns;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button btnGenerer;
        private System.Windows.Forms.Button btnLukk;
    }
}
