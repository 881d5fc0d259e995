/*
 * Records the chain of model elements and attribute names that a column was derived from, as an
 * ordered list of Ancestor entries, and turns that chain into underscore-joined name strings. New
 * origins are built in two ways: by copying a parent's list and appending one entry, or by
 * concatenating two origins with Join. Either way, the entry order follows the path from the outer
 * element to the inner one. ColumnOriginData and Ancestor both define value equality, so origins
 * compare by content and can serve as dictionary keys.
 */
using System.Collections.Generic;
using System.Linq;

namespace Selberix.GISTools.Generators.Model
{
    public class ColumnOriginData
    {
        private readonly List<Ancestor> _ancestors = new List<Ancestor>();

        public ColumnOriginData()
        {
        }

        public ColumnOriginData(List<Ancestor> ancestors)
        {
            // Keeps the passed list itself rather than a copy, so later changes to that list, and
            // AddAncestor calls on this object, are visible on both sides; Join only ever passes a
            // freshly built list.
            _ancestors = ancestors;
        }

        public ColumnOriginData(ColumnOriginData origin, UmlElement element)
        {
            // Copies the parent's list first, so appending here leaves the parent origin
            // unchanged.
            _ancestors = new List<Ancestor>(origin._ancestors);
            _ancestors.Add(new Ancestor(element));
        }

        public ColumnOriginData(ColumnOriginData origin, Ancestor ancestor)
        {
            _ancestors = new List<Ancestor>(origin._ancestors);
            _ancestors.Add(ancestor);
        }

        public void AddAncestor(UmlElement element)
        {
            _ancestors.Add(new Ancestor(element));
        }

        public string FormattedStringOfAncestors()
        {
            return string.Join("_", _ancestors.Select(a => a.Name));
        }

        public string FormattedStringOfAncestorsAttributeNames()
        {
            // Skips entries built from a UmlElement (IsType true). For ancestors Bygning(type),
            // adresse, Punkt(type), this yields "adresse", while FormattedStringOfAncestors yields
            // "Bygning_adresse_Punkt".
            return string.Join("_", _ancestors.Where(a => !a.IsType).Select(a => a.Name));
        }

        public bool HasAncestors()
        {
            return _ancestors != null && _ancestors.Any();
        }

        public static ColumnOriginData Join(ColumnOriginData first, ColumnOriginData second)
        {
            var origins = new List<Ancestor>();
            // A null or empty argument contributes nothing, so Join(null, null) returns an origin
            // with an empty list.
            if (first != null && first.HasAncestors())
            {
                origins.AddRange(first._ancestors);
            }

            if (second != null && second.HasAncestors())
            {
                origins.AddRange(second._ancestors);
            }

            return new ColumnOriginData(origins);
        }

        public IEnumerable<Ancestor> Ancestors()
        {
            // Returns a copy so callers cannot alter this origin's chain.
            return new List<Ancestor>(_ancestors);
        }

        protected bool Equals(ColumnOriginData other)
        {
            return _ancestors.SequenceEqual(other._ancestors);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((ColumnOriginData) obj);
        }

        public override int GetHashCode()
        {
            if (_ancestors == null)
            {
                return 0;
            }

            unchecked
            {
                var hash = 17;
                foreach (var ancestor in _ancestors)
                {
                    // The hash depends on order, matching SequenceEqual in Equals: for two entries
                    // with hashes a and b the result is (17*31 + a)*31 + b, wrapping on overflow
                    // because of unchecked.
                    hash = hash * 31 + (ancestor is null ? 0 : ancestor.GetHashCode());
                }

                return hash;
            }
        }

        public bool HasConcreteAncestor()
        {
            foreach (var ancestor in _ancestors)
            {
                // Returns true at the first non-abstract entry; an empty chain yields false.
                if (ancestor.IsAbstract is false)
                {
                    return true;
                }
            }

            return false;
        }
    }

    public class Ancestor
    {
        public string Name { get; }
        public bool IsType { get; }
        public bool IsAbstract { get; }

        public Ancestor(string name, bool isAbstract = false)
        {
            Name = name;
            IsAbstract = isAbstract;
        }

        public Ancestor(UmlElement element)
        {
            Name = element.GetName();
            // Only this constructor sets IsType; the string constructor leaves it false.
            IsType = true;
            IsAbstract = element.IsAbstract();
        }

        protected bool Equals(Ancestor other)
        {
            // IsType does not take part, so a type entry and an attribute entry with the same name
            // and abstract flag compare equal.
            return string.Equals(Name, other.Name) && IsAbstract == other.IsAbstract;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((Ancestor) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                return ((Name is null ? 0 : Name.GetHashCode()) * 397) ^ IsAbstract.GetHashCode();
            }
        }
    }
}
