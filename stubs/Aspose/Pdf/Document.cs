// Stand-in for Aspose.Pdf (not used: paid licence): a PDF document, its save formats and page rotations.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using PdfSharp.Pdf.IO;
using UglyToad.PdfPig.DocumentLayoutAnalysis.TextExtractor;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Aspose.Pdf
{
    /// <summary>
    /// A PDF document read from a stream or a file.
    /// </summary>
    public sealed class Document
    {
        private readonly byte[] _content;
        private UglyToad.PdfPig.PdfDocument _text;

        /// <summary>
        /// Reads the whole document from a stream, from its start whatever its position; the stream stays open.
        /// </summary>
        /// <param name="stream">The PDF content.</param>
        public Document(Stream stream) : this(ReadAll(stream))
        {
        }

        /// <summary>
        /// Reads the document from a file.
        /// </summary>
        /// <param name="fileName">The PDF file.</param>
        public Document(string fileName) : this(File.ReadAllBytes(fileName))
        {
        }

        private Document(byte[] content)
        {
            _content = content;
            PdfSharp.Pdf.PdfDocument pdf = PdfReader.Open(new MemoryStream(content), PdfDocumentOpenMode.Import);
            List<Page> pages = new List<Page>();
            for (int i = 0; i < pdf.PageCount; i++)
            {
                pages.Add(new Page(this, pdf.Pages[i], i + 1));
            }
            Pages = new PageCollection(pages);
        }

        /// <summary>
        /// Gets the pages, indexed from 1.
        /// </summary>
        public PageCollection Pages { get; }

        /// <summary>
        /// Writes the document as PDF.
        /// </summary>
        /// <param name="stream">The output.</param>
        public void Save(Stream stream)
        {
            Save(stream, SaveFormat.Pdf);
        }

        /// <summary>
        /// Writes the document in a format: PDF with every change made, or HTML holding the pages' text.
        /// </summary>
        /// <param name="stream">The output.</param>
        /// <param name="format">The format.</param>
        public void Save(Stream stream, SaveFormat format)
        {
            PdfSharp.Pdf.PdfDocument output = GetOutput();
            if (format == SaveFormat.Pdf)
            {
                output.Save(stream, false);
                return;
            }
            StringBuilder html = new StringBuilder("<!DOCTYPE html>\n<html><head><meta charset=\"utf-8\"></head><body>\n");
            foreach (string[] lines in GetLines(output))
            {
                html.Append("<div class=\"page\">\n");
                foreach (string line in lines)
                {
                    html.Append("<p>").Append(WebUtility.HtmlEncode(line)).Append("</p>\n");
                }
                html.Append("</div>\n");
            }
            byte[] bytes = Encoding.UTF8.GetBytes(html.Append("</body></html>\n").ToString());
            stream.Write(bytes, 0, bytes.Length);
        }

        /// <summary>
        /// Gives the document with every change made.
        /// </summary>
        private PdfSharp.Pdf.PdfDocument GetOutput()
        {
            // The changes are applied to a fresh copy of the document as read, so it can be saved again.
            PdfSharp.Pdf.PdfDocument output = PdfReader.Open(new MemoryStream(_content), PdfDocumentOpenMode.Modify);
            for (int i = 1; i <= Pages.Count; i++)
            {
                Pages[i].WriteTo(output.Pages[i - 1]);
            }
            return output;
        }

        /// <summary>
        /// Gives the text lines of each page of a PDF, in content order.
        /// </summary>
        private static List<string[]> GetLines(PdfSharp.Pdf.PdfDocument output)
        {
            MemoryStream pdf = new MemoryStream();
            output.Save(pdf, false);
            using (UglyToad.PdfPig.PdfDocument document = UglyToad.PdfPig.PdfDocument.Open(pdf.ToArray()))
            {
                return document.GetPages().Select(page => ContentOrderTextExtractor.GetText(page).Split('\n').Select(line => line.TrimEnd('\r')).ToArray()).ToList();
            }
        }

        /// <summary>
        /// Writes the document to a file in a format.
        /// </summary>
        /// <param name="fileName">The output file.</param>
        /// <param name="format">The format.</param>
        public void Save(string fileName, SaveFormat format)
        {
            using (FileStream stream = File.Create(fileName))
            {
                Save(stream, format);
            }
        }

        /// <summary>
        /// Gives the text layout of a page of the document as read.
        /// </summary>
        internal UglyToad.PdfPig.Content.Page GetTextPage(int number)
        {
            if (_text == null)
            {
                _text = UglyToad.PdfPig.PdfDocument.Open(_content);
            }
            return _text.GetPage(number);
        }

        /// <summary>
        /// Reads a whole seekable stream from its start, leaving it open.
        /// </summary>
        internal static byte[] ReadAll(Stream stream)
        {
            MemoryStream copy = new MemoryStream();
            stream.Position = 0;
            stream.CopyTo(copy);
            return copy.ToArray();
        }

        /// <summary>
        /// Writes the document to a file as DOCX: the text lines of each page as paragraphs, in flow.
        /// </summary>
        /// <param name="fileName">The output file.</param>
        /// <param name="options">The options of the conversion.</param>
        public void Save(string fileName, DocSaveOptions options)
        {
            using (WordprocessingDocument package = WordprocessingDocument.Create(fileName, WordprocessingDocumentType.Document))
            {
                package.AddMainDocumentPart().Document = new W.Document(new W.Body(GetLines(GetOutput()).SelectMany(lines => lines)
                    .Select(line => new W.Paragraph(new W.Run(new W.Text(line) { Space = SpaceProcessingModeValues.Preserve })))));
            }
        }
    }

    /// <summary>
    /// Formats a document can be saved in.
    /// </summary>
    public enum SaveFormat
    {
        Pdf,
        Html
    }

    /// <summary>
    /// Rotations of a page.
    /// </summary>
    public enum Rotation
    {
        None,
        on90,
        on180,
        on270
    }
}
