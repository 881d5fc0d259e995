namespace Selberix.Kartverket.SOSI.Model
{
    /// <summary>
    /// An attribute of an object type or a group element, as SOSI realises it.
    /// </summary>
    public abstract class AbstraktEgenskap
    {
        /// <summary>
        /// The SOSI name with its level dots: "..NAVN" on an object type, one dot more per group level.
        /// </summary>
        public string SOSI_Navn { get; set; }

        public string UML_Navn { get; set; }

        /// <summary>
        /// "[lower..upper]", e.g. "[0..*]".
        /// </summary>
        public string Multiplisitet { get; set; }
    }
}
