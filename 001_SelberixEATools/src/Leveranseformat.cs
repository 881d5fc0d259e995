/*
 * Plain data holder for one Leveranseformat: an int Id and four string properties, with no logic.
 */
namespace Selberix.EA.Tools
{
    public class Leveranseformat
    {
        public int Id { get; set; }

        public string Formatnavn { get; set; }
        public string Formatversjon { get; set; }
        public string Spraak { get; set; }
        public string Tegnsett { get; set; }
    }
}
