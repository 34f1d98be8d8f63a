/*
 * Converts the Word document held in the task's stream to PDF and writes the PDF back into that
 * same stream, reporting progress at 10 and 100.
 */
using Aspose.Words;
using Aspose.Words.Saving;
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class WordToPdfTask : OperationBase
{
    public WordToPdfTask()
    {
    }

    private MemoryStream _ms;

    public MemoryStream DocumentStream()
    {
        return _ms;
    }

    public void DocumentStream(MemoryStream value)
    {
        _ms = value;
    }

    public override void Execute()
    {
        FileValidator.RequireNonNull("StreamBuilder", DocumentStream());

        ReportProgress(10);

        DocumentStream().Position = 0;
        Aspose.Words.Document doc = new Aspose.Words.Document(DocumentStream());

        PdfSaveOptions saveOptions = new PdfSaveOptions();
        // Bookmarks are placed at the first outline level of the PDF.
        saveOptions.OutlineOptions.DefaultBookmarksOutlineLevel = 1;
        using (var outStream = new MemoryStream())
        {
            doc.Save(outStream, saveOptions);

            // Truncating before the copy leaves the caller's stream holding only the PDF, with its
            // position at the end.
            DocumentStream().SetLength(0);
            outStream.Position = 0;
            outStream.CopyTo(DocumentStream());
        }
        ReportProgress(100);

    }
}
