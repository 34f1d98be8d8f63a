/*
 * Converts the PDF held in the content stream to HTML with Aspose.Pdf and writes the result back
 * into the same stream, reporting progress at 10 and 100.
 */
using System;
using System.IO;
using Aspose.Pdf;

internal sealed class PdfConvertTask : OperationBase
{
    private Stream content;

    public PdfConvertTask()
    {
    }

    public Stream GetContent()
    {
        return content;
    }

    public void SetContent(Stream value)
    {
        content = value;
    }

    public override void Execute()
    {
        FileValidator.RequireNonNull(StringTable.asf(1286915277), GetContent());
        ReportProgress(10M);
        var document = new Document(GetContent());
        var memoryStream = new MemoryStream();
        try
        {
            document.Save(memoryStream, SaveFormat.Html);
            // The document is loaded before the stream is cleared. SetLength(0) needs a writable,
            // seekable stream, and after the copy Position sits at the end of the HTML.
            GetContent().SetLength(0);
            memoryStream.Position = 0;
            memoryStream.CopyTo(GetContent());
        }
        finally
        {
            memoryStream.Dispose();
        }

        ReportProgress(100M);
    }
}
