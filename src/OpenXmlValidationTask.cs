/*
 * Checks an Office Open XML document against the Open XML schema and logs each validation error as
 * a warning, without failing the operation. Execute requires an input stream and reports 10%
 * progress. It then opens the stream read-only as a spreadsheet, word-processing or presentation
 * package according to the file type, validates it and reports 100%. The file type and input
 * stream must be set before Execute runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Validation;
using Groupdocs.Common;
using Groupdocs.Logging;

internal sealed class OpenXmlValidationTask : OperationBase
{

    private Stream m_documentStream;
    private FileType m_fileType;

    public OpenXmlValidationTask()
    {
    }

    public Stream GetInputStream()
    {

        return m_documentStream;
    }

    public void SetInputStream(Stream value)
    {

        m_documentStream = value;
    }

    public FileType GetFileType()
    {

        return m_fileType;
    }

    public void SetFileType(FileType value)
    {

        m_fileType = value;
    }

    public override void Execute()
    {
        FileValidator.RequireNonNull("DocumentStream.Position", GetInputStream());

        ReportProgress(new decimal(10));

        using (var package = CreatePackage())
        {
            var validator = new OpenXmlValidator();
            IEnumerable<ValidationErrorInfo> errors = validator.Validate(package);
            foreach (var error in errors)
            {
                // Formatting an error can itself throw, for example when one of its members is
                // null, and catching here logs that and moves on to the next error.
                try
                {
                    Logger.Warn("Document has validation error ErrorType = {0} Node = {1} Part = {2} Path = {3} Description = {4}",
                                error.ErrorType,
                                error.Node.GetType().Name,
                                error.Part.Uri,
                                error.Path.XPath,
                                error.Description);
                }
                catch (Exception ex)
                {
                    Logger.Warn("Unable to write to log file: ", ex);
                }
            }
        }

        ReportProgress(new decimal(100));
    }

    private OpenXmlPackage CreatePackage()
    {
        // Rewinds so that a stream already read by earlier tasks is opened from the start.
        GetInputStream().Position = 0;
        switch (GetFileType())
        {
            case FileType.XLSX:
                return SpreadsheetDocument.Open(GetInputStream(), false);
            case FileType.DOCX:
                return WordprocessingDocument.Open(GetInputStream(), false);
            case FileType.PPTX:
                return PresentationDocument.Open(GetInputStream(), false);
            default:
                // Any other file type throws here, before validation starts, so no 100% progress
                // is reported.
                throw new NotSupportedException(string.Format("File type {0} is not supported by OpenXml API", GetFileType()));
        }
    }
}
