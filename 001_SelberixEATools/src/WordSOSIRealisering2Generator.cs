using Selberix.Kartverket.SOSI.Model;
using System.Collections.Generic;
using System.Linq;
using Xceed.Document.NET;
using Xceed.Words.NET;

namespace Selberix.EA.Tools.SOSI
{
    /// <summary>
    /// Writes the SOSI syntax report into a document made by GeneratorISO19131Dokumentasjon2, where
    /// the document holds the marker "{Lim inn SOSI syntaksrapport}".
    /// </summary>
    public class WordSOSIRealisering2Generator
    {
        private const string Markor = "{Lim inn SOSI syntaksrapport}";

        private DocX _document;
        private Paragraph _forrige;

        /// <summary>
        /// Puts the SOSI realisation of the model at the marker and saves the document in place: per
        /// object type its properties with SOSI name, type and multiplicity and the types it includes,
        /// then the code lists with their values. The marker paragraph is removed.
        /// </summary>
        public void LagWordRapportSosiSyntaks(List<Objekttype> objekttyper, bool harGenerellPs, List<SosiKodeliste> kodelister, string pakkenavn, string dokumentFil)
        {
            using (DocX document = DocX.Load(dokumentFil))
            {
                _document = document;
                Paragraph markor = _document.Paragraphs.First(p => p.Text.Contains(Markor));
                _forrige = markor;

                InsertText("SOSI-realisering av " + pakkenavn, "Overskrift2");
                InsertText(harGenerellPs ? "Spesifikasjonstype: generell produktspesifikasjon" : "Spesifikasjonstype: produktspesifikasjon", "Normal");

                InsertText("Objekttyper", "Overskrift2");
                foreach (Objekttype objekttype in objekttyper)
                {
                    InsertText(objekttype.UML_Navn, "Overskrift3");
                    InsertText("..OBJTYPE " + objekttype.UML_Navn, "Normal");
                    InsertEgenskaper(objekttype.Egenskaper);

                    // The included types follow one after another down the Inkluder chain.
                    for (Objekttype inkludert = objekttype.Inkluder; inkludert != null; inkludert = inkludert.Inkluder)
                    {
                        InsertText("Inkluderer " + inkludert.UML_Navn, "Bold");
                        InsertEgenskaper(inkludert.Egenskaper);
                    }
                }

                InsertText("Kodelister", "Overskrift2");
                foreach (SosiKodeliste kodeliste in kodelister)
                {
                    InsertText(kodeliste.Navn, "Overskrift3");
                    if (kodeliste.Verdier.Count > 0)
                    {
                        Table tabell = LagTabell("Navn", "SOSI-verdi");
                        foreach (SosiKode kode in kodeliste.Verdier)
                        {
                            InsertRad(tabell, kode.Navn, kode.SosiVerdi);
                        }
                        InsertTable(tabell);
                    }
                }

                markor.Remove(false);
                _document.SaveAs(dokumentFil);
            }
        }

        /// <summary>
        /// One table row per property; a group element is followed by its own properties and its
        /// included group. Properties typed by a group are given "*" as type.
        /// </summary>
        private void InsertEgenskaper(List<AbstraktEgenskap> egenskaper)
        {
            if (egenskaper.Count > 0)
            {
                Table tabell = LagTabell("SOSI-navn", "UML-navn", "Type", "Multiplisitet");
                InsertRader(tabell, egenskaper);
                InsertTable(tabell);
            }
        }

        private static void InsertRader(Table tabell, List<AbstraktEgenskap> egenskaper)
        {
            foreach (AbstraktEgenskap egenskap in egenskaper)
            {
                Gruppeelement gruppe = egenskap as Gruppeelement;
                InsertRad(tabell, egenskap.SOSI_Navn, egenskap.UML_Navn, gruppe != null ? "*" : ((Basiselement)egenskap).Datatype, egenskap.Multiplisitet);
                if (gruppe != null)
                {
                    InsertRader(tabell, gruppe.Egenskaper);
                    if (gruppe.Inkluder != null)
                    {
                        InsertRader(tabell, new List<AbstraktEgenskap> { gruppe.Inkluder });
                    }
                }
            }
        }

        private Table LagTabell(params string[] overskrifter)
        {
            Table tabell = _document.AddTable(1, overskrifter.Length);
            // The columns share the 600 pixels the page gives the documentation's tables.
            tabell.SetWidths(Enumerable.Repeat(600f / overskrifter.Length, overskrifter.Length).ToArray());
            tabell.Design = TableDesign.TableGrid;
            tabell.Rows[0].TableHeader = true;
            for (int i = 0; i < overskrifter.Length; i++)
            {
                tabell.Rows[0].Cells[i].FillColor = System.Drawing.Color.LightGray;
                tabell.Rows[0].Cells[i].Paragraphs.First().Append(overskrifter[i]).Bold();
            }
            return tabell;
        }

        private static void InsertRad(Table tabell, params string[] verdier)
        {
            Row rad = tabell.InsertRow();
            for (int i = 0; i < verdier.Length; i++)
            {
                rad.Cells[i].Paragraphs.First().Append(verdier[i]);
            }
        }

        /// <summary>
        /// Adds a paragraph after the one added last, so the report reads in order from the marker.
        /// </summary>
        private void InsertText(string text, string style)
        {
            _forrige = _forrige.InsertParagraphAfterSelf(text);
            _forrige.StyleId = style;
            if (style == "Bold")
            {
                _forrige.Bold();
            }
        }

        private void InsertTable(Table tabell)
        {
            _forrige = _forrige.InsertTableAfterSelf(tabell).InsertParagraphAfterSelf("");
            _forrige.StyleId = "Normal";
        }
    }
}
