// Stand-in for the platform's Groupdocs.Storage temporary storage: the system's temporary folder.
using System.IO;

namespace Groupdocs.Storage
{
    /// <summary>
    /// The storage of temporary files.
    /// </summary>
    public class TempFileStorage : LocalFileStorage
    {
        private static readonly TempFileStorage s_instance = new TempFileStorage();

        private TempFileStorage() : base(Path.GetTempPath(), string.Empty)
        {
        }

        /// <summary>
        /// Gets the storage.
        /// </summary>
        public static TempFileStorage Instance
        {
            get
            {
                return s_instance;
            }
        }
    }
}
