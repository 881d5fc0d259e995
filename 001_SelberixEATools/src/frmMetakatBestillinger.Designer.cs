namespace Selberix.EA.Tools
{
    partial class frmMetakatBestillinger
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
            this.txtOrdreId = new System.Windows.Forms.TextBox();
            this.btnHent = new System.Windows.Forms.Button();
            this.lblProduktspesifikasjon = new System.Windows.Forms.Label();
            this.btnOpprett = new System.Windows.Forms.Button();
            this.btnLukk = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(68, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Ordrenummer";
            // 
            // txtOrdreId
            // 
            this.txtOrdreId.Location = new System.Drawing.Point(100, 12);
            this.txtOrdreId.Name = "txtOrdreId";
            this.txtOrdreId.Size = new System.Drawing.Size(120, 20);
            this.txtOrdreId.TabIndex = 1;
            // 
            // btnHent
            // 
            this.btnHent.Location = new System.Drawing.Point(230, 10);
            this.btnHent.Name = "btnHent";
            this.btnHent.Size = new System.Drawing.Size(83, 25);
            this.btnHent.TabIndex = 2;
            this.btnHent.Text = "Hent";
            this.btnHent.UseVisualStyleBackColor = true;
            this.btnHent.Click += new System.EventHandler(this.btnHent_Click);
            // 
            // lblProduktspesifikasjon
            // 
            this.lblProduktspesifikasjon.Location = new System.Drawing.Point(12, 45);
            this.lblProduktspesifikasjon.Name = "lblProduktspesifikasjon";
            this.lblProduktspesifikasjon.Size = new System.Drawing.Size(390, 40);
            this.lblProduktspesifikasjon.TabIndex = 3;
            // 
            // btnOpprett
            // 
            this.btnOpprett.Enabled = false;
            this.btnOpprett.Location = new System.Drawing.Point(230, 95);
            this.btnOpprett.Name = "btnOpprett";
            this.btnOpprett.Size = new System.Drawing.Size(83, 25);
            this.btnOpprett.TabIndex = 4;
            this.btnOpprett.Text = "Opprett";
            this.btnOpprett.UseVisualStyleBackColor = true;
            this.btnOpprett.Click += new System.EventHandler(this.btnOpprett_Click);
            // 
            // btnLukk
            // 
            this.btnLukk.Location = new System.Drawing.Point(319, 95);
            this.btnLukk.Name = "btnLukk";
            this.btnLukk.Size = new System.Drawing.Size(83, 25);
            this.btnLukk.TabIndex = 5;
            this.btnLukk.Text = "Lukk";
            this.btnLukk.UseVisualStyleBackColor = true;
            this.btnLukk.Click += new System.EventHandler(this.btnLukk_Click);
            // 
            // frmMetakatBestillinger
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(414, 132);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtOrdreId);
            this.Controls.Add(this.btnHent);
            this.Controls.Add(this.lblProduktspesifikasjon);
            this.Controls.Add(this.btnOpprett);
            this.Controls.Add(this.btnLukk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "frmMetakatBestillinger";
            this.Text = "Hent produktspesifikasjon";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtOrdreId;
        private System.Windows.Forms.Button btnHent;
        private System.Windows.Forms.Label lblProduktspesifikasjon;
        private System.Windows.Forms.Button btnOpprett;
        private System.Windows.Forms.Button btnLukk;
    }
}
