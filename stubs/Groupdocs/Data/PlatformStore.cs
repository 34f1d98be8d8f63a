// Stand-in for the platform's Groupdocs.Data services: users, documents, versions and jobs kept in
// one file under the storage root, registered with ObjectFactory by the start.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using Groupdocs.Core.Application;
using Groupdocs.Security;
using StructureMap;

namespace Groupdocs.Data
{
    /// <summary>
    /// The platform's records under a storage root; a user's files lie in the folder named by the
    /// user's id.
    /// </summary>
    public sealed class PlatformStore : IUserService, IDocumentService, IDocumentManagementService, IDocumentUserService,
        IDocumentVersionService, IJobService
    {
        // The setting that holds the storage root: the token StringTable.asf(1286929102) gives, which
        // DocumentFileLocator reads.
        private const string StorageRootSetting = "s1286929102";

        private static readonly object s_lock = new object();

        private readonly string root;

        private PlatformStore(string storageRoot)
        {
            root = Path.GetFullPath(storageRoot);
        }

        #region Start

        /// <summary>
        /// Makes storageRoot the storage root of the settings and registers the platform's services
        /// over it with ObjectFactory; records kept there before are found again.
        /// </summary>
        public static PlatformStore Register(string storageRoot)
        {
            var store = new PlatformStore(storageRoot);
            Directory.CreateDirectory(store.root);
            AppConfig.SetValue(StorageRootSetting, store.root);
            ObjectFactory.Container.Configure(c =>
            {
                c.For<IUserService>().Use(store);
                c.For<IDocumentService>().Use(store);
                c.For<IDocumentManagementService>().Use(store);
                c.For<IDocumentUserService>().Use(store);
                c.For<IDocumentVersionService>().Use(store);
                c.For<IJobService>().Use(store);
            });
            return store;
        }

        /// <summary>
        /// Adds a user with a new 16-character key.
        /// </summary>
        public User AddUser()
        {
            return Change(s =>
            {
                var user = new User { Id = s.Users.Count + 1, Guid = KeyGenerator.Generate(16) };
                s.Users.Add(user);
                return user;
            });
        }

        #endregion

        #region Services

        /// <summary>
        /// Adds the file at path as a document of owner with a new 64-character key; a file outside
        /// the owner's folder is first copied into it, over a file of the same name.
        /// </summary>
        public Document AddDocument(User owner, string path)
        {
            string folder = Path.Combine(root, owner.Id.ToString(CultureInfo.InvariantCulture)) + Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(path);
            string relative = Path.GetFileName(fullPath);
            if (fullPath.StartsWith(folder, StringComparison.Ordinal))
            {
                relative = fullPath.Substring(folder.Length);
            }
            else
            {
                Directory.CreateDirectory(folder);
                File.Copy(fullPath, folder + relative, true);
            }

            return Change(s =>
            {
                var document = new Document { Id = s.Documents.Count + 1, Name = Path.GetFileName(fullPath), Guid = KeyGenerator.Generate(64) };
                s.Documents.Add(new DocumentRecord { Document = document, OwnerId = owner.Id, Path = relative });
                return document;
            });
        }

        public User GetUserByGuid(string guid)
        {
            return Read(s => s.Users.FirstOrDefault(u => u.Guid == guid));
        }

        public User GetUser(long id)
        {
            return Read(s => s.Users.FirstOrDefault(u => u.Id == id));
        }

        public Document GetDocument(string guid)
        {
            return Read(s => s.Documents.Select(r => r.Document).FirstOrDefault(d => d.Guid == guid));
        }

        public string GetDocumentPath(Document document)
        {
            return Read(s => Find(s, document.Id).Path);
        }

        public User GetDocumentOwner(decimal documentId)
        {
            return Read(s => s.Users.FirstOrDefault(u => u.Id == Find(s, documentId).OwnerId));
        }

        public DocumentVersion GetDocumentHeadVersion(decimal documentId)
        {
            int version = Read(s => Find(s, documentId).Version);
            return version == 0 ? null : new DocumentVersion { Version = version };
        }

        public void IncDocumentVersion(decimal documentId, string name, User author)
        {
            Change(s => Find(s, documentId).Version++);
        }

        public bool ScheduleJob(Job job)
        {
            return Change(s =>
            {
                job.Id = s.Jobs.Count + 1;
                s.Jobs.Add(new JobRecord { Job = job, DocumentIds = new List<decimal>() });
                return true;
            });
        }

        public bool AddJobDocument(Job job, Document document)
        {
            return Change(s =>
            {
                var record = s.Jobs.FirstOrDefault(j => j.Job.Id == job.Id);
                if (record == null || s.Documents.All(d => d.Document.Id != document.Id))
                {
                    return false;
                }

                record.DocumentIds.Add(document.Id);
                return true;
            });
        }

        public void ChangeJobStatus(Job job, JobStatus status)
        {
            job.Status = (int)status;
            Change(s => s.Jobs.First(j => j.Job.Id == job.Id).Job.Status = job.Status);
        }

        #endregion

        #region Helpers

        private static DocumentRecord Find(State state, decimal documentId)
        {
            return state.Documents.First(d => d.Document.Id == documentId);
        }

        private string FilePath
        {
            get { return Path.Combine(root, ".platform.xml"); }
        }

        private T Read<T>(Func<State, T> read)
        {
            lock (s_lock)
            {
                if (!File.Exists(FilePath))
                {
                    return read(new State());
                }

                using (var stream = File.OpenRead(FilePath))
                {
                    return read((State)new DataContractSerializer(typeof(State)).ReadObject(stream));
                }
            }
        }

        private T Change<T>(Func<State, T> change)
        {
            lock (s_lock)
            {
                State state = Read(s => s);
                T result = change(state);
                using (var stream = File.Create(FilePath))
                {
                    new DataContractSerializer(typeof(State)).WriteObject(stream, state);
                }

                return result;
            }
        }

        #endregion

        #region Records

        [DataContract]
        private sealed class State
        {
            [DataMember]
            public List<User> Users = new List<User>();

            [DataMember]
            public List<DocumentRecord> Documents = new List<DocumentRecord>();

            [DataMember]
            public List<JobRecord> Jobs = new List<JobRecord>();
        }

        [DataContract]
        private sealed class DocumentRecord
        {
            [DataMember]
            public Document Document;

            [DataMember]
            public long OwnerId;

            [DataMember]
            public string Path;

            [DataMember]
            public int Version;
        }

        [DataContract]
        private sealed class JobRecord
        {
            [DataMember]
            public Job Job;

            [DataMember]
            public List<decimal> DocumentIds;
        }

        #endregion
    }
}
