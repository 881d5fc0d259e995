// Stand-in for the Xceed DocX content classes (namespace Xceed.Document.NET), which the package registry does not
// serve: Paragraph, Table, Row, Cell, TableDesign, Image, Picture and StringReplaceTextOptions, with only the members
// GeneratorISO19131Dokumentasjon2 (003) and WordSOSIRealisering2Generator (001) call, over DocumentFormat.OpenXml.
using System.Collections.Generic;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Wordprocessing;
using A = DocumentFormat.OpenXml.Drawing;
using DW = DocumentFormat.OpenXml.Drawing.Wordprocessing;
using PIC = DocumentFormat.OpenXml.Drawing.Pictures;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Xceed.Document.NET
{
    public class StringReplaceTextOptions
    {
        public string SearchValue { get; set; }
        public string NewValue { get; set; }
    }

    public class Paragraph
    {
        internal readonly W.Paragraph Xml;
        private Run _sisteRun;

        internal Paragraph(W.Paragraph xml)
        {
            Xml = xml;
        }

        public string StyleId
        {
            get { return Xml.ParagraphProperties?.ParagraphStyleId?.Val; }
            set
            {
                if (Xml.ParagraphProperties == null)
                {
                    Xml.PrependChild(new ParagraphProperties());
                }
                Xml.ParagraphProperties.ParagraphStyleId = new ParagraphStyleId { Val = value };
            }
        }

        /// <summary>Adds the text as a new run; line breaks in it become breaks. Null adds an empty run.</summary>
        public Paragraph Append(string text)
        {
            _sisteRun = new Run();
            string[] linjer = (text ?? "").Replace("\r\n", "\n").Split('\n');
            for (int i = 0; i < linjer.Length; i++)
            {
                if (i > 0)
                {
                    _sisteRun.Append(new Break());
                }
                _sisteRun.Append(new Text(linjer[i]) { Space = SpaceProcessingModeValues.Preserve });
            }
            Xml.Append(_sisteRun);
            return this;
        }

        /// <summary>Makes the text last appended bold.</summary>
        public Paragraph Bold()
        {
            SisteRunProperties().Bold = new W.Bold();
            return this;
        }

        /// <summary>Makes the text last appended italic.</summary>
        public Paragraph Italic()
        {
            SisteRunProperties().Italic = new W.Italic();
            return this;
        }

        /// <summary>The paragraph's text, all its runs together.</summary>
        public string Text => string.Concat(Xml.Descendants<W.Text>().Select(t => t.Text));

        public Paragraph InsertParagraphAfterSelf(string text)
        {
            var paragraph = new Paragraph(Xml.InsertAfterSelf(new W.Paragraph()));
            return paragraph.Append(text);
        }

        public Table InsertTableAfterSelf(Table table)
        {
            Xml.InsertAfterSelf(table.Xml);
            return table;
        }

        /// <summary>
        /// The trackChanges argument is ignored in this stub: the paragraph is always removed
        /// outright. In Xceed DocX, passing true keeps the paragraph and marks it as a tracked
        /// deletion.
        /// </summary>
        public void Remove(bool trackChanges)
        {
            Xml.Remove();
        }

        public Paragraph AppendPicture(Picture picture)
        {
            _sisteRun = new Run(picture.Lag());
            Xml.Append(_sisteRun);
            return this;
        }

        private RunProperties SisteRunProperties()
        {
            if (_sisteRun == null)
            {
                Append("");
            }
            return _sisteRun.RunProperties ?? _sisteRun.PrependChild(new RunProperties());
        }
    }

    public enum TableDesign
    {
        TableGrid
    }

    public class Table
    {
        internal readonly W.Table Xml;
        private TableDesign _design;

        internal Table(int rowCount, int columnCount)
        {
            Xml = new W.Table(
                new TableProperties(new TableWidth { Type = TableWidthUnitValues.Auto, Width = "0" }),
                new TableGrid(Enumerable.Range(0, columnCount).Select(i => new GridColumn())));
            Rows = new List<Row>();
            for (int i = 0; i < rowCount; i++)
            {
                InsertRow();
            }
        }

        public List<Row> Rows { get; }

        public TableDesign Design
        {
            get { return _design; }
            set
            {
                // The grid is drawn with the table's own borders, so it does not hang on a style in the document.
                _design = value;
                Xml.GetFirstChild<TableProperties>().TableBorders = new TableBorders(
                    new TopBorder { Val = BorderValues.Single, Size = 4 },
                    new LeftBorder { Val = BorderValues.Single, Size = 4 },
                    new BottomBorder { Val = BorderValues.Single, Size = 4 },
                    new RightBorder { Val = BorderValues.Single, Size = 4 },
                    new InsideHorizontalBorder { Val = BorderValues.Single, Size = 4 },
                    new InsideVerticalBorder { Val = BorderValues.Single, Size = 4 });
            }
        }

        /// <summary>
        /// Sets the column widths, given in pixels at 96 dpi (15 twips each). With cellWidthsToo the cells of the rows
        /// already in the table get the widths as well.
        /// </summary>
        public void SetWidths(float[] widths, bool cellWidthsToo = false)
        {
            List<GridColumn> kolonner = Xml.GetFirstChild<TableGrid>().Elements<GridColumn>().ToList();
            for (int i = 0; i < kolonner.Count && i < widths.Length; i++)
            {
                kolonner[i].Width = ((int)(widths[i] * 15)).ToString();
                if (cellWidthsToo)
                {
                    foreach (Row row in Rows)
                    {
                        row.Cells[i].Xml.TableCellProperties.TableCellWidth = new TableCellWidth { Type = TableWidthUnitValues.Dxa, Width = kolonner[i].Width };
                    }
                }
            }
        }

        public Paragraph InsertParagraphAfterSelf(string text)
        {
            var paragraph = new Paragraph(Xml.InsertAfterSelf(new W.Paragraph()));
            return paragraph.Append(text);
        }

        /// <summary>Adds an empty row at the end of the table.</summary>
        public Row InsertRow()
        {
            var row = new Row(Xml.GetFirstChild<TableGrid>().Elements<GridColumn>().Count());
            Xml.Append(row.Xml);
            Rows.Add(row);
            return row;
        }
    }

    public class Row
    {
        internal readonly TableRow Xml;

        internal Row(int columnCount)
        {
            Xml = new TableRow();
            Cells = new List<Cell>();
            for (int i = 0; i < columnCount; i++)
            {
                var cell = new Cell();
                Xml.Append(cell.Xml);
                Cells.Add(cell);
            }
        }

        public List<Cell> Cells { get; }

        /// <summary>A header row is repeated at the top of each page the table runs over.</summary>
        public bool TableHeader
        {
            get { return Xml.TableRowProperties?.GetFirstChild<W.TableHeader>() != null; }
            set
            {
                if (Xml.TableRowProperties == null)
                {
                    Xml.PrependChild(new TableRowProperties());
                }
                Xml.TableRowProperties.RemoveAllChildren<W.TableHeader>();
                if (value)
                {
                    Xml.TableRowProperties.Append(new W.TableHeader());
                }
            }
        }
    }

    public class Cell
    {
        internal readonly TableCell Xml;
        private System.Drawing.Color _fillColor = System.Drawing.Color.Empty;

        internal Cell()
        {
            var paragraph = new Paragraph(new W.Paragraph());
            Xml = new TableCell(new TableCellProperties(), paragraph.Xml);
            Paragraphs = new List<Paragraph> { paragraph };
        }

        public List<Paragraph> Paragraphs { get; }

        public System.Drawing.Color FillColor
        {
            get { return _fillColor; }
            set
            {
                _fillColor = value;
                Xml.TableCellProperties.Shading = new Shading { Val = ShadingPatternValues.Clear, Color = "auto", Fill = value.R.ToString("X2") + value.G.ToString("X2") + value.B.ToString("X2") };
            }
        }
    }

    public class Image
    {
        internal readonly string RelationshipId;

        internal Image(string relationshipId)
        {
            RelationshipId = relationshipId;
        }

        /// <summary>A picture of the image in the given size, in pixels at 96 dpi.</summary>
        public Picture CreatePicture(int height, int width)
        {
            return new Picture(RelationshipId, height, width);
        }
    }

    public class Picture
    {
        private const long EmuPerPixel = 9525;
        private static uint _nesteId = 1;
        private readonly string _relationshipId;
        private readonly long _cx;
        private readonly long _cy;

        internal Picture(string relationshipId, int height, int width)
        {
            _relationshipId = relationshipId;
            _cx = width * EmuPerPixel;
            _cy = height * EmuPerPixel;
        }

        /// <summary>The picture as an inline drawing, each with its own id.</summary>
        internal Drawing Lag()
        {
            uint id = _nesteId++;
            string navn = "Bilde " + id;
            return new Drawing(
                new DW.Inline(
                    new DW.Extent { Cx = _cx, Cy = _cy },
                    new DW.DocProperties { Id = id, Name = navn },
                    new DW.NonVisualGraphicFrameDrawingProperties(new A.GraphicFrameLocks { NoChangeAspect = true }),
                    new A.Graphic(new A.GraphicData(
                        new PIC.Picture(
                            new PIC.NonVisualPictureProperties(
                                new PIC.NonVisualDrawingProperties { Id = 0U, Name = navn },
                                new PIC.NonVisualPictureDrawingProperties()),
                            new PIC.BlipFill(new A.Blip { Embed = _relationshipId }, new A.Stretch(new A.FillRectangle())),
                            new PIC.ShapeProperties(
                                new A.Transform2D(new A.Offset { X = 0L, Y = 0L }, new A.Extents { Cx = _cx, Cy = _cy }),
                                new A.PresetGeometry(new A.AdjustValueList()) { Preset = A.ShapeTypeValues.Rectangle })))
                    { Uri = "http://schemas.openxmlformats.org/drawingml/2006/picture" }))
                { DistanceFromTop = 0U, DistanceFromBottom = 0U, DistanceFromLeft = 0U, DistanceFromRight = 0U });
        }
    }
}
