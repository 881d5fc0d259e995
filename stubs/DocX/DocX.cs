// Stand-in for Xceed DocX's document class (Xceed.Words.NET.DocX), which the package registry does not serve.
// Only the members GeneratorISO19131Dokumentasjon2 (003) and WordSOSIRealisering2Generator (001) call, written over
// DocumentFormat.OpenXml: Load, Paragraphs, FindAll, ReplaceText, InsertParagraph, InsertSectionPageBreak, AddImage,
// AddTable, InsertTable, SaveAs, Dispose. The file is read into memory, so the loaded file (the template) is never changed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using Xceed.Document.NET;
using Paragraph = Xceed.Document.NET.Paragraph;
using Table = Xceed.Document.NET.Table;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Xceed.Words.NET
{
    public class DocX : IDisposable
    {
        private readonly MemoryStream _stream;
        private readonly WordprocessingDocument _document;

        private DocX(MemoryStream stream)
        {
            _stream = stream;
            _document = WordprocessingDocument.Open(stream, true);
        }

        private Body Body => _document.MainDocumentPart.Document.Body;

        public static DocX Load(string filename)
        {
            var stream = new MemoryStream();
            byte[] bytes = File.ReadAllBytes(filename);
            stream.Write(bytes, 0, bytes.Length);
            stream.Position = 0;
            return new DocX(stream);
        }

        /// <summary>Every paragraph of the body, those in tables too, in document order.</summary>
        public List<Paragraph> Paragraphs => Body.Descendants<W.Paragraph>().Select(p => new Paragraph(p)).ToList();

        /// <summary>Start positions of every occurrence of text in the body's paragraphs, each paragraph read whole.</summary>
        public List<int> FindAll(string text)
        {
            var found = new List<int>();
            foreach (Paragraph p in Paragraphs)
            {
                string innhold = p.Text;
                for (int i = innhold.IndexOf(text, StringComparison.Ordinal); i >= 0; i = innhold.IndexOf(text, i + text.Length, StringComparison.Ordinal))
                {
                    found.Add(i);
                }
            }
            return found;
        }

        public void ReplaceText(StringReplaceTextOptions options)
        {
            foreach (W.Paragraph p in Body.Descendants<W.Paragraph>())
            {
                List<Text> texts = p.Descendants<Text>().ToList();
                string innhold = string.Concat(texts.Select(t => t.Text));
                if (texts.Count == 0 || !innhold.Contains(options.SearchValue))
                {
                    continue;
                }
                Text alene = texts.FirstOrDefault(t => t.Text.Contains(options.SearchValue));
                if (alene != null)
                {
                    alene.Text = alene.Text.Replace(options.SearchValue, options.NewValue ?? "");
                    alene.Space = SpaceProcessingModeValues.Preserve;
                    continue;
                }
                // The text runs over several runs: it is gathered in the first one, which keeps its formatting.
                texts[0].Text = innhold.Replace(options.SearchValue, options.NewValue ?? "");
                texts[0].Space = SpaceProcessingModeValues.Preserve;
                foreach (Text t in texts.Skip(1))
                {
                    t.Remove();
                }
            }
        }

        public Paragraph InsertParagraph()
        {
            return InsertParagraph("");
        }

        public Paragraph InsertParagraph(string text)
        {
            var paragraph = new Paragraph(new W.Paragraph());
            AppendToBody(paragraph.Xml);
            if (!string.IsNullOrEmpty(text))
            {
                paragraph.Append(text);
            }
            return paragraph;
        }

        /// <summary>Ends the current section with a page break; the new section keeps the document's page setup.</summary>
        public void InsertSectionPageBreak()
        {
            SectionProperties last = Body.Elements<SectionProperties>().LastOrDefault();
            SectionProperties section = last != null ? (SectionProperties)last.CloneNode(true) : new SectionProperties();
            section.RemoveAllChildren<SectionType>();
            section.PrependChild(new SectionType { Val = SectionMarkValues.NextPage });
            AppendToBody(new W.Paragraph(new ParagraphProperties(section)));
        }

        public Image AddImage(Stream stream, string contentType)
        {
            ImagePart part = _document.MainDocumentPart.AddImagePart(contentType);
            stream.Position = 0;
            part.FeedData(stream);
            return new Image(_document.MainDocumentPart.GetIdOfPart(part));
        }

        public Table AddTable(int rowCount, int columnCount)
        {
            return new Table(rowCount, columnCount);
        }

        public Table InsertTable(Table table)
        {
            AppendToBody(table.Xml);
            return table;
        }

        public void SaveAs(string filename)
        {
            _document.MainDocumentPart.Document.Save();
            _document.Clone(filename).Dispose();
        }

        public void Dispose()
        {
            _document.Dispose();
            _stream.Dispose();
        }

        private void AppendToBody(OpenXmlElement element)
        {
            // The body's own section properties must stay its last child.
            SectionProperties last = Body.Elements<SectionProperties>().LastOrDefault();
            if (last != null)
            {
                last.InsertBeforeSelf(element);
            }
            else
            {
                Body.Append(element);
            }
        }
    }
}
