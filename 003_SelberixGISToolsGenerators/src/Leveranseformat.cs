/*
 * Holds the data for one delivery format: its name and version, language, character set, target
 * namespace and an XSD document kept as text.
 */
namespace Selberix.GISTools.Generators
{
    public class Leveranseformat
    {
        public int Id { get; set; }
        public string Formatnavn { get; set; }
        public string Formatversjon { get; set; }
        public string Spraak { get; set; }
        public string Tegnsett { get; set; }
        public string TargetNamespace { get; set; }
        public string xsdDocument { get; set; }
    }
}
