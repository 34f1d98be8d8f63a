// Stand-in for Aspose.Pdf.Generator (not used: paid licence): a PDF built from sections of text.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UglyToad.PdfPig.Content;
using UglyToad.PdfPig.Core;
using UglyToad.PdfPig.Fonts.Standard14Fonts;
using UglyToad.PdfPig.Writer;

namespace Aspose.Pdf.Generator
{
    /// <summary>
    /// A PDF to be generated from sections of paragraphs.
    /// </summary>
    public sealed class Pdf
    {
        /// <summary>
        /// Gets the page size and margins.
        /// </summary>
        public PageSetup PageSetup { get; } = new PageSetup();

        /// <summary>
        /// Gets the sections.
        /// </summary>
        public SectionCollection Sections { get; } = new SectionCollection();

        /// <summary>
        /// Generates the PDF into a stream.
        /// </summary>
        /// <param name="stream">The output.</param>
        public void Save(Stream stream)
        {
            using (PdfDocumentBuilder builder = new PdfDocumentBuilder())
            {
                PdfDocumentBuilder.AddedFont font = builder.AddStandard14Font(Standard14Font.Helvetica);
                PdfPageBuilder page = builder.AddPage(PageSetup.PageWidth, PageSetup.PageHeight);
                double y = PageSetup.PageHeight - TopMargin;
                foreach (Text text in Sections.Items.SelectMany(s => s.Paragraphs))
                {
                    double size = text.TextInfo.FontSize > 0 ? text.TextInfo.FontSize : DefaultFontSize;
                    double x = PageSetup.Margin.Left;
                    y -= size;
                    if (text.TextInfo.Alignment == AlignmentType.Center)
                    {
                        IReadOnlyList<Letter> letters = page.MeasureText(text.Content, size, new PdfPoint(0, 0), font);
                        double width = letters.Count == 0 ? 0 : letters[letters.Count - 1].EndBaseLine.X;
                        x += (PageSetup.PageWidth - PageSetup.Margin.Left - PageSetup.Margin.Right - width) / 2;
                    }
                    System.Drawing.Color color = text.TextInfo.Color == null ? System.Drawing.Color.Black : System.Drawing.ColorTranslator.FromHtml(text.TextInfo.Color.Name);
                    page.SetTextAndFillColor(color.R, color.G, color.B);
                    page.AddText(text.Content, size, new PdfPoint(x, y), font);
                    y -= size / 2 + text.Margin.Bottom;
                }
                byte[] content = builder.Build();
                stream.Write(content, 0, content.Length);
            }
        }

        private const double TopMargin = 72;

        private const double DefaultFontSize = 12;
    }

    /// <summary>
    /// Page size and margins, in points.
    /// </summary>
    public sealed class PageSetup
    {
        /// <summary>
        /// Gets the page margins.
        /// </summary>
        public MarginInfo Margin { get; } = new MarginInfo();

        /// <summary>
        /// Gets or sets the page width.
        /// </summary>
        public float PageWidth { get; set; }

        /// <summary>
        /// Gets or sets the page height.
        /// </summary>
        public float PageHeight { get; set; }
    }

    /// <summary>
    /// Margins, in points.
    /// </summary>
    public sealed class MarginInfo
    {
        /// <summary>
        /// Gets or sets the left margin.
        /// </summary>
        public float Left { get; set; }

        /// <summary>
        /// Gets or sets the right margin.
        /// </summary>
        public float Right { get; set; }

        /// <summary>
        /// Gets or sets the bottom margin.
        /// </summary>
        public float Bottom { get; set; }
    }

    /// <summary>
    /// The sections of a generated PDF, indexed from 0.
    /// </summary>
    public sealed class SectionCollection
    {
        private readonly List<Section> _sections = new List<Section>();

        internal IEnumerable<Section> Items
        {
            get
            {
                return _sections;
            }
        }

        /// <summary>
        /// Appends a new empty section.
        /// </summary>
        /// <returns>The section.</returns>
        public Section Add()
        {
            Section section = new Section();
            _sections.Add(section);
            return section;
        }

        /// <summary>
        /// Gets a section by its index, starting at 0.
        /// </summary>
        /// <param name="index">The index.</param>
        public Section this[int index]
        {
            get
            {
                return _sections[index];
            }
        }
    }

    /// <summary>
    /// A section: paragraphs in flow order.
    /// </summary>
    public sealed class Section
    {
        /// <summary>
        /// Gets the paragraphs.
        /// </summary>
        public List<Text> Paragraphs { get; } = new List<Text>();
    }
}
