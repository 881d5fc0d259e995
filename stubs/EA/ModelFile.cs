// Stands in for Enterprise Architect (EA): its model file (.eap) and XMI package files, both as one plain XML format:
// <model> holding <package> (model roots; in an exported file the exported package), packages holding <tag>,
// <element>, <package>, <connector>, <diagram>. IDs are given at load, GUIDs kept or made;
// references (attribute classifier, connector ends, diagram objects) by element name or GUID.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace EA
{
    internal static class ModelFile
    {
        internal static void Load(Repository repo, string path)
        {
            new Reader(repo, false, true).Read(XDocument.Load(path).Root, null);
        }

        // Adds the file's packages under target; stripGuid gives the copies new GUIDs.
        internal static void Import(Repository repo, Package target, string path, bool stripGuid, bool diagrams)
        {
            new Reader(repo, stripGuid, diagrams).Read(XDocument.Load(path).Root, target);
            target.Packages.Refresh();
        }

        internal static void Save(Repository repo, string path)
        {
            var writer = new Writer(repo, null);
            Write(new XElement("model", repo.ModelList.All.Cast<Package>().Select(writer.Write)), path);
        }

        // Writes the package with its sub-packages, elements, the connectors among them and its diagrams.
        internal static void Export(Repository repo, Package package, string path)
        {
            var scope = new HashSet<int>();
            Collect(package, scope);
            Write(new XElement("model", new Writer(repo, scope).Write(package)), path);
        }

        private static void Write(XElement model, string path)
        {
            using (var writer = new StreamWriter(path, false, new UTF8Encoding(false))) new XDocument(model).Save(writer);
        }

        private static void Collect(Package p, HashSet<int> scope)
        {
            foreach (Element e in p.Elements.All) CollectElement(e, scope);
            foreach (Package sub in p.Packages.All) Collect(sub, scope);
        }

        private static void CollectElement(Element e, HashSet<int> scope)
        {
            scope.Add(e.ElementID);
            foreach (Element sub in e.Elements.All) CollectElement(sub, scope);
        }

        private static string A(XElement x, string name, string fallback = "") => (string)x.Attribute(name) ?? fallback;

        private class Reader
        {
            private readonly Repository repo;
            private readonly bool stripGuid, diagrams;
            private readonly Dictionary<string, Element> byKey = new Dictionary<string, Element>(StringComparer.OrdinalIgnoreCase);
            private readonly List<Action> resolve = new List<Action>();

            internal Reader(Repository repo, bool stripGuid, bool diagrams)
            {
                this.repo = repo;
                this.stripGuid = stripGuid;
                this.diagrams = diagrams;
            }

            internal void Read(XElement model, Package target)
            {
                repo.Loading = true;
                try
                {
                    foreach (var x in model.Elements("package")) ReadPackage(x, target);
                    resolve.ForEach(a => a());
                }
                finally
                {
                    repo.Loading = false;
                }
            }

            private string Guid(XElement x) => stripGuid ? "" : A(x, "guid");

            private Element Find(string key)
            {
                if (key == "") return null;
                return byKey.TryGetValue(key, out var e) ? e : repo.GetElementByGuid(key);
            }

            private void Remember(XElement x, Element e)
            {
                if (A(x, "guid") != "") byKey[A(x, "guid")] = e;
                if (!byKey.ContainsKey(e.Name)) byKey[e.Name] = e;
            }

            private void ReadPackage(XElement x, Package parent)
            {
                Package p = (parent?.Packages ?? repo.ModelList).AddNew(A(x, "name"), "");
                p.PackageGUID = Guid(x);
                p.Update();
                if (p.Element != null)
                {
                    p.Element.StereotypeEx = A(x, "stereotype");
                    p.Element.Alias = A(x, "alias");
                    p.Element.Notes = A(x, "notes");
                    ReadTags(x, p.Element.TaggedValues);
                }
                foreach (var e in x.Elements("element")) ReadElement(e, p.Elements);
                foreach (var sub in x.Elements("package")) ReadPackage(sub, p);
                foreach (var c in x.Elements("connector")) resolve.Add(() => ReadConnector(c));
                if (diagrams)
                    foreach (var d in x.Elements("diagram")) resolve.Add(() => ReadDiagram(d, p));
            }

            private void ReadElement(XElement x, Collection owner)
            {
                Element e = owner.AddNew(A(x, "name"), A(x, "type", "Class"));
                e.ElementGUID = Guid(x);
                e.MetaType = A(x, "metatype");
                e.StereotypeEx = A(x, "stereotype");
                e.Abstract = A(x, "abstract", "0");
                e.Alias = A(x, "alias");
                e.Notes = A(x, "notes");
                e.Tag = A(x, "tag");
                e.Gentype = A(x, "gentype");
                e.Update();
                Remember(x, e);
                ReadTags(x, e.TaggedValues);
                foreach (var a in x.Elements("attribute"))
                {
                    Attribute att = e.Attributes.AddNew(A(a, "name"), A(a, "type"));
                    att.AttributeGUID = Guid(a);
                    att.LowerBound = A(a, "lower", "1");
                    att.UpperBound = A(a, "upper", "1");
                    att.Alias = A(a, "alias");
                    att.Notes = A(a, "notes");
                    att.Default = A(a, "default");
                    att.StereotypeEx = A(a, "stereotype");
                    att.IsID = A(a, "isID") == "true";
                    att.Update();
                    ReadTags(a, att.TaggedValues);
                    var classifier = A(a, "classifier");
                    resolve.Insert(0, () => att.ClassifierID = Find(classifier)?.ElementID ?? 0);
                }
                foreach (var c in x.Elements("constraint"))
                {
                    Constraint con = e.Constraints.AddNew(A(c, "name"), A(c, "type"));
                    con.Notes = A(c, "notes");
                }
                foreach (var sub in x.Elements("element")) ReadElement(sub, e.Elements);
            }

            private static void ReadTags(XElement x, Collection tags)
            {
                foreach (var t in x.Elements("tag"))
                {
                    dynamic tag = tags.AddNew(A(t, "name"), "");
                    tag.Value = A(t, "value");
                    if (tag is TaggedValue || tag is AttributeTag) tag.Notes = A(t, "notes");
                    tag.Update();
                }
            }

            private void ReadConnector(XElement x)
            {
                var client = Find(A(x, "client"));
                var supplier = Find(A(x, "supplier"));
                if (client == null || supplier == null) return;
                Connector c = client.Connectors.AddNew(A(x, "name"), A(x, "type", "Association"));
                c.ConnectorGUID = Guid(x);
                c.MetaType = A(x, "metatype");
                c.StereotypeEx = A(x, "stereotype");
                c.Direction = A(x, "direction");
                c.Notes = A(x, "notes");
                c.SupplierID = supplier.ElementID;
                c.Update();
                ReadTags(x, c.TaggedValues);
                ReadEnd(x.Element("client"), c.ClientEnd);
                ReadEnd(x.Element("supplier"), c.SupplierEnd);
            }

            private static void ReadEnd(XElement x, ConnectorEnd end)
            {
                if (x == null) return;
                end.Role = A(x, "role");
                end.Cardinality = A(x, "cardinality");
                end.IsNavigable = A(x, "navigable") == "true";
                end.Aggregation = int.Parse(A(x, "aggregation", "0"));
                ReadTags(x, end.TaggedValues);
            }

            private void ReadDiagram(XElement x, Package p)
            {
                Diagram d = p.Diagrams.AddNew(A(x, "name"), A(x, "type", "Logical"));
                d.DiagramGUID = Guid(x);
                d.Notes = A(x, "notes");
                if (x.Attribute("extendedStyle") != null) d.ExtendedStyle = A(x, "extendedStyle");
                d.Update();
                foreach (var o in x.Elements("object"))
                {
                    var e = Find(A(o, "element"));
                    if (e == null) continue;
                    DiagramObject obj = d.DiagramObjects.AddNew("", "");
                    obj.ElementID = e.ElementID;
                    obj.left = int.Parse(A(o, "left", "0"));
                    obj.top = int.Parse(A(o, "top", "0"));
                    obj.Update();
                }
            }
        }

        private class Writer
        {
            private readonly Repository repo;
            private readonly HashSet<int> scope;

            internal Writer(Repository repo, HashSet<int> scope)
            {
                this.repo = repo;
                this.scope = scope;
            }

            private string Guid(int elementId) => repo.FindElement(elementId)?.ElementGUID ?? "";

            internal XElement Write(Package p)
            {
                var x = new XElement("package", new XAttribute("name", p.Name), new XAttribute("guid", p.PackageGUID));
                if (p.Element != null)
                {
                    x.Add(new XAttribute("stereotype", p.Element.StereotypeEx), new XAttribute("alias", p.Element.Alias),
                        new XAttribute("notes", p.Element.Notes), Tags(p.Element.TaggedValues));
                }
                var elements = p.Elements.All.Cast<Element>().ToList();
                x.Add(elements.Select(WriteElement));
                x.Add(p.Packages.All.Cast<Package>().Select(Write));
                x.Add(elements.SelectMany(Nested).SelectMany(e => e.Connectors.All.Cast<Connector>()
                    .Where(c => c.ClientID == e.ElementID && repo.FindElement(c.SupplierID) != null
                                && (scope == null || scope.Contains(c.SupplierID)))
                    .Select(WriteConnector)));
                x.Add(p.Diagrams.All.Cast<Diagram>().Select(d => new XElement("diagram",
                    new XAttribute("name", d.Name), new XAttribute("type", d.Type), new XAttribute("extendedStyle", d.ExtendedStyle),
                    new XAttribute("guid", d.DiagramGUID), new XAttribute("notes", d.Notes),
                    d.DiagramObjects.All.Cast<DiagramObject>().Where(o => repo.FindElement(o.ElementID) != null).Select(o => new XElement("object",
                        new XAttribute("element", Guid(o.ElementID)), new XAttribute("left", o.left), new XAttribute("top", o.top))))));
                return x;
            }

            private static IEnumerable<Element> Nested(Element e) =>
                new[] { e }.Concat(e.Elements.All.Cast<Element>().SelectMany(Nested));

            private XElement WriteElement(Element e) => new XElement("element",
                new XAttribute("name", e.Name), new XAttribute("type", e.Type), new XAttribute("metatype", e.MetaType == e.Type ? "" : e.MetaType),
                new XAttribute("stereotype", e.StereotypeEx), new XAttribute("abstract", e.Abstract), new XAttribute("alias", e.Alias),
                new XAttribute("notes", e.Notes), new XAttribute("guid", e.ElementGUID), new XAttribute("tag", e.Tag),
                new XAttribute("gentype", e.Gentype), Tags(e.TaggedValues),
                e.Attributes.All.Cast<Attribute>().Select(a => new XElement("attribute",
                    new XAttribute("name", a.Name), new XAttribute("type", a.Type), new XAttribute("lower", a.LowerBound),
                    new XAttribute("upper", a.UpperBound), new XAttribute("classifier", a.ClassifierID == 0 ? "" : Guid(a.ClassifierID)),
                    new XAttribute("alias", a.Alias), new XAttribute("notes", a.Notes), new XAttribute("default", a.Default),
                    new XAttribute("stereotype", a.StereotypeEx), new XAttribute("isID", a.IsID ? "true" : "false"),
                    new XAttribute("guid", a.AttributeGUID), Tags(a.TaggedValues))),
                e.Constraints.All.Cast<Constraint>().Select(c => new XElement("constraint",
                    new XAttribute("name", c.Name), new XAttribute("type", c.Type), new XAttribute("notes", c.Notes))),
                e.Elements.All.Cast<Element>().Select(WriteElement));

            private XElement WriteConnector(Connector c) => new XElement("connector",
                new XAttribute("type", c.Type), new XAttribute("metatype", c.MetaType == c.Type ? "" : c.MetaType),
                new XAttribute("stereotype", c.StereotypeEx), new XAttribute("name", c.Name), new XAttribute("direction", c.Direction),
                new XAttribute("client", Guid(c.ClientID)), new XAttribute("supplier", Guid(c.SupplierID)),
                new XAttribute("notes", c.Notes), new XAttribute("guid", c.ConnectorGUID), Tags(c.TaggedValues),
                End("client", c.ClientEnd), End("supplier", c.SupplierEnd));

            private static XElement End(string name, ConnectorEnd end) => new XElement(name,
                new XAttribute("role", end.Role), new XAttribute("cardinality", end.Cardinality),
                new XAttribute("navigable", end.IsNavigable ? "true" : "false"), new XAttribute("aggregation", end.Aggregation),
                Tags(end.TaggedValues));

            private static IEnumerable<XElement> Tags(Collection tags) => tags.All.Select(t =>
            {
                dynamic d = t;
                var x = new XElement("tag", new XAttribute("name", t is RoleTag ? d.Tag : d.Name), new XAttribute("value", d.Value));
                if (t is TaggedValue || t is AttributeTag) x.Add(new XAttribute("notes", d.Notes));
                return x;
            });
        }
    }
}
