// Stand-in for Aspose.Pdf.Facades (not used: paid licence): inserts pages of one PDF into another.
using System.IO;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;

namespace Aspose.Pdf.Facades
{
    /// <summary>
    /// Edits PDF files as a whole.
    /// </summary>
    public sealed class PdfFileEditor
    {
        /// <summary>
        /// Writes to the output the input document with pages of the port document inserted.
        /// </summary>
        /// <param name="inputStream">The document to insert into.</param>
        /// <param name="insertLocation">The number of the page the pages go after (0: before the first).</param>
        /// <param name="portStream">The document the pages come from.</param>
        /// <param name="startPage">The first page taken, from 1.</param>
        /// <param name="endPage">The last page taken, inclusive.</param>
        /// <param name="outputStream">The output.</param>
        public void Insert(Stream inputStream, int insertLocation, Stream portStream, int startPage, int endPage, Stream outputStream)
        {
            PdfDocument input = PdfReader.Open(new MemoryStream(Document.ReadAll(inputStream)), PdfDocumentOpenMode.Modify);
            PdfDocument port = PdfReader.Open(new MemoryStream(Document.ReadAll(portStream)), PdfDocumentOpenMode.Import);
            input.Pages.InsertRange(insertLocation, port, startPage - 1, endPage - startPage + 1);
            input.Save(outputStream, false);
        }
    }
}
