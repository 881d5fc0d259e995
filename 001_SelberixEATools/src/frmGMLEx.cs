/*
 * A form that writes a sample GML document for the package selected in the project tree. SetRep
 * must run before the form is used. It stores the repository and fills the read-only namespace
 * prefix and URI boxes from the package's tags. The Generer click builds a gml:FeatureCollection
 * with one featureMember per concrete featureType class directly in the package. Properties are
 * filled recursively: supertype attributes first, data types nested as child elements, code lists
 * given their first value, simple types a fixed sample. The result is saved as the package name
 * with a .gml extension in a gml folder beside the repository, then opened.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using System.Xml.Linq;
using EA;

namespace Selberix.EA.Tools
{
    /// <summary>
    /// Skriver et eksempel GML-dokument for valgt pakke: ett featureMember per konkret featureType.
    /// </summary>
    public partial class frmGMLEx : Form
    {
        /// <summary>
        /// Set only by SetRep. The click handlers use it without a check.
        /// </summary>
        private Repository Repository;
        readonly XNamespace _gml = "http://www.opengis.net/gml/3.2";
        /// <summary>
        /// Set on each click from the namespace box. Every feature and property element is created
        /// in it.
        /// </summary>
        private XNamespace _app;

        public frmGMLEx()
        {
            InitializeComponent();
        }

        public void SetRep(Repository rep)
        {
            Repository = rep;

            string xmlns = "app";
            string ns = "http://fix.no";

            // Any error while reading the tags is shown. The defaults then stay in the boxes.
            try
            {
                // Henter taggede verdier for navneromforkortelse og navnerom
                Element pakke = Repository.GetTreeSelectedPackage().Element;
                xmlns = RepositoryUtil.GetTaggedValueFromElement(pakke, "xmlns") ?? xmlns;
                ns = RepositoryUtil.GetTaggedValueFromElement(pakke, "targetNamespace") ?? ns;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

            txtGMLXmlns.Text = xmlns;
            txtGMLns.Text = ns;
        }

        private void btnGenerer_Click(object sender, EventArgs e)
        {
            Package package = Repository.GetTreeSelectedPackage();
            _app = txtGMLns.Text;

            // The prefix from the prefix box is declared for the namespace from the URI box. The
            // collection's gml:id is fixed.
            var featureCollection = new XElement(_gml + "FeatureCollection",
                new XAttribute(XNamespace.Xmlns + "gml", _gml),
                new XAttribute(XNamespace.Xmlns + txtGMLXmlns.Text, _app),
                new XAttribute(_gml + "id", "featurecollection.1"));

            foreach (Element element in package.Elements)
            {
                // The stereotype is compared in lower case, so "FeatureType" also matches.
                // Abstract "0" keeps only concrete classes. Elements of subpackages are not
                // visited.
                if (element.Type == "Class" && element.Stereotype.ToLower() == "featuretype" && element.Abstract == "0")
                {
                    // Example: class Bygning gets id "Bygning.1". Its attribute senter of type
                    // Punkt gets a Point with id "Bygning.1.senter".
                    string id = element.Name + ".1";
                    var feature = new XElement(_app + element.Name, new XAttribute(_gml + "id", id));
                    SkrivEgenskaper(element, feature, id);
                    featureCollection.Add(new XElement(_gml + "featureMember", feature));
                }
            }

            string katalog = Path.GetDirectoryName(Repository.ConnectionString) + "\\gml\\";
            if (!Directory.Exists(katalog))
            {
                Directory.CreateDirectory(katalog);
            }
            string fil = katalog + package.Name + ".gml";
            // Saving overwrites any earlier sample with the same package name.
            new XDocument(new XDeclaration("1.0", "utf-8", null), featureCollection).Save(fil);

            Repository.WriteOutput("System", "GML eksempel skrevet til fil: " + fil, 0);
            Process.Start(fil);
        }

        /// <summary>
        /// Arvede egenskaper (fra supertypen) kommer før elementets egne.
        /// </summary>
        private void SkrivEgenskaper(Element element, XElement objekt, string id)
        {
            foreach (Connector connector in element.Connectors)
            {
                // The element is the client end, so SupplierID is its supertype. Recursing there
                // first writes inherited properties up the whole chain before the element's own.
                if (connector.Type == "Generalization" && connector.ClientID == element.ElementID)
                {
                    SkrivEgenskaper(Repository.GetElementByID(connector.SupplierID), objekt, id);
                }
            }
            foreach (global::EA.Attribute a in element.Attributes)
            {
                objekt.Add(new XElement(_app + a.Name, Eksempelverdi(a, id + "." + a.Name)));
            }
        }

        private object Eksempelverdi(global::EA.Attribute a, string id)
        {
            // Matching is exact and case-sensitive on EA's type name. Unmatched names fall through
            // to the classifier check. The polygon ring ends on its first point, so it is closed.
            switch (a.Type)
            {
                case "Punkt":
                    return new XElement(_gml + "Point", new XAttribute(_gml + "id", id),
                        new XElement(_gml + "pos", "0 0"));
                case "Kurve":
                    return new XElement(_gml + "LineString", new XAttribute(_gml + "id", id),
                        new XElement(_gml + "posList", "0 0 1 1"));
                case "Flate":
                    return new XElement(_gml + "Polygon", new XAttribute(_gml + "id", id),
                        new XElement(_gml + "exterior",
                            new XElement(_gml + "LinearRing", new XElement(_gml + "posList", "0 0 1 0 1 1 0 0"))));
                case "Integer":
                    return "1";
                case "Real":
                case "Decimal":
                    return "1.0";
                case "Boolean":
                    return "true";
                case "Date":
                    return "2000-01-01";
                case "DateTime":
                    return "2000-01-01T00:00:00";
            }

            // A ClassifierID of 0 means the type is not linked to a model element, so the
            // attribute name itself becomes the value.
            if (a.ClassifierID != 0)
            {
                Element type = Repository.GetElementByID(a.ClassifierID);
                string stereotype = type.Stereotype.ToLower();
                if (stereotype == "codelist" || stereotype == "enumeration" || type.Type == "Enumeration")
                {
                    // Første verdi i kodelisten
                    return type.Attributes.Count > 0 ? ((global::EA.Attribute)type.Attributes.GetAt(0)).Name : "";
                }

                // Datatype: egenskapene skrives inne i et element med typens navn
                var verdi = new XElement(_app + type.Name);
                // The attribute's id is passed down. Example: data type attribute adresse under
                // "Bygning.1" gives its own attributes ids such as "Bygning.1.adresse.punkt".
                SkrivEgenskaper(type, verdi, id);
                return verdi;
            }

            // CharacterString og andre enkle typer
            return a.Name;
        }

        private void btnLukk_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
