using System;
using System.IO;
using Groupdocs.Common;
using Groupdocs.Logging;
using Groupdocs.Security;
using Groupdocs.Storage;
using ComparisonException = Groupdocs.Comparison.Exceptions.ComparisonException;
using ErrorReason = Groupdocs.Comparison.Exceptions.ComparisonException.ErrorReason;

namespace Groupdocs.Comparison
{
    /// <summary>
    /// The documents of a comparison, their prepared streams and the result.
    /// </summary>
    public class Context : IComparisonContext
    {
        #region Constructors

        /// <summary>
        /// Creates a context of two stored documents of a user.
        /// </summary>
        public Context(LocalFileStorage storage, string contextName, long userId, string sourceGuid, string targetGuid)
        {
            var user = DocumentFileLocator.FindUser(userId);
            if (user != null)
            {
                Owner = user.ToString();
            }

            var sourceDoc = DocumentFileLocator.FindDocument(sourceGuid);
            var targetDoc = DocumentFileLocator.FindDocument(targetGuid);
            ComparingDocument source = new ComparingDocument(sourceGuid, DocumentFileLocator.GetStoredFilePath(sourceDoc));
            ComparingDocument target = new ComparingDocument(targetGuid, DocumentFileLocator.GetStoredFilePath(targetDoc));
            Initialize(storage.BasePath, contextName, source, target);
        }

        /// <summary>
        /// Creates a context of two documents; the result is written under storageRootPath.
        /// </summary>
        public Context(string storageRootPath, string contextName, ComparingDocument source, ComparingDocument target)
        {
            Initialize(storageRootPath, contextName, source, target);
        }

        /// <summary>
        /// Creates an empty context, for derived contexts that fill it themselves.
        /// </summary>
        protected Context()
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the user who owns the documents.
        /// </summary>
        public string Owner { get; protected set; }

        /// <summary>
        /// Gets or sets the folder of the result.
        /// </summary>
        public string StorageRootDirectory { get; protected set; }

        /// <summary>
        /// Gets or sets the time, in UTC, when the context was made.
        /// </summary>
        public DateTime Created { get; protected set; }

        /// <summary>
        /// Gets or sets the key of the source document.
        /// </summary>
        public string SourceDocumentId { get; protected set; }

        /// <summary>
        /// Gets or sets the key of the target document.
        /// </summary>
        public string TargetDocumentId { get; protected set; }

        /// <summary>
        /// Gets or sets the file name of the source document.
        /// </summary>
        public string SourceDocumentName { get; protected set; }

        /// <summary>
        /// Gets or sets the file name of the target document.
        /// </summary>
        public string TargetDocumentName { get; protected set; }

        /// <summary>
        /// Gets or sets the file type of the source document.
        /// </summary>
        public FileType SourceDocumentType { get; protected set; }

        /// <summary>
        /// Gets or sets the file type of the target document.
        /// </summary>
        public FileType TargetDocumentType { get; protected set; }

        /// <summary>
        /// Gets or sets the source document as the comparison reads it.
        /// </summary>
        public MemoryStream SourcePrepared { get; protected set; }

        /// <summary>
        /// Gets or sets the target document as the comparison reads it.
        /// </summary>
        public MemoryStream TargetPrepared { get; protected set; }

        /// <summary>
        /// Gets or sets the result of the comparison.
        /// </summary>
        public MemoryStream ResultPrepared { get; protected set; }

        /// <summary>
        /// Gets or sets the path of the result file.
        /// </summary>
        public string OutputFile { get; set; }

        /// <summary>
        /// Gets or sets how similar the documents are, in percent.
        /// </summary>
        public double SimilarityPercentage { get; protected set; }

        #endregion

        #region Methods

        /// <summary>
        /// Sets how similar the documents are, in percent.
        /// </summary>
        public void SetSimilarityPercentage(double value)
        {
            SimilarityPercentage = value;
        }

        /// <summary>
        /// Drops what is cached of a result file: its stored document gets a new version, so that
        /// what was made from the old one is not used again.
        /// </summary>
        public void ClearDocumentCache(string storageRoot, string resultFileGuid)
        {
            var document = DocumentFileLocator.FindDocument(resultFileGuid);
            if (document != null)
            {
                DocumentFileLocator.IncrementVersion(document);
            }
        }

        /// <summary>
        /// Gets the extension of the result file of a document.
        /// </summary>
        protected virtual string GetResultExtension(string documentName)
        {
            return Path.GetExtension(documentName);
        }

        private void Initialize(string storageRootPath, string contextName, ComparingDocument source, ComparingDocument target)
        {
            StorageRootDirectory = storageRootPath;
            Logger.Debug("Initialize comparison context for: {0}", contextName);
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

            SourcePrepared = new MemoryStream(source.Content);
            TargetPrepared = new MemoryStream(target.Content);
            ResultPrepared = new MemoryStream();
            OutputFile = Path.Combine(StorageRootDirectory, ComparisonContextFactory.OUTPUT_FILE_PREFIX + KeyGenerator.Generate(32) + GetResultExtension(TargetDocumentName));
            Logger.Debug("Loaded: {0}, source: {1}, target: {2} ", Created, Path.GetFileName(SourceDocumentName), Path.GetFileName(TargetDocumentName));
        }

        #endregion
    }
}
