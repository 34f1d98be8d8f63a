/*
 * Converts the presentation held in the content stream to PDF with Aspose.Slides and writes the
 * PDF back into the same stream, reporting progress at 10 and 100.
 */
using System;
using System.IO;
using Aspose.Slides;
using Aspose.Slides.Export;

internal sealed class PresentationConvertTask : OperationBase
{
    private Stream content;

    public PresentationConvertTask()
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
        var presentation = new Presentation(GetContent());
        var memoryStream = new MemoryStream();
        try
        {
            presentation.Save(memoryStream, SaveFormat.Pdf);
            // Clearing happens only after the save succeeds, so a failed save leaves the original
            // bytes in place. The stream must be writable and seekable, and its Position ends
            // after the PDF.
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
