/*
 * Describes one table column, either from a UML attribute or generated as a key, holding its
 * original name, resolved name, optional SOSI name, data type and key flags. ResolvedName is set
 * by one of three methods: a transliterated copy, a raw copy, or a raw copy prefixed with the
 * ancestor attribute names from Origin. FindColumnName produces the final name, preferring the
 * SOSI name when asked and otherwise normalizing ResolvedName. Geometry columns are recognized by
 * matching the data type against a fixed list, and PlaceholderColumn instances can be filtered out
 * of a list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Selberix.GISTools.Generators.PostGIS;

namespace Selberix.GISTools.Generators.Model
{
    public class Column
    {
        public string OriginalAttributeName { get; set; }

        public string ResolvedName { get; set; }

        public string SosiName { get; set; }

        public string DataType { get; set; }

        public int Length { get; set; }

        public bool Unique { get; set; }

        public bool IsRequired { get; set; }

        public object DefaultValue { get; set; }

        public ColumnOriginData Origin { get; set; }

        public int ClassifierId { get; set; }

        public bool IsOriginalManySide { get; set; }

        public string UmlRoleName { get; set; }

        public bool IsPrimaryKeyColumn;

        public bool IsForeignKeyColumn;

        /// <summary>
        /// Entries must stay lowercase, because DataType is lowercased before it is looked up here.
        /// </summary>
        private static readonly List<string> GeometryTypes = new List<string>
        {
            "flate",                        // SOSI-format
            "punkt",                        // SOSI-format
            "kurve",                        // SOSI-format
            "sverm",                        // SOSI-format
            "gm_surface",                   // GML-format
            "gm_multisurface",              // GML-format
            "gm_point",                     // GML-format
            "gm_curve",                     // GML-format
            "gm_multipoint"                 // GML-format
        };

        public bool IsGeometryDatatype()
        {
            // DataType must be set before this is called.
            return GeometryTypes.Contains(DataType.ToLower());
        }

        public string GetResolvedDataType()
        {
            // On a foreign key column, "uuid-auto" in any letter case becomes plain "uuid"; every
            // other type, and "uuid-auto" on a non-key column, is returned unchanged.
            if (IsForeignKeyColumn && DataType.Equals("uuid-auto", System.StringComparison.InvariantCultureIgnoreCase))
            {
                return "uuid";
            }

            return DataType;
        }

        public string FindColumnName(bool useSosiName, TransliterationStrategy transliterationStrategyOfNorwegianCharacters)
        {
            string name;
            // The SOSI name is used verbatim. ResolvedName always goes through PrepareString here,
            // so even a raw copy from SetResolvedNameToOriginalAttributeName comes out lowercased
            // and transliterated.
            if (useSosiName && !string.IsNullOrEmpty(SosiName))
            {
                name = SosiName;
            }
            else
            {
                name = SqlModelHelper.PrepareString(ResolvedName, transliterationStrategyOfNorwegianCharacters);
            }

            return name;
        }

        /// <summary>
        /// Names are returned in the order of the input columns; an input with no geometry columns
        /// gives an empty list.
        /// </summary>
        public static List<string> GetNameOfColumnsWithGeometryDatatype(IEnumerable<Column> columns, bool useSosiName, TransliterationStrategy transliterationStrategyOfNorwegianCharacters)
        {
            var listOfColumnsWithGeometryDatatype = new List<string>();
            foreach (var column in columns)
            {
                if (column.IsGeometryDatatype())
                {
                    listOfColumnsWithGeometryDatatype.Add(column.FindColumnName(useSosiName, transliterationStrategyOfNorwegianCharacters));
                }
            }

            return listOfColumnsWithGeometryDatatype;
        }

        public bool HasEqualName(string nameToCompare)
        {
            // Compares against the original attribute name, ignoring case, not against the
            // resolved name.
            return string.Equals(OriginalAttributeName, nameToCompare, System.StringComparison.InvariantCultureIgnoreCase);
        }

        public void SetResolvedNameToOriginalAttributeName()
        {
            ResolvedName = OriginalAttributeName;
        }

        public void ResolveName(TransliterationStrategy transliterationStrategy)
        {
            ResolvedName = SqlModelHelper.PrepareString(OriginalAttributeName, transliterationStrategy);
        }

        /// <summary>
        /// With ancestor names "adresse" and attribute "gate" the result is "adresse_gate"; with no
        /// origin or an empty ancestor string it is just "gate". The result is not normalized here;
        /// FindColumnName does that.
        /// </summary>
        public void SetResolvedNameToOriginalAttributeNamePlusAncestorName()
        {
            var resolvedName = new StringBuilder();
            if (HasOriginData())
            {
                var formattedStringOfAncestorsAttributeNames = Origin.FormattedStringOfAncestorsAttributeNames();
                if (!string.IsNullOrEmpty(formattedStringOfAncestorsAttributeNames))
                {
                    resolvedName.Append(formattedStringOfAncestorsAttributeNames).Append("_");
                }
            }

            resolvedName.Append(OriginalAttributeName);

            ResolvedName = resolvedName.ToString();
        }

        public bool HasOriginData()
        {
            // Works with a null Origin, unlike HasSameOrigin and OriginHasConcreteAncestor, which
            // both require Origin to be set.
            return Origin != null && Origin.HasAncestors();
        }

        public bool HasSameOrigin(Column column)
        {
            return Origin.Equals(column.Origin);
        }

        public bool OriginHasConcreteAncestor()
        {
            return Origin.HasConcreteAncestor();
        }

        public static IEnumerable<Column> FilterPlaceholderColumns(List<Column> columns)
        {
            // A lazy filter over the list, so it is evaluated when enumerated.
            return columns.Where(c => !(c is PlaceholderColumn));
        }

        public bool IsPlaceholder()
        {
            return this is PlaceholderColumn;
        }

        public const string ColumnNameForLocalId = "lokalid";
    }
}
