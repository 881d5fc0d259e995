/*
 * Acts as the Enterprise Architect add-in entry point. EA calls EA_GetMenuItems to build a menu
 * tree whose top-level branches depend on the license, and EA_GetMenuState to enable items.
 * EA_MenuClick sends the clicked item's text to a handler. Most handlers first check through
 * SjekkOmPakkeValgt that the Project Browser selection is an application-schema package. They then
 * either open a form with the repository or walk the package's elements, attributes and
 * connectors, writing tagged values. The rule callbacks pass work to the single ValideringSOSI
 * instance held in theRules. Menu texts are matched by exact string, so every item text returned
 * by EA_GetMenuItems must equal a comparison in EA_MenuClick character for character, including
 * '&' and leading '-'.
 */
using Selberix.EA.Tools.Properties;
using Selberix.EA.Tools.SOSI;
using Selberix.GISTools.CryptoLicensing;
using Selberix.GISTools.Generators;
using Selberix.Kartverket.SOSI.Model;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using EA;
using Microsoft.CSharp.RuntimeBinder;
using Attribute = EA.Attribute;
namespace Selberix.EA.Tools
{
    public partial class Main
    {
        /// <summary>
        /// One instance is shared for the add-in's lifetime: the constructor creates it,
        /// EA_OnInitializeUserRules configures categories and rules on it, and the element,
        /// connector and attribute rule callbacks run their checks through it.
        /// </summary>
        public ValideringSOSI theRules;
        /// <summary>
        /// Read only by EA_GetMenuState, where it sets the check mark of the "&amp;Om" item while a
        /// project is open.
        /// </summary>
        private bool m_ShowFullMenus;
        /// <summary>
        /// When false, GetLicensedFeatures skips license validation and returns a fixed list of
        /// submenus instead.
        /// </summary>
        private readonly bool LicenseSystemActive = true;
        /// <summary>
        /// Setting the UI culture here means the later Resources.* lookups on this thread return
        /// texts in the configured Language. Those lookups supply both menu labels and the strings
        /// EA_MenuClick compares against.
        /// </summary>
        public Main(){
            theRules = new ValideringSOSI();
            SetCurrentLanguage();
        }

        public static void SetCurrentLanguage()
        {
            // The Language setting must hold a culture name that CultureInfo accepts, otherwise
            // the constructor throws and the add-in object is never created.
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(Properties.Settings.Default.Language);
        }

        /// <summary>
        /// EA calls this operation when the addin is loaded - either with the model, or Enterprise Architect
        /// </summary>
        /// <param name="Repository"></param>
        /// <returns></returns>
        public String EA_Connect(Repository Repository)
        {
            #region Upgrade settings
            // Upgrade copies user settings saved by a previously installed build into the current
            // settings. Clearing UpdateRequired and saving right away makes this happen once
            // rather than on every connect.
            if (Settings.Default.UpdateRequired) { Settings.Default.Upgrade(); Settings.Default.UpdateRequired = false; Settings.Default.Save(); }
            #endregion
            return "a string";
        }

        /// <summary>
        /// EA calls this operation to populate Add-Ins main menu
        /// </summary>
        /// <param name="Repository"></param>
        /// <param name="Location"></param>
        /// <param name="MenuName"></param>
        /// <returns></returns>
        public object EA_GetMenuItems(Repository Repository, string Location, string MenuName)
        {
            // EA first calls with an empty MenuName for the top level. A returned name starting
            // with '-' is shown as a submenu, and EA then calls again with that exact name to get
            // its items. Each case label below therefore has to match a name produced by the root
            // case or by GetLicensedFeatures.
            switch (MenuName)
            {
                case "":
                    // A single root submenu; its contents come from the next case.
                    return "-&GISTools for UML";
                case "-&GISTools for UML":
                    // Which product submenus appear depends on the features present in the
                    // license.
                    return GetLicensedFeatures();
                case "-&ArcGIS":
                    // Menu_ValidateModel is also listed under SOSI; both entries reach the same
                    // Konsistenssjekk handler because dispatch looks only at ItemName.
                    return new[] { Resources.MenuArcGis_TransformToArcGisUml, Resources.MenuArcGis_CreateSqlViewsForCodelists, Resources.MenuArcGis_GenerateSqlScriptWithForeignKeyConstraints, Resources.Menu_ValidateModel };
                case "-&SOSI":
                    // Literal Norwegian texts; each must match a case label in EA_MenuClick's
                    // switch exactly for the click to do anything.
                    return new[] { "&Slå på/av alias i diagram", "&Slå på/av visning av arvede egenskaper", "&Eksporter valgt produktspesifikasjon til ny modell", "Kopier &relaterte datatyper/kodelister til produktspesifikasjonen", Resources.Menu_ValidateModel, "&Valideringsregler..."};
                case "-&PostGIS":
                    // Menu_ExportModelAndApplyAlternativeLanguage also appears under Deegree and
                    // Prototype, and all three lead to CreateEapFileForAlternativeLanguage.
                    return new[] { Resources.MenuPostGis_GenerateDatabase, Resources.Menu_ExportModelAndApplyAlternativeLanguage };
                case "-&Geoserver":
                    return new[] { "&Generer app-schema mappingfiler..." };
                case "-D&eegree":
                    return new[] { "&Generer SQLFeatureStore mapping...", Resources.Menu_ExportModelAndApplyAlternativeLanguage };
                case "-&FME":
                    return new[] { "&Generer mappingfiler for SchemaMapper..." };
                case "-Produktspesifikasjon":
                    return new[] { "&Hent produktspesifikasjon...", "Dokumenter tillegg", "Lag diagram", "Generer dokumentasjon...", "Generer dokumentasjon2" };
                case "-Prototype":
                    // Several Prototype items work on the selected package in place by adding
                    // tagged values, so choosing them repeatedly changes the model each time.
                    return new[] { "&Lag produktspesifikasjon...", "&Legg inn Nillable", "&Rydd produktspesifikasjon...", "Legg inn SOSI_navn", "Transformer til SERES", "Legg inn codeList url for kodelister", "Legg inn defaultCodeSpace url for kodeliste attributter", "Generer GML &mapping", "Generer REST_REL tagged value", "Eksporter til CSV", "Valider UML modell", Resources.Menu_ExportModelAndApplyAlternativeLanguage };
                case "-GML":
                    return new[] {"Generer GML Eksempel...", "Fix topo for GML"};
                case "-Ge&oSOSI PRO":
                    return new[] {Resources.MenuGeoSosiPro_GenerateFiles};
                // An unknown submenu name yields an empty string, giving that submenu no items.
                default:
                    return "";
            }
        }

        /// <summary>
        /// Returns the item names of the root submenu. Entries starting with '-' become further
        /// submenus resolved by EA_GetMenuItems, and "&amp;Om" is a plain item handled in
        /// EA_MenuClick.
        /// </summary>
        private string[] GetLicensedFeatures()
        {
            
            if (LicenseSystemActive)
            {
                // The license text comes from the Lisens user setting; the second argument is the
                // fixed validation key the license is checked against.
                var license = new CryptoLicense(Properties.Settings.Default.Lisens, "rrlFMVSlvsC/y8+uCgG13/O6UNQ76Um2asZIzyefR04foR1tT2loTROG/ljEvP7fEthon3bnBCIXrlGNAP9b8kZhfxCoZokV+3sIR8cdHx6asnS5o+SZiaBwzFX2eIc/rWQgrCQ7ukS0qfCwKu1LqMSObtHqQ1zSMwQ4PtsyrxX=");

                // Built in the order of the feature checks below, which is the order the submenus
                // appear in EA.
                var menuList = new List<string>();
                // An invalid license still produces a menu, but one holding only "&Om", after a
                // message that echoes the stored license text.
                if (license.Status != LicenseStatus.Valid)
                {
                    MessageBox.Show("License validation failed: " + Properties.Settings.Default.Lisens, "GISTools - lisensvalidering");
                }
                else
                {
                    // Each feature number unlocks one or more submenus. Feature 4 adds both
                    // "-&SOSI" and "-GML", and feature 7 adds both "-Produktspesifikasjon" and
                    // "-Prototype". Example: a license with features 2 and 4 gives "-&PostGIS",
                    // "-&SOSI", "-GML", "&Om".
                    if (license.IsFeaturePresentEx(1))
                    {
                        menuList.Add("-&ArcGIS");
                    }
                    if (license.IsFeaturePresentEx(2))
                    {
                        menuList.Add("-&PostGIS");
                    }
                    if (license.IsFeaturePresentEx(3))
                    {
                        menuList.Add("-&Geoserver");
                    }
                    if (license.IsFeaturePresentEx(4))
                    {
                        menuList.Add("-&SOSI");
                    }
                    if (license.IsFeaturePresentEx(5))
                    {
                        menuList.Add("-D&eegree");
                    }
                    if (license.IsFeaturePresentEx(6))
                    {
                        menuList.Add("-&FME");
                    }
                    if (license.IsFeaturePresentEx(7))
                    {
                        menuList.Add("-Produktspesifikasjon");
                    }
                    if (license.IsFeaturePresentEx(7))
                    {
                        menuList.Add("-Prototype");
                    }
                    if (license.IsFeaturePresentEx(4))
                    {
                        menuList.Add("-GML");
                    }
                    
                    if (license.IsFeaturePresentEx(8))
                    {
                        menuList.Add("-Ge&oSOSI PRO");
                    }
                }
                // Added on both the valid and invalid branches, so the about dialog is always
                // reachable.
                menuList.Add("&Om");
                return menuList.ToArray();
            }
            // With licensing off, the fixed list omits "-Produktspesifikasjon" and "-GML", so
            // those submenus are not offered in that mode.
            return new[] { "-&Diagram","-&ArcGIS", "-&SOSI", "-&PostGIS", "-&Geoserver", "-D&eegree", "-&FME", "-Prototype", "-Ge&oSOSI PRO", "&Om" };
        }

        /// <summary>
        /// Reading Repository.Models serves only as a probe: when no project is open the access
        /// throws, which is caught and reported as false. The variable itself is unused.
        /// </summary>
        private bool IsProjectOpen(Repository Repository)
        {
            try
            {
                var models = Repository.Models;
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// EA calls this operation to enable or disable a main-menu item
        /// </summary>
        /// <param name="Repository"></param>
        /// <param name="Location"></param>
        /// <param name="MenuName"></param>
        /// <param name="ItemName"></param>
        /// <param name="IsEnabled"></param>
        /// <param name="IsChecked"></param>
        public void EA_GetMenuState(Repository Repository, string Location, string MenuName, string ItemName, ref bool IsEnabled, ref bool IsChecked)
        {
            // With a project open, IsEnabled keeps whatever value EA passed in, and only the check
            // state of "&Om" is touched.
            if (IsProjectOpen(Repository))
            {
                if (ItemName == "&Om")
                {
                    IsChecked = m_ShowFullMenus;
                }
            }
            else
            {
                // Without a project only the about item stays usable; every other item, including
                // submenu entries, is disabled.
                if (ItemName == "&Om")
                {
                    IsEnabled = true;
                }
                else
                {
                    IsEnabled = false;
                }
            }
        }

        /// <summary>
        /// Called when user makes a selection in the menu.
        /// This is your main exit point to the rest of your Add-in
        /// </summary>
        /// <param name="Repository"></param>
        /// <param name="Location"></param>
        /// <param name="MenuName"></param>
        /// <param name="ItemName"></param>
        public void EA_MenuClick(Repository Repository, string Location, string MenuName, string ItemName)
        {
            //-- ArcGIS
            if (ItemName.Equals(Resources.MenuArcGis_TransformToArcGisUml))
            {
                // Each branch returns so that exactly one handler runs per click.
                TransformerGMLUML_ArcGISUML(Repository);
                return;
            }
            if (ItemName.Equals(Resources.MenuArcGis_CreateSqlViewsForCodelists))
            {
                GenererSQLViewForArcGISKodelister(Repository);
                return;
            }
            if (ItemName.Equals(Resources.MenuArcGis_GenerateSqlScriptWithForeignKeyConstraints))
            {
                GenererateIntegrityConstraintsSQLScript(Repository);
                return;
            }
            // This item is offered under both ArcGIS and SOSI and always opens the same validation
            // form.
            if (ItemName.Equals(Resources.Menu_ValidateModel))
            {
                Konsistenssjekk(Repository);
                return;
            }
            //--PostGIS
            if (ItemName.Equals(Resources.MenuPostGis_GenerateDatabase))
            {
                GenererPostGISDB(Repository);
                return;
            }
            if (ItemName.Equals(Resources.Menu_ExportModelAndApplyAlternativeLanguage))
            {
                CreateEapFileForAlternativeLanguage(Repository);
                return;
            }
            // The GeoSOSI PRO entry is compared before the switch because, like the other
            // Resources texts, it is not a compile-time constant.
            if (ItemName.Equals(Resources.MenuGeoSosiPro_GenerateFiles))
            {
                GenerateGeoSosiProFiles(Repository);
                return;
            }
            // Literal menu texts are dispatched by this switch. The Resources-based texts are
            // tested in the if chain above because a case label must be a compile-time constant. A
            // text matching nothing simply does nothing.
            switch (ItemName)
            {
                //--Geoserver
                case "&Generer app-schema mappingfiler...":
                    GenererGeoserverMappingfiler(Repository);
                    break;
                //--Deegree
                case "&Generer SQLFeatureStore mapping...":
                    GenererDeegreeMappingfiler(Repository);
                    break;
                //--FME
                case "&Generer mappingfiler for SchemaMapper...":
                    GenererFMESchemaMapperfiler(Repository);
                    break;
                //--SOSI
                case "&Slå på/av alias i diagram":
                    AliasAvPå(Repository);
                    break;
                case "&Slå på/av visning av arvede egenskaper":
                    ArvedeEgenskaperAvPå(Repository);
                    break;
                case "Kopier &relaterte datatyper/kodelister til produktspesifikasjonen":
                    KopierTilProduktspek(Repository);
                    break;
                case "Kopier &valgte featureTyper til produktspesifikasjon...":
                    break;
                case "&Eksporter valgt produktspesifikasjon til ny modell":
                    KopierModellTilNyEap(Repository);
                    break;
                case "&Valideringsregler...":
                    // Opened modally, so EA waits until the rule list dialog is closed.
                    var v_form = new frmValideringsliste();
                    v_form.ShowDialog();
                    break;
                case "&Om":
                    var about = new frmAbout();
                    about.ShowDialog();
                    break;
                //--Metakat
                case "&Lag produktspesifikasjon...":
                    // Shown non-modally and kept on top, so Show returns at once and EA stays
                    // usable while the form is open.
                    var p_spek = new frmProduktspesifikasjon();
                    p_spek.SetRep(Repository);
                    p_spek.TopMost = true;
                    p_spek.Show();
                    break;
                case "&Hent produktspesifikasjon...":
                    // Modal, unlike the product specification form above.
                    var Produktspek = new frmMetakatBestillinger();
                    Produktspek.SetRep(Repository);
                    Produktspek.ShowDialog();
                    break;
                case "Lag diagram":
                    GenererDiagram(Repository);
                    break;
                //--geosynk generator
                case "Generer GML &mapping":
                    GenererGeosynkMappingfiler(Repository);
                    break;
                case "&Legg inn Nillable":
                    // Adds tag "nillable" with value "true" to attributes and, because onRoles is
                    // true, to named association roles as well.
                    GenererTaggedValue(Repository, "nillable", "true", true, true);
                    break;
                //--Rydd modell
                case "Legg inn SOSI_navn":
                    // Both flags are passed as true; the method's work happens inside its
                    // onAttribute branch.
                    GenererTaggedValueSOSI_navn(Repository, true, true);
                    break;
                case "Dokumenter tillegg":
                    GenererDokumentasjonTillegg(Repository);
                    break;
                case "Generer dokumentasjon...":
                    GenererDokumentasjon(Repository);
                    break;
                case "Transformer til SERES":
                    GenererSERES(Repository);
                    break;
                case "Legg inn codeList url for kodelister":
                    GenererKodelisteTaggedValue(Repository);
                    break;
                case "Legg inn defaultCodeSpace url for kodeliste attributter":
                    AddDefaultCodespaceToCodelistAttribute(Repository);
                    break;
                case "Generer GML Eksempel...":
                    GenererGML(Repository);
                    break;
                case "Generer dokumentasjon2":
                    GenererDokumentasjon2(Repository);
                    break;
                case "Fix topo for GML":
                    FixTopo(Repository);
                    break;
                case "Generer REST_REL tagged value":
                    AddTaggedValue_REST_REL(Repository);
                    break;
                case "Eksporter til CSV":
                    ExportCSV(Repository);
                    break;

                case "Valider UML modell":
                    ValidateUMLModel(Repository);
                    break;
            }
        }

        /// <summary>
        /// Entry point for the REST_REL menu item: after the stereotype check, the recursive walk
        /// starts at the selected package with a fixed URL prefix that is handed unchanged to every
        /// nested package.
        /// </summary>
        private void AddTaggedValue_REST_REL(Repository Repository)
        {
            if (SjekkOmPakkeValgt(Repository))
            {
                Package valgtPakke = Repository.GetTreeSelectedPackage();
                Repository.WriteOutput("System", "Legger til REST_REL tagged value for pakke " + valgtPakke.Name, 0);
                AddTaggedValue_REST_REL_InPackage("http://rel.kxml.no/noark5/v4/api/", valgtPakke, Repository);
                Repository.WriteOutput("System", "Ferdig taggedvalue", 0);
            }
            else
            {
                MessageBox.Show("Vennligst velg en pakke med stereotype applicationSchema ihht SOSI/GML UML profil eller KXML profil.");
            }
        }

        /// <summary>
        /// Writes REST_REL tags for one package and recurses into its subpackages. Every URL is
        /// "&lt;prefix&gt;&lt;lower-cased name passed through geoUtil.Æøåfix&gt;/…" ending in '/'.
        /// Package segments always come from the package that owns the class, or the codelist or
        /// related class, not from the package the walk started at.
        /// </summary>
        private void AddTaggedValue_REST_REL_InPackage(string urlprefix, Package valgtPakke, Repository Repository)
        {
            // The package element itself gets one tag of the form "<prefix><package>/".
            geoUtil.SaveNewTaggedValueOnElement(valgtPakke.Element, "REST_REL", (urlprefix + geoUtil.Æøåfix(valgtPakke.Name.ToLower()) + "/"));
            foreach (Element el in valgtPakke.Elements)
            {
                // Codelist classes get no tags of their own; every other Class does, enumerations
                // included.
                if (el.Type == "Class" && el.Stereotype.ToLower() != "codelist")
                {
                    // Each class gets three REST_REL values: "self", the collection URL
                    // "<prefix><package>/<class>/", and the creation URL
                    // "<prefix><package>/ny-<class>/". The same tag name is written three times
                    // with different values.
                    geoUtil.SaveNewTaggedValueOnElement(el, "REST_REL", "self");
                    geoUtil.SaveNewTaggedValueOnElement(el, "REST_REL", (urlprefix + geoUtil.Æøåfix(valgtPakke.Name.ToLower()) + "/" + geoUtil.Æøåfix(el.Name.ToLower()) + "/"));
                    geoUtil.SaveNewTaggedValueOnElement(el, "REST_REL", (urlprefix + geoUtil.Æøåfix(valgtPakke.Name.ToLower()) + "/ny-" + geoUtil.Æøåfix(el.Name.ToLower()) + "/"));

                    foreach (Attribute att in el.Attributes)
                    {
                        // ClassifierID 0 means the attribute's type is not a model element, for
                        // example a primitive type, so there is no classifier to look up.
                        if (att.ClassifierID != 0)
                        {
                            Element classifier = Repository.GetElementByID(att.ClassifierID);
                            // Only attributes typed by a codelist add a link. That link uses the
                            // codelist's own package name, which may differ from the class's
                            // package.
                            if (classifier.Stereotype.ToLower() == "codelist")
                            {
                                Package pakke = Repository.GetPackageByID(classifier.PackageID);
                                geoUtil.SaveNewTaggedValueOnElement(el, "REST_REL", (urlprefix + geoUtil.Æøåfix(pakke.Name.ToLower()) + "/" + geoUtil.Æøåfix(classifier.Name.ToLower()) + "/"));
                            }
                        }
                    }
                    foreach (Connector con in el.Connectors)
                    {
                        // MetaType is lower-cased here, so "Association" and "Aggregation" both
                        // match; any other connector kind, such as generalization, is ignored.
                        if (con.MetaType.ToLower() == "association" || con.MetaType.ToLower() == "aggregation")
                        {
                            //---ClientEnd
                            if (con.ClientID == el.ElementID && !string.IsNullOrEmpty(con.SupplierEnd.Role))
                            {
                                geoUtil.SaveNewTaggedValueOnElement(el, "REST_REL", (urlprefix + geoUtil.Æøåfix(valgtPakke.Name.ToLower()) + "/" + geoUtil.Æøåfix(con.SupplierEnd.Role.ToLower()) + "/"));
                                Element relatertEl = Repository.GetElementByID(con.SupplierID);
                                // A connector whose other end has the same name as this class,
                                // such as a self-association, gets no "ny-" link. The related
                                // class's own package is used for that link.
                                if (relatertEl.Name != el.Name)
                                {
                                    var relatertPakke = Repository.GetPackageByID(relatertEl.PackageID);
                                    geoUtil.SaveNewTaggedValueOnElement(el, "REST_REL", (urlprefix + geoUtil.Æøåfix(relatertPakke.Name.ToLower()) + "/ny-" + geoUtil.Æøåfix(relatertEl.Name.ToLower()) + "/"));
                                }
                            }
                            //---SupplierEnd
                            if (con.SupplierID == el.ElementID && !string.IsNullOrEmpty(con.ClientEnd.Role))
                            {
                                geoUtil.SaveNewTaggedValueOnElement(el, "REST_REL", (urlprefix + geoUtil.Æøåfix(valgtPakke.Name.ToLower()) + "/" + geoUtil.Æøåfix(con.ClientEnd.Role.ToLower()) + "/"));
                                Element relatertEl = Repository.GetElementByID(con.ClientID);
                                if (relatertEl.Name != el.Name)
                                {
                                    var relatertPakke = Repository.GetPackageByID(relatertEl.PackageID);
                                    geoUtil.SaveNewTaggedValueOnElement(el, "REST_REL", urlprefix + geoUtil.Æøåfix(relatertPakke.Name.ToLower()) + "/ny-" + geoUtil.Æøåfix(relatertEl.Name.ToLower()) + "/");
                                }
                            }
                        }
                    }
                }
            }
            // Subpackages are visited after the package's own elements, each using its own name in
            // its URLs.
            foreach (Package childPackage in valgtPakke.Packages)
            {
                AddTaggedValue_REST_REL_InPackage(urlprefix, childPackage, Repository);
            }
        }

        /// <summary>
        /// Entry point for the topo fix: after the stereotype check, the whole subtree of the
        /// selected package is processed and progress is written to the System output tab.
        /// </summary>
        private void FixTopo(Repository repository)
        {
            if (SjekkOmPakkeValgt(repository))
            {
                Package valgtPakke = repository.GetTreeSelectedPackage();
                repository.WriteOutput("System", "Fikser topo assosiasjoner for pakke " + valgtPakke.Name, 0);
                FixTopoInPackage(valgtPakke);
                repository.WriteOutput("System", "Ferdig topo fiks", 0);
            }
            else
            {
                MessageBox.Show("Vennligst velg en pakke med stereotype applicationSchema ihht SOSI/GML UML profil eller KXML profil.");
            }
        }

        /// <summary>
        /// Marks both ends of every connector with stereotype "topo" (case-insensitive) as
        /// xsdEncodingRule = "notEncoded" across the package tree. A connector between two classes
        /// in the tree is reached from both ends and simply gets the same values again.
        /// </summary>
        private static void FixTopoInPackage(Package valgtPakke)
        {
            foreach (Element el in valgtPakke.Elements)
            {
                if (el.Type == "Class")
                {
                    foreach (Connector con in el.Connectors)
                    {
                        if (con.Stereotype.ToLower() == "topo")
                        {
                            geoUtil.SaveTaggedValueOnConnectorEnd(con.ClientEnd, "xsdEncodingRule", "notEncoded");
                            geoUtil.SaveTaggedValueOnConnectorEnd(con.SupplierEnd, "xsdEncodingRule", "notEncoded");
                            // The end tags are persisted through the connector's Update after both
                            // ends are set.
                            con.Update();
                        }
                    }
                }
            }
            foreach (Package childPackage in valgtPakke.Packages)
            {
                FixTopoInPackage(childPackage);
            }
        }

        private void GenererGML(Repository Repository)
        {
            var frmGml = new frmGMLEx();
            frmGml.SetRep(Repository);
            frmGml.ShowDialog();
        }

        /// <summary>
        /// The targetNamespace is read once from the selected package and reused unchanged for all
        /// nested packages.
        /// </summary>
        private void GenererKodelisteTaggedValue(Repository Repository)
        {
            if (SjekkOmPakkeValgt(Repository))
            {
                var valgtPakke = Repository.GetTreeSelectedPackage();
                var targetNamespace = geoUtil.GetTaggedValueFromElement(valgtPakke.Element, "targetNamespace");
                GenererKodelisteTaggedValueForPackage(valgtPakke, targetNamespace);
            }
            else
            {
                MessageBox.Show("Vennligst velg en pakke med stereotype applicationSchema ihht SOSI/GML UML profil eller KXML profil.");
            }
        }

        /// <summary>
        /// Sets the codeList tag on codelists that have asDictionary exactly "true"
        /// (case-sensitive), in this package and all nested ones. Example: targetNamespace "N" and
        /// codelist "Farge" give codeList = "N/Farge.xml".
        /// </summary>
        private void GenererKodelisteTaggedValueForPackage(Package valgtPakke, string targetNamespace)
        {
            foreach (Element el in valgtPakke.Elements)
            {
                //--Codelist
                if (el.Type == "Class" && el.Stereotype.ToLower() == "codelist")
                {
                    var generate = false;
                    //--Sjekk om skal sjekkes for codeList, boolean tag asDictionary=true betyr ja, alt annet betyr nei
                    if (!String.IsNullOrWhiteSpace(geoUtil.GetTaggedValueFromElement(el, "asDictionary")) && geoUtil.GetTaggedValueFromElement(el, "asDictionary") == "true")
                    {
                        generate = true;
                    }

                    if (generate)
                    {
                        geoUtil.SaveTaggedValueOnElement(el, "codeList", targetNamespace + "/" + el.Name + ".xml");
                    }
                }
            }

            foreach (Package nestedPackage in valgtPakke.Packages)
            {
                GenererKodelisteTaggedValueForPackage(nestedPackage, targetNamespace);
            }
        }

        /// <summary>
        /// Applies the stereotype check, then starts the recursive walk from the selected package.
        /// </summary>
        private void AddDefaultCodespaceToCodelistAttribute(Repository Repository)
        {
            if (SjekkOmPakkeValgt(Repository))
            {
                var valgtPakke = Repository.GetTreeSelectedPackage();
                AddDefaultCodespaceToCodelistAttributeForPackage(valgtPakke, Repository);
            }
            else
            {
                MessageBox.Show("Vennligst velg en pakke med stereotype applicationSchema ihht SOSI/GML UML profil eller KXML profil.");
            }
        }

        /// <summary>
        /// For every attribute of ordinary classes that is typed by a model element, copies that
        /// classifier's codeList tag into the attribute's defaultCodeSpace tag, recursing into
        /// nested packages. The classifier's stereotype is not checked. The codeList values are the
        /// ones GenererKodelisteTaggedValue writes, so running that item first provides what is
        /// copied here.
        /// </summary>
        private void AddDefaultCodespaceToCodelistAttributeForPackage(Package valgtPakke, Repository repository)
        {
            foreach (Element el in valgtPakke.Elements)
            {
                if (el.Type == "Class")
                {
                    // Codelist and enumeration classes are skipped, since their attributes are
                    // code values rather than references to code lists.
                    if (el.Stereotype.ToLower() != "codelist" && el.Stereotype.ToLower() != "enumeration")
                    {
                        foreach (Attribute att in el.Attributes)
                        {
                            if (att.ClassifierID != 0)
                            {
                                    var classifier = repository.GetElementByID(att.ClassifierID);
                                    geoUtil.SaveTaggedValueOnAttribute(att, "defaultCodeSpace", geoUtil.GetTaggedValueFromElement(classifier, "codeList"));
                            }
                        }
                    }
                }
            }

            foreach (Package nestedPackage in valgtPakke.Packages)
            {
                AddDefaultCodespaceToCodelistAttributeForPackage(nestedPackage, repository);
            }
        }

        private void GenererSERES(Repository Repository)
        {
            var generator = new GeneratorUML_SERESTransformasjon(Repository);
            generator.ExecuteTransformerToSERES();
        }

        /// <summary>
        /// Writes a Word document for the selected package into a "dokumentasjon" folder next to
        /// the project file and opens it. Unlike most handlers, no stereotype check is made.
        /// Example: project "...\m\proj.eap" and package "Veg" give "...\m\dokumentasjon\Veg.docx".
        /// </summary>
        private void GenererDokumentasjon2(Repository Repository)
        {
            Package p = Repository.GetTreeSelectedPackage();
            string mappeDokumentasjon = Path.GetDirectoryName(Repository.ConnectionString) + "\\dokumentasjon";
            string filnavn = p.Name + ".docx";
            string pathTilDok = mappeDokumentasjon + "\\" + filnavn;
            if (!Directory.Exists(mappeDokumentasjon))
            {
                Directory.CreateDirectory(mappeDokumentasjon);
            }
            GeneratorISO19131Dokumentasjon2 gen = new GeneratorISO19131Dokumentasjon2(Repository);
            // The base report is written first. IsSOSI then inspects the written file and decides
            // whether the SOSI syntax section is added to the same path.
            gen.LagRapport(p, pathTilDok);
            //--lag sosisyntaks-rapport..
            if (gen.IsSOSI(pathTilDok))
            {
                // True unless the package has sosi_spesifikasjonstype = "produktspesifikasjon"
                // (both compared lower-cased), and is passed to the syntax generator as whether
                // this is a general specification.
                bool harGenerellPs = true;
                foreach (TaggedValue tag in p.Element.TaggedValues)
                {
                    if (tag.Name.ToLower() == "sosi_spesifikasjonstype" && tag.Value.ToLower() == "produktspesifikasjon")
                    {
                        harGenerellPs = false;
                    }
                }
                // The object types and code lists are built from the repository object, not from
                // the selected package p.
                Sosimodell sosiModell = new Sosimodell(Repository);
                List<Objekttype> sosiModellObjekttyper = sosiModell.ByggObjektstruktur();
                List<SosiKodeliste> alleKodelister = sosiModell.ByggSosiKodelister();

                WordSOSIRealisering2Generator gSosiSyntaks = new WordSOSIRealisering2Generator();
                gSosiSyntaks.LagWordRapportSosiSyntaks(sosiModellObjekttyper, harGenerellPs, alleKodelister, p.Name, pathTilDok);
            }
            // Opens the finished .docx with the program associated with that extension.
            Process.Start(pathTilDok);
        }

        /// <summary>
        /// Same output path rule as GenererDokumentasjon2, but with the older generator, which is
        /// given only the file path and no SOSI syntax step.
        /// </summary>
        private void GenererDokumentasjon(Repository Repository)
        {
            Package p = Repository.GetTreeSelectedPackage();
            string mappeDokumentasjon = Path.GetDirectoryName(Repository.ConnectionString) + "\\dokumentasjon";
            string filnavn = p.Name + ".docx";
            string pathTilDok = mappeDokumentasjon + "\\" + filnavn;
            if (!Directory.Exists(mappeDokumentasjon))
            {
                Directory.CreateDirectory(mappeDokumentasjon);
            }

            GeneratorISO19131Dokumentasjon gen = new GeneratorISO19131Dokumentasjon(Repository);
            gen.LagRapport(pathTilDok);
            Process.Start(pathTilDok);
        }

        private void GenererDiagram(Repository Repository)
        {
            GeneratorMetakatProduktspesifikasjonOld gen = new GeneratorMetakatProduktspesifikasjonOld(Repository);
            gen.LagDiagram();
        }

        /// <summary>
        /// Reports, in the System output tab, how classes in the selected package differ from the
        /// class each one realizes: changed abstract flag, changed name, and attributes with no
        /// same-named attribute in the realized class. Attributes removed relative to the realized
        /// class are not reported, and nested packages are not visited.
        /// </summary>
        private void GenererDokumentasjonTillegg(Repository Repository)
        {
            Package p = Repository.GetTreeSelectedPackage();
            if (SjekkOmPakkeValgt(Repository))
            {
                Repository.WriteOutput("System", "Sjekk av tillegg i produktspesifikasjon:", 0);
                foreach (Element el in p.Elements)
                {
                    //--Class
                    if (el.Type == "Class" && el.Stereotype.ToLower() != "codelist" && el.Stereotype.ToLower() != "enumeration")
                    {
                        Element ele = null;
                        // If a class realizes several elements, the last one in the collection is
                        // used for the comparison.
                        foreach (Element child in el.Realizes)
                        {
                            ele = child;
                        }
                        if (ele != null)
                        {
                            if (ele.Abstract != el.Abstract)
                            {
                                Repository.WriteOutput("System", el.Name + " abstrakt er endret", 0);
                            }
                            if (ele.Name != el.Name)
                            {
                                Repository.WriteOutput("System", el.Name + " navn er endret fra " + ele.Name, 0);
                            }
                            foreach (Attribute att in el.Attributes)
                            {
                                if (!FinnesAttributt(att, ele))
                                {
                                    Repository.WriteOutput("System", el.Name + ":" + att.Name + " ny attributt som ikke finnes i fagområde", 0);
                                }
                            }
                        }
                        else
                        {
                            // A class that realizes nothing is reported as new.
                            Repository.WriteOutput("System", el.Name + " ny klasse som ikke finnes i fagområde", 0);
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Case-sensitive name match only; type and multiplicity are not compared. Stops at the
        /// first match.
        /// </summary>
        private bool FinnesAttributt(Attribute att, Element realisertFra)
        {
            bool finnes = false;
            foreach (Attribute fagomr in realisertFra.Attributes)
            {
                if (att.Name == fagomr.Name)
                {
                    finnes = true;
                    break;
                }
            }
            return finnes;
        }

        /// <summary>
        /// Gives every attribute of non-codelist classes in the selected package a SOSI_navn tag
        /// equal to the upper-cased attribute name, for example "bredde" becomes "BREDDE". Nested
        /// packages are not visited.
        /// </summary>
        private void GenererTaggedValueSOSI_navn(Repository Repository, bool onAttribute, bool onRoles)
        {
            var valgtPakke = Repository.GetTreeSelectedPackage();
            if (SjekkOmPakkeValgt(Repository))
            {
                
                //--attributter
                if (onAttribute == true)
                {
                    foreach (Element el in valgtPakke.Elements)
                    {
                        if (el.Type == "Class" && el.Stereotype.ToLower() != "codelist")
                        {
                            foreach (var att in el.Attributes)
                            {
                                bool finnes = false;
                                // The existence check is case-insensitive, so an existing
                                // "sosi_navn" or "SOSI_NAVN" tag prevents a second one, and its
                                // value is left as it is.
                                foreach (AttributeTag tag in ((Attribute)att).TaggedValues)
                                {
                                    if (tag.Name.ToLower() == "sosi_navn")
                                    {
                                        finnes = true;
                                    }
                                }
                                if (!finnes)
                                {
                                    var tv = ((Attribute)att).TaggedValues.AddNew("SOSI_navn", "");
                                    tv.Value = ((Attribute)att).Name.ToUpper();
                                    tv.Update();
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                MessageBox.Show(Resources.Msg_ChooseApplicationSchemaPackage);
            }
        }

        /// <summary>
        /// Adds tag=value to attributes, and optionally to named association roles, of the elements
        /// directly in the selected package. No existing tag is looked up first, so each run adds
        /// another tag with that name.
        /// </summary>
        private void GenererTaggedValue(Repository Repository, string tag, string value, bool onAttribute, bool onRoles)
        {
            var valgtPakke = Repository.GetTreeSelectedPackage();
            // An association between two classes of the package is reached from both ends.
            var behandletRelasjoner = new List<int>();
            if (SjekkOmPakkeValgt(Repository))
            {
                if(onAttribute == true)
                {
                    foreach (Element el in valgtPakke.Elements)
                    {
                        //--attributtyper
                        if (el.Type == "Class" && el.Stereotype.ToLower() != "codelist")
                        {
                            foreach (var att in el.Attributes)
                            {
                                var tv = ((Attribute)att).TaggedValues.AddNew(tag, "");
                                tv.Value = value;
                                tv.Update();
                            }
                        }
                        // This runs for every element in the package, codelists included, and only
                        // when onAttribute is also true, since it sits inside that branch.
                        if(onRoles)
                        {
                            
                            //--assosiasjonsroller
                            foreach (Connector con in el.Connectors) {
                                // MetaType is compared case-sensitively here, unlike in the
                                // REST_REL walk.
                                if ((con.MetaType == "Association" || con.MetaType == "Aggregation") && !behandletRelasjoner.Contains(con.ConnectorID)) {
                                    behandletRelasjoner.Add(con.ConnectorID);
                                    // Topo connectors get no tags. On other connectors only ends
                                    // with a non-empty role name are tagged.
                                    if (con.Stereotype.ToLower() != "topo") {
                                        if (con.SupplierEnd.Role.Length > 0) {
                                            var tv = con.SupplierEnd.TaggedValues.AddNew(tag, "");
                                            tv.Value = value;
                                            tv.Update();
                                        }
                                        if (con.ClientEnd.Role.Length > 0) {
                                            var tv2 = con.ClientEnd.TaggedValues.AddNew(tag, "");
                                            tv2.Value = value;
                                            tv2.Update();
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                MessageBox.Show(Resources.Msg_ChooseApplicationSchemaPackage);
            }
        }

        #region EA Event Methods
        /// <summary>
        /// EA calls this operation when the add-in is closed, when the model is closed or EA exits, or when the add-in is explicitly disconnected via the Add-Ins manager menu
        /// </summary>
        public void EA_Disconnect()
        {
            // Clean up resources 
            // Force garbage collection to ensure 
            // the eapDotNet object is released 
            GC.Collect();
            // Waiting for finalizers after the collection lets COM wrappers become unreachable and
            // be released before EA continues.
            GC.WaitForPendingFinalizers();
        }

        /// <summary>
        /// Used to Initialize user validation rules
        /// </summary>
        /// <param name="Repository"></param>
        public void EA_OnInitializeUserRules(Repository Repository)
        {
            // Categories are configured before rules, and only when EA supplies a repository.
            if (Repository != null)
            {
                theRules.ConfigureCategories(Repository);
                theRules.ConfigureRules(Repository);
            }
        }

        /// <summary>
        /// Executed when an Element rule needs to be checked
        /// </summary>
        /// <param name="Repository"></param>
        /// <param name="RuleID"></param>
        /// <param name="element"></param>
        public void EA_OnRunElementRule(Repository Repository, String RuleID, Element element)
        {
            // Rule logic lives entirely in ValideringSOSI; the collection afterwards releases COM
            // objects created while checking.
            theRules.RunElementRule(Repository, RuleID, element);
            // Clean up resources 
            // Force garbage collection to ensure 
            // the eapDotNet object is released 
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }

        /// <summary>
        /// Executed when a diagram rule needs to be checked
        /// </summary>
        /// <param name="Repository"></param>
        /// <param name="RuleID"></param>
        /// <param name="lDiagramID"></param>
        public void EA_OnRunDiagramRule(Repository Repository, string RuleID, long lDiagramID)
        {
            // Clean up resources 
            // Force garbage collection to ensure 
            // the eapDotNet object is released 
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }

        /// <summary>
        /// Executed when a connector rule needs to be checked
        /// </summary>
        /// <param name="Repository"></param>
        /// <param name="RuleID"></param>
        /// <param name="lConnectorID"></param>
        public void EA_OnRunConnectorRule(Repository Repository, string RuleID, long lConnectorID)
        {
            // The connector is passed by ID; resolving it into an object is left to
            // ValideringSOSI.
            theRules.RunConnectorRule(Repository, RuleID, lConnectorID);
            // Clean up resources 
            // Force garbage collection to ensure 
            // the eapDotNet object is released 
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }

        /// <summary>
        /// Executed when an attribute rule needs to be checked
        /// </summary>
        /// <param name="Repository"></param>
        /// <param name="RuleID"></param>
        /// <param name="AttGUID"></param>
        /// <param name="lObjectID"></param>
        public void EA_OnRunAttributeRule(Repository Repository, string RuleID, string AttGUID, long lObjectID)
        {
            // Both the attribute GUID and its owning element's ID are passed on for the rule to
            // resolve.
            theRules.RunAttributeRule(Repository, RuleID, AttGUID, lObjectID);
            // Clean up resources 
            // Force garbage collection to ensure 
            // the eapDotNet object is released 
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }
        #endregion

        /// <summary>
        /// After the stereotype check, the mapping uses the PostGIS schema name from user settings.
        /// </summary>
        private void GenererGeosynkMappingfiler(Repository Repository)
        {
            if (SjekkOmPakkeValgt(Repository))
            {
                var gen = new GeneratorPostGISGeosynkMapping(Repository);
                gen.GenererPostGISGeosynkMapping(Settings.Default.PostGISSkjema, true, true);
            }
            else
            {
                MessageBox.Show(Resources.Msg_ChooseApplicationSchemaPackage);
            }
        }

        /// <summary>
        /// Like the other generator handlers, opens a modal form bound to the repository only when
        /// the selection passes SjekkOmPakkeValgt.
        /// </summary>
        private void GenererFMESchemaMapperfiler(Repository Repository)
        {
            if (SjekkOmPakkeValgt(Repository))
            {
                var frm = new frmFME();
                frm.SetRep(Repository);
                frm.ShowDialog();
            }
            else
            {
                MessageBox.Show(Resources.Msg_ChooseApplicationSchemaPackage);
            }
        }

        /// <summary>
        /// Validation is done inside frmValider; this method only gates on the selected package and
        /// shows it modally.
        /// </summary>
        private void Konsistenssjekk(Repository Repository)
        {
            if (SjekkOmPakkeValgt(Repository))
            {
                var frm = new frmValider();
                frm.SetRep(Repository);
                frm.ShowDialog();
            }
            else
            {
                MessageBox.Show(Resources.Msg_ChooseApplicationSchemaPackage);
            }
        }

        

        /// <summary>
        /// Same gate-then-modal-form pattern as the FME handler.
        /// </summary>
        private void GenererDeegreeMappingfiler(Repository Repository)
        {
            if (SjekkOmPakkeValgt(Repository))
            {
                var frm = new frmDeegree();
                frm.SetRep(Repository);
                frm.ShowDialog();
            }
            else
            {
                MessageBox.Show(Resources.Msg_ChooseApplicationSchemaPackage);
            }
        }

        /// <summary>
        /// Exports the selected package as XMI into an "xmi" folder next to the project file. The
        /// XMI is then imported into a new .eap copied from the template embedded as
        /// "Selberix.EA.Tools.mal.eap". A file with the same name next to the project is
        /// overwritten.
        /// </summary>
        private void KopierModellTilNyEap(Repository rep)
        {
            // No stereotype check is made here; any selected package is exported.
            Package valgtPakke = rep.GetTreeSelectedPackage();
            var rootdir = Path.GetDirectoryName(rep.ConnectionString);
            string xmiTempfil = rootdir + "\\xmi\\pakkekopiering.xmi";
            string xmimappe = Path.GetDirectoryName(xmiTempfil);
            string filnavn = valgtPakke.Name + ".eap";
            string nyEAP = rootdir + "\\" + filnavn;
            if (!Directory.Exists(xmimappe))
            {
                Directory.CreateDirectory(xmimappe);
            }
            // EA dialogs are suppressed only around the export call and switched back on right
            // after.
            rep.SuppressEADialogs = true;
            // The exported file is always named pakkekopiering.xmi, so each export replaces the
            // previous temporary file.
            rep.GetProjectInterface().ExportPackageXMI(valgtPakke.PackageGUID, EnumXMIType.xmiEADefault, 1, 0, 0, 0, xmiTempfil);
            rep.SuppressEADialogs = false;
            //-- Create new eap-fil
            using (Stream ressursFil = GetType().Assembly.GetManifestResourceStream("Selberix.EA.Tools.mal.eap"))
            //--ut fil
            using (var outFile = File.Create(nyEAP))
            {
                ressursFil.CopyTo(outFile);
            }

            // A second, separate EA automation instance is opened on the new file so the import
            // does not touch the repository the user is working in.
            Repository m_repository = new Repository();

            m_repository.OpenFile(nyEAP);

            // The XMI is imported below the template's package with this fixed GUID.
            m_repository.GetProjectInterface().ImportPackageXMI("{DF4541FF-7C2B-4f20-8340-F8592A3C03D2}", xmiTempfil, 1, 1);
            // The second instance is closed before the file is handed to the shell to open.
            m_repository.Exit();
            Process.Start(nyEAP);
        }

        private void GenererGeoserverMappingfiler(Repository Repository)
        {
            if (SjekkOmPakkeValgt(Repository))
            {
                var frm = new frmGeoserver();
                frm.SetRep(Repository);
                frm.ShowDialog();
            }
            else
            {
                MessageBox.Show(Resources.Msg_ChooseApplicationSchemaPackage);
            }
        }

        /// <summary>
        /// Gate used by most menu handlers: true only when the selected tree package's element has
        /// stereotype applicationSchema, underarbeid or "under arbeid", compared lower-cased.
        /// </summary>
        private bool SjekkOmPakkeValgt(Repository Repository)
        {
            var pakkeOkStatus = false;
            try
            {
                // Any failure while reading the selection or its element, for example when nothing
                // usable is selected, is caught and reported as false, so callers only show their
                // message.
                Package p = Repository.GetTreeSelectedPackage();
                if (p.Element.Stereotype.ToLower() == "applicationschema" || p.Element.Stereotype.ToLower() == "underarbeid" || p.Element.Stereotype.ToLower() == "under arbeid")
                {
                    pakkeOkStatus = true;
                }
            }
            catch (Exception)
            {
                pakkeOkStatus = false;   
            }
            
            return pakkeOkStatus;
        }

        /// <summary>
        /// Non-modal: the ArcGIS form stays open alongside EA and is handed the repository before
        /// showing.
        /// </summary>
        private void TransformerGMLUML_ArcGISUML(Repository Repository)
        {
            if (SjekkOmPakkeValgt(Repository))
            {
                FrmArcGis frm = new FrmArcGis();
                frm.SetRep(Repository);
                frm.Show();
            }
            else
            {
                MessageBox.Show(Resources.Msg_ChooseApplicationSchemaPackage);
            }
        }

        /// <summary>
        /// Same gate-then-modal-form pattern as the other generator handlers.
        /// </summary>
        private void GenererPostGISDB(Repository Repository)
        {
            if (SjekkOmPakkeValgt(Repository))
            {
                var frm = new frmPostGIS();
                frm.SetRep(Repository);
                frm.ShowDialog();
            }
            else
            {
                MessageBox.Show(Resources.Msg_ChooseApplicationSchemaPackage);
            }
        }

        private void GenerateGeoSosiProFiles(Repository repository)
        {
            // Names must be in lower case, because the check lower-cases the package's tag names
            // before comparing.
            var requiredTags = new[] {"sosi_versjon"};
            if (!SjekkOmPakkeValgt(repository))
            {
                MessageBox.Show(Resources.Msg_ChooseApplicationSchemaPackage);
                return;
            }

            // Checked only after the stereotype test, so a wrong package gets the stereotype
            // message rather than a list of missing tags.
            if (!SjekkOmPakkeHarNodvendigeTags(repository, requiredTags, out var missingTags))
            {
                // The missing tag names are joined with ", " into the resource message.
                MessageBox.Show(string.Format(Resources.PackageMissingRequiredTags, string.Join(", ", missingTags)));
                return;
            }

            var frm = new frmGeoSOSIPro();
            // This form is initialised through Setup rather than SetRep and shown non-modally.
            frm.Setup(repository);
            frm.Show();
        }

        /// <summary>
        /// Returns true when every required name appears among the selected package's tag names,
        /// which are compared lower-cased and so match regardless of case. Example: a tag
        /// "SOSI_versjon" satisfies "sosi_versjon". Any exception yields false.
        /// </summary>
        private bool SjekkOmPakkeHarNodvendigeTags(Repository Repository, IEnumerable<string> nodvendigeTags, out List<string> missingTags)
        {
            missingTags = new List<string>();

            try
            {
                var pakkeTags = Repository.GetTreeSelectedPackage().Element.TaggedValues.Cast<TaggedValue>();

                missingTags.AddRange(nodvendigeTags.Where(tag => !pakkeTags.Any(t => t.Name.ToLower().Equals(tag))));

                return !missingTags.Any();
            }
            catch
            {
                return false;
            }
        }

        private void ArvedeEgenskaperAvPå(Repository Repository)
        {
            var objekt = Repository.GetTreeSelectedObject();
            // Only a diagram selected in the Project Browser is accepted; anything else gets a
            // message.
            if (!(objekt is Diagram))
            {
                MessageBox.Show("Vennligst velg et diagram i Project Browser.");
            }
            
        }

        /// <summary>
        /// For every attribute of non-codelist classes directly in the selected package whose type
        /// is a model element other than the listed base and geometry types, makes the attribute
        /// point to a class of that name inside the selected package. A same-named class there is
        /// reused; otherwise the classifier is copied in.
        /// </summary>
        private void KopierTilProduktspek(Repository Repository)
        {
            Package valgtPakke = Repository.GetTreeSelectedPackage();
            if (SjekkOmPakkeValgt(Repository))
            {
                // Creates the "Kopiering" output tab, which receives each processed type name and
                // any error message.
                Repository.CreateOutputTab("Kopiering");
                foreach (Element el in Repository.GetTreeSelectedPackage().Elements)
                {
                    //--Class
                    if (el.Type == "Class" && el.Stereotype.ToLower() != "codelist")
                    {
                        foreach (Attribute att in el.Attributes)
                        {
                            //--Datatype (??), kodelister og tilleggskodelister
                            if (att.ClassifierID != 0 && att.Type.ToLower() != "characterstring" && att.Type.ToLower() != "integer" && att.Type.ToLower() != "real" && att.Type.ToLower() != "boolean" && att.Type.ToLower() != "date" && att.Type.ToLower() != "datetime" && att.Type.ToLower() != "punkt" && att.Type.ToLower() != "kurve" && att.Type.ToLower() != "flate")
                            {
                                Repository.WriteOutput("Kopiering", att.Type, 0);
                                try
                                {
                                    // The lookup is by type name, not by ID. Example: two
                                    // attributes of type "Farge" whose codelist lives elsewhere:
                                    // the first creates a copy named "Farge" here, and the second
                                    // finds that copy by name and is pointed at it.
                                    var relId = FinnesObjektIPakke(att.Type, valgtPakke);
                                    if (relId == 0)
                                    {
                                        var rel = Repository.GetElementByID(att.ClassifierID);
                                        // A classifier that already lives in this package is
                                        // kept.
                                        relId = rel.ElementID;
                                        if (valgtPakke.PackageID != rel.PackageID)
                                        {
                                            // The copy is created with the source's name and type;
                                            // KopierElement then fills in stereotype, notes, tags
                                            // and attributes.
                                            Element relNy = (Element)valgtPakke.Elements.AddNew(rel.Name, rel.Type);
                                            KopierElement(rel, relNy);
                                            relNy.PackageID = valgtPakke.PackageID;
                                            relNy.Update();
                                            relId = relNy.ElementID;
                                        }
                                    }
                                    // Runs in every case, so the attribute ends up typed by the
                                    // found, kept or copied class.
                                    att.ClassifierID = relId;
                                    att.Update();
                                }
                                catch (Exception e)
                                {
                                    // A failure affects only the current attribute; the loop goes
                                    // on with the next one.
                                    Repository.WriteOutput("Kopiering", e.Message, 0);
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                MessageBox.Show(Resources.Msg_ChooseApplicationSchemaPackage);
            }
        }

        /// <summary>
        /// Returns the ElementID of the class with exactly this name (case-sensitive) directly in
        /// the package, or 0 when none exists. If several share the name, the last one wins.
        /// </summary>
        private int FinnesObjektIPakke(string navn, Package valgtPakke)
        {
            int elementID = 0;
            // The refresh makes elements added through AddNew during the current copy run visible
            // to this lookup.
            valgtPakke.Elements.Refresh();
            foreach (Element el in valgtPakke.Elements)
            {
                if (el.Name == navn)
                {
                    elementID = el.ElementID;
                }
            }
            return elementID;
        }

        /// <summary>
        /// Copies stereotype, notes, tagged values and attributes, with their tags, from e onto the
        /// already created nyen. Connectors and operations are not copied.
        /// </summary>
        private void KopierElement(Element e, Element nyen)
        {
            nyen.Stereotype = e.Stereotype;
            nyen.Notes = e.Notes;
            // Saved first, so the element has its ID before tags and attributes are added.
            nyen.Update();
            // Two extra tags record the source element's GUID and name, so a copy can be traced
            // back to where it came from.
            TaggedValue tag1 = nyen.TaggedValues.AddNew("Meta-CopyFrom", "");
            tag1.Value = e.ElementGUID;
            tag1.Update();
            TaggedValue tag2 = nyen.TaggedValues.AddNew("Meta-CopyFromName", "");
            tag2.Value = e.Name;
            tag2.Update();
            foreach (TaggedValue tag in e.TaggedValues)
            {
                TaggedValue tavN = nyen.TaggedValues.AddNew(tag.Name, "");
                tavN.Value = tag.Value;
                tavN.Update();
            }
            foreach (Attribute att in e.Attributes)
            {
                Attribute attN = nyen.Attributes.AddNew(att.Name, att.Type);
                attN.Default = att.Default;
                attN.Notes = att.Notes;
                // The ClassifierID is copied as it is, so attributes of the copy keep pointing at
                // the original types rather than at any copies.
                attN.ClassifierID = att.ClassifierID;
                attN.LowerBound = att.LowerBound;
                attN.UpperBound = att.UpperBound;
                attN.Update();
                foreach (AttributeTag tag in att.TaggedValues)
                {
                    AttributeTag attTn = attN.TaggedValues.AddNew(tag.Name, "");
                    attTn.Value = tag.Value;
                    attTn.Update();
                }
            }
        }

        /// <summary>
        /// Switches the UseAlias setting of each diagram directly in the selected package. Each
        /// diagram is flipped from its own current value, so diagrams in mixed states stay mixed.
        /// </summary>
        private void AliasAvPå(Repository rep) 
        {
            var pakke = rep.GetTreeSelectedPackage();

            try 
            {
                foreach (Diagram dia in pakke.Diagrams)
                {
                    // "UseAlias=0" is tested first. A diagram whose style contains neither setting
                    // is left unchanged.
                    if (dia.ExtendedStyle.Contains("UseAlias=0"))
                    {
                        dia.ExtendedStyle = dia.ExtendedStyle.Replace("UseAlias=0", "UseAlias=1");
                        dia.Update();
                    }
                    else if (dia.ExtendedStyle.Contains("UseAlias=1"))
                    {
                        dia.ExtendedStyle = dia.ExtendedStyle.Replace("UseAlias=1", "UseAlias=0");
                        dia.Update();
                    }
                }
                // The refresh reloads the package's diagram collection after the updates.
                pakke.Diagrams.Refresh();
            }
            catch (Exception er) 
            {
                // Any exception stops the loop and is shown; diagrams already updated keep their
                // new setting.
                MessageBox.Show(er.Message);
            }
        }
    }
}
