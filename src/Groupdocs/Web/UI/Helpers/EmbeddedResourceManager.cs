using System.IO;

namespace Groupdocs.Web.UI.Helpers
{
    /// <summary>
    /// Reads the files embedded in this assembly.
    /// </summary>
    public interface IEmbeddedResourceManager
    {
        /// <summary>
        /// Reads an embedded text file; null when there is none of that name.
        /// </summary>
        string GetTextResource(string manifestName);

        /// <summary>
        /// Reads an embedded file; null when there is none of that name.
        /// </summary>
        byte[] GetBinaryResource(string manifestName);
    }

    /// <summary>
    /// Reads the files embedded in this assembly.
    /// </summary>
    public class EmbeddedResourceManager : IEmbeddedResourceManager
    {
        /// <inheritdoc />
        public string GetTextResource(string manifestName)
        {
            using (Stream stream = typeof(EmbeddedResourceManager).Assembly.GetManifestResourceStream(manifestName))
            {
                if (stream == null)
                {
                    return null;
                }

                using (StreamReader reader = new StreamReader(stream))
                {
                    return reader.ReadToEnd();
                }
            }
        }

        /// <inheritdoc />
        public byte[] GetBinaryResource(string manifestName)
        {
            using (Stream stream = typeof(EmbeddedResourceManager).Assembly.GetManifestResourceStream(manifestName))
            {
                if (stream == null)
                {
                    return null;
                }

                using (MemoryStream buffer = new MemoryStream())
                {
                    stream.CopyTo(buffer);
                    return buffer.ToArray();
                }
            }
        }
    }
}
