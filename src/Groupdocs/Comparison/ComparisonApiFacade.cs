/*
 * Static entry points for comparisons: scheduling comparison jobs, running comparisons on a
 * prepared context, restoring saved results, editing their changes and streaming a result file in
 * a requested format. The private helpers do the shared checks: a user id must be exactly 16
 * characters and a document guid exactly 64, and each must exist in its service. Otherwise they
 * throw a ComparisonException with reason InvalidParameters. Services come from the StructureMap
 * ObjectFactory container, which must be configured before these methods run. The Restore
 * overloads chain from result guid to owner to stored comparison, and GetChanges and UpdateChanges
 * build on them.
 */
using System;
using Groupdocs.Common;
using Groupdocs.Core;
using Groupdocs.Comparison.Exceptions;
using Groupdocs.Data;
using ComparisonException = Groupdocs.Comparison.Exceptions.ComparisonException;
using ErrorReason = Groupdocs.Comparison.Exceptions.ComparisonException.ErrorReason;
using System.IO;
using System.ServiceModel.Web;
using Groupdocs.Comparison.Common;
using Groupdocs.Comparison.Comparisons;
using Groupdocs.Comparison.Diffs.OpenXmlDiff;
using Groupdocs.Engine;
using Groupdocs.Logging;
using Groupdocs.Payments;
using StructureMap;
using CCF = Groupdocs.Comparison.ComparisonContextFactory;
using System.Xml.Serialization;
using Groupdocs.Security;

namespace Groupdocs.Comparison
{
    public static class ComparisonApiFacade
    {
        /// <summary>
        /// The user lookup is kept only for its checks: a malformed or unknown user id throws
        /// before the document is touched.
        /// </summary>
        public static IComparisonDocumentDetails GetDocumentDetails(string userId, string guid)
        {
            // Security checks..
            var user = GetUserAndCheckIfExists(userId);

            var document = GetDocumentAndCheckIfExists(guid);

            // Create document details instance
            return new DocumentDetails(document);
        }

        /// <summary>
        /// Checks the user, the user's payment plan and both documents, then records a job with the
        /// documents attached and marks it as processing. The returned value is the job's id. Any
        /// failed check throws before a job is created.
        /// </summary>
        public static decimal ScheduleComparison(string userGuid, string sourceFileGuid, string targetFileGuid,
                                                 string callbackUrl = null)
        {
            var user = GetUserAndCheckIfExists(userGuid);
            CheckPaymentPlanAndResources(user);
            // The inner call fetches the document by guid. The outer overload then rejects it if
            // its name does not belong to a supported comparison format.
            var comparingDocument = GetDocumentAndCheckIfExists(GetDocumentAndCheckIfExists(sourceFileGuid));
            var compareToDocument = GetDocumentAndCheckIfExists(GetDocumentAndCheckIfExists(targetFileGuid));

            // The job's output format is taken from the source document's type.
            var format = DocumentDetails.GetDocumentTypeName(comparingDocument.Name);
            var jobService = ObjectFactory.GetInstance<IJobService>();
            
            var job = new Job
            {
                UserId = user.Id,
                Guid = KeyGenerator.Generate(64),
                ActionsMask = 256,
                Priority = 5,
                Status = -1,
                Source = 0,
                OutputFormats = format,
                RequestedTime = DateTime.Now,
                IsUrlOnly = false,
                EmailResults = false,
                CallbackUrl = callbackUrl
            };
            // Comparing a document with itself attaches it only once. Because && short-circuits, a
            // failed ScheduleJob skips the attach calls, and any failure throws with reason
            // Database.
            if (sourceFileGuid != targetFileGuid)
            {
                if (!(jobService.ScheduleJob(job) && jobService.AddJobDocument(job, comparingDocument) &&
                      jobService.AddJobDocument(job, compareToDocument)))
                {
                    throw new ComparisonException("Document comparison job cannot be scheduled locally.",
                                                  ErrorReason.Database);
                }
            }
            else
            {
                if (!(jobService.ScheduleJob(job) && jobService.AddJobDocument(job, comparingDocument)))
                {
                    throw new ComparisonException("Document comparison job cannot be scheduled locally.",
                                                  ErrorReason.Database);
                }
            }
            // The status becomes Processing only after every attach call has succeeded.
            jobService.ChangeJobStatus(job, JobStatus.Processing);
            return job.Id;
        }


        /// <summary>
        /// Runs a comparison synchronously. The factory picks the implementation for the context,
        /// and the optional progress callback is subscribed before Execute runs. The finished
        /// comparison is returned for reading changes or saving.
        /// </summary>
        public static IComparison Compare(Context context, ProgressDelegate progressDelegate = null)
        {
            if (context == null)
            {
                throw new ComparisonException("Initialize comparison context before call Compare method", ErrorReason.General);
            }
            ComparisonBase comparison = ComparisonFactory.CreateComparison(context);
            if (progressDelegate != null)
                comparison.Progress += progressDelegate;
            comparison.Execute();

            return comparison;
        }

        /// <summary>
        /// Rebuilds a comparison from a saved result file instead of recomputing it; a null context
        /// throws just as in Compare.
        /// </summary>
        public static IComparison Restore(Context context, string resultFileName)
        {
            if (context == null)
            {
                throw new ComparisonException("Initialize comparison context before call Compare method", ErrorReason.General);
            }
            IComparison comparison = ComparisonFactory.CreateComparisonFromFile(context, resultFileName);
            return comparison;
        }

        /// <summary>
        /// Gets comparison results by result file guid.
        /// </summary>
        /// <param name="userGuid"></param>
        /// <param name="resultFileGuid"></param>
        /// <returns></returns>
        public static IComparison Restore(string userGuid, string resultFileGuid)
        {
            // The user id is validated first, and the user's numeric Id is what the factory uses
            // to locate the result.
            var user = GetUserAndCheckIfExists(userGuid);
            return ComparisonFactory.CreateComparisonFromStorage(user.Id, resultFileGuid);
        }

        /// <summary>
        /// Gets comparison results by result file id.
        /// </summary>
        /// <param name="resultFileGuid"></param>
        /// <returns></returns>
        public static IComparison Restore(string resultFileGuid)
        {
            string userGuid;

            // Any failure while finding the file or its owner leaves the user guid empty. That
            // makes GetUserAndCheckIfExists throw an InvalidParameters "User id [] is invalid"
            // error in place of the original lookup error.
            try
            {
                var file = DocumentFileLocator.FindDocument(resultFileGuid);
                var user = DocumentFileLocator.FindDocumentOwner(file.Id);
                userGuid = user.Guid;
            }
            catch
            {
                userGuid = string.Empty;
            }
            return Restore(userGuid, resultFileGuid);
        }

        public static ChangeInfo[] GetChanges(string resultFileGuid)
        {
            var comparison = Restore(resultFileGuid);
            return GetChanges(comparison);
        }

        public static ChangeInfo[] GetChanges(IComparison comparison)
        {
            return comparison.GetChanges();
        }

        /// <summary>
        /// A null or empty change list is logged as a warning and leaves the comparison untouched.
        /// </summary>
        public static void UpdateChanges(IComparison comparison, ChangeInfo[] changes)
        {
            if (changes == null || changes.Length == 0)
            {
                Logger.Warn("Empty changes were passed");
                return;
            }

            comparison.UpdateChanges(changes);
        }

        /// <summary>
        /// Restores the comparison by guid, applies the changes and overwrites the context's output
        /// file with the saved result. It then clears the document cache under storageRoot for the
        /// result guid. The restore happens before the empty-list check, so an unknown guid throws
        /// even when there is nothing to update.
        /// </summary>
        public static void UpdateChanges(string resultFileGuid, ChangeInfo[] changes, string storageRoot = "")
        {
            var comparison = Restore(resultFileGuid);
            if (changes == null || changes.Length == 0)
            {
                Logger.Warn("Empty changes were passed");
                return;
            }
            var context = comparison.Context as Context;

            comparison.UpdateChanges(changes);
            // FileMode.Create truncates any existing output file, so the saved result replaces the
            // previous one.
            using (var outfile = new FileStream(comparison.Context.OutputFile, FileMode.Create))
            {
                comparison.Save(outfile);
            }

            // The cache is cleared only when the comparison's context is a Context; other context
            // types skip this step.
            if (context != null)
                context.ClearDocumentCache(storageRoot, resultFileGuid);
        }

        public static IComparisonResult PersistComparisonResult(Context context)
        {
            var handler = new ComparisonResultSaver();
            return handler.Save(context);
        }

        /// <summary>
        /// Copies the stored result to a temporary file and applies tracked revisions when the copy
        /// is DOCX. It then converts the copy to the requested format beside it and returns an open
        /// read stream over the converted file, which the caller must dispose. Errors from the
        /// document check occur before the try, so they are not wrapped or logged here.
        /// </summary>
        public static Stream LoadDocumentStream(string resultFileGuid, string downloadFormat)
        {
            var doc = GetDocumentAndCheckIfExists(resultFileGuid);
            try
            {
                var absDocPath = DocumentFileLocator.CopyToTempFile(doc);
                // The if governs the whole using block, so the file is opened and the revisions
                // applied only for DOCX copies.
                if (FileTypeResolver.ResolveFileType(absDocPath) == FileType.DOCX)
                using (FileStream resultFileStream = new FileStream(absDocPath, FileMode.Open))
                {
                    OpenXmlWordRevisionApplier.Process(resultFileStream);
                }
                // Only HTML, DOCX and PDF are accepted. Any other format throws NotSupported,
                // which the catch below logs and rethrows with its reason intact.
                FileType docFormat = FileTypeResolver.ParseFileType(downloadFormat);
                string resultFileName;

                switch (docFormat)
                {
                    case FileType.HTML:
                        var html = FileTypeResolver.ChangeFileExtension(absDocPath, FileType.HTML);
                        DocumentFileLocator.ConvertAndSave(absDocPath, FileType.HTML, html);
                        resultFileName = html;
                        break;
                    case FileType.DOCX:
                        var docx = FileTypeResolver.ChangeFileExtension(absDocPath, FileType.DOCX);
                        DocumentFileLocator.ConvertAndSave(absDocPath, FileType.DOCX, docx);
                        resultFileName = docx;
                        break;
                    case FileType.PDF:
                        var pdf = FileTypeResolver.ChangeFileExtension(absDocPath, FileType.PDF);
                        DocumentFileLocator.ConvertAndSave(absDocPath, FileType.PDF, pdf);
                        resultFileName = pdf;
                        break;    
                    default:
                        throw new ComparisonException(string.Format("Unknown file type: {0}", downloadFormat), ErrorReason.NotSupported);
                }

                // The file name is escaped for the header, so a result named "a b.pdf" is sent as
                // filename="a%20b.pdf".
                var downloadFilename = Path.GetFileName(resultFileName) ?? string.Empty;
                var attachmentHeader = string.Format("attachment; filename=\"{0}\"", Uri.EscapeUriString(downloadFilename));
                // Outside a WCF web request there is no response to add the header to, so the
                // header is logged instead and the stream is still returned.
                if (WebOperationContext.Current != null)
                {
                    WebOperationContext.Current.OutgoingResponse.Headers.Add("Content-Disposition", attachmentHeader);
                }
                else
                    Logger.Warn("WebOperationContext is null, thus not added header 'Content-Disposition': {0}", attachmentHeader);

                return File.OpenRead(resultFileName);
            }
            catch(Exception ex)
            {
                // A ComparisonException keeps its own reason; anything else is wrapped with reason
                // General so callers see a single exception type.
                var err = ex is ComparisonException
                              ? (ComparisonException)ex
                              : new ComparisonException("Exception while processing document", ex, ErrorReason.General);

                Logger.Error(err.Message, ex);
                throw err;
            }
        }

        #region Helpers

        private static User GetUserAndCheckIfExists(string userId)
        {
            // For example, a 15- or 17-character id is rejected here without querying the user
            // service.
            if (string.IsNullOrEmpty(userId) || userId.Length != 16)
            {
                throw new ComparisonException(string.Format("User id [{0}] is invalid", userId),
                                      ErrorReason.InvalidParameters);
            }

            var userService = ObjectFactory.GetInstance<IUserService>();
            var user = userService.GetUserByGuid(userId);
            if (user == null)
            {
                throw new ComparisonException(string.Format("User with guid '{0}' doesn't exist", userId),
                                      ErrorReason.InvalidParameters);
            }
            return user;
        }

        private static Document GetDocumentAndCheckIfExists(string guid)
        {
            // A null or empty guid, or one of any length other than 64, is rejected before the
            // document service is called.
            if (string.IsNullOrEmpty(guid) || guid.Length != 64)
            {
                throw new ComparisonException(string.Format("Id [{0}] is invalid", guid),
                                      ErrorReason.InvalidParameters);
            }

            var documentService = ObjectFactory.GetInstance<IDocumentService>();
            var document = documentService.GetDocument(guid);
            if (document == null)
            {
                throw new ComparisonException(string.Format("Document with guid '{0}' doesn't exist", guid),
                                      ErrorReason.InvalidParameters);
            }
            return document;
        }

        /// <summary>
        /// A refusal from the payment service throws QuotaExceeded, which stops scheduling before
        /// any document is looked up.
        /// </summary>
        private static void CheckPaymentPlanAndResources(User user)
        {
            var service = new PaymentService();
            if (!service.CanCompare(user.Guid, true))
            {
                throw new ComparisonException("Not enough resources to complete - process another product/file types or buy a plan",
                                      ErrorReason.QuotaExceeded);
            }
        }

        /// <summary>
        /// A null document passes through unchanged. A document whose name is not supported is
        /// rejected with its extension, such as ".xyz", in the message.
        /// </summary>
        private static Document GetDocumentAndCheckIfExists(Document document)
        {
            if (document != null)
            {
                if (!DocumentDetails.IsSupportedDocument(document.Name))
                {
                    string error = string.Format("Specified document '{0}' is not supported", Path.GetExtension(document.Name));
                    throw new ComparisonException(error, ErrorReason.InvalidParameters);
                }
            }
            return document;
        }
        #endregion
    }
}
