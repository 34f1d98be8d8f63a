// Stand-in for the platform's Groupdocs.Engine progress contract.
namespace Groupdocs.Engine
{
    /// <summary>
    /// Reports progress in percent.
    /// </summary>
    public delegate void ProgressDelegate(decimal progress);

    /// <summary>
    /// Something that reports its progress.
    /// </summary>
    public interface IProgressNotifier
    {
        event ProgressDelegate Progress;
    }
}
