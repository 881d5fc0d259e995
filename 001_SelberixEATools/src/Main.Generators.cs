/*
 * Menu handlers of Main. Each checks the tree selection, runs one generator on the selected
 * package, writes the result's location to EA's "System" output tab and opens it through the
 * shell. The two ArcGIS jobs gate on the selected package's stereotype through
 * SjekkOmArcGISPakkeValgt. The others use SjekkOmPakkeValgt. When the check fails, a message box
 * is shown and nothing is generated. CreateEapFileForAlternativeLanguage alone neither logs nor
 * opens anything here.
 */
using System.Diagnostics;
using System.Windows.Forms;
using EA;
using Selberix.EA.Tools.Properties;
using AlternativeLanguageModelGenerator = Selberix.GISTools.Generators.AlternativeLanguageModel.AlternativeLanguageModelGenerator;
using Selberix.GISTools.Generators.ArcGIS;
using Selberix.GISTools.Generators.CSV;
using Selberix.GISTools.Generators.Publish;

namespace Selberix.EA.Tools
{
    /// <summary>
    /// The menu jobs whose generators live in 003.
    /// </summary>
    public partial class Main
    {
        /// <summary>
        /// Shown by both ArcGIS jobs when the selection check fails, including the integrity script
        /// job that also accepts a FeatureDataset package.
        /// </summary>
        private const string MsgVelgArcGISPakke = "Vennligst velg en pakke med stereotype ArcGIS (laget av transformasjonen til ArcGIS UML).";

        private void GenererSQLViewForArcGISKodelister(Repository Repository)
        {
            if (SjekkOmArcGISPakkeValgt(Repository))
            {
                var generator = new ArcGISCodelistViewGenerator(Repository);
                var fil = generator.GenerateSqlFileForCodelistView(Repository.GetTreeSelectedPackage());
                Repository.WriteOutput("System", "SQL views for kodelister skrevet til " + fil.GetFilePath(), 0);
                // Process.Start on a file path opens the file in the program associated with its
                // extension.
                Process.Start(fil.GetFilePath());
            }
            else
            {
                MessageBox.Show(MsgVelgArcGISPakke);
            }
        }

        private void GenererateIntegrityConstraintsSQLScript(Repository Repository)
        {
            // Passing true accepts a FeatureDataset package as well as an ArcGIS one.
            if (SjekkOmArcGISPakkeValgt(Repository, true))
            {
                var generator = new SQLDBIntegrityScriptGenerator(Repository);
                var fil = generator.GenerateScriptFile(Repository.GetTreeSelectedPackage());
                Repository.WriteOutput("System", "SQL-skript med fremmednøkler skrevet til " + fil.GetFilePath(), 0);
                Process.Start(fil.GetFilePath());
            }
            else
            {
                MessageBox.Show(MsgVelgArcGISPakke);
            }
        }

        /// <summary>
        /// The generator writes its log to the output tab and opens the new model itself.
        /// </summary>
        private void CreateEapFileForAlternativeLanguage(Repository Repository)
        {
            if (SjekkOmPakkeValgt(Repository))
            {
                var generator = new AlternativeLanguageModelGenerator(Repository);
                generator.Generate(Repository.GetTreeSelectedPackage());
            }
            else
            {
                MessageBox.Show(Resources.Msg_ChooseApplicationSchemaPackage);
            }
        }

        private void ExportCSV(Repository Repository)
        {
            if (SjekkOmPakkeValgt(Repository))
            {
                var generator = new GeneratorCSV(Repository);
                var mappe = generator.ExportCSV(Repository.GetTreeSelectedPackage());
                Repository.WriteOutput("System", "CSV skrevet til " + mappe, 0);
                // mappe is a folder, so Process.Start opens it in the file browser rather than
                // opening one file.
                Process.Start(mappe);
            }
            else
            {
                MessageBox.Show(Resources.Msg_ChooseApplicationSchemaPackage);
            }
        }

        private void ValidateUMLModel(Repository Repository)
        {
            if (SjekkOmPakkeValgt(Repository))
            {
                // The string Publish returns serves both as the logged text and as the target
                // Process.Start opens. A web address opens in the default browser.
                var url = new PublishUMLValidation().Publish(Repository, Repository.GetTreeSelectedPackage());
                Repository.WriteOutput("System", "Valideringsresultat: " + url, 0);
                Process.Start(url);
            }
            else
            {
                MessageBox.Show(Resources.Msg_ChooseApplicationSchemaPackage);
            }
        }

        /// <summary>
        /// The ArcGIS transform makes a package with stereotype ArcGIS, and in it the FeatureDataset
        /// package that holds the feature classes; any exception, such as having no package
        /// selected, counts as "not selected".
        /// </summary>
        private bool SjekkOmArcGISPakkeValgt(Repository Repository, bool featureDataset = false)
        {
            try
            {
                var stereotype = Repository.GetTreeSelectedPackage().Element.Stereotype;
                // The comparison is case-sensitive, so "arcgis" does not match. With
                // featureDataset false, a "FeatureDataset" package gives false. Example: the
                // integrity-script call passes true, so "FeatureDataset" gives true.
                return stereotype == "ArcGIS" || (featureDataset && stereotype == "FeatureDataset");
            }
            catch (System.Exception)
            {
                return false;
            }
        }
    }
}
