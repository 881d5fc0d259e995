/*
 * Builds SQL models from small packages and checks their tables, columns, keys and code lists,
 * then what the PostGIS script and deegree mapping generators write from them. The transliteration
 * strategy given to SqlModelGenerator is also given to the script or mapping generator, so column
 * names agree. Most tests share one model, and the Deegree test adds a second. One theory starts
 * an HTTP listener that answers a single request with a register code list.
 */
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Linq;
using System.Xml.Linq;
using EA;
using Selberix.GISTools.Generators.Deegree;
using Selberix.GISTools.Generators.Model;
using Selberix.GISTools.Generators.Model.Constraints;
using Selberix.GISTools.Generators.PostGIS;
using Xunit;

namespace Selberix.Tests.SqlModel
{
    /// <summary>
    /// The SQL model as frmPostGIS and frmDeegree build it: SqlModelGenerator.Generate on the
    /// selected package, then the column naming strategy, then the script or the mapping.
    /// </summary>
    public class SqlModelGeneratorTests
    {
        /// <summary>
        /// Bygning inherits navn from abstract Objekt and holds one of each relation kind. These
        /// are a geometry, single- and multi-valued code lists, single- and multi-valued data
        /// types, a multi-valued string, and a many-to-many association with Person. In the
        /// sub-package there is also an aggregation to Eiendom, whose matrikkelnr is marked isID.
        /// </summary>
        private const string Model = @"<model><package name='Model'>
  <package name='App' stereotype='applicationSchema'>
    <element name='Objekt' type='Class' stereotype='featureType' abstract='1'>
      <attribute name='navn' type='CharacterString' lower='1' upper='1'/>
    </element>
    <element name='Bygning' type='Class' stereotype='featureType'>
      <attribute name='bygningsnr' type='Integer' lower='1' upper='1'/>
      <attribute name='område' type='Flate' lower='0' upper='1'/>
      <attribute name='status' type='Status' classifier='Status' lower='0' upper='1'/>
      <attribute name='adresse' type='Adresse' classifier='Adresse' lower='0' upper='1'/>
      <attribute name='merknad' type='CharacterString' lower='0' upper='*'/>
      <attribute name='bruk' type='Status' classifier='Status' lower='0' upper='*'/>
      <attribute name='rom' type='Rom' classifier='Rom' lower='0' upper='*'/>
    </element>
    <element name='Adresse' type='Class' stereotype='dataType'>
      <attribute name='gate' type='CharacterString' lower='1' upper='1'/>
    </element>
    <element name='Rom' type='Class' stereotype='dataType'>
      <attribute name='areal' type='Real' lower='1' upper='1'/>
    </element>
    <element name='Status' type='Class' stereotype='codeList'>
      <attribute name='aktiv' type='' lower='1' upper='1' default='A'/>
      <attribute name='revet' type='' lower='1' upper='1'/>
    </element>
    <element name='Person' type='Class' stereotype='featureType'/>
    <connector type='Generalization' client='Bygning' supplier='Objekt'/>
    <connector type='Association' client='Person' supplier='Bygning'>
      <client role='eier' cardinality='0..*'/><supplier role='eiendel' cardinality='1..*'/>
    </connector>
    <package name='Sub'>
      <element name='Eiendom' type='Class' stereotype='featureType'>
        <attribute name='matrikkelnr' type='Integer' lower='1' upper='1' isID='true'/>
      </element>
      <connector type='Association' client='Bygning' supplier='Eiendom'>
        <client role='bygning' cardinality='0..*' aggregation='2'/><supplier role='eiendom' cardinality='1'/>
      </connector>
    </package>
  </package>
</package></model>";

        private static Repository Open(string model = Model) => TestModel.Open(model);

        private static GISTools.Generators.Model.SqlModel Generate(Repository repository, PrimaryKeySettings keySettings, TransliterationStrategy transliteration)
        {
            var model = new SqlModelGenerator(repository, keySettings, transliteration).Generate(repository.GetTreeSelectedPackage());
            new AttributeWithAncestorsNameColumnNamingStrategy().ResolveColumnNames(model);
            return model;
        }

        /// <summary>
        /// The defaults are serial keys without a local id and two-character transliteration, which
        /// turns område into omraade.
        /// </summary>
        private static GISTools.Generators.Model.SqlModel Generate(PrimaryKeySettings keySettings = null, TransliterationStrategy transliteration = null)
        {
            return Generate(Open(), keySettings ?? new PrimaryKeySettings("serial", false), transliteration ?? new TransliterateNorwegianCharatersToTwoChars());
        }

        /// <summary>
        /// Single() fails if no table, or more than one, has the name.
        /// </summary>
        private static Table Find(GISTools.Generators.Model.SqlModel model, string name) => model.Tables.Single(t => t.Name == name);

        /// <summary>
        /// Lists all columns in order, showing placeholders as [placeholder] instead of a name.
        /// </summary>
        private static string Names(Table table) => string.Join(",", table.AllColumns.Select(c => c.IsPlaceholder() ? "[placeholder]" : c.ResolvedName));

        [Fact]
        public void EachRelationKindBecomesItsTablesColumnsAndConstraints()
        {
            var model = Generate();

            // Abstract supertypes and datatypes used only single-valued get no table; the sub-package is included.
            Assert.Equal(new[] { "bygning", "rom", "status", "person", "eiendom", "eier_eiendel", "bygning_merknad", "bygning_bruk" },
                model.Tables.Select(t => t.Name));

            // Inherited attribute, own attributes, flattened datatype, placeholders for the multi-valued ones,
            // then the foreign keys of the association and of the code list.
            var bygning = Find(model, "bygning");
            // The multi-valued merknad, bruk and rom remain placeholders in bygning, since their
            // values get tables of their own. The Eiendom key column comes before the status code
            // list column.
            Assert.Equal("objid,navn,bygningsnr,område,gate,[placeholder],[placeholder],[placeholder],eiendom_fk,status", Names(bygning));
            Assert.True(bygning.Columns.Single(c => c.ResolvedName == "navn").IsRequired);
            Assert.False(bygning.Columns.Single(c => c.ResolvedName == "gate").IsRequired);
            // ReferencedTable keeps the class name, Eiendom, while table names are lower case.
            var eiendomKey = bygning.Constraints.OfType<ForeignKeyConstraint>().Single(c => c.ReferencedTable == "Eiendom");
            Assert.Equal(new[] { "objid" }, eiendomKey.NamesReferencedColumns);
            Assert.Equal("MATCH SIMPLE ON UPDATE CASCADE ON DELETE CASCADE", eiendomKey.Cascade);
            Assert.Equal("integer", eiendomKey.KeyColumns.Single().DataType);
            var statusKey = bygning.Constraints.OfType<ForeignKeyConstraint>().Single(c => c.ReferencedTable == "Status");
            // The status key names no referenced column and keeps the attribute type
            // CharacterString; the Eiendom key is integer.
            Assert.Empty(statusKey.NamesReferencedColumns);
            Assert.Equal("CharacterString", statusKey.KeyColumns.Single().DataType);

            var status = Find(model, "status");
            Assert.True(status.IsCodelist);
            // A code with a default takes it as identifier (aktiv gives A); one without uses its
            // name for both fields.
            Assert.Equal(new[] { "A:aktiv", "revet:revet" }, status.DataCodelist.Select(c => c.Identifier + ":" + c.Description));
            Assert.Equal(new[] { "identifier" }, status.Constraints.OfType<PrimaryKeyConstraint>().Single().GetKeyColumnNames());

            // A datatype used multi-valued keeps its table and gets a key back to its owner.
            var rom = Find(model, "rom");
            Assert.True(rom.Is(TableType.OneToManyDatatypeRelationTable));
            // Rom keeps its own key and attribute and gains Bygning_fk back to its owner.
            Assert.Equal("objid,areal,Bygning_fk", Names(rom));

            var manyToMany = Find(model, "eier_eiendel");
            Assert.True(manyToMany.Is(TableType.ManyToManyRelationTable));
            // The association table's columns are the role names eier and eiendel plus _fk, and
            // together they form its primary key.
            Assert.Equal("eier_fk,eiendel_fk", Names(manyToMany));
            Assert.Equal(new[] { "person", "bygning" }, manyToMany.Constraints.OfType<ForeignKeyConstraint>().Select(c => c.ReferencedTable));
            Assert.Equal(new[] { "eier_fk", "eiendel_fk" }, manyToMany.Constraints.OfType<PrimaryKeyConstraint>().Single().GetKeyColumnNames());

            // A multi-valued string gets a table holding the owner key and the value; a
            // multi-valued code list gets a link table whose two keys reference bygning and
            // status.
            Assert.Equal("objid,Bygning_fk,merknad", Names(Find(model, "bygning_merknad")));
            var bruk = Find(model, "bygning_bruk");
            Assert.Equal("bygning_fk,status_fk", Names(bruk));
            Assert.Equal(new[] { "bygning", "status" }, bruk.Constraints.OfType<ForeignKeyConstraint>().Select(c => c.ReferencedTable));
        }

        /// <summary>
        /// Row 1: serial objid key, referenced as integer. Row 2: the local id adds a unique
        /// lokalid to Eiendom, and foreign keys reference it as characterstring. Row 3: the isID
        /// attribute matrikkelnr becomes Eiendom's key, the foreign key takes its type Integer, and
        /// Eiendom has no objid.
        /// </summary>
        [Theory]
        [InlineData("serial", false, false, "objid", "integer", "eiendom:objid")]
        [InlineData("uuid-auto", true, false, "objid", "characterstring", "eiendom:objid,lokalid")]
        [InlineData("serial", false, true, "matrikkelnr", "Integer", "eiendom:matrikkelnr")]
        public void PrimaryKeySettingsChooseTheKeysAndWhatForeignKeysReference(string keyType, bool useLocalId, bool useIdAttributes,
            string referencedColumn, string foreignKeyType, string eiendomColumns)
        {
            var model = Generate(new PrimaryKeySettings(keyType, useLocalId, "characterstring", useIdAttributes));

            var eiendom = Find(model, "eiendom");
            // Collects eiendom's primary-key and unique columns, for example
            // "eiendom:objid,lokalid" when a local id is used.
            Assert.Equal(eiendomColumns, "eiendom:" + string.Join(",", eiendom.Columns.Where(c => c.IsPrimaryKeyColumn || c.Unique).Select(c => c.ResolvedName)));
            var foreignKey = Find(model, "bygning").Constraints.OfType<ForeignKeyConstraint>().Single(c => c.ReferencedTable == "Eiendom");
            Assert.Equal(new[] { useLocalId ? "lokalid" : referencedColumn }, foreignKey.NamesReferencedColumns);
            Assert.Equal(foreignKeyType, foreignKey.KeyColumns.Single().DataType);
            // The surrogate key keeps the chosen type; with id attributes it is left out where one exists.
            Assert.Equal(useIdAttributes ? null : keyType, eiendom.Columns.FirstOrDefault(c => c.ResolvedName == "objid")?.DataType);
            // Bygning has no isID attribute, so in every row its first column is the surrogate key
            // of the chosen type.
            Assert.Equal(keyType, Find(model, "bygning").Columns.First().DataType);
        }

        [Theory]
        [InlineData(true, "omraade")]
        [InlineData(false, "omrade")]
        public void NorwegianLettersAreTransliteratedInTheScript(bool twoChars, string columnName)
        {
            // The same strategy instance goes to both the SQL model and the script generator.
            TransliterationStrategy transliteration = twoChars ? (TransliterationStrategy)new TransliterateNorwegianCharatersToTwoChars() : new TransliterateNorwegianCharatersToSingleChar();
            var model = Generate(transliteration: transliteration);
            var sql = new PostGISDatabaseGenerator(new PostGISSettings { CoordinateSystem = "25833", TransliterationStrategyOfNorwegianCharacters = transliteration }).GenerateSql(model);

            // Two-character transliteration gives omraade and single-character gives omrade; the
            // same name appears in the geometry column and in its SRID check.
            Assert.Contains(columnName + " geometry(Polygon, 25833)", sql);
            Assert.Contains("enforce_srid_" + columnName + " CHECK (st_srid(" + columnName + ") = 25833)", sql);
            Assert.DoesNotContain("å", sql.Replace("'", ""));
        }

        [Fact]
        public void PostGisScriptCreatesSchemaTablesCodesKeysGeometryChecksAndGrants()
        {
            var transliteration = new TransliterateNorwegianCharatersToTwoChars();
            // DatabaseUsername owns the schema, DatabaseUsageUsername is granted reading, and
            // CreateConstraintsNotNull adds NOT NULL to required columns.
            var settings = new PostGISSettings
            {
                CoordinateSystem = "25833", SchemaName = "app", DatabaseUsername = "eier", DatabaseUsageUsername = "leser",
                CreateConstraints = true, CreateConstraintsNotNull = true, TransliterationStrategyOfNorwegianCharacters = transliteration
            };
            var sql = new PostGISDatabaseGenerator(settings).GenerateSql(Generate(transliteration: transliteration));

            Assert.StartsWith("CREATE SCHEMA app AUTHORIZATION eier;", sql);
            // In the script, serial stays serial, CharacterString becomes text, Integer becomes
            // int, and Flate becomes a Polygon geometry in the chosen SRID. Placeholders produce
            // no column.
            Assert.Contains(string.Join(System.Environment.NewLine, "CREATE TABLE app.bygning (", "objid serial,", "navn text NOT NULL,",
                "bygningsnr int NOT NULL,", "omraade geometry(Polygon, 25833),", "gate text,", "eiendom_fk int,", "status text)"), sql);
            Assert.Contains("INSERT INTO app.status (identifier, description) VALUES ('A', 'aktiv');", sql);
            var primaryKey = sql.IndexOf("ALTER TABLE app.eiendom ADD PRIMARY KEY (objid);");
            var foreignKey = sql.IndexOf("ALTER TABLE app.bygning ADD FOREIGN KEY (eiendom_fk) REFERENCES app.eiendom(objid) MATCH SIMPLE ON UPDATE CASCADE ON DELETE CASCADE;");
            // Order matters: the tables, checked here by bygning_bruk (the model's last table),
            // come before the primary keys, and the referenced primary key comes before the
            // foreign key. The script is passed as the failure message.
            Assert.True(sql.IndexOf("CREATE TABLE app.bygning_bruk") < primaryKey && primaryKey < foreignKey, sql);
            Assert.Contains("ALTER TABLE app.bygning ADD FOREIGN KEY (status) REFERENCES app.status;", sql);
            // The link table's code list key names the identifier column, while bygning's status
            // key names none.
            Assert.Contains("ALTER TABLE app.bygning_bruk ADD FOREIGN KEY (status_fk) REFERENCES app.status(identifier)", sql);
            Assert.Contains("ALTER TABLE app.bygning ADD CONSTRAINT enforce_dims_omraade CHECK (st_ndims(omraade) = 2);", sql);
            Assert.EndsWith("GRANT SELECT ON ALL SEQUENCES IN SCHEMA app TO leser;" + System.Environment.NewLine, sql);
        }

        [Fact]
        public void DeegreeMappingMapsFeatureTablesWithTheirRelations()
        {
            var transliteration = new TransliterateNorwegianCharatersToTwoChars();
            // GmlIdPrefix combined with the table name gives the feature id prefix, here
            // x_bygning.
            var settings = new DeegreeMappingSettings
            {
                TargetNamespacePrefix = "app", TargetNamespace = "http://example.org/app", EpsgCode = "25833",
                DatabaseSchemaName = "db", GmlApplicationSchema = "http://example.org/app/app.xsd", GmlIdPrefix = "x_"
            };
            var model = Generate(new PrimaryKeySettings("integer", false, "characterstring", false), transliteration);
            var mapping = XDocument.Parse(new DeegreeMappingGenerator(settings, transliteration).GenerateMapping(model));
            XNamespace dg = "http://www.deegree.org/datasource/feature/sql";

            Assert.Equal("EPSG:25833", mapping.Root.Element(dg + "StorageCRS").Value);
            var features = mapping.Root.Elements(dg + "FeatureTypeMapping").ToList();
            // Only non-abstract feature types get a FeatureTypeMapping; data types, code lists and
            // relation tables don't.
            Assert.Equal(new[] { "app:Bygning", "app:Person", "app:Eiendom" }, features.Select(f => (string)f.Attribute("name")));
            var bygning = features[0];
            Assert.Equal("x_bygning.", (string)bygning.Element(dg + "FIDMapping").Attribute("prefix"));
            string PathOf(XElement e) => (string)e.Attribute("path");
            // After the FIDMapping, properties follow attribute order with their UML names (område
            // keeps å), then the foreign key, the code list and the association role eier.
            Assert.Equal(new[] { "app:navn", "app:bygningsnr", "app:område", "app:adresse", "app:merknad", "app:bruk", "app:rom", "app:eiendom_fk", "app:status", "app:eier" },
                bygning.Elements().Skip(1).Select(PathOf));
            var byPath = bygning.Elements().Skip(1).ToDictionary(PathOf);
            // The path keeps å while the mapped column is transliterated.
            Assert.Equal("omraade", (string)byPath["app:område"].Element(dg + "Geometry").Attribute("mapping"));
            Assert.Equal("app:gate", PathOf(byPath["app:adresse"].Element(dg + "Complex").Element(dg + "Primitive")));
            // The multi-valued string is reached through a Join to its own table on bygning_fk.
            Assert.Equal("db.bygning_merknad|bygning_fk", (string)byPath["app:merknad"].Element(dg + "Join").Attribute("table") + "|" + (string)byPath["app:merknad"].Element(dg + "Join").Attribute("toColumns"));
            Assert.Equal("status_fk", (string)byPath["app:bruk"].Element(dg + "Primitive").Attribute("mapping"));
            var rom = byPath["app:rom"].Element(dg + "Complex");
            // The multi-valued data type is a Complex element of type app:Rom, joined on
            // bygning_fk.
            Assert.Equal("app:Rom|bygning_fk|app:areal", PathOf(rom) + "|" + (string)rom.Element(dg + "Join").Attribute("toColumns") + "|" + PathOf(rom.Element(dg + "Primitive")));
            // The many-to-many role uses a single Join on the eier_eiendel table in the db schema.
            Assert.Equal("db.eier_eiendel", (string)byPath["app:eier"].Descendants(dg + "Join").Single().Attribute("table"));

            // A datatype whose supertype is abstract, with a geometry after its other attributes, and a relation of a class
            // to itself: the datatype's columns stay inside its element, the geometry is mapped as one, and each key once.
            model = Generate(Open(@"<model><package name='Model'><package name='App'>
  <element name='Sted' type='Class' stereotype='dataType' abstract='1'><attribute name='land' type='CharacterString'/></element>
  <element name='Adresse' type='Class' stereotype='dataType'><attribute name='gate' type='CharacterString'/><attribute name='posisjon' type='Punkt'/></element>
  <element name='Person' type='Class' stereotype='featureType'><attribute name='adresse' type='Adresse' classifier='Adresse'/></element>
  <connector type='Generalization' client='Adresse' supplier='Sted'/>
  <connector type='Association' client='Person' supplier='Person'><client role='forelder' cardinality='0..*'/><supplier role='barn' cardinality='0..*'/></connector>
</package></package></model>"), new PrimaryKeySettings("integer", false, "characterstring", false), transliteration);
            // Person is the only feature type in this model, so the first FeatureTypeMapping is
            // its mapping.
            var person = XDocument.Parse(new DeegreeMappingGenerator(settings, transliteration).GenerateMapping(model)).Root.Element(dg + "FeatureTypeMapping");
            // The data type's geometry posisjon becomes its own element after adresse, and the
            // self-association gives both roles, barn before forelder.
            Assert.Equal(new[] { "app:adresse", "app:posisjon", "app:barn", "app:forelder" }, person.Elements().Skip(1).Select(PathOf));
            // Inside adresse, a further Complex holds the abstract supertype's land before the
            // data type's own gate.
            Assert.Equal(new[] { "app:land", "app:gate" }, person.Element(dg + "Complex").Element(dg + "Complex").Elements().Select(PathOf));
            Assert.Equal("posisjon", (string)person.Elements().ElementAt(2).Element(dg + "Geometry").Attribute("mapping"));
        }

        [Theory]
        [InlineData("codeList", true, "0301:Oslo")]
        [InlineData("defaultCodeSpace", true, "0301:Oslo")]
        [InlineData("codeList", false, "lokal:Lokal kode")]
        public void ExternalCodeListIsReadFromTheRegisterOrElseFromItsOwnValues(string tag, bool registerAnswers, string codes)
        {
            // Port 0 gives a free loopback port for the register URL; the listener is stopped so
            // HttpListener can bind it.
            var socket = new TcpListener(IPAddress.Loopback, 0);
            socket.Start();
            var url = "http://127.0.0.1:" + ((IPEndPoint)socket.LocalEndpoint).Port + "/kommune/";
            socket.Stop();
            // When registerAnswers is false the listener never starts, so nothing answers at the
            // URL and the code list falls back to its own attribute.
            using (var register = new HttpListener())
            {
                if (registerAnswers)
                {
                    register.Prefixes.Add(url);
                    register.Start();
                    // Answers one request with a one-entry GML dictionary.
                    register.BeginGetContext(result =>
                    {
                        var response = register.EndGetContext(result).Response;
                        var gml = Encoding.UTF8.GetBytes("<Dictionary xmlns='http://www.opengis.net/gml/3.2'><dictionaryEntry><Definition>" +
                            "<identifier>0301</identifier><description>Oslo</description></Definition></dictionaryEntry></Dictionary>");
                        response.OutputStream.Write(gml, 0, gml.Length);
                        response.Close();
                    }, null);
                }
                // With asDictionary true, both the codeList and the defaultCodeSpace tag are read
                // as the register URL. The attribute's notes supply the fallback description.
                var model = Generate(Open("<model><package name='Model'><package name='App'><element name='Kommune' type='Class' stereotype='codeList'>" +
                    "<tag name='asDictionary' value='true'/><tag name='" + tag + "' value='" + url + "'/>" +
                    "<attribute name='lokal' type='' lower='1' upper='1' notes='Lokal kode'/></element></package></package></model>"),
                    new PrimaryKeySettings("serial", false), new TransliterateNorwegianCharatersToTwoChars());

                // With the register answering, identifier and description come from its entry;
                // otherwise they are the attribute name lokal and its notes.
                Assert.Equal(codes, string.Join(",", Find(model, "kommune").DataCodelist.Select(c => c.Identifier + ":" + c.Description)));
            }
        }
    }
}
