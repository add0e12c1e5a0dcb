/// <summary>
/// What an event carries; int1 is the first value of every kind that has one.
/// </summary>
public class EventInfo
{
    public int int1;
}
