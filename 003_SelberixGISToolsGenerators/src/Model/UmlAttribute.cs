/*
 * Wraps an EA model attribute and answers the questions a generator asks of it: whether it points
 * to a group element or a primitive type, whether its upper bound is one, and how it reads as
 * text. Origin data can be given at construction or replaced later, and only affects ToString.
 * Equality and hashing both defer to the wrapped attribute.
 */
using System.Collections.Generic;
using System.Linq;
using EA;

namespace Selberix.GISTools.Generators.Model
{
    public class UmlAttribute
    {
        private ColumnOriginData _columnOriginData;

        public string ResolvedLowerBound { get; set; }
        public UmlAttribute(Attribute attribute)
        {
            Attribute = attribute;
        }

        public UmlAttribute(Attribute attribute, ColumnOriginData columnOriginData) : this(attribute)
        {
            _columnOriginData = columnOriginData;
        }

        public Attribute Attribute { get; }

        public bool IsGroupElement()
        {
            // A classifier ID of zero never counts as a group element; otherwise the lower-cased
            // type must be absent from SqlModelGenerator.BasicTypes.
            return Attribute.ClassifierID != 0 && !SqlModelGenerator.BasicTypes.Contains(Attribute.Type.ToLower());
        }

        public bool UpperBoundIsOne()
        {
            // The match is exact, so any other text, including "*" or an empty string, makes
            // UpperBoundIsMany true.
            return Attribute.UpperBound.Equals("1");
        }

        public bool UpperBoundIsMany()
        {
            return !UpperBoundIsOne();
        }

        public int GetClassifier()
        {
            return Attribute.ClassifierID;
        }

        public string GetTypeName()
        {
            return Attribute.Type;
        }

        public string GetName()
        {
            return Attribute.Name;
        }



        public void UpdateOriginData(ColumnOriginData originData)
        {
            _columnOriginData = originData;
        }

        public ColumnOriginData GetOrigin()
        {
            return _columnOriginData;
        }

        public bool IsPrimitive()
        {
            // A blank type is never primitive; lower-casing makes "Integer" match "integer".
            return !string.IsNullOrWhiteSpace(Attribute.Type) && ListOfPrimitives.Contains(Attribute.Type.ToLowerInvariant());
        }


        private static readonly List<string> ListOfPrimitives = new List<string>
            { "integer", "characterstring", "decimal", "real", "date", "datetime", "boolean", "link" };

        public override string ToString()
        {
            var sb = new System.Text.StringBuilder(GetName());
            // Name "parts", bounds "0" and "*", type "Part" gives "parts [0..*] (Part)".
            if (Attribute.UpperBound != "1")
            {
                sb.Append(" [").Append(Attribute.LowerBound).Append("..").Append(Attribute.UpperBound).Append("]");
            }

            sb.Append(" (").Append(Attribute.Type).Append(")");

            // With no origin data, or a blank ancestor string, no origin suffix is added.
            var ancestorString = _columnOriginData?.FormattedStringOfAncestors();
            if (!string.IsNullOrWhiteSpace(ancestorString))
            {
                sb.Append(" origin: ").Append(ancestorString);
            }
            return sb.ToString();
        }

        #region Equality overrides

        private bool Equals(UmlAttribute other)
        {
            return Equals(Attribute, other.Attribute);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Exact type comparison, so an instance of a subclass never equals a base instance.
            if (obj.GetType() != GetType()) return false;
            return Equals((UmlAttribute)obj);
        }

        public override int GetHashCode()
        {
            // A null attribute hashes to 0.
            return Attribute?.GetHashCode() ?? 0;
        }

        #endregion
    }
}
