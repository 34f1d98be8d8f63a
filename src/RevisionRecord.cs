/*
 * Holds a Run together with two strings, an integer index and an active flag, each read and
 * written through its own get/set pair with no checks, so any value, including null, is stored as
 * given.
 */
using Aspose.Words;
using Groupdocs.Comparison.Common;

/// <summary>
/// Holds a run with its content, remainder and index
/// </summary>
sealed class RevisionRecord
{
    private bool isActive;
    private Run run;
    private string content;
    private string remainder;
    private int index;

    /// <summary>
    /// Sets nothing, so a new record starts inactive, with index 0 and a null run, content and
    /// remainder until the setters are called.
    /// </summary>
    public RevisionRecord()
    {

    }

    public bool GetIsActive()
    {
        return this.isActive;
    }

    public void SetIsActive(bool value)
    {
        this.isActive = value;
    }

    public Run GetRun()
    {
        return this.run;
    }

    public void SetRun(Run value)
    {
        this.run = value;
    }

    public string GetContent()
    {
        return this.content;
    }

    public void SetContent(string value)
    {
        this.content = value;
    }

    public string GetRemainder()
    {
        return this.remainder;
    }

    public void SetRemainder(string value)
    {
        this.remainder = value;
    }

    public int GetIndex()
    {
        return this.index;
    }

    public void SetIndex(int value)
    {
        this.index = value;
    }
}
