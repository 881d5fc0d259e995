/*
 * Builds a deegree SQL feature store mapping for the package selected in the project tree and
 * writes it to an XML file. Namespace tags come from the package. The transliteration follows the
 * stored PostGIS setting. An SQL model of the package is generated and its column names are
 * resolved, then the model and the settings go to the mapping generator. The file is saved as the
 * package name in a geosynk folder beside the repository file.
 */
using System.IO;
using Selberix.GISTools.Generators.Deegree;
using Selberix.GISTools.Generators.Model;
using Selberix.GISTools.Generators.PostGIS;

namespace Selberix.EA.Tools
{
    /// <summary>
    /// Skriver mapping mellom PostGIS-databasen fra frmPostGIS og GML for valgt pakke, for en
    /// geosynkroniseringstilbyder (deegree SQLFeatureStore).
    /// </summary>
    public class GeneratorPostGISGeosynkMapping : BaseGenerator
    {
        public GeneratorPostGISGeosynkMapping(global::EA.Repository repository) : base(repository)
        {
        }

        public void GenererPostGISGeosynkMapping(string dbSkjema, bool lokalid, bool geosynk)
        {
            global::EA.Package package = _repository.GetTreeSelectedPackage();

            // Samme standardverdier og tagger som frmDeegree.SetRep.
            string xmlns = RepositoryUtil.GetTaggedValueFromElement(package.Element, "xmlns") ?? "app";
            string xsddoc = RepositoryUtil.GetTaggedValueFromElement(package.Element, "xsdDocument") ?? "";
            // The namespace and xsdDocument are joined with "/" into GmlApplicationSchema:
            // namespace N and document D give "N/D". An empty xsdDocument leaves "N/".
            string ns = RepositoryUtil.GetTaggedValueFromElement(package.Element, "targetNamespace") ?? "http://fix.no";

            // Databasen er laget med transliterasjonen som frmPostGIS lagret.
            TransliterationStrategy transliterationStrategy;
            // Any stored value other than the two-char identifier, including an empty one, selects
            // single-char transliteration. The same strategy object goes to both the SQL model and
            // the mapping generator, so names in the mapping are transliterated the same way.
            if (TransliterateNorwegianCharatersToTwoChars.Identifier.Equals(Properties.Settings.Default.PostGISTransliteration))
            {
                transliterationStrategy = new TransliterateNorwegianCharatersToTwoChars();
            }
            else
            {
                transliterationStrategy = new TransliterateNorwegianCharatersToSingleChar();
            }

            var settings = new DeegreeMappingSettings
            {
                CompatibleWithGeosynkronisering = geosynk,
                DatabaseJdbcConnectionString = "",
                DatabaseSchemaName = dbSkjema,
                EpsgCode = Properties.Settings.Default.PostGISKoordinatsystem,
                GmlApplicationSchema = ns + "/" + xsddoc,
                GmlIdPrefix = Properties.Settings.Default.GeoserverGmlID,
                TargetNamespace = ns,
                TargetNamespacePrefix = xmlns,
                UseLocalId = lokalid,
                UseSosiName = Properties.Settings.Default.PostGISSOSI
            };

            // lokalid feeds both these key settings and UseLocalId above.
            var model = new SqlModelGenerator(_repository, new PrimaryKeySettings("integer", lokalid, "characterstring", false), transliterationStrategy).Generate(package);
            // This returns nothing and acts on the model that is passed on, so it must run before
            // GenerateMapping reads the model.
            new AttributeWithAncestorsNameColumnNamingStrategy().ResolveColumnNames(model);
            string mapping = new DeegreeMappingGenerator(settings, transliterationStrategy).GenerateMapping(model);

            // The trailing backslash lets the package name be appended directly. Any existing file
            // of the same name is overwritten.
            string katalog = Path.GetDirectoryName(_repository.ConnectionString) + "\\geosynk\\";
            if (!Directory.Exists(katalog))
            {
                Directory.CreateDirectory(katalog);
            }
            string fil = katalog + package.Name + ".xml";
            using (StreamWriter streamWriter = new StreamWriter(fil))
            {
                streamWriter.Write(mapping);
            }

            Log("Geosynk mapping skrevet til fil: " + fil, "System");
        }
    }
}
