/*
 * Writes an in-memory document to a file path, rewinding the stream first so that its whole
 * content is copied whatever its current position.
 */
using System.IO;

internal sealed class SaveStreamToFileTask : OperationBase
{

    private string m_path;
    private MemoryStream m_documentStream;

    public SaveStreamToFileTask()
    {
    }

    public string GetDestinationPath()
    {

        return m_path;
    }

    public void SetDestinationPath(string value)
    {

        m_path = value;
    }

    public MemoryStream GetContentStream()
    {

        return m_documentStream;
    }

    public void SetContentStream(MemoryStream value)
    {

        m_documentStream = value;
    }

    public override void Execute()
    {
        FileValidator.RequireNonNull("DocumentStream.Position", GetContentStream());

        // File.Create overwrites any existing file, and progress is reported only after the file
        // is closed.
        using (var fileStream = File.Create(GetDestinationPath()))
        {
            GetContentStream().Position = 0;
            GetContentStream().CopyTo(fileStream);
        }

        ReportProgress(new decimal(100));
    }
}
