/*
 * Holds the data for a model class (Objekt) with its attribute rows (SosiAttribute) and key/value
 * tags (TaggedValueObject). UML identifiers sit beside the display names, so an object can be
 * traced back to its source class. Bounds, default and length are kept as plain strings, with no
 * parsing or checking.
 */
using System;
using System.Collections.Generic;

namespace Selberix.GISTools.Generators
{
    public class Objekt
    {
        public int Id { get; set; }
        public string UmlKlasseEAID { get; set; }
        public string UmlName { get; set; }
        public string Abstract { get; set; }
        public string Metatype { get; set; }

        public bool IsRelatedObject { get; set; }
        public string Navn { get; set; }
        public string Stereotype { get; set; }
        public string Beskrivelse { get; set; }

        public virtual List<SosiAttribute> Attributes { get; set; }
        public virtual List<TaggedValueObject> TaggedValues { get; set; }
        public bool IsDeleted { get; set; }

        /// <summary>
        /// Returns Navn, so string conversion shows the object's name; the result is null if Navn
        /// was never set.
        /// </summary>
        public override string ToString()
        {
            return Navn;
        }
    }

    public class SosiAttribute
    {
        public int Id { get; set; }

        public string UmlId { get; set; }
        public string UmlName { get; set; }

        public string Name { get; set; }

        public string Default { get; set; }

        public string Length { get; set; }

        public string SOSI_Navn { get; set; }

        public string Stereotype { get; set; }

        public string Description { get; set; }

        public string Type { get; set; }

        public string ClassifierID { get; set; }
        public string LowerBound { get; set; }

        public string UpperBound { get; set; }

        public bool Deleted { get; set; }

        /// <summary>
        /// Identify the UML class this attribute came from, which may be a different class from the
        /// Objekt that now holds it.
        /// </summary>
        public string OrigUmlClassEaid { get; set; }
        public string OrigUmlClassName { get; set; }
    }

    public class TaggedValueObject
    {
        public int Id { get; set; }
        public string Key { get; set; }
        public string Value { get; set; }
    }
}
