/// <summary>
/// Puts a compared node into the result document.
/// </summary>
internal interface NodeRenderer
{
    /// <summary>
    /// Appends the node to the current container, marked with its change.
    /// </summary>
    /// <returns>The node appended, or null when there was none.</returns>
    Aspose.Words.Node ProcessNode();
}
