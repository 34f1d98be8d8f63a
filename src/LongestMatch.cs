/// <summary>
/// Represents a matching block of two sequences.
/// </summary>
internal struct LongestMatch
{
    /// <summary>
    /// Whether the match is set.
    /// </summary>
    private readonly bool _isValid;

    /// <summary>
    /// Start in the first sequence.
    /// </summary>
    private readonly int _firstStart;

    /// <summary>
    /// Start in the second sequence.
    /// </summary>
    private readonly int _secondStart;

    /// <summary>
    /// Length of the match.
    /// </summary>
    private readonly int _length;

    /// <summary>
    /// Initializes a new instance of the <see cref="LongestMatch"/> struct.
    /// </summary>
    /// <param name="firstStart">
    /// Start in the first sequence.
    /// </param>
    /// <param name="secondStart">
    /// Start in the second sequence.
    /// </param>
    /// <param name="length">
    /// Length of the match.
    /// </param>
    public LongestMatch(int firstStart, int secondStart, int length)
    {
        // Any constructed value is valid, even with length 0; only default(LongestMatch) reports
        // false, with all positions 0.
        this._isValid = true;
        this._firstStart = firstStart;
        this._secondStart = secondStart;
        this._length = length;
    }

    /// <summary>
    /// Determines whether the match is set.
    /// </summary>
    /// <returns>
    /// <c>True</c> if the match is set.
    /// </returns>
    public bool IsValid()
    {
        return this._isValid;
    }

    /// <summary>
    /// Gets the start in the first sequence.
    /// </summary>
    /// <returns>
    /// The start position.
    /// </returns>
    public int FirstStart()
    {
        return this._firstStart;
    }

    /// <summary>
    /// Gets the start in the second sequence.
    /// </summary>
    /// <returns>
    /// The start position.
    /// </returns>
    public int SecondStart()
    {
        return this._secondStart;
    }

    /// <summary>
    /// Gets the length of the match.
    /// </summary>
    /// <returns>
    /// The length.
    /// </returns>
    public int Length()
    {
        return this._length;
    }

    /// <summary>
    /// Returns a text representation of the match.
    /// </summary>
    /// <returns>
    /// The text.
    /// </returns>
    public override string ToString()
    {
        if (this.IsValid())
        {
            // The looked-up format string receives first start, second start and length in this
            // order.
            return string.Format(StringTable.GetString(1286925435), this.FirstStart(), this.SecondStart(), this.Length());
        }
        // An unset match returns a fixed text instead of its zero fields.
        return StringTable.GetString(1286925393);
    }
}
