/*
 * Features are stored in a license by name, while IsFeaturePresentEx looks them up by these
 * numbers.
 */
namespace Selberix.GISTools.CryptoLicensing.Util
{
    internal enum Feature
    {
        ArcGIS = 1,
        PostGIS = 2,
        Geoserver = 3,
        SOSIAndGML = 4,
        Deegree = 5,
        FME = 6,
        ProduktspesifikasjonAndPrototype = 7,
        GeoSOSIPro = 8,
    }
}
