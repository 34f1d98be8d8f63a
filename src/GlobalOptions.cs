/// <summary>
/// Process-wide static settings that are read and written through paired accessors, with a buffer
/// size derived from two of them; the static constructor applies the defaults once and Reset
/// reapplies them.
/// </summary>
internal sealed class GlobalOptions
{

    private static int s_signatureLength;
    private static bool s_compareHeaderFooter;
    private static bool s_compareCommentedText;
    private static int s_revisionsIndex;

    static GlobalOptions()
    {
        Reset();
    }

    public GlobalOptions()
    {
    }

    /// <summary>
    /// Restores mode 48, enabled true and last error code 0, while the flag behind IsFlagged keeps
    /// its value.
    /// </summary>
    internal static void Reset()
    {
        s_signatureLength = 48;
        s_compareHeaderFooter = true;
        s_revisionsIndex = 0;
    }

    internal static int GetBufferSize()
    {
        // Only mode 128 with IsEnabled false gives 256, and the defaults (48, true) give 4096.
        if (s_signatureLength == 128 && !s_compareHeaderFooter)
        {
            return 256;
        }
        return 4096;
    }

    internal static int GetLastErrorCode()
    {

        return s_revisionsIndex;
    }

    internal static void SetLastErrorCode(int value)
    {

        s_revisionsIndex = value;
    }

    internal static int GetMode()
    {

        return s_signatureLength;
    }

    internal static void SetMode(int value)
    {

        s_signatureLength = value;
    }

    internal static bool IsEnabled()
    {

        return s_compareHeaderFooter;
    }

    internal static void SetEnabled(bool value)
    {

        s_compareHeaderFooter = value;
    }

    internal static bool IsFlagged()
    {

        return s_compareCommentedText;
    }

    internal static void SetFlagged(bool value)
    {

        s_compareCommentedText = value;
    }
}
