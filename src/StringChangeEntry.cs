/*
 * Specializes the change record for strings. The two-argument constructor stores the string's
 * length, so passing a null string throws.
 */
using Groupdocs.Comparison.Common;

internal sealed class StringChangeEntry : ChangeEntry<string>
{
    public StringChangeEntry(ChangeType changeType, string obj) : this(changeType, obj.Length, obj)
    {
    }

    public StringChangeEntry(ChangeType changeType, int length, string obj) : base(changeType, length, obj)
    {
    }
}
