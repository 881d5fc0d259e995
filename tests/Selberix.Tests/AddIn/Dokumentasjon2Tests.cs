/*
 * Runs the "Generer dokumentasjon2" menu job on a one-schema model, then reads the written
 * App.docx back with DocX to check its paragraphs in order: the title, the class descriptions, the
 * code list, and the SOSI report where the marker stood. The working directory is switched to the
 * test binary's folder for the click and restored in finally.
 */
using System;
using System.IO;
using System.Linq;
using Selberix.EA.Tools;
using Xceed.Words.NET;
using Xunit;

namespace Selberix.Tests.AddIn
{
    /// <summary>
    /// "Generer dokumentasjon2": the ISO 19131 document from the template mal.docx, which the add-in finds in its working
    /// directory (the host program works in the add-in's folder), with the SOSI syntax report where the marker stood.
    /// </summary>
    public class Dokumentasjon2Tests
    {
        /// <summary>
        /// navn carries SOSI_navn NAVN and SOSI_lengde 80, and the code list Status has values with
        /// defaults 1 and 2; the report is checked for both.
        /// </summary>
        private const string Model = @"<model><package name='Model'><package name='App' stereotype='applicationSchema'>
  <element name='Bygning' type='Class' stereotype='featureType' notes='Et bygg.'>
    <attribute name='navn' type='CharacterString' lower='0' upper='1'><tag name='SOSI_navn' value='NAVN'/><tag name='SOSI_lengde' value='80'/></attribute>
    <attribute name='status' type='Status' classifier='Status' lower='1' upper='1'/>
  </element>
  <element name='Status' type='Class' stereotype='codeList'><tag name='SOSI_navn' value='STATUS'/><attribute name='aktiv' default='1'/><attribute name='revet' default='2'/></element>
</package></package></model>";

        [Fact]
        public void GenererDokumentasjon2_WritesTheClassesAndTheSosiReportAtTheMarker()
        {
            var repository = TestModel.Open(Model);
            var current = Environment.CurrentDirectory;
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            try
            {
                TestModel.OpensResult(() => new Main().EA_MenuClick(repository, "", "", "Generer dokumentasjon2"));
            }
            finally
            {
                Environment.CurrentDirectory = current;
            }

            var file = Path.Combine(TestModel.Folder(repository), "dokumentasjon", "App.docx");
            string[] text;
            using (var document = DocX.Load(file))
                text = document.Paragraphs.Select(p => p.Text).ToArray();
            Assert.Equal("App", text.First(t => t != ""));
            // Skips to the textual-description heading. The next four paragraphs are the section
            // heading, the class, its stereotype in quotes, and its notes.
            var classes = text.SkipWhile(t => t != "Tekstlig beskrivelse av applikasjonsskjema for App").ToList();
            Assert.Equal(new[] { "Objekttyper", "Bygning", "\"featureType\"", "Et bygg." }, classes.Skip(1).Take(4));
            Assert.Contains("Status", classes.SkipWhile(t => t != "Kodelister"));
            Assert.DoesNotContain(text, t => t.Contains("{Lim inn SOSI syntaksrapport}"));
            var report = Array.IndexOf(text, "SOSI-realisering av App");
            Assert.Equal("Vedlegg: SOSI-format-realisering", text[report - 1]);
            // The report must come before the introduction heading, that is, at the marker's place
            // in the template.
            Assert.True(report < Array.IndexOf(text, "Innledning, historikk og endringslogg"));
            Assert.Contains("..OBJTYPE Bygning", text);
            Assert.Contains("Spesifikasjonstype: generell produktspesifikasjon", text);
            // Worked row: SOSI name ..NAVN, attribute navn, T with the SOSI_lengde 80, and [0..1]
            // from lower 0 and upper 1.
            Assert.Equal(new[] { "..NAVN", "navn", "T80", "[0..1]" }, text.SkipWhile(t => t != "..NAVN").Take(4));
            // Only paragraphs up to 30 past the report heading are searched, so revet and its
            // default 2 come from the report.
            Assert.Equal(new[] { "revet", "2" }, text.Take(report + 30).SkipWhile(t => t != "revet").Take(2));

            var generator = new GeneratorISO19131Dokumentasjon2(repository);
            Assert.True(generator.IsSOSI(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "mal.docx")));
            Assert.False(generator.IsSOSI(file));
        }
    }
}
