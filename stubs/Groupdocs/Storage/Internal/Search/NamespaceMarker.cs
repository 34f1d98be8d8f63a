// Stand-in for the platform's Groupdocs.Storage.Internal.Search, which the code imports but uses
// nothing from.
namespace Groupdocs.Storage.Internal.Search
{
    /// <summary>
    /// Holds no code: a namespace of a referenced assembly exists only through a type in it, and
    /// the code's using directive needs the namespace.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}
