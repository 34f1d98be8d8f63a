using System;
using System.Globalization;

/// <summary>
/// Conversions of strings.
/// </summary>
internal static class StringExtensions
{
    /// <summary>
    /// Converts the text to T with the invariant culture; throws when it does not convert.
    /// </summary>
    public static T AsTo<T>(this string value)
    {
        return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
    }
}
