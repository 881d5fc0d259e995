// Stands in for Enterprise Architect (EA): the Repository of EA's automation interface, over an in-memory model
// read from and written back to a plain XML model file (ModelFile.cs). It also plays EA's project browser
// (tree selection) and output window.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Selberix.Tests")]

namespace EA
{
    public class Repository
    {
        internal readonly Collection ModelList;
        internal readonly Dictionary<int, Package> PackageIndex = new Dictionary<int, Package>();
        internal readonly Dictionary<int, Element> ElementIndex = new Dictionary<int, Element>();
        internal readonly Dictionary<int, Attribute> AttributeIndex = new Dictionary<int, Attribute>();
        internal readonly Dictionary<int, Connector> ConnectorIndex = new Dictionary<int, Connector>();
        internal readonly Dictionary<int, Diagram> DiagramIndex = new Dictionary<int, Diagram>();
        // Every WriteOutput line as "[tab] text".
        internal readonly List<string> Output = new List<string>();
        // Tree selection in the project browser: a Package, Element or Diagram.
        internal object SelectedObject { get; set; }
        internal bool Loading;
        internal int OpenDiagramID;
        private readonly Project project;
        private bool open;
        private int nextId;

        public Repository()
        {
            ModelList = new Collection((n, t) => new Package(this, null, n));
            project = new Project(this);
        }

        public string ConnectionString { get; private set; } = "";
        // Throws when no model is open, as EA does.
        public Collection Models => open ? ModelList : throw new InvalidOperationException("No project is open");
        /// <summary>
        /// Fixed here. EA reports the build number of the installed automation library.
        /// </summary>
        public int LibraryVersion => 1560;
        public bool SuppressEADialogs { get; set; }

        // An object fetched by ID reads its collections fresh, as EA hands out a new object.
        public Element GetElementByID(int ElementID)
        {
            var e = FindElement(ElementID) ?? throw new ArgumentException("Can't find matching ID: " + ElementID);
            foreach (var c in new[] { e.Attributes, e.Connectors, e.TaggedValues, e.Elements }) c.Refresh();
            return e;
        }

        public Element GetElementByGuid(string GUID) =>
            ElementIndex.Values.FirstOrDefault(e => Same(e.ElementGUID, GUID));

        public Package GetPackageByID(int PackageID)
        {
            var p = FindPackage(PackageID) ?? throw new ArgumentException("Can't find matching ID: " + PackageID);
            foreach (var c in new[] { p.Elements, p.Packages, p.Diagrams }) c.Refresh();
            return p;
        }

        public Package GetPackageByGuid(string GUID) =>
            PackageIndex.Values.FirstOrDefault(p => Same(p.PackageGUID, GUID));

        public Attribute GetAttributeByGuid(string GUID) =>
            AttributeIndex.Values.FirstOrDefault(a => Same(a.AttributeGUID, GUID));

        // The selection is handed out as a new object, as EA does: every collection of the model is read fresh.
        public Package GetTreeSelectedPackage()
        {
            ReadFresh();
            switch (SelectedObject)
            {
                case Package p: return p;
                case Element e: return FindPackage(e.PackageID);
                case Diagram d: return d.Package;
                default: return null;
            }
        }

        public dynamic GetTreeSelectedObject()
        {
            ReadFresh();
            return SelectedObject;
        }

        private void ReadFresh()
        {
            var collections = PackageIndex.Values.SelectMany(p => new[] { p.Elements, p.Packages, p.Diagrams })
                .Concat(ElementIndex.Values.SelectMany(e => new[] { e.Attributes, e.Connectors, e.TaggedValues, e.Constraints, e.Elements }))
                .Concat(AttributeIndex.Values.Select(a => a.TaggedValues))
                .Concat(ConnectorIndex.Values.SelectMany(c => new[] { c.TaggedValues, c.ClientEnd.TaggedValues, c.SupplierEnd.TaggedValues }))
                .Concat(DiagramIndex.Values.Select(d => d.DiagramObjects));
            foreach (var c in collections) c.Refresh();
        }
        public Project GetProjectInterface() => project;
        public DocumentGenerator CreateDocumentGenerator() => new DocumentGenerator(this);

        public bool OpenFile(string FilePath)
        {
            if (!File.Exists(FilePath)) return false;
            Clear();
            ConnectionString = Path.GetFullPath(FilePath);
            ModelFile.Load(this, ConnectionString);
            open = true;
            var first = ModelList.All.Cast<Package>().FirstOrDefault()?.Packages.All.FirstOrDefault();
            SelectedObject = first;
            return true;
        }

        // Writes the model back to its file and closes it.
        public void CloseFile()
        {
            if (!open) return;
            Save();
            Clear();
        }

        /// <summary>
        /// Only closes and saves the model file here. In EA, Exit also shuts down the EA
        /// application.
        /// </summary>
        public void Exit()
        {
            CloseFile();
        }

        /// <summary>
        /// Empty here. EA reloads the package's branch in the project browser, or the whole model
        /// when the ID is 0.
        /// </summary>
        public void RefreshModelView(int PackageID)
        {
        }

        /// <summary>
        /// Only records the ID for SaveDiagramImageToFile. EA opens the diagram in a view.
        /// </summary>
        public void OpenDiagram(int DiagramID)
        {
            OpenDiagramID = DiagramID;
        }

        public void CloseDiagram(int DiagramID)
        {
            if (OpenDiagramID == DiagramID) OpenDiagramID = 0;
        }

        /// <summary>
        /// Empty here, so WriteOutput accepts any tab name. EA adds a named tab to its output
        /// window.
        /// </summary>
        public void CreateOutputTab(string Name)
        {
        }

        public void EnsureOutputVisible(string Name)
        {
        }

        /// <summary>
        /// ID is ignored here. In EA it ties the line to an element in the model.
        /// </summary>
        public void WriteOutput(string Name, string String, int ID)
        {
            var line = "[" + Name + "] " + String;
            Output.Add(line);
            Console.WriteLine(line);
        }

        // Selects the package at a '/'-separated path of names starting with a model root, e.g. "Model/App/Sub".
        internal Package SelectPackage(string path)
        {
            Package found = null;
            var list = ModelList;
            foreach (var name in path.Split('/'))
            {
                found = list.All.Cast<Package>().FirstOrDefault(p => p.Name == name);
                if (found == null) return null;
                list = found.Packages;
            }
            SelectedObject = found;
            return found;
        }

        internal void Save()
        {
            if (open && ConnectionString != "") ModelFile.Save(this, ConnectionString);
        }

        internal int NextId() => ++nextId;
        internal static string NewGuid() => "{" + Guid.NewGuid().ToString().ToUpperInvariant() + "}";
        internal Element FindElement(int id) => ElementIndex.TryGetValue(id, out var e) ? e : null;
        internal Package FindPackage(int id) => PackageIndex.TryGetValue(id, out var p) ? p : null;

        internal void ApplyProfile(string stereotype, Collection tags, Func<string, object> create)
        {
            if (!Loading) ArcGisProfile.Apply(stereotype, tags, create);
        }

        private static bool Same(string a, string b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase);

        private void Clear()
        {
            ModelList.All.Clear();
            ModelList.Refresh();
            PackageIndex.Clear();
            ElementIndex.Clear();
            AttributeIndex.Clear();
            ConnectorIndex.Clear();
            DiagramIndex.Clear();
            SelectedObject = null;
            OpenDiagramID = 0;
            open = false;
        }
    }
}
