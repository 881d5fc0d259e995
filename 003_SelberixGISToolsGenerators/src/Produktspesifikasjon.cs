/*
 * Collects the descriptive fields of one product specification. Most of it is free text, alongside
 * a language choice from Alternativer.Spraak, an optional reference date, and lists of Objekt
 * entries and Leveranseformat entries. The main language here is an enum, while each delivery
 * format keeps its own language as a plain string, so the two are not tied together. Objekter
 * starts as null and is only created on the first call to LeggTilObjekt, so code that reads it
 * directly must expect null while no object has been added.
 */
using System;
using System.Collections.Generic;

namespace Selberix.GISTools.Generators
{
    public class Produktspesifikasjon
    {
        public int Id { get; set; }
        public string Kortnavn { get; set; }
        public string FulltNavn { get; set; }
        public string Versjon { get; set; }
        public string AnsvarligOrganisasjon { get; set; }
        public Alternativer.Spraak Spraak { get; set; }
        public string Temakategori { get; set; }
        public string Formaal { get; set; }
        public string Kontaktperson { get; set; }
        public List<Objekt> Objekter { get; set; }
        public string RomligeReferansesystem { get; set; }
        public List<Leveranseformat> Leveranseformater { get; set; }
        public string Innledning { get; set; }
        public string Historikk { get; set; }
        public string Endringslogg { get; set; }
        public string Definisjoner { get; set; }
        public string Forkortelser { get; set; }

        public string Undertype { get; set; }

        public string Produktgruppe { get; set; }

        /// <summary>
        /// Nullable, so a specification without a reference date stays null rather than holding
        /// DateTime.MinValue.
        /// </summary>
        public DateTime? Referansedato { get; set; }

        public string Hovedtema { get; set; }

        public string Sammendrag { get; set; }

        public string Representasjonsform { get; set; }

        public string Datasettopplosning { get; set; }

        public string Utstrekningsinformasjon { get; set; }

        public string SupplerendeBeskrivelse { get; set; }

        public string SpesifikasjonsomfangId { get; set; }

        public string SpesifikasjonsomfangNivaa { get; set; }

        public string SpesifikasjonsomfangNavn { get; set; }

        public string SpesifikasjonsomfangBeskrivelse { get; set; }

        public string SpesifikasjonsomfangUtstrekningsinfo { get; set; }

        public string VektordataApplikasjonsskjemaOmfang { get; set; }

        public string UmlApplikasjonsskjema { get; set; }
        public string Rasterdata { get; set; }
        public string TemporaltReferansesystemNavn { get; set; }
        public string TemporaltReferansesystemOmfang { get; set; }
        public string Kvalitet { get; set; }
        public string Datafangst { get; set; }
        public string VedlikeholdsenhetOmfang { get; set; }
        public string VedlikeholdenhetVedlikeholdsfrekvens { get; set; }
        public string Presentasjon { get; set; }
        public string PresentasjonKatalogReferanse { get; set; }
        public string PresentasjonOmfang { get; set; }
        public string LeveransemetodeOmfang { get; set; }
        public string LeveransemetodeLeveranseMedium { get; set; }
        public string Tilleggsinformasjon { get; set; }
        public string Metadata { get; set; }
        public string SOSIFormatRealisering { get; set; }
        public string GMLRealisering { get; set; }
        public string GMLApplikasjonsskjema { get; set; }
        public string AnnenInformasjon { get; set; }

        /// <summary>
        /// Creates the list on first use and then appends; calling it twice with the same Objekt
        /// adds it twice, since nothing checks for duplicates.
        /// </summary>
        internal void LeggTilObjekt(Objekt objekt)
        {
            if (Objekter == null)
            {
                Objekter = new List<Objekt>();
            }
            Objekter.Add(objekt);
        }
    }
}
