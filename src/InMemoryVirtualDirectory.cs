/*
 * Virtual directory that lists a fixed set of embedded virtual files and reports no subdirectories
 * or children.
 */
using System.Collections;
using System.Collections.Generic;
using System.Web.Hosting;

internal sealed class InMemoryVirtualDirectory : VirtualDirectory
{
    private readonly IList<EmbeddedVirtualFile> m_virtualPathFiles;

    public InMemoryVirtualDirectory(string directory, IList<EmbeddedVirtualFile> virtualPathFiles) : base(directory)
    {
        m_virtualPathFiles = virtualPathFiles;
    }

    public override IEnumerable Directories
    {
        get { return new ArrayList(); }
    }

    public override IEnumerable Files
    {
        // Returns the list passed to the constructor itself, so later changes to that list are
        // visible here.
        get { return m_virtualPathFiles; }
    }

    public override IEnumerable Children
    {
        get { return new ArrayList(); }
    }
}
