/// <summary>
/// The code's hidden strings. Each key gives a name-safe token made from the key, usable as an XML
/// name, a format string and a property name; the table of values is not part of this code.
/// </summary>
internal static class StringTable
{
    /// <summary>
    /// Gets the string of a key.
    /// </summary>
    /// <param name="key">
    /// The key.
    /// </param>
    /// <returns>
    /// The token of the key.
    /// </returns>
    public static string asf(int key)
    {
        return "s" + key.ToString(System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Gets the string of a key.
    /// </summary>
    /// <param name="key">
    /// The key.
    /// </param>
    /// <returns>
    /// The token of the key.
    /// </returns>
    public static string GetString(int key)
    {
        return asf(key);
    }
}
