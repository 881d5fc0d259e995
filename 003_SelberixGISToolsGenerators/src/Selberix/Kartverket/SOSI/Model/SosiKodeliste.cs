using System.Collections.Generic;

namespace Selberix.Kartverket.SOSI.Model
{
    /// <summary>
    /// A code list (or enumeration) with its values.
    /// </summary>
    public class SosiKodeliste
    {
        public string Navn { get; set; }

        public List<SosiKode> Verdier { get; set; } = new List<SosiKode>();
    }

    /// <summary>
    /// One value of a code list: the code written in SOSI (the initial value, else the name) and its name.
    /// </summary>
    public class SosiKode
    {
        public string Navn { get; set; }

        public string SosiVerdi { get; set; }
    }
}
