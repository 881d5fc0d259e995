/*
 * Mutable data holder for one Produktspesifikasjon, made mostly of free-text string properties
 * that default to null and are never checked. Spraak uses Alternativer.Spraak, so an unset value
 * reads as no, the enum's zero member. Referansedato is nullable, while Objekter and
 * Leveranseformater start as null lists. LeggTilObjekt is the only behavior, and it creates
 * Objekter on first use.
 */
using System;
using System.Collections.Generic;

namespace Selberix.EA.Tools
{
    public class Produktspesifikasjon
    {
        public int Id { get; set; }

        //Kortnavn
        public string Kortnavn { get; set; }
        //Fullt navn
        public string FulltNavn { get; set; }
        //Versjon
        public string Versjon { get; set; }
        //Ansvarlig organisasjon
        public string AnsvarligOrganisasjon { get; set; }
        //Språk
        public Alternativer.Spraak Spraak { get; set; }

        public string Temakategori { get; set; }
        //Formål
        public string Formaal { get; set; }
        //Kontakperson
        public string Kontaktperson { get; set; }
        //Produktspesifikasjonens innhold

        public List<Objekt> Objekter { get; set; }

        /// <summary>
        /// Stored as one string rather than as RomligReferansesystem objects; nothing in this class
        /// parses or splits it.
        /// </summary>
        public string RomligeReferansesystemer { get; set; }

        /// <summary>
        /// Starts null and, unlike Objekter, has no add helper, so a caller must assign a list
        /// before adding formats.
        /// </summary>
        public List<Leveranseformat> Leveranseformater { get; set; }       

        public string Innledning { get; set; }

        public string Historikk { get; set; }

        public string Endringslogg { get; set; }

        public string Definisjoner { get; set; }

        /// <summary>
        /// Like the other text properties, these hold whatever the caller sets, with no trimming,
        /// length limit or format rule.
        /// </summary>
        public string Forkortelser { get; set; }

        //Undertype
        public string Undertype { get; set; }
        //Produktgruppe
        public string Produktgruppe { get; set; }
        //Referansedato
        public DateTime? Referansedato { get; set; }

        //Detalj
        public string Hovedtema { get; set; }
        public string Sammendrag { get; set; }
        //Representasjonsform
        public string Representasjonsform { get; set; }
        //Datasettopplosning
        public string Datasettopplosning { get; set; }
        //Utstrekningsinformasjon
        public string Utstrekningsinformasjon { get; set; }
        //Supplerende beskrivelse
        public string SupplerendeBeskrivelse { get; set; }

        //Spesifikasjonsomfang
        //Omfang Id
        public string SpesifikasjonsomfangId { get; set; } //roadsnet_gs
        //Omfang nivå
        public string SpesifikasjonsomfangNivaa { get; set; } //dataset
        //Omfang navn
        public string SpesifikasjonsomfangNavn { get; set; } //Vektordata i applikasjonsskjemaomfang
        //Omfang beskrivelse
        public string SpesifikasjonsomfangBeskrivelse { get; set; }
        //Omfang utstrekningsinfo
        public string SpesifikasjonsomfangUtstrekningsinfo { get; set; }
        //Vektordata applikasjonsskjemaomfang

        public string VektordataApplikasjonsskjemaOmfang { get; set; }
        //UML-applikasjonsskjema

        public string UmlApplikasjonsskjema { get; set; }
        //Rasterdata
        public string Rasterdata { get; set; }

        //Temporalt referansesystem
        //Navn
        public string TemporaltReferansesystemNavn { get; set; }
        //Omfang

        public string TemporaltReferansesystemOmfang { get; set; }

        //Kvalitet
        public string Kvalitet { get; set; }

        //Datafangstmetode
        public string Datafangst { get; set; }


        //Vedlikeholdsomfang Vedlikeholdsenhet
        public string VedlikeholdsenhetOmfang { get; set; }


        //Vedlikeholdsomfang frekvens
        public string VedlikeholdenhetVedlikeholdsfrekvens { get; set; }


        //Presentasjon Presentasjonsform
        public string Presentasjon { get; set; }

        //Presentasjon KatalogReferanse
        public string PresentasjonKatalogReferanse { get; set; }

        //Presentasjon Omfang
        public string PresentasjonOmfang { get; set; }


        //Leveransemetode Omfang
        public string LeveransemetodeOmfang { get; set; }

        //Leveransemetode LeveranseMedium
        public string LeveransemetodeLeveranseMedium { get; set; }

        /// <summary>
        /// The trailing realisation and information properties are plain strings too; unset ones
        /// stay null.
        /// </summary>
        public string Tilleggsinformasjon { get; set; }

        public string Metadata { get; set; }

        public string SOSIFormatRealisering { get; set; }

        public string GMLRealisering { get; set; }

        public string GMLApplikasjonsskjema { get; set; }

        public string AnnenInformasjon { get; set; }

        /// <summary>
        /// Appends to Objekter, creating the list on the first call. It is internal, so only code
        /// in the same assembly can call it.
        /// </summary>
        internal void LeggTilObjekt(Objekt objekt)
        {
            // Objekter has no initializer, and a caller may also reset it to null; either way the
            // next call starts a fresh empty list.
            if(Objekter == null)
            {
                Objekter = new List<Objekt>();
            }
            // There is no duplicate or null check: adding the same Objekt twice gives two entries,
            // and a null argument is stored as a null entry.
            Objekter.Add(objekt);
        }
    }
}
