// Stand-in for Aspose.Slides (not used: paid licence): a presentation converted to PDF.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml.Packaging;
using UglyToad.PdfPig.Core;
using UglyToad.PdfPig.Fonts.Standard14Fonts;
using UglyToad.PdfPig.Writer;
using A = DocumentFormat.OpenXml.Drawing;

namespace Aspose.Slides
{
    /// <summary>
    /// A presentation read from a stream: the text of its slides, in slide order (PPTX only).
    /// </summary>
    public sealed class Presentation
    {
        private const double EmuPerPoint = 12700;
        private readonly List<string[]> _slides = new List<string[]>();
        private readonly double _width = 720;
        private readonly double _height = 540;

        /// <summary>
        /// Reads the presentation from the start of a seekable stream; the stream stays open.
        /// </summary>
        /// <param name="stream">The presentation's content.</param>
        public Presentation(Stream stream)
        {
            stream.Position = 0;
            using (PresentationDocument package = PresentationDocument.Open(stream, false))
            {
                PresentationPart part = package.PresentationPart;
                if (part.Presentation.SlideSize != null)
                {
                    _width = part.Presentation.SlideSize.Cx / EmuPerPoint;
                    _height = part.Presentation.SlideSize.Cy / EmuPerPoint;
                }
                foreach (DocumentFormat.OpenXml.Presentation.SlideId id in part.Presentation.SlideIdList.Elements<DocumentFormat.OpenXml.Presentation.SlideId>())
                {
                    SlidePart slide = (SlidePart)part.GetPartById(id.RelationshipId);
                    _slides.Add(slide.Slide.Descendants<A.Paragraph>()
                        .Select(p => string.Concat(p.Descendants<A.Text>().Select(t => t.Text)))
                        .Where(text => text.Length > 0).ToArray());
                }
            }
        }

        /// <summary>
        /// Writes the presentation as PDF: one page of the slide's size per slide, each text paragraph on a line.
        /// </summary>
        /// <param name="stream">The output.</param>
        /// <param name="format">The format.</param>
        public void Save(Stream stream, Export.SaveFormat format)
        {
            PdfDocumentBuilder builder = new PdfDocumentBuilder();
            PdfDocumentBuilder.AddedFont font = builder.AddStandard14Font(Standard14Font.Helvetica);
            foreach (string[] lines in _slides)
            {
                PdfPageBuilder page = builder.AddPage(_width, _height);
                for (int i = 0; i < lines.Length; i++)
                {
                    page.AddText(lines[i], 14, new PdfPoint(36, _height - 50 - 20 * i), font);
                }
            }
            byte[] pdf = builder.Build();
            stream.Write(pdf, 0, pdf.Length);
        }
    }
}
