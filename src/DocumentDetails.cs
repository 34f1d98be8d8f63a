/// <summary>
/// Represents comparison document.
/// </summary>
internal sealed class DocumentDetails : Groupdocs.Comparison.IComparisonDocumentDetails
{
    #region Fields

    /// <summary>
    /// Whether the document is supported.
    /// </summary>
    private bool _supported;

    /// <summary>
    /// The unique identifier.
    /// </summary>
    private string _guid;

    /// <summary>
    /// The name.
    /// </summary>
    private string _name;

    #endregion

    #region Constructors and Destructors

    /// <summary>
    /// Initializes a new instance of the <see cref="DocumentDetails"/> class.
    /// </summary>
    /// <param name="document">
    /// The document.
    /// </param>
    public DocumentDetails(Groupdocs.Data.Document document)
    {
        // check document is not null
        if (document != null)
        {
            // A null document leaves the defaults: Supported false, Name and Guid null.
            this.SetName(document.Name);
            this.SetGuid(document.Guid);
            // Support is decided from the file type of the name, not from the content.
            this.SetSupported(IsSupportedDocument(document.Name));
        }
    }

    #endregion

    #region Public Properties

    /// <summary>
    ///  Gets a value indicating whether supported.
    /// </summary>
    public bool Supported
    {
        get
        {
            return this._supported;
        }
    }

    /// <summary>
    ///  Gets the unique identifier.
    /// </summary>
    public string Guid
    {
        get
        {
            return this._guid;
        }
    }

    /// <summary>
    ///  Gets the name.
    /// </summary>
    public string Name
    {
        get
        {
            return this._name;
        }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Determines whether [is document supported] [the specified document name].
    /// </summary>
    /// <param name="documentName">
    /// The document name.
    /// </param>
    /// <returns>
    /// Checks document is supported.
    /// </returns>
    public static bool IsSupportedDocument(string documentName)
    {
        // comparison by file type
        switch (FileTypeResolver.ResolveDocumentType(documentName))
        {
            // These are the types GetComparisonType maps to a comparison; an Image resolves to a type but
            // is not supported.
            case Groupdocs.Common.DocumentType.Cell:
            case Groupdocs.Common.DocumentType.Word:
            case Groupdocs.Common.DocumentType.Slide:
            case Groupdocs.Common.DocumentType.Pdf:
            case Groupdocs.Common.DocumentType.Html:
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// Gets the document type name.
    /// </summary>
    /// <param name="documentName">
    /// The document name.
    /// </param>
    /// <returns>
    /// Detected type name.
    /// </returns>
    public static string GetDocumentTypeName(string documentName)
    {
        // comparison by file type
        switch (FileTypeResolver.ResolveDocumentType(documentName))
        {
            // Word, Slide and Html share one display name key; Image has a name even though
            // IsSupportedDocument rejects it.
            case Groupdocs.Common.DocumentType.Word:
                return StringTable.GetString(1286926277);
            case Groupdocs.Common.DocumentType.Slide:
                return StringTable.GetString(1286926277);
            case Groupdocs.Common.DocumentType.Cell:
                return StringTable.GetString(1286924338);
            case Groupdocs.Common.DocumentType.Pdf:
                return StringTable.GetString(1286924351);
            case Groupdocs.Common.DocumentType.Html:
                return StringTable.GetString(1286926277);
            case Groupdocs.Common.DocumentType.Image:
                return StringTable.GetString(1286924325);
            default:
                // Unknown or invalid types give an empty name rather than null.
                return string.Empty;
        }
    }

    /// <summary>
    /// Sets whether the document is supported.
    /// </summary>
    /// <param name="value">
    /// The value.
    /// </param>
    public void SetSupported(bool value)
    {
        // The setters are public, so values set by the constructor can be replaced later.
        this._supported = value;
    }

    /// <summary>
    /// Sets the unique identifier.
    /// </summary>
    /// <param name="value">
    /// The value.
    /// </param>
    public void SetGuid(string value)
    {
        this._guid = value;
    }

    /// <summary>
    /// Sets the name.
    /// </summary>
    /// <param name="value">
    /// The value.
    /// </param>
    public void SetName(string value)
    {
        this._name = value;
    }

    #endregion
}
