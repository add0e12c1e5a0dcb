/*
 * Event payload of three ints and a vector; int1 comes from the base EventInfo.
 */
using UnityEngine;

public class EventInfo_IIIV : EventInfo
{
    public int int2;
    public int int3;
    public Vector3 vector;

    public EventInfo_IIIV(int int1, int int2, int int3, Vector3 vector)
    {
        this.int1 = int1;
        this.int2 = int2;
        this.int3 = int3;
        this.vector = vector;
    }
}
