/*
 * Converts a PDF file to a DOCX file with Aspose.Pdf. Both paths are replaced by their absolute
 * forms before use, and any existing output file is deleted first.
 */
using Aspose.Pdf;

internal sealed class PdfToWordTask : OperationBase
{
    private string inputPath;

    private string outputPath;

    public PdfToWordTask()
    {
    }

    public string GetInputPath()
    {
        return inputPath;
    }

    public void SetInputPath(string value)
    {
        inputPath = value;
    }

    public string GetOutputPath()
    {
        return outputPath;
    }

    public void SetOutputPath(string value)
    {
        outputPath = value;
    }

    public override void Execute()
    {
        SetInputPath(FileValidator.RequireExistingFile(StringTable.asf(1286915536), GetInputPath()));
        SetOutputPath(FileValidator.DeleteExistingFile(StringTable.asf(1286915522), GetOutputPath()));
        ReportProgress(10M);
        var document = new Document(GetInputPath());
        var docSaveOptions = new DocSaveOptions
                                 {
                                     Mode =
                                         DocSaveOptions.RecognitionMode.Flow,
                                     RelativeHorizontalProximity =
                                         2.5f,
                                     Format =
                                         DocSaveOptions.DocFormat.DocX,
                                     RecognizeBullets = true
                                 };

        document.Save(GetOutputPath(), docSaveOptions);
        // Checking again after the save throws if no output file was written, so progress 100 is
        // reported only when the file exists.
        SetOutputPath(FileValidator.RequireExistingFile(StringTable.asf(1286915522), GetOutputPath()));
        ReportProgress(100M);
    }
}
