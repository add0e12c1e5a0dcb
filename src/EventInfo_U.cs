/// <summary>
/// An event with any number of values, read back by their position.
/// </summary>
public class EventInfo_U : EventInfo
{
    private readonly object[] _values;

    public EventInfo_U(params object[] values)
    {
        _values = values;
    }

    public object this[int index]
    {
        get { return _values[index]; }
    }
}
