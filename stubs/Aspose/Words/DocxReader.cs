// Stand-in for Aspose.Words (not used: paid licence): reads a DOCX package (through
// DocumentFormat.OpenXml), HTML (through HtmlReader) or plain text into the in-memory node tree.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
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
    /// Fills an empty document from a DOCX package, from HTML (text starting with "&lt;") or from
    /// plain text (one paragraph a line).
    /// Paragraphs, runs, tables, lists, styles, bookmarks, fields, custom XML markup, smart tags
    /// and tracked insertions and deletions are kept; pictures, headers and footers are not.
    /// </summary>
    internal sealed class DocxReader
    {
        internal const string WordNamespace = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";

        private readonly Document document;
        private readonly Dictionary<string, string> styleNames = new Dictionary<string, string>();
        private readonly Dictionary<string, List> lists = new Dictionary<string, List>();
        private readonly Dictionary<string, string> bookmarkNames = new Dictionary<string, string>();
        private FieldStart typelessStart;
        private string revisionAuthor;
        private bool deleteRevision;

        private DocxReader(Document document)
        {
            this.document = document;
        }

        /// <summary>
        /// Reads the stream from its current position into the document.
        /// </summary>
        internal static void Read(Document document, Stream stream)
        {
            MemoryStream copy = new MemoryStream();
            stream.CopyTo(copy);
            copy.Position = 0;
            // Only a ZIP package is taken as DOCX; formats that Aspose.Words itself loads, such as
            // DOC, RTF or ODT, are not recognized here and go on to the HTML or plain-text path.
            if (copy.ReadByte() == 'P' && copy.ReadByte() == 'K')
            {
                copy.Position = 0;
                using (WordprocessingDocument package = WordprocessingDocument.Open(copy, false))
                {
                    new DocxReader(document).ReadPackage(package);
                }
                return;
            }
            copy.Position = 0;
            string content = new StreamReader(copy, Encoding.UTF8, true).ReadToEnd();
            if (content.TrimStart().StartsWith("<", StringComparison.Ordinal))
            {
                HtmlReader.Read(document, content);
                return;
            }
            using (StringReader reader = new StringReader(content))
            {
                for (string line = reader.ReadLine(); line != null; line = reader.ReadLine())
                {
                    Paragraph paragraph = new Paragraph(document);
                    paragraph.AppendChild(new Run(document, line));
                    document.AppendChild(paragraph);
                }
            }
        }

        private void ReadPackage(WordprocessingDocument package)
        {
            MainDocumentPart main = package.MainDocumentPart;
            BuiltInDocumentProperties properties = document.BuiltInDocumentProperties;
            // Only the author, last-saved-by and last-saved time are copied from the package
            // properties, while Aspose.Words also loads the other built-in properties, such as
            // title and subject.
            properties.Author = package.PackageProperties.Creator;
            properties.LastSavedBy = package.PackageProperties.LastModifiedBy;
            properties.LastSavedTime = package.PackageProperties.Modified ?? default(DateTime);
            if (main.StyleDefinitionsPart != null)
            {
                ReadStyles(main.StyleDefinitionsPart.Styles.Elements<W.Style>().ToList());
            }
            if (main.NumberingDefinitionsPart != null)
            {
                ReadLists(main.NumberingDefinitionsPart.Numbering);
            }
            if (main.DocumentSettingsPart != null)
            {
                document.AttachedSchemas.AddRange(main.DocumentSettingsPart.Settings.Elements<W.AttachedSchema>().Select(s => s.Val.Value));
            }
            if (main.VbaProjectPart != null)
            {
                using (Stream vba = main.VbaProjectPart.GetStream())
                {
                    MemoryStream bytes = new MemoryStream();
                    vba.CopyTo(bytes);
                    document.Macros = bytes.ToArray();
                }
            }
            ReadChildren(main.Document.Body, document);
        }

        private void ReadStyles(List<W.Style> styles)
        {
            foreach (W.Style style in styles.Where(s => s.StyleId != null))
            {
                styleNames[style.StyleId.Value] = style.StyleName != null ? style.StyleName.Val.Value : style.StyleId.Value;
            }
            foreach (W.Style style in styles.Where(s => s.StyleId != null && s.Type != null))
            {
                bool paragraphStyle = style.Type.Value == W.StyleValues.Paragraph;
                if (paragraphStyle || style.Type.Value == W.StyleValues.Character)
                {
                    Style added = document.Styles.Add(paragraphStyle ? StyleType.Paragraph : StyleType.Character, styleNames[style.StyleId.Value]);
                    ReadFont(style.StyleRunProperties, added.Font);
                    if (paragraphStyle)
                    {
                        ReadParagraphFormat(style.StyleParagraphProperties, added.ParagraphFormat);
                    }
                }
            }
        }

        private void ReadLists(W.Numbering numbering)
        {
            foreach (W.NumberingInstance instance in numbering.Elements<W.NumberingInstance>())
            {
                W.AbstractNum definition = numbering.Elements<W.AbstractNum>()
                    .FirstOrDefault(a => a.AbstractNumberId.Value == instance.AbstractNumId.Val.Value);
                if (definition != null)
                {
                    // Each list level keeps just its number format and level text. The start
                    // value, indents and alignment that Aspose.Words keeps on a ListLevel are
                    // dropped here.
                    ListLevel[] levels = definition.Elements<W.Level>().Select(l => new ListLevel(
                        l.NumberingFormat != null ? l.NumberingFormat.Val.InnerText : "decimal",
                        l.LevelText != null ? l.LevelText.Val.Value : string.Empty)).ToArray();
                    lists[instance.NumberID.Value.ToString(CultureInfo.InvariantCulture)] = document.Lists.Add(levels);
                }
            }
        }

        private void ReadChildren(OpenXmlElement element, CompositeNode target)
        {
            foreach (OpenXmlElement child in element.ChildElements)
            {
                ReadElement(child, target);
            }
        }

        /// <summary>
        /// Hyperlinks and content controls fall to the last branch, so only their content is kept,
        /// while Aspose.Words loads them as HYPERLINK fields and StructuredDocumentTag nodes.
        /// </summary>
        private void ReadElement(OpenXmlElement element, CompositeNode target)
        {
            W.CustomXmlElement markup = element as W.CustomXmlElement;
            if (element is W.Paragraph)
            {
                Paragraph paragraph = (Paragraph)target.AppendChild(new Paragraph(document));
                ReadParagraphFormat(((W.Paragraph)element).ParagraphProperties, paragraph.ParagraphFormat);
                W.NumberingProperties numbering = element.Descendants<W.NumberingProperties>().FirstOrDefault();
                if (numbering != null && numbering.NumberingId != null && lists.ContainsKey(numbering.NumberingId.Val.ToString()))
                {
                    paragraph.ListFormat.List = lists[numbering.NumberingId.Val.ToString()];
                    paragraph.ListFormat.ListLevelNumber = numbering.NumberingLevelReference != null ? numbering.NumberingLevelReference.Val.Value : 0;
                }
                ReadChildren(element, paragraph);
            }
            else if (element is W.Run)
            {
                ReadRun((W.Run)element, target);
            }
            else if (element is W.InsertedRun || element is W.DeletedRun || element is W.MoveToRun || element is W.MoveFromRun)
            {
                string author = revisionAuthor;
                bool deleted = deleteRevision;
                revisionAuthor = GetAttribute(element, "author") ?? string.Empty;
                deleteRevision = element is W.DeletedRun || element is W.MoveFromRun;
                ReadChildren(element, target);
                revisionAuthor = author;
                deleteRevision = deleted;
            }
            else if (element is W.Table || element is W.TableRow || element is W.TableCell)
            {
                // Table, row and cell properties such as widths and borders are not read, unlike
                // Aspose.Words, which keeps them on the Table, Row and Cell nodes.
                CompositeNode node = element is W.Table ? new Table(document) : element is W.TableRow ? (CompositeNode)new Row(document) : new Cell(document);
                ReadChildren(element, target.AppendChild(node) as CompositeNode);
            }
            else if (markup != null)
            {
                MarkupLevel level = markup is W.CustomXmlBlock ? MarkupLevel.Block : markup is W.CustomXmlRow ? MarkupLevel.Row
                    : markup is W.CustomXmlCell ? MarkupLevel.Cell : MarkupLevel.Inline;
                CustomXmlMarkup node = new CustomXmlMarkup(document, level) { Element = markup.Element.Value };
                if (markup.CustomXmlProperties != null)
                {
                    foreach (W.CustomXmlAttribute attribute in markup.CustomXmlProperties.Elements<W.CustomXmlAttribute>())
                    {
                        node.Properties.Add(new CustomXmlProperty(attribute.Name.Value, attribute.Uri != null ? attribute.Uri.Value : string.Empty, attribute.Val.Value));
                    }
                }
                ReadChildren(element, (CompositeNode)target.AppendChild(node));
            }
            else if (element.LocalName == "smartTag")
            {
                // The package reader does not know smart tags, so their content is parsed again
                // inside a paragraph.
                SmartTag tag = (SmartTag)target.AppendChild(new SmartTag(document, GetAttribute(element, "element")));
                // Only the element name is kept on the smart tag; its URI and properties, which
                // Aspose.Words keeps on SmartTag, are dropped.
                ReadChildren(new W.Paragraph("<w:p xmlns:w=\"" + WordNamespace + "\">" + element.InnerXml + "</w:p>"), tag);
            }
            else if (element is W.BookmarkStart)
            {
                W.BookmarkStart start = (W.BookmarkStart)element;
                bookmarkNames[start.Id.Value] = start.Name.Value;
                target.AppendChild(new BookmarkStart(document, start.Name.Value));
            }
            else if (element is W.BookmarkEnd)
            {
                string name;
                if (bookmarkNames.TryGetValue(((W.BookmarkEnd)element).Id.Value, out name))
                {
                    target.AppendChild(new BookmarkEnd(document, name));
                }
            }
            else if (element is W.SimpleField)
            {
                string code = ((W.SimpleField)element).Instruction.Value;
                target.AppendChild(new FieldStart(document) { FieldType = GetFieldType(code) });
                target.AppendChild(new Run(document, code));
                target.AppendChild(new FieldSeparator(document));
                ReadChildren(element, target);
                target.AppendChild(new FieldEnd(document));
            }
            else if (!(element is W.ParagraphProperties || element is W.TableProperties))
            {
                // Hyperlinks, content controls and other wrappers: their content is kept.
                ReadChildren(element, target);
            }
        }

        private void ReadRun(W.Run element, CompositeNode target)
        {
            W.RunProperties font = element.RunProperties;
            StringBuilder text = new StringBuilder();
            foreach (OpenXmlElement child in element.ChildElements)
            {
                if (child is W.Text || child is W.DeletedText || child is W.FieldCode || child is W.DeletedFieldCode)
                {
                    text.Append(child.InnerText);
                    if (typelessStart != null && (child is W.FieldCode || child is W.DeletedFieldCode))
                    {
                        typelessStart.FieldType = GetFieldType(child.InnerText);
                        typelessStart = null;
                    }
                }
                else if (child is W.TabChar)
                {
                    text.Append('\t');
                }
                else if (child is W.Break || child is W.CarriageReturn)
                {
                    text.Append('\n');
                }
                else if (child is W.FieldChar)
                {
                    AppendRun(target, text, font);
                    W.FieldCharValues kind = ((W.FieldChar)child).FieldCharType.Value;
                    if (kind == W.FieldCharValues.Begin)
                    {
                        typelessStart = (FieldStart)target.AppendChild(new FieldStart(document));
                    }
                    else
                    {
                        target.AppendChild(kind == W.FieldCharValues.Separate ? (Node)new FieldSeparator(document) : new FieldEnd(document));
                    }
                }
            }
            AppendRun(target, text, font);
        }

        private void AppendRun(CompositeNode target, StringBuilder text, W.RunProperties font)
        {
            if (text.Length > 0)
            {
                Run run = new Run(document, text.ToString()) { RevisionAuthor = revisionAuthor, IsDeleteRevision = deleteRevision };
                ReadFont(font, run.Font);
                target.AppendChild(run);
                text.Clear();
            }
        }

        /// <summary>
        /// Only TOC and HYPERLINK get their own type and every other code gives FieldOther, whereas
        /// Aspose.Words sets the matching FieldType, for example FieldDate for a DATE field.
        /// </summary>
        private static FieldType GetFieldType(string code)
        {
            string word = code.Trim().Split(' ')[0].ToUpperInvariant();
            return word == "TOC" ? FieldType.FieldTOC : word == "HYPERLINK" ? FieldType.FieldHyperlink : FieldType.FieldOther;
        }

        private void ReadFont(OpenXmlElement properties, Font font)
        {
            if (properties == null)
            {
                return;
            }
            font.Bold = IsOn(properties.GetFirstChild<W.Bold>());
            font.Italic = IsOn(properties.GetFirstChild<W.Italic>());
            font.StrikeThrough = IsOn(properties.GetFirstChild<W.Strike>());
            W.Underline underline = properties.GetFirstChild<W.Underline>();
            if (underline != null && underline.Val != null)
            {
                font.Underline = underline.Val.Value == W.UnderlineValues.None ? Underline.None
                    : underline.Val.Value == W.UnderlineValues.Double ? Underline.Double : Underline.Single;
            }
            W.Color color = properties.GetFirstChild<W.Color>();
            if (color != null && color.Val != null && color.Val.Value != "auto")
            {
                font.Color = Color.FromArgb(unchecked((int)0xFF000000) | int.Parse(color.Val.Value, NumberStyles.HexNumber, CultureInfo.InvariantCulture));
            }
            W.FontSize size = properties.GetFirstChild<W.FontSize>();
            if (size != null)
            {
                font.Size = double.Parse(size.Val.Value, CultureInfo.InvariantCulture) / 2;
            }
            W.RunFonts fonts = properties.GetFirstChild<W.RunFonts>();
            if (fonts != null && fonts.Ascii != null)
            {
                font.Name = fonts.Ascii.Value;
            }
            W.RunStyle style = properties.GetFirstChild<W.RunStyle>();
            if (style != null)
            {
                font.StyleName = GetStyleName(style.Val.Value);
            }
        }

        private void ReadParagraphFormat(OpenXmlElement properties, ParagraphFormat format)
        {
            if (properties == null)
            {
                return;
            }
            W.ParagraphStyleId style = properties.GetFirstChild<W.ParagraphStyleId>();
            if (style != null)
            {
                format.StyleName = GetStyleName(style.Val.Value);
            }
            format.KeepWithNext = IsOn(properties.GetFirstChild<W.KeepNext>());
            format.KeepTogether = IsOn(properties.GetFirstChild<W.KeepLines>());
            format.WidowControl = IsOn(properties.GetFirstChild<W.WidowControl>());
            W.SpacingBetweenLines spacing = properties.GetFirstChild<W.SpacingBetweenLines>();
            if (spacing != null)
            {
                format.SpaceBefore = Points(spacing.Before);
                format.SpaceAfter = Points(spacing.After);
                format.LineSpacing = Points(spacing.Line);
            }
            W.Indentation indentation = properties.GetFirstChild<W.Indentation>();
            if (indentation != null)
            {
                format.LeftIndent = Points(indentation.Left ?? indentation.Start);
                format.RightIndent = Points(indentation.Right ?? indentation.End);
            }
            W.Justification justification = properties.GetFirstChild<W.Justification>();
            if (justification != null)
            {
                W.JustificationValues value = justification.Val.Value;
                format.Alignment = value == W.JustificationValues.Center ? ParagraphAlignment.Center
                    : value == W.JustificationValues.Right || value == W.JustificationValues.End ? ParagraphAlignment.Right
                    : value == W.JustificationValues.Both ? ParagraphAlignment.Justify : ParagraphAlignment.Left;
            }
        }

        /// <summary>
        /// The name of the style with the id; empty when the package has no such style.
        /// </summary>
        private string GetStyleName(string styleId)
        {
            string name;
            return styleNames.TryGetValue(styleId, out name) && document.Styles[name] != null ? name : string.Empty;
        }

        private static string GetAttribute(OpenXmlElement element, string name)
        {
            return element.GetAttributes().FirstOrDefault(a => a.LocalName == name).Value;
        }

        private static bool IsOn(W.OnOffType element)
        {
            return element != null && (element.Val == null || element.Val.Value);
        }

        private static double Points(StringValue twips)
        {
            return twips == null ? 0 : double.Parse(twips.Value, CultureInfo.InvariantCulture) / 20;
        }
    }
}
