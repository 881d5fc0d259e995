namespace Selberix.Kartverket.SOSI.Model
{
    /// <summary>
    /// A SOSI basis element: an attribute of a primitive type or typed by a code list.
    /// Two basis elements are the same element when their SOSI names are.
    /// </summary>
    public class Basiselement : AbstraktEgenskap
    {
        /// <summary>
        /// The SOSI datatype with its length, e.g. "T80", "H5", "DATO".
        /// </summary>
        public string Datatype { get; set; }

        public override bool Equals(object obj)
        {
            return obj is Basiselement annet && annet.SOSI_Navn == SOSI_Navn;
        }

        public override int GetHashCode()
        {
            return SOSI_Navn?.GetHashCode() ?? 0;
        }
    }
}
