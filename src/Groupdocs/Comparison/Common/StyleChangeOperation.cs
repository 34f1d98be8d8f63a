namespace Groupdocs.Comparison.Common
{
    /// <summary>
    /// How a formatting property changed.
    /// </summary>
    public enum StyleChangeOperation
    {
        Changed
    }
}
