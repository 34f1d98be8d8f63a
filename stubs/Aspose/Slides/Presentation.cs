// Stand-in for Aspose.Slides (not used: paid licence): a presentation converted to PDF.
using System;
using System.IO;

namespace Aspose.Slides
{
    /// <summary>
    /// A presentation read from a stream.
    /// </summary>
    public sealed class Presentation
    {
        /// <summary>
        /// Reads the presentation.
        /// </summary>
        /// <param name="stream">The presentation's content.</param>
        public Presentation(Stream stream)
        {
            throw new NotImplementedException("issue 6");
        }

        /// <summary>
        /// Writes the presentation in a format.
        /// </summary>
        /// <param name="stream">The output.</param>
        /// <param name="format">The format.</param>
        public void Save(Stream stream, Export.SaveFormat format)
        {
            throw new NotImplementedException("issue 6");
        }
    }
}
