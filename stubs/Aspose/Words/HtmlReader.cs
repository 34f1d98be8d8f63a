// Stand-in for Aspose.Words (not used: paid licence): reads simple HTML (headings, paragraphs,
// lists, tables and their text) into the in-memory node tree.
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Aspose.Words.Lists;
using Aspose.Words.Tables;

namespace Aspose.Words
{
    /// <summary>
    /// Fills an empty document from HTML: p, div and h1-h6 give paragraphs (headings with the
    /// "Heading N" style), li list items of their ul or ol, table/tr/td/th tables; br breaks a
    /// line; the text of other elements goes to the paragraph around it, with its white space
    /// collapsed; head, script and style are skipped.
    /// </summary>
    internal sealed class HtmlReader
    {
        private static readonly Regex Token = new Regex(@"<!--.*?-->|<(/?)(\w*)[^>]*>|[^<]+", RegexOptions.Singleline);
        private static readonly Regex Block = new Regex("^(p|div|li|h[1-6])$");

        private readonly Document document;
        private readonly Stack<CompositeNode> containers = new Stack<CompositeNode>();
        private readonly Stack<List> lists = new Stack<List>();
        private readonly StringBuilder text = new StringBuilder();
        private Paragraph paragraph;
        private int skipped;

        private HtmlReader(Document document)
        {
            this.document = document;
            containers.Push(document);
        }

        /// <summary>
        /// Reads the HTML into the document.
        /// </summary>
        internal static void Read(Document document, string html)
        {
            HtmlReader reader = new HtmlReader(document);
            foreach (Match token in Token.Matches(html))
            {
                if (token.Value[0] != '<')
                {
                    reader.ReadText(token.Value);
                }
                else
                {
                    reader.ReadTag(token.Groups[2].Value.ToLowerInvariant(), token.Groups[1].Length > 0);
                }
            }
            reader.Flush();
        }

        private void ReadText(string value)
        {
            string piece = WebUtility.HtmlDecode(Regex.Replace(value, @"\s+", " "));
            if (text.Length == 0 || text[text.Length - 1] == '\n')
            {
                piece = piece.TrimStart(' ');
            }
            if (skipped == 0 && piece.Length > 0)
            {
                Open();
                text.Append(piece);
            }
        }

        private void ReadTag(string name, bool end)
        {
            bool list = name == "ul" || name == "ol";
            bool container = name == "table" || name == "tr" || name == "td" || name == "th";
            if (name == "head" || name == "script" || name == "style")
            {
                skipped += end ? -1 : 1;
            }
            else if (end)
            {
                if (list || container || Block.IsMatch(name))
                {
                    Flush();
                }
                if (list)
                {
                    lists.Pop();
                }
                else if (container)
                {
                    containers.Pop();
                }
            }
            else if (list)
            {
                Flush();
                lists.Push(document.Lists.Add(new[] { name == "ol" ? new ListLevel("decimal", "%1.") : new ListLevel("bullet", "\u2022") }));
            }
            else if (container)
            {
                Flush();
                CompositeNode node = name == "table" ? new Table(document) : name == "tr" ? (CompositeNode)new Row(document) : new Cell(document);
                containers.Push((CompositeNode)containers.Peek().AppendChild(node));
            }
            else if (name == "br" || Block.IsMatch(name))
            {
                Open();
                if (name == "br")
                {
                    text.Append('\n');
                }
                else if (name == "li")
                {
                    paragraph.ListFormat.List = lists.Count > 0 ? lists.Peek() : null;
                }
                else if (name[0] == 'h')
                {
                    paragraph.ParagraphFormat.StyleName = document.Styles.Add(StyleType.Paragraph, "Heading " + name[1]).Name;
                }
            }
        }

        /// <summary>
        /// Starts a paragraph in the current container unless one without text is open.
        /// </summary>
        private void Open()
        {
            if (paragraph == null || text.Length > 0)
            {
                Flush();
                paragraph = (Paragraph)containers.Peek().AppendChild(new Paragraph(document));
            }
        }

        /// <summary>
        /// Ends the open paragraph, giving it its text as one run.
        /// </summary>
        private void Flush()
        {
            string value = text.ToString().TrimEnd(' ');
            if (value.Length > 0)
            {
                paragraph.AppendChild(new Run(document, value));
            }
            text.Clear();
            paragraph = null;
        }
    }
}
