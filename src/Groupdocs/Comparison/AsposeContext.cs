/*
 * Builds a comparison context from two documents, either looked up by guid through a local file
 * storage or passed in directly as ComparingDocument objects. Both constructors check their
 * arguments and then run the second Initialize. That method fills the inherited context
 * properties, copies each document's bytes into memory streams and picks an output file path under
 * the storage root. GetOutputFileExtension chooses that path's extension from the target
 * document's file type. Any exception raised during construction reaches the caller as a
 * ComparisonException with reason InvalidParameters.
 */
using System;
using System.IO;
using Aspose.Words;
using Aspose.Words.Notes;
using Groupdocs.Common;
using Groupdocs.Comparison.Exceptions;
using Groupdocs.Storage;
using Groupdocs.Storage.Internal.Search;
using Groupdocs.Security;
using ComparisonException = Groupdocs.Comparison.Exceptions.ComparisonException;
using ErrorReason = Groupdocs.Comparison.Exceptions.ComparisonException.ErrorReason;
using Groupdocs.Logging;

namespace Groupdocs.Comparison
{
    public class AsposeContext : Context
    {
        #region Constructors
        public AsposeContext(LocalFileStorage storage, string contextName, long userId, string sourceGuid, string targetGuid)
        {
            // Because everything runs inside this try, even the type-mismatch ComparisonException
            // thrown by Initialize (reason General) is rethrown with reason InvalidParameters. Its
            // message gets the prefix "Error: " and the original stays as the inner exception.
            try
            {
                if (storage == null)
                {
                    throw new ArgumentNullException("storage");
                }
                Initialize(storage, contextName, userId, sourceGuid, targetGuid);
            }
            catch (Exception ex)
            {
                throw new ComparisonException(string.Format("Error: {0}", ex.Message), ex, ErrorReason.InvalidParameters);
            }
        }

        /// <summary>
        /// Needs a non-empty root path and context name and non-null documents; an empty string is
        /// rejected the same way as null.
        /// </summary>
        public AsposeContext(string storageRootPath, string contextName, ComparingDocument source, ComparingDocument target)
        {
            try
            {
                if (string.IsNullOrEmpty(storageRootPath))
                {
                    throw new ArgumentNullException("storageRootPath");
                }
                if (string.IsNullOrEmpty(contextName))
                {
                    throw new ArgumentNullException("contextName");
                }
                if (source == null)
                {
                    throw new ArgumentNullException("source");
                }
                if (target == null)
                {
                    throw new ArgumentNullException("target");
                }
                Initialize(storageRootPath, contextName, source, target);
            }
            catch (Exception ex)
            {
                throw new ComparisonException(string.Format("Error: {0}", ex.Message), ex, ErrorReason.InvalidParameters);
            }
        }

        #endregion

        #region Helpers
        /// <summary>
        /// Resolves guids to stored files. It looks up the user and both document records, turns
        /// each record into its stored absolute path and reads those files into ComparingDocument
        /// objects keyed by the guids. Because that path becomes DocumentName, type detection later
        /// works from the stored file's extension.
        /// </summary>
        private void Initialize(LocalFileStorage storage, string contextName, long userId, string sourceGuid, string targetGuid)
        {
            string storageRootPath = storage.BasePath;
            // Prepare USER entity
            var user = DocumentFileLocator.FindUser(userId);
            // Owner stays unset when no user matches the id; a missing user is not treated as an
            // error here.
            if (user != null)
            {
                Owner = user.ToString();
            }
            // Prepare DOCUMENTS entities
            var sourceDoc = DocumentFileLocator.FindDocument(sourceGuid);
            var targetDoc = DocumentFileLocator.FindDocument(targetGuid);
            var sourceAbsFilePath = DocumentFileLocator.GetStoredFilePath(sourceDoc);
            var targetAbsFilePath = DocumentFileLocator.GetStoredFilePath(targetDoc);
            ComparingDocument source = new ComparingDocument(sourceGuid, sourceAbsFilePath);
            ComparingDocument target = new ComparingDocument(targetGuid, targetAbsFilePath);
            //Initialize context
            Initialize(storageRootPath, contextName, source, target);
            
        }

        /// <summary>
        /// Shared setup for both constructors. The source and target must resolve to the same file
        /// type, so pairing, for example, a .docx with a .pdf throws before any content is copied
        /// or an output path is chosen.
        /// </summary>
        private void Initialize(string storageRootPath, string contextName, ComparingDocument source, ComparingDocument target)
        {
            StorageRootDirectory = storageRootPath;
            Logger.Debug("Initialize comparison context for: {0}", contextName);
            // The creation time is recorded in UTC.
            Created = DateTime.Now.ToUniversalTime();
            SourceDocumentId = source.DocumentId;
            SourceDocumentName = source.DocumentName;
            SourceDocumentType = FileTypeResolver.ResolveFileType(source.DocumentName);
            TargetDocumentId = target.DocumentId;
            TargetDocumentName = target.DocumentName;
            TargetDocumentType = FileTypeResolver.ResolveFileType(target.DocumentName);
            if (SourceDocumentType != TargetDocumentType)
            {
                throw new ComparisonException("Source and target document types are different", new InvalidOperationException(), ErrorReason.General);
            }
            string sourceDocFilename = Path.GetFileName(SourceDocumentName);
            string targetDocFilename = Path.GetFileName(TargetDocumentName);
            // The output extension is derived from the target's name, not the source's.
            string outputFileExtension = GetOutputFileExtension(TargetDocumentName);
            // Each side's bytes are wrapped in a MemoryStream and passed through
            // StreamHelper.CopyToMemory, and ResultPrepared starts empty to receive the comparison
            // output.
            SourcePrepared = StreamHelper.CopyToMemory(new MemoryStream(source.Content));
            TargetPrepared = StreamHelper.CopyToMemory(new MemoryStream(target.Content));
            ResultPrepared = new MemoryStream();
            // The output name is the factory's prefix, a freshly generated 32-character key and
            // the chosen extension, placed directly in the storage root.
            OutputFile = Path.Combine(StorageRootDirectory, ComparisonContextFactory.OUTPUT_FILE_PREFIX + KeyGenerator.Generate(32) + outputFileExtension);
            Logger.Debug("Loaded: {0}, source: {1}, target: {2} ", Created, sourceDocFilename, targetDocFilename);
        }
        /// <summary>
        /// Maps a document's file type to the extension of the comparison output. PDF gives the
        /// HTML output format, and every listed word, sheet, slide and image type gives the DOCX
        /// output format. Any other type keeps its own extension as returned by Path.GetExtension.
        /// For example, "notes.txt" resolves to TXT and gets the DOCX format, while "scan.pdf" gets
        /// HTML.
        /// </summary>
        private static string GetOutputFileExtension(string documentName)
        {
            string ext = Path.GetExtension(documentName);
            var sourceType = FileTypeResolver.ResolveFileType(documentName);
            // Starting from the original extension is what lets unlisted types pass through the
            // default branch unchanged.
            string targetExt = ext;
            switch (sourceType)
            {
                // words                
                case FileType.DOC:
                case FileType.DOCM:
                case FileType.DOCX:
                case FileType.DOT:
                case FileType.DOTM:
                case FileType.DOTX:
                case FileType.RTF:
                case FileType.ODT:
                case FileType.OTT:
                case FileType.TXT:
                case FileType.WPD:
                    targetExt = ComparisonContextFactory.OUTPUT_FORMAT_DOCX;
                    break;
                // sheets                
                case FileType.XLS:
                case FileType.XLSX:
                case FileType.XLSM:
                case FileType.ODS:
                case FileType.OTS:
                    targetExt = ComparisonContextFactory.OUTPUT_FORMAT_DOCX;
                    break;
                // slides                
                case FileType.PPT:
                case FileType.PPTX:
                case FileType.ODP:
                    targetExt = ComparisonContextFactory.OUTPUT_FORMAT_DOCX;
                    break;
                // images               
                case FileType.PNG:
                case FileType.JPEG:
                case FileType.BMP:
                    targetExt = ComparisonContextFactory.OUTPUT_FORMAT_DOCX;
                    break;
                case FileType.PDF:
                    targetExt = ComparisonContextFactory.OUTPUT_FORMAT_HTML;
                    break;
                default:
                    break;
            }
            return targetExt;
        }
        #endregion
    }
}
