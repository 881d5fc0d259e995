// Stands in for Enterprise Architect (EA): EA's document generator. It collects the inserted texts (with their style
// names as Word paragraph styles) and, for DocumentElement/DocumentDiagram, a heading with the element's notes and
// attributes or the diagram's name and notes, and writes them to a real .docx on SaveDocument.
using System.Collections.Generic;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;

namespace EA
{
    /// <summary>
    /// Collects paragraphs in memory from the Insert and Document calls, then writes them to a
    /// .docx on SaveDocument with one paragraph style per style name; template names and page
    /// orientation are ignored here, unlike EA, which applies them.
    /// </summary>
    public enum DocumentBreak { breakPage }

    public enum DocumentType { dtDOCX }

    public enum DocumentPageOrientation { pagePortrait }

    public class DocumentGenerator
    {
        private static readonly string[] Styles = { "Title", "Heading 1", "Heading 2", "Heading 3", "Heading 4", "Heading 5", "Normal", "Strong" };
        private readonly Repository repo;
        private readonly List<OpenXmlElement> body = new List<OpenXmlElement>();
        private string lastError = "";

        internal DocumentGenerator(Repository repo)
        {
            this.repo = repo;
        }

        public bool NewDocument(string TemplateName)
        {
            body.Clear();
            return true;
        }

        public bool SetPageOrientation(DocumentPageOrientation Orientation) => true;

        public bool InsertBreak(DocumentBreak Break)
        {
            body.Add(new Paragraph(new Run(new Break { Type = BreakValues.Page })));
            return true;
        }

        public bool InsertText(string Text, string Style)
        {
            var run = new Run();
            var lines = (Text ?? "").Replace("\r\n", "\n").Split('\n');
            for (var i = 0; i < lines.Length; i++)
            {
                if (i > 0) run.Append(new Break());
                run.Append(new Text(lines[i]) { Space = SpaceProcessingModeValues.Preserve });
            }
            var paragraph = new Paragraph(run);
            if (!string.IsNullOrEmpty(Style))
                paragraph.PrependChild(new ParagraphProperties(new ParagraphStyleId { Val = StyleId(Style) }));
            body.Add(paragraph);
            return true;
        }

        public bool InsertTableOfContents()
        {
            body.Add(new Paragraph(new SimpleField(new Run(new Text("Innholdsfortegnelse"))) { Instruction = "TOC \\o \"1-5\" \\h" }));
            return true;
        }

        public bool DocumentElement(int ElementID, int NestingLevel, string TemplateName)
        {
            var element = repo.FindElement(ElementID);
            if (element == null)
            {
                lastError = "Element " + ElementID + " not found";
                return false;
            }
            InsertText(element.Name, Heading(NestingLevel));
            if (element.Notes != "") InsertText(element.Notes, "Normal");
            foreach (Attribute a in element.Attributes.All)
                InsertText(a.Name + " : " + a.Type + " [" + a.LowerBound + ".." + a.UpperBound + "]" + (a.Notes != "" ? " - " + a.Notes : ""), "Normal");
            return true;
        }

        public bool DocumentDiagram(int DiagramID, int NestingLevel, string TemplateName)
        {
            if (!repo.DiagramIndex.TryGetValue(DiagramID, out var diagram))
            {
                lastError = "Diagram " + DiagramID + " not found";
                return false;
            }
            InsertText(diagram.Name, Heading(NestingLevel));
            if (diagram.Notes != "") InsertText(diagram.Notes, "Normal");
            return true;
        }

        /// <summary>
        /// Writes a .docx whatever nDocType asks for, unlike EA, which writes the format requested.
        /// </summary>
        public bool SaveDocument(string FileName, DocumentType nDocType)
        {
            using (var document = WordprocessingDocument.Create(FileName, WordprocessingDocumentType.Document))
            {
                var main = document.AddMainDocumentPart();
                main.AddNewPart<StyleDefinitionsPart>().Styles = new DocumentFormat.OpenXml.Wordprocessing.Styles(
                    Styles.Select(s => new Style(new StyleName { Val = s }) { Type = StyleValues.Paragraph, StyleId = StyleId(s) }));
                main.Document = new Document(new Body(body.Select(e => e.CloneNode(true))));
            }
            return true;
        }

        public string GetLastError() => lastError;

        private static string Heading(int level) => "Heading " + System.Math.Min(System.Math.Max(level, 1), 5);

        private static string StyleId(string style) => style.Replace(" ", "");
    }
}
