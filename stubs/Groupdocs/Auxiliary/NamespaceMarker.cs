// Stand-in for the platform's Groupdocs.Auxiliary, which the code imports but uses nothing from.
namespace Groupdocs.Auxiliary
{
    /// <summary>
    /// Holds no code: a namespace of a referenced assembly exists only through a type in it, and
    /// the code's using directive needs the namespace.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}
