/*
 * Lets the user pick feature types from subject-area packages under one fixed top-level package
 * and copies them into the package currently selected in the EA project browser. SetRep must run
 * before the form is used, because it stores the repository and fills the area list. Choosing an
 * area lists its non-abstract featuretype elements, skipping any package subtree stereotyped
 * underarbeid, and the elements the user picks collect in a second list. Generer copies each
 * picked element with its generalization parents, then repoints attributes whose classifiers live
 * elsewhere to copies inside the target package. Copies are matched by name, so an element already
 * in the target is reused rather than duplicated.
 */
using EA;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Selberix.EA.Tools
{
    public class frmProduktspesifikasjon : Form
    {
        /// <summary>
        /// Set only by SetRep; btnLag_Click, KopierElementMedArv and the copy steps all read it.
        /// </summary>
        global::EA.Repository _repository;
        public void SetRep(global::EA.Repository repository)
        {
            _repository = repository;
            

            // DisplayMember Name makes each list show the EA object's Name while the item itself
            // stays the EA object, which later handlers cast back.
            lbValgteObjekter.DisplayMember = "Name";
            // -- Hent alle fagområder (pakker) i repositoriet


            lbFagomraader.Items.Clear();
            lbFagomraader.DisplayMember = "Name";
            var topLevelPakke = _repository.GetPackageByGuid("{BBD01CE3-EB57-41b8-830D-D24571CC9A46}"); // Sertifiserte områder på nett

            // If the package is not found, the area list stays empty and so do the lists fed from
            // it.
            if (topLevelPakke != null)
            {
                foreach (global::EA.Package item in topLevelPakke.Packages)
                {
                    lbFagomraader.Items.Add(item);
                }
            }

        }


        public frmProduktspesifikasjon()
        {
            InitializeComponent();
        }

        private void label1_Click(object sender, EventArgs e)
        {

        }

        private void btnSoek_Click(object sender, EventArgs e)
        {

        }
            
        private void lbFagomraader_SelectedIndexChanged(object sender, EventArgs e)
        {
            var valgtPakke = (global::EA.Package)lbFagomraader.SelectedItem;

            // Cleared first so only the newly chosen area's elements are listed.
            lbObjekter.Items.Clear();
            lbObjekter.DisplayMember = "Name";
            addAllElementsInSubPackages(valgtPakke);
        }

        /// <summary>
        /// Depth-first. A package whose own element has stereotype underarbeid (any case) is
        /// skipped together with all its subpackages; otherwise its elements are added before its
        /// children's.
        /// </summary>
        void addAllElementsInSubPackages(global::EA.Package spk)
        {
            if (spk.Element.Stereotype.ToLower() != "underarbeid")
            {
                addAllElements(spk);
                foreach (global::EA.Package item in spk.Packages)
                {
                    addAllElementsInSubPackages(item);
                }
            }
        }
        
        void addAllElements(global::EA.Package sbpk)
        {
            foreach (global::EA.Element item in sbpk.Elements)
            {
                // Only concrete feature types qualify; Abstract is compared as the string "0", and
                // the stereotype check ignores case.
                if (item.Stereotype.ToLower() == "featuretype" && item.Abstract == "0")
                {
                    lbObjekter.Items.Add(item);
                }
            }
        }

        private void lbObjekter_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (lbObjekter.SelectedItem != null)
            {
                txtInfo.Text = ((global::EA.Element)lbObjekter.SelectedItem).Notes;
            }
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            if (lbObjekter.SelectedItem != null)
            {
                // The same element can be added twice; the copy step then finds the first copy by
                // name and makes no second one.
                lbValgteObjekter.Items.Add(lbObjekter.SelectedItem);
            }
        }

        private void btnLag_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            // The target is the package selected in the EA project browser, not anything chosen on
            // this form.
            var valgtPakke = _repository.GetTreeSelectedPackage();

            foreach (var item in lbValgteObjekter.Items)
            {
                KopierElementMedArv(valgtPakke, (global::EA.Element)item);   
            }
            // Refreshed so the copies made above are visible to the attribute pass that follows.
            valgtPakke.Elements.Refresh();
            KopierTilProduktspek(_repository);
            KopierTilProduktspek(_repository);

            Cursor = Cursors.Default;
            Close();

        }


        /// <summary>
        /// Returns the copy of item in pk, creating it only when no element of that name exists
        /// there, then recurses up each generalization so parents are copied into pk and linked to
        /// the copy. Example: A inherits B and B inherits C; copying A yields A', then B' and C'
        /// through recursion, with generalizations A'→B' and B'→C'. A parent already present by
        /// name is reused, not recopied.
        /// </summary>
        global::EA.Element KopierElementMedArv(global::EA.Package pk, global::EA.Element item)
        {

            global::EA.Element nyttElement;

            var id = FinnesObjektIPakke(item.Name, pk);
            if (id == 0)
            {
                nyttElement = pk.Elements.AddNew(item.Name, item.Type);
                KopierElement(item, nyttElement);
            }
            else
            {
                nyttElement = _repository.GetElementByID(id);
            }
            foreach (global::EA.Connector itm in item.Connectors)
            {
                if (itm.MetaType == "Generalization")
                {
                    var element = _repository.GetElementByID(itm.SupplierID);
                    // item's connectors also include generalizations where it is the parent; their
                    // SupplierID resolves back to item, whose name equals the copy's, so this
                    // check skips them and stops self-recursion.
                    if (element.Name != nyttElement.Name)
                    {
                        var genElement = KopierElementMedArv(pk, element);
                        // A reused copy may already inherit from this parent.
                        var finnes = false;
                        foreach (global::EA.Connector c in nyttElement.Connectors)
                        {
                            finnes |= c.MetaType == "Generalization" && c.ClientID == nyttElement.ElementID && c.SupplierID == genElement.ElementID;
                        }
                        if (!finnes)
                        {
                            global::EA.Connector con = nyttElement.Connectors.AddNew("", "Generalization");

                            con.SupplierID = genElement.ElementID;
                            con.ClientID = nyttElement.ElementID;
                            con.Update();
                        }
                    }
                }
            }
            return nyttElement;
        }

        

        /// <summary>
        /// For each non-codelist class in the tree-selected package, every attribute with a
        /// classifier and a non-basic type is pointed at a class inside that package. A same-named
        /// element already in the package wins; otherwise the classifier is copied in when it lives
        /// in another package. Example: an attribute of type Adresse whose classifier sits in
        /// package 12, with target package 30 holding no Adresse, gets a copy added to 30 and its
        /// ClassifierID set to the copy's ID.
        /// </summary>
        void KopierTilProduktspek(global::EA.Repository Repository)
        {
            

            var valgtPakke = Repository.GetTreeSelectedPackage();

            foreach (global::EA.Element valgtObjekt in valgtPakke.Elements)
            {
                if (valgtObjekt.Type == "Class" && valgtObjekt.Stereotype.ToLower() != "codelist")
                {
                    foreach (global::EA.Attribute attrib in valgtObjekt.Attributes)
                    {
                        // ClassifierID 0 means no linked element; the listed type names, compared
                        // without case, are left pointing where they are.
                        if (attrib.ClassifierID != 0 &&

                            attrib.Type.ToLower() != "characterstring" &&
                            attrib.Type.ToLower() != "integer" &&
                            attrib.Type.ToLower() != "real" &&
                            attrib.Type.ToLower() != "boolean" &&
                            attrib.Type.ToLower() != "date" &&
                            attrib.Type.ToLower() != "datetime" &&
                            attrib.Type.ToLower() != "punkt" &&
                            attrib.Type.ToLower() != "kurve" &&
                            attrib.Type.ToLower() != "flate")
                        {
                            Repository.WriteOutput("Kopiering", attrib.Type, 0);
                            try
                            { 
                                int attribClassifierID = FinnesObjektIPakke(attrib.Type, valgtPakke);
                                if (attribClassifierID == 0)
                                {
                                    var elementAttributt = Repository.GetElementByID(attrib.ClassifierID);                             
                                    // A classifier already in the package is kept.
                                    attribClassifierID = elementAttributt.ElementID;
                                    if(valgtPakke.PackageID != elementAttributt.PackageID)
                                    {
                                        global::EA.Element nyttElement = valgtPakke.Elements.AddNew(elementAttributt.Name, elementAttributt.Type);
                                        KopierElement(elementAttributt, nyttElement);
                                        nyttElement.PackageID = valgtPakke.PackageID;

                                        nyttElement.Update();
                                        attribClassifierID = nyttElement.ElementID;
                                    }
                                  
                                }
                                attrib.ClassifierID = attribClassifierID;
                                attrib.Update();
                                
                            }
                            catch (Exception ex)
                            {
                                // A failure is logged and the loop moves on to the next attribute,
                                // so one bad classifier does not stop the pass; changes already
                                // saved stay.
                                Repository.WriteOutput("Kopiering", ex.Message, 0);
                            }
                        }
                    }
                }
            }


        }
        /// <summary>
        /// Returns the ElementID of the last element in valgtPakke named exactly navn
        /// (case-sensitive), or 0 when none matches; the refresh lets elements added earlier in the
        /// same run be found.
        /// </summary>
        int FinnesObjektIPakke(string navn, global::EA.Package valgtPakke)
        {
            int id = 0;
            valgtPakke.Elements.Refresh();
            foreach (global::EA.Element item in valgtPakke.Elements)
            {
                if (item.Name == navn)
                {
                    id = item.ElementID;
                }
            }
            return id;
        }


        /// <summary>
        /// Copies the abstract flag, stereotype, notes, tagged values and attributes; name and type
        /// are already set by AddNew. The element is saved before tags are added, and two extra
        /// tags record the source GUID and name. Attribute ClassifierIDs are copied unchanged, so
        /// they still point at the source classifiers until KopierTilProduktspek repoints them.
        /// </summary>
        void KopierElement(global::EA.Element gammeltElement, global::EA.Element nyttElement)
        {
            nyttElement.Abstract = gammeltElement.Abstract;
            nyttElement.Stereotype = gammeltElement.Stereotype;
            nyttElement.Notes = gammeltElement.Notes;
            nyttElement.Update();
            var tv = nyttElement.TaggedValues.AddNew("Meta-CopyFrom", "");
            tv.Value = gammeltElement.ElementGUID;
            tv.Update();

            var tv1 = nyttElement.TaggedValues.AddNew("Meta-CopyFromName", "");
            tv1.Value = gammeltElement.Name;
            tv1.Update();

            foreach (TaggedValue item in gammeltElement.TaggedValues)
            {
                var nyttTv = nyttElement.TaggedValues.AddNew(item.Name, "");
                nyttTv.Value = item.Value;
                nyttTv.Update();
            }

            foreach (global::EA.Attribute attrib in gammeltElement.Attributes)
            {
                global::EA.Attribute nyttAttrib = nyttElement.Attributes.AddNew(attrib.Name, attrib.Type);
                nyttAttrib.Default = attrib.Default;
                nyttAttrib.Notes = attrib.Notes;
                nyttAttrib.ClassifierID = attrib.ClassifierID;
                nyttAttrib.LowerBound = attrib.LowerBound;
                nyttAttrib.UpperBound = attrib.UpperBound;

                nyttAttrib.Update();
                foreach (AttributeTag item in attrib.TaggedValues)
                {
                    var tav = nyttAttrib.TaggedValues.AddNew(item.Name, "");
                    tav.Value = item.Value;
                    tav.Update();
                }
            }

        }

        private void btnFjern_Click(object sender, EventArgs e)
        {
            lbValgteObjekter.Items.Remove(lbValgteObjekter.SelectedItem);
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

        /// <summary>
        /// btnSoek, textBox1 and label2 are created hidden.
        /// </summary>
        private void InitializeComponent()
        {
            this.lbValgteObjekter = new System.Windows.Forms.ListBox();
            this.btnSoek = new System.Windows.Forms.Button();
            this.lbFagomraader = new System.Windows.Forms.ListBox();
            this.label1 = new System.Windows.Forms.Label();
            this.lbObjekter = new System.Windows.Forms.ListBox();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnLag = new System.Windows.Forms.Button();
            this.txtInfo = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.btnFjern = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lbValgteObjekter
            // 
            this.lbValgteObjekter.FormattingEnabled = true;
            this.lbValgteObjekter.Location = new System.Drawing.Point(11, 257);
            this.lbValgteObjekter.Margin = new System.Windows.Forms.Padding(2);
            this.lbValgteObjekter.Name = "lbValgteObjekter";
            this.lbValgteObjekter.Size = new System.Drawing.Size(200, 212);
            this.lbValgteObjekter.TabIndex = 0;
            // 
            // btnSoek
            // 
            this.btnSoek.Location = new System.Drawing.Point(386, 19);
            this.btnSoek.Margin = new System.Windows.Forms.Padding(2);
            this.btnSoek.Name = "btnSoek";
            this.btnSoek.Size = new System.Drawing.Size(86, 28);
            this.btnSoek.TabIndex = 1;
            this.btnSoek.Text = "Søk";
            this.btnSoek.UseVisualStyleBackColor = true;
            this.btnSoek.Visible = false;
            this.btnSoek.Click += new System.EventHandler(this.btnSoek_Click);
            // 
            // lbFagomraader
            // 
            this.lbFagomraader.FormattingEnabled = true;
            this.lbFagomraader.Location = new System.Drawing.Point(11, 28);
            this.lbFagomraader.Margin = new System.Windows.Forms.Padding(2);
            this.lbFagomraader.Name = "lbFagomraader";
            this.lbFagomraader.Size = new System.Drawing.Size(200, 173);
            this.lbFagomraader.TabIndex = 2;
            this.lbFagomraader.SelectedIndexChanged += new System.EventHandler(this.lbFagomraader_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.2F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(8, 225);
            this.label1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(242, 17);
            this.label1.TabIndex = 3;
            this.label1.Text = "Objekter til produktspesifikasjon";
            this.label1.Click += new System.EventHandler(this.label1_Click);
            // 
            // lbObjekter
            // 
            this.lbObjekter.FormattingEnabled = true;
            this.lbObjekter.Location = new System.Drawing.Point(226, 24);
            this.lbObjekter.Margin = new System.Windows.Forms.Padding(2);
            this.lbObjekter.Name = "lbObjekter";
            this.lbObjekter.Size = new System.Drawing.Size(200, 173);
            this.lbObjekter.TabIndex = 6;
            this.lbObjekter.SelectedIndexChanged += new System.EventHandler(this.lbObjekter_SelectedIndexChanged);
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(11, 28);
            this.textBox1.Margin = new System.Windows.Forms.Padding(2);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(368, 20);
            this.textBox1.TabIndex = 7;
            this.textBox1.Visible = false;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(9, 12);
            this.label2.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(102, 13);
            this.label2.TabIndex = 8;
            this.label2.Text = "Søk etter objekttype";
            this.label2.Visible = false;
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new System.Drawing.Point(349, 198);
            this.btnAdd.Margin = new System.Windows.Forms.Padding(2);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(77, 31);
            this.btnAdd.TabIndex = 9;
            this.btnAdd.Text = "Legg til";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnLag
            // 
            this.btnLag.Location = new System.Drawing.Point(445, 473);
            this.btnLag.Margin = new System.Windows.Forms.Padding(2);
            this.btnLag.Name = "btnLag";
            this.btnLag.Size = new System.Drawing.Size(143, 31);
            this.btnLag.TabIndex = 10;
            this.btnLag.Text = "Generer";
            this.btnLag.UseVisualStyleBackColor = true;
            this.btnLag.Click += new System.EventHandler(this.btnLag_Click);
            // 
            // txtInfo
            // 
            this.txtInfo.Location = new System.Drawing.Point(433, 28);
            this.txtInfo.Margin = new System.Windows.Forms.Padding(2);
            this.txtInfo.Multiline = true;
            this.txtInfo.Name = "txtInfo";
            this.txtInfo.Size = new System.Drawing.Size(155, 130);
            this.txtInfo.TabIndex = 14;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.2F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label5.Location = new System.Drawing.Point(10, 7);
            this.label5.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(122, 17);
            this.label5.TabIndex = 15;
            this.label5.Text = "Velg fagområde";
            // 
            // btnFjern
            // 
            this.btnFjern.Location = new System.Drawing.Point(134, 473);
            this.btnFjern.Margin = new System.Windows.Forms.Padding(2);
            this.btnFjern.Name = "btnFjern";
            this.btnFjern.Size = new System.Drawing.Size(77, 31);
            this.btnFjern.TabIndex = 16;
            this.btnFjern.Text = "Fjern";
            this.btnFjern.UseVisualStyleBackColor = true;
            this.btnFjern.Click += new System.EventHandler(this.btnFjern_Click);
            // 
            // frmProduktspesifikasjon
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(599, 514);
            this.Controls.Add(this.btnFjern);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.txtInfo);
            this.Controls.Add(this.btnLag);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.lbObjekter);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lbFagomraader);
            this.Controls.Add(this.btnSoek);
            this.Controls.Add(this.lbValgteObjekter);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(2);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmProduktspesifikasjon";
            this.Text = "Etabler produktspesifikasjon";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.ListBox lbValgteObjekter;
        private System.Windows.Forms.Button btnSoek;
        private System.Windows.Forms.ListBox lbFagomraader;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ListBox lbObjekter;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Button btnLag;
        private System.Windows.Forms.TextBox txtInfo;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Button btnFjern;
    }
}
