/// <summary>
/// Event payload holding a single int, such as a player id.
/// </summary>
public class EventInfo_I : EventInfo
{
    public EventInfo_I(int int1)
    {
        this.int1 = int1;
    }
}
