/*
 * Wraps an already opened stream as a virtual file. Open returns that same stream instance on
 * every call.
 */
using System.IO;
using System.Web.Hosting;

using Groupdocs.Web.UI.Comparison.InternalHttpHandlers;

sealed class EmbeddedVirtualFile : VirtualFile
{
    readonly Stream stream;

    public EmbeddedVirtualFile(string path, Stream stream)
        : base(path)
    {
        this.stream = stream;
    }

    public override Stream Open()
    {
        return stream;
    }
}
