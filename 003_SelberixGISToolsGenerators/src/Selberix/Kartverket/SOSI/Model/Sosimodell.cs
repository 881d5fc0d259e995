using System.Collections.Generic;
using System.Linq;
using EA;
using Selberix.EA.Tools;
using Attribute = EA.Attribute;

namespace Selberix.Kartverket.SOSI.Model
{
    /// <summary>
    /// Reads the SOSI realisation of the package selected in the tree and its sub-packages: the
    /// concrete feature types with their attributes, supertypes, geometry and topology, and the
    /// code lists with their values.
    /// </summary>
    public class Sosimodell
    {
        /// <summary>
        /// Geometry attribute types (lower case) and the SOSI geometry type they give.
        /// </summary>
        private static readonly Dictionary<string, string> SosiGeometrityper = new Dictionary<string, string>
        {
            {"punkt", "PUNKT"}, {"gm_point", "PUNKT"},
            {"kurve", "KURVE"}, {"gm_curve", "KURVE"},
            {"flate", "FLATE"}, {"gm_surface", "FLATE"},
            {"sverm", "SVERM"}, {"gm_multipoint", "SVERM"}
        };

        private readonly Repository _repository;

        public Sosimodell(Repository repository)
        {
            _repository = repository;
        }

        /// <summary>
        /// One object type per concrete featureType class. Abstract supertypes are reached only
        /// through Inkluder.
        /// </summary>
        public List<Objekttype> ByggObjektstruktur()
        {
            var objekttyper = new List<Objekttype>();
            foreach (var element in Elementer(_repository.GetTreeSelectedPackage()))
            {
                if (element.Stereotype.ToLower() == "featuretype" && element.Abstract == "0")
                    objekttyper.Add(LagObjekttype(element));
            }
            return objekttyper;
        }

        /// <summary>
        /// Code lists and enumerations; a value's SOSI code is its initial value, else its name.
        /// </summary>
        public List<SosiKodeliste> ByggSosiKodelister()
        {
            var kodelister = new List<SosiKodeliste>();
            foreach (var element in Elementer(_repository.GetTreeSelectedPackage()))
            {
                if (element.Stereotype.ToLower() == "codelist" || element.Stereotype.ToLower() == "enumeration" || element.MetaType == "Enumeration")
                {
                    var kodeliste = new SosiKodeliste { Navn = element.Name };
                    foreach (Attribute verdi in element.Attributes)
                        kodeliste.Verdier.Add(new SosiKode { Navn = verdi.Name, SosiVerdi = verdi.Default.Trim().Length > 0 ? verdi.Default : verdi.Name });
                    kodelister.Add(kodeliste);
                }
            }
            return kodelister;
        }

        /// <summary>
        /// The package's own elements, then its sub-packages', depth first.
        /// </summary>
        private static IEnumerable<Element> Elementer(Package pakke)
        {
            foreach (Element element in pakke.Elements)
                yield return element;
            foreach (Package underpakke in pakke.Packages)
                foreach (var element in Elementer(underpakke))
                    yield return element;
        }

        /// <summary>
        /// Attributes sit at level 2 ("..NAVN"). The supertype's geometry is inherited. Over a
        /// topo association a type with FLATE is bounded by the other type; any other type bounds it.
        /// </summary>
        private Objekttype LagObjekttype(Element element)
        {
            var objekttype = new Objekttype { UML_Navn = element.Name };
            objekttype.Egenskaper = LagEgenskaper(element, "..", objekttype.Geometrityper);

            var supertype = Supertype(element);
            if (supertype != null)
            {
                objekttype.Inkluder = LagObjekttype(supertype);
                objekttype.Geometrityper.AddRange(objekttype.Inkluder.Geometrityper.Except(objekttype.Geometrityper).ToList());
            }

            foreach (Connector connector in element.Connectors)
            {
                if (connector.Stereotype.ToLower() != "topo")
                    continue;
                var annen = _repository.GetElementByID(connector.ClientID == element.ElementID ? connector.SupplierID : connector.ClientID);
                (objekttype.Geometrityper.Contains("FLATE") ? objekttype.AvgrensesAv : objekttype.Avgrenser).Add(annen.Name);
            }
            return objekttype;
        }

        /// <summary>
        /// Geometry attributes go to the geometry list, datatype attributes become group elements,
        /// the rest (primitive and code-list types) basis elements. Attributes typed by a feature
        /// type are not SOSI attributes and are left out.
        /// </summary>
        private List<AbstraktEgenskap> LagEgenskaper(Element element, string prikker, List<string> geometrityper)
        {
            var egenskaper = new List<AbstraktEgenskap>();
            foreach (Attribute attributt in element.Attributes)
            {
                var type = attributt.ClassifierID != 0 ? _repository.GetElementByID(attributt.ClassifierID) : null;
                if (SosiGeometrityper.TryGetValue(attributt.Type.ToLower(), out var geometritype))
                {
                    if (!geometrityper.Contains(geometritype))
                        geometrityper.Add(geometritype);
                }
                else if (type != null && type.Stereotype.ToLower() == "datatype")
                {
                    egenskaper.Add(LagGruppeelement(type, attributt.Name, prikker, SosiNavn(attributt, type), Multiplisitet(attributt)));
                }
                else if (type == null || type.Stereotype.ToLower() != "featuretype")
                {
                    egenskaper.Add(new Basiselement
                    {
                        UML_Navn = attributt.Name,
                        SOSI_Navn = prikker + SosiNavn(attributt, type),
                        Multiplisitet = Multiplisitet(attributt),
                        Datatype = SosiDatatype(attributt, type)
                    });
                }
            }
            return egenskaper;
        }

        /// <summary>
        /// The datatype's attributes sit one level below the group; its supertype is included as a
        /// group at that level.
        /// </summary>
        private Gruppeelement LagGruppeelement(Element datatype, string umlNavn, string prikker, string sosiNavn, string multiplisitet)
        {
            var gruppeelement = new Gruppeelement
            {
                UML_Navn = umlNavn,
                SOSI_Navn = prikker + sosiNavn,
                Multiplisitet = multiplisitet,
                Egenskaper = LagEgenskaper(datatype, prikker + ".", new List<string>())
            };

            var supertype = Supertype(datatype);
            if (supertype != null)
            {
                var sosiNavnSupertype = RepositoryUtil.GetTaggedValueFromElement(supertype, "SOSI_navn");
                gruppeelement.Inkluder = LagGruppeelement(supertype, supertype.Name, prikker + ".",
                    string.IsNullOrWhiteSpace(sosiNavnSupertype) ? supertype.Name : sosiNavnSupertype, "[1..1]");
            }
            return gruppeelement;
        }

        /// <summary>
        /// The supplier of the element's generalization (client = subtype), or null.
        /// </summary>
        private Element Supertype(Element element)
        {
            foreach (Connector connector in element.Connectors)
            {
                if (connector.MetaType == "Generalization" && connector.ClientID == element.ElementID)
                    return _repository.GetElementByID(connector.SupplierID);
            }
            return null;
        }

        /// <summary>
        /// As the ArcGIS transform reads it: the attribute's SOSI_navn, then its type's, then the
        /// attribute name.
        /// </summary>
        private static string SosiNavn(Attribute attributt, Element type)
        {
            var sosiNavn = RepositoryUtil.GetTaggedValueFromAttribute(attributt, "SOSI_navn");
            if (string.IsNullOrWhiteSpace(sosiNavn) && type != null)
                sosiNavn = RepositoryUtil.GetTaggedValueFromElement(type, "SOSI_navn");
            return string.IsNullOrWhiteSpace(sosiNavn) ? attributt.Name : sosiNavn;
        }

        private static string Multiplisitet(Attribute attributt)
        {
            return "[" + attributt.LowerBound + ".." + attributt.UpperBound + "]";
        }

        /// <summary>
        /// Character strings and code lists give T, or the code list's SOSI_datatype ("H" for
        /// integer codes), followed by the attribute's SOSI_lengde.
        /// </summary>
        private static string SosiDatatype(Attribute attributt, Element type)
        {
            var lengde = RepositoryUtil.GetTaggedValueFromAttribute(attributt, "SOSI_lengde") ?? string.Empty;
            switch (attributt.Type.ToLower())
            {
                case "integer":
                    return "H" + lengde;
                case "real":
                case "decimal":
                    return "D" + lengde;
                case "date":
                    return "DATO";
                case "datetime":
                    return "DATOTID";
                case "boolean":
                    return "BOOLSK";
            }

            var sosiDatatype = type != null ? RepositoryUtil.GetTaggedValueFromElement(type, "SOSI_datatype") : null;
            return (string.IsNullOrWhiteSpace(sosiDatatype) ? "T" : sosiDatatype) + lengde;
        }
    }
}
