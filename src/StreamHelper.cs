/*
 * Copies a whole stream into a new MemoryStream rewound to 0. The source must be seekable and is
 * left at its end.
 */
using System.IO;

internal static class StreamHelper
{
    public static MemoryStream CopyToMemory(Stream source)
    {
        var memoryStream = new MemoryStream();
        source.Position = 0;
        source.CopyTo(memoryStream);
        memoryStream.Position = 0;
        return memoryStream;
    }
}
