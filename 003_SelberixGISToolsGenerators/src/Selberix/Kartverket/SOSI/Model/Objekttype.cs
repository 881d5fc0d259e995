using System.Collections.Generic;

namespace Selberix.Kartverket.SOSI.Model
{
    /// <summary>
    /// A feature type as SOSI realises it: its own attributes, its supertype as Inkluder, its
    /// geometry types (PUNKT, KURVE, FLATE, SVERM) and the types it bounds or is bounded by.
    /// </summary>
    public class Objekttype
    {
        public string UML_Navn { get; set; }

        public List<AbstraktEgenskap> Egenskaper { get; set; } = new List<AbstraktEgenskap>();

        public Objekttype Inkluder { get; set; }

        public List<string> Geometrityper { get; set; } = new List<string>();

        /// <summary>
        /// Names of the types this one bounds (over a topo association).
        /// </summary>
        public List<string> Avgrenser { get; set; } = new List<string>();

        /// <summary>
        /// Names of the types that bound this one (over a topo association).
        /// </summary>
        public List<string> AvgrensesAv { get; set; } = new List<string>();

        public bool ErOpprettetMaskinelt { get; set; }
    }
}
