// Stand-in for Aspose.Words (not used: paid licence): how a list level numbers its items.
namespace Aspose.Words
{
    /// <summary>
    /// How a list level numbers its items.
    /// </summary>
    public enum NumberStyle
    {
        /// <summary>Numbers or letters of any kind.</summary>
        Number,
        /// <summary>A bullet symbol.</summary>
        Bullet
    }
}
