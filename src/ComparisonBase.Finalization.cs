using Groupdocs.Comparison.Operations;

abstract partial class ComparisonBase
{
    /// <summary>
    /// Gets the operations of the last stage: by default, writing ResultPrepared to the context's
    /// OutputFile.
    /// </summary>
    protected virtual IOperation[] GetFinalizationOperation()
    {
        SaveStreamToFileTask task = new SaveStreamToFileTask();
        task.SetContentStream(this.GetContext().ResultPrepared);
        task.SetDestinationPath(this.GetContext().OutputFile);
        return new IOperation[] { task };
    }
}
