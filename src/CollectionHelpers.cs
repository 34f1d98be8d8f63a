using System.Collections.Generic;

/// <summary>
/// Null-safe checks on collections.
/// </summary>
internal static class CollectionHelpers
{
    /// <summary>
    /// Tells whether a collection holds at least one item.
    /// </summary>
    public static bool ListHasItems<T>(ICollection<T> list)
    {
        return list != null && list.Count > 0;
    }

    /// <summary>
    /// Gets the first item of an array, or the default value when it is null or empty.
    /// </summary>
    public static T ArrayFirstOrDefault<T>(T[] array)
    {
        return array != null && array.Length > 0 ? array[0] : default(T);
    }
}
