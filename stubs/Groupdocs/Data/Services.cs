// Stand-in for the platform's Groupdocs.Data services (resolved through ObjectFactory).
namespace Groupdocs.Data
{
    /// <summary>
    /// Schedules jobs.
    /// </summary>
    public interface IJobService
    {
        bool ScheduleJob(Job job);

        bool AddJobDocument(Job job, Document document);

        void ChangeJobStatus(Job job, JobStatus status);
    }

    /// <summary>
    /// Finds users.
    /// </summary>
    public interface IUserService
    {
        User GetUserByGuid(string guid);

        User GetUser(long id);
    }

    /// <summary>
    /// Finds documents.
    /// </summary>
    public interface IDocumentService
    {
        Document GetDocument(string guid);

        /// <summary>
        /// Adds a file as a document of owner.
        /// </summary>
        Document AddDocument(User owner, string path);
    }

    /// <summary>
    /// Locates stored documents.
    /// </summary>
    public interface IDocumentManagementService
    {
        /// <summary>
        /// Gets the path of a document relative to its owner's storage.
        /// </summary>
        string GetDocumentPath(Document document);
    }

    /// <summary>
    /// Finds the owners of documents.
    /// </summary>
    public interface IDocumentUserService
    {
        User GetDocumentOwner(decimal documentId);
    }

    /// <summary>
    /// Keeps the versions of documents.
    /// </summary>
    public interface IDocumentVersionService
    {
        DocumentVersion GetDocumentHeadVersion(decimal documentId);

        void IncDocumentVersion(decimal documentId, string name, User author);
    }

    /// <summary>
    /// A version of a document.
    /// </summary>
    public class DocumentVersion
    {
        /// <summary>
        /// Gets or sets the version number.
        /// </summary>
        public int Version { get; set; }
    }
}
