/// <summary>
/// Route defaults without values: it has no public properties, so a RouteValueDictionary made
/// from it is empty.
/// </summary>
internal sealed class EmptyMarker
{
}
