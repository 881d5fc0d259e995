/*
 * Reads one application-schema package into a Sosimodell and checks both its object structure and
 * the files generated from it. The first test inspects the object types, their properties,
 * included supertype, geometry types, topology links and code lists. The second passes the same
 * object types to three generators, which write a SOSI definition file, a PostGIS-to-SOSI mapping
 * CSV and a topology-rule XML next to the model. It then checks each mapped CSV column against the
 * columns SqlModelGenerator makes for the same package.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using EA;
using Selberix.GISTools.Generators;
using Selberix.GISTools.Generators.GeoSOSIPro;
using Selberix.GISTools.Generators.Model;
using Selberix.GISTools.Generators.PostGIS;
using Selberix.Kartverket.SOSI.Model;
using Xunit;

namespace Selberix.Tests.Sosi
{
    public class SosimodellTests
    {
        /// <summary>
        /// Fellesegenskaper is abstract and is included into Bygning through the generalization.
        /// Adresse is a data type with its own SOSI name, and Status is a code list whose first
        /// value has a default. Bygningsgrense lies in a sub-package, is spelled with stereotype
        /// 'FeatureType', and is linked to Bygning by a topo association.
        /// </summary>
        private const string ModelXml = @"<model><package name='Model'><package name='App' stereotype='applicationSchema'>
  <element name='Fellesegenskaper' type='Class' stereotype='featureType' abstract='1'>
    <attribute name='oppdateringsdato' type='DateTime' lower='1' upper='1'><tag name='SOSI_navn' value='OPPDATERINGSDATO'/></attribute>
    <attribute name='posisjon' type='Punkt' lower='0' upper='1'/>
  </element>
  <element name='Bygning' type='Class' stereotype='featureType' abstract='0'>
    <attribute name='navn' type='CharacterString' lower='0' upper='1'><tag name='SOSI_navn' value='NAVN'/><tag name='SOSI_lengde' value='80'/></attribute>
    <attribute name='bygningsnummer' type='Integer' lower='1' upper='1'><tag name='SOSI_navn' value='BYGGNR'/><tag name='SOSI_lengde' value='10'/></attribute>
    <attribute name='høyde' type='Real' lower='0' upper='1'><tag name='SOSI_navn' value='HØYDE'/></attribute>
    <attribute name='adresse' type='Adresse' classifier='Adresse' lower='0' upper='1'/>
    <attribute name='status' type='Status' classifier='Status' lower='0' upper='*'><tag name='SOSI_lengde' value='2'/></attribute>
    <attribute name='område' type='Flate' lower='1' upper='1'/>
  </element>
  <element name='Adresse' type='Class' stereotype='dataType'>
    <tag name='SOSI_navn' value='ADRESSE'/>
    <attribute name='gatenavn' type='CharacterString' lower='1' upper='1'><tag name='SOSI_navn' value='GATE'/><tag name='SOSI_lengde' value='40'/></attribute>
    <attribute name='navn' type='CharacterString' lower='0' upper='1'><tag name='SOSI_navn' value='ADRESSENAVN'/><tag name='SOSI_lengde' value='50'/></attribute>
  </element>
  <element name='Status' type='Class' stereotype='codeList'>
    <tag name='SOSI_navn' value='STATUS'/><tag name='SOSI_datatype' value='H'/>
    <attribute name='aktiv' default='1'/><attribute name='nedlagt'/>
  </element>
  <connector type='Generalization' client='Bygning' supplier='Fellesegenskaper'/>
  <connector type='Association' stereotype='topo' client='Bygning' supplier='Bygningsgrense'/>
  <package name='Sub'>
    <element name='Bygningsgrense' type='Class' stereotype='FeatureType' abstract='0'>
      <attribute name='grense' type='Kurve' lower='1' upper='1'/>
      <attribute name='navn' type='CharacterString' lower='0' upper='1'><tag name='SOSI_navn' value='NAVN'/><tag name='SOSI_lengde' value='80'/></attribute>
    </element>
  </package>
</package></package></model>";

        private static Repository OpenModel()
        {
            // Single quotes in the constant are turned into double quotes before TestModel opens
            // it as sosi.xml.
            var repository = TestModel.Open(ModelXml.Replace('\'', '"'), "sosi.xml");
            // Sosimodell and the generators work on the selected package, so Model/App must be
            // selected first.
            repository.SelectPackage("Model/App");
            return repository;
        }

        /// <summary>
        /// Renders a property as SOSI name, UML name, multiplicity and the data type of a
        /// Basiselement, or '*' otherwise. For example, navn gives "..NAVN navn [0..1] T80", where
        /// the leading dots give the nesting level.
        /// </summary>
        private static string Describe(AbstraktEgenskap e) => e.SOSI_Navn + " " + e.UML_Navn + " " + e.Multiplisitet + " " + ((e as Basiselement)?.Datatype ?? "*");

        [Fact]
        public void ByggObjektstrukturAndByggSosiKodelisterReadTheSelectedPackageAndItsSubPackages()
        {
            var sosimodell = new Sosimodell(OpenModel());
            var objekttyper = sosimodell.ByggObjektstruktur();

            // Only the two non-abstract feature types become object types: Fellesegenskaper is
            // left out, and Bygningsgrense is found in the sub-package.
            Assert.Equal(new[] { "Bygning", "Bygningsgrense" }, objekttyper.Select(o => o.UML_Navn));
            var bygning = objekttyper[0];
            // Geometry attributes such as område are not properties. CharacterString of length 80
            // becomes T80, Integer of length 10 becomes H10, and Real with no length becomes D.
            // The code list takes its SOSI_datatype H plus the attribute's length 2.
            Assert.Equal(new[] { "..NAVN navn [0..1] T80", "..BYGGNR bygningsnummer [1..1] H10", "..HØYDE høyde [0..1] D",
                "..ADRESSE adresse [0..1] *", "..STATUS status [0..*] H2" }, bygning.Egenskaper.Select(Describe));
            // Adresse becomes a group element whose own properties sit one dot deeper.
            var adresse = (Gruppeelement)bygning.Egenskaper[3];
            Assert.Equal(new[] { "...GATE gatenavn [1..1] T40", "...ADRESSENAVN navn [0..1] T50" }, adresse.Egenskaper.Select(Describe));
            // The inherited attribute stays in Inkluder and is not merged into Bygning's
            // Egenskaper.
            Assert.Equal("Fellesegenskaper", bygning.Inkluder.UML_Navn);
            Assert.Equal(new[] { "..OPPDATERINGSDATO oppdateringsdato [1..1] DATOTID" }, bygning.Inkluder.Egenskaper.Select(Describe));
            // Geometry types come from Bygning's own område (Flate) and the inherited posisjon
            // (Punkt), in upper case.
            Assert.Equal(new[] { "FLATE", "PUNKT" }, bygning.Geometrityper);
            // The topo association gives Bygning an AvgrensesAv entry and Bygningsgrense the
            // reverse Avgrenser entry.
            Assert.Equal(new[] { "Bygningsgrense" }, bygning.AvgrensesAv);
            Assert.Empty(bygning.Avgrenser);
            var grense = objekttyper[1];
            Assert.Equal(new[] { "KURVE" }, grense.Geometrityper);
            Assert.Equal(new[] { "Bygning" }, grense.Avgrenser);
            Assert.Null(grense.Inkluder);

            var kodeliste = Assert.Single(sosimodell.ByggSosiKodelister());
            Assert.Equal("Status", kodeliste.Navn);
            // A value with a default uses it as its SOSI value (aktiv gives 1); a value without
            // one uses its name.
            Assert.Equal(new[] { "1 aktiv", "nedlagt nedlagt" }, kodeliste.Verdier.Select(k => k.SosiVerdi + " " + k.Navn));
        }

        [Fact]
        public void TheThreeGeoSosiProFilesAreWrittenFromTheModel()
        {
            var repository = OpenModel();
            var objekttyper = new Sosimodell(repository).ByggObjektstruktur();
            var directory = Path.GetDirectoryName(repository.ConnectionString);
            var logger = new RepositoryLogger(repository);
            var transliteration = new TransliterateNorwegianCharatersToSingleChar();

            new SosiDefinitionFileGenerator().Generate(objekttyper, directory, "4.5", new List<string> { "adresse" }, logger);
            new PostGisToSosiMappingFileGenerator().Generate(objekttyper, directory, "app", transliteration);
            new TopologyRulesFileGenerator().Generate(objekttyper, directory, logger);

            // The definition file is read as Windows-1252 so Ø in HØYDE decodes, and CRLF is
            // normalized so the expected texts can use \n.
            var sosi = File.ReadAllText(Path.Combine(directory, "sosi-v45-def.sosi"), Encoding.GetEncoding(1252)).Replace("\r\n", "\n");
            Assert.Contains("SOSI format v4.5 definition file", sosi);
            // ADRESSE is marked $NONCOMPACT and its children are listed one level deeper.
            Assert.Contains(".DEF\n..ADRESSE * $NONCOMPACT\n...GATE T40\n...ADRESSENAVN T50\n", sosi);
            Assert.Contains(".DEF\n..STATUS H2\n\n.DEF\n..OPPDATERINGSDATO DATOTID\n", sosi);
            // Each property gets $CARMIN and $CARMAX from its multiplicity, $MAN when the lower
            // bound is 1, and $N for an unbounded upper bound. Included properties follow
            // Bygning's own properties.
            Assert.Contains(".OBJDEF\n..OBJTYPE Bygning $GEOMETRY (FLATE,PUNKT)\n...NAVN T80 $CARMIN (0) $CARMAX (1)\n" +
                "...BYGGNR H10 $MAN $CARMIN (1) $CARMAX (1)\n...HØYDE D $CARMIN (0) $CARMAX (1)\n" +
                "...ADRESSE * $NONCOMPACT $CARMIN (0) $CARMAX (1)\n....GATE T40 $MAN $CARMIN (1) $CARMAX (1)\n" +
                "....ADRESSENAVN T50 $CARMIN (0) $CARMAX (1)\n...STATUS H2 $CARMIN (0) $CARMAX ($N)\n" +
                "...OPPDATERINGSDATO DATOTID $MAN $CARMIN (1) $CARMAX (1)\n", sosi);
            Assert.Contains(".OBJDEF\n..OBJTYPE Bygningsgrense $GEOMETRY (KURVE)\n...NAVN T80 $CARMIN (0) $CARMAX (1)\n", sosi);
            // NAVN is used by both object types, yet its .DEF block occurs once: splitting on it
            // and skipping the first piece must leave exactly one piece.
            Assert.Single(sosi.Split(new[] { ".DEF\n..NAVN T80\n" }, System.StringSplitOptions.None).Skip(1)); // basis elements are one by SOSI name

            var topology = File.ReadAllText(Path.Combine(directory, "topology-rules.xml")).Replace("\r\n", "\n");
            Assert.Contains("<TopologyRule ParentTopologyObjectType=\"Bygning\">\n      <TopoEntry ChildTopologyObjectType=\"Bygningsgrense\" Priority=\"1\" />", topology);
            // The same split check shows the topo association yields a single TopologyRule.
            Assert.Single(topology.Split(new[] { "<TopologyRule " }, System.StringSplitOptions.None).Skip(1));

            // Every mapped column is a column of the table the PostGIS generator makes for the same package.
            var sqlModel = new SqlModelGenerator(repository, new PrimaryKeySettings("serial", false), transliteration).Generate(repository.GetTreeSelectedPackage());
            new AttributeWithAncestorsNameColumnNamingStrategy().ResolveColumnNames(sqlModel);
            // Each column is written as app.<table>,<column> so it can be compared with the CSV's
            // first two fields.
            var postGis = sqlModel.Tables.SelectMany(t => t.Columns.Select(c => "app." + t.Name + "," + c.FindColumnName(false, transliteration))).ToList();
            var mapping = File.ReadAllLines(Path.Combine(directory, "postgis-sosi-mapping.csv"));
            // Each object type gets a row with an empty column. Each basis element follows with
            // its column; Adresse's elements map to adresse_gatenavn and adresse_navn. The status
            // code list and the geometries have no row.
            Assert.Equal(new[] { "app.bygning,,Bygning", "app.bygning,navn,..NAVN", "app.bygning,bygningsnummer,..BYGGNR",
                "app.bygning,hoyde,..HØYDE", "app.bygning,adresse_gatenavn,...GATE", "app.bygning,adresse_navn,...ADRESSENAVN",
                "app.bygning,oppdateringsdato,..OPPDATERINGSDATO", "app.bygningsgrense,,Bygningsgrense", "app.bygningsgrense,navn,..NAVN" },
                mapping.Skip(1));
            // Object-type rows (containing ",,") have no column; for every other row, the text
            // before its last comma must be a table and column of the SQL model.
            Assert.All(mapping.Skip(1).Where(row => !row.Contains(",,")), row => Assert.Contains(row.Substring(0, row.LastIndexOf(',')), postGis));
        }
    }
}
