/*
 * Builds a Word report from an EA package and a Produktspesifikasjon by filling the template
 * mal.docx with DocX. LagRapport replaces the {fulltNavn} token, then appends chapters in a fixed
 * order, each made of headings followed by spec text or a fallback. For the package it renders
 * each diagram directly in it as a scaled image. It then walks the package tree through the three
 * Dump methods, which hand matching elements to InsertElementDetails or InsertCodelistDetails for
 * attribute, association and constraint tables. InsertText appends every paragraph at the end, so
 * call order is report order. Flags set while writing delivery formats decide the GML and SOSI
 * appendix text.
 */
using Selberix.GISTools.Generators;
using log4net;
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using Xceed.Document.NET;
using Xceed.Words.NET;
using static Selberix.GISTools.Generators.Alternativer;

namespace Selberix.EA.Tools
{
    /// <summary>
    /// Declares no fields of its own. The repository reached as _repository is used for diagram
    /// export, element lookups by ID and output messages.
    /// </summary>
    public class GeneratorISO19131Dokumentasjon2 : BaseGenerator
    {

        /// <summary>
        /// Passes the repository straight to BaseGenerator; nothing else is prepared, so each
        /// LagRapport call starts again from the template.
        /// </summary>
        public GeneratorISO19131Dokumentasjon2(global::EA.Repository repository) : base(repository) {}

        /// <summary>
        /// Returns true when the Word file at fil still contains the literal marker "{Lim inn SOSI
        /// syntaksrapport}" at least once. The document is opened only for this search and is
        /// disposed before the result is returned; any change to the marker text in the document
        /// gives false.
        /// </summary>
        public bool IsSOSI(string fil)
        {
            bool sosi = false;
            using (DocX document = DocX.Load(fil))
            {
                if(document.FindAll("{Lim inn SOSI syntaksrapport}").Count>0)
                {
                    sosi = true;
                }
            }
            return sosi;
        }

        /// <summary>
        /// Convenience entry that builds a spec holding only the package name as FulltNavn, plus a
        /// fresh Ordre. Every other spec field keeps its default, so sections fall back to their
        /// empty-value text (the placeholder, "Ikke relevant.", "Ukjent." or no body at all). The
        /// new Ordre's Id ends up in the placeholder text.
        /// </summary>
        public void LagRapport(global::EA.Package valgtPakke, string fil)
        {
            Produktspesifikasjon p = new Produktspesifikasjon();
            p.FulltNavn = valgtPakke.Name;
            Ordre o = new Ordre();
            LagRapport(valgtPakke, p, fil, o);
        }

        /// <summary>
        /// Main report writer. Every InsertText, InsertParagraph and InsertTable call appends at
        /// the end of the document, so moving a call moves its content in the report. valgtPakke
        /// supplies diagrams, model elements and the GML tagged values; prodSpes supplies the prose
        /// sections; fil is the output path; ordre is used only for the Id embedded in placeholder.
        /// </summary>
        public void LagRapport(global::EA.Package valgtPakke, Produktspesifikasjon prodSpes, string fil, Ordre ordre)
        {
            // Fallback text for sections whose spec field is null or empty. It ends with the
            // order's Id and is reused unchanged for every such section in one report.
            string placeholder = "Ikke registrert. (Kan endres ved å lage ny versjon og redigere rapport på http://produktspesifikasjon.example/bestill-produktspesifikasjon/Vis/" + ordre.Id + ")";

            // The template is opened by a relative path, so mal.docx is resolved against the
            // process's current directory. The style ids used below (Overskrift1 to Overskrift5,
            // Normal, Bold, Italic) are set by id and so refer to styles of this template.
            using (DocX document = DocX.Load("mal.docx"))
            {
                // Fills the {fulltNavn} token of the template, falling back to Kortnavn when
                // FulltNavn is null or empty.
                if (!string.IsNullOrEmpty(prodSpes.FulltNavn))
                {
                    document.ReplaceText(new StringReplaceTextOptions { SearchValue = "{fulltNavn}", NewValue = prodSpes.FulltNavn });
                }
                else
                {
                    document.ReplaceText(new StringReplaceTextOptions { SearchValue = "{fulltNavn}", NewValue = prodSpes.Kortnavn });
                }

                // The fields of the first chapters (Innledning, Historikk, Endringslogg,
                // Definisjoner and so on) are written as they are, with no fallback text. Later
                // chapters switch to placeholder when a field is empty.
                InsertText(document, "Innledning, historikk og endringslogg", "Overskrift1");

                InsertText(document, "Innledning", "Overskrift2");
                InsertText(document, prodSpes.Innledning, "Normal");

                InsertText(document, "Historikk", "Overskrift2");
                InsertText(document, prodSpes.Historikk, "Normal");

                InsertText(document, "Endringslogg", "Overskrift2");
                InsertText(document, prodSpes.Endringslogg, "Normal");

                // Each chapter ends with a section page break, so the next Overskrift1 heading
                // starts on a new page.
                document.InsertSectionPageBreak();

                InsertText(document, "Definisjoner og forkortelser", "Overskrift1");

                InsertText(document, "Definisjoner", "Overskrift2");
                InsertText(document, prodSpes.Definisjoner, "Normal");

                InsertText(document, "Forkortelser", "Overskrift2");
                InsertText(document, prodSpes.Forkortelser, "Normal");

                document.InsertSectionPageBreak();

                InsertText(document, "Generelt om spesifikasjonen", "Overskrift1");

                InsertText(document, "Unik identifisering", "Overskrift2");

                InsertText(document, "Kortnavn", "Overskrift3");
                InsertText(document, prodSpes.Kortnavn, "Normal");

                InsertText(document, "Fullstendig navn", "Overskrift3");
                // FulltNavn is written here even when it was empty and Kortnavn stood in for it in
                // the title token above.
                InsertText(document, prodSpes.FulltNavn, "Normal");

                InsertText(document, "Versjon", "Overskrift3");
                InsertText(document, prodSpes.Versjon, "Normal");

                InsertText(document, "Undertype", "Overskrift3");

                InsertText(document, prodSpes.Undertype, "Normal");

                InsertText(document, "Produktgruppe", "Overskrift3");
                InsertText(document, prodSpes.Produktgruppe, "Normal");

                // Referansedato
                InsertText(document, "Referansedato", "Overskrift2");
                // Referansedato is nullable. When it has no value, the heading stands with no body
                // paragraph. The date goes through ToShortDateString, so its layout follows the
                // current culture of the machine running the export.
                if (prodSpes.Referansedato!=null)
                {
                    InsertText(document, prodSpes.Referansedato.Value.ToShortDateString(), "Normal");
                }

                // Ansvarlig organisasjon
                InsertText(document, "Ansvarlig organisasjon", "Overskrift2");
                InsertText(document, prodSpes.AnsvarligOrganisasjon, "Normal");

                // Språk
                InsertText(document, "Språk", "Overskrift2");
                // Spraak is written through its ToString text.
                InsertText(document, prodSpes.Spraak.ToString(), "Normal");

                // Hovedtema
                InsertText(document, "Hovedtema", "Overskrift2");
                InsertText(document, prodSpes.Hovedtema, "Normal");

                // Temakategori
                InsertText(document, "Temakategori (etter ISO19115 kodeliste)", "Overskrift2");

                // An empty Temakategori gives the placeholder. Otherwise each ';'-separated part
                // becomes its own Normal paragraph, without trimming. For example, "a;b" gives two
                // paragraphs, "a; b" keeps the leading space in " b", and "a;;b" adds an empty
                // paragraph between them.
                if (string.IsNullOrEmpty(prodSpes.Temakategori))
                {
                    InsertText(document, placeholder, "Normal");
                }
                else
                {
                    
                    foreach(string tekst in prodSpes.Temakategori.Split(';'))
                    {
                        InsertText(document, tekst, "Normal");
                    }

                }

                // Sammendrag
                InsertText(document, "Sammendrag", "Overskrift2");
                InsertText(document, prodSpes.Sammendrag, "Normal");

                // Formål
                InsertText(document, "Formål", "Overskrift2");
                InsertText(document, prodSpes.Formaal, "Normal");

                // Representasjonsform
                InsertText(document, "Representasjonsform", "Overskrift2");
                InsertText(document, prodSpes.Representasjonsform, "Normal");

                // Datasettoppløsning
                InsertText(document, "Datasettoppløsning", "Overskrift2");
                InsertText(document, prodSpes.Datasettopplosning, "Normal");

                // Utstrekningsinformasjon
                InsertText(document, "Utstrekningsinformasjon", "Overskrift2");
                InsertText(document, prodSpes.Utstrekningsinformasjon, "Normal");

                // Supplerende beskrivelse
                InsertText(document, "Supplerende beskrivelse", "Overskrift2");
                InsertText(document, prodSpes.SupplerendeBeskrivelse, "Normal");

                document.InsertSectionPageBreak();

                // The Spesifikasjonsomfang fields, like the general fields above, have no fallback
                // and are written as they are.
                InsertText(document, "Spesifikasjonsomfang", "Overskrift1");
                // Identifikasjon
                InsertText(document, "Spesifikasjonsomfang for hele spesifikasjonen", "Overskrift2");
                InsertText(document, "Identifikasjon", "Overskrift3");

                InsertText(document, prodSpes.SpesifikasjonsomfangId, "Normal");

                // Nivå
                InsertText(document, "Nivå", "Overskrift3");
                InsertText(document, prodSpes.SpesifikasjonsomfangNivaa, "Normal");

                // Navn
                InsertText(document, "Navn", "Overskrift3");
                InsertText(document, prodSpes.SpesifikasjonsomfangNavn, "Normal");

                // Beskrivelse
                InsertText(document, "Beskrivelse", "Overskrift3");
                InsertText(document, prodSpes.SpesifikasjonsomfangBeskrivelse, "Normal");

                // Utstrekningsinformasjon
                InsertText(document, "Utstrekningsinformasjon", "Overskrift3");
                InsertText(document, prodSpes.SpesifikasjonsomfangUtstrekningsinfo, "Normal");


                document.InsertSectionPageBreak();

                // Chapter on content and structure. It combines the Omfang text from the spec with
                // material read live from the EA package: diagrams first, then the textual
                // description of element types.
                InsertText(document, "Innhold og struktur", "Overskrift1");
                InsertText(document, "Vektorbaserte data - applikasjonsskjema", "Overskrift2");
                InsertText(document, "Omfang", "Overskrift3");

                InsertText(document, prodSpes.VektordataApplikasjonsskjemaOmfang, "Normal");

                // The empty Normal paragraph leaves a blank line between the heading and the first
                // diagram heading.
                InsertText(document, "Grafisk visning av applikasjonsskjema for " + valgtPakke.Name, "Overskrift3");
                InsertText(document, "", "Normal");

                // The project interface is fetched once and reused for every diagram export in the
                // loop.
                global::EA.Project activeProject = _repository.GetProjectInterface();
                // The package is fetched again from the repository by its own ID. That object
                // replaces the argument for the rest of the method, including the element walks
                // and the tagged-value lookups below.
                valgtPakke = _repository.GetPackageByID(valgtPakke.PackageID);
                // Only diagrams directly in this package are rendered; subpackage diagrams are not
                // visited. Each diagram gets an Overskrift4 heading, a blank line, its image, its
                // notes and a page break.
                foreach (global::EA.Diagram diagram in valgtPakke.Diagrams)
                {
                    InsertText(document, diagram.Name, "Overskrift4");
                    InsertText(document, "", "Normal");
                    // The diagram is opened just before SaveDiagramImageToFile, which receives
                    // only a file name, and is closed right after. Keep the save call between
                    // these two calls.
                    _repository.OpenDiagram(diagram.DiagramID);
                    // The file name is the temp folder plus the diagram GUID with its braces
                    // stripped, for example {ABC-1} becomes ABC-1.png. Repeated exports of one
                    // diagram therefore reuse the same file.
                    string filename = Path.GetTempPath() + diagram.DiagramGUID.Replace("{", "").Replace("}", "") + ".png";

                    activeProject.SaveDiagramImageToFile(filename);
                    _repository.CloseDiagram(diagram.DiagramID);

                    // Both are released at the end of each diagram, so the image file is free for
                    // the next run to overwrite.
                    using MemoryStream stream = new MemoryStream();
                    using System.Drawing.Image image = System.Drawing.Image.FromFile(filename);
                    // scale1 and scale2 stay at 1 unless the image exceeds the width or height
                    // limit. The smaller of the two is later applied to both sides, which keeps
                    // the aspect ratio.
                    double scale1 = 1;
                    double scale2 = 1;

                    // These limits are compared with pixel counts divided by pixels per inch, so
                    // they are in inches.
                    double maxwidth = 6.1;
                    double maxheight = 8.66;
                    // d_x and d_y equal 1 for an image stored at 96 pixels per inch and are
                    // smaller for denser images. They only affect a side that exceeds its limit.
                    double d_x = (double)96 / image.HorizontalResolution;
                    double d_y = (double)96 / image.VerticalResolution;

                    double w_img = image.Width / image.HorizontalResolution;
                    if (w_img > maxwidth)
                    {
                        scale1 = (maxwidth / w_img) * d_x ;
                    }
                    double h_img = image.Height / image.VerticalResolution;
                    if (h_img > maxheight)
                    {
                        scale2 = (maxheight / h_img) * d_y;
                    }
                    // Example: a 1200 x 900 pixel image at 96 per inch gives w_img 12.5 > 6.1, so
                    // scale1 = 6.1 / 12.5 * 1 = 0.488. It also gives h_img 9.375 > 8.66, so scale2
                    // ≈ 0.924. The scale is 0.488, which yields newW 586 and newH 439 after
                    // rounding.
                    double scale = Math.Min(scale1, scale2);
                    // The image is written into the memory stream in its own format, and the
                    // stream is rewound so AddImage reads from the first byte. Without the Seek,
                    // reading would start at the end of the stream.
                    image.Save(stream, image.RawFormat);
                    stream.Seek(0, SeekOrigin.Begin);
                    // Rounding followed by the int casts below gives whole-pixel sizes. An image
                    // within both limits keeps its pixel size, because scale stays 1.
                    double newW = Math.Round(image.Width * scale);
                    double newH = Math.Round(image.Height * scale);
                    
                    // The MIME type passed here is fixed: the diagram image is saved as a .png file,
                    // so its RawFormat is PNG.
                    Xceed.Document.NET.Image img = document.AddImage(stream, "image/png");
                    // CreatePicture takes height before width, hence newH then newW. The picture
                    // goes into a new empty paragraph appended at the end.
                    document.InsertParagraph("").AppendPicture(img.CreatePicture((int)newH, (int)newW));
                    InsertText(document, diagram.Notes, "Normal");
                    document.InsertSectionPageBreak();

                }


                // After the diagrams, the textual description lists the package tree three times,
                // once for each kind of element.
                InsertText(document, "Tekstlig beskrivelse av applikasjonsskjema for " + valgtPakke.Name, "Overskrift3");
                InsertText(document, "Objekttyper", "Overskrift4");

                // The three walks run in this order over the whole package tree. Their stereotype
                // filters do not overlap, so an element is listed under at most one of
                // Objekttyper, Datatyper or Kodelister.
                DumpObjekttyper(valgtPakke, document);

                InsertText(document, "Datatyper", "Overskrift4");
                DumpDatatyper(valgtPakke, document);

                InsertText(document, "Kodelister", "Overskrift4");
                DumpKodelister(valgtPakke, document);

                InsertText(document, "Rasterbaserte data", "Overskrift2");
                // An empty Rasterdata field reads "Ikke relevant." instead of the placeholder.
                if (string.IsNullOrEmpty(prodSpes.Rasterdata))
                {
                    InsertText(document, "Ikke relevant.", "Normal");
                }
                else
                {
                    InsertText(document, prodSpes.Rasterdata, "Normal");
                }

                document.InsertSectionPageBreak();

                //------------------------------------------------------------------------
                // Referansesystem  
                //------------------------------------------------------------------------
                InsertText(document, "Referansesystem", "Overskrift1");

                InsertText(document, "Romlig referansesystem", "Overskrift2");
                InsertText(document, "Omfang", "Overskrift3");
                // RomligeReferansesystem is tested twice: first to choose the Omfang text, then to
                // write one Overskrift3 heading plus a paragraph for each ';'-separated entry. For
                // example, "A;B" gives two heading-and-name pairs.
                if (string.IsNullOrEmpty(prodSpes.RomligeReferansesystem))
                {
                    InsertText(document, "Ikke relevant.", "Normal");
                }
                else
                {
                    InsertText(document, "Gjelder hele spesifikasjonen.", "Normal");
                }

                if (string.IsNullOrEmpty(prodSpes.RomligeReferansesystem))
                {
                    InsertText(document, "Navn på kilden til referansesystemet", "Overskrift3");
                    InsertText(document, "Ikke relevant.", "Normal");
                }
                else
                {
                    foreach (string tekst in prodSpes.RomligeReferansesystem.Split(';'))
                    {
                        InsertText(document, "Navn på kilden til referansesystemet", "Overskrift3");
                        InsertText(document, tekst, "Normal");
                    }
                }

                // The temporal reference system section is fixed text and reads no spec field.
                InsertText(document, "Temporalt referansesystem", "Overskrift2");
                InsertText(document, "Navn på temporalt referansesystem", "Overskrift3");
                InsertText(document, "Ikke relevant.", "Normal");

                InsertText(document, "Omfang", "Overskrift3");
                InsertText(document, "Ikke relevant.", "Normal");

                document.InsertSectionPageBreak();

                //------------------------------------------------------------------------
                // Kvalitet  
                //------------------------------------------------------------------------
                InsertText(document, "Kvalitet", "Overskrift1");

                // Kvalitet, Datafangst, Presentasjon, Tilleggsinformasjon and Metadata all follow
                // the same rule: the field's text, or placeholder when it is null or empty.
                if (string.IsNullOrEmpty(prodSpes.Kvalitet))
                {
                    InsertText(document, placeholder, "Normal");
                }
                else
                {
                    InsertText(document, prodSpes.Kvalitet, "Normal");
                }

                document.InsertSectionPageBreak();

                //------------------------------------------------------------------------
                // Datafangst  
                //------------------------------------------------------------------------
                InsertText(document, "Datafangst", "Overskrift1");

                if (string.IsNullOrEmpty(prodSpes.Datafangst))
                {
                    InsertText(document, placeholder, "Normal");
                }
                else
                {
                    InsertText(document, prodSpes.Datafangst, "Normal");
                }

                document.InsertSectionPageBreak();

                //------------------------------------------------------------------------
                // Datavedlikehold  
                //------------------------------------------------------------------------
                InsertText(document, "Datavedlikehold", "Overskrift1");
                // Maintenance chapter: scope falls back to placeholder, frequency to its own text
                // below.
                InsertText(document, "Vedlikeholdsenhet", "Overskrift2");
                InsertText(document, "Omfang", "Overskrift3");
                if (string.IsNullOrEmpty(prodSpes.VedlikeholdsenhetOmfang))
                {
                    InsertText(document, placeholder, "Normal");
                }
                else
                {
                    InsertText(document, prodSpes.VedlikeholdsenhetOmfang, "Normal");
                }

                InsertText(document, "Vedlikeholdsfrekvens", "Overskrift3");
                // A missing frequency reads "Ukjent." rather than the placeholder.
                if (string.IsNullOrEmpty(prodSpes.VedlikeholdenhetVedlikeholdsfrekvens))
                {
                    InsertText(document, "Ukjent.", "Normal");
                }
                else
                {
                    InsertText(document, prodSpes.VedlikeholdenhetVedlikeholdsfrekvens, "Normal");
                }

                document.InsertSectionPageBreak();

                //------------------------------------------------------------------------
                // Presentasjon  
                //------------------------------------------------------------------------
                InsertText(document, "Presentasjon", "Overskrift1");

                if (string.IsNullOrEmpty(prodSpes.Presentasjon))
                {
                    InsertText(document, placeholder, "Normal");
                }
                else
                {
                    InsertText(document, prodSpes.Presentasjon, "Normal");
                }

                // The catalogue reference and the scope are subsections under the Presentasjon
                // chapter, each with its own placeholder fallback.
                InsertText(document, "Referanse til presentasjonskatalog", "Overskrift2");
                if (string.IsNullOrEmpty(prodSpes.PresentasjonKatalogReferanse))
                {
                    InsertText(document, placeholder, "Normal");
                }
                else
                {
                    InsertText(document, prodSpes.PresentasjonKatalogReferanse, "Normal");
                }

                InsertText(document, "Omfang", "Overskrift2");
                if (string.IsNullOrEmpty(prodSpes.PresentasjonOmfang))
                {
                    InsertText(document, placeholder, "Normal");
                }
                else
                {
                    InsertText(document, prodSpes.PresentasjonOmfang, "Normal");
                }

                document.InsertSectionPageBreak();

                //------------------------------------------------------------------------
                // Leveranse  
                //------------------------------------------------------------------------
                InsertText(document, "Leveranse", "Overskrift1");
                // sosi and gml record whether any delivery format matched. Only the two appendices
                // near the end read them, so this loop must run before those appendices.
                bool sosi = false;
                bool gml = false;
                // A null Leveranseformater list leaves the chapter with only its heading.
                // Otherwise each format gets its own full Leveransemetode block, and the same
                // LeveransemetodeOmfang text is repeated in every block.
                if (prodSpes.Leveranseformater!=null)
                {
                    foreach (Leveranseformat leveranseformat in prodSpes.Leveranseformater)
                    {
                        InsertText(document, "Leveransemetode", "Overskrift2");

                        InsertText(document, "Omfang", "Overskrift3");
                        if (string.IsNullOrEmpty(prodSpes.LeveransemetodeOmfang))
                        {
                            InsertText(document, placeholder, "Normal");
                        }
                        else
                        {
                            InsertText(document, prodSpes.LeveransemetodeOmfang, "Normal");
                        }

                        InsertText(document, "Leveranseformat", "Overskrift3");
                        // An empty format name gives the placeholder and skips the Leveransemedium
                        // part. Otherwise the name is compared in lower case, so "SOSI" and "Gml"
                        // both match. A name matching neither gets only the Leveransemedium
                        // heading and its text.
                        if (string.IsNullOrEmpty(leveranseformat.Formatnavn))
                        {
                            InsertText(document, placeholder, "Normal");
                        }
                        else
                        {
                            if (leveranseformat.Formatnavn.ToLower() == "sosi")
                            {
                                InsertText(document, "Formatnavn", "Bold");
                                InsertText(document, "SOSI", "Normal");
                                sosi = true;
                                InsertText(document, "Formatversjon", "Bold");
                                // For SOSI the version, file structure, language and character set
                                // are fixed text; no spec field feeds them.
                                InsertText(document, "4.5", "Normal");

                                InsertText(document, "Formatspesifikasjon", "Bold");
                                InsertText(document, "Denne produktspesifikasjon", "Normal");

                                InsertText(document, "Filstruktur", "Bold");
                                InsertText(document, "Hvis ikke annet er avtalt spesielt leveres digitale data på SOSI-format i ei fil.", "Normal");

                                InsertText(document, "Språk", "Bold");
                                InsertText(document, "Norsk", "Normal");

                                InsertText(document, "Tegnsett", "Bold");
                                InsertText(document, "utf8", "Normal");
                            }
                            if (leveranseformat.Formatnavn.ToLower() == "gml")
                            {
                                InsertText(document, "Formatnavn", "Bold");
                                InsertText(document, "OpenGIS Geography Markup Language (GML) encoding standard.", "Normal");
                                gml = true;
                                InsertText(document, "Formatversjon", "Bold");
                                InsertText(document, "3.2.1", "Normal");

                                InsertText(document, "Formatspesifikasjon", "Bold");
                                // Formatspesifikasjon joins two tagged values of the package's
                                // element with "/". For example, targetNamespace "ns" and
                                // xsdDocument "x.xsd" give "ns/x.xsd".
                                InsertText(document, GetTaggedValueFromElement(valgtPakke.Element, "targetNamespace") + "/" + GetTaggedValueFromElement(valgtPakke.Element, "xsdDocument"), "Normal");

                                InsertText(document, "Filstruktur", "Bold");
                                InsertText(document, "XML/GML", "Normal");

                                InsertText(document, "Språk", "Bold");
                                InsertText(document, "Norsk", "Normal");

                                InsertText(document, "Tegnsett", "Bold");
                                InsertText(document, "utf8", "Normal");
                            }

                            InsertText(document, "Leveransemedium", "Overskrift3");
                            if (string.IsNullOrEmpty(prodSpes.LeveransemetodeLeveranseMedium))
                            {
                                InsertText(document, placeholder, "Normal");
                            }
                            else
                            {
                                InsertText(document, prodSpes.LeveransemetodeLeveranseMedium, "Normal");
                            }
                        }

                    }
                }

                document.InsertSectionPageBreak();

                InsertText(document, "Tilleggsinformasjon", "Overskrift1");
                // Tilleggsinformasjon and Metadata use placeholder when empty, like the other late
                // chapters.
                if (string.IsNullOrEmpty(prodSpes.Tilleggsinformasjon))
                {
                    InsertText(document, placeholder, "Normal");
                }
                else
                {
                    InsertText(document, prodSpes.Tilleggsinformasjon, "Normal");
                }

                document.InsertSectionPageBreak();

                InsertText(document, "Metadata", "Overskrift1");
                if (string.IsNullOrEmpty(prodSpes.Metadata))
                {
                    InsertText(document, placeholder, "Normal");
                }
                else
                {
                    InsertText(document, prodSpes.Metadata, "Normal");
                }
                document.InsertSectionPageBreak();

                // The GML appendix uses the same targetNamespace + "/" + xsdDocument join as the
                // delivery chapter. It is written only when at least one delivery format matched
                // "gml".
                InsertText(document, "Vedlegg: GML-realisering", "Overskrift1");
                if (gml)
                {
                    InsertText(document, "GML applikasjonsskjema: " + GetTaggedValueFromElement(valgtPakke.Element, "targetNamespace") + "/" + GetTaggedValueFromElement(valgtPakke.Element, "xsdDocument"), "Normal");
                }
                else
                {
                    InsertText(document, "Ikke relevant.", "Normal");
                }
                document.InsertSectionPageBreak();
                // This appendix checks only elements directly in the selected package, unlike the
                // recursive Dump walks, and filters on Type rather than MetaType. Each finding is
                // written to the report and also sent with WriteOutput to the repository output
                // named "System".
                InsertText(document, "Vedlegg: Utvidelser ifht SOSI del 2 fagområder", "Overskrift1");
                foreach (global::EA.Element element in valgtPakke.Elements)
                {
                    if (element.Type == "Class")
                    {
                        // Stereotypes are compared in lower case, so "FeatureType" and
                        // "featureType" both pass.
                        if (element.Stereotype.ToLower() == "codelist" || element.Stereotype.ToLower() == "featuretype" || element.Stereotype.ToLower() == "datatype")
                        {
                            // A non-empty sameAs tagged value marks a class with a subject-area
                            // counterpart. Its name is compared with Meta-CopyFromName, and each
                            // attribute name is compared with that attribute's own sameAsName.
                            // Without sameAs, the whole class is reported as new and its
                            // attributes are not listed.
                            if (!string.IsNullOrEmpty(GetTaggedValueFromElement(element, "sameAs")))
                            {
                                if (element.Name != GetTaggedValueFromElement(element, "Meta-CopyFromName"))
                                {
                                    InsertText(document, element.Name + " klassenavn er endret", "Normal");
                                    _repository.WriteOutput("System", element.Name + " klassenavn er endret", 0);
                                }
                                foreach (global::EA.Attribute attr in element.Attributes)
                                {
                                    // Attributes of a sameAs class that have no sameAs of their
                                    // own are reported as new attributes.
                                    if (!string.IsNullOrEmpty(GetTaggedValueFromAttribute(attr, "sameAs")))
                                    {
                                        if (attr.Name != GetTaggedValueFromAttribute(attr, "sameAsName"))
                                        {
                                            InsertText(document, element.Name + ":" + attr.Name + " attributtnavn er endret", "Normal");
                                            _repository.WriteOutput("System", element.Name + ":" + attr.Name + " attributtnavn er endret", 0);
                                        }
                                    }
                                    else
                                    {
                                        InsertText(document, element.Name + ":" + attr.Name + " ny attributt som ikke finnes i fagområde", "Normal");
                                        _repository.WriteOutput("System", element.Name + ":" + attr.Name + " ny attributt som ikke finnes i fagområde", 0);
                                    }
                                }
                            }
                            else
                            {
                                InsertText(document, element.Name + " ny klasse som ikke finnes i fagområde", "Normal");
                                _repository.WriteOutput("System", element.Name + " ny klasse som ikke finnes i fagområde", 0);
                            }
                        }
                    }
                }

                document.InsertSectionPageBreak();

                InsertText(document, "Vedlegg: SOSI-format-realisering", "Overskrift1");
                // When no delivery format matched "sosi", the appendix says "Ikke relevant.";
                // otherwise only the heading is written.
                if (!sosi)
                {
                    InsertText(document, "Ikke relevant.", "Normal");
                }





                // The filled document is written to fil. The template on disk is only read, unless
                // fil names mal.docx itself.
                document.SaveAs(fil);

            }
        }

        /// <summary>
        /// Writes each Class element of the package whose stereotype is featuretype or
        /// meldingsmodell (any case) or is empty. Each gets an Overskrift5 name, its details and a
        /// blank paragraph. The method then recurses, so output is depth-first: a package's own
        /// elements come before those of its subpackages, in collection order.
        /// </summary>
        private void DumpObjekttyper(global::EA.Package valgtPakke, DocX d)
        {
            foreach (global::EA.Element element in valgtPakke.Elements)
            {
                if (element.MetaType == "Class")
                {

                    if (element.Stereotype.ToLower() == "featuretype" || element.Stereotype.ToLower() == "meldingsmodell" || string.IsNullOrEmpty(element.Stereotype))
                    {
                        
                        InsertText(d, element.Name, "Overskrift5");
                        InsertElementDetails(d, element);
                        InsertText(d, "", "Normal");

                    }
                }
            }

            

            // Subpackages are visited after this package's own elements. The recursion stops at
            // packages with no children.
            foreach (global::EA.Package pkg in valgtPakke.Packages)
            {
                DumpObjekttyper(pkg, d);
            }
        }

        /// <summary>
        /// Same depth-first walk as DumpObjekttyper, but it keeps only Class elements whose
        /// lower-cased stereotype is datatype.
        /// </summary>
        private void DumpDatatyper(global::EA.Package valgtPakke, DocX d)
        {
            foreach (global::EA.Element element in valgtPakke.Elements)
            {
                if (element.MetaType == "Class")
                {
                    if (element.Stereotype.ToLower() == "datatype")
                    {
                        
                        InsertText(d, element.Name, "Overskrift5");
                        InsertElementDetails(d, element);
                        InsertText(d, "", "Normal");
                    }
                }

            }
            

            foreach (global::EA.Package pkg in valgtPakke.Packages)
            {
                DumpDatatyper(pkg, d);
            }
        }

        /// <summary>
        /// Same depth-first walk, but it accepts MetaType Class or Enumeration with stereotype
        /// codelist or enumeration in any case. Each match is written through InsertCodelistDetails
        /// rather than InsertElementDetails.
        /// </summary>
        private void DumpKodelister(global::EA.Package valgtPakke,DocX d)
        {
            foreach (global::EA.Element element in valgtPakke.Elements)
            {
                if (element.MetaType == "Class" || element.MetaType == "Enumeration")
                {
                    if (element.Stereotype.ToLower() == "codelist" || element.Stereotype.ToLower() == "enumeration")
                    {
                        
                        InsertText(d, element.Name, "Overskrift5");
                        InsertCodelistDetails(d, element);
                        InsertText(d, "", "Normal");
                    }
                }
            }
           
            
            foreach (global::EA.Package pkg in valgtPakke.Packages)
            {
                DumpKodelister(pkg, d);
            }
        }

        /// <summary>
        /// Writes the stereotype in quotes and italics, then the notes, then up to three tables
        /// (attributes, associations, constraints). Each table is written only when the element has
        /// at least one item of that kind. Every table starts as one grey header row marked as a
        /// table header and gets one row per item. It is appended to the document only after all
        /// its rows are filled.
        /// </summary>
        private void InsertElementDetails(DocX d, global::EA.Element elm)
        {
            //Elementets stereotype
            InsertText( d, "\"" + elm.Stereotype + "\"", "Italic");

            //Elementets definisjon/notat
            
            InsertText(d, elm.Notes, "Normal");

            if (elm.Attributes.Count > 0)
            {
                InsertText(d, "Attributter", "Bold");

                Table attTable;

                // The widths pair with the four header cells below: name, definition, a narrow
                // multiplicity column, and type.
                var widths = new float[] { 150, 260, 40, 150 };
                attTable = d.AddTable(1, 4);
                attTable.SetWidths(widths);
                attTable.Design = TableDesign.TableGrid;

                attTable.Rows[0].TableHeader = true; 
                
                attTable.Rows[0].Cells[0].FillColor = System.Drawing.Color.LightGray;
                attTable.Rows[0].Cells[0].Paragraphs.First().Append("Navn").Bold();

                attTable.Rows[0].Cells[1].FillColor = System.Drawing.Color.LightGray;
                attTable.Rows[0].Cells[1].Paragraphs.First().Append("Definisjon/Forklaring").Bold();

                attTable.Rows[0].Cells[2].FillColor = System.Drawing.Color.LightGray;
                attTable.Rows[0].Cells[2].Paragraphs.First().Append("Multipl").Bold();

                attTable.Rows[0].Cells[3].FillColor = System.Drawing.Color.LightGray;
                attTable.Rows[0].Cells[3].Paragraphs.First().Append("Type").Bold();

                foreach(global::EA.Attribute attr in elm.Attributes)
                {
                    attTable.InsertRow();
                    // InsertRow adds the row at the bottom, so Rows.Count - 1 is the row just
                    // added. The same pattern fills every table in this file.
                    int tableRow = attTable.Rows.Count - 1;
                    attTable.Rows[tableRow].Cells[0].Paragraphs.First().Append(attr.Name);
                    attTable.Rows[tableRow].Cells[1].Paragraphs.First().Append(attr.Notes);
                    // Multiplicity is shown as "[lower..upper]"; for example, bounds "0" and "*"
                    // give "[0..*]".
                    attTable.Rows[tableRow].Cells[2].Paragraphs.First().Append("[" +attr.LowerBound+".."+attr.UpperBound+ "]");
                    attTable.Rows[tableRow].Cells[3].Paragraphs.First().Append(attr.Type);
                }


                d.InsertTable(attTable);
            }

            // Connectors.Count counts every connector. An element whose connectors are all
            // NoteLink or Realisation still gets the heading and a table with only its header row.
            if (elm.Connectors.Count > 0)
            {

                InsertText(d, "", "Normal");
                InsertText(d, "Assosiasjoner", "Bold");

                Table assTable;

                var widhts = new float[] { 150, 150, 160, 160 };

                assTable = d.AddTable(1, 4);
                assTable.SetWidths(widhts, true);
                assTable.Design = TableDesign.TableGrid;
                assTable.Rows[0].TableHeader = true;

                assTable.Rows[0].Cells[0].FillColor = System.Drawing.Color.LightGray;
                assTable.Rows[0].Cells[0].Paragraphs.First().Append("Assosiasjonstype").Bold();

                assTable.Rows[0].Cells[1].FillColor = System.Drawing.Color.LightGray;
                assTable.Rows[0].Cells[1].Paragraphs.First().Append("Definisjon/Forklaring").Bold();

                assTable.Rows[0].Cells[2].FillColor = System.Drawing.Color.LightGray;
                assTable.Rows[0].Cells[2].Paragraphs.First().Append("Fra").Bold();

                assTable.Rows[0].Cells[3].FillColor = System.Drawing.Color.LightGray;
                assTable.Rows[0].Cells[3].Paragraphs.First().Append("Til").Bold();

                foreach (global::EA.Connector connector in elm.Connectors)
                {
                    // NoteLink and Realisation connectors are left out of the table. Each
                    // remaining connector costs two element lookups by ID in the repository.
                    if (connector.Type != "NoteLink" && connector.Type != "Realisation")
                    {
                        // In the Generalization branch below, "Fra" gets the client (the subclass)
                        // and "Til" gets the supplier (the parent).
                        global::EA.Element supplier = _repository.GetElementByID(connector.SupplierID);
                        global::EA.Element client = _repository.GetElementByID(connector.ClientID);
                        assTable.InsertRow();
                        int tableRow = assTable.Rows.Count - 1;
                        assTable.Rows[tableRow].Cells[0].Paragraphs.First().Append(connector.Type);
                        assTable.Rows[tableRow].Cells[1].Paragraphs.First().Append(connector.Notes);
                        if (connector.Type != "Generalization")
                        {
                            // For other connector types, Fra combines the supplier end's role, the
                            // client end's cardinality and the supplier's name. Til mirrors this
                            // with the client end's role, the supplier end's cardinality and the
                            // client's name.
                            assTable.Rows[tableRow].Cells[2].Paragraphs.First().Append(connector.SupplierEnd.Role + " [" + connector.ClientEnd.Cardinality + "] " + supplier.Name);
                            assTable.Rows[tableRow].Cells[3].Paragraphs.First().Append(connector.ClientEnd.Role + " [" + connector.SupplierEnd.Cardinality + "] " + client.Name);
                        }
                        else
                        {
                            assTable.Rows[tableRow].Cells[2].Paragraphs.First().Append(client.Name);
                            assTable.Rows[tableRow].Cells[3].Paragraphs.First().Append(supplier.Name);
                        }
                    }

                }

                d.InsertTable(assTable);

            }

            // The constraints table has three columns (name, notes, type) and one row for each
            // constraint, in collection order.
            if (elm.Constraints.Count > 0)
            {
                InsertText(d, "", "Normal");
                InsertText(d, "Restriksjoner", "Bold");

                Table constraintTable;

                var widhts = new float[] { 150, 260, 150 };

                constraintTable = d.AddTable(1, 3);
                constraintTable.SetWidths(widhts);
                constraintTable.Design = TableDesign.TableGrid;
                constraintTable.Rows[0].TableHeader = true;

                constraintTable.Rows[0].Cells[0].FillColor = System.Drawing.Color.LightGray;
                constraintTable.Rows[0].Cells[0].Paragraphs.First().Append("Navn").Bold();

                constraintTable.Rows[0].Cells[1].FillColor = System.Drawing.Color.LightGray;
                constraintTable.Rows[0].Cells[1].Paragraphs.First().Append("Definisjon/Forklaring").Bold();

                constraintTable.Rows[0].Cells[2].FillColor = System.Drawing.Color.LightGray;
                constraintTable.Rows[0].Cells[2].Paragraphs.First().Append("Type").Bold();


                foreach (global::EA.Constraint cons in elm.Constraints)
                {
                    constraintTable.InsertRow();
                    int tableRow = constraintTable.Rows.Count - 1;
                    constraintTable.Rows[tableRow].Cells[0].Paragraphs.First().Append(cons.Name);
                    constraintTable.Rows[tableRow].Cells[1].Paragraphs.First().Append(cons.Notes);
                    constraintTable.Rows[tableRow].Cells[2].Paragraphs.First().Append(cons.Type);

                }
                d.InsertTable(constraintTable);
            }
        }

        /// <summary>
        /// Uses the same layout as InsertElementDetails, but for code lists. The attribute table
        /// lists code values and takes the Kode column from each attribute's Default. A line naming
        /// an external code list comes before the tables when the element is marked as a
        /// dictionary.
        /// </summary>
        private void InsertCodelistDetails(DocX d, global::EA.Element elm)
        {
            //Elementets stereotype
            InsertText(d, "\"" + elm.Stereotype + "\"", "Italic");

            //Elementets definisjon/notat
            InsertText(d, elm.Notes, "Normal");

            // asDictionary must equal "true" exactly, so the comparison is case-sensitive. The
            // external list line is written only when codeList is also non-empty.
            if (GetTaggedValueFromElement(elm, "asDictionary") == "true")
            {
                string dictionary = GetTaggedValueFromElement(elm, "codeList");
                if (!string.IsNullOrEmpty(dictionary))
                {
                    InsertText(d, "Ekstern kodeliste: " + dictionary, "Normal");

                }
            }

            if (elm.Attributes.Count > 0)
            {
                InsertText(d, "Kodeverdier", "Bold");

                Table attTable;

                // Three columns: code name, definition, and the code value itself.
                var widths = new float[] { 150, 260, 150 };

                attTable = d.AddTable(1, 3);
                attTable.SetWidths(widths);
                attTable.Design = TableDesign.TableGrid;
                attTable.Rows[0].TableHeader = true;

                attTable.Rows[0].Cells[0].FillColor = System.Drawing.Color.LightGray;
                attTable.Rows[0].Cells[0].Paragraphs.First().Append("Navn").Bold();

                attTable.Rows[0].Cells[1].FillColor = System.Drawing.Color.LightGray;
                attTable.Rows[0].Cells[1].Paragraphs.First().Append("Definisjon/Forklaring").Bold();

                attTable.Rows[0].Cells[2].FillColor = System.Drawing.Color.LightGray;
                attTable.Rows[0].Cells[2].Paragraphs.First().Append("Kode").Bold();

                foreach (global::EA.Attribute attr in elm.Attributes)
                {
                    attTable.InsertRow();
                    int tableRow = attTable.Rows.Count - 1;
                    attTable.Rows[tableRow].Cells[0].Paragraphs.First().Append(attr.Name);
                    attTable.Rows[tableRow].Cells[1].Paragraphs.First().Append(attr.Notes);
                    // The code value shown is the attribute's Default, so a code with no default
                    // gets an empty Kode cell.
                    attTable.Rows[tableRow].Cells[2].Paragraphs.First().Append(attr.Default);
                }

                d.InsertTable(attTable);
            }

            // Associations are handled as in InsertElementDetails: NoteLink and Realisation are
            // skipped, and Generalization shows the client and supplier names only.
            if (elm.Connectors.Count > 0)
            {

                InsertText(d, "", "Normal");
                InsertText(d, "Assosiasjoner", "Bold");

                Table assTable;

                var widhts = new float[] { 150, 150, 160, 160 };

                assTable = d.AddTable(1, 4);
                assTable.SetWidths(widhts);
                assTable.Rows[0].Cells[0].FillColor = System.Drawing.Color.LightGray;
                assTable.Rows[0].Cells[0].Paragraphs.First().Append("Assosiasjonstype").Bold();

                assTable.Rows[0].Cells[1].FillColor = System.Drawing.Color.LightGray;
                assTable.Rows[0].Cells[1].Paragraphs.First().Append("Definisjon/Forklaring").Bold();

                assTable.Rows[0].Cells[2].FillColor = System.Drawing.Color.LightGray;
                assTable.Rows[0].Cells[2].Paragraphs.First().Append("Fra").Bold();

                assTable.Rows[0].Cells[3].FillColor = System.Drawing.Color.LightGray;
                assTable.Rows[0].Cells[3].Paragraphs.First().Append("Til").Bold();

                foreach (global::EA.Connector connector in elm.Connectors)
                {
                    if (connector.Type != "NoteLink" && connector.Type != "Realisation")
                    {
                        global::EA.Element supplier = _repository.GetElementByID(connector.SupplierID);
                        global::EA.Element client = _repository.GetElementByID(connector.ClientID);

                        assTable.InsertRow();
                        int tableRow = assTable.Rows.Count - 1;
                        assTable.Rows[tableRow].Cells[0].Paragraphs.First().Append(connector.Type);
                        assTable.Rows[tableRow].Cells[1].Paragraphs.First().Append(connector.Notes);
                        if (connector.Type != "Generalization")
                        {
                            assTable.Rows[tableRow].Cells[2].Paragraphs.First().Append(connector.SupplierEnd.Role + " [" + connector.ClientEnd.Cardinality + "] " + supplier.Name);
                            assTable.Rows[tableRow].Cells[3].Paragraphs.First().Append(connector.ClientEnd.Role + " [" + connector.SupplierEnd.Cardinality + "] " + client.Name);
                        }
                        else
                        {
                            assTable.Rows[tableRow].Cells[2].Paragraphs.First().Append(client.Name);
                            assTable.Rows[tableRow].Cells[3].Paragraphs.First().Append(supplier.Name);
                        }
                    }
                }

                // The grid design is applied just before this table is appended.
                assTable.Design = TableDesign.TableGrid;
                d.InsertTable(assTable);
            }

            // The constraints table is built the same way as in InsertElementDetails.
            if (elm.Constraints.Count > 0)
            {
                InsertText(d, "", "Normal");
                InsertText(d, "Restriksjoner", "Bold");

                Table constraintTable;

                var widhts = new float[] { 150, 260, 150 };

                constraintTable = d.AddTable(1, 3);
                constraintTable.SetWidths(widhts);
                constraintTable.Design = TableDesign.TableGrid;
                constraintTable.Rows[0].TableHeader = true;

                constraintTable.Rows[0].Cells[0].FillColor = System.Drawing.Color.LightGray;
                constraintTable.Rows[0].Cells[0].Paragraphs.First().Append("Navn").Bold();

                constraintTable.Rows[0].Cells[1].FillColor = System.Drawing.Color.LightGray;
                constraintTable.Rows[0].Cells[1].Paragraphs.First().Append("Definisjon/Forklaring").Bold();

                constraintTable.Rows[0].Cells[2].FillColor = System.Drawing.Color.LightGray;
                constraintTable.Rows[0].Cells[2].Paragraphs.First().Append("Type").Bold();


                foreach (global::EA.Constraint cons in elm.Constraints)
                {
                    constraintTable.InsertRow();
                    int tableRow = constraintTable.Rows.Count - 1;
                    constraintTable.Rows[tableRow].Cells[0].Paragraphs.First().Append(cons.Name);
                    constraintTable.Rows[tableRow].Cells[1].Paragraphs.First().Append(cons.Notes);
                    constraintTable.Rows[tableRow].Cells[2].Paragraphs.First().Append(cons.Type);

                }

                d.InsertTable(constraintTable);
            }

        }

        /// <summary>
        /// Appends one new paragraph at the end of the document, with StyleId set to style, so
        /// style must name a style id of the loaded template. For "bold" and "italic" (any case),
        /// the appended text also gets direct bold or italic formatting; any other style leaves the
        /// text plain. An empty text still adds a paragraph, which is how the blank lines in the
        /// report are made.
        /// </summary>
        private static void InsertText(DocX document, string text, string style)
        {
            Paragraph paragraph = document.InsertParagraph();
            paragraph.StyleId = style;
            if (style.ToLower()=="bold")
            {
                paragraph.Append(text).Bold();
            }
            else if (style.ToLower() == "italic")
            {
                paragraph.Append(text).Italic();
            }
            else
            {
                paragraph.Append(text);
            }
        }

        /// <summary>
        /// Returns true as soon as realisertFra has an attribute whose Name equals att.Name
        /// exactly, which makes the check case-sensitive. It returns false when no name matches or
        /// the element has no attributes.
        /// </summary>
        private bool FinnesAttributt(global::EA.Attribute att, global::EA.Element realisertFra)
        {
            bool finnes = false;
            foreach (global::EA.Attribute attr in realisertFra.Attributes)
            {
                if (att.Name==attr.Name)
                {
                    finnes = true;
                    break;
                }
            }
            return finnes;
        }
    }
}
