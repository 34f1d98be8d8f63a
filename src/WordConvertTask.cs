/*
 * Re-saves the Word document held in the content MemoryStream as DOCX with Aspose.Words, replacing
 * the stream's bytes in place and reporting progress at 10 and 100.
 */
using System;
using System.IO;
using Aspose.Words;

internal sealed class WordConvertTask : OperationBase
{
    private MemoryStream content;

    public WordConvertTask()
    {
    }

    public MemoryStream GetContent()
    {
        return content;
    }

    public void SetContent(MemoryStream value)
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
            document.Save(memoryStream, SaveFormat.Docx);
            // The stream is cleared only after Save succeeds, and its Position ends after the new
            // bytes.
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
