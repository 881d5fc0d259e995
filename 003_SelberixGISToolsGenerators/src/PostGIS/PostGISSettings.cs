/*
 * Holds the options that TableWriter, ConstraintsWriter, GeometryWriter and
 * PostGISDatabaseGenerator read when generating PostGIS SQL.
 */
namespace Selberix.GISTools.Generators.PostGIS
{
    public class PostGISSettings
    {
        public string CoordinateSystem
        {
            get; set;
        }

        public bool AllowZValues
        {
            get; set;
        }

        public bool UseGenericGeometryType
        {
            get; set;
        }

        public bool UseSosiName
        {
            get; set;
        }

        public string SchemaName
        {
            get; set;
        }

        /// <summary>
        /// Turns on the ALTER TABLE key constraints written by ConstraintsWriter.
        /// </summary>
        public bool CreateConstraints
        {
            get; set;
        }

        /// <summary>
        /// Adds NOT NULL to required columns in CREATE TABLE, independently of CreateConstraints.
        /// </summary>
        public bool CreateConstraintsNotNull
        {
            get; set;
        }

        public string DatabaseUsername
        {
            get; set;
        }

        public string DatabaseUsageUsername
        {
            get; set;
        }

        public TransliterationStrategy TransliterationStrategyOfNorwegianCharacters
        {
            get; set;
        }

        /// <summary>
        /// Returns the schema name with a dot, used to prefix table names: "gis" gives "gis.", and
        /// a blank name gives an empty prefix.
        /// </summary>
        public string GetSchemaNameWithDot()
        {
            var schemaNameWithDot = "";
            if (!string.IsNullOrWhiteSpace(SchemaName))
            {
                schemaNameWithDot = SchemaName + ".";
            }
            return schemaNameWithDot;
        }
    }
}
