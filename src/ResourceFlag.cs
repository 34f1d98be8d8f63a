/// <summary>
/// Route defaults with one value, under the key "Value".
/// </summary>
/// <typeparam name="T">The type of the value.</typeparam>
internal sealed class ResourceFlag<T>
{
    /// <summary>
    /// Initializes the defaults.
    /// </summary>
    /// <param name="value">The value.</param>
    public ResourceFlag(T value)
    {
        Value = value;
    }

    /// <summary>
    /// Gets the value; its name is the route value's key.
    /// </summary>
    public T Value { get; private set; }
}
