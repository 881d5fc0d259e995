// Stands in for Enterprise Architect (EA): the Project interface of EA's automation interface (XMI export/import in
// the model file format, diagram layout and image, and the model validation rules and results).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace EA
{
    public enum EnumXMIType { xmiEADefault }

    public enum EnumMVErrorType { mvError, mvWarning, mvInformation, mvErrorCritical }

    public class Project
    {
        private readonly Repository repo;
        internal readonly List<string> RuleCategories = new List<string>();
        internal readonly List<(string Id, string Category, EnumMVErrorType Type, string Message)> Rules =
            new List<(string Id, string Category, EnumMVErrorType Type, string Message)>();
        internal readonly List<(string RuleId, EnumMVErrorType Type, string Message)> Results =
            new List<(string RuleId, EnumMVErrorType Type, string Message)>();

        internal Project(Repository repo)
        {
            this.repo = repo;
        }

        /// <summary>
        /// XMIType, DiagramXML, DiagramImage, FormatXML and UseDTD are ignored here. In EA they
        /// choose the XMI version, whether diagrams and their images are exported, and the output
        /// formatting.
        /// </summary>
        public string ExportPackageXMI(string PackageGUID, EnumXMIType XMIType, int DiagramXML, int DiagramImage, int FormatXML, int UseDTD, string FileName)
        {
            var package = repo.GetPackageByGuid(PackageGUID);
            if (package == null) return "Package not found: " + PackageGUID;
            ModelFile.Export(repo, package, FileName);
            return "";
        }

        // Adds the file's package as a child of the package with the given GUID.
        public string ImportPackageXMI(string PackageGUID, string FileName, int ImportDiagrams, int StripGUID)
        {
            var target = repo.GetPackageByGuid(PackageGUID);
            if (target == null) return "Package not found: " + PackageGUID;
            ModelFile.Import(repo, target, FileName, StripGUID == 1, ImportDiagrams != 0);
            return "";
        }

        public string GUIDtoXML(string GUID) => "EAID_" + GUID.Trim('{', '}').Replace('-', '_');

        /// <summary>
        /// Does nothing and always returns true. EA instead lays out the diagram's elements with
        /// the given style and spacing.
        /// </summary>
        public bool LayoutDiagramEx(string DiagramGUID, int LayoutStyle, int Iterations, int LayerSpacing, int ColumnSpacing, bool SavetoDiagram) => true;

        // Saves the diagram opened with Repository.OpenDiagram as a (blank) PNG.
        public string SaveDiagramImageToFile(string FileName)
        {
            if (repo.OpenDiagramID == 0) return "No diagram is open";
            using (var image = new Bitmap(400, 300))
            {
                using (var g = Graphics.FromImage(image)) g.Clear(Color.White);
                image.Save(FileName, ImageFormat.Png);
            }
            return "";
        }

        public string DefineRuleCategory(string Name)
        {
            RuleCategories.Add(Name);
            return "Category" + RuleCategories.Count;
        }

        public string DefineRule(string CategoryID, EnumMVErrorType ErrorType, string ErrorMessage)
        {
            var id = "Rule" + (Rules.Count + 1);
            Rules.Add((id, CategoryID, ErrorType, ErrorMessage));
            return id;
        }

        public void PublishResult(string RuleID, EnumMVErrorType ErrorType, string ErrorMessage)
        {
            Results.Add((RuleID, ErrorType, ErrorMessage));
            // In EA this result goes to the Model Validation tab of the output window, not to the
            // console.
            Console.WriteLine("[Model Validation] " + ErrorType + " " + RuleID + ": " + ErrorMessage);
        }
    }
}
