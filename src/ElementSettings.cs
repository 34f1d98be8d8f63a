/// <summary>
/// One compared element of the PDF diff: a character of a text line, tied to that line by its id.
/// </summary>
internal class ElementSettings
{
    #region Fields
    private char _separator;
    private System.Guid _id;
    private DiffKind _kind;
    private string _label;
    #endregion Fields

    #region Types
    /// <summary>
    /// The outcome of an element in the diff.
    /// </summary>
    public enum DiffKind
    {
        None,
        DeleteForm,
        BaseAndForm,
        BaseAndDeleteForm
    }
    #endregion Types

    #region Methods
    /// <summary>
    /// Gets the character the element is aligned by.
    /// </summary>
    public char GetSeparator()
    {
        return _separator;
    }

    /// <summary>
    /// Sets the character the element is aligned by.
    /// </summary>
    public void SetSeparator(char value)
    {
        _separator = value;
    }

    /// <summary>
    /// Gets the id of the line the element belongs to.
    /// </summary>
    public System.Guid GetId()
    {
        return _id;
    }

    /// <summary>
    /// Sets the id of the line the element belongs to.
    /// </summary>
    public void SetId(System.Guid value)
    {
        _id = value;
    }

    /// <summary>
    /// Gets the outcome.
    /// </summary>
    public DiffKind GetKind()
    {
        return _kind;
    }

    /// <summary>
    /// Sets the outcome.
    /// </summary>
    public void SetKind(DiffKind value)
    {
        _kind = value;
    }

    /// <summary>
    /// Gets the label: the name of the line the element belongs to.
    /// </summary>
    public string GetLabel()
    {
        return _label;
    }

    /// <summary>
    /// Sets the label.
    /// </summary>
    public void SetLabel(string value)
    {
        _label = value;
    }
    #endregion Methods
}
