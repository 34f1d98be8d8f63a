/// <summary>
/// Holds three integers, start, middle and end, each with its own getter and setter, and offers two
/// sums. For start 2, middle 5 and end 7, SumStartAndEnd gives 9 and SumMiddleAndEnd gives 12. No
/// ordering between the three values is enforced.
/// </summary>
internal sealed class ThreePartRange
{
    private int _start;
    private int _middle;
    private int _end;

    public ThreePartRange(int start, int middle, int end)
    {
        SetStart(start);
        SetMiddle(middle);
        SetEnd(end);
    }

    public int GetStart()
    {
        return _start;
    }

    public void SetStart(int value)
    {
        _start = value;
    }

    public int GetMiddle()
    {
        return _middle;
    }

    public void SetMiddle(int value)
    {
        _middle = value;
    }

    public int GetEnd()
    {
        return _end;
    }

    public void SetEnd(int value)
    {
        _end = value;
    }

    public int SumStartAndEnd()
    {
        return GetStart() + GetEnd();
    }

    public int SumMiddleAndEnd()
    {
        return GetMiddle() + GetEnd();
    }
}
