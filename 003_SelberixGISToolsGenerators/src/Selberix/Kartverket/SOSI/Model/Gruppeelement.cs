using System.Collections.Generic;

namespace Selberix.Kartverket.SOSI.Model
{
    /// <summary>
    /// A SOSI group element: an attribute typed by a datatype, holding the datatype's attributes one
    /// level down, and its supertype as Inkluder.
    /// </summary>
    public class Gruppeelement : AbstraktEgenskap
    {
        public List<AbstraktEgenskap> Egenskaper { get; set; } = new List<AbstraktEgenskap>();

        public Gruppeelement Inkluder { get; set; }
    }
}
