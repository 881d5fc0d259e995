/*
 * Plain settings read by DeegreeMappingGenerator: namespace, CRS, JDBC id, schema names, GML id
 * prefix, and the switches for the id column, id prefix format and column naming.
 */
namespace Selberix.GISTools.Generators.Deegree
{
    public class DeegreeMappingSettings
    {
        public string TargetNamespacePrefix { get; set; }
        public string TargetNamespace { get; set; }
        public string EpsgCode { get; set; }
        public string DatabaseJdbcConnectionString { get; set; }
        public string DatabaseSchemaName { get; set; }
        public string GmlApplicationSchema { get; set; }
        public string GmlIdPrefix { get; set; }
        public bool UseLocalId { get; set; }
        public bool CompatibleWithGeosynkronisering { get; set; }
        public bool UseSosiName { get; set; }
    }

}
