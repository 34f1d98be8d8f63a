using System.IO;

/// <summary>
/// A buffer of diff output with a second buffer to check it against.
/// </summary>
internal sealed class DiffBuffer
{
    private readonly MemoryStream m_primary;

    private readonly DiffBuffer m_secondary;

    /// <summary>
    /// Creates a buffer over a stream, with the buffer it is checked against (may be null).
    /// </summary>
    public DiffBuffer(MemoryStream primary, DiffBuffer secondary)
    {
        m_primary = primary;
        m_secondary = secondary;
    }

    /// <summary>
    /// Gets the stream of the buffer.
    /// </summary>
    public MemoryStream GetPrimaryStream()
    {
        return m_primary;
    }

    /// <summary>
    /// Gets the buffer this one is checked against.
    /// </summary>
    public DiffBuffer GetSecondary()
    {
        return m_secondary;
    }

    /// <summary>
    /// Gets a copy of the bytes the buffer holds now.
    /// </summary>
    public byte[] Fixed()
    {
        return m_primary.ToArray();
    }
}
