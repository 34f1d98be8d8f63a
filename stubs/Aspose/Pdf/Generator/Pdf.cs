// Stand-in for Aspose.Pdf.Generator (not used: paid licence): a PDF built from sections of text.
using System;
using System.Collections.Generic;
using System.IO;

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
            throw new NotImplementedException("issue 5");
        }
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
