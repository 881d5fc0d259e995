/*
 * Plain record describing one geometry attribute found in the model.
 */
namespace Selberix.GISTools.Generators.ArcGIS
{
    public class Geometri
    {

       
        public string attributtnavn;
        public string geometritype;
        public string multiplisitet;
        public bool primær;
        public string TaggedValueSfName;
    }
}
