using System.Globalization;
using System.IO;
using Groupdocs.Data;
using StructureMap;
using ComparisonException = Groupdocs.Comparison.Exceptions.ComparisonException;
using ErrorReason = Groupdocs.Comparison.Exceptions.ComparisonException.ErrorReason;

namespace Groupdocs.Comparison
{
    /// <summary>
    /// Stores comparison results and loads them back: the result file becomes a document of the
    /// context's owner, and a record beside it keeps the keys of the compared documents and the
    /// similarity.
    /// </summary>
    public class ComparisonResultSaver
    {
        private const string RecordExtension = ".result";

        /// <summary>
        /// Loads a stored result by the key of its result file.
        /// </summary>
        public IComparisonResult Load(string resultFileGuid)
        {
            var document = DocumentFileLocator.FindDocument(resultFileGuid);
            if (document == null)
            {
                throw new ComparisonException(string.Format("Result [{0}] doesn't exist", resultFileGuid), ErrorReason.InvalidParameters);
            }

            string[] record = File.ReadAllLines(DocumentFileLocator.GetStoredFilePath(document) + RecordExtension);
            return new ComparisonResult(record[0], record[1], document, double.Parse(record[2], CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Stores the result file of a context with the keys of its documents.
        /// </summary>
        public IComparisonResult Save(Context context)
        {
            var owner = ObjectFactory.GetInstance<IUserService>().GetUserByGuid(context.Owner);
            if (owner == null)
            {
                throw new ComparisonException(string.Format("Result [{0}] has no owner", context.OutputFile), ErrorReason.InvalidParameters);
            }

            var document = ObjectFactory.GetInstance<IDocumentService>().AddDocument(owner, context.OutputFile);
            var result = new ComparisonResult(context.SourceDocumentId, context.TargetDocumentId, document, context.SimilarityPercentage);
            File.WriteAllLines(DocumentFileLocator.GetStoredFilePath(document) + RecordExtension, new[]
            {
                result.SourceDocumentId, result.TargetDocumentId, result.SimilarityPercentage.ToString("R", CultureInfo.InvariantCulture)
            });
            return result;
        }

        /// <summary>
        /// A stored result.
        /// </summary>
        private sealed class ComparisonResult : IComparisonResult
        {
            public ComparisonResult(string sourceDocumentId, string targetDocumentId, Groupdocs.Data.Document outputDocument, double similarityPercentage)
            {
                SourceDocumentId = sourceDocumentId;
                TargetDocumentId = targetDocumentId;
                OutputDocument = outputDocument;
                SimilarityPercentage = similarityPercentage;
            }

            public string SourceDocumentId { get; private set; }

            public string TargetDocumentId { get; private set; }

            public Groupdocs.Data.Document OutputDocument { get; private set; }

            public double SimilarityPercentage { get; private set; }
        }
    }
}
