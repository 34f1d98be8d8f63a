// Stand-in for Aspose.Words (not used: paid licence): lays the text of a document out on PDF
// pages and writes them through PDFsharp.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;

namespace Aspose.Words
{
    /// <summary>
    /// The pages of a document as one text flow: each paragraph (table cells' ones included, in
    /// document order) is wrapped into lines of one font on A4 pages; each bookmark gets the box
    /// its text covers on the page where it starts.
    /// </summary>
    internal sealed class PdfLayout
    {
        private const double PageWidth = 595;
        private const double PageHeight = 842;
        private const double Margin = 72;
        private const double LineHeight = 14;

        private readonly XFont font;
        private readonly XGraphics measure;
        private readonly List<Line> lines = new List<Line>();
        private readonly List<Mark> marks = new List<Mark>();

        /// <summary>
        /// Lays the document out.
        /// </summary>
        internal PdfLayout(Document document)
        {
            if (GlobalFontSettings.FontResolver == null && GlobalFontSettings.FallbackFontResolver == null)
            {
                GlobalFontSettings.FallbackFontResolver = new PdfSharp.Snippets.Font.FailsafeFontResolver();
            }
            font = new XFont("Arial", 11);
            measure = XGraphics.CreateMeasureContext(new XSize(PageWidth, PageHeight), XGraphicsUnit.Point, XPageDirection.Downwards);
            foreach (Paragraph paragraph in document.GetChildNodes(NodeType.Paragraph, true))
            {
                LayOut(paragraph);
            }
        }

        /// <summary>
        /// Writes the pages as PDF at the stream's current position, with one outline entry per
        /// bookmark when outlineLevel is above 0 (entries have no parents, so every level above 0
        /// puts them at the top of the outline).
        /// </summary>
        internal void Write(Stream stream, int outlineLevel)
        {
            using (PdfDocument pdf = new PdfDocument())
            {
                int pageCount = lines.Count == 0 ? 1 : lines.Max(l => l.Page) + 1;
                for (int i = 0; i < pageCount; i++)
                {
                    PdfPage page = pdf.AddPage();
                    page.Width = XUnit.FromPoint(PageWidth);
                    page.Height = XUnit.FromPoint(PageHeight);
                    using (XGraphics graphics = XGraphics.FromPdfPage(page))
                    {
                        foreach (Line line in lines.Where(l => l.Page == i))
                        {
                            graphics.DrawString(line.Text, font, XBrushes.Black, Margin, line.Top + font.Size);
                        }
                    }
                }
                foreach (Mark mark in outlineLevel > 0 ? marks : new List<Mark>())
                {
                    PdfOutline outline = pdf.Outlines.Add(mark.Name, pdf.Pages[mark.Page], true);
                    outline.PageDestinationType = PdfPageDestinationType.FitR;
                    outline.Left = mark.Left;
                    outline.Right = mark.Right;
                    outline.Top = PageHeight - mark.Top;
                    outline.Bottom = PageHeight - mark.Bottom;
                }
                pdf.Save(stream, false);
            }
        }

        private void LayOut(Paragraph paragraph)
        {
            StringBuilder text = new StringBuilder();
            List<KeyValuePair<string, int>> starts = new List<KeyValuePair<string, int>>();
            Dictionary<string, int> ends = new Dictionary<string, int>();
            foreach (Node node in paragraph.GetChildNodes(NodeType.Any, true))
            {
                if (node is Run)
                {
                    text.Append(Regex.Replace(((Run)node).Text, @"\s", " "));
                }
                else if (node is BookmarkStart)
                {
                    starts.Add(new KeyValuePair<string, int>(((BookmarkStart)node).Name, text.Length));
                }
                else if (node is BookmarkEnd)
                {
                    ends[((BookmarkEnd)node).Name] = text.Length;
                }
            }
            string content = text.ToString();
            // Each line starts with a word; a line holds the words that fit in the width.
            List<int> lineStarts = new List<int> { 0 };
            int offset = 0;
            foreach (string word in Regex.Split(content, "(?<= )").Where(w => w.Length > 0))
            {
                int lineStart = lineStarts[lineStarts.Count - 1];
                if (offset > lineStart && Width(content.Substring(lineStart, offset + word.Length - lineStart).TrimEnd()) > PageWidth - 2 * Margin)
                {
                    lineStarts.Add(offset);
                }
                offset += word.Length;
            }
            int first = lines.Count;
            for (int i = 0; i < lineStarts.Count; i++)
            {
                Line previous = lines.LastOrDefault();
                bool newPage = previous != null && previous.Top + 2 * LineHeight > PageHeight - Margin;
                int end = i + 1 < lineStarts.Count ? lineStarts[i + 1] : content.Length;
                lines.Add(new Line
                {
                    Page = previous == null ? 0 : previous.Page + (newPage ? 1 : 0),
                    Top = previous == null || newPage ? Margin : previous.Top + LineHeight,
                    Start = lineStarts[i],
                    Text = content.Substring(lineStarts[i], end - lineStarts[i])
                });
            }
            foreach (KeyValuePair<string, int> start in starts)
            {
                int end;
                end = ends.TryGetValue(start.Key, out end) ? Math.Max(end, start.Value) : start.Value;
                Line from = lines[first + lineStarts.FindLastIndex(s => s <= start.Value)];
                Line to = lines[first + lineStarts.FindLastIndex(s => s <= Math.Max(start.Value, end - 1))];
                if (to.Page != from.Page)
                {
                    to = lines.Last(l => l.Page == from.Page);
                }
                marks.Add(new Mark
                {
                    Name = start.Key,
                    Page = from.Page,
                    Left = from == to ? Margin + Width(content.Substring(from.Start, start.Value - from.Start)) : Margin,
                    Right = from == to ? Margin + Width(content.Substring(from.Start, end - from.Start)) : PageWidth - Margin,
                    Top = from.Top,
                    Bottom = to.Top + LineHeight
                });
            }
        }

        private double Width(string text)
        {
            return measure.MeasureString(text, font).Width;
        }

        /// <summary>
        /// A line of text: its page, its top from the page's top, and where it starts in its
        /// paragraph's text.
        /// </summary>
        private sealed class Line
        {
            internal int Page;
            internal double Top;
            internal int Start;
            internal string Text;
        }

        /// <summary>
        /// A bookmark's box, in points from the page's top-left corner.
        /// </summary>
        private sealed class Mark
        {
            internal string Name;
            internal int Page;
            internal double Left;
            internal double Right;
            internal double Top;
            internal double Bottom;
        }
    }
}
