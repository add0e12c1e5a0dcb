/// <summary>
/// An event with any number of values, read back by their position.
/// </summary>
public class EventInfo_U : EventInfo
{
    private readonly object[] _values;

    public EventInfo_U(params object[] values)
    {
        _values = values;
        int1 = values.Length > 0 && values[0] is int first ? first : 0;
    }

    public object this[int index]
    {
        get { return _values[index]; }
    }
}
