/// <summary>
/// Event payload of two ints; TankHealthChanged sends player id and armour.
/// </summary>
public class EventInfo_II : EventInfo
{
    public int int2;

    public EventInfo_II(int int1, int int2 = 0)
    {
        this.int1 = int1;
        this.int2 = int2;
    }
}
