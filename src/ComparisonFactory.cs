using System;
using System.IO;

using Groupdocs.Common;
using Groupdocs.Comparison;
using Groupdocs.Comparison.Comparisons;
using Groupdocs.Logging;
using Groupdocs.Storage;

/// <summary>
/// Creates comparisons.
/// </summary>
internal static class ComparisonFactory
{
    #region Public Methods

    /// <summary>
    /// Performs specified comparison.
    /// </summary>
    /// <param name="comparisonContext">
    /// Context of comparison.
    /// </param>
    /// <returns>
    /// Compare result.
    /// </returns>
    public static ComparisonBase CreateComparison(Context comparisonContext)
    {
        // log all
        Logger.Info("Compare 2 pages");

        // get type of comparison
        ComparisonType comparisonType = GetComparisonType(comparisonContext);
        // Undefined is not rejected here; it reaches Compare, where every branch throws
        // NotSupported for it.
        Logger.Debug("Compare - call {0}", comparisonType);

        // run abstract method
        return Compare(comparisonContext, comparisonType);
    }

    /// <summary>
    /// Performs specified comparison by document guid.
    /// </summary>
    /// <param name="userId">The user unique identifier.</param>
    /// <param name="resultFileName">
    /// The result file name.
    /// </param>
    /// <returns>
    /// Compare result.
    /// </returns>
    public static IComparison CreateComparisonFromStorage(long userId, string resultFileName)
    {
        // log all
        Logger.Info("Compare document by unique identifier - guid:{0}", resultFileName);

        // document storage
        var fileStorage = TempFileStorage.Instance;

        // create main context
        string guid = string.Format("#result{0}", DateTime.Now.Ticks);

        // load result
        var resultSaver = new ComparisonResultSaver();
        // The saved result supplies the source and target document ids, the output document and
        // the similarity percentage used to rebuild the context.
        IComparisonResult resultPair = resultSaver.Load(resultFileName);
        var sourceDocGuid = resultPair.SourceDocumentId;
        var targetDocGuid = resultPair.TargetDocumentId;

        // create context
        Context comparisonContext = ComparisonContextFactory.Create(fileStorage, guid, userId, sourceDocGuid, targetDocGuid);

        // selected output name
        comparisonContext.OutputFile = DocumentFileLocator.GetStoredFilePath(resultPair.OutputDocument);
        // The stored percentage is restored rather than computed again.
        comparisonContext.SetSimilarityPercentage(resultPair.SimilarityPercentage);

        // prepare result
        Stream resultStream = DocumentFileLocator.GetDocumentStream(resultPair.OutputDocument);
        // The saved output is copied into ResultPrepared before the type is detected, and the
        // stream is disposed even if copying fails.
        try
        {
            resultStream.CopyTo(comparisonContext.ResultPrepared);
        }
        finally
        {
            if (resultStream != null)
            {
                resultStream.Dispose();
            }
        }
            
        // get type of comparison
        ComparisonType comparisonType = GetComparisonType(comparisonContext);
        Logger.Debug("Compare - call {0}", comparisonType);

        // run abstract method
        return Compare(comparisonContext, comparisonType);
    }

    /// <summary>
    /// Performs specified comparison of a prepared result file.
    /// </summary>
    /// <param name="comparisonContext">
    /// Context of comparison.
    /// </param>
    /// <param name="fileUid">
    /// File Uid document path.
    /// </param>
    /// <returns>
    /// Compare result.
    /// </returns>
    public static IComparison CreateComparisonFromFile(Context comparisonContext, string fileUid)
    {
        // log all
        Logger.Info("Compare 2 documents", fileUid);
        // The file id is resolved inside the storage root first; FileMode.Open throws if the file
        // does not exist, and the stream is closed after copying even on failure.
        var fs = new FileStream(ResolveStoragePath(comparisonContext.StorageRootDirectory, fileUid), FileMode.Open);
        try
        {
            fs.CopyTo(comparisonContext.ResultPrepared);
        }
        finally
        {
            fs.Dispose();
        }
        // get type of comparison
        ComparisonType comparisonType = GetComparisonType(comparisonContext);
        Logger.Debug("Compare - call {0}", comparisonType);

        return Compare(comparisonContext, comparisonType);
    }

    #endregion

    #region Methods

    /// <summary>
    /// Resolves the full path of a file inside the storage root directory.
    /// </summary>
    /// <param name="rootDirectory">
    /// The storage root directory.
    /// </param>
    /// <param name="fileUid">
    /// File Uid document path.
    /// </param>
    /// <returns>
    /// The full file path.
    /// </returns>
    private static string ResolveStoragePath(string rootDirectory, string fileUid)
    {
        // An empty root means the current directory. Full paths resolve . and .. segments before
        // the prefix check.
        string root = Path.GetFullPath(string.IsNullOrEmpty(rootDirectory) ? "." : rootDirectory);
        string fullPath = Path.GetFullPath(Path.Combine(root, fileUid));
        string separator = Path.DirectorySeparatorChar.ToString();
        // The trailing separator keeps a sibling such as data2 from passing as inside data; an id
        // that resolves to the root itself is also refused.
        string rootPrefix = root.EndsWith(separator, StringComparison.Ordinal) ? root : root + separator;
        // Case is ignored in the comparison. An absolute file id replaces the root in Path.Combine
        // and is accepted only if it still lies under the root.
        if (!fullPath.StartsWith(rootPrefix, StringComparison.OrdinalIgnoreCase))
        {
            throw new UnauthorizedAccessException("The file is outside of the storage directory.");
        }

        return fullPath;
    }

    /// <summary>
    /// Creates the specified comparison context.
    /// </summary>
    /// <param name="comparisonContext">
    /// Context of comparison.
    /// </param>
    /// <param name="comparisonType">
    /// Type of comparison.
    /// </param>
    /// <returns>
    /// Created comparison instance.
    /// </returns>
    private static ComparisonBase Compare(Context comparisonContext, ComparisonType comparisonType)
    {
        // The runtime context type picks the set of engines; a context of neither type can only
        // produce an HTML comparison.
        if (comparisonContext is AsposeContext)
        {
            return Compare(comparisonContext as AsposeContext, comparisonType);
        } 
        if (comparisonContext is OpenXmlContext)
        {
            return Compare(comparisonContext as OpenXmlContext, comparisonType);
        }

        return CreateCustom(comparisonContext, comparisonType);
    }

    /// <summary>
    /// Creates comparison results by comparison context and comparison type.
    /// </summary>
    /// <param name="comparisonContext">
    /// Context of comparison.
    /// </param>
    /// <param name="comparisonType">
    /// Type of comparison.
    /// </param>
    /// <returns>
    /// Created comparison instance.
    /// </returns>
    /// <exception cref="Groupdocs.Comparison.Exceptions.ComparisonException">
    /// Not supproted comparison type.
    /// </exception>
    private static ComparisonBase CreateCustom(Context comparisonContext, ComparisonType comparisonType)
    {
        switch (comparisonType)
        {
            // Without an Aspose or Open XML context, HTML uses HtmlComparison; every other type,
            // Undefined included, throws NotSupported.
            case ComparisonType.HtmlHtml:
                return new HtmlComparison(comparisonContext);

            default:
                throw new Groupdocs.Comparison.Exceptions.ComparisonException(string.Format("Not supproted comparison type {0}", comparisonType), Groupdocs.Comparison.Exceptions.ComparisonException.ErrorReason.NotSupported);
        }
    }

    /// <summary>
    /// Compares documents based on Aspose conversion.
    /// </summary>
    /// <param name="comparisonContext">
    /// Current context.
    /// </param>
    /// <param name="comparisonType">
    /// Type of comparison.
    /// </param>
    /// <returns>
    /// Instance of comparison.
    /// </returns>
    /// <exception cref="Groupdocs.Comparison.Exceptions.ComparisonException">
    /// Thrown if comparison type not supported.
    /// </exception>
    private static ComparisonBase Compare(AsposeContext comparisonContext, ComparisonType comparisonType)
    {
        switch (comparisonType)
        {
            // Spreadsheets are absent here; they are compared only with an Open XML context.
            case ComparisonType.WordsWords:
                return new WordsComparison(comparisonContext);
            case ComparisonType.SlidesSlides:
                return new SlidesComparison(comparisonContext);
            case ComparisonType.PdfPdf:
                return new PdfComparison(comparisonContext);
            case ComparisonType.HtmlHtml:
                return new AsposeHtmlComparison(comparisonContext);
            default:
                throw new Groupdocs.Comparison.Exceptions.ComparisonException(string.Format("Not supproted comparison type {0}", comparisonType), Groupdocs.Comparison.Exceptions.ComparisonException.ErrorReason.NotSupported);
        }
    }

    /// <summary>
    /// Compares documents based on Open XML.
    /// </summary>
    /// <param name="comparisonContext">
    /// Current context.
    /// </param>
    /// <param name="comparisonType">
    /// Type of comparison.
    /// </param>
    /// <returns>
    /// Instance of comparison.
    /// </returns>
    /// <exception cref="Groupdocs.Comparison.Exceptions.ComparisonException">
    /// Thrown if comparison type not supported.
    /// </exception>
    private static ComparisonBase Compare(OpenXmlContext comparisonContext, ComparisonType comparisonType)
    {
        switch (comparisonType)
        {
            // Only spreadsheets are handled with an Open XML context.
            case ComparisonType.CellsCells:
                return new CellsComparison(comparisonContext);
            default:
                throw new Groupdocs.Comparison.Exceptions.ComparisonException(string.Format("Not supproted comparison type {0}", comparisonType), Groupdocs.Comparison.Exceptions.ComparisonException.ErrorReason.NotSupported);
        }
    }

    /// <summary>
    ///  Gets the type of the comparison.
    /// </summary>
    /// <param name="comparisonContext">
    /// The document comparison context.
    /// </param>
    /// <returns>
    /// Finded comparison type.
    /// </returns>
    private static ComparisonType GetComparisonType(Context comparisonContext)
    {
        // check null
        if (comparisonContext == null)
        {
            // A null context yields Undefined, which Compare turns into a NotSupported exception.
            return ComparisonType.Undefined;
        }

        // check same extension
        DocumentType sourceDocumentType = FileTypeResolver.ResolveDocumentType(comparisonContext.SourceDocumentName);
        DocumentType targetDocumentType = FileTypeResolver.ResolveDocumentType(comparisonContext.TargetDocumentName);

        // check bad extensions
        bool documentsInvalid = (sourceDocumentType == DocumentType.Invalid || targetDocumentType == DocumentType.Invalid);
        // Types come from the document names only, so both must resolve to the same valid type; a
        // Word source with a PDF target gives Undefined.
        bool documentsNotSame = !(sourceDocumentType == targetDocumentType);
        if (documentsInvalid || documentsNotSame)
        {
            Logger.Warn("Cannot to create comparison from different types {0} and {1}", sourceDocumentType, targetDocumentType);
            return ComparisonType.Undefined;
        }

        // detect type by extension
        switch (sourceDocumentType)
        {
            case DocumentType.Word:
                return ComparisonType.WordsWords;
            case DocumentType.Slide:
                return ComparisonType.SlidesSlides;
            case DocumentType.Cell:
                return ComparisonType.CellsCells;
            case DocumentType.Pdf:
                return ComparisonType.PdfPdf;
            case DocumentType.Html:
                return ComparisonType.HtmlHtml;
            // Image and any other resolved type fall here and give Undefined.
            default:
                Logger.Warn("Cannot to create comparison from different types {0} and {1}", sourceDocumentType, targetDocumentType);
                return ComparisonType.Undefined;
        }
    }
    #endregion
}
