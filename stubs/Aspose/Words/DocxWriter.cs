// Stand-in for Aspose.Words (not used: paid licence): writes the in-memory node tree as a DOCX
// package through DocumentFormat.OpenXml.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Aspose.Words.Fields;
using Aspose.Words.Lists;
using Aspose.Words.Markup;
using Aspose.Words.Tables;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Aspose.Words
{
    /// <summary>
    /// Writes a document as DOCX: what <see cref="DocxReader"/> reads comes back the same.
    /// </summary>
    internal sealed class DocxWriter
    {
        private readonly Document document;
        private readonly List<List> lists = new List<List>();
        private readonly Dictionary<string, string> bookmarkIds = new Dictionary<string, string>();
        private int nextId;
        private bool inFieldCode;

        private DocxWriter(Document document)
        {
            this.document = document;
        }

        /// <summary>
        /// Writes the document at the stream's current position.
        /// </summary>
        internal static void Write(Document document, Stream stream)
        {
            MemoryStream buffer = new MemoryStream();
            WordprocessingDocumentType type = document.Macros == null ? WordprocessingDocumentType.Document : WordprocessingDocumentType.MacroEnabledDocument;
            using (WordprocessingDocument package = WordprocessingDocument.Create(buffer, type))
            {
                new DocxWriter(document).WritePackage(package);
            }
            buffer.Position = 0;
            buffer.CopyTo(stream);
        }

        private void WritePackage(WordprocessingDocument package)
        {
            BuiltInDocumentProperties properties = document.BuiltInDocumentProperties;
            package.PackageProperties.Creator = properties.Author;
            package.PackageProperties.LastModifiedBy = properties.LastSavedBy;
            // Only the author, last-saved-by and modified time are written to the package, while
            // Aspose.Words writes the document's other built-in properties too.
            if (properties.LastSavedTime != default(System.DateTime))
            {
                package.PackageProperties.Modified = properties.LastSavedTime;
            }
            MainDocumentPart main = package.AddMainDocumentPart();
            W.Body body = new W.Body();
            WriteChildren(document, body);
            main.Document = new W.Document(body);
            W.Styles styles = new W.Styles();
            foreach (Style style in document.Styles)
            {
                W.Style element = new W.Style(new W.StyleName { Val = style.Name }) { StyleId = GetStyleId(style.Name) };
                element.Type = style.Type == StyleType.Paragraph ? W.StyleValues.Paragraph : W.StyleValues.Character;
                if (style.ParagraphFormat != null)
                {
                    element.Default = styles.Elements<W.Style>().All(s => s.Type.Value != W.StyleValues.Paragraph);
                    element.Append(WriteParagraphFormat(style.ParagraphFormat, new W.StyleParagraphProperties()));
                }
                element.Append(WriteFont(style.Font, new W.StyleRunProperties()));
                styles.Append(element);
            }
            main.AddNewPart<StyleDefinitionsPart>().Styles = styles;
            if (lists.Count > 0)
            {
                main.AddNewPart<NumberingDefinitionsPart>().Numbering = WriteLists();
            }
            if (document.AttachedSchemas.Count > 0)
            {
                main.AddNewPart<DocumentSettingsPart>().Settings = new W.Settings(document.AttachedSchemas.Select(s => new W.AttachedSchema { Val = s }));
            }
            if (document.Macros != null)
            {
                main.AddNewPart<VbaProjectPart>().FeedData(new MemoryStream(document.Macros));
            }
        }

        private W.Numbering WriteLists()
        {
            W.Numbering numbering = new W.Numbering();
            for (int i = 0; i < lists.Count; i++)
            {
                W.AbstractNum definition = new W.AbstractNum { AbstractNumberId = i };
                ListLevel[] levels = lists[i].ListLevels;
                for (int j = 0; j < levels.Length; j++)
                {
                    string indent = (720 * (j + 1)).ToString(CultureInfo.InvariantCulture);
                    // Every level is written with start 1, a left indent of 720 twips per level
                    // and a 360-twip hanging indent, whatever the list held; level index 1 gives
                    // 1440 twips. Aspose.Words writes each level's own start and indents.
                    definition.Append(new W.Level(
                        new W.StartNumberingValue { Val = 1 },
                        new W.NumberingFormat { Val = new W.NumberFormatValues(levels[j].Format) },
                        new W.LevelText { Val = levels[j].Text },
                        new W.PreviousParagraphProperties(new W.Indentation { Left = indent, Hanging = "360" })) { LevelIndex = j });
                }
                numbering.Append(definition);
            }
            for (int i = 0; i < lists.Count; i++)
            {
                numbering.Append(new W.NumberingInstance(new W.AbstractNumId { Val = i }) { NumberID = i + 1 });
            }
            return numbering;
        }

        private void WriteChildren(CompositeNode node, OpenXmlElement target)
        {
            for (Node child = node.FirstChild; child != null; child = child.NextSibling)
            {
                WriteNode(child, target);
            }
        }

        private void WriteNode(Node node, OpenXmlElement target)
        {
            CustomXmlMarkup markup = node as CustomXmlMarkup;
            switch (node.NodeType)
            {
                case NodeType.Paragraph:
                    Paragraph paragraph = (Paragraph)node;
                    W.ParagraphProperties properties = WriteParagraphFormat(paragraph.ParagraphFormat, new W.ParagraphProperties());
                    if (paragraph.IsListItem)
                    {
                        if (!lists.Contains(paragraph.ListFormat.List))
                        {
                            lists.Add(paragraph.ListFormat.List);
                        }
                        properties.NumberingProperties = new W.NumberingProperties(
                            new W.NumberingLevelReference { Val = paragraph.ListFormat.ListLevelNumber },
                            new W.NumberingId { Val = lists.IndexOf(paragraph.ListFormat.List) + 1 });
                    }
                    WriteChildren(paragraph, target.AppendChild(new W.Paragraph(properties)));
                    break;
                case NodeType.Run:
                    WriteRun((Run)node, target);
                    break;
                case NodeType.Table:
                    int columns = ((CompositeNode)node).GetChildNodes(NodeType.Row, true)
                        .Select(r => ((CompositeNode)r).GetChildNodes(NodeType.Cell, true).Count).DefaultIfEmpty(0).Max();
                    // Every table is written at full width (5000 fiftieths of a percent) with
                    // single borders on all sides and inside, and with one empty grid column per
                    // cell of its widest row, whereas Aspose.Words writes the table's own widths
                    // and borders.
                    W.Table table = new W.Table(
                        new W.TableProperties(
                            new W.TableWidth { Type = W.TableWidthUnitValues.Pct, Width = "5000" },
                            new W.TableBorders(new W.TopBorder { Val = W.BorderValues.Single }, new W.LeftBorder { Val = W.BorderValues.Single },
                                new W.BottomBorder { Val = W.BorderValues.Single }, new W.RightBorder { Val = W.BorderValues.Single },
                                new W.InsideHorizontalBorder { Val = W.BorderValues.Single }, new W.InsideVerticalBorder { Val = W.BorderValues.Single })),
                        new W.TableGrid(Enumerable.Range(0, columns).Select(i => new W.GridColumn())));
                    WriteChildren((CompositeNode)node, target.AppendChild(table));
                    break;
                case NodeType.Row:
                    WriteChildren((CompositeNode)node, target.AppendChild(new W.TableRow()));
                    break;
                case NodeType.Cell:
                    W.TableCell cell = target.AppendChild(new W.TableCell());
                    WriteChildren((CompositeNode)node, cell);
                    if (!(cell.LastChild is W.Paragraph))
                    {
                        // A cell must end with a paragraph.
                        cell.AppendChild(new W.Paragraph());
                    }
                    break;
                case NodeType.CustomXmlMarkup:
                    W.CustomXmlElement element = markup.Level == MarkupLevel.Block ? new W.CustomXmlBlock() : markup.Level == MarkupLevel.Row ? new W.CustomXmlRow()
                        : markup.Level == MarkupLevel.Cell ? (W.CustomXmlElement)new W.CustomXmlCell() : new W.CustomXmlRun();
                    element.Element = markup.Element;
                    element.AppendChild(new W.CustomXmlProperties(markup.Properties.Select(p => new W.CustomXmlAttribute { Name = p.Name, Uri = p.Uri, Val = p.Value })));
                    WriteChildren(markup, target.AppendChild(element));
                    break;
                case NodeType.SmartTag:
                    // Only the element name is written on the smart tag, while Aspose.Words also
                    // writes its URI and properties.
                    OpenXmlUnknownElement tag = new OpenXmlUnknownElement("w", "smartTag", DocxReader.WordNamespace);
                    tag.SetAttribute(new OpenXmlAttribute("w", "element", DocxReader.WordNamespace, ((SmartTag)node).Element));
                    WriteChildren((CompositeNode)node, target.AppendChild(tag));
                    break;
                case NodeType.BookmarkStart:
                    string name = ((BookmarkStart)node).Name;
                    bookmarkIds[name] = NextId();
                    target.AppendChild(new W.BookmarkStart { Id = bookmarkIds[name], Name = name });
                    break;
                case NodeType.BookmarkEnd:
                    string id;
                    if (bookmarkIds.TryGetValue(((BookmarkEnd)node).Name, out id))
                    {
                        target.AppendChild(new W.BookmarkEnd { Id = id });
                    }
                    break;
                case NodeType.FieldStart:
                case NodeType.FieldSeparator:
                case NodeType.FieldEnd:
                    inFieldCode = node is FieldStart;
                    W.FieldCharValues kind = node is FieldStart ? W.FieldCharValues.Begin : node is FieldEnd ? W.FieldCharValues.End : W.FieldCharValues.Separate;
                    target.AppendChild(new W.Run(new W.FieldChar { FieldCharType = kind }));
                    break;
            }
        }

        private void WriteRun(Run run, OpenXmlElement target)
        {
            if (run.RevisionAuthor != null)
            {
                W.RunTrackChangeType revision = run.IsDeleteRevision ? (W.RunTrackChangeType)new W.DeletedRun() : new W.InsertedRun();
                revision.Author = run.RevisionAuthor;
                revision.Id = NextId();
                target = target.AppendChild(revision);
            }
            W.Run element = new W.Run(WriteFont(run.Font, new W.RunProperties()));
            string[] lines = run.Text.Split('\n');
            for (int i = 0; i < lines.Length; i++)
            {
                string[] pieces = lines[i].Split('\t');
                for (int j = 0; j < pieces.Length; j++)
                {
                    if (pieces[j].Length > 0)
                    {
                        OpenXmlLeafTextElement text = inFieldCode ? new W.FieldCode() : run.IsDeleteRevision && run.RevisionAuthor != null ? new W.DeletedText() : (OpenXmlLeafTextElement)new W.Text();
                        text.Text = pieces[j];
                        text.SetAttribute(new OpenXmlAttribute("xml", "space", "http://www.w3.org/XML/1998/namespace", "preserve"));
                        element.AppendChild(text);
                    }
                    if (j < pieces.Length - 1)
                    {
                        element.AppendChild(new W.TabChar());
                    }
                }
                if (i < lines.Length - 1)
                {
                    element.AppendChild(new W.Break());
                }
            }
            target.AppendChild(element);
        }

        private static T WriteFont<T>(Font font, T properties) where T : OpenXmlCompositeElement
        {
            if (font.StyleName.Length > 0 && properties is W.RunProperties)
            {
                properties.AppendChild(new W.RunStyle { Val = GetStyleId(font.StyleName) });
            }
            if (font.Name.Length > 0)
            {
                properties.AppendChild(new W.RunFonts { Ascii = font.Name, HighAnsi = font.Name });
            }
            if (font.Bold)
            {
                properties.AppendChild(new W.Bold());
            }
            if (font.Italic)
            {
                properties.AppendChild(new W.Italic());
            }
            if (font.StrikeThrough)
            {
                properties.AppendChild(new W.Strike());
            }
            if (!font.Color.IsEmpty)
            {
                properties.AppendChild(new W.Color { Val = (font.Color.ToArgb() & 0xFFFFFF).ToString("X6", CultureInfo.InvariantCulture) });
            }
            if (font.Size > 0)
            {
                properties.AppendChild(new W.FontSize { Val = (font.Size * 2).ToString(CultureInfo.InvariantCulture) });
            }
            if (font.Underline != Underline.None)
            {
                properties.AppendChild(new W.Underline { Val = font.Underline == Underline.Double ? W.UnderlineValues.Double : W.UnderlineValues.Single });
            }
            return properties;
        }

        private static T WriteParagraphFormat<T>(ParagraphFormat format, T properties) where T : OpenXmlCompositeElement
        {
            if (format.StyleName.Length > 0)
            {
                properties.AppendChild(new W.ParagraphStyleId { Val = GetStyleId(format.StyleName) });
            }
            if (format.KeepWithNext)
            {
                properties.AppendChild(new W.KeepNext());
            }
            if (format.KeepTogether)
            {
                properties.AppendChild(new W.KeepLines());
            }
            if (format.WidowControl)
            {
                properties.AppendChild(new W.WidowControl());
            }
            if (format.SpaceBefore != 0 || format.SpaceAfter != 0 || format.LineSpacing != 0)
            {
                W.SpacingBetweenLines spacing = properties.AppendChild(new W.SpacingBetweenLines { Before = Twips(format.SpaceBefore), After = Twips(format.SpaceAfter) });
                if (format.LineSpacing > 0)
                {
                    spacing.Line = Twips(format.LineSpacing);
                }
            }
            if (format.LeftIndent != 0 || format.RightIndent != 0)
            {
                properties.AppendChild(new W.Indentation { Left = Twips(format.LeftIndent), Right = Twips(format.RightIndent) });
            }
            if (format.Alignment != ParagraphAlignment.Left)
            {
                properties.AppendChild(new W.Justification { Val = format.Alignment == ParagraphAlignment.Center ? W.JustificationValues.Center
                    : format.Alignment == ParagraphAlignment.Right ? W.JustificationValues.Right : W.JustificationValues.Both });
            }
            return properties;
        }

        private static string GetStyleId(string name)
        {
            return name.Replace(" ", string.Empty);
        }

        private static string Twips(double points)
        {
            return ((int)System.Math.Round(points * 20)).ToString(CultureInfo.InvariantCulture);
        }

        private string NextId()
        {
            return (nextId++).ToString(CultureInfo.InvariantCulture);
        }
    }
}
