/*
 * Converts the document in the content stream to the target type through the document engine and
 * writes the result back into that stream. Progress is reported at 10 before loading, scaled into
 * 10 to 90 while the engine saves, then at 100, and then the finish event is raised.
 */
using System;
using System.IO;
using Groupdocs.Engine.Documents;
using Groupdocs.Common;
using Groupdocs.Logging;

internal sealed class SaveAsTask : OperationBase
{
    private Stream content;

    private FileType sourceType;

    private FileType targetType;

    public SaveAsTask()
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

    public FileType GetSourceType()
    {
        return sourceType;
    }

    public void SetSourceType(FileType value)
    {
        sourceType = value;
    }

    public FileType GetTargetType()
    {
        return targetType;
    }

    public void SetTargetType(FileType value)
    {
        targetType = value;
    }

    public override void Execute()
    {
        FileValidator.RequireNonNull(StringTable.asf(1286915277), GetContent());
        // An Undefined target is refused before any progress is reported.
        if (GetTargetType() == FileType.Undefined)
        {
            throw new ArgumentOutOfRangeException(
                StringTable.asf(1286915425), GetTargetType(), StringTable.asf(1286915436));
        }

        ReportProgress(10M);
        // When the types match, the content is left unchanged and the task goes straight to 100.
        if ((GetSourceType() == GetTargetType())) {
            Logger.Debug(StringTable.asf(1286915117));
        }
        else {
            Logger.Debug(StringTable.asf(1286915406), GetTargetType());
            IDocument document = LoadDocument(GetContent(), GetSourceType());
            if ((document == null)) {
                throw new Exception(StringTable.asf(1286915479));
            }

            document.Progress += OnProgress;
            var memoryStream = new MemoryStream();
            try
            {
                document.SaveAs(memoryStream, GetTargetType(), null);
                // Clearing happens only after SaveAs succeeds, so a failed conversion leaves the
                // original content in the stream.
                GetContent().SetLength(0);
                memoryStream.Position = 0;
                memoryStream.CopyTo(GetContent());
            }
            finally
            {
                memoryStream.Dispose();
            }
        }
        ReportProgress(100M);
        RaiseFinish();
        Logger.Debug(StringTable.asf(1286915571), GetTargetType());
    }

    private static IDocument LoadDocument(Stream stream, FileType type)
    {
        // Rewinding first makes loading start at the beginning even after earlier reads.
        stream.Position = 0;
        return DocumentsFactory.CreateDocument(stream);
    }

    private void OnProgress(decimal progress)
    {
        // Maps engine progress 0 to 100 onto 10 to 90: 50 gives 10 + 80 * 50 / 100 = 50, and 100
        // gives 90.
        var scaled = 10 + (80 * progress / 100);
        ReportProgress(scaled);
    }
}
