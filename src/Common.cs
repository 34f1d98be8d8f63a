/// <summary>
/// Holds the code's hidden slot strings.
/// </summary>
internal static class Common
{
    /// <summary>
    /// Gets the string of a slot.
    /// </summary>
    /// <param name="key">
    /// The slot.
    /// </param>
    /// <returns>
    /// The slot, unchanged.
    /// </returns>
    public static string Slot(string key)
    {
        return key;
    }
}
