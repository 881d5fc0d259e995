// Stands in for Enterprise Architect (EA): the model objects of EA's automation interface (packages, elements,
// attributes, connectors, tagged values, constraints, diagrams), kept in memory by the Repository.
// New items get their ID and GUID on Update(); string properties are never null, as in EA.
using System;
using System.Collections.Generic;
using System.Linq;

namespace EA
{
    public interface IDualPackage
    {
        Element Element { get; }
        Collection Elements { get; }
        Collection Packages { get; }
    }

    public class Package : IDualPackage
    {
        internal readonly Repository Repo;
        internal readonly Package Parent;
        private string name = "";

        internal Package(Repository repo, Package parent, string name)
        {
            Repo = repo;
            Parent = parent;
            Name = name;
            Elements = new Collection((n, t) => new Element(repo, this, null, n, t));
            Packages = new Collection((n, t) => new Package(repo, this, n));
            Diagrams = new Collection((n, t) => new Diagram(this, n, t));
        }

        public string Name { get => name; set => name = value ?? ""; }
        public string PackageGUID { get; internal set; } = "";
        public int PackageID { get; private set; }
        // The package's own element (stereotype, tags); null on a model root, as in EA.
        public Element Element { get; private set; }
        public Collection Elements { get; }
        public Collection Packages { get; }
        public Collection Diagrams { get; }

        public bool Update()
        {
            if (PackageID == 0)
            {
                PackageID = Repo.NextId();
                if (PackageGUID == "") PackageGUID = Repository.NewGuid();
                Repo.PackageIndex[PackageID] = this;
                (Parent?.Packages ?? Repo.ModelList).Add(this);
                if (Parent != null)
                    Element = new Element(Repo, Parent, null, Name, "Package") { OwnPackage = this, ElementGUID = PackageGUID };
            }
            if (Element != null)
            {
                Element.Name = Name;
                Element.Update();
            }
            return true;
        }
    }

    public class Element
    {
        internal readonly Repository Repo;
        internal readonly Element ParentElement;
        internal Package OwnPackage;
        private Package container;
        private string name = "", alias = "", stereotype = "", stereotypeEx = "", notes = "", type = "", metaType = "",
            isAbstract = "0", gentype = "", tag = "", lastError = "";

        internal Element(Repository repo, Package package, Element parent, string name, string type)
        {
            Repo = repo;
            ParentElement = parent;
            Name = name;
            Type = type;
            PackageID = package?.PackageID ?? parent.PackageID;
            Attributes = new Collection((n, t) => new Attribute(repo, this, n, t));
            Connectors = new Collection((n, t) => new Connector(repo, this, n, t));
            TaggedValues = new Collection((n, t) => new TaggedValue(TaggedValues, n, t));
            Constraints = new Collection((n, t) => new Constraint(Constraints) { Name = n, Type = t });
            Elements = new Collection((n, t) => new Element(repo, null, this, n, t));
        }

        public string Name { get => name; set => name = value ?? ""; }
        public string Alias { get => alias; set => alias = value ?? ""; }
        public string Stereotype { get => stereotype; set => stereotype = stereotypeEx = value ?? ""; }
        public string StereotypeEx { get => stereotypeEx; set { stereotypeEx = value ?? ""; stereotype = ArcGisProfile.Plain(stereotypeEx); } }
        public string Notes { get => notes; set => notes = value ?? ""; }
        public string Type { get => type; set => type = value ?? ""; }
        public string MetaType { get => metaType == "" ? type : metaType; internal set => metaType = value ?? ""; }
        public string Abstract { get => isAbstract; set => isAbstract = value ?? ""; }
        public string Gentype { get => gentype; set => gentype = value ?? ""; }
        public string Tag { get => tag; set => tag = value ?? ""; }
        public int ElementID { get; private set; }
        public string ElementGUID { get; internal set; } = "";
        public int PackageID { get; set; }
        public bool Locked { get; set; }
        public Collection Attributes { get; }
        public Collection AttributesEx => Collection.Of(WithInherited(new HashSet<Element>()));
        public Collection Connectors { get; }
        public Collection TaggedValues { get; }
        public Collection Constraints { get; }
        public Collection Elements { get; }
        public Collection Realizes => Collection.Of(Connectors.All.Cast<Connector>()
            .Where(c => (c.Type == "Realisation" || c.Type == "Realization") && c.ClientID == ElementID)
            .Select(c => Repo.FindElement(c.SupplierID)).Where(e => e != null));

        // Own attributes, then those of the supertypes (Generalization: client = subtype, supplier = supertype).
        private IEnumerable<object> WithInherited(HashSet<Element> seen)
        {
            if (!seen.Add(this)) return Enumerable.Empty<object>();
            return Attributes.All.Concat(Connectors.All.Cast<Connector>()
                .Where(c => c.Type == "Generalization" && c.ClientID == ElementID)
                .Select(c => Repo.FindElement(c.SupplierID)).Where(e => e != null)
                .SelectMany(e => e.WithInherited(seen)).ToList());
        }

        public bool Update()
        {
            if (ElementID == 0)
            {
                ElementID = Repo.NextId();
                if (ElementGUID == "") ElementGUID = Repository.NewGuid();
                Repo.ElementIndex[ElementID] = this;
            }
            if (OwnPackage != null)
                OwnPackage.Name = Name;
            else if (ParentElement != null)
                ParentElement.Elements.Add(this);
            else
            {
                // Writing PackageID and calling Update moves the element.
                if (!Repo.PackageIndex.TryGetValue(PackageID, out var package))
                {
                    lastError = "Package " + PackageID + " not found";
                    return false;
                }
                if (container != package)
                {
                    container?.Elements.Remove(this);
                    package.Elements.Add(this);
                    container = package;
                }
            }
            Repo.ApplyProfile(stereotype, TaggedValues, n => new TaggedValue(TaggedValues, n, ""));
            return true;
        }

        public void Refresh()
        {
        }

        public string GetLastError() => lastError;
    }

    public class Attribute
    {
        internal readonly Repository Repo;
        internal readonly Element Owner;
        private string name = "", alias = "", type = "", notes = "", defaultValue = "", stereotype = "", stereotypeEx = "",
            lowerBound = "1", upperBound = "1";

        internal Attribute(Repository repo, Element owner, string name, string type)
        {
            Repo = repo;
            Owner = owner;
            Name = name;
            Type = type;
            TaggedValues = new Collection((n, t) => new AttributeTag(TaggedValues, n, t));
        }

        public string Name { get => name; set => name = value ?? ""; }
        public string Alias { get => alias; set => alias = value ?? ""; }
        public string Type { get => type; set => type = value ?? ""; }
        public string Notes { get => notes; set => notes = value ?? ""; }
        public string Default { get => defaultValue; set => defaultValue = value ?? ""; }
        public string Stereotype { get => stereotype; set => stereotype = stereotypeEx = value ?? ""; }
        public string StereotypeEx { get => stereotypeEx; set { stereotypeEx = value ?? ""; stereotype = ArcGisProfile.Plain(stereotypeEx); } }
        public string AttributeGUID { get; internal set; } = "";
        public int AttributeID { get; private set; }
        public int ClassifierID { get; set; }
        public int ParentID => Owner.ElementID;
        public bool IsID { get; set; }
        public string LowerBound { get => lowerBound; set => lowerBound = value ?? ""; }
        public string UpperBound { get => upperBound; set => upperBound = value ?? ""; }
        public Collection TaggedValues { get; }

        public bool Update()
        {
            if (AttributeID == 0)
            {
                AttributeID = Repo.NextId();
                if (AttributeGUID == "") AttributeGUID = Repository.NewGuid();
                Repo.AttributeIndex[AttributeID] = this;
            }
            Owner.Attributes.Add(this);
            Repo.ApplyProfile(stereotype, TaggedValues, n => new AttributeTag(TaggedValues, n, ""));
            return true;
        }

        /// <summary>
        /// Always empty here, since this Update cannot fail; EA returns the text of the last error.
        /// </summary>
        public string GetLastError() => "";
    }

    public class Connector
    {
        internal readonly Repository Repo;
        private Element linkedClient, linkedSupplier;
        private string name = "", notes = "", type = "", metaType = "", subtype = "", stereotype = "", stereotypeEx = "",
            direction = "", transitionEvent = "";

        internal Connector(Repository repo, Element owner, string name, string type)
        {
            Repo = repo;
            Name = name;
            Type = type;
            ClientID = owner.ElementID;
            TaggedValues = new Collection((n, t) => new ConnectorTag(TaggedValues, n, t));
        }

        public string Name { get => name; set => name = value ?? ""; }
        public string Notes { get => notes; set => notes = value ?? ""; }
        public string Type { get => type; set => type = value ?? ""; }
        public string MetaType { get => metaType == "" ? type : metaType; set => metaType = value ?? ""; }
        public string Subtype { get => subtype; set => subtype = value ?? ""; }
        public string Stereotype { get => stereotype; set => stereotype = stereotypeEx = value ?? ""; }
        public string StereotypeEx { get => stereotypeEx; set { stereotypeEx = value ?? ""; stereotype = ArcGisProfile.Plain(stereotypeEx); } }
        public string Direction { get => direction; set => direction = value ?? ""; }
        public string TransitionEvent { get => transitionEvent; set => transitionEvent = value ?? ""; }
        /// <summary>
        /// Internal here, so code outside this assembly cannot read it, unlike EA's Connector,
        /// whose ConnectorGUID is a public property.
        /// </summary>
        internal string ConnectorGUID = "";
        public int ConnectorID { get; private set; }
        public int ClientID { get; set; }
        public int SupplierID { get; set; }
        public int StartPointX { get; set; }
        public int StartPointY { get; set; }
        public int EndPointX { get; set; }
        public int EndPointY { get; set; }
        public ConnectorEnd ClientEnd { get; } = new ConnectorEnd();
        public ConnectorEnd SupplierEnd { get; } = new ConnectorEnd();
        public Collection TaggedValues { get; }

        // A connector is in the Connectors of both its ends.
        public bool Update()
        {
            var client = Repo.FindElement(ClientID);
            var supplier = Repo.FindElement(SupplierID);
            if (client == null || supplier == null) return false;
            if (ConnectorID == 0)
            {
                ConnectorID = Repo.NextId();
                if (ConnectorGUID == "") ConnectorGUID = Repository.NewGuid();
                Repo.ConnectorIndex[ConnectorID] = this;
            }
            foreach (var end in new[] { linkedClient, linkedSupplier })
                if (end != null && end != client && end != supplier) end.Connectors.Remove(this);
            client.Connectors.Add(this);
            supplier.Connectors.Add(this);
            linkedClient = client;
            linkedSupplier = supplier;
            Repo.ApplyProfile(stereotype, TaggedValues, n => new ConnectorTag(TaggedValues, n, ""));
            return true;
        }
    }

    public class ConnectorEnd
    {
        private string cardinality = "", role = "";

        internal ConnectorEnd()
        {
            TaggedValues = new Collection((n, t) => new RoleTag(TaggedValues, n, t));
        }

        public int Aggregation { get; set; }
        public string Cardinality { get => cardinality; set => cardinality = value ?? ""; }
        public bool IsNavigable { get; set; }
        public string Role { get => role; set => role = value ?? ""; }
        public Collection TaggedValues { get; }
    }

    public class TaggedValue
    {
        private readonly Collection owner;
        private string name = "", value = "", notes = "";

        internal TaggedValue(Collection owner, string name, string value)
        {
            this.owner = owner;
            Name = name;
            Value = value;
        }

        public string Name { get => name; set => name = value ?? ""; }
        public string Value { get => value; set => this.value = value ?? ""; }
        public string Notes { get => notes; set => notes = value ?? ""; }

        public bool Update()
        {
            owner.Add(this);
            return true;
        }
    }

    public class AttributeTag
    {
        private readonly Collection owner;
        private string name = "", value = "", notes = "";

        internal AttributeTag(Collection owner, string name, string value)
        {
            this.owner = owner;
            Name = name;
            Value = value;
        }

        public string Name { get => name; set => name = value ?? ""; }
        public string Value { get => value; set => this.value = value ?? ""; }
        public string Notes { get => notes; set => notes = value ?? ""; }

        public bool Update()
        {
            owner.Add(this);
            return true;
        }
    }

    public class ConnectorTag
    {
        private readonly Collection owner;
        private string name = "", value = "";

        internal ConnectorTag(Collection owner, string name, string value)
        {
            this.owner = owner;
            Name = name;
            Value = value;
        }

        public string Name { get => name; set => name = value ?? ""; }
        public string Value { get => value; set => this.value = value ?? ""; }

        public bool Update()
        {
            owner.Add(this);
            return true;
        }
    }

    // Tag on a connector end: its name is in Tag, as in EA.
    public class RoleTag
    {
        private readonly Collection owner;
        private string tag = "", value = "";

        internal RoleTag(Collection owner, string tag, string value)
        {
            this.owner = owner;
            Tag = tag;
            Value = value;
        }

        public string Tag { get => tag; set => tag = value ?? ""; }
        public string Value { get => value; set => this.value = value ?? ""; }

        public bool Update()
        {
            owner.Add(this);
            return true;
        }
    }

    public class Constraint
    {
        private string name = "", notes = "", type = "";

        /// <summary>
        /// Joins the owner's collection as soon as it is built and has no Update, unlike EA's
        /// Constraint, which is stored by calling Update.
        /// </summary>
        internal Constraint(Collection owner)
        {
            owner.Add(this);
        }

        public string Name { get => name; set => name = value ?? ""; }
        public string Notes { get => notes; set => notes = value ?? ""; }
        public string Type { get => type; set => type = value ?? ""; }
    }

    public class Diagram
    {
        internal readonly Package Package;
        /// <summary>
        /// Internal here, so code outside this assembly cannot read the diagram type, unlike EA's
        /// Diagram, whose Type is a public property.
        /// </summary>
        internal string Type;
        private string name = "", notes = "", extendedStyle = "HideAtts=0;HideOps=0;UseAlias=0;";

        internal Diagram(Package package, string name, string type)
        {
            Package = package;
            Name = name;
            Type = type ?? "";
            // AddNew's name and type are ignored here, whereas EA reads the new object's position
            // from the name passed to DiagramObjects.AddNew.
            DiagramObjects = new Collection((n, t) => new DiagramObject(this));
        }

        public string Name { get => name; set => name = value ?? ""; }
        public string Notes { get => notes; set => notes = value ?? ""; }
        public string DiagramGUID { get; internal set; } = "";
        public int DiagramID { get; private set; }
        public string ExtendedStyle { get => extendedStyle; set => extendedStyle = value ?? ""; }
        public Collection DiagramObjects { get; }

        public bool Update()
        {
            if (DiagramID == 0)
            {
                DiagramID = Package.Repo.NextId();
                if (DiagramGUID == "") DiagramGUID = Repository.NewGuid();
                Package.Repo.DiagramIndex[DiagramID] = this;
            }
            Package.Diagrams.Add(this);
            return true;
        }
    }

    public class DiagramObject
    {
        private readonly Diagram diagram;

        internal DiagramObject(Diagram diagram)
        {
            this.diagram = diagram;
        }

        public int ElementID { get; set; }
        public int left { get; set; }
        public int top { get; set; }
        public bool ShowInheritedAttributes { get; set; }
        public bool ShowPackageAttributes { get; set; }
        public bool ShowPrivateAttributes { get; set; }
        public bool ShowProtectedAttributes { get; set; }
        public bool ShowPublicAttributes { get; set; }

        public bool Update()
        {
            diagram.DiagramObjects.Add(this);
            return true;
        }
    }

    // The tagged values EA's ArcGIS profile (MDG technology) creates when one of its stereotypes is set and the item
    // is saved. Only the tag names GeneratorSOSI_ArcGISTransformasjon looks for after setting each stereotype.
    internal static class ArcGisProfile
    {
        private static readonly string[] Feature = { "OIDFieldName", "ShapeFieldName" };

        private static readonly Dictionary<string, string[]> Tags = new Dictionary<string, string[]>
        {
            { "FeatureDataset", new[] { "SpatialReference" } },
            { "CodedValueDomain", new[] { "Description" } },
            { "ObjectClass", new[] { "OIDFieldName" } },
            { "Point", Feature },
            { "Multipoint", Feature },
            { "Polyline", Feature.Concat(new[] { "LengthFieldName" }).ToArray() },
            { "Polygon", Feature.Concat(new[] { "LengthFieldName", "AreaFieldName" }).ToArray() },
            { "RequiredField", new[] { "DomainFixed", "ModelName", "Length", "Required", "GeometryDef" } },
            { "Field", new[] { "DomainFixed", "ModelName", "Precision", "Scale", "Length", "Required" } },
            { "AttributeIndex", new[] { "Fields" } },
            { "RelationshipClass", new[] { "IsComposite", "OriginPrimaryKey", "OriginForeignKey", "DestinationPrimaryKey", "DestinationForeignKey" } },
            { "TopologyRule", new[] { "TopologyRuleType" } },
        };

        // "ArcGIS::RequiredField" -> "RequiredField"; of a list the first.
        internal static string Plain(string stereotypeEx)
        {
            var first = stereotypeEx.Split(',')[0];
            return first.Substring(first.LastIndexOf(':') + 1);
        }

        internal static void Apply(string stereotype, Collection tags, Func<string, object> create)
        {
            if (!Tags.TryGetValue(stereotype, out var names)) return;
            foreach (var n in names)
                if (!tags.All.Any(t => (string)((dynamic)t).Name == n)) tags.AddSeen(create(n));
        }
    }
}
