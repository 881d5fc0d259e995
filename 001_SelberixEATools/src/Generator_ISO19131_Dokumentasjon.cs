/*
 * Builds a Word product-specification document for the package selected in the EA project tree. It
 * first fetches the specification text from a web service, using an order id stored as a tagged
 * value on the package. It then appends headings, text, diagrams and element documentation in a
 * fixed order through one document generator. Finally it adds an appendix comparing the package's
 * classes with the classes they realize, and saves the result as DOCX. Section order in the output
 * is exactly the order of the Insert calls, so moving a block moves that section.
 */
using System;
using System.Windows.Forms;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Http.Formatting;

using Selberix.GISTools.CryptoLicensing;
using Selberix.GISTools.Generators;
using Selberix.EA.Tools;
using EA;

namespace Selberix.EA.Tools
{ 
    /// <summary>
    /// Pairs a value string with its notes text; it carries data only and has no logic.
    /// </summary>
    public class AttributeValueAndNotes
    {
        public string Value { get; set; }
        public string Notes { get; set; }
    }

    /// <summary>
    /// Writes an ISO 19131-style product specification document for the selected package, using the
    /// repository handed to the BaseGenerator.
    /// </summary>
    public class GeneratorISO19131Dokumentasjon : BaseGenerator
    {
        /// <summary>
        /// Hands the repository to BaseGenerator. LagRapport later reads the tree selection from it
        /// and creates its document generator through it as _repository.
        /// </summary>
        public GeneratorISO19131Dokumentasjon(global::EA.Repository repository) : base(repository)
        { }

        /// <summary>
        /// Produces the whole report in one synchronous call and saves it to the path in fil. It
        /// fetches the specification by HTTP, blocking until the response arrives. It then writes
        /// each chapter, recording which delivery formats are named along the way. Those flags
        /// decide the content of the SOSI and GML appendices that come later, so the delivery
        /// chapter must stay before them.
        /// </summary>
        internal void LagRapport(string fil)
        {
            // Every later step reads from this one package: its element's tagged values, its
            // diagrams and its elements.
            global::EA.Package package = _repository.GetTreeSelectedPackage();

            // The default object has an empty Leveranseformater list. If the service answers with
            // a non-success status, the delivery-format loop runs zero times. The other sections
            // then print from unset properties, and a null value concatenated with NewLine yields
            // just the line break.
            Produktspesifikasjon produktspesifikasjon = new Produktspesifikasjon { Leveranseformater = new System.Collections.Generic.List<Leveranseformat>() };

            //henter data fra tjeneste
            using (var client = new HttpClient())
            {
                // The request path built below is relative, so it is resolved against this base
                // address from the application settings.
                client.BaseAddress = new Uri(Selberix.EA.Tools.Properties.Settings.Default.Metakat_baseurl);
                // Clearing first leaves JSON as the only Accept type sent, matching the JSON body
                // that ReadAsAsync<Ordre> deserializes below.
                client.DefaultRequestHeaders.Accept.Clear();
                client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

                // The order id comes from the package element's "Meta-OrdreId" tagged value and is
                // appended as-is. For example, id 42 gives "api/admin/Bestilling/42". An empty tag
                // gives "api/admin/Bestilling/".
                string ordreid = geoUtil.GetTaggedValueFromElement(package.Element,"Meta-OrdreId");
                string serviceurl = "api/admin/Bestilling/" + ordreid;
                // .Result blocks the calling thread until the response arrives. A transport
                // failure surfaces here as an exception rather than as a status code.
                var response = client.GetAsync(serviceurl).Result;
                if (response.IsSuccessStatusCode)
                {
                    // Only the Produktspesifikasjon part of the returned order is kept; it
                    // replaces the default object built above.
                    produktspesifikasjon = response.Content.ReadAsAsync<Ordre>().Result.Produktspesifikasjon;                    

                }
            }

            //docgenerator
            global::EA.DocumentGenerator docGen = _repository.CreateDocumentGenerator();
            // Starts an empty document. Each Insert call below appends to the end of it, so
            // document order is call order.
            docGen.NewDocument("test");
            docGen.SetPageOrientation(DocumentPageOrientation.pagePortrait);

            // Style names such as "Title" and "Heading 1" to "Heading 5" set the heading levels.
            // Those levels form the outline that the table of contents inserted next is built
            // from.
            docGen.InsertText("Produktspesifikasjon " + package.Name + System.Environment.NewLine , "Title");
            docGen.InsertBreak(DocumentBreak.breakPage);
             
            docGen.InsertText("Innholdsfortegnelse" + System.Environment.NewLine, "Strong");
            docGen.InsertTableOfContents();
            docGen.InsertBreak(DocumentBreak.breakPage);

            // Each chapter follows the same pattern: a heading, a Normal paragraph holding one
            // specification property, and a page break at the chapter's end. The chapters up to
            // "Innhold og struktur" print the property directly with no "Ikke relevant." fallback,
            // so an empty value leaves an empty paragraph.
            docGen.InsertText("Innledning, historikk og endringslogg" + System.Environment.NewLine, "Heading 1");
            docGen.InsertText("Innledning" + System.Environment.NewLine, "Heading 2");
            docGen.InsertText(produktspesifikasjon.Innledning + System.Environment.NewLine, "Normal");
            docGen.InsertText("Historikk" + System.Environment.NewLine, "Heading 2");
            docGen.InsertText(produktspesifikasjon.Historikk + System.Environment.NewLine, "Normal");
            docGen.InsertText("Endringslogg" + System.Environment.NewLine, "Heading 2");
            docGen.InsertText(produktspesifikasjon.Endringslogg + System.Environment.NewLine, "Normal");
            docGen.InsertBreak(DocumentBreak.breakPage);

            docGen.InsertText("Definisjoner og forkortelser" + System.Environment.NewLine, "Heading 1");
            docGen.InsertText("Definisjoner" + System.Environment.NewLine, "Heading 2");
            docGen.InsertText(produktspesifikasjon.Definisjoner  + System.Environment.NewLine, "Normal");
            docGen.InsertText("Forkortelser" + System.Environment.NewLine, "Heading 2");
            docGen.InsertText(produktspesifikasjon.Forkortelser + System.Environment.NewLine, "Normal");
            docGen.InsertBreak(DocumentBreak.breakPage);

            docGen.InsertText("Generelt om spesifikasjonen" + System.Environment.NewLine, "Heading 1");
            docGen.InsertText("Unik identifisering" + System.Environment.NewLine, "Heading 2");

            // The identification subsections go one level deeper, with Heading 3 under the Heading
            // 2 "Unik identifisering".
            docGen.InsertText("Kortnavn" + System.Environment.NewLine, "Heading 3");
            docGen.InsertText(produktspesifikasjon.Kortnavn  + System.Environment.NewLine, "Normal");
            docGen.InsertText("Fullstendig navn" + System.Environment.NewLine, "Heading 3");
            docGen.InsertText(produktspesifikasjon.FulltNavn  + System.Environment.NewLine, "Normal");
            docGen.InsertText("Versjon" + System.Environment.NewLine, "Heading 3");
            docGen.InsertText(produktspesifikasjon.Versjon  + System.Environment.NewLine, "Normal");
            docGen.InsertText("Undertype" + System.Environment.NewLine, "Heading 3");
            docGen.InsertText(produktspesifikasjon.Undertype  + System.Environment.NewLine, "Normal");
            docGen.InsertText("Produktgruppe" + System.Environment.NewLine, "Heading 3");
            docGen.InsertText(produktspesifikasjon.Produktgruppe  + System.Environment.NewLine, "Normal");

            docGen.InsertText("Referansedato" + System.Environment.NewLine, "Heading 2");
            // Unlike the string properties, these values are turned to text with ToString before
            // concatenation.
            docGen.InsertText(produktspesifikasjon.Referansedato.ToString() + System.Environment.NewLine, "Normal");
            docGen.InsertText("Ansvarlig organisasjon" + System.Environment.NewLine, "Heading 2");
            docGen.InsertText(produktspesifikasjon.AnsvarligOrganisasjon  + System.Environment.NewLine, "Normal");

            docGen.InsertText("Språk" + System.Environment.NewLine, "Heading 2");
            docGen.InsertText(produktspesifikasjon.Spraak.ToString() + System.Environment.NewLine, "Normal");
            docGen.InsertText("Hovedtema" + System.Environment.NewLine, "Heading 2");
            docGen.InsertText(produktspesifikasjon.Hovedtema + System.Environment.NewLine, "Normal");
            docGen.InsertText("Temakategori (etter ISO19115 kodeliste)" + System.Environment.NewLine, "Heading 2");
            docGen.InsertText(produktspesifikasjon.Temakategori + System.Environment.NewLine, "Normal");
            docGen.InsertText("Sammendrag" + System.Environment.NewLine, "Heading 2");
            docGen.InsertText(produktspesifikasjon.Sammendrag + System.Environment.NewLine, "Normal");
            docGen.InsertText("Formål" + System.Environment.NewLine, "Heading 2");
            docGen.InsertText(produktspesifikasjon.Formaal + System.Environment.NewLine, "Normal");
            docGen.InsertText("Representasjonsform" + System.Environment.NewLine, "Heading 2");
            docGen.InsertText(produktspesifikasjon.Representasjonsform + System.Environment.NewLine, "Normal");
            docGen.InsertText("Datasettoppløsning" + System.Environment.NewLine, "Heading 2");
            docGen.InsertText(produktspesifikasjon.Datasettopplosning + System.Environment.NewLine, "Normal");
            docGen.InsertText("Utstrekningsinformasjon" + System.Environment.NewLine, "Heading 2");
            docGen.InsertText(produktspesifikasjon.Utstrekningsinformasjon + System.Environment.NewLine, "Normal");
            docGen.InsertText("Supplerende beskrivelse" + System.Environment.NewLine, "Heading 2");
            docGen.InsertText(produktspesifikasjon.SupplerendeBeskrivelse + System.Environment.NewLine, "Normal");
            docGen.InsertBreak(DocumentBreak.breakPage);

            docGen.InsertText("Spesifikasjonsomfang" + System.Environment.NewLine, "Heading 1");
            docGen.InsertText("Spesifikasjonsomfang for hele spesifikasjonen" + System.Environment.NewLine, "Heading 2");
            docGen.InsertText("Identifikasjon" + System.Environment.NewLine, "Heading 3");
            docGen.InsertText(produktspesifikasjon.SpesifikasjonsomfangId + System.Environment.NewLine, "Normal");
            docGen.InsertText("Nivå" + System.Environment.NewLine, "Heading 3");
            docGen.InsertText(produktspesifikasjon.SpesifikasjonsomfangNivaa + System.Environment.NewLine, "Normal");
            docGen.InsertText("Navn" + System.Environment.NewLine, "Heading 3");
            docGen.InsertText(produktspesifikasjon.SpesifikasjonsomfangNavn + System.Environment.NewLine, "Normal");
            docGen.InsertText("Beskrivelse" + System.Environment.NewLine, "Heading 3");
            docGen.InsertText(produktspesifikasjon.SpesifikasjonsomfangBeskrivelse + System.Environment.NewLine, "Normal");
            docGen.InsertText("Utstrekningsinformasjon" + System.Environment.NewLine, "Heading 3");
            docGen.InsertText(produktspesifikasjon.SpesifikasjonsomfangUtstrekningsinfo + System.Environment.NewLine, "Normal");
            docGen.InsertBreak(DocumentBreak.breakPage);


            // This chapter mixes data from two sources: the scope text comes from the service,
            // while the diagrams and class documentation come straight from the selected package.
            docGen.InsertText("Innhold og struktur" + System.Environment.NewLine, "Heading 1");
            /* vektorbaserte data applikasjonsskjema */
            docGen.InsertText("Vektorbaserte data - applikasjonsskjema" + System.Environment.NewLine, "Heading 2");
            docGen.InsertText("Omfang" + System.Environment.NewLine, "Heading 3");
            docGen.InsertText(produktspesifikasjon.VektordataApplikasjonsskjemaOmfang + System.Environment.NewLine, "Normal");
            docGen.InsertText("Grafisk visning av applikasjonsskjema for " + package.Name + System.Environment.NewLine, "Heading 3");
            // An empty Normal paragraph separates the heading from the first diagram title.
            docGen.InsertText(Environment.NewLine, "Normal"); 

            // Walks the package's Diagrams collection. Each diagram gets a Heading 4 with its
            // name, the rendered diagram, and a page break, so every diagram starts on its own
            // page.
            foreach (global::EA.Diagram diagram in package.Diagrams)
            {
                docGen.InsertText(diagram.Name + System.Environment.NewLine, "Heading 4"); 
                docGen.InsertText(Environment.NewLine, "Normal");

                // Renders the diagram by its DiagramID, passing the numeric argument 3 and the
                // same "test" name that is also used for DocumentElement below.
                docGen.DocumentDiagram(diagram.DiagramID, 3, "test");
                docGen.InsertText(Environment.NewLine, "Normal");
                docGen.InsertBreak(DocumentBreak.breakPage);
            }

            docGen.InsertText("Tekstlig beskrivelse av applikasjonsskjema for " + package.Name + System.Environment.NewLine, "Heading 3");
            docGen.InsertText("Objekttyper" + System.Environment.NewLine, "Heading 4");
            // Three separate passes over package.Elements, one per stereotype, group the output
            // under "Objekttyper", "Datatyper" and "Kodelister" whatever the element order.
            // Matching lowercases the stereotype, so "FeatureType" and "featuretype" both match.
            // Classes with any other stereotype are left out of this chapter.
            foreach (global::EA.Element Element in package.Elements)
            {
                if (Element.MetaType == "Class" && Element.Stereotype.ToLower() == "featuretype")
                {
                    docGen.InsertText(Element.Name + System.Environment.NewLine, "Heading 5");
                    // DocumentElement returns false on failure. The generator's last error is then
                    // written to the "System" output tab, and the loop goes on with the next
                    // class, leaving its heading without a body.
                    if (!docGen.DocumentElement(Element.ElementID, 3, "test"))
                    {
                        _repository.WriteOutput("System", docGen.GetLastError(), 0);
                    }
                    docGen.InsertText(Environment.NewLine, "Normal"); 

                }

            }
            // Same selection rule as above, for the datatype stereotype.
            docGen.InsertText("Datatyper" + System.Environment.NewLine, "Heading 4");
            foreach (global::EA.Element Element in package.Elements)
            {
                if (Element.MetaType == "Class" && Element.Stereotype.ToLower() == "datatype")
                {
                    docGen.InsertText(Element.Name + System.Environment.NewLine, "Heading 5");
                    if (!docGen.DocumentElement(Element.ElementID, 3, "test"))
                    {
                        _repository.WriteOutput("System", docGen.GetLastError(), 0);
                    }
                    docGen.InsertText(Environment.NewLine, "Normal"); 

                }

            }

            // Same selection rule as above, for the codelist stereotype.
            docGen.InsertText("Kodelister" + System.Environment.NewLine, "Heading 4");
            foreach (global::EA.Element Element in package.Elements)
            {
                if (Element.MetaType == "Class" && Element.Stereotype.ToLower() == "codelist")
                {
                    docGen.InsertText(Element.Name + System.Environment.NewLine, "Heading 5");
                    if (!docGen.DocumentElement(Element.ElementID, 3, "test"))
                    {
                        _repository.WriteOutput("System", docGen.GetLastError(), 0);
                    }
                    docGen.InsertText(Environment.NewLine, "Normal"); 

                }

            }

            /* rasterbaserte data */
            docGen.InsertText("Rasterbaserte data" + System.Environment.NewLine, "Heading 2");
            // From here on, each text section prints "Ikke relevant." when its property is null or
            // empty, and the property text otherwise.
            if (string.IsNullOrEmpty(produktspesifikasjon.Rasterdata))
            {
                docGen.InsertText("Ikke relevant." + System.Environment.NewLine, "Normal");
            }
            else
            {
                docGen.InsertText(produktspesifikasjon.Rasterdata + System.Environment.NewLine, "Normal");
            }
            docGen.InsertBreak(DocumentBreak.breakPage);

            
            docGen.InsertText("Referansesystem" + System.Environment.NewLine, "Heading 1");
            docGen.InsertText("Romlig referansesystem" + System.Environment.NewLine, "Heading 2");
            docGen.InsertText("Omfang" + System.Environment.NewLine, "Heading 3");
            // The same property is tested twice. The first test only picks the scope sentence, and
            // the second writes the reference-system sources.
            if (string.IsNullOrEmpty(produktspesifikasjon.RomligeReferansesystemer))
            {
                docGen.InsertText("Ikke relevant." + System.Environment.NewLine, "Normal");
            }
            else
            {
                docGen.InsertText("Gjelder hele spesifikasjonen." + System.Environment.NewLine, "Normal");
            }
            if (string.IsNullOrEmpty(produktspesifikasjon.RomligeReferansesystemer))
            {
                docGen.InsertText("Navn på kilden til referansesystemet" + System.Environment.NewLine, "Heading 3");
                docGen.InsertText("Ikke relevant." + System.Environment.NewLine, "Normal");
            }
            else
            {
                // Splits on ';' and writes one heading plus value per part. For example, "A;B"
                // gives two headings with "A" and "B". Parts are not trimmed, so "A; B" prints "
                // B". A trailing ';' adds a heading with an empty value.
                foreach (string romligreferansesystem in produktspesifikasjon.RomligeReferansesystemer.Split(';')) {                     
                    docGen.InsertText("Navn på kilden til referansesystemet" + System.Environment.NewLine, "Heading 3");
                    docGen.InsertText(romligreferansesystem + System.Environment.NewLine, "Normal");
                }
            }
            // The temporal reference system section is fixed text and reads nothing from the
            // specification.
            docGen.InsertText("Temporalt referansesystem" + System.Environment.NewLine, "Heading 2");
            docGen.InsertText("Navn på temporalt referansesystem" + System.Environment.NewLine, "Heading 3");
            docGen.InsertText("Ikke relevant." + System.Environment.NewLine, "Normal");
            docGen.InsertText("Omfang" + System.Environment.NewLine, "Heading 3");
            docGen.InsertText("Ikke relevant." + System.Environment.NewLine, "Normal");
            docGen.InsertBreak(DocumentBreak.breakPage);


            
            docGen.InsertText("Kvalitet" + System.Environment.NewLine, "Heading 1");
            if (string.IsNullOrEmpty(produktspesifikasjon.Kvalitet))
            {
                docGen.InsertText("Ikke relevant." + System.Environment.NewLine, "Normal");
            }
            else
            {
                docGen.InsertText(produktspesifikasjon.Kvalitet + System.Environment.NewLine, "Normal");
            }
            docGen.InsertBreak(DocumentBreak.breakPage);

           
            docGen.InsertText("Datafangst" + System.Environment.NewLine, "Heading 1");
            if (string.IsNullOrEmpty(produktspesifikasjon.Datafangst))
            {
                docGen.InsertText("Ikke relevant." + System.Environment.NewLine, "Normal");
            }
            else
            {
                docGen.InsertText(produktspesifikasjon.Datafangst + System.Environment.NewLine, "Normal");
            }
            docGen.InsertBreak(DocumentBreak.breakPage);

           
            docGen.InsertText("Datavedlikehold" + System.Environment.NewLine, "Heading 1");
            docGen.InsertText("Vedlikeholdsenhet" + System.Environment.NewLine, "Heading 2");
            docGen.InsertText("Omfang" + System.Environment.NewLine, "Heading 3");
            if (string.IsNullOrEmpty(produktspesifikasjon.VedlikeholdsenhetOmfang))
            {
                docGen.InsertText("Ikke relevant." + System.Environment.NewLine, "Normal");
            }
            else
            {
                docGen.InsertText(produktspesifikasjon.VedlikeholdsenhetOmfang + System.Environment.NewLine, "Normal");
            }
            docGen.InsertText("Vedlikeholdsfrekvens" + System.Environment.NewLine, "Heading 3");
            if (string.IsNullOrEmpty(produktspesifikasjon.VedlikeholdenhetVedlikeholdsfrekvens))
            {
                docGen.InsertText("Ikke relevant." + System.Environment.NewLine, "Normal");
            }
            else
            {
                docGen.InsertText(produktspesifikasjon.VedlikeholdenhetVedlikeholdsfrekvens + System.Environment.NewLine, "Normal");
            }
            docGen.InsertBreak(DocumentBreak.breakPage);

            
            docGen.InsertText("Presentasjon" + System.Environment.NewLine, "Heading 1");
            if (string.IsNullOrEmpty(produktspesifikasjon.Presentasjon))
            {
                docGen.InsertText("Ikke relevant." + System.Environment.NewLine, "Normal");
            }
            else
            {
                docGen.InsertText(produktspesifikasjon.Presentasjon + System.Environment.NewLine, "Normal");
            }
            docGen.InsertText("Referanse til presentasjonskatalog" + System.Environment.NewLine, "Heading 2");
            if (string.IsNullOrEmpty(produktspesifikasjon.PresentasjonKatalogReferanse))
            {
                docGen.InsertText("Ikke relevant." + System.Environment.NewLine, "Normal");
            }
            else
            {
                docGen.InsertText(produktspesifikasjon.PresentasjonKatalogReferanse + System.Environment.NewLine, "Normal");
            }
            docGen.InsertText("Omfang" + System.Environment.NewLine, "Heading 2");
            if (string.IsNullOrEmpty(produktspesifikasjon.PresentasjonOmfang))
            {
                docGen.InsertText("Ikke relevant." + System.Environment.NewLine, "Normal");
            }
            else
            {
                docGen.InsertText(produktspesifikasjon.PresentasjonOmfang + System.Environment.NewLine, "Normal");
            }
            docGen.InsertBreak(DocumentBreak.breakPage);

        
            docGen.InsertText("Leveranse" + System.Environment.NewLine, "Heading 1");
            docGen.InsertText("Leveransemetode" + System.Environment.NewLine, "Heading 2");
            docGen.InsertText("Omfang" + System.Environment.NewLine, "Heading 3");
            if (string.IsNullOrEmpty(produktspesifikasjon.LeveransemetodeOmfang))
            {
                docGen.InsertText("Ikke relevant." + System.Environment.NewLine, "Normal");
            }
            else
            {
                docGen.InsertText(produktspesifikasjon.LeveransemetodeOmfang + System.Environment.NewLine, "Normal");
            }


            // These flags are set while the formats are listed and read only by the SOSI and GML
            // appendices. They start false, so with no formats both appendices print "Ikke
            // relevant.".
            bool DokumentererSOSIRealisering = false;
            bool DokumentererGMLRealisering = false;
            // Writes one "Leveranseformat" heading per format, with no numbering. An empty list,
            // as after a failed fetch, writes none.
            foreach (Leveranseformat leveranseformat in produktspesifikasjon.Leveranseformater)
            {
                docGen.InsertText("Leveranseformat" + System.Environment.NewLine, "Heading 3");
                if(string.IsNullOrEmpty(leveranseformat.Formatnavn))
                {
                    docGen.InsertText("Ikke relevant." + System.Environment.NewLine, "Normal");
                }
                else
                {
                    docGen.InsertText(leveranseformat.Formatnavn + System.Environment.NewLine, "Normal");

                    // Comparison is lowercase and exact. "SOSI" and "sosi" set the flag, while
                    // "SOSI 4.5" or "GML 3.2" do not.
                    if (leveranseformat.Formatnavn.ToLower() == "sosi")
                    {
                        DokumentererSOSIRealisering = true;
                    }
                    if(leveranseformat.Formatnavn.ToLower() == "gml")
                    { 
                        DokumentererGMLRealisering = true;
                    }
                }
            }
            docGen.InsertText("Leveransemedium" + System.Environment.NewLine, "Heading 3");

            if (string.IsNullOrEmpty(produktspesifikasjon.LeveransemetodeLeveranseMedium))
            {
                docGen.InsertText("Ikke relevant." + System.Environment.NewLine, "Normal");
            }
            else
            {
                docGen.InsertText(produktspesifikasjon.LeveransemetodeLeveranseMedium + System.Environment.NewLine, "Normal");
            }
            docGen.InsertBreak(DocumentBreak.breakPage);

         
            docGen.InsertText("Tilleggsinformasjon" + System.Environment.NewLine, "Heading 1");
            docGen.InsertText("Lokalisering av tilleggsinformasjon" + System.Environment.NewLine, "Heading 2");
            if (string.IsNullOrEmpty(produktspesifikasjon.Tilleggsinformasjon))
            {
                docGen.InsertText("Ikke relevant." + System.Environment.NewLine, "Normal");
            }
            else
            {
                docGen.InsertText(produktspesifikasjon.Tilleggsinformasjon + System.Environment.NewLine, "Normal");
            }
            docGen.InsertBreak(DocumentBreak.breakPage);

           
            docGen.InsertText("Metadata" + System.Environment.NewLine, "Heading 1");
            if (string.IsNullOrEmpty(produktspesifikasjon.Metadata))
            {
                docGen.InsertText("Ikke relevant." + System.Environment.NewLine, "Normal");
            }
            else
            {
                docGen.InsertText(produktspesifikasjon.Metadata + System.Environment.NewLine, "Normal");
            }
            
            docGen.InsertBreak(DocumentBreak.breakPage);

            docGen.InsertText("Vedlegg: SOSI-format-realisering" + System.Environment.NewLine, "Heading 1");
            // When SOSI is among the formats, a bracketed placeholder paragraph is inserted in
            // place of generated content.
            if (DokumentererSOSIRealisering)
            {
                docGen.InsertText("{Lim inn SOSI syntaksrapport}" + System.Environment.NewLine, "Normal");
            }
            else
            {
                docGen.InsertText("Ikke relevant." + System.Environment.NewLine, "Normal");

            }
            docGen.InsertBreak(DocumentBreak.breakPage);

            docGen.InsertText("Vedlegg: GML-realisering" + System.Environment.NewLine, "Heading 1");

            if (DokumentererGMLRealisering)
            {
                // Joins the package's "targetNamespace" and "xsdDocument" tagged values with '/'.
                // For example, namespace N and document F.xsd print "N/F.xsd".
                docGen.InsertText("GML applikasjonsskjema: " + geoUtil.GetTaggedValueFromElement(package.Element, "targetNamespace") + "/" + geoUtil.GetTaggedValueFromElement(package.Element, "xsdDocument"), "Normal");
            }
            else
            {
                docGen.InsertText("Ikke relevant." + System.Environment.NewLine, "Normal");
            }
            docGen.InsertBreak(DocumentBreak.breakPage);


            /* vedlegg: sjekk mot fagområder */
            docGen.InsertText("Vedlegg: Utvidelser ifht SOSI del 2 fagområder" + System.Environment.NewLine, "Heading 1");

            

            // Checks each codelist, featuretype or datatype class against the class it realizes,
            // and reports differences both in the document and in the "System" output tab. Note
            // that this filter tests Element.Type, while the chapter above tests MetaType.
            foreach (global::EA.Element Element in package.Elements)
            {
                if(Element.Type == "Class")
                {
                    if(Element.Stereotype.ToLower() == "codelist" || Element.Stereotype.ToLower() == "featuretype" || Element.Stereotype.ToLower() == "datatype")
                    {
                        // The loop overwrites klasse on every pass, so it ends up holding the last
                        // entry of Realizes. With several realizations, only the last one is
                        // compared; with none, klasse stays null.
                        global::EA.Element klasse = null; 
                        foreach(object obj in Element.Realizes)
                        {
                            klasse = (global::EA.Element)obj;
                        }
                        if(klasse!= null)
                        {
                            // A differing abstract flag is reported once per class, before its
                            // attributes are checked.
                            if (klasse.Abstract != Element.Abstract)
                            {
                                docGen.InsertText(Element.Name + " abstrakt er endret" + System.Environment.NewLine, "Normal");
                                _repository.WriteOutput("System", Element.Name + " abstrakt er endret", 0);

                            }
                            // Only additions are found. Each attribute of the package class whose
                            // name is missing in the realized class is reported, while attributes
                            // present only in the realized class are not.
                            foreach(global::EA.Attribute attributt in Element.Attributes)
                            {
                                if(!FinnesAttributt(attributt, klasse))
                                {
                                    docGen.InsertText(Element.Name + ":" + attributt.Name + " ny attributt som ikke finnes i fagområde" + System.Environment.NewLine, "Normal");
                                    _repository.WriteOutput("System", Element.Name + ":" + attributt.Name + " ny attributt som ikke finnes i fagområde", 0);

                                }
                            }

                        }
                        else
                        {
                            // A class without any realization is reported as wholly new.
                            docGen.InsertText(Element.Name + " ny klasse som ikke finnes i fagområde" + System.Environment.NewLine, "Normal");
                            _repository.WriteOutput("System", Element.Name + " ny klasse som ikke finnes i fagområde", 0);

                        }
                    }
                }
            }


            // Saves as DOCX to the path given in fil. This is the only save call, made after every
            // section has been appended.
            docGen.SaveDocument(fil, DocumentType.dtDOCX);
        }


        /// <summary>
        /// Linear scan of the realized class's attributes by name. It stops at the first match and
        /// returns false for an empty attribute collection. The comparison is case-sensitive, so
        /// "navn" does not match "Navn".
        /// </summary>
        private Boolean FinnesAttributt(global::EA.Attribute att, global::EA.Element realisertFra)
        {
            Boolean finnes = false; 
            foreach(global::EA.Attribute attributt in realisertFra.Attributes)
            {
                if(att.Name == attributt.Name)
                {
                    finnes = true;
                    break;
                }
            }
            return finnes;
        }
    }
}
