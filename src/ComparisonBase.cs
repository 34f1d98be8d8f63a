using System;
using System.Threading;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Groupdocs.Logging;
using Groupdocs.Engine;
using Groupdocs.Comparison;
using Groupdocs.Comparison.Operations;
using Groupdocs.Comparison.Comparisons;
using Groupdocs.Comparison.Common;
using Groupdocs.Common;

abstract partial class ComparisonBase : IComparison, IProgressNotifier
{
    /// <summary>
    /// Base percentage of the current stage, set by Execute before each stage and read by the
    /// handlers that ExecuteOperations attaches, so the value at the time of reporting decides
    /// where a stage's progress starts.
    /// </summary>
    private decimal progress = 0M;

    #region Progressing

    /// <summary>
    /// Backing delegate for the Progress event, changed only through the compare-and-swap loops
    /// below.
    /// </summary>
    private ProgressDelegate progressing;

    public event ProgressDelegate Progress
    {
        add
        {
            ProgressDelegate inherited;
            ProgressDelegate assigned;

            // Reads the current delegate, builds the combined one and stores it only if no other
            // thread replaced the field in the meantime; otherwise it retries, so concurrent
            // subscriptions are not lost.
            do
            {
                inherited = this.progressing;
                assigned = (ProgressDelegate)Delegate.Combine(inherited, value);
            }
            while (Interlocked.CompareExchange(ref this.progressing, assigned, inherited) != inherited);
        }

        remove
        {
            ProgressDelegate inherited;
            ProgressDelegate assigned;

            // Same retry loop as add, using Delegate.Remove; removing a handler that was never
            // added leaves the list unchanged.
            do
            {
                inherited = this.progressing;
                assigned = (ProgressDelegate)Delegate.Remove(inherited, value);
            }
            while (Interlocked.CompareExchange(ref this.progressing, assigned, inherited) != inherited);
        }
    }

    protected void ReportProgress(decimal progress)
    {
        if (this.progressing != null)
        {
            this.progressing(progress);
        }
    }

    #endregion

    #region Context

    private Context context;

    public Context GetContext()
    {
        return this.context;
    }

    private void SetContext(Context context)
    {
        this.context = context;
    }

    /// <summary>
    /// Explicit interface implementation that exposes the stored context typed as
    /// IComparisonContext.
    /// </summary>
    IComparisonContext IComparison.Context
    {
        get
        {
            return this.GetContext();
        }
    }

    #endregion

    #region Operations

    public abstract FileType[] SupportedFormats { get; }

    protected abstract IOperation[] GetMainOperations();

    protected abstract IOperation[] GetComparisonOperations();

    protected abstract IOperation[] GetPreparationOperations();

    #endregion

    protected ComparisonBase(Context context)
    {
        this.SetContext(context);
    }

    /// <summary>
    /// Runs the stages in a fixed order with weights 10, 10, 70 and 10 starting at bases 0, 10, 20
    /// and 90, so if every operation reports values from 0 to 100, overall progress runs from 0 to
    /// 100.
    /// </summary>
    public virtual void Execute()
    {
        string name = this.GetType().Name;
        Logger.Info(Common.Slot("$0$49cb8861e68947ba9ce5878e03bc1f08 started"), name);

        this.progress = 0;

        this.ExecuteOperations(this.GetPreparationOperations(), 10);

        this.progress = 10;

        this.ExecuteOperations(this.GetComparisonOperations(), 10);

        this.progress = 20;

        this.ExecuteOperations(this.GetMainOperations(), 70);

        this.progress = 90;

        this.ExecuteOperations(this.GetFinalizationOperation(), 10);

        Logger.Info(Common.Slot("$0$e58cee6bbc564bb0ac6ede38b5ae9b77 finished"), name);
    }

    public virtual ChangeInfo[] GetChanges()
    {
        Logger.Info("Get changes");

        MemoryStream stream = new MemoryStream();

        try
        {
            // CopyTo reads from the current position, so the result is rewound first to copy it
            // whole.
            this.GetContext().ResultPrepared.Position = 0;

            this.GetContext().ResultPrepared.CopyTo(stream);

            // The changes are read from the copy in memory, and the later tasks also work on that
            // copy rather than on ResultPrepared itself.
            CustomXmlChangeVisitor visitor = new CustomXmlChangeVisitor();
            visitor.SetDocumentStream(stream);
            visitor.SetCanDisposeStream(true);

            List<ChangeInfo> changes = OperationExtensions.RunOperation<CustomXmlChangeVisitor>(visitor).GetChanges();

            WordToPdfTask task = new WordToPdfTask();
            task.DocumentStream(stream);
            task.SetCritical(true);

            OperationExtensions.RunOperation<WordToPdfTask>(task);

            // The bookmark operation gets the change list from the visitor and writes to the same
            // memory stream.
            BookmarkChangeOperation bookmarks = new BookmarkChangeOperation(changes);
            bookmarks.OutputStream = stream;
            bookmarks.SetCritical(true);

            OperationExtensions.RunOperation<BookmarkChangeOperation>(bookmarks);

            Logger.Info("Process changes {0}", changes.Count);
            
            return changes.ToArray();
        }
        finally
        {
            // The copy is disposed even when one of the operations throws.
            stream.Dispose();
        }
    }

    public void UpdateChanges(ChangeInfo[] changes)
    {
        Logger.Info("Update changes");

        if (changes == null)
        {
            Logger.Warn(Common.Slot("$0$a60bcf359b424281a5a6393de4b9a115 changes is null"));
            return;
        }

        // Null entries are dropped, so the count below is the number of non-null changes.
        changes = changes.ToList().FindAll(change => change != null).ToArray();

        int length = changes.Length;

        RevisionResolver resolver = new RevisionResolver(changes);
        // The resolver works on ResultPrepared itself, so the changes it accepts or rejects alter
        // what Save later writes out.
        resolver.SetStream(this.GetContext().ResultPrepared);
        resolver.SetCanDisposeStream(true);

        resolver = OperationExtensions.RunOperation<RevisionResolver>(resolver);

        // Logs the resolver's accepted and rejected counts followed by the number of non-null
        // changes that were passed in.
        Logger.Info("Process changes incoming[{0}] updated[{1}] skiped[{2}]", resolver.GetAcceptedCount(), resolver.GetRejectedCount(), length);
    }

    public virtual void Save(Stream stream)
    {
        if (stream == null)
        {
            throw new ArgumentNullException(Common.Slot("$0$2247ec856f2d4f3fa5342f0ccec4f8a6"));
        }

        if (!stream.CanWrite)
        {
            throw new InvalidOperationException(Common.Slot("$0$c7570dee4f95439b938ae9359cdd7b67"));
        }

        // Truncating first means no old bytes remain past the end of the copied result; a stream
        // that cannot both write and seek throws NotSupportedException here.
        stream.SetLength(0);

        // Rewinds the result so the whole document is copied, whatever position earlier reads left
        // behind.
        this.GetContext().ResultPrepared.Position = 0;

        this.GetContext().ResultPrepared.CopyTo(stream);
    }

    /// <summary>
    /// Each operation in the array gets an equal share of the stage's weight. Null entries are
    /// logged and skipped without advancing the iteration counter.
    /// </summary>
    protected virtual void ExecuteOperations(IOperation[] operations, int weight)
    {
        if (operations == null)
        {
            Logger.Warn(Common.Slot("$0$b76ca6cb1ddb4e2988e637cfdff6acec operations is null"));
            return;
        }

        // An empty array returns here, so length is never zero when the progress is divided by it.
        if (operations.Length == 0)
        {
            return;
        }

        decimal length = operations.Length;

        int iteration = 1;

        foreach (IOperation operation in operations)
        {
            if (operation == null)
            {
                Logger.Warn(Common.Slot("$0$826882e4dd714bf88404186ea04a810c operation is null"));
                continue;
            }

            // Copying the counter gives each handler its own index; a handler that captured
            // iteration directly would see its value at the time of reporting instead.
            int i = iteration ;

            // The handler is attached before the operation runs, so it receives all of that
            // operation's progress reports.
            operation.Progress += delegate (decimal progress)
            {
                // Example: two operations, base 20, weight 70, second operation reporting 50 gives
                // 20 + 0.7 × ((1 × 100 + 50) / 2) = 72.5.
                this.ReportProgress(this.progress + weight / 100M * (((i - 1) * 100M + progress) / length));
            };

            OperationExtensions.RunOperation<IOperation>(operation);

            iteration++;
        }
    }
}
