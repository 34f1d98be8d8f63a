/*
 * Chooses the context class for a comparison from the source document's type. Text, word,
 * presentation, slide, spreadsheet, image, PDF and HTML types get an AsposeContext, Cell gets an
 * OpenXmlContext, and anything else falls back to the base Context. Only the source is inspected
 * when choosing; AsposeContext itself rejects a target whose file type differs.
 */
using System.IO;
using Groupdocs.Common;
using ComparisonException = Groupdocs.Comparison.Exceptions.ComparisonException;
using ErrorReason = Groupdocs.Comparison.Exceptions.ComparisonException.ErrorReason;
using Groupdocs.Engine;
using Groupdocs.Logging;
using Groupdocs.Comparison.Common;
using DocumentType = Groupdocs.Common.DocumentType;
using Groupdocs.Storage;
using Groupdocs.Storage.Internal.Search;

namespace Groupdocs.Comparison
{
    /// <summary>
    /// Class to create proper comparison context
    /// </summary>
    public static partial class ComparisonContextFactory
    {
        /// <summary>
        /// Create context with defining of concrete DOCUMENT type
        /// </summary>
        public static Context Create(LocalFileStorage storage, string contextName, long userId, string sourceGuid, string targetGuid)
        {
            Logger.Info("Comparison context created successfull");
            // Prepare DOCUMENTS entities
            var sourceDoc = DocumentFileLocator.FindDocument(sourceGuid);
            // Only the file-name part of the stored name is used to resolve the type.
            var filename = Path.GetFileName(sourceDoc.Name);
            var documentType = FileTypeResolver.ResolveDocumentType(filename);
            switch (documentType)
            {
                case DocumentType.Text:
                case DocumentType.Presentation:
                case DocumentType.Spreadsheet:
                case DocumentType.Image:
                case DocumentType.Word:
                case DocumentType.Slide:
                case DocumentType.Pdf:
                case DocumentType.Html:
                    return new AsposeContext(storage, contextName, userId, sourceGuid, targetGuid);
                case DocumentType.Cell:
                    return new OpenXmlContext(storage, contextName, userId, sourceGuid, targetGuid);
                default:
                    return new Context(storage, contextName, userId, sourceGuid, targetGuid);
            }
        }

        /// <summary>
        /// Create context with defining of concrete FILE type
        /// </summary>
        public static Context Create(string storageRootPath, string contextName, ComparingDocument source, ComparingDocument target)
        {
            Logger.Info("Comparison context created successfull");
            // Here the type comes straight from the source's DocumentName, which for path-based
            // ComparingDocument objects is the full path.
            var documentType = FileTypeResolver.ResolveDocumentType(source.DocumentName);
            switch (documentType)
            {
                case DocumentType.Text:
                case DocumentType.Presentation:
                case DocumentType.Spreadsheet:
                case DocumentType.Image:
                case DocumentType.Word:
                case DocumentType.Slide:
                case DocumentType.Pdf:
                case DocumentType.Html:
                    return new AsposeContext(storageRootPath, contextName, source, target);
                case DocumentType.Cell:
                    return new OpenXmlContext(storageRootPath, contextName, source, target);
                default:
                    return new Context(storageRootPath, contextName, source, target);
            }
        }
    }
}
