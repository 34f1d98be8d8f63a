/*
 * Holds one immutable change record made of a change kind, an integer and the changed item. The
 * two-argument constructor stores zero as the integer.
 */
using Groupdocs.Comparison.Common;

internal class ChangeEntry<T0>
{
    private readonly ChangeType _changeType;
    private readonly int _length;
    private readonly T0 _obj;

    public ChangeEntry(ChangeType changeType, T0 obj) : this(changeType, 0, obj)
    {
    }

    public ChangeEntry(ChangeType changeType, int length, T0 obj)
    {
        _changeType = changeType;
        _length = length;
        _obj = obj;
    }

    public ChangeType GetChangeType()
    {
        return _changeType;
    }

    /// <summary>
    /// Returns the integer passed to the constructor as length, so it is zero when the two-argument
    /// overload was used.
    /// </summary>
    public int GetPosition()
    {
        return _length;
    }

    public T0 GetItem()
    {
        return _obj;
    }

    public override string ToString()
    {
        return $"{GetChangeType()} {GetPosition()}";
    }
}
