/*
 * Data holder for one Objekt, linked to a UML class through UmlKlasseEAID. ToString returns Navn,
 * so lists show that name.
 */
namespace Selberix.EA.Tools
{
    public class Objekt
    {
        public int Id { get; set; }

        public string UmlKlasseEAID { get; set; }
        public string Navn { get; set; }
        public string Stereotype { get; set; }
        public string Beskrivelse { get; set; }

        public override string ToString()
        {
            return Navn;
        }
    }
}
